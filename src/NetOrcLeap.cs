/*
 * Makes the hero leap in an arc to a chosen ground point and play a landing effect there.
 * ActivateSkill makes the hero invincible, cross-fades to the start clip and calls SkillPass1.
 * SkillPass1 starts the iTween moves: the Graphics child rises and falls, while ValueTo slides the
 * root across the ground, calling UpdatePosition on each step and SkillPass2 when done. SkillPass2
 * plays the landing clip, places FX at the target and sets isFinished. Update then counts from
 * landing to release the skill state and later call SkillPass3, which resets. Unlike the other
 * skills, the cooldown starts in ResetScript, after the leap.
 */
using UnityEngine;
public class NetOrcLeap : MonoBehaviour
{
    #region vars
    GameObject hero;
    Transform heroTransform;
    float timeToSkill;
    /// <summary>
    /// Peak height of the arc and total flight time in seconds. The rise, the fall and the
    /// horizontal slide are all derived from these two values.
    /// </summary>
    float lobHeight = 3f;
    float lobTime = 1f;

    NetSkill skill;
    NetSkillPosition skillPosition;
	NetSkillTargets skillTargets;
	bool isFinished, didEffect;
    public GameObject FX;
    public float timeToFinish;
    public float timeToEffect;
    public float jumpingTime;
    public float[] cooldown;
    Vector3 targetPosition;
    bool did = false;

    const string SKILL_2_A = "skill2a";
    const string SKILL_2_C = "skill2c";
    const string TARGET = "target", ACTIVATE = "Activate";

    const string ON_UPDATE = "onupdate";
    const string ON_COMPLETE = "oncomplete";
    const string UPDATE_POSITION = "UpdatePosition";
    const string SKILL_PASS_2 = "SkillPass2";
    const string TIME = "time";
    const string DELAY = "delay";
    const string EASE_TYPE = "easeType";
    const string FROM = "from";
    const string TO = "to";

    TrailRenderer[] trails;
    Transform target;
    NetAttributesController heroAttributes;
    Animation animator;
    bool bStarted = false;
	bool isUsed = false;
    #endregion

    #region start
    /// <summary>
    /// Runs once, guarded by bStarted. A player hero reuses the "target" object of its behaviour
    /// FSM as the landing marker, while any other hero gets a new empty GameObject. FX is replaced
    /// by its own instance, parented under skillPosition.
    /// </summary>
    void StartMe()
    {
        if (bStarted)
            return;

        skillTargets = GetComponentInChildren<NetSkillTargets>();
        skillPosition = GetComponentInChildren<NetSkillPosition>();
        
        skill = GetComponent<NetSkill>();
        hero = skill.hero;
        trails = hero.GetComponentsInChildren<TrailRenderer>();
        heroTransform = hero.transform;
        heroAttributes = hero.GetComponent<NetAttributesController>();
        animator = hero.transform.Find("Graphics").GetComponent<Animation>();
        if (heroAttributes.isPlayer)
            target = heroAttributes.behavior.Fsm.GetFsmGameObject(TARGET).Value.transform;
        else
        {
            GameObject tmpTarget = new GameObject();
            target = tmpTarget.transform;
        }
        if (FX != null)
        {
            FX = Instantiate(FX, new Vector3(transform.position.x, 0.6f, transform.position.z), transform.rotation) as GameObject;
            FX.transform.parent = skillPosition.transform;
            FX.transform.localPosition = new Vector3(0, 0.2f, 0);
        }
        bStarted = true;
    }

    /// <summary>
    /// Ignored while a use is running or when the index belongs to another skill. Otherwise it
    /// clears the landing flags and timer, so Update waits for the next landing.
    /// </summary>
    public void ActivateSkill(int indexSkill)
    {
        if (isUsed)
            return;

        if (indexSkill != skill.indexSkill)
            return;

        if (heroAttributes.isPlayer)
            hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

		isUsed = true;

        if (skill.sounds[0] != null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0]);

        heroAttributes.isInvincible = true;

