/*
 * Casts a fire shot from a hero at one opponent and burns that opponent for a set time.
 * ActivateSkill picks the opponent from skillPosition, turns the hero toward it and sets the
 * cooldown at once. Update fires the shot after 0.6 seconds, flags the exit of the skill state
 * after 0.8 seconds, and moves the shot toward the target each frame. On arrival SkillPass2
 * attaches the fire effects to the target. After overtimeDuration, FinishSkill shrinks them, and
 * the tween's completion calls DismissEffect, which hands control to ResetScript. If the target
 * disappears while the shot is flying, the shot is parked and the skill is reset.
 */
using UnityEngine;

	public class NetPhoenixEnflame : MonoBehaviour
	{
		private GameObject hero;
		private Animation heroAnimation;
		private Transform heroTransform;
		private NetAttributesController heroAttributesController;
		private NetSkill skill;
		private NetSkillPosition skillPosition;
		private NetSkillTargets skillTargets;
		public float[] cooldown;

	
		/// <summary>
		/// Seconds for the spinning fire to grow in and for both fire effects to shrink out.
		/// </summary>
		private float iTweenScaleTimer = 0.5f;
		private Transform myTransform;
		/// <summary>
		/// The shot and idle effects are parked at this point below the scene.
		/// </summary>
		private Vector3 disposePosition;
		private const string ACTIVATE = "Activate";
		private const string DEACTIVATE = "Deactivate";
	
		private Transform target;
		public Transform shot;
		public Transform trail;
		private int skillIndex = -1;
		public bool didShot;
		/// <summary>
		/// Distance the shot moves per frame, not per second; SkillPass1 also jumps it forward by
		/// twice this distance so it starts clear of the hero.
		/// </summary>
		public float speed;
		public float minDistance;
		public Transform fireEffect;
		/// <summary>
		/// Original scales are stored because FinishSkill tweens the effects down to zero, and
		/// SkillPass2 restores them before each burn.
		/// </summary>
		private Vector3 fireEffectOriginalScale;
		public float overtimeDuration;
		public float timerOvertimeDuration;
		public Transform spinningFire;

		public Transform enflameHit;
		
		private Vector3 spinningFireOriginalScale;
		private bool doingDamage;
		
		private float effectFrequency;
		private float effectFrequencyTimer;

	
		public bool bStarted = false;
		private NetAttributesController targetAttributes;

		private bool didPass1, didFinish;
		private bool isUsed;
		private float timeToSkill;
		private float timeToPass1 = 0.6f;
		private float timeToFinish = 0.8f;

		
		void StartMe()
		{
			if (bStarted) 
				return;
			
			bStarted = true;
			disposePosition = new Vector3(0,-5000,0);

			skillTargets = GetComponentInChildren<NetSkillTargets>();
			skillPosition = GetComponentInChildren<NetSkillPosition>();
			skill = GetComponent<NetSkill>();
			hero = skill.hero;
			heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
			heroTransform = hero.transform;
			heroAttributesController = hero.GetComponent<NetAttributesController>();
			myTransform = this.transform;
			didShot = false;
			trail.gameObject.SetActive(false);
			spinningFireOriginalScale = spinningFire.localScale;
			fireEffectOriginalScale = fireEffect.localScale;

			shot.position = disposePosition;
			effectFrequency = 1;	
			effectFrequencyTimer = 0;

		}

		public void ActivateSkill(int indexSkill)
		{
			if (isUsed) 
				return;

			if (indexSkill != skill.indexSkill) 
				return;
			
			if (hero.GetComponent<NetAttributesController>().isPlayer)
				hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

			isUsed = true;
			didPass1 = false;
			didFinish = false;
			timeToSkill = 0;
			timerOvertimeDuration = 0;
			effectFrequencyTimer = 0;

			target = null;
			if (skillPosition.myOpponent != null)
			{
				target = skillPosition.myOpponent.transform;
			}
			// With no opponent the use ends immediately. ResetScript sees isUsed as true, so it
			// releases the skill instead of reporting a failure.
			if (target == null)
			{
				ResetScript();
				return;
			}
			targetAttributes = target.GetComponent<NetAttributesController>();

			heroTransform.LookAt(target);

			effectFrequencyTimer = 0;

			
			skillIndex = indexSkill;
			skillTargets.SetCanUseSkill(true);
			skillPosition.SetPositions();
			heroAnimation.Play("enflame");

			fireEffect.position = disposePosition;
			spinningFire.position = disposePosition;
			
			// The cooldown starts at activation, so it runs even when the burn is cut short.
			skill.heroAttributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			
		}

		public void SkillPass1()
		{
			didPass1 = true;
			if (skill.sounds[0] != null)
			{
				
				AudioManager.instance.Play(	skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
			}
			// Detaching the shot lets it travel in world space, apart from the skill object.
			shot.parent = null;
			// The shot starts at the hero's x and z, at a fixed height of 0.3.
			shot.position = new Vector3(heroTransform.position.x, 0.3f, heroTransform.position.z);
			shot.LookAt(target);
			shot.Translate(shot.forward * speed * 2, Space.World);
			didShot = true;
			trail.gameObject.SetActive(true);
				
		}

		public void SkillPass2()
		{
			if (skill.sounds[1] != null)
			{
				
				AudioManager.instance.Play(	targetAttributes.soundEffect, skill.sounds[1], true);
			}
			doingDamage = true;
			// Clearing didShot stops Update from moving the shot or triggering a second hit.
			didShot = false;
			trail.position = shot.position;
			shot.position = disposePosition;
			shot.parent = myTransform;
			shot.localScale = Vector3.one;

			fireEffect.localScale = fireEffectOriginalScale;
			fireEffect.parent = target;
			fireEffect.localPosition = Vector3.zero;
			fireEffect.GetComponent<Animation>().Play();
			fireEffect.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
			
			spinningFire.localScale = spinningFireOriginalScale;
			spinningFire.parent = target;
			spinningFire.localPosition = new Vector3(0, 0.3f, 0);
			spinningFire.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

			
			// ScaleFrom grows the spinning fire from zero to its restored scale over
			// iTweenScaleTimer seconds.
			iTween.ScaleFrom(spinningFire.gameObject, iTween.Hash("scale", Vector3.zero, "time", iTweenScaleTimer));

			

			// The trail stays at the impact point for half a second before DismissTrail hides it.
			Invoke("DismissTrail", 0.5f);
		}
		public void FinishSkill()
		{
			// Any exception while checking or fading the target's sound is ignored, so the effects
			// still shrink and the chain to ResetScript still starts.
			try 
			{
			// The fade applies only while the target's sound source still holds this skill's burn
			// clip, so another skill's sound on that source is left alone.
			if (skill.sounds[1] != null && targetAttributes.soundEffect != null && targetAttributes.soundEffect.clip != null  && targetAttributes.soundEffect.clip == skill.sounds[1])
			{
				

					AudioManager.instance.FadeOutSource(targetAttributes.soundEffect);
				
			}
			}
			catch	{}

			timerOvertimeDuration = 0;
			doingDamage = false;
			iTween.ScaleTo(fireEffect.gameObject, iTween.Hash("scale", Vector3.zero, "time", iTweenScaleTimer));
			// Only this tween carries the completion callback, so DismissEffect runs on this
			// object once, after iTweenScaleTimer seconds.
			iTween.ScaleTo(spinningFire.gameObject, iTween.Hash("scale", Vector3.zero, "time", iTweenScaleTimer, "oncomplete", "DismissEffect", "oncompletetarget", gameObject));
		}

		public void DismissEffect()
		{

			// Ignores a tween that completes after the skill was already reset.
			if (!isUsed) return;
			ResetScript();
			
		}
		
		public void DismissTrail()
		{

			if (!isUsed) return;
			trail.gameObject.SetActive(false);
			trail.localPosition = Vector3.zero;
			
		}
		
		/// <summary>
		/// Marks the point after which the hero may leave the skill state, while the shot and burn
		/// keep running until ResetScript.
		/// </summary>
		private void Finished()
		{
			didFinish = true;
			skill.exitSkillState = true;
		}				
		
		void Update()
		{
			if (isUsed)
			{
				timeToSkill += Time.deltaTime;
				if (timeToSkill > timeToPass1 && !didPass1)
				{
					SkillPass1();
				}
				
				if (timeToSkill > timeToFinish && !didFinish)
				{
					Finished();
				}
			
				// Unity reports a destroyed target as null, so losing the opponent mid-flight
				// parks the shot and resets the skill. didShot is cleared first, so the moving
				// block below is skipped in this frame.
				if (didShot && target == null)
				{
					didShot = false;
					shot.position = disposePosition;
					shot.parent = myTransform;
					DismissTrail();
					ResetScript();
				}
				if (didShot)
				{
					shot.LookAt(target);
					shot.Translate(shot.forward * speed, Space.World);
					// With a minDistance of 0.5, the hit fires on the first frame the shot is
					// within half a unit of the target's pivot.
					if (Vector3.Distance(shot.position, target.position) <= minDistance)
					{
						enflameHit.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
						SkillPass2();
					}
				}
				if (doingDamage)
				{
					
					// The local rotation is zeroed every frame while burning, which keeps the
					// effect aligned with the target it is parented to.
					spinningFire.localRotation = Quaternion.Euler(Vector3.zero);
					
					timerOvertimeDuration += Time.deltaTime;
					// With an overtimeDuration of 3, the burn ends on the first frame at least 3
					// seconds after the hit.
					if (timerOvertimeDuration >= overtimeDuration)
					{
						FinishSkill();
					}
				}
			}
			
		}

		void ResetScript()
		{
			if (isUsed)
			{
				
				// Stops the target's sound source only if it still holds this skill's burn clip;
				// the null checks cover a reset before any target was found.
				if (skill.sounds[1] != null && targetAttributes != null && targetAttributes.soundEffect != null && targetAttributes.soundEffect.clip != null && targetAttributes.soundEffect.clip ==	skill.sounds[1])
				{

					AudioManager.instance.Stop(targetAttributes.soundEffect, true);
				}
		
		
		
				// The effects go back under the skill object and are parked, so they stop
				// following the target.
				fireEffect.parent = myTransform;
				fireEffect.position = disposePosition;
				fireEffect.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				
				spinningFire.parent = myTransform;
				spinningFire.position = disposePosition;
				spinningFire.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				isUsed = false;	
				skill.ResetScriptz();	
			}
			else
			{
				skill.FailSKill();
			}
		}

	}
