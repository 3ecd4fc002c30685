/*
 * Casts a delayed area lightning strike at the skill position, sequenced by a per-frame timer in
 * Update and by Invoke chains. ActivateSkill locks the skill, hides every effect renderer and
 * crossfades to "skill1". Update then fires SkillPass1, SkillPass2 and Finished once each as
 * timeToSkill passes their thresholds. SkillPass2 starts the effects and schedules Explode, which
 * enables targets, applies the effect and schedules ResetScript. Finished releases the hero
 * earlier, so the strike resolves after the hero is free. Update also rescales the area whenever
 * the hero's demonRain flag flips.
 */
using UnityEngine;

public class DemonCallLightning : MonoBehaviour
{
    private GameObject hero;
    private Animation heroAnimation;
    private Transform heroTransform;
    private AttributesController heroAttributesController;
    private Skill skill;
    private SkillPosition skillPosition;
    private SkillTargets skillTargets;
    public float[] cooldown;
    // Local

    private int skillIndex = -1;
    private Transform myTransform;
    private Vector3 disposePosition;

    // Const

    private const string ACTIVATE = "Activate";
    private const string DEACTIVATE = "Deactivate";

    private Transform cajado;
    private Transform raiosInicio;
    private Transform raiosCajado;
    private Transform cajadoRaios;
    private Transform explosion;

    private Vector3 targetPosition;

    /// <summary>
    /// Makes StartMe's setup run once, however often it is called.
    /// </summary>
    private bool bStarted;

    /// <summary>
    /// The three flags make each stage fire once per cast; ActivateSkill clears them along with
    /// timeToSkill.
    /// </summary>
    private bool didPass1;
    private bool didPass2;
    private bool didFinish;

    private bool isUsed;

    private float height = 1.4f;
    private float time = 0.6f;

    private float timeToSkill;
    /// <summary>
    /// Thresholds in seconds, compared against timeToSkill. Pass 2 and finish share 0.5, so on the
    /// frame timeToSkill first exceeds 0.5 both run, SkillPass2 first because of the check order in
    /// Update.
    /// </summary>
    private float timeToPass1 = .25f;
    private float timeToPass2 = 0.5f;
    private float timeToFinish = .5f;

    private Transform handFX1;
    private Transform handFX2;

    /// <summary>
    /// Uniform scale for skillPosition; explosionAreaRain replaces it while demonRain is set.
    /// </summary>
    public float explosionArea;
    public float explosionAreaRain;


    public void Update()
    {
        if (heroAttributesController != null && skillPosition != null)
        {
            // Once StartMe has cached its references, this return also skips the isUsed block
            // below. The cast timer therefore stops whenever cajado is missing or isn't a child of
            // this object.
            if (cajado == null || cajado.parent != transform)
            {
                return;
            }

            if (heroAttributesController.demonRain)
            {
                // Only x is compared because all three axes are set together. ChangeArea runs only
                // when the scale actually changes, not every frame.
                if (skillPosition.transform.localScale.x != explosionAreaRain)
                {
                    skillPosition.transform.localScale = new Vector3(explosionAreaRain, explosionAreaRain, explosionAreaRain);
                    skill.ChangeArea();
                }
            }
            else
            {
                if (skillPosition.transform.localScale.x != explosionArea)
                {
                    skillPosition.transform.localScale = new Vector3(explosionArea, explosionArea, explosionArea);
                    skill.ChangeArea();
                }
            }
        }

        if (isUsed)
        {
            cajado.transform.position = skillPosition.transform.position;

            timeToSkill += Time.deltaTime;
            if (timeToSkill > timeToPass1 && !didPass1)
            {
                SkillPass1();
            }
            if (timeToSkill > timeToPass2 && !didPass2)
            {
                SkillPass2();
            }
            if (timeToSkill > timeToFinish && !didFinish)
            {
                Finished();
            }
        }
    }

    void StartMe()
    {
        if (bStarted)
        {
            return;
        }

        bStarted = true;
        disposePosition = new Vector3(0, -5000, 0);

        skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		// Both cast sounds play from this AudioSource, so its distance settings govern how far
		// they carry.
		skillPosition.GetComponent<AudioSource>().dopplerLevel = 1.0f;
		skillPosition.GetComponent<AudioSource>().minDistance = 3;
		skillPosition.GetComponent<AudioSource>().maxDistance = 22;
		skill = GetComponent<Skill>();
        hero = skill.hero;
        heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
        heroTransform = hero.transform;
        heroAttributesController = hero.GetComponent<AttributesController>();
        myTransform = transform;

        // These paths must match the effect hierarchy; a miss leaves the field null.
        cajado = myTransform.Find("TargetsPosition/skill1/cajado");
        cajadoRaios = myTransform.Find("TargetsPosition/skill1/cajado/raios");
        raiosInicio = myTransform.Find("TargetsPosition/skill1/skill1_cajado Inicio/dark");
        raiosCajado = myTransform.Find("TargetsPosition/skill1/parent/raios ceu");
        explosion = myTransform.Find("TargetsPosition/skill1/explosao");

        handFX1 = heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonLCollarbone/Eletric DemonLUpperarm/Eletric DemonLForearm/Eletric DemonLPalm/skill3_start");
        handFX2 = heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonRCollarbone/Eletric DemonRUpperarm/Eletric DemonRForearm/Eletric DemonRPalm/skill3_start");

        // This parenting is what lets the guard in Update pass.
        cajado.parent = transform;

        if (skillPosition.transform.localScale.x != explosionArea)
        {
            skillPosition.transform.localScale = new Vector3(explosionArea, explosionArea, explosionArea);
            skill.ChangeArea();
        }
    }


