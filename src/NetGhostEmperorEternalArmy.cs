/*
 * Runs a summon skill. Activation makes the hero's rigidbody kinematic, attaches a hand glow,
 * plays skill4 and starts the cooldown, and Update then times the phases. At 1.2 s Pass1 starts
 * the army and raises its leader. At 2.0 s Finished frees the hero's rigidbody. While the army
 * runs, this object walks toward currTarget, which SetArmyTarget fills from enemy colliders, and
 * the army copies its position. When armyDuration expires, ResetScript clears everything 0.7 s
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetGhostEmperorEternalArmy : MonoBehaviour {
	GameObject hero;
	Animation heroAnimation;
	Transform heroTransform;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	public float[] cooldown;
	Transform myTransform;
	Vector3 disposePosition;
	
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
	
	bool armyMoving;
	bool armyStarted;
	
	public float speed;
	
	Transform currTarget;
	NetAttributesController currTargetAtt;
	
	bool bStarted;
	bool didPass1 = false;
	bool didFinish = false;
	bool isUsed = false;
	
	float timeToSkill = 0.0f;
	float timeToPass1 = 1.2f;
	float timeToFinish = 2.0f;
	
	List<Collider> targets = new List<Collider>();
	
	float damageTick = 1.0f;
	float damageTickTimer = 1.0f;
	
	int skillIndex = -1;
	
	public Transform army;
	Animation leaderArmy;
	Transform leaderArmyTransform;
	public float armyDuration = 8;
	float armyDurationTimer = 0;
	
	/// <summary>
	/// One-time setup. The army is placed under this object at zero offset and all its emitters are
	/// switched off, so it begins hidden at disposePosition.
	/// </summary>
	void StartMe() {
		if(bStarted)
			return;
		bStarted = true;
		disposePosition = new Vector3(0,-5000,0);
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		currTarget = null;
		
		skill = GetComponent<NetSkill>();
		hero = skill.hero;
		heroAnimation = hero.GetComponentInChildren<Animation>();
		heroTransform = hero.transform;
		myTransform = transform;
		
		armyMoving = false;
		
		myTransform.position = disposePosition;
		targets.Clear();
		
		handGlow.position = disposePosition;
		
		glow = handGlow.GetComponentsInChildren<Animation>();
		
		army.position = disposePosition;
		army.parent = myTransform;
		army.localPosition = Vector3.zero;
		
		leaderArmy = army.Find("leader_army").GetComponent<Animation>();
		leaderArmyTransform = leaderArmy.transform;
		leaderArmy.Stop();
		
		particleSystem = army.GetComponentsInChildren<ParticleEmitter>();
		
		foreach(ParticleEmitter p in particleSystem)
			p.emit = false;
	}
	
	public Transform handGlow;
	Animation[] glow;
	/// <summary>
	/// The new modifier hides the inherited Component.particleSystem member.
	/// </summary>
	new ParticleEmitter[] particleSystem;
	
	/// <summary>
	/// Sets the followed target directly, without touching the queue or currTargetAtt.
	/// </summary>
	public void SetCurTarget(Transform t){
		currTarget = t;
	}
	
	public void ActivateSkill(int indexSkill) {
		if(isUsed)
			return;
		if(indexSkill != skill.indexSkill)
			return;
		
		if(skill.heroAttributes.isPlayer)
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		
		isUsed = true;
		
		// Attaches the hand glow to the hero's Graphics child at zero offset and rotation.
		handGlow.parent = heroTransform.Find("Graphics");
		handGlow.localPosition = Vector3.zero;
		handGlow.localRotation = Quaternion.Euler(Vector3.zero);
		didPass1 = false;
		didFinish = false;
		timeToSkill = 0.0f;
		damageTickTimer = damageTick;
		armyDurationTimer = 0;
		armyMoving = false;
		
		hero.GetComponent<Rigidbody>().isKinematic = true;
		
		skillIndex = indexSkill;
		
		// The army is detached and parked here. Once Pass1 has run, Update copies this object's
		// position onto it every frame.
		army.parent = null;
		army.position = disposePosition;
		
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		
		heroAnimation.CrossFade("skill4");
		
		foreach(Animation a in glow)
			a.Play();
		
		armyStarted = false;
		
		if(skill.sounds[0] != null){
			AudioManager.instance.Play(skill.heroAttributes.soundEffect,skill.sounds[0]);
		}
		
		// Sinks the leader to local y -1, so that Pass1's tween can raise it to 0.
		leaderArmyTransform.localPosition = new Vector3(leaderArmyTransform.localPosition.x, -1, leaderArmyTransform.localPosition.z);
		skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
	}
	
	/// <summary>
	/// The tween raises the leader from y -1 to 0 over 1 s through UpdateArmyPosition. sounds[1]
	/// loops on the position object's AudioSource until ResetScript fades it.
	/// </summary>
	public void Pass1() {
		didPass1 = true;
		foreach(ParticleEmitter p in particleSystem)
			p.emit = true;
		leaderArmy.Play();
		armyStarted = true;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", -1.0f,
			"to", 0,
			"time", 1,
			"onupdate", "UpdateArmyPosition",
			"easetype", iTween.EaseType.linear
			));		
		
		if(skill.sounds[1] != null){
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(),skill.sounds[1],true);
		}
	}
	void UpdateArmyPosition (float y){
		leaderArmyTransform.localPosition = new Vector3(leaderArmyTransform.localPosition.x, y , leaderArmyTransform.localPosition.z);
	}
	
	/// <summary>
	/// Ends only the hero's part of the skill; the army keeps running.
	/// </summary>
	void Finished() {
		didFinish = true;
		hero.GetComponent<Rigidbody>().isKinematic = false;
		skill.exitSkillState = true;
	}
	
	/// <summary>
	/// Ignores colliders on the hero's layer and on the Morto layer. A collider that is already
	/// queued is not added twice.
	/// </summary>
	public void SetArmyTarget(Collider targ) {
		// The first valid enemy becomes the current target at once and stays out of the queue.
		if(targ.gameObject.layer != hero.layer && targ.gameObject.layer != LayerMask.NameToLayer("Morto")) {
			if(!targets.Contains(targ))
				targets.Add(targ);
			if(currTarget == null) {
				currTarget = targ.transform;
				currTargetAtt = currTarget.GetComponent<NetAttributesController>();
				targets.Remove(targ);
			}
		}
	}
	
	/// <summary>
	/// Removes a queued collider but leaves the current target unchanged.
	/// </summary>
	public void UnsetArmyTarget(Collider targ) {
		if(targ.gameObject.layer != hero.layer && targets.Contains(targ))
			targets.Remove(targ);
	}
	
	/// <summary>
	/// Nothing runs while timeScale is 0. armyDurationTimer counts only after Pass1 sets
	/// armyStarted, so with armyDuration 8 the army ends about 9.2 s after activation.
	/// </summary>
	public void Update() {
		if(Time.timeScale > 0 && isUsed) {
			timeToSkill += Time.deltaTime;
			
			if(timeToSkill >= timeToPass1 && !didPass1)
				Pass1();
		
			if(timeToSkill >= timeToFinish && !didFinish)
				Finished();
		
			if(armyStarted) {
				if(currTarget != null) {
					armyMoving = true;
				}
				else{
					armyMoving = false;
				}
				
				armyDurationTimer += Time.deltaTime;
				
				if(armyDurationTimer >= armyDuration) {
					armyDurationTimer = 0;
					armyMoving = false;
					FinishedSkill();
				}
				
				army.position = myTransform.position;
			
				if(armyMoving) {
					// Walks toward the target at 3 units per second and stops within 0.1 units of
					// it.
					if(Vector3.Distance(myTransform.position, currTarget.position) > 0.1f) {
						transform.LookAt(currTarget.position);
						transform.Translate(transform.forward * 3 * Time.smoothDeltaTime, Space.World);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Pops the oldest queued collider into currTarget and leaves currTarget unchanged when the
	/// queue is empty. Targets without a NetAttributesController skip the hp check.
	/// </summary>
	void NextTarget() {
		if(targets.Count > 0) {
			currTarget = targets[0].transform;
			targets.RemoveAt(0);
			// Skips past dead entries; each step removes one, so it ends with the queue.
			if(currTarget.GetComponent<NetAttributesController>() != null) {
				if(currTarget.GetComponent<NetAttributesController>().hpCurrent <= 0 || currTarget.gameObject.layer == LayerMask.NameToLayer("Morto"))
					NextTarget();
			}
		}
	}
	/// <summary>
	/// Stops the army logic at once and leaves the visuals to ResetScript 0.7 s later.
	/// </summary>
	void FinishedSkill() {
		armyStarted = false;
		
		Invoke ("ResetScript", 0.7f);
		targets.Clear();
	}
	
	/// <summary>
	/// When active, it stops the emitters and the leader animation, clears the target and queue,
	/// fades the sound, puts the army back under this object and parks it. It calls ResetScriptz
	/// before releasing isUsed. Otherwise it reports FailSKill.
	/// </summary>
	void ResetScript () {
		if(isUsed){
			foreach(ParticleEmitter p in particleSystem)
				p.emit = false;
			leaderArmy.Stop();
			didPass1 = false;
			didFinish = false;
			armyStarted = false;
			army.parent = transform.parent;
			AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(),false,true,0.5f);
			currTarget = null;
			targets.Clear();
			armyMoving = false;
			armyDurationTimer = 0;
			damageTickTimer = damageTick;
			army.parent = myTransform;
			transform.localPosition = Vector3.zero;
			
			myTransform.position = disposePosition;
			
			skill.ResetScriptz();
			isUsed = false;
		}else{
			skill.FailSKill();
		}
		
	}
	
}
