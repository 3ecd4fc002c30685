/*
 * Runs a timed area ultimate for the hero that also costs the hero health. ActivateSkill starts
 * the hero's "ultimate" animation and the weapon glow, then Update walks a fixed timeline off one
 * accumulating timer. At 0.7 s the sound plays. At 1.09 s SkillPass1 leaves the effect where the
 * hero stands, triggers explosion and dust, and writes a cost of 15% of max HP into selfEffect
 * before applying the skill's effects. At 1.27 s Finished raises exitSkillState. CrackFloor
 * follows 0.1 s after SkillPass1, shakes the camera, shows the crack and four rocks, and fades the
 * rocks through an iTween tween whose completion runs ResetScript. isUsed ties the pieces
 * together: it blocks a second activation, and the delayed callbacks check it so they do nothing
 * once the cast has been reset.
 */
using UnityEngine;

///<Summary>: Animações e Efeito da Ultimate do RedStorm<Summary>
public class NetRedStormShatterBlow : MonoBehaviour
{
    //-----------------------------------------
    // Declaração das Variáveis.
    private GameObject hero;
    private Animation heroAnimation;
    private Transform heroTransform;
    private NetAttributesController heroAttributesController;
    private NetSkill skill;
    private NetSkillPosition skillPosition;
    private NetSkillTargets skillTargets;
    public float[] cooldown;
    private int skillIndex = -1;
    private float timeToSound = 0.7f;   //tempo de início do som da skill
    /// <summary>
    /// Running clock since activation, compared against timeToSound, timeToPass1 and timeToPass2.
    /// The matching did* flags make each stage fire once per cast.
    /// </summary>
    private float timeToSkill = 0f;
    private float timeToPass1 = 1.09f;
    private float timeToPass2 = 1.27f;
    private bool didSound = false;
    private bool didPass1 = false;
    private bool didPass2 = false;
    private bool isUsed = false;
    private const string ACTIVATE = "Activate";
    private const string DEACTIVATE = "Deactivate";
    //-------------
    private Renderer glowWeapon;
    private Animation glowAnimation;
    private Transform heroGraphics;
    private Transform ultimateObject;
    private Transform explosion;
    private Renderer crack;
    private Animation crackAnimation;
    /// <summary>
    /// Sized to match the four Find paths in StartMe. Every loop over the rocks runs to
    /// rocks.Length, so the two arrays must stay the same size.
    /// </summary>
    private Renderer[] rocks = new Renderer[4];
    private Animation[] rocksAnimation = new Animation[4];
    private Transform dust;
    public NetSkillEffect selfEffect;
    /// <summary>
    /// Health change for the current cast, computed once in ActivateSkill as minus 15% of hpMax.
    /// For example, hpMax 800 gives -120.
    /// </summary>
    private float selfeffetValue = 0;
    private bool bStarted = false;
    //-----------------------------------------

