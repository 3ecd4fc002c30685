/*
 * Runs a timed area skill for the hero. Activation starts the cooldown, plays the hero's skill2
 * animation with the hand effects, and records a target point at ground level. Update then drives
 * everything from its own clocks. At 0.1 s the dome appears and targeting opens, and at 1.0 s the
 * hand effects go off. Once the level's finish time passes, the dome fades and plays backwards,
 * and ResetScript hands control back to NetSkill. While active, the effect's health value for the
 * current level switches between a base amount and a rain-scaled amount, and the effect is applied
 * once per accumulated second.
 */
using UnityEngine;
using System.Collections.Generic;
public class NetDemonStaticField : MonoBehaviour {
	GameObject hero;
	bool isUsed = false;
	NetSkill skill;
	NetSkillPosition skillPosition;
	NetSkillTargets skillTargets;
	
	public TrailRenderer[] trails;
	public Transform FX;
	
	/// <summary>
	/// Per-level values, indexed by skill.indexLevel, in the same way as cooldown below.
	/// </summary>
	public float[] timeToFinish;
	float effectTimer = 0;
	
	float timeToPass1 = 0.1f;
	float timeToPass2 = 1.0f;
	
	float timer = 0;
	
	public float[] cooldown;
	
	Vector3 targetPosition;
	
	NetAttributesController heroAttributesController;
	List<Transform> lstHeroes = new List<Transform>(); // lista de herois
	Transform myTransform;
	Animation heroAnimation;
	
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
	const string FROM = "from";
	const string TO = "to";
	const string TIME = "time";
	const string ON_UPDATE = "onupdate";
	const string UPDATE_SCALE = "UpdateScale";
	const string EASY_TYPE = "easytype";
	
	Vector3 initialScale;
	
	bool bStarted;
	
	float scallingTime = 0.5f;
	/// <summary>
	/// One-time setup, guarded by bStarted. ActivateSkill uses the hero animation, the attribute
	/// controller and the hand effects without null checks, so this must have run first. handFX1
	/// and handFX2 are the skill3_start children of the left and right palm bones, found by their
	/// full bone paths.
	/// </summary>
	void StartMe() {
		if(bStarted)
			return;
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		skill = GetComponent<NetSkill>();
		hero = skill.hero;
		heroAttributesController = hero.GetComponent<NetAttributesController>();
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		bioShock = heroAnimation.transform.Find("hit");
		handFX1 = heroAnimation.transform.Find("Eletric Demon" + "Pelvis/" + "Eletric Demon" + "Spine1/" + "Eletric Demon" +"Spine2/" + "Eletric Demon" +"Spine3/" + "Eletric Demon" +"Ribcage/" + "Eletric Demon" +"LCollarbone/" + "Eletric Demon" +"LUpperarm/" + "Eletric Demon" +"LForearm/" + "Eletric Demon" +"LPalm/skill3_start");
		handFX2 = heroAnimation.transform.Find("Eletric Demon" + "Pelvis/" + "Eletric Demon" + "Spine1/" + "Eletric Demon" +"Spine2/" + "Eletric Demon" +"Spine3/" + "Eletric Demon" +"Ribcage/" + "Eletric Demon" +"RCollarbone/" + "Eletric Demon" +"RUpperarm/" + "Eletric Demon" +"RForearm/" + "Eletric Demon" +"RPalm/skill3_start");
		
		myTransform = transform;
		initialScale = new Vector3(0,0,0);
		bStarted = true;
	}
	
