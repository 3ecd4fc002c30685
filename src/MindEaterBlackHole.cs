/*
 * Runs a hero's black-hole skill on a frame timer. ActivateSkill freezes the hero, turns it toward
 * the SkillPosition location and starts the brain animation, the rays and the waves. Update then
 * counts timeToSkill. Once past timeToPass1, each frame pushes every non-invincible enemy from
 * SkillTargets toward the hero. Once past the brain clip time plus 0.2 s, the brain is hidden and
 * FinishSkill applies the effect, then ResetScript restores state and sets the cooldown. StartMe
 * must run before ActivateSkill, because the other methods use the references it caches.
 */
using UnityEngine;
using System;

public class MindEaterBlackHole : MonoBehaviour {

	int skillIndex = -1;
	GameObject hero;
	Skill skill;
	SkillPosition skillPosition;

	SkillTargets skillTargets;

	public float[] cooldown;
	Vector3 disposePosition;
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";

	Animation brain;
	Transform blackholeWaves;
	Renderer rays;

	float animDuration;
	bool suckingEnemies;
	public Material brainMaterial;
	public Material raysMaterial;
	Vector3 direction;
	Vector3 targetPosition;

	public float suckingForce = 2.2f;
	public float effectDuration = 2.0f;
	bool bStarted;

	bool didPass1;
	bool finishedSkill;
	bool didDeactivateBrain;

	float timeToSkill;
	bool isUsed;

	float timeToPass1	= .1f;
	
	/// <summary>
	/// Caches the components once, and bStarted makes repeat calls do nothing. The brain, rays and
	/// waves are found by path under the hero, so that hierarchy must exist.
	/// </summary>
	void StartMe()
	{
		if(!bStarted){
			bStarted = true;
			disposePosition = new Vector3(0, -5000, 0);
			skillTargets = GetComponentInChildren<SkillTargets>();
			skillPosition = GetComponentInChildren<SkillPosition>();

			skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
			skillPosition.GetComponent<AudioSource>().minDistance = 3f;
			skillPosition.GetComponent<AudioSource>().maxDistance = 22f;

			skill = GetComponent<Skill>();
			hero = skill.hero;

			blackholeWaves = hero.transform.Find("Graphics/root/blackhole_waves");
			brain = hero.transform.Find("Graphics/root/brain").GetComponent<Animation>();
			rays = hero.transform.Find("Graphics/root/rays").GetComponent<Renderer>();
			// This is three plays of the clip. A 0.5 s clip gives 1.5 s, so Update ends the skill
			// once timeToSkill passes 1.7 s.
			animDuration = brain.GetClip("cerebro_alpha").length * 3;
		}
		

	}
	
	// Triggered when the skill is active
	void ActivateSkill (int indexSkill)
	{
		// isUsed blocks a second start while the skill runs. The index check ignores calls meant
		// for another skill on the same hero.
		if(isUsed)
			return;
		if(indexSkill != skill.indexSkill)
			return;


		hero.GetComponent<Rigidbody>().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;

		skillIndex = indexSkill;

		// Clearing the phase flags lets each use replay both timed steps in Update.
		timeToSkill = 0;
		didPass1 = false;
		didDeactivateBrain = false;
		finishedSkill = false;

		isUsed = true;

		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();

		hero.transform.LookAt(skillPosition.tmpLocation);
		
		rays.material = raysMaterial; 
		rays.SendMessage("SetMaterial", raysMaterial, SendMessageOptions.DontRequireReceiver);
		rays.SendMessage(ACTIVATE,  SendMessageOptions.DontRequireReceiver);

		brain.GetComponent<Renderer>().material = brainMaterial;
		brain.GetComponent<Renderer>().enabled = true;

		brain.Stop();
		brain.Play("cerebro_alpha");

		blackholeWaves.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		if(skill.sounds[1] != null)
		{
			AudioManager.instance.Play(hero.GetComponent<AttributesController>().soundEffect, skill.sounds[1], false);
		}
	}
	
	void Update () {
		if (isUsed) {
			timeToSkill += Time.deltaTime;
			if(timeToSkill > timeToPass1 && didPass1 == false)
			{
				didPass1 = true;
				SkillPass1();
			}
			if(timeToSkill > 0.2f + animDuration && didDeactivateBrain == false)
			{
				didDeactivateBrain = true;
				DeactivateBrain();
				FinishSkill();
			}
			if(suckingEnemies){
				hero.transform.LookAt(targetPosition);
				// direction points from the hero to the enemy, so the negated force pulls the
				// enemy toward the hero. Each frame's force is suckingForce × 100 ×
				// smoothDeltaTime, for example 2.2 × 100 × 0.0167 ≈ 3.7. Enemies are made
				// non-kinematic so that AddForce can move them.
				foreach(GameObject my in skillTargets.GetEnemyTargets(hero.layer)){
					if(!my.GetComponent<AttributesController>().isInvincible){
						direction = Vector3.Normalize(my.transform.position - hero.transform.position);
					
						my.GetComponent<Rigidbody>().isKinematic = false;
						my.GetComponent<Rigidbody>().AddForce(-direction * suckingForce * 100  * Time.smoothDeltaTime );
					}
				}
			}
		}
	}
	
	void SkillPass1(){
		if(skill.sounds[0] != null){
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);
		}

		suckingEnemies = true;
		targetPosition  = skillPosition.tmpLocation;
	}

	void DeactivateBrain(){
		// Only when the brain's material name contains "blackhole" is the clip stopped, the brain
		// hidden and the rays deactivated.
		if(brain.GetComponent<Renderer>().material.name.Contains("blackhole")){
			brain.Stop();
			brain.GetComponent<Renderer>().enabled = false;
			rays.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		}
	}

	void FinishSkill()
	{
		// ResetScript runs last and overwrites this z with 1.5, so 1.5 is the value left after a
		// normal finish.
		skillPosition.transform.localPosition = new Vector3(skillPosition.transform.localPosition.x, skillPosition.transform.localPosition.y, 1f);
		suckingEnemies = false;
		skill.ApplyEffectCurrent();
		skill.exitSkillState = true;
		ResetScript();
	}
	
	void ResetScript (){

		// When the skill is not in use, the reset goes to skill.FailSKill instead of restoring
		// state.
		if (isUsed) {
			skillPosition.transform.localPosition = new Vector3(skillPosition.transform.localPosition.x, skillPosition.transform.localPosition.y, 1.5f);

			DeactivateBrain();
	        if(skill.sounds[1] != null && hero.GetComponent<AttributesController>().soundEffect.clip == skill.sounds[1]){
				AudioManager.instance.Stop(hero.GetComponent<AttributesController>().soundEffect, true);
			}

			if(skill.sounds[0] != null){
				AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), true);
			}

			DeactivateBrain();

			hero.GetComponent<Rigidbody>().isKinematic = false;
			suckingEnemies = false;
			transform.position = disposePosition;
			blackholeWaves.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);

			AttributesController heroAttributes = hero.GetComponent<AttributesController>();
			// cooldown needs an entry for every skill.indexLevel that can occur.
			heroAttributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.ResetScriptz();

			isUsed = false;
		}else{
			skill.FailSKill();
		}
	}
}
