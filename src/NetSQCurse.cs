/*
 * Runs a targeted curse as a staged timeline driven from Update with three timers.
 * fSkillPassDuration restarts at each pass, fCastingDuration measures the casting phase, and
 * timeToSkill counts from activation. ActivateSkill takes the opponent from skillPosition, turns
 * the hero toward it, plays a double-speed "curse" animation and starts the cooldown at once.
 * After 0.55 s SkillPass1 plays the sound and shows the magic1 and magic2 effects; at 1.55 s
 * SkillPass2 stops the hero tracking the target and raises exitSkillState. Separately, the
 * inspector thresholds attach a sphere effect to the target, swap it for a cylinder and then fade
 * the cylinder. 0.5 s after that fade begins, SkillPass6 calls ResetScript.
 */
using UnityEngine;

///<Summary>: Animações e Efeito da Maldição do RedStorm<Summary>
public class NetSQCurse : MonoBehaviour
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
    private bool didEffect1 = false;
    private bool didEffect2 = false;
    private bool didEffect3 = false;
    private GameObject explosion;
    private GameObject explosion2;
    /// <summary>
    /// Inspector thresholds in seconds of timeToSkill, compared with strict greater-than.
    /// timeToFinish is indexed by skill level, so it needs an entry for each level.
    /// </summary>
    public float[] timeToFinish;
    public float timeToEffect1;
    public float timeToEffect2;
    public float[] cooldown;
    private Vector3 targetPosition;
    private bool finishLookAt = false;
    private NetAttributesController heroAttributesController;
    private Transform myTransform;
    private Animation heroAnimation;
    private TrailRenderer[] trailRenderer;
    public Transform FXTargets;
    private Transform target;
    private Transform cilindro;
    private Transform esfera;
    private Transform plane_cursedown1;  //ESCURIDÃO VIOLETA QUE VISÃO
    private Transform plane_cursedown2;   //ESCURIDÃO VIOLETA QUE VISÃO
    private GameObject sphere_curse; //linha circular vermelha
    private GameObject cilindro_cursefinish1; //raio vermelho
    private GameObject cilindro_cursefinish2;//raio vermelho
    private int skillIndex = -1;
    private float timeSkillPass1 = 0.55f;
    private float timeSkillPass2 = 1.55f;
    /// <summary>
    /// Delay after SkillPass5, measured on fSkillPassDuration, before the cast is reset.
    /// </summary>
    private float timeSkillPass6 = 0.5f;
    private float fSkillPassDuration = 0f;
    private float fCastingDuration = 0f;
    private bool doDamage = false;
    private float timeToDamage = 0f;
    private bool completedCurse = false;
    private bool bStarted = false;
    /// <summary>
    /// currentPass records the last pass that ran. Update reads it only to fire SkillPass1 once,
    /// while the cast is still in Activated.
    /// </summary>
    private enum SkillPass
    {
        Activated = 0,
        SkillPass1,
        SkillPass2,
        SkillPass3,
        SkillPass4,
        SkillPass5,
        SkillPass6
    }
    private SkillPass currentPass;
    //---------------------
    void StartMe()
    {
        if (bStarted) return;
        bStarted = true;

        // Inicialização da Skill
        cilindro = FXTargets.Find("cilindro");
        esfera = FXTargets.Find("esfera");
        plane_cursedown1 = FXTargets.Find("esfera/plane_cursedown1");
        plane_cursedown2 = FXTargets.Find("esfera/plane_cursedown2");
        sphere_curse = FXTargets.Find("esfera/sphere_curse").gameObject;
        cilindro_cursefinish1 = FXTargets.Find("cilindro/cilindro_cursefinish1").gameObject;
        cilindro_cursefinish2 = FXTargets.Find("cilindro/cilindro_cursefinish2").gameObject;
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
        explosion = hero.transform.Find("Graphics/magic1").gameObject;
        explosion2 = hero.transform.Find("Graphics/magic2").gameObject;
        myTransform = transform;
    }
    // Processo de Acionamento da Skill objetos que auxiliam na visualização da Skill em Ação.
    public void ActivateSkill(int indexSkill)
    {
        // Re-entry during a cast and requests for another slot index are ignored. Only player
        // heroes get their slot marked as Using.
        if (isUsed) return;
        if (indexSkill != skill.indexSkill) return;
        if (hero.GetComponent<NetAttributesController>().isPlayer)
        {
            hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
        }
        //--------------
        isUsed = true;
        fSkillPassDuration = 0f;
        currentPass = SkillPass.Activated;
        fCastingDuration = 0f;
        //--------------
        if (hero == null) return;
        targetPosition = skillPosition.tmpLocation;
        targetPosition = new Vector3(targetPosition.x, 0f, targetPosition.z);
        skillPosition.SetPositions();
        skillTargets.SetCanUseSkill(true);
        // Requires skillPosition to already hold an opponent. The sphere and cylinder effects are
        // later parented to this transform.
        target = skillPosition.myOpponent.transform;
        // Double speed halves the clip's playback time before the cross-fade starts it.
        heroAnimation["curse"].speed = 2f;
        heroAnimation.CrossFade("curse");
        //----------
        didEffect1 = false;
        didEffect2 = false;
        didEffect3 = false;
        hero.transform.LookAt(target);
        finishLookAt = false;
        //---------
        completedCurse = false;
        timeToSkill = 0f;
        timeToDamage = 0f;
        completedCurse = false;
        didEffect1 = false;
        didEffect2 = false;
        didEffect3 = false;
        finishLookAt = false;
        //---------
        doDamage = false;
        //---------
        skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
    }
    /// <summary>
    /// Reached once, 0.55 s after activation, while currentPass is still Activated. Setting
    /// currentPass here prevents a repeat.
    /// </summary>
    public void SkillPass1()
    {
        //---------
        fSkillPassDuration = 0f;
        currentPass = SkillPass.SkillPass1;
        if (skill.sounds[0] != null)
        {
            AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);
        }
        hero.transform.LookAt(target);
        explosion.GetComponent<Renderer>().enabled = true;
        explosion.SendMessage("Activate");
        explosion2.GetComponent<Renderer>().enabled = true;
        explosion2.SendMessage("Activate");
    }
    /// <summary>
    /// Called once fCastingDuration reaches 1.55 s. Setting finishLookAt blocks both this trigger
    /// and the per-frame LookAt in Update until the next activation.
    /// </summary>
    public void SkillPass2()
    {
        fCastingDuration = 0f;
        currentPass = SkillPass.SkillPass2;
        finishLookAt = true;
        skill.exitSkillState = true;
    }
    /// <summary>
    /// Fires when timeToSkill first exceeds timeToEffect1. Parenting FXTargets to the target at
    /// local origin makes the sphere and planes follow that unit; ResetScript moves them back under
    /// this object.
    /// </summary>
    void SkillPass3()
    {
        fSkillPassDuration = 0f;
        currentPass = SkillPass.SkillPass3;
        FXTargets.parent = target;
        FXTargets.localPosition = Vector3.zero;
        FXTargets.localEulerAngles = Vector3.zero;
        // Fades the sphere and planes in from 0 to 0.5 alpha over 0.5 s through UpdateAlphaSphere.
        iTween.ValueTo(gameObject, iTween.Hash(
         "from", 0,
         "to", 0.5f,
         "time", 0.5f,
         "onupdate", "UpdateAlphaSphere",
         "easetype", iTween.EaseType.linear));
        esfera.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
        plane_cursedown1.GetComponent<Renderer>().enabled = true;
        plane_cursedown2.GetComponent<Renderer>().enabled = true;
        didEffect1 = true;
        //---------
        myTransform.position = new Vector3(5000, 0, 0);
    }
    /// <summary>
    /// iTween onupdate callback that receives the interpolated value each frame. It writes the same
    /// grey with that alpha to the _TintColor of the sphere and both planes.
    /// </summary>
    void UpdateAlphaSphere(float newAlpha)
    {
        Color alpha = new Color(0.5f, 0.5f, 0.5f, newAlpha);
        sphere_curse.GetComponent<Renderer>().material.SetColor("_TintColor", alpha);
        plane_cursedown1.GetComponent<Renderer>().material.SetColor("_TintColor", alpha);
        plane_cursedown2.GetComponent<Renderer>().material.SetColor("_TintColor", alpha);
    }
    void UpdateAlphaCilindro(float newAlpha)
    {
        Color alpha = new Color(0.5f, 0.5f, 0.5f, newAlpha);
        cilindro_cursefinish1.GetComponent<Renderer>().material.SetColor("_TintColor", alpha);
        cilindro_cursefinish2.GetComponent<Renderer>().material.SetColor("_TintColor", alpha);
    }
    /// <summary>
    /// Cross-fades over the same 0.5 s: the sphere goes from 0.5 to 0 while the cylinder goes from
    /// 0 to 0.5.
    /// </summary>
    void SkillPass4()
    {
        fSkillPassDuration = 0f;
        currentPass = SkillPass.SkillPass4;
        didEffect2 = true;
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0.5f,
            "to", 0f,
            "time", 0.5f,
            "onupdate", "UpdateAlphaSphere",
            "easetype", iTween.EaseType.linear));
        cilindro.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", 0.5f,
            "time", 0.5f,
            "onupdate", "UpdateAlphaCilindro",
            "easetype", iTween.EaseType.linear));
        doDamage = true;

    }
    /// <summary>
    /// Fires when timeToSkill exceeds timeToFinish for the current level. Resetting
    /// fSkillPassDuration here starts the 0.5 s countdown to SkillPass6.
    /// </summary>
    void SkillPass5()
    {
        fSkillPassDuration = 0f;
        currentPass = SkillPass.SkillPass5;
        didEffect3 = true;
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0.5f,
            "to", 0,
            "time", 0.5f,
            "onupdate", "UpdateAlphaCilindro",
            "easetype", iTween.EaseType.linear));
    }
    /// <summary>
    /// Sets completedCurse after the reset so the SkillPass6 check in Update cannot fire again
    /// within this cast.
    /// </summary>
    void SkillPass6() //final de skill - skillcompleted
    {
        fSkillPassDuration = 0f;
        currentPass = SkillPass.SkillPass6;
        timeToSkill = 0f;
        ResetScript();
        completedCurse = true;
    }
    void Update()
    {
        if (isUsed)
        {
            // Both pass timers advance together. fSkillPassDuration is zeroed by most passes,
            // while fCastingDuration is zeroed only at activation, in SkillPass2 and in
            // ResetScript.
            fSkillPassDuration += Time.deltaTime;
            fCastingDuration += Time.deltaTime;
            if (currentPass == SkillPass.Activated && fSkillPassDuration >= timeSkillPass1)
            {
                SkillPass1();
            }
            if (fCastingDuration >= timeSkillPass2 && !finishLookAt)
            {
                SkillPass2();
            }
            // didEffect3 is set only by SkillPass5, which also zeroes fSkillPassDuration.
            // SkillPass6 therefore runs about 0.5 s after SkillPass5.
            if (didEffect3 && fSkillPassDuration >= timeSkillPass6 && !completedCurse)
            {
                SkillPass6();
            }
            // Until SkillPass2, the hero keeps turning toward the target each frame, following it
            // if it moves.
            if (!finishLookAt && hero != null && target != null)
            {
                hero.transform.LookAt(target);
            }

            // When SkillPass6 ran earlier in this frame, all three didEffect flags are still true,
            // so none of the checks below refire. Only ActivateSkill clears them.
            timeToSkill += Time.deltaTime;
            // Each threshold is checked on its own, so the visual order follows the order of the
            // three values. For example, 1.0, 2.0 and 3.0 give the sphere at 1.0 s, the cylinder
            // at 2.0 s, the fade at 3.0 s and the reset near 3.5 s.
            if (timeToSkill > timeToEffect1 && !didEffect1)
            {
                SkillPass3();
            }
            if (timeToSkill > timeToEffect2 && !didEffect2)
            {
                SkillPass4();
            }
            if (timeToSkill > timeToFinish[skill.indexLevel] && !didEffect3)
            {
                SkillPass5();
            }
        }
    }
    // State Controller.
    void ResetScript()
    {
        // isUsed is cleared first, which stops Update from advancing the timeline. When called
        // outside a cast, failure is reported through skill.FailSKill.
        if (isUsed)
        {
            isUsed = false;
            esfera.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
            cilindro.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
            // Returns the FX root from the target to this object at local origin, undoing
            // SkillPass3.
            FXTargets.parent = myTransform;
            FXTargets.localPosition = Vector3.zero;
            FXTargets.localEulerAngles = Vector3.zero;
            myTransform.position = new Vector3(5000, 0, 0);
            //------------
            fCastingDuration = 0f;
            fSkillPassDuration = 0f;
            // Hides the magic1 and magic2 renderers that SkillPass1 enabled.
            explosion.GetComponent<Renderer>().enabled = false;
            explosion2.GetComponent<Renderer>().enabled = false;
            skill.ResetScriptz();
        }
        else
        {
            skill.FailSKill();
        }
    }
}
