/*
 * Drives a leap skill: the hero is thrown onto a chosen ground point, the Skill's damage and buff
 * effects fire on landing, and after a timed tail the skill resets and its cooldown starts.
 * ActivateSkill locks the hero into the Using state and calls SkillPass1. SkillPass1 starts iTween
 * tweens, and their completion calls SkillPass2 by name. SkillPass2 sets isFinished, which lets
 * Update count time up to SkillPass3 and ResetScript. StartMe must have run before ActivateSkill,
 * because the later steps use the references it caches. isUsed blocks a new activation until
 * ResetScript clears it.
 */
using UnityEngine;

public class OrcLeap : MonoBehaviour
{
    GameObject hero;

    /// <summary>
    /// Seconds since landing; Update only advances it while isFinished is set.
    /// </summary>
    float timeToSkill;

    Skill skill;
    SkillPosition skillPosition;
    SkillTargets skillTargets;

    bool isFinished;
    bool didEffect;

    public GameObject FX;
    public float timeToFinish;
    public float timeToEffect;
    public float[] cooldown;

	Transform heroTransform;
    public float jumpingTime;
    Vector3 targetPosition;
    /// <summary>
    /// Makes the end-of-skill cleanup in Update run once per use.
    /// </summary>
    bool did;
    TrailRenderer[] trails;

    Transform target;
    AttributesController heroAttributes;
    private Animation animator;

    bool bStarted;


    const string SKILL_2_A = "skill2a";
    const string SKILL_2_C = "skill2c";
    const string TARGET = "target";

    const string ACTIVATE = "Activate";

    float lobHeight = 3.0f;         // change this to change the height of the lob
    float lobTime = 1.0f;           // change this to change the speed of the lob

    const string ON_UPDATE = "onupdate";
    const string ON_COMPLETE = "oncomplete";
    const string UPDATE_POSITION = "UpdatePosition";
    const string SKILL_PASS_2 = "SkillPass2";

    const string TIME = "time";
    const string DELAY = "delay";
    const string EASE_TYPE = "easeType";

    const string FROM = "from";
    const string TO = "to";

    /// <summary>
    /// Caches the skill, hero and target references. When FX is set, the prefab reference is
    /// replaced by a spawned copy parented 0.2 above the position marker, so from then on FX means
    /// the instance. bStarted makes any later call return at once.
    /// </summary>
    void StartMe()
    {
        if (bStarted) return;

        skillTargets = GetComponentInChildren<SkillTargets>();
        skillPosition = GetComponentInChildren<SkillPosition>();
        skill = GetComponent<Skill>();

        hero = skill.hero;
        trails = hero.GetComponentsInChildren<TrailRenderer>();
		heroTransform = hero.transform;
        heroAttributes = hero.GetComponent<AttributesController>();
        animator = hero.transform.Find("Graphics").GetComponent<Animation>();
        // The FSM's "target" GameObject must exist here; SkillPass1 moves it to the landing point.
        target = heroAttributes.behavior.Fsm.GetFsmGameObject(TARGET).Value.transform;


        if (FX != null)
        {
            FX = (GameObject)Instantiate(FX, new Vector3(transform.position.x, 0.6f, transform.position.z), transform.rotation);
            FX.transform.parent = skillPosition.transform;
            FX.transform.localPosition = new Vector3(0, 0.2f, 0);
        }

        bStarted = true;
    }
    bool isUsed = false;

	public void ActivateSkill (int indexSkill) {

        // Ignores calls while a leap is running and calls meant for another skill slot.
        if(isUsed) return;

        if (indexSkill != skill.indexSkill) return;

        hero.GetComponent<Rigidbody>().isKinematic = true;
        hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
        isUsed = true;

        //SOUND
        if(skill.sounds[0] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);

        // Invincibility lasts from activation until Update's cleanup after timeToFinish, or until
        // ResetScript.
        heroAttributes.isInvincible = true;

		// Clears the per-use flags so that Update and SkillPass2 each act once in this use.
		did = false;
        timeToSkill = 0;
        isFinished = false;
        didEffect = false;

		animator.CrossFade (SKILL_2_A);
        SkillPass1();
    }

	/// <summary>
	/// iTween calls this through the ValueTo onupdate key with each interpolated position.
	/// Re-aiming at targetPosition keeps the hero facing the landing point during the flight.
	/// </summary>
	void UpdatePosition (Vector3 newPosition)
	{
		heroTransform.position = newPosition;
		heroTransform.LookAt (targetPosition);
	}

