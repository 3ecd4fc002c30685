/*
 * Runs a skill in which a dragon effect flies forward from the hero's head. Activation plays the
 * hero's skill1 animation and flashes an energy sphere in the hand. Update waits 0.9 s, then fades
 * the dragon in and moves it forward by the collider-derived range while its particle trail runs.
 * SkillPass1 then schedules ResetScript for effectDuration later, which parks everything and hands
 * back to NetSkill.
 */
using UnityEngine;

public class NetGhostEmperorChiBlast : MonoBehaviour {
	GameObject hero;
	float timeInSkill;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	bool didEffect = false;
	public float[] cooldown;
	
	private enum SkillState{
		Activation,
		SkillPass1,
		SkillPass2,
		Finished
	}
	
	public float effectDuration = 2.2f;
	public Transform dragonHead;
	public Animation energySphere;
	
	const float timeToSkillPass1 = 0.9f;
	
	float range;
	Transform myTransform;
	
	MeshRenderer[] dragonEffects;
	TrailRenderer dragonTrail;
	
	MeshRenderer[] sphereEffects;
	
	ParticleEmitter particlesTrail;
	
	Animation heroAnimation;
	
	Vector3 destinyPosition;
	Vector3 disposePosition;
	
	bool isUsed = false;
	
	Color fxColor;
	
	bool bStarted;
	/// <summary>
	/// One-time setup that ActivateSkill depends on. Particle energy is pinned to effectDuration,
	/// so trail particles live exactly that long. range is the collider's full depth: an extents.z
	/// of 4 gives a range of 8.
	/// </summary>
	void StartMe() {
		if(bStarted)
			return;
		disposePosition = new Vector3(5000,-5000,5000);
		dragonEffects = dragonHead.GetComponentsInChildren<MeshRenderer>();
		dragonTrail = dragonHead.GetComponentInChildren<TrailRenderer>();
		sphereEffects = energySphere.GetComponentsInChildren<MeshRenderer>();
		particlesTrail = dragonHead.GetComponentInChildren<ParticleEmitter>();
		particlesTrail.maxEnergy = effectDuration;
		particlesTrail.minEnergy = effectDuration;
		particlesTrail.emit = false;
		
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		skill = GetComponent<NetSkill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		
		myTransform = transform;
		
		range = (2 * skillPosition.GetComponent<Collider>().bounds.extents.z);
		bStarted = true;
	}
	
	NetGhostEmperorChiBlast.SkillState state;
	
