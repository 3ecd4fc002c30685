/*
 * Fires a homing projectile at the hero's opponent and then fixes a parasite to that opponent's
 * head for the stun time. ActivateSkill takes the target from skillPosition.myOpponent, with no
 * target the use ends at once through ResetScript, and otherwise it sets effectDuration, plays the
 * hero's "parasite" clip and starts the cooldown. Update drives the sequence. After timeSkillPass1
 * seconds, SkillPass1 launches the shot from the attack pivot. Each frame the shot steers toward
 * the target, and on reaching minDistance SkillPass2 attaches the parasite. applyDamage then times
 * effectDuration before ResetScript returns every part to its parked position.
 */
using UnityEngine;
public class NetMindEaterParasite : MonoBehaviour
{
	#region vars
	GameObject hero;
	Animation heroAnimation;
	Transform heroTransform;
    NetAttributesController heroNetAttributesController;

    float speed = 6f;
	/// <summary>
	/// Not referenced by any method here.
	/// </summary>
	float effectTick = 1f;

	NetSkill skill;
	NetSkillPosition skillPosition;
	NetSkillTargets skillTargets;
	int skillIndex = -1;
	public float[] cooldown;

	Vector3 disposePosition;
    const string ACTIVATE = "Activate";
    const string DEACTIVATE = "Deactivate";

    Transform target;
	Transform shot;
	/// <summary>
	/// True while the shot is in flight. Update moves the shot only while this is set.
	/// </summary>
	public bool didShot = false;
	public float minDistance;
	public float effectDuration;
	Transform attackPivot;
	public Transform parasiteParent;
	public Animation parasiteHead;
	public Animation parasite;
	public SkinnedMeshRenderer parasiteRenderer;
	Animation brain;
	Transform splash1;
	Transform splash2;
	Transform pivot;

	Vector3 parasiteOffset;
    bool doingDamage = false;
    float timerDuration;
	float timerTick;
	bool bStarted = false;
	bool isUsed = false;
    /// <summary>
    /// Not referenced by any method here.
    /// </summary>
    float fSkillPassDuration;
    bool bActivateSound = false;

    public NetSkillEffect skillEffect;
    
    bool didPass1 = false;
    float timeToSkill = 0f;
    float timeSkillPass1 = 0.5f;
    bool applyDamage = false;
    #endregion

    #region start
    /// <summary>
    /// Runs its body once, guarded by bStarted. It caches hero children by path and parks the shot,
    /// splash2 and the parasite renderer at disposePosition until they are needed.
    /// </summary>
    void StartMe()
	{
		if (!bStarted)
		{
			disposePosition = new Vector3(0f, -5000f, 0f);
			parasiteOffset = new Vector3(0, 0.1f, 0f);

			skillTargets = GetComponentInChildren<NetSkillTargets>();
			skillPosition = GetComponentInChildren<NetSkillPosition>();
			AudioSource a = skillPosition.GetComponent<AudioSource>();
			a.dopplerLevel = 1f;
			a.minDistance = 3f;
			a.maxDistance = 22f;

			skill = GetComponent<NetSkill>();
			hero = skill.hero;
			heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
			heroTransform = hero.transform;
			attackPivot = heroTransform.Find("Graphics/AttackPivot");
			shot = heroTransform.Find("Graphics/gosma");
			shot.position = disposePosition;
            heroNetAttributesController = hero.GetComponent<NetAttributesController>();

            splash1 = heroTransform.Find("Graphics/root/parasite_splash");
			splash2 = heroTransform.Find("Graphics/splash2");
			splash2.position = disposePosition;

			parasiteParent = heroTransform.Find("Graphics/parasita");
			parasiteHead = parasiteParent.GetComponentInChildren<Animation>();
			// Each direct child of the parasite head that has an Animation overwrites the field,
			// so the last such child becomes the parasite.
			foreach (Transform t in parasiteHead.transform)
			{
				if (t.GetComponent<Animation>() != null)
				{
					parasite = t.GetComponent<Animation>();
				}
			}
		
				parasiteRenderer = parasite.GetComponentInChildren<SkinnedMeshRenderer>();
			parasiteRenderer.transform.position = disposePosition;


			didShot = false;
			bStarted = true;
		}
	}

    /// <summary>
    /// Ignored while a use is running or when the index belongs to another skill. isUsed is set
    /// before the target check, so a missing target still goes through the full reset path of
    /// ResetScript rather than FailSKill.
    /// </summary>
    public void ActivateSkill(int indexSkill)
	{
		if (isUsed)
			return;
		if (indexSkill != skill.indexSkill)
			return;

		if (hero.GetComponent<NetAttributesController>().isPlayer)
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

		timeToSkill = 0f;
		didPass1 = false;

		isUsed = true;
		skillIndex = indexSkill;
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);

