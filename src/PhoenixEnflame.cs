/*
 * Runs a single-target fire skill as a timeline driven from Update by timeToSkill. ActivateSkill
 * takes the opponent from SkillPosition, freezes the hero and plays the cast animation. After 0.6
 * s, SkillPass1 launches a homing shot. After 0.8 s, Finished hands the hero back. When the shot
 * gets within minDistance, SkillPass2 pins fire effects to the target and starts an overtime
 * window, and FinishSkill ends that window by shrinking the effects. The tween's completion
 * reaches ResetScript, which parks everything at disposePosition and starts the cooldown. StartMe
 * must run once before ActivateSkill, because it caches every reference the other methods use.
 */
using UnityEngine;

public class PhoenixEnflame : MonoBehaviour {
	
	private GameObject hero;
	private Animation 	   heroAnimation;
	private Transform      heroTransform;
	private AttributesController heroAttributesController;
	
	
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	
	public float[] cooldown;


	/// <summary>
	/// Stays -1 until an activation is accepted; ResetScript passes it to SetCooldown.
	/// </summary>
	private int skillIndex = -1;
	private Transform myTransform;
	/// <summary>
	/// A point far below the scene; pooled objects are hidden by moving them here instead of being
	/// disabled.
	/// </summary>
	private Vector3 disposePosition;
	/// <summary>
	/// Length in seconds of the spinning fire's grow-in and of both shrink-out tweens.
	/// </summary>
	private float iTweenScaleTimer = .5f;
	
	
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";

	private Transform target;
	public Transform shot;
	public Transform trail;
	public bool didShot;
	public float speed;
	public float minDistance;
	
	public Transform fireEffect;
	/// <summary>
	/// Captured in StartMe so SkillPass2 can restore the scale that FinishSkill tweened down to
	/// zero.
	/// </summary>
	private Vector3 fireEffectOriginalScale;
	public float overtimeDuration;
	public float timerOvertimeDuration;
	public Transform spinningFire;
	private Vector3 spinningFireOriginalScale;
	public Transform enflameHit;
	/// <summary>
	/// True from the hit in SkillPass2 until FinishSkill; only while it is set does Update advance
	/// the overtime timer.
	/// </summary>
	private bool doingDamage;
	private float effectFrequency;
	private float effectFrequencyTimer;
	

	public bool bStarted = false;

	private AttributesController targetAttributes;
	/// <summary>
	/// Phase thresholds in seconds since activation, compared against timeToSkill in Update.
	/// </summary>
	private bool didPass1 = false;
	private float timeToPass1 = 0.6f;
	private bool didFinish = false;
	private float timeToFinish = 0.8f;
	
	/// <summary>
	/// Blocks re-activation while running; DismissEffect and DismissTrail also check it, so delayed
	/// calls arriving after a reset do nothing.
	/// </summary>
	private bool isUsed;
	
	private float timeToSkill = 0f;
	
	
	void StartMe(){
		if(bStarted){
			return;
		}
		bStarted = true;
		
		disposePosition = new Vector3(0, -5000, 0);
		skillTargets = this.GetComponentInChildren<SkillTargets>();
		skillPosition = this.GetComponentInChildren<SkillPosition>();
		skill = this.GetComponent<Skill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<AttributesController>();
		myTransform = transform;
		didShot = false;
		trail.gameObject.SetActive(false);
		spinningFireOriginalScale = spinningFire.localScale;
		fireEffectOriginalScale = fireEffect.localScale;
		shot.position = disposePosition;
		effectFrequency = 1f;
		effectFrequencyTimer = 0f;
	}
	
	public void ActivateSkill(int indexSkill){
		// Activation is ignored while the skill is running, or when the index belongs to a
		// different skill.
		if(isUsed) return;
		if(indexSkill != skill.indexSkill) return;
		

		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		isUsed = true;
		skillIndex = indexSkill;
		didPass1 = false;
		didFinish = false;
		timeToSkill = 0f;
		timerOvertimeDuration = 0f;
		effectFrequencyTimer = 0f;


		target = null;
		
		if(skillPosition.myOpponent != null){
			target = skillPosition.myOpponent.transform;
		}
		
		// With no opponent, isUsed is already true here, so ResetScript takes its normal branch:
		// it sets the cooldown and calls ResetScriptz rather than FailSKill.
		if(target == null){
			ResetScript();
			return;
		}
		
		targetAttributes = target.GetComponent<AttributesController>();
		
		// A kinematic body is not moved by physics while casting; Finished turns this back off.
		hero.GetComponent<Rigidbody>().isKinematic = true;
		heroTransform.LookAt(target);
		
		effectFrequencyTimer = 0f;

		heroAnimation.Play("enflame");
		fireEffect.position = disposePosition;
		spinningFire.position = disposePosition;
	}
	
	public void SkillPass1(){
		didPass1 = true;

		if(skill.sounds[0] != null){
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
		}

		// Detached so the shot moves in world space independent of this object; SkillPass2
		// re-parents it.
		shot.parent = null;
		shot.position = new Vector3(heroTransform.position.x, 0.3f, heroTransform.position.z);
		shot.LookAt(target);
		// The first step is twice the per-frame step; for example, speed 0.1 places the shot 0.2
		// units ahead of the hero.
		shot.Translate(shot.forward * speed * 2, Space.World);
		didShot = true;
		trail.gameObject.SetActive(true);
	}
	
