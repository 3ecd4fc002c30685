/*
 * Runs a dagger skill that fires a projectile at the opponent and then binds opponent and hero
 * with a timed effect. ActivateSkill picks the target and resets at once if there is none or it is
 * on the Morto layer. Update plays a sound, launches the shot and flies it to the target; on
 * arrival SkillPass2 attaches effect instances and applies buffs and health-over-time to both
 * sides. ApplyDamage then ticks once a second until the level's effectDuration is reached, after
 * which the tint fades and Finished resets.
 */
using UnityEngine;

public class SoultakerSacrificialDagger : MonoBehaviour {

	GameObject hero;
	Animation heroAnimation;
	Transform heroTransform;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;

	SkillEffectManager skillEffectManager;
	
	int skillIndex = -1;
	
	const string ACTIVATE 	= "Activate";
	const string DEACTIVATE = "Deactivate";

	const string ON_UPDATE = "onupdate";
	const string ON_COMPLETE = "oncomplete";
	const string UPDATE_POSITION = "UpdatePosition";
	const string TIME = "time";
	const string DELAY = "delay";
	const string EASE_TYPE = "easeType";
	const string FROM = "from";
	const string TO = "to";

	Transform target;
	public Transform shot;
	public bool didShot;

	float speed = 6f;
	public float minDistance;

	public float[] cooldown;
	public float[] effectDuration;
	public float effectTimes;
	
	
	public Transform hitEffect;
	public Transform attackPivot;
	public Transform enemyEffect;
	public Renderer enemyEffectRenderer;
	ParticleEmitter enemyEffectParticles;
	
	public Transform casterEffect;
	ParticleEmitter casterEffectParticles;
	
	bool affecting = false;
	
	Vector3 disposePosition;
	
	float fxAlpha;
	
	bool bStarted = false;

	enum SkillPass
	{
		Activated,
		SkillPass1,
		SkillPass2,
	}
	
	bool isUsed = false;

	float timeActivated = 0.35f;
	float timeSkillPass1 = 0.55f;

	float fSkillPassDuration = 0;

	SkillPass currentPass;

	bool pulse = false;

	bool bActivateSound = false;

	/// <summary>
	/// Replaces the enemyEffect and casterEffect prefab references with instances parked at
	/// disposePosition with emission off, so later passes only reparent and move them.
	/// </summary>
	void StartMe()
	{
		if(!bStarted)
		{
			disposePosition = new Vector3(-5000f, -5000f, -5000f);

			enemyEffect = (Transform) Instantiate(enemyEffect, disposePosition, Quaternion.identity);
			enemyEffectRenderer = enemyEffect.GetComponentInChildren<MeshRenderer>();
			enemyEffectParticles = enemyEffect.GetComponentInChildren<ParticleEmitter>();
			enemyEffectParticles.emit = false;

			casterEffect = (Transform) Instantiate(casterEffect, disposePosition, Quaternion.identity);
			casterEffectParticles = casterEffect.GetComponentInChildren<ParticleEmitter>();
			casterEffectParticles.emit = false;

			skillTargets = GetComponentInChildren<SkillTargets>();
			skillPosition = GetComponentInChildren<SkillPosition>();
			skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
			skillPosition.GetComponent<AudioSource>().minDistance = 3f;
			skillPosition.GetComponent<AudioSource>().maxDistance = 22f;

			skill = GetComponent<Skill>();
			skillEffectManager = GetComponent<SkillEffectManager>();

			hero = skill.hero;
			heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
			heroTransform = hero.transform;
			attackPivot = heroTransform.Find("Graphics/AttackPivot");

			hitEffect = transform.Find("Hit_Effect");
		
			didShot = false;

			bStarted = true;
		}
	}
	
	/// <summary>
	/// Starts a cast when idle and the index matches, aiming the hero at SkillPosition's location
	/// and playing attack4. With no opponent, or one on the Morto layer, it calls ResetScript,
	/// which still starts the cooldown.
	/// </summary>
	public void ActivateSkill(int indexSkill)
	{
		if(isUsed)
		{
			return;
		}
		
		if(indexSkill != skill.indexSkill)
		{
			return;
		}
		else
		{
			hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		}
		
		isUsed = true;
		
		target = null;

		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();

		heroTransform.GetComponent<Rigidbody>().isKinematic = true;
		heroTransform.LookAt(skillPosition.tmpLocation);
		heroAnimation.Play("attack4");
				
		fSkillPassDuration = 0f;

		currentPass = SkillPass.Activated;

		if(skillPosition.myOpponent != null)
		{
			target = skillPosition.myOpponent.transform;
		}

		if(target == null)
		{
			ResetScript();
			return;
		}
		else if(target.gameObject.layer == LayerMask.NameToLayer("Morto"))
		{
			ResetScript();
		}
	}