        did = false;
        timeToSkill = 0f;
        isFinished = false;
        didEffect = false;
        animator.GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
        animator.CrossFade(SKILL_2_A);
        SkillPass1();
    }
    #endregion

    
    
    #region skills pass

    /// <summary>
    /// The iTween ValueTo callback. Every step moves the root and turns it toward the landing
    /// point, so the hero faces forward throughout the jump.
    /// </summary>
    void UpdatePosition(Vector3 newPosition)
    {
        heroTransform.position = newPosition;
        heroTransform.LookAt(targetPosition);
    }

    void ShakePosition()
    {
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.5f, TIME, 0.3f, DELAY, lobTime));
    }

    public void SkillPass1()
    {
        if (skill.sounds[1] != null)
            AudioManager.instance.Play(heroAttributes.soundEffect, skill.sounds[1]);
        hero.GetComponent<Rigidbody>().isKinematic = false;
        targetPosition = skillPosition.tmpLocation;
        // The landing point is flattened to y = 0, so the root slides along the ground while the
        // height comes only from the Graphics tweens.
        targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
        target.position = targetPosition;
        heroTransform.LookAt(targetPosition);

        if (trails.Length > 0)
        {
            for (int i = 0; i < trails.Length; i++)
            {
                if (trails[i] != null)
                    trails[i].GetComponent<TrailRenderer>().enabled = true;
            }
        }

        // With lobHeight 3 and lobTime 1, the graphics rise 3 units over 0.5 s and fall 3 units
        // from 0.5 s to 1.0 s. This matches the 1 s horizontal ValueTo, so the hero touches down
        // as SkillPass2 fires.
        iTween.MoveBy(animator.gameObject, iTween.Hash("y", lobHeight, TIME, lobTime / 2, EASE_TYPE, iTween.EaseType.easeOutCubic));
        iTween.MoveBy(animator.gameObject, iTween.Hash("y", -lobHeight, TIME, lobTime / 2, DELAY, lobTime / 2, EASE_TYPE, iTween.EaseType.easeInCubic));
        iTween.ValueTo(gameObject, iTween.Hash(FROM, hero.transform.position, TO, targetPosition, TIME, lobTime, ON_UPDATE, UPDATE_POSITION, ON_COMPLETE, SKILL_PASS_2, EASE_TYPE, iTween.EaseType.linear));
        // The camera shake is delayed by lobTime so that it starts on landing.
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.5f, TIME, 0.3f, DELAY, lobTime));

        skillPosition.SetPositions();
        skillTargets.SetCanUseSkill(true);
    }

    /// <summary>
    /// Runs once, as the oncomplete callback of the horizontal ValueTo. Setting isFinished is what
    /// starts the landing timer in Update.
    /// </summary>
    public void SkillPass2()
    {
        if (skill.sounds[2] != null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[2]);
        animator.GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
        animator.CrossFade(SKILL_2_C);
        if (!didEffect)
        {
            didEffect = true;
        }
        isFinished = true;

        if (FX != null)
        {
            // Every Transform in the FX hierarchy, including the FX root itself, is moved to the
            // landing point at height 0.6 and enabled.
            Vector3 effectPosition = target.position;
            effectPosition.y = 0.6f;
            foreach (Transform part in FX.GetComponentsInChildren<Transform>())
            {
                part.position = effectPosition;
                part.GetComponent<Renderer>().enabled = true;
                part.SendMessage(ACTIVATE);

            }
        }
    }

    /// <summary>
    /// Parks this object away from the play area and resets. Because ResetScript clears isFinished,
    /// Update stops calling this after the first time.
    /// </summary>
    void SkillPass3()
    {
        if (skill.sounds[3] != null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[3]);
        transform.position = new Vector3(5000f, 0f, 0f);
        timeToSkill = 0f;
        ResetScript();
    }

    #endregion

    #region update()
    void Update()
    {
        if (isFinished)
        {
            #region Control Timming
            timeToSkill += Time.deltaTime;


            // After timeToFinish seconds on the ground, the hero leaves the skill state, loses
            // invincibility and turns the trails off. The did flag keeps this to one run.
            if (timeToSkill > timeToFinish && !did)
            {
                did = true;
                skill.exitSkillState = true;
                heroAttributes.isInvincible = false;
                if (trails.Length > 0)
                {
                    for (int i = 0; i < trails.Length; i++)
                    {
                        if (trails[i] != null)
                            trails[i].GetComponent<TrailRenderer>().enabled = false;
                    }
                }
            }

            // Half a second after the release, the use is finished.
            if (timeToSkill > timeToFinish + 0.5f)
            {
                SkillPass3();
            }
            #endregion
        }
    }

    #endregion

    #region reset

    void ResetScript()
    {
		if (isUsed)
		{
			heroAttributes.isInvincible = false;
			// Stops tweens on this object, which include the horizontal ValueTo.
			iTween.Stop(gameObject);
			// The cooldown is applied here, so its countdown begins when the use ends.
			heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			did = false;
			timeToSkill = 0f;
			isFinished = false;
            didEffect = false;
			if (trails.Length > 0)
			{
				for (int i = 0; i < trails.Length; i++)
				{
					if (trails[i] != null)
						trails[i].GetComponent<TrailRenderer>().enabled = false;
				}
			}
			skill.ResetScriptz();
			isUsed = false;
		}
		else
			skill.FailSKill();
	}
    #endregion
}
