/*
 * Casts a storm that travels from the hero to a chosen ground point and stays there until a
 * level-dependent time. ActivateSkill plays the "bots" animation, collapses the storm to zero
 * scale and starts the cooldown. Update then runs the stages from two timers: fSkillPassDuration
 * per pass and timeToSkill since activation. At 1.1 s SkillPass2 plays a sound, activates
 * plane_sands, and sets positions and targets. At 1.5 s SkillPass3 starts the storm sound, moves
 * the storm to the target over 1.5 s and grows it. At 2.5 s ToFinish raises exitSkillState. At
 * timeToFinish[level] SkillPass4 fades the sound and shrinks the storm, and 0.5 s later SkillPass5
 * runs ResetScript. SetTarget and UnsetTarget track whether the hero itself stands inside the
 * storm.
 */
using UnityEngine;

///<Summary>: Animações e Efeito da Tempestade do RedStorm<Summary>
public class NetSQStorm : MonoBehaviour
{
    //-----------------------------------------
    // Declaração de Variáveis.
	private GameObject hero;
	private float timeActivated = 0.35f; //tempo para ativar a skill
	private float timeToSkill = 0f;
	private bool isUsed = false;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
    private bool didEffect = false;
    private bool didEffect2 = false;
    private bool didEffect3 = false;
    private GameObject explosion;
    public float[] timeToFinish;
	public float[] cooldown;
    private Vector3 targetPosition;
	private int skillIndex = -1;
	private NetAttributesController heroAttributesController;
	private Transform myTransform;
	private Animation heroAnimation;
	public Transform stormEffect;
	private float timeToHealth = 0f;
    /// <summary>
    /// True only while the hero's own transform has entered the storm and not yet left, as reported
    /// through SetTarget and UnsetTarget.
    /// </summary>
    private bool heroInStorm = false;
    private bool bStarted = false;
    private float timeSkillPass2 = 1.1f;
    private float timeSkillPass5 = 0.5f;
    private float fSkillPassDuration = 0f;
    private enum SkillPass
    {
        Activated = 0,
        SkillPass2,
        SkillPass3,
        SkillPass4,
        SkillPass5
    }
    private SkillPass currentPass;
    //---------------------
    void StartMe()
    {
        // One-time cache of components and the plane_sands object found by a fixed bone path. The
        // path must exist, or .gameObject throws.
        if (!bStarted)
        {
            // Inicialização da Skill
            skillTargets = GetComponentInChildren<NetSkillTargets>();
            skillPosition = GetComponentInChildren<NetSkillPosition>();
            AudioSource source = skillPosition.GetComponent<AudioSource>();
            source.dopplerLevel = 1;
            source.minDistance = 3;
            source.maxDistance = 22;
            skill = GetComponent<NetSkill>();
            hero = skill.hero;
            heroAttributesController = hero.GetComponent<NetAttributesController>();
            heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
            explosion = hero.transform.Find("Graphics/root/spine1/spine2/chest/neck/head/head0/plane_sands").gameObject;
            myTransform = transform;
            bStarted = true;
        }
    }
    // Processo de Acionamento da Skill objetos que auxiliam na visualização da Skill em Ação.
    public void ActivateSkill(int indexSkill)
    {
        // Ignores re-entry during a cast and requests for another slot index. Only player heroes
        // get their slot marked as Using.
        if (isUsed) return;
        if (indexSkill != skill.indexSkill) return;
        if (hero.GetComponent<NetAttributesController>().isPlayer)
        {
            hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
        }
        //--------------
        isUsed = true;
        // The destination is flattened to height 0, so the storm travels to that ground point.
        targetPosition = skillPosition.tmpLocation;
        targetPosition = new Vector3(targetPosition.x, 0f, targetPosition.z);
        heroAnimation["bots"].speed = 1f;
        heroAnimation.CrossFade("bots");
        didEffect = false;
        didEffect2 = false;
        didEffect3 = false;
        // Starting from zero scale lets the spring ScaleTo in SkillPass3 grow the storm from
        // nothing.
        stormEffect.transform.localScale = Vector3.zero;
        currentPass = SkillPass.Activated;
        fSkillPassDuration = 0f;
        //--------------
        skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
    }
    // Processo ativado caso a skill passe do tempo de uso da skill.
    public void SkillPass2()
    {
        //------------
        currentPass = SkillPass.SkillPass2;
        // Runs once, 1.1 s after activation, while currentPass is Activated. This sound plays on
        // the hero's soundEffect source, while the storm sound in SkillPass3 uses the
        // skillPosition source.
        fSkillPassDuration = 0f;
        if (skill.sounds[0] != null)
        {
            AudioManager.instance.Play(heroAttributesController.soundEffect, skill.sounds[0], false);
        }
        explosion.BroadcastMessage("Activate");
        skillPosition.SetPositions();
        skillTargets.SetCanUseSkill(true);
    }
    // Processo de Atualização da Posição.
    void UpdatePosition(Vector3 newPosition)
    {
        // Tween callback for the travel. It is ignored after a reset, so a late update cannot move
        // the storm.
        if (isUsed)
        {
            stormEffect.transform.position = newPosition;
        }
    }
    /// <summary>
    /// Fires once timeToSkill exceeds 1.5 s. It overwrites currentPass, which SkillPass5 later
    /// depends on.
    /// </summary>
    void SkillPass3()
    {
        fSkillPassDuration = 0f;
        currentPass = SkillPass.SkillPass3;
        if (skill.sounds[1] != null)
        {
            AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1], true);
        }
        stormEffect.BroadcastMessage("Activate");
        // Drives the storm linearly in time from the hero's position at this moment to the
        // flattened target, eased out over 1.5 s, through UpdatePosition.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", hero.transform.position,
            "to", targetPosition,
            "time", 1.5f,
            "onupdate", "UpdatePosition",
            "easeType", iTween.EaseType.easeOutCirc
            ));
        // After 0.1 s, springs the storm from zero to full scale over 2 s, so the growth overlaps
        // the travel.
        iTween.ScaleTo(stormEffect.gameObject, iTween.Hash(
            "scale", new Vector3(1, 1, 1),
            "delay", 0.1f,
            "time", 2,
            "easeType", iTween.EaseType.spring));
		//--------------
		didEffect = true;
	}
    /// <summary>
    /// At 2.5 s the hero stops facing the target and exitSkillState is raised, while the storm
    /// itself keeps running.
    /// </summary>
    void ToFinish()
    {
        didEffect2 = true;
        skill.exitSkillState = true;
    }
    /// <summary>
    /// Shrinks the storm to zero over 0.5 s with an easeInBack curve and sets currentPass to
    /// SkillPass4, which arms the 0.5 s countdown to SkillPass5.
    /// </summary>
    void SkillPass4()
    {
        fSkillPassDuration = 0f;
        currentPass = SkillPass.SkillPass4;
        AudioManager.instance.FadeOutSource(skillPosition.GetComponent<AudioSource>());
        didEffect3 = true;
        iTween.ScaleTo(stormEffect.gameObject, iTween.Hash(
            "scale", Vector3.zero,
            "time", 0.5f,
            "easeType", iTween.EaseType.easeInBack));
    }
    void SkillPass5()
    {
        currentPass = SkillPass.SkillPass5;
        fSkillPassDuration = 0f;
        timeToSkill = 0f;
        ResetScript();
    }
    void Update()
    {
        if (isUsed)
        {
            fSkillPassDuration += Time.deltaTime;
            // SkillPass2 fires only from Activated, and SkillPass5 only from SkillPass4.
            if (currentPass == SkillPass.Activated && fSkillPassDuration >= timeSkillPass2)
            {
                SkillPass2();
            }
            // Because SkillPass3 at 1.5 s also overwrites currentPass, reaching this reset depends
            // on SkillPass4 running after it, that is, on timeToFinish[level] exceeding 1.5.
            if (currentPass == SkillPass.SkillPass4 && fSkillPassDuration >= timeSkillPass5)
            {
                SkillPass5();
            }
            // Processo utilizado a cada frame para contabilizar o tempo.
            if (heroInStorm)
            {
                // Counts seconds while the hero is inside the storm, wrapping back to 0 after each
                // full second.
                timeToHealth += Time.deltaTime;
                if (timeToHealth >= 1f)
                {
                    timeToHealth = 0f;
                }
            }
            if (!didEffect2 && hero != null)
            {
                // Keeps the hero turned toward the ground point each frame until ToFinish sets
                // didEffect2.
                hero.transform.LookAt(targetPosition);
            }
			timeToSkill += Time.deltaTime;
			// These stage times are fixed in seconds since activation: 1.5 s for SkillPass3 and
			// 2.5 s for ToFinish.
			if (timeToSkill > 1.5f && !didEffect)
			{
				SkillPass3();
			}
			if (timeToSkill > 2.5f && !didEffect2)
			{
                ToFinish();
			}
            // timeToFinish needs an entry for every skill level. didEffect3 makes this branch fire
            // once per cast.
            if (timeToSkill > timeToFinish[skill.indexLevel] && !didEffect3)
            {
                AudioManager.instance.FadeOutSource(skillPosition.GetComponent<AudioSource>());
                SkillPass4();
            }
        }
    }
    // State Controller.
    void ResetScript()
    {
        // isUsed is cleared first so Update and UpdatePosition stop acting. When called outside a
        // cast, the failure goes to skill.FailSKill.
        if (isUsed)
        {
            isUsed = false;
            // Stopped under the same sounds[1] check that guarded its start in SkillPass3.
            if (skill.sounds[1] != null)
            {
                AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), true);
            }
            // Stops the tweens running on this object, including the position tween driving
            // UpdatePosition.
            iTween.Stop(gameObject);
            myTransform.position = new Vector3(5000, 0, 0);
            explosion.GetComponent<Renderer>().enabled = false;
            timeToSkill = 0f;
            timeToHealth = 0f;
            explosion.BroadcastMessage("Deactivate");
            didEffect = false;
            didEffect2 = false;
            didEffect3 = false;
            heroInStorm = false;
            skill.ResetScriptz();
        }
        else
        {
            skill.FailSKill();
        }
    }
    // Acionamento ao entrar no Storm.
    public void SetTarget(Transform agent)
    {
        // Only the hero's own transform changes heroInStorm. Other agents passing through are
        // ignored, and nothing happens before StartMe has set hero.
        if (hero == null) return;
        if (agent == hero.transform)
        {
            heroInStorm = true;
        }
    }
    // Acionamento ao sair do Storm.
    public void UnsetTarget(Transform agent)
    {
        if (hero == null) return;
        if (agent == hero.transform)
        {
            heroInStorm = false;
        }
    }
}
