/*
 * Runs a timed melee swing. ActivateSkill starts the "skill1" animation at half speed. Update then
 * counts seconds while isUsed and fires stages in order: trails at 0.25 s, the explosion particle
 * with a return to idle at 0.5 s, the Skill's damage at timeToEffect, and the reset at
 * timeToFinish. The did flags keep each of the first three stages to one call per use. StartMe
 * must have run first to cache the hero, animation, explosion child and trails.
 */
using UnityEngine;

public class OrcViciousSwing : MonoBehaviour
{
    GameObject hero;

    float timeToSkill;

    Skill skill;
    SkillPosition skillPosition;
    SkillTargets skillTargets;

    bool didEffect;

    TrailRenderer[] trails;
    /// <summary>
    /// timeToTrail and timeToFX are fixed offsets; timeToEffect and timeToFinish come from the
    /// inspector.
    /// </summary>
    float timeToTrail = 0.25f;
    bool didTrail;

    GameObject explosion;
    float timeToFX = 0.5f;
    bool didFX;

    public float timeToFinish;
    public float timeToEffect;
    public float[] cooldown;

    Vector3 targetPosition;

    AttributesController heroAttributesController;

    Transform myTransform;

    Animation heroAnimation;

    TrailRenderer[] trailRenderer;

    bool bStarted;

    void StartMe()
    {
        if (bStarted) return;

        skillTargets = GetComponentInChildren<SkillTargets>();
        skillPosition = GetComponentInChildren<SkillPosition>();

        skill = GetComponent<Skill>();
        hero = skill.hero;
        heroAttributesController = hero.GetComponent<AttributesController>();

        heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
        // The explosion is a fixed child path under the hero's Graphics, and it needs a Renderer.
        explosion = hero.transform.Find("Graphics/ViciousSwing_particle").gameObject;

        trails  = hero.GetComponentsInChildren<TrailRenderer>();

        myTransform = transform;
        

        bStarted = true;
    }

    bool isUsed = false;


	public void ActivateSkill (int indexSkill) {

        if(isUsed) return;

        if (indexSkill != skill.indexSkill) return;
        
        hero.GetComponent<Rigidbody>().isKinematic = true;
        hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
        isUsed = true;
        
        //SOUND
        if(skill.sounds[0] != null) AudioManager.instance.Play(heroAttributesController.soundEffect, skill.sounds[0], false);

        // didTrail and didFX are cleared only here, while didEffect is also cleared in
        // ResetScript.
        didTrail = false;
        didFX = false;
		// Half speed stretches the swing animation to twice its clip length.
		heroAnimation.GetComponent<Animation>()["skill1"].speed = 0.5f;
        heroAnimation.CrossFade("skill1");
        didEffect = false;
    }

	public void SkillPass1 () {

        didTrail = true;
        
        if (trails.Length > 0) {
            for (int i = 0; i < trails.Length; i++) {
                if (trails[i] != null) {
                    trails[i].enabled = true;
                }
            }
        }
	}

    public void SkillPass2()
    {
        didFX = true;
        //SOUND
        if(skill.sounds[2] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[2], false);
        
		heroAnimation.CrossFade ("idle");

        // Flattens the marker's location onto the ground plane.
        targetPosition = skillPosition.tmpLocation;
        targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);

        explosion.GetComponent<Renderer>().enabled = true;
        explosion.SendMessage("Activate");
        
        skillPosition.SetPositions();
    }

    void SkillPass3()
    {
        //SOUND
        if(skill.sounds[3] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[3], false);
        
        // Marked before the damage call, so Update will not call SkillPass3 again in this use.
        didEffect = true;
        skill.ApplyEffectCurrent();
        // Parks this skill object far away once the damage has been applied.
        myTransform.position = new Vector3(5000, 0, 0);
        
        if (trails.Length > 0)
        {
            for (int i = 0; i < trails.Length; i++)
            {
                if (trails[i] != null)
                {
                    trails[i].enabled = false;
                }
            }
        }
    }

    void SkillPass4()
    {
        //SOUND
        if(skill.sounds[4] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[4], false);
        
        // Leaving the skill state and resetting happen together at timeToFinish.
        skill.exitSkillState = true;
        timeToSkill = 0;
        ResetScript();
    }

    void Update()
    {
        if (isUsed)
        {
            timeToSkill += Time.deltaTime;


            // The stages are checked in this order within one frame, so a single large time step
            // can fire several of them together.
            if (timeToSkill > timeToTrail)
            {
                if (!didTrail)
                {
                    SkillPass1();
                }
            }

            if (timeToSkill > timeToFX)
            {
                if (!didFX)
                {


                    SkillPass2();
                }
            }

            // Example with timeToEffect 0.7 and timeToFinish 1.2: trails at 0.25 s, explosion at
            // 0.5 s, damage at 0.7 s, reset at 1.2 s.
            if (timeToSkill > timeToEffect)
            {
                if (!didEffect)
                {


                    SkillPass3();
                }
            }

            if (timeToSkill > timeToFinish)
            {
                SkillPass4();
            }
        }
    }

    void ResetScript()
    {

        if (isUsed)
        {
            heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);

            // Hides the explosion particle that SkillPass2 enabled.
            explosion.GetComponent<Renderer>().enabled = false;
            timeToSkill = 0;
            didEffect = false;

            if (trails.Length > 0)
            {
                for (int i = 0; i < trails.Length; i++)
                {
                    if (trails[i] != null)
                    {
                        trails[i].enabled = false;
                    }
                }
            }
            skill.ResetScriptz();
            isUsed = false;
        }
        else
        {
            skill.FailSKill();
        }
	}
}