		// Detaching splash2 means the world position given to it in SkillPass2 stays where the hit
		// happened instead of following the hero.
		splash2.parent = null;

		skillPosition.SetPositions();
		target = null;
        
		if (skillPosition.myOpponent != null)
            target = skillPosition.myOpponent.transform;
		
		if (target == null)
		{
			ResetScript();
			return;
		}

        // The parasite stays on for the target's stun time plus one second. For example, a 2 s
        // stun at this level keeps it attached for 3 s after the hit.
        effectDuration = skillEffect.stunDuration[skill.indexLevel] + 1f;
        // Only a player hero moves its target marker onto the opponent and turns to face it.
        if (hero.GetComponent<NetAttributesController>().isPlayer) { 
            heroNetAttributesController.target.transform.position = target.position;
            heroTransform.LookAt(target);
		}
        heroAnimation.Play("parasite");
        skill.heroAttributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
	}

	/// <summary>
	/// Called once from Update after the 0.5 s wind-up. It moves the shot to the attack pivot and
	/// sets didShot, which starts the flight in Update.
	/// </summary>
	void SkillPass1()
	{
		heroTransform.LookAt(target);
		splash1.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		shot.parent = null;
		shot.position = attackPivot.position;
		shot.gameObject.SetActive(true);
		shot.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		didShot = true;
		// The hero may leave the skill state as soon as the shot is fired, while the projectile
		// and the parasite continue on their own.
		skill.exitSkillState = true;
		if (skill.sounds[0] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0]);

	}

    

    /// <summary>
    /// Reparents the parasite head under the target's PivotHead, copies the pivot's rotation and
    /// applies the small upward offset. As a result, the parasite moves with the target's head
    /// until ResetScript returns it.
    /// </summary>
    void SkillPass2()
	{
		pivot = target.GetComponent<NetAttributesController>().PivotHead;
		parasiteHead.transform.parent = pivot;
		parasiteHead.transform.rotation = pivot.rotation;
		parasiteHead.transform.localPosition = parasiteOffset;
		parasiteRenderer.enabled = true;
		parasite.Play("reaver");

		splash2.position = parasiteHead.transform.position;
		splash2.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

        applyDamage = true;

	}

    #endregion

    #region update
    public void Update()
    {
        if (isUsed)
        {
            #region skillControl

            timeToSkill += Time.deltaTime;
            if (timeToSkill >= timeSkillPass1 && !didPass1)
            {
                didPass1 = true;
                SkillPass1();
            }

            #region shot
            if (didShot)
            {
                // The shot re-aims at the target every frame, so it follows a moving target. At
                // speed 6 it covers about 6 units per second.
                shot.LookAt(target);
                shot.Translate(shot.forward * speed * Time.smoothDeltaTime, Space.World);

                // On arrival, the impact sounds play, the shot is hidden and didShot is cleared,
                // so this branch runs only once per use.
                if (Vector3.Distance(shot.position, target.position) <= minDistance)
                {
                    if (skill.sounds[1] != null)
                        AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1]);
                    if (skill.sounds[2] != null)
                        AudioManager.instance.Play(target.GetComponent<NetAttributesController>().soundEffect, skill.sounds[2], true);
                    didShot = false;
                    shot.gameObject.SetActive(false);
                    SkillPass2();
                }
            }
            #endregion

            // timerDuration starts only after the hit. The total time from activation is therefore
            // 0.5 s plus the flight time plus effectDuration.
            if (applyDamage)
            {
                timerDuration += Time.deltaTime;
                if (timerDuration >= effectDuration)
                {
                    timerDuration = 0f;
                        applyDamage = false;
                        ResetScript();
                }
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
            if (skill.sounds[2] != null)
            {
                if (target != null)
                {
                    // Fades the target's looping parasite sound, which is started on impact. It is
                    // skipped when no target was found.
                    AudioManager.instance.FadeOutSource(target.GetComponent<NetAttributesController>().soundEffect);
                }
            }
            timerDuration = 0f;
            timerTick = 0f;

            shot.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            // The parasite head must be reparented to parasiteParent before parasiteParent is
            // parked. Otherwise it would stay on the target's head.
            parasiteHead.transform.parent = parasiteParent;
            parasiteParent.position = disposePosition;
            parasiteRenderer.enabled = false;
            parasite.Stop();
            pivot = null;

            splash2.position = disposePosition;
            skill.exitSkillState = true;

            skill.ResetScriptz();

            applyDamage = false;
			isUsed = false;
		}
		else
			skill.FailSKill();
	}
    #endregion
}