    /// <summary>
    /// Shakes the main camera 0.5 units on y for 0.3 s, starting lobTime seconds after the call;
    /// SkillPass1 issues the same shake inline.
    /// </summary>
    void ShakePosition ()
    {
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.5, TIME, 0.3, DELAY, lobTime));
    }

    public void SkillPass1()
    {
        //SOUND
        if (skill.sounds[1] != null) AudioManager.instance.Play(heroAttributes.soundEffect, skill.sounds[1], false);

        hero.GetComponent<Rigidbody>().isKinematic = false;

        targetPosition = skillPosition.tmpLocation;
        // The height is zeroed, so the hero lands on the ground plane whatever height the marker
        // reports.
        targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
        target.position = targetPosition;
        heroTransform.LookAt(targetPosition);


        if (trails.Length > 0)
        {
            for (int i = 0; i < trails.Length; i++)
            {
                if (trails[i] != null)
                {
                    trails[i].GetComponent<TrailRenderer>().enabled = true;
                }
            }
        }

        // The lob is split. The Graphics child rises by lobHeight over the first half of lobTime
        // and falls back over the second half. Meanwhile the ValueTo below moves the hero root in
        // a straight line over the full lobTime. With the defaults, the model climbs 3 units in
        // 0.5 s and drops 3 in the next 0.5 s, so it ends level just as the ground move finishes.
        iTween.MoveBy (animator.gameObject, iTween.Hash (
            "y", lobHeight,
            TIME, lobTime / 2,
            EASE_TYPE, iTween.EaseType.easeOutCubic
        ));

        iTween.MoveBy (animator.gameObject, iTween.Hash (
            "y", -lobHeight,
            TIME, lobTime / 2,
            DELAY, lobTime / 2,
            EASE_TYPE, iTween.EaseType.easeInCubic
        ));

        // The start is read now, so the path runs from where the hero stands at this call. When it
        // completes, iTween calls SkillPass2 by name on this GameObject.
        iTween.ValueTo (gameObject, iTween.Hash (
            FROM, hero.transform.position,
            TO, targetPosition,
            TIME, lobTime,
            ON_UPDATE, UPDATE_POSITION,
            ON_COMPLETE, SKILL_PASS_2,
            EASE_TYPE, iTween.EaseType.linear
        ));

		// The lobTime delay makes the shake start at the landing moment.
		iTween.ShakePosition (Camera.main.gameObject, iTween.Hash ("y", 0.5, TIME, 0.3, DELAY, lobTime));

        skillPosition.SetPositions();
        // Hands the units SkillTargets has collected to the Skill ahead of landing.
        skillTargets.SetCanUseSkill(true);
    }

    public void SkillPass2()
    {
        //SOUND
        if (skill.sounds[2] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[2], false);

        animator.CrossFade(SKILL_2_C);
        
        // didEffect limits damage and buff to one application per use, even if SkillPass2 runs
        // again.
        if (!didEffect) {
            didEffect = true;
            skill.ApplyEffectCurrent();
            skill.ApplyEffectBuff();
        }

        isFinished = true;

        // Enables the renderer of every Transform under FX, its root included, and sends Activate
        // to each one, so each of them needs a Renderer.
        if (FX != null)
        {
            Transform[] trans = FX.GetComponentsInChildren<Transform>();
            foreach (Transform tr in trans)
            {
                tr.GetComponent<Renderer>().enabled = true;
                tr.SendMessage(ACTIVATE);
            }
        }
    }

    void SkillPass3()
    {
        //SOUND
        if(skill.sounds[3] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[3], false);
        
        // Parks this skill object far off the play area.
        transform.position = new Vector3(5000, 0, 0);
        timeToSkill = 0;
        ResetScript();
    }

    void Update()
    {
        // Example with timeToFinish 1.0: 1.0 s after landing, the hero leaves the skill state,
        // loses invincibility and its trails turn off; past 1.5 s, SkillPass3 resets the skill.
        if (isFinished)
        {
            timeToSkill += Time.deltaTime;

            if (timeToSkill > timeToFinish)
            {
                if (!did)
                {
                    did = true;
                    skill.exitSkillState = true;
                    heroAttributes.isInvincible = false;

                    if (trails.Length > 0)
                    {
                        for (int i = 0; i < trails.Length; i++)
                        {
                            if (trails[i] != null)
                            {
                                trails[i].GetComponent<TrailRenderer>().enabled = false;
                            }
                        }
                    }
                }
            }

            if (timeToSkill > timeToFinish + 0.5f)
            {

                SkillPass3();
            }
        }
    }

    void ResetScript()
    {
        if (isUsed)
        {
            heroAttributes.isInvincible = false;

            // Stops the tweens on this skill object, such as the position ValueTo; the MoveBy
            // tweens belong to the Graphics child.
            iTween.Stop(gameObject);

            
            // cooldown needs an entry for every indexLevel the skill can reach.
            heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);

            did = false;
            timeToSkill = 0;
            isFinished = false;
            didEffect = false;

            if (trails.Length > 0)
            {
                for (int i = 0; i < trails.Length; i++)
                {
                    if (trails[i] != null)
                    {
                        trails[i].GetComponent<TrailRenderer>().enabled = false;
                    }
                }
            }


            skill.ResetScriptz();
            isUsed = false;
        }
        else
        {
            // Reaching a reset without an active use reports a failed skill instead.
            skill.FailSKill();
        }
	}
}