    void StartMe()
    {
        if (bStarted) return;
        bStarted = true;

        // Inicialização da Skill
        skillTargets = GetComponentInChildren<NetSkillTargets>();
        skillPosition = GetComponentInChildren<NetSkillPosition>();
        AudioSource source = skillPosition.GetComponent<AudioSource>();
        source.dopplerLevel = 1;
        source.minDistance = 3;
        source.maxDistance = 22;
        skill = GetComponent<NetSkill>();
        hero = skill.hero;
        heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
        heroTransform = hero.transform;
        heroAttributesController = hero.GetComponent<NetAttributesController>();
        heroGraphics = hero.transform.Find("Graphics");
        ultimateObject = hero.transform.Find("Graphics/ultimate");
        glowWeapon = hero.transform.Find("Graphics/root/spine1/spine2/torax/r_cravicle/r_forarm/r_arm/r_hand/joint22/ultimate_glow_arma").GetComponent<Renderer>();
        glowAnimation = glowWeapon.GetComponent<Animation>();
        explosion = hero.transform.Find("Graphics/ultimate/explosion");
        crack = hero.transform.Find("Graphics/ultimate/rachaduras").GetComponent<Renderer>();
        crackAnimation = crack.GetComponent<Animation>();
        rocks[0] = hero.transform.Find("Graphics/ultimate/pedras/peca1").GetComponent<Renderer>();
        rocks[1] = hero.transform.Find("Graphics/ultimate/pedras/peca2").GetComponent<Renderer>();
        rocks[2] = hero.transform.Find("Graphics/ultimate/pedras/peca3").GetComponent<Renderer>();
        rocks[3] = hero.transform.Find("Graphics/ultimate/pedras/peca4").GetComponent<Renderer>();
        for (int i = 0; i < rocks.Length; i++)
        {
            rocksAnimation[i] = rocks[i].GetComponent<Animation>();
        }
        dust = hero.transform.Find("Graphics/ultimate/explosion/dust");
    }
    // Processo de Acionamento da Skill objetos que auxiliam na visualização da Skill em Ação.
    public void ActivateSkill(int indexSkill)
    {
        // isUsed stays true from here until ResetScript completes, so a second activation during a
        // cast is ignored rather than restarting the timeline.
        if (isUsed) return;
        // Requests for any slot index other than this skill's own are ignored.
        if (indexSkill != skill.indexSkill) return;
        // Only player heroes have their controller's slot state marked as Using.
        if (hero.GetComponent<NetAttributesController>().isPlayer)
        {
            hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
        }
        //-------------
        isUsed = true;
        // Clears the per-cast clock and stage flags so the timeline in Update replays from zero.
        timeToSkill = 0f;
        didPass1 = false;
        didPass2 = false;
        didSound = false;
        // The cost is based on max HP and fixed at activation. Any cap against current HP is
        // applied later, in SkillPass1.
        selfeffetValue = -(heroAttributesController.hpMax * 0.15f);
        skillIndex = indexSkill;
        //-------------
        skillTargets.SetCanUseSkill(true);
        skillPosition.SetPositions();
        heroAnimation.CrossFade("ultimate");
        glowWeapon.enabled = true;
        glowAnimation.Play();
    }
    // Executa o processo da skill, a cada frame ele contabiliza o tempo,
    // a cada frame ele contabiliza o tempo e passa do tempo específico, ele ativa um processo
    // para simular visualmente a execução da skill, e no final reseta/destrói os objetos usados.
    void Update()
    {
        if (!isUsed) return;
        // Contador de Tempo
        timeToSkill += Time.deltaTime;
        // The three checks are independent ifs, not else-ifs. A single long frame that moves the
        // clock from 0.6 to 1.3 fires the sound, SkillPass1 and Finished in that same frame, in
        // that order.
        if (timeToSkill >= timeToSound && !didSound)
        {
            PlaySound();
            didSound = true;
        }
        if (timeToSkill >= timeToPass1 && !didPass1)
        {
            SkillPass1();
            didPass1 = true;
        }
        if (timeToSkill >= timeToPass2 && !didPass2)
        {
            Finished();
            didPass2 = true;
        }
    }
    // Executa som da skill.
    void PlaySound()
    {
        if (skill.sounds[0] != null)
        {
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
        }
    }
    // Executa a animação da classe.
    void SkillPass1()
    {
        //-------------
        glowWeapon.enabled = false;
        glowAnimation.Stop();
        explosion.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
        dust.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
        // Detaching the effect root from the hero and placing it at the hero's current position
        // leaves the explosion, crack and rocks at the cast point even if the hero moves.
        // ResetScript reattaches it.
        ultimateObject.parent = null;
        ultimateObject.position = heroTransform.position;
        // Caps the cost so health is not taken below 1. With hpMax 1000 the cost is -150. At
        // hpCurrent 100 the check 100 - 150 < 1 holds, so -(100 - 1) = -99 is written, and 100 -
        // 99 = 1.
        if (heroAttributesController.hpCurrent + selfeffetValue < 1)
        {
            // The effect table entry for the current level is written on every cast: the capped
            // value here, the full cost below.
            selfEffect.effectHealthValue[skill.indexLevel] = -(heroAttributesController.hpCurrent - 1);
        }
        else
        {
            selfEffect.effectHealthValue[skill.indexLevel] = selfeffetValue;
        }
        skill.ApplyEffectBuff();
        skill.ApplyEffectCurrent();
        // Invoked by method name, so renaming CrackFloor silently breaks it. It runs at roughly
        // 1.19 s after activation.
        Invoke("CrackFloor", 0.1f);
    }
    // Processo de animação da skill.
    void CrackFloor()
    {
        // Guards against the delayed Invoke arriving after the cast has already been reset.
        if (!isUsed) return;
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.5f, "time", 0.3f, "delay", 0.05f));
        crack.enabled = true;
        crackAnimation.Play();
        for (int i = 0; i < rocks.Length; i++)
        {
            rocks[i].enabled = true;
            rocksAnimation[i].Play();
        }
        // Waits 1.2 s, then drives alpha linearly from 1 to 0 over 1.5 s through UpdateAlpha, and
        // finally calls RemoveRocks. With CrackFloor at about 1.19 s, the reset lands near 3.89 s
        // after activation.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1,
            "to", 0,
            "delay", 1.2f,
            "time", 1.5f,
            "onupdate", "UpdateAlpha",
            "oncomplete", "RemoveRocks",
            "easetype", iTween.EaseType.linear));
    }
    void UpdateAlpha(float newAlpha)
    {
        // RGB stays fixed at 0.5 grey and only alpha changes. Accessing Renderer.material gives
        // each rock its own material instance, so the fade does not touch the shared asset.
        Color alpha = new Color(0.5f, 0.5f, 0.5f, newAlpha);
        for (int i = 0; i < rocks.Length; i++)
        {
            rocks[i].material.SetColor("_Color", alpha);
        }
    }
    void RemoveRocks()
    {
        // The tween completion can arrive after a reset. The guard keeps it from reaching
        // ResetScript's failure branch.
        if (!isUsed) return;
        ResetScript();
    }
    /// <summary>
    /// Raises exitSkillState at 1.27 s, well before the rock fade ends. The cooldown and cleanup
    /// wait for RemoveRocks.
    /// </summary>
    void Finished()
    {
        skill.exitSkillState = true;
    }
    // Processo para resetar os objetos que serão destruídos, zerados, ...
    void ResetScript()
    {
        // Undoes every visible change of the cast and restores alpha 1 on the rocks so the next
        // fade starts opaque. When called outside a cast, it reports through skill.FailSKill
        // instead.
        if (isUsed)
        {
            for (int i = 0; i < rocks.Length; i++)
            {
                rocks[i].material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1f));
                rocks[i].enabled = false;
            }
            crack.enabled = false;
            //-------------
            explosion.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            dust.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            // Reparents the effect root under Graphics at local origin with zero rotation, undoing
            // the detach done in SkillPass1.
            ultimateObject.parent = heroGraphics;
            ultimateObject.localPosition = Vector3.zero;
            ultimateObject.localRotation = Quaternion.Euler(Vector3.zero);
            didPass1 = false;
            didPass2 = false;
            didSound = false;
            glowWeapon.enabled = false;
            explosion.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            dust.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            //-------------
            heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
            skill.ResetScriptz();
            // Cleared last, so a new ActivateSkill is accepted only after every reset step above
            // has run.
            isUsed = false;
        }
        else
        {
            skill.FailSKill();
        }
    }
}