	void PlaySound()
	{
		if(skill.sounds[0] != null)
		{
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);
		}
	}

	/// <summary>
	/// At 0.55 s the shot is placed at the hero's attack pivot and activated, and the Skill is told
	/// to leave its skill state without a reset on that exit.
	/// </summary>
	void SkillPass1()
	{
		fSkillPassDuration = 0f;
		currentPass = SkillPass.SkillPass1;

		skillPosition.SetPositions();

		if(target != null)
		{
			shot.gameObject.SetActive(true);
			shot.position = attackPivot.position;
			shot.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
			didShot = true;
		}
		
		skill.exitSkillState = true;
		skill.dontResetOnNextExit = true;
	}

	/// <summary>
	/// Once the shot reaches the target, the enemy tint fades 0 to 0.5 over 1 s and then Pulse
	/// takes over. The effects are attached, buff and health-over-time go to both target and hero,
	/// and the tick chain starts.
	/// </summary>
	void SkillPass2()
	{
		fSkillPassDuration = 0f;
		currentPass = SkillPass.SkillPass2;
		
		shot.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		UpdateFXAlpha(0f);
		iTween.ValueTo(gameObject, iTween.Hash(	FROM, 0f,
												TO, 0.5f,
												TIME, 1,
												ON_UPDATE, "UpdateFXAlpha",
												ON_COMPLETE, "Pulse",
												EASE_TYPE, iTween.EaseType.linear));
		
		enemyEffect.parent = target;
		enemyEffect.localPosition = Vector3.zero;
		enemyEffect.localEulerAngles = Vector3.zero;
		enemyEffectParticles.emit = true;
		
		casterEffect.parent = heroTransform;
		casterEffect.localPosition = Vector3.zero;
		casterEffectParticles.emit = true;

		skill.ApplyEffectBuffAgent(target.gameObject);
		skill.ApplyEffectBuffAgent(hero);
		affecting = true;

		skill.ApplyHealthOverTimeAgent(target.gameObject);
		skill.ApplyHealthOverTimeAgent(hero);

		ApplyDamage();
	}
	
	/// <summary>
	/// Counts one tick per call and reschedules itself 1 s later until effectTimes reaches
	/// effectDuration[level]. With effectDuration 3, calls at 0, 1 and 2 s give counts 1, 2 and 3;
	/// the third starts a 1 s fade to 0, so Finished resets about 3 s after impact. The isUsed
	/// check ends a pending chain after a reset.
	/// </summary>
	void ApplyDamage()
	{
		if(!isUsed)
		{
			return;
		}

		effectTimes += 1;

		if(effectTimes < effectDuration[skill.indexLevel])
		{
			Invoke("ApplyDamage", 1f);
		}
		else
		{
			// Pulse stops first so Update does not overwrite the fading alpha; the fade starts
			// from the last value the pulse wrote.
			pulse = false;
			iTween.ValueTo(gameObject,	iTween.Hash(FROM, fxAlpha,
													TO, 0f,
													TIME, 1,
													ON_UPDATE, "UpdateFXAlpha",
													ON_COMPLETE, "Finished",
													EASE_TYPE, iTween.EaseType.linear));
		}
	}
	
	void Pulse()
	{
		pulse = true;
	}
	
	/// <summary>
	/// Fade-out completion callback; the guard keeps a fade that ends after a reset from reaching
	/// ResetScript's failure branch.
	/// </summary>
	void Finished()
	{
		if(!isUsed)
		{
			return;
		}
		
		ResetScript();
	}
	
	public void Update()
	{
		if(!isUsed)
		{
			return;
		}

		if(currentPass == SkillPass.Activated)
		{
			if(fSkillPassDuration >= timeActivated && !bActivateSound)
			{
				bActivateSound = true;
				PlaySound();
			}

			if(fSkillPassDuration >= timeSkillPass1)
			{
				SkillPass1();
			}
		}
		else if(currentPass == SkillPass.SkillPass1 && didShot)
		{
			shot.LookAt(target);
			// Zeroed on every flight frame so the tick count starts from 0 when SkillPass2 calls
			// ApplyDamage.
			effectTimes = 0f;
			
			// The shot moves speed units per second and is re-aimed each frame, so a moving target
			// is followed until the shot is within minDistance.
			shot.Translate(shot.forward * speed * Time.smoothDeltaTime, Space.World);
			
			if(Vector3.Distance(shot.position, target.position) <= minDistance)
			{
				didShot = false;
				
				if(hitEffect != null)
				{
					if(skill.sounds[1] != null)
					{
						AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1], true);
					}
					hitEffect.position = target.position;
					hitEffect.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
				}
				
				shot.gameObject.SetActive(false);
				
				SkillPass2();
			}
		}
		
		if(pulse)
		{
			// PingPong(t, 0.4) runs 0 to 0.4 and back, so alpha swings between 0.2 and 0.6, one
			// full swing every 1.6 s because t grows at half the rate of Time.time.
			fxAlpha = 0.2f + Mathf.PingPong(Time.time * 0.5f, 0.4f);
			UpdateFXAlpha(fxAlpha);
		}

		// Added after the checks, so each threshold test sees the time up to the previous frame.
		fSkillPassDuration += Time.deltaTime;
	}
	
	/// <summary>
	/// Hides the shot, stops the pulse and sound, detaches and parks both effects with emission
	/// off, starts the level's cooldown and lets the Skill reset. With no cast running, the Skill
	/// is told the skill failed.
	/// </summary>
	void ResetScript()
	{
		if(isUsed)
		{
			isUsed = false;

			bActivateSound = false;

			shot.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			
			pulse = false;
			
			target = null;
			
			AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), false);
			
			affecting = false;
			
			enemyEffect.parent = null;
			enemyEffect.position = disposePosition;
			enemyEffectParticles.emit = false;
			
			casterEffect.parent = null;
			casterEffect.position = disposePosition;
			casterEffectParticles.emit = false;
			
			AttributesController attController = hero.GetComponent<AttributesController>();
			attController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);

			skill.ResetScriptz();
		}
		else
		{
			skill.FailSKill();
		}
	}

	/// <summary>
	/// Only the enemy effect's tint changes; the caster effect has no alpha handling here.
	/// </summary>
	void UpdateFXAlpha(float newAlpha)
	{
		Color newColor = new Color(0.5f, 0.5f, 0.5f, newAlpha);
		enemyEffectRenderer.material.SetColor("_TintColor", newColor);
	}
}
