/*
 * Runs a claim-life skill that drains the enemies it hits. ActivateSkill freezes the hero and
 * plays the "claimlife" animation. After 0.33 s, SkillPass2 starts the sound, enables and fades in
 * two effect objects, places the skill and enables targeting. While the skill is in use, SetTarget
 * records each qualifying target and attaches an FX to it. At timeToEffect, SkillPass3 applies the
 * effect to the recorded targets and to the hero. At timeToFinish a fade-out starts, and one
 * second later ResetScript clears everything and sets the cooldown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SQueenClaimLife : MonoBehaviour {

	int skillIndex = -1;
	GameObject hero;
	float timeToSkill;
	bool isUsed;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;
	bool didEffect;
	bool didEffect2;
	bool didPass5;
	GameObject explosion;
	GameObject explosion2;
	public float timeToFinish;
	public float timeToEffect;
	public float[] cooldown;
	Vector3 targetPosition;
	AttributesController heroAttributesController;
	Transform myTransform;
	Animation heroAnimation;
	TrailRenderer[] trailRenderer;

	/// <summary>
	/// SetTarget hands out the FX objects in a cycle. affectedTargets keeps each target once, for
	/// SkillPass3.
	/// </summary>
	public List<Transform> FXTargets      = new List<Transform>();
	List<Transform> affectedTargets		  = new List<Transform>();
	int fxIndex = 0;
	bool bStarted;
	/// <summary>
	/// Only the first step uses this per-pass timer. The later steps use timeToSkill, counted from
	/// activation.
	/// </summary>
	float timeSkillPass2 = .33f;
	float fSkillPassDuration;
	enum SkillPass{
		Activated,
		SkillPass2,
		SkillPass3,
		SkillPass5,
	}
	SkillPass currentPass;
	bool bActivateSound;

	void StartMe()
	{
		if(bStarted)
			return;
		bStarted = true;
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();

		skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
		skillPosition.GetComponent<AudioSource>().minDistance = 3f;
		skillPosition.GetComponent<AudioSource>().maxDistance = 22f;

		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAttributesController = hero.GetComponent<AttributesController>();
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		explosion = hero.transform.Find("Graphics/claimlife_ball").gameObject;
		explosion2 = hero.transform.Find("Graphics/claimlife_in").gameObject;

		myTransform = transform;
		didEffect = false;
		didEffect2 = false;
		didPass5 = false;
	}

	// Triggered when the skill is active
	public void ActivateSkill (int indexSkill)
	{	
		if(isUsed)
			return;
		if(indexSkill != skill.indexSkill)
			return;

		hero.GetComponent<Rigidbody>().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;

		fSkillPassDuration = 0;
		currentPass = SkillPass.Activated;
		skillIndex = indexSkill;
		isUsed = true;
		
		heroAnimation.gameObject.GetComponent<Animation>()["claimlife"].speed = 1f;
		heroAnimation.CrossFade("claimlife");
	}
	public void SkillPass2(){
		// hero is null until StartMe has run.
		if(hero == null)
			return;
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass2;
		if(skill.sounds[0] != null)
		{
			AudioManager.instance.Play(heroAttributesController.soundEffect, skill.sounds[0], false);
		}
		targetPosition = skillPosition.tmpLocation;
		targetPosition = new Vector3(targetPosition.x, 0f, targetPosition.z);
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", .5f, "time", .5f, "onupdate", "UpdateAlpha", "easetype", iTween.EaseType.linear) );
		
		explosion.GetComponent<Renderer>().enabled = true;
		explosion.SendMessage("Activate");
		explosion2.GetComponent<Renderer>().enabled = true;
		explosion2.SendMessage("Activate");
		
		// Positioning and SetCanUseSkill happen here, after the 0.33 s wind-up, rather than in
		// ActivateSkill.
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
	}
	void SkillPass3(){
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass3;
		didEffect = true;
		heroAnimation.CrossFade("idle");

		skill.exitSkillState = true;

		// Each recorded target gets the effect once. The hero gets it once per target plus once
		// more, so with two targets the hero gets it three times.
		foreach(Transform my in affectedTargets){
			skill.ApplyEffectCurrentAgent(my.gameObject);
		}
		for (int i = 0; i < affectedTargets.Count; i++) {
			skill.ApplyEffectCurrentAgent(hero);
		}
		skill.ApplyEffectCurrentAgent(hero);
		affectedTargets.Clear();
		
		myTransform.position = new Vector3(5000f, 0f, 0f);
	}
	
	void SkillPass4(){
		iTween.ValueTo(this.gameObject, iTween.Hash("from", .5f, "to", 0, "time", 1f, "onupdate", "UpdateAlpha", "easetype", iTween.EaseType.linear) );
	}

	void SkillPass5()
	{
		didPass5 = true;
		timeToSkill = 0;
		ResetScript();
	}

	void Update () {
		if (isUsed) {
			timeToSkill += Time.deltaTime;
			fSkillPassDuration += Time.deltaTime;
			if(currentPass == SkillPass.Activated){
				if(fSkillPassDuration >= timeSkillPass2)
				{
					SkillPass2();
				}
			}
			// Example: with timeToEffect 1 and timeToFinish 2, the effect lands at 1 s, a 1 s
			// fade-out starts at 2 s, and the reset happens after 3 s.
			if(timeToSkill > timeToEffect && !didEffect){
				SkillPass3();
			}
			
			if(timeToSkill > timeToFinish && !didEffect2){
				didEffect2 = true;
				SkillPass4();
			}
			
			if(timeToSkill > timeToFinish + 1 && !didPass5){
				SkillPass5();
			}
		}
	}
	

	/// Set the target of the fx
	public void SetTarget (Transform targ) {
		// Calls made while the skill is not in use are ignored.
		if(!isUsed)
			return;
		if(FXTargets.Count > 0)
		{
			// Targets on the hero's own layer or on "Morto" get no FX and are not recorded.
			if(targ.gameObject.layer != heroAttributesController.myLayer && targ.gameObject.layer != LayerMask.NameToLayer("Morto")){
				if(!affectedTargets.Contains(targ))
					affectedTargets.Add(targ);
				FXTargets[fxIndex].parent = targ;
				FXTargets[fxIndex].localPosition = Vector3.zero;
				FXTargets[fxIndex].BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
				// The index wraps, so with three FXTargets a fourth target takes slot 0 again and
				// pulls that FX off the first target. A repeat target is not listed twice but
				// still takes a new slot.
				fxIndex ++;
				if(fxIndex >= FXTargets.Count)
					fxIndex = 0;
			}
		}
		// Every call made while the skill is in use parks this object far away, whether or not the
		// target qualified.
		transform.position = new Vector3(5000, 0, 0);
	}

	void UpdateAlpha(float newAlpha){
		Color c = new Color(.5f, .5f, .5f, newAlpha);
		foreach(Transform my in FXTargets){
			my.GetComponentInChildren<Renderer>().material.SetColor("_TintColor", c);
		}
		explosion.GetComponent<Renderer>().material.SetColor("_TintColor", c);
		explosion2.GetComponent<Renderer>().material.SetColor("_TintColor", c);

	}

	/// Resets all variables to reuse the skill
	void ResetScript (){
		if (isUsed) {
			affectedTargets.Clear();
			explosion.SendMessage("Deactivate");
			explosion2.SendMessage("Deactivate");
			explosion.GetComponent<Renderer>().enabled = false;
			explosion2.GetComponent<Renderer>().enabled = false;
			// Each FX goes back under this object at its origin, so the next use starts with none
			// still attached to old targets.
			foreach(Transform my in FXTargets){
				my.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
				my.parent = myTransform;
				my.localPosition = Vector3.zero;
			}
			
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			timeToSkill = 0;
			isUsed = false;
			didEffect = false;
			didEffect2 = false;
			didPass5 = false;
			fxIndex = 0;
			transform.position = new Vector3(5000, 0, 0);
			skill.ResetScriptz();
		}else{
			// A reset while the skill is not in use goes to skill.FailSKill.
			skill.FailSKill();
		}
	}
}
