/*
 * Drives a projectile skill that turns into a timed effect on one opponent. ActivateSkill records
 * the target picked by the skill position and starts the pass timer. Update advances the passes by
 * elapsed time: it plays the cast sound at 0.35 s, launches the shot at 0.55 s, then moves the
 * shot toward the target each frame. On arrival, SkillPass2 attaches the enemy and caster effects,
 * fades their tint in and starts ApplyDamage. ApplyDamage re-invokes itself once a second until
 * the level's duration count is reached, then fades out with Finished as the completion callback,
 * which resets. StartMe must run first, since it instantiates the effect copies and caches every
 * component used later.
 */
using UnityEngine;

public class NetSoultakerSacrificialDagger : MonoBehaviour
{
	//local variables
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	private SkillEffectManager skillEffectManager;

	private int skillIndex = -1;

	/// <summary>
	/// Where the effect copies sit while idle; StartMe sets it and ResetScript returns the copies
	/// to it.
	/// </summary>
	private Vector3 disposePosition;

	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";

	private const string ON_UPDATE = "onupdate";
	private const string ON_COMPLETE = "oncomplete";
	private const string UPDATE_POSITION = "UpdatePosition";

	private const string TIME = "time";
	private const string DELAY = "delay";
	private const string EASE_TYPE = "easeType";

	private const string FROM = "from";
	private const string TO = "to";

	
	public float[] cooldown;

	private float speed = 6f;

	private Transform target;
	public Transform shot;
	public bool didShot;
	public float minDistance;
	public float[] effectDuration;
	public float effectTimes;

	public Transform hitEffect;
	public Transform attackPivot;

	public Transform enemyEffect;
	private Animation enemyEffectAnimation;
	private ParticleEmitter enemyEffectParticles;

	public Transform casterEffect;
	private ParticleEmitter casterEffectParticles;
	
	private bool affecting;
	private bool bStarted;


	private bool isUsed;

	private float timeActivated = 0.35f;
	private float timeSkillPass1 = 0.55f;
	/// <summary>
	/// Seconds since the current pass began; each pass zeroes it and Update adds Time.deltaTime at
	/// the end of every active frame.
	/// </summary>
	private float fSkillPassDuration;

	private SkillPass currentPass;
	
	private bool bActivateSound;
	
	#region enums
	private enum SkillPass
	{
		Activated,
		SkillPass1,
		SkillPass2
	}
	#endregion
	

	void StartMe()
	{
		if (!bStarted)
		{
			disposePosition = new Vector3(-5000, -5000, -5000);
			
			// The prefab reference is replaced by a scene instance, so later code moves and
			// reparents this copy; casterEffect is handled the same way below.
			enemyEffect = Instantiate(enemyEffect, disposePosition, Quaternion.identity) as Transform;
			enemyEffectAnimation = enemyEffect.GetComponentInChildren<Animation>();
			enemyEffectParticles = enemyEffect.GetComponentInChildren<ParticleEmitter>();
			enemyEffectParticles.emit = false;

			casterEffect = Instantiate(casterEffect, disposePosition, Quaternion.identity) as Transform;
			casterEffectParticles = casterEffect.GetComponentInChildren<ParticleEmitter>();
			casterEffectParticles.emit = false;

			skillTargets = GetComponentInChildren<NetSkillTargets>();
			skillPosition = GetComponentInChildren<NetSkillPosition>();
			
			// The skill position's audio source gets a fixed 3 to 22 distance range for its 3D
			// falloff.
			AudioSource audio = skillPosition.GetComponent<AudioSource>();
			
			audio.dopplerLevel = 1f;
			audio.minDistance = 3f;
			audio.maxDistance = 22f;
			
			skill = GetComponent<NetSkill>();
			skillEffectManager = GetComponent<SkillEffectManager>();
			
			hero = skill.hero;
			
			heroAnimation = hero.transform.Find("Graphics"). GetComponent<Animation>();
			heroTransform = hero.transform;
			
			attackPivot = heroTransform.Find("Graphics/AttackPivot");
			
			hitEffect = transform.Find("Hit_Effect");
			
			didShot = false;
			
			bStarted = true;
		}
	}

	public void ActivateSkill(int indexSkill)
	{
		if (isUsed)	return;
		
		if (indexSkill != skill.indexSkill) return;
	
		// The skill state is set to Using only for a player-controlled hero.
		if(hero.GetComponent<NetAttributesController>().isPlayer)
		{
			hero.GetComponent<NetSkillController>().skillState[ indexSkill ] = NetSkillController.state.Using;
		}
		
		isUsed = true;
	
		// Clears a leftover target so the null check below reflects only this activation.
		target = null;
	
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
	
		// The hero turns and plays attack4 before the target is validated, so a failed activation
		// still shows the attack.
		heroTransform.LookAt(skillPosition.tmpLocation);
		heroAnimation.Play("attack4");
	
		fSkillPassDuration = 0;
		currentPass = SkillPass.Activated;

		// The target is the opponent found by SetPositions. With none, or with a target on the
		// "Morto" layer, the use ends at once; isUsed is already true, so ResetScript runs its
		// full cleanup rather than FailSKill.
		if (skillPosition.myOpponent != null)
			target = skillPosition.myOpponent.transform;

		if (target == null)
		{
			ResetScript();
			return;
		}

		if (target.gameObject.layer == LayerMask.NameToLayer("Morto")) 
		{
			ResetScript();
			return;
		}

		// The cooldown starts only after a valid target is confirmed, and it is picked by the
		// current level.
		skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
	}