    public void ActivateSkill(int indexSkill)
    {
        if (isUsed)
        {
            return;
        }

        // Calls meant for another skill slot are ignored.
        if (indexSkill != skill.indexSkill)
        {
            return;
        }

        hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
        isUsed = true;

        didPass1 = false;
        didPass2 = false;
        didFinish = false;
        timeToSkill = 0f;

        handFX1.GetComponent<Renderer>().enabled = true;
        handFX2.GetComponent<Renderer>().enabled = true;
        // Hides every effect left visible by the previous cast before the animation starts.
        raiosInicio.localPosition = new Vector3(0, 0, 0);
        raiosCajado.GetComponent<Renderer>().enabled = false;
        cajado.parent = transform;

        foreach (Renderer cajR in cajadoRaios.GetComponentsInChildren<Renderer>())
        {
            cajR.enabled = false;
        }

        foreach (Renderer explR in explosion.GetComponentsInChildren<Renderer>())
        {
            explR.enabled = false;
        }

        cajado.transform.GetComponent<Renderer>().enabled = false;
		raiosInicio.GetComponent<Renderer>().enabled = false;

        // Kinematic keeps physics from moving the hero during the cast animation, until Finished
        // restores it.
        hero.GetComponent<Rigidbody>().isKinematic = true;

        skillIndex = indexSkill;

        skillPosition.SetPositions();
        heroAnimation.gameObject.GetComponent<Animation>()["skill1"].speed = 1f;
        heroAnimation.CrossFade("skill1");
    }

    private void SkillPass1()
    {
        didPass1 = true;
        targetPosition = skillPosition.tmpLocation;
    }

    private void SkillPass2()
    {
        didPass2 = true;
        

        if (skill.sounds[0] != null)
        {
            AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0]);
        }

        cajado.GetComponent<Animation>().Play();
        cajado.GetComponent<Renderer>().enabled = true;

        // Explode fires 2 s after pass 2, about 2.5 s after activation. ResetScript follows
        // another 2 s later, so a cast holds isUsed for about 4.5 s.
        Invoke("Explode", 2.0f);

		raiosInicio.GetComponent<Renderer>().enabled = true;
		raiosInicio.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		raiosInicio.GetComponent<Animation>().Play();

        foreach (Renderer cajR in cajadoRaios.GetComponentsInChildren<Renderer>())
        {
            cajR.enabled = true;
        }

        cajadoRaios.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
    }

    private void Explode()
    {
		raiosInicio.GetComponent<Renderer>().enabled = false;

        raiosCajado.GetComponent<Renderer>().enabled = true;
        raiosCajado.GetComponent<Animation>()["raios ceu"].speed = 0.5f;
        raiosCajado.localPosition = new Vector3(-0.1457653f, 2.342385f, 0.2520941f);
        raiosCajado.GetComponent<Animation>().Play();

        // Enables the targets, then the effect is applied below at the moment of the explosion.
        skillTargets.SetCanUseSkill(true);
        if (skill.sounds[1] != null)
        {
            AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1]);
        }

        foreach (Animation anim in explosion.GetComponentsInChildren<Animation>())
        {
            // Every child Animation must contain a "plane_explosion" clip; each plays at half
            // speed.
            anim.GetComponent<Animation>()["plane_explosion"].speed = 0.5f;
            anim.Play();
        }

        explosion.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
        skill.ApplyEffectCurrent();
        Invoke("ResetScript", 2f);

    }

    /// <summary>
    /// Runs on the first frame past 0.5 s. It frees the hero's physics and skill state while the
    /// Explode chain continues on its Invoke timers.
    /// </summary>
    private void Finished()
    {
        didFinish = true;
        hero.GetComponent<Rigidbody>().isKinematic = false;
        skill.exitSkillState = true;
        // Hand effects stay visible 0.25 s after the hero is released.
        Invoke("RemoveEffect", 0.25f);
    }

    private void RemoveEffect()
    {
        handFX1.GetComponent<Renderer>().enabled = false;
        handFX2.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// With no active cast it only reports FailSKill. Otherwise it stops the effects, parks this
    /// object at disposePosition and sets the cooldown, and only then clears isUsed.
    /// </summary>
    private void ResetScript()
    {
        if (isUsed)
        {
            raiosCajado.GetComponent<Animation>().Stop();
            explosion.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            myTransform.position = disposePosition;
            heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
		}
		else skill.FailSKill();
    }
}