	public void ActivateSkill(int indexSkill) {
		if(isUsed)
			return;
		if(indexSkill != skill.indexSkill)
			return;
		
		// For the player only, the controller's slot for this skill is marked Using.
		if(skill.heroAttributes.isPlayer)
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		
		isUsed = true;
		timeInSkill = 0;
		
		state = NetGhostEmperorChiBlast.SkillState.Activation;
		
		particlesTrail.emit = false;
		
		// The dragon starts invisible, and Update fades it in at launch.
		FadeDragon(0);
		dragonHead.position = hero.GetComponent<NetAttributesController>().PivotHead.position;
		dragonHead.BroadcastMessage("Activate",SendMessageOptions.DontRequireReceiver);
		energySphere.transform.parent = heroAnimation.transform;
		energySphere.transform.localPosition = Vector3.zero;
		energySphere.Play("skill1_dummy");
		
		heroAnimation.CrossFade("skill1");
		
		// These two tweens fade the sphere in from 0 to 1 over 0.25 s, then after a 0.5 s delay
		// fade it out from 1 to 0 over 0.5 s, so it is gone 1.0 s in.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0,
			"to", 1,
			"time", 0.25f,
			"onupdate", "FadeSphere",
			"easetype", 
			iTween.EaseType.linear
		));
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1,
			"to", 0,
			"delay", 0.5f,
			"time", 0.5f,
			"onupdate", "FadeSphere",
			"easetype", 
			iTween.EaseType.linear
		));
		
		// sounds[0] follows 0.6 s later through PlayAudio, while sounds[2] plays at once when it
		// is set.
		Invoke("PlayAudio",0.6f);		
		if(skill.sounds[2] != null){
			AudioManager.instance.Play(skill.heroAttributes.soundEffect,skill.sounds[2]);		
		}
		skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
	}
	
	void PlayAudio(){
		AudioManager.instance.Play(skill.heroAttributes.soundEffect,skill.sounds[0]);
	}
	
	/// <summary>
	/// Called from Update at launch. It moves the state off Activation and ends the skill
	/// effectDuration seconds later (2.2 s by default).
	/// </summary>
	void SkillPass1() {
		skillPosition.SetPositions();
		state = NetGhostEmperorChiBlast.SkillState.SkillPass1;
		Invoke("ResetScript", effectDuration);
	}
	
	/// <summary>
	/// Sets the state to SkillPass2 and ends the skill one second later through FinishSkill.
	/// </summary>
	void SkillPass2() {
		state = NetGhostEmperorChiBlast.SkillState.SkillPass2;
		Invoke("FinishSkill", 1.0f);
	}
	
	/// <summary>
	/// iTween callback. It changes only the alpha of each sphere material's _TintColor and keeps
	/// its colour.
	/// </summary>
	void FadeSphere(float alpha) {
		foreach(MeshRenderer r in sphereEffects) {
			fxColor = r.material.GetColor("_TintColor");
			fxColor.a = alpha;
			r.material.SetColor("_TintColor", fxColor);
		}
	}
	
	void FadeDragon(float alpha) {
		foreach(MeshRenderer r in dragonEffects) {
			fxColor = r.material.GetColor("_TintColor");
			fxColor.a = alpha;
			r.material.SetColor("_TintColor", fxColor);
		}
	}
	
	/// <summary>
	/// Turns the dragon toward each new point before moving it there, so it faces the way it
	/// travels.
	/// </summary>
	void MoveDragon(Vector3 newPosition) {
		dragonHead.LookAt(newPosition);
		dragonHead.position = newPosition;
	}
	
	void FinishSkill() {
		state = NetGhostEmperorChiBlast.SkillState.Finished;
		ResetScript();
	}
	
	void StartParticles() {
		particlesTrail.emit = true;
	}
	
	void StopParticles() {
		particlesTrail.emit = false;
	}
	
	/// <summary>
	/// The launch block runs once, because SkillPass1 moves the state off Activation.
	/// </summary>
	void Update() {
		if(isUsed) {
			timeInSkill += Time.deltaTime;
		
			if(state == NetGhostEmperorChiBlast.SkillState.Activation && timeInSkill >= timeToSkillPass1) {
				skill.exitSkillState = true;
				AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(),skill.sounds[1],true);
				// The target lies range ahead along the hero model's facing, measured from the
				// dragon's current position. Example: range 8 facing +z from (0,2,0) gives
				// (0,2,8).
				destinyPosition = dragonHead.position + (heroAnimation.transform.forward * range);
				// The dragon fades from 0 to 0.5 over 0.25 s, then from 0.5 to 0 between 0.5 s and
				// 0.75 s. This matches the 0.75 s flight, which stops the particles when it
				// completes.
				iTween.ValueTo(gameObject, iTween.Hash(
					"from", 0,
					"to", 0.5f,
					"time", 0.25f,
					"onupdate", "FadeDragon",
					"easetype", 
					iTween.EaseType.linear
				));
				iTween.ValueTo(gameObject, iTween.Hash(
					"from", 0.5f,
					"to", 0,
					"delay", 0.5f,
					"time", 0.25f,
					"onupdate", "FadeDragon",
					"easetype", 
					iTween.EaseType.linear
				));
				iTween.ValueTo(gameObject, iTween.Hash(
					"from", dragonHead.position,
					"to", destinyPosition,
					"time", 0.75f,
					"onupdate", "MoveDragon",
					"oncomplete", "StopParticles",
					"easetype", 
					iTween.EaseType.linear
				));
				// Trail emission starts 0.2 s into the flight.
				Invoke("StartParticles", 0.2f);
				SkillPass1();
			}
		}
	}
	
	/// <summary>
	/// When active, it parks this object and the dragon at disposePosition, deactivates the
	/// dragon's children, fades the looping sound, stops the particles and calls ResetScriptz.
	/// Otherwise it reports FailSKill.
	/// </summary>
	void ResetScript() {
		if(isUsed){
			timeInSkill = 0;
			myTransform.position = disposePosition;
			dragonHead.position = disposePosition;
			dragonHead.BroadcastMessage("Deactivate",SendMessageOptions.DontRequireReceiver);
			AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(),false,true,0.8f);
			particlesTrail.emit = false;
			skill.ResetScriptz();
			isUsed = false;
		}else{
			skill.FailSKill();
		}
	}
	
	
}