	void PlaySound()
	{
        if (skill.sounds[0] != null)
        {
            AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);
        }
	}

	void SkillPass1()
	{
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass1;
		
		skillPosition.SetPositions();

		// Without a target no shot is fired and didShot stays false, so the SkillPass1 branch of
		// Update does nothing.
		if (target != null)
		{
			shot.gameObject.SetActive(true);
			shot.position = attackPivot.position;
			shot.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
			didShot = true;
		}

		skill.exitSkillState = true;
	}

	void SkillPass2()
	{		
		fSkillPassDuration = 0f;
		currentPass = SkillPass.SkillPass2;
		
		shot.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		// Fades the enemy effect's tint alpha from 0 to 0.5 over one second through UpdateFXAlpha.
		iTween.ValueTo(gameObject, iTween.Hash(FROM, 0f, TO, 0.5f, TIME, 1, ON_UPDATE, "UpdateFXAlpha", EASE_TYPE, iTween.EaseType.linear));
		
		// Parents the enemy effect to the target at zero local offset and rotation so it follows
		// the target.
		enemyEffect.parent = target;
		enemyEffect.localPosition = Vector3.zero;
		enemyEffect.localEulerAngles = Vector3.zero;
		
		enemyEffectAnimation.Play("sacrificial dagger_ghost_start");
		enemyEffectAnimation.CrossFade("sacrificial dagger_ghost_start", 0.5f);
		enemyEffectParticles.emit = true;
		
		casterEffect.parent = heroTransform;
		casterEffect.localPosition = Vector3.zero;
		casterEffectParticles.emit = true;
		
		// The first tick runs immediately; the later ones come once a second through Invoke.
		ApplyDamage();
	}

	void ApplyDamage()
	{
		// Stops the chain if the skill was reset between ticks.
		if (!isUsed) return;
		
		// effectTimes is zeroed every frame while the shot flies, so counting starts at zero here.
		// With an effectDuration of 3 for the level, ticks run at 0, 1 and 2 seconds: counts 1 and
		// 2 schedule another call, and count 3 starts the fade-out.
		effectTimes++;
		if(effectTimes < effectDuration[skill.indexLevel])
		{
			Invoke("ApplyDamage", 1f);
		}
		else
		{
			enemyEffectAnimation.Stop();
			
			iTween.ValueTo(gameObject, iTween.Hash(FROM, 0.5f, TO, 0f, TIME, 1, ON_UPDATE, "UpdateFXAlpha", ON_COMPLETE, "Finished", EASE_TYPE, iTween.EaseType.linear));
		}
	}

	void Finished()
	{
		// Ignores a late fade-out completion after the skill was already reset.
		if (!isUsed) return;
		
		ResetScript();
	}

	public void Update()
	{
		if (!isUsed)
			return;
	
		// The Activated pass plays the sound once after 0.35 s and switches to SkillPass1 at 0.55
		// s.
		if (currentPass == SkillPass.Activated)
		{
			if (fSkillPassDuration >= timeActivated && !bActivateSound) 
			{
				bActivateSound = true;
				PlaySound();
			}

			if (fSkillPassDuration >= timeSkillPass1)
			{
				SkillPass1();
			}
		}
		else if (currentPass == SkillPass.SkillPass1 && didShot)
		{
			shot.LookAt(target);
			effectTimes = 0;
			// The shot is re-aimed at the target every frame and moves speed units per second
			// along its forward axis.
			shot.Translate(shot.forward * speed * Time.smoothDeltaTime, Space.World);
			
			// Arrival means the shot is within minDistance of the target; didShot is cleared so
			// this branch runs only once.
			if (Vector3.Distance(shot.position, target.position) <= minDistance)
			{
				didShot = false;
				if (hitEffect != null)
				{
					if (skill.sounds[1] != null)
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

		// The timer grows after the pass logic, so a pass started this frame already counts this
		// frame's delta.
		fSkillPassDuration += Time.deltaTime;
	}
	
	private void ResetScript()
	{
		// Full cleanup runs only during an active use: effects are unparented back to
		// disposePosition with emission off, audio stops and the skill is told to reset. Otherwise
		// the skill is told it failed.
		if(isUsed)
		{
			isUsed = false;
			bActivateSound = false;
			
			shot.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			
			target = null;
			AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), false);
			
			affecting = false;
			
			enemyEffect.parent = null;
			enemyEffect.position = disposePosition;
			enemyEffectAnimation.Stop();
			enemyEffectParticles.emit = false;

			casterEffect.parent = null;
			casterEffect.position = disposePosition;
			casterEffectParticles.emit = false;
			
			skill.ResetScriptz();
		}
		else
		{
			skill.FailSKill();
		}

	}
	
	private void UpdateFXAlpha(float newAlpha)
	{
		// Only alpha varies and the RGB stays fixed at 0.5; Renderer.material gives this renderer
		// its own material instance.
		Color newColor = new Color(0.5f, 0.5f, 0.5f, newAlpha);
		
		enemyEffectAnimation.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
	}
}