	public void SkillPass2(){
		if(skill.sounds[1] != null){
			AudioManager.instance.Play(targetAttributes.soundEffect, skill.sounds[1], true);
		}

		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		doingDamage = true;
		didShot = false;
		// The trail is left at the impact point and hidden 0.5 s later by the DismissTrail invoke
		// below.
		trail.position = shot.position;
		shot.position = disposePosition;
		shot.parent = myTransform;
		shot.localScale = Vector3.one;
		
		fireEffect.localScale = fireEffectOriginalScale;
		// Parenting to the target makes the fire follow the target until ResetScript pulls it
		// back.
		fireEffect.parent = target;
		fireEffect.localPosition = Vector3.zero;
		fireEffect.GetComponent<Animation>().Play();
		fireEffect.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		spinningFire.localScale = spinningFireOriginalScale;
		spinningFire.parent = target;
		spinningFire.localPosition = new Vector3(0, 0.3f, 0);
		
		spinningFire.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		// ScaleFrom animates from zero back to the restored original scale over iTweenScaleTimer.
		iTween.ScaleFrom(spinningFire.gameObject, iTween.Hash("scale", Vector3.zero, "time", iTweenScaleTimer));

		Invoke("DismissTrail", 0.5f);

	}

	public void FinishSkill(){
		// Any exception from the sound check or fade is swallowed, so the timer reset and the
		// tweens below still run.
		try {
			if(skill.sounds[1] != null && targetAttributes.soundEffect != null && targetAttributes.soundEffect.clip != null && targetAttributes.soundEffect.clip == skill.sounds[1]){
					AudioManager.instance.FadeOutSource(targetAttributes.soundEffect);
			}
		} catch (System.Exception) {
			
		}

		timerOvertimeDuration = 0;
		
		doingDamage = false;
		
		iTween.ScaleTo(fireEffect.gameObject, iTween.Hash("scale", Vector3.zero, "time", iTweenScaleTimer));
		// Only this tween carries the oncomplete, so DismissEffect runs once, about 0.5 s later.
		iTween.ScaleTo(spinningFire.gameObject, iTween.Hash("scale", Vector3.zero, "time", iTweenScaleTimer, "oncomplete", "DismissEffect", "oncompletetarget", gameObject));
		
	}
	
	public void DismissEffect(){
		if(!isUsed) return;
		ResetScript();
	}
	
	public void DismissTrail(){
		if(!isUsed) return;
		trail.gameObject.SetActive(false);
		trail.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// At 0.8 s the hero is released and Skill is told to exit its state, while the fire effects
	/// keep running on their own timers.
	/// </summary>
	void Finished(){
		didFinish = true;
			hero.GetComponent<Rigidbody>().isKinematic = false;
			skill.exitSkillState = true;
			skill.dontResetOnNextExit = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(isUsed){
			timeToSkill += Time.deltaTime;
			if(timeToSkill > timeToPass1 && !didPass1){
				SkillPass1();	
			}
			if(timeToSkill > timeToFinish && !didFinish){
				Finished();	
			}
			// The step here is speed per frame, not scaled by deltaTime; at 60 fps, speed 0.1
			// moves about 6 units per second.
			if(didShot){
				shot.LookAt(target);
				shot.Translate(shot.forward * speed, Space.World);
				// SkillPass2 clears didShot, so the hit is handled once.
				if(Vector3.Distance(shot.position, target.position) <= minDistance){
					enflameHit.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
					SkillPass2();
				}
			}
			
			if(doingDamage){
				spinningFire.localRotation = Quaternion.Euler(Vector3.zero);
				effectFrequencyTimer += Time.deltaTime;
				timerOvertimeDuration += Time.deltaTime;
				
				// For example, with overtimeDuration 3, FinishSkill runs about 3 s after the hit;
				// it clears doingDamage, so it is not called again.
				if(timerOvertimeDuration >= overtimeDuration){
					FinishSkill();
				}
			}
		}
	}

	/// <summary>
	/// Only a running skill is cleaned up; it stops the target sound only if that sound is still
	/// this skill's clip. Otherwise the Skill is told the activation failed.
	/// </summary>
	private void ResetScript () {
		if(isUsed){
			if(skill.sounds[1] != null && targetAttributes != null && targetAttributes.soundEffect != null && targetAttributes.soundEffect.clip != null && targetAttributes.soundEffect.clip == skill.sounds[1]){
				AudioManager.instance.Stop(targetAttributes.soundEffect, true);
			}

			myTransform.position = disposePosition;
			fireEffect.parent = myTransform;
			fireEffect.position = disposePosition;
			fireEffect.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			spinningFire.parent = myTransform;
			spinningFire.position = disposePosition;
			spinningFire.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			// The cooldown array needs an entry for every skill.indexLevel.
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			isUsed = false;
			skill.ResetScriptz();
		} else {
			skill.FailSKill();
		}
	}
}