	public void ActivateSkill(int indexSkill) {
		if(isUsed)
			return;
		if(indexSkill != skill.indexSkill)
			return;
		
		// Caches the level's base health value. Update switches the effect between this value and
		// the rain-scaled copy, and ResetScript restores it. Example: base 20 with rainMult 1.5
		// gives 30 while demonRain is set.
		tmpHealth = effect.effectHealthValue[skill.indexLevel];
		tmpHealthRain = tmpHealth * rainMult;
		didFinish = false;
		heroAnimation.wrapMode = WrapMode.Default;
		
		// Restores the half-alpha tint, because Final's fade leaves every dome renderer at alpha
		// 0.
		foreach(Renderer r in FX.GetComponentsInChildren<Renderer>()) {
			r.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,0.5f));
		}
		
		foreach(Renderer r in FX.GetComponentsInChildren<Renderer>())
			r.enabled = false;
		
		timer = 0;
		effectTimer = 0;
		
		// Parks this object at x 5000 while the skill is winding up.
		myTransform.position = new Vector3(5000,0,0);
		isUsed = false;
		
		// The level's cooldown starts on activation, and ResetScript sets it again when the skill
		// ends.
		heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
		
		didPass1 = false;
		didPass2 = false;
		timeToSkill = 0;
		skillPosition.updatePosition = false;
		transform.position = new Vector3(5000,0,0);
		handFX1.GetComponent<Renderer>().enabled = true;
		handFX2.GetComponent<Renderer>().enabled = true;
		// Update does nothing until isUsed is true, so the pass timers start only after this line.
		isUsed = true;
		// ClampForever holds the last frame of skill2, which plays here at 0.6 speed.
		heroAnimation.wrapMode = WrapMode.ClampForever;
		heroAnimation.GetComponent<Animation>()["skill2"].speed = 0.6f;
		heroAnimation.CrossFade("skill2");
		// The dome follows the hero while the skill runs, and ResetScript re-parents it under this
		// object.
		FX.parent = hero.transform;
		FX.localPosition = new Vector3(0,0,0);
		targetPosition = skillPosition.tmpLocation;
		// Keeps only x and z of the chosen location, flattening it to y 0.
		targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
	}
	
	/// <summary>
	/// Runs from Update once timeToSkill passes 0.1 s. It shows and activates the dome, opens
	/// targeting with SetCanUseSkill(true), schedules the hit effect for 0.5 s later and the sound
	/// for 0.1 s later.
	/// </summary>
	public void SkillPass1() {
		Invoke("Shock", 0.5f);
		
		foreach(Renderer r in FX.GetComponentsInChildren<Renderer>())
			r.enabled = true;
		
		FX.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		FX.GetComponent<Animation>()["dome_start"].speed = 1;
		FX.GetComponent<Animation>()["dome_start"].time = FX.GetComponent<Animation>()["dome_start"].length;
		FX.GetComponent<Animation>().Play("dome_start");
		
		skillPosition.SetPositions();
		
		skillTargets.SetCanUseSkill(true);
		didPass1 = true;
		Invoke("PlaySound", 0.1f);
	}
	
	Transform bioShock;
	Transform handFX1, handFX2;
	int fxIndex = 0;
	private void Shock() {
		foreach(Renderer r in bioShock.GetComponentsInChildren<Renderer>())
			r.enabled = true;
	}
	
	/// <summary>
	/// The isUsed check drops the sound if the skill was reset before this delayed call arrived.
	/// The sound plays on the targets object's AudioSource.
	/// </summary>
	void PlaySound(){
		if(!isUsed)
			return;
		if(skill.sounds[0] != null){
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(),skill.sounds[0],false);
		}
	}
	
	public NetSkillEffect effect;
	public float rainMult;
	float tmpHealth;
	float tmpHealthRain;
	bool exitingSkill = false;
	/// <summary>
	/// Each frame re-applies the rain or base health value, runs each pass once through its flag,
	/// and applies the effect whenever a full second has built up. Because the timers advance after
	/// the checks, the first application comes about one second in.
	/// </summary>
	void Update() {
		if(!isUsed)
			return;
		
		if(heroAttributesController != null) {
			if(heroAttributesController.demonRain) {
				if(effect.effectHealthValue[skill.indexLevel] !=  (tmpHealthRain))
					effect.effectHealthValue[skill.indexLevel] = (tmpHealthRain);
			}
			else{
				if(effect.effectHealthValue[skill.indexLevel] != (tmpHealth))
					effect.effectHealthValue[skill.indexLevel] = (tmpHealth);
			}
		}
		
		timeToSkill += Time.deltaTime;
		if(timeToSkill > timeToPass1 && !didPass1)
			SkillPass1();
		if(timeToSkill > timeToPass2 && !didPass2)
			SkillPass2();
		
		if(effectTimer >= 1) {
			effectTimer = 0;
			skill.ApplyEffectCurrent();
		}
		
		// didFinish stops Final from running again while the fade and ResetScript are still
		// pending.
		if(timer > timeToFinish[skill.indexLevel] && !didFinish) {
			didFinish = true;
			Final();
		}
		
		effectTimer += Time.deltaTime;
		timer += Time.deltaTime;
	}
	
	/// <summary>
	/// Runs at 1.0 s. It hides the hand effects and schedules DisableShock for 1.3 s later, which
	/// sets exitSkillState on NetSkill and hides the hit renderers.
	/// </summary>
	void SkillPass2() {
		Invoke("DisableShock", 1.3f);
		handFX1.GetComponent<Renderer>().enabled = false;
		handFX2.GetComponent<Renderer>().enabled = false;
		exitingSkill = true;
		didPass2 = true;
	}
	
	void DisableShock() {
		skill.exitSkillState = true;
		foreach(Renderer r in bioShock.GetComponentsInChildren<Renderer>())
			r.enabled = false;
	}
	/// <summary>
	/// Fades the dome alpha from 0.5 to 0 over 0.5 s through UpdateAlpha and plays dome_start
	/// backwards from its end at double speed. ResetScript is called 1 s later, after the fade.
	/// </summary>
	void Final() {
		iTween.ValueTo(gameObject, iTween.Hash(
			FROM, 0.5f,
			TO, 0f,
			TIME, 0.5f,
			ON_UPDATE, "UpdateAlpha",
			"easetype", iTween.EaseType.linear
		));
		
		FX.GetComponent<Animation>()["dome_start"].speed = -2;
		FX.GetComponent<Animation>()["dome_start"].time = FX.GetComponent<Animation>()["dome_start"].length;
		FX.GetComponent<Animation>().Play("dome_start");
		
		Invoke("ResetScript", 1.0f);
	}
	
	/// <summary>
	/// iTween callback. It keeps the grey tint and writes only the new alpha to every dome
	/// renderer.
	/// </summary>
	void UpdateAlpha(float newAlpha) {
		
		Color newColor = new Color(0.5f,0.5f,0.5f,newAlpha);
		foreach(Renderer r in FX.GetComponentsInChildren<Renderer>())
			r.material.SetColor("_TintColor", newColor);
	}
	
	float timeToSkill = 0;
	bool didPass1 = false;
	bool didPass2 = false;
	bool didFinish = false;
	/// <summary>
	/// When active, it restores the base health value, takes the dome back and hides it, parks this
	/// object, clears the flags and timers, and notifies NetSkill through ResetScriptz. Otherwise
	/// it only parks the object and reports FailSKill.
	/// </summary>
	void ResetScript() {
		if(isUsed){
			effect.effectHealthValue[skill.indexLevel] = tmpHealth;
			
			FX.parent = transform;
			foreach(Renderer r in FX.GetComponentsInChildren<Renderer>())
				r.enabled = false;
			exitingSkill = false;
			
			myTransform.position = new Vector3(5000,0,0);
			isUsed = false;
			
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			
			didPass1 = false;
			didPass2 = false;
			timeToSkill = 0;
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000,0,0);
			timer = 0;
			skill.ResetScriptz();
		}else{
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000,0,0);
			skill.FailSKill();
		}
	}
	
	
}
