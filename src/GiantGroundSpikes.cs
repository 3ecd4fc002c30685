/*
 * Plays ground spikes at the chosen location on a coroutine timeline. ActivateSkill starts
 * SkillRoutine and the hero animation. After timeToPass1, SkillPass1 shows and plays the spike
 * animation, schedules the skill's effect and plays a sound; after timeToPass2, SkillPass2 lets
 * the skill state exit and calls ResetScript. ResetScript parks the object, sets the cooldown by
 * level, hides the spikes and frees the skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiantGroundSpikes : MonoBehaviour
{
	#region Variables

	private GameObject hero;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;

	public float[] cooldown;
	
	private Vector3 targetPosition;
	private Vector3 originalPos;
	
	private AttributesController heroAttributesController;
	
	private Transform myTransform;
	
	private Animation heroAnimation;

	[SerializeField]
	private Animation skillAnimation;
	
	private const string ACTIVATE = "Activate";
	
	private float timeToPass1 = 0.21f;
	private float timeToPass2 = 1.05f;
	
	private bool bStarted;
	private bool isUsed;
	
	#endregion
	
	private void StartMe()
	{
		if(bStarted)
			return;
			
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skill = GetComponent<Skill>();

		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroAttributesController = hero.GetComponent<AttributesController>();
		
		myTransform = transform;
		
		bStarted = true;
	}
	
	private IEnumerator SkillRoutine()
	{
		// Example: SkillPass1 runs at 0.21 s, the effect at 0.42 s and the reset at 1.26 s after
		// activation.
		yield return new WaitForSeconds(timeToPass1);
		
		SkillPass1();
		
		yield return new WaitForSeconds(timeToPass2);
		
		SkillPass2();
	}

	public void ActivateSkill(int indexSkill)
	{
		// Calls for another skill index, or during an active use, do nothing.
		if(indexSkill != skill.indexSkill)
			return;
		if(isUsed)
			return;
		
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		
		skill.hero.GetComponent<Rigidbody>().isKinematic = true;
	
		isUsed = true;
		
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
		
		// The coroutine runs only up to its first wait right away, so starting it before the hero
		// animation leaves the timeline unchanged.
		StartCoroutine(SkillRoutine());

        heroAnimation.CrossFade("skill1");
	}

	public void SkillPass1()
	{
		targetPosition = skillPosition.tmpLocation;
		// Keeps the x and z of the chosen location and sets y to 0.
		targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
		skill.Invoke("ApplyEffectCurrent", 0.21f);
		
		skillAnimation.gameObject.SetActive(true);
		skillAnimation.Play("spike_skill1");
			
		PlaySound(0);
	}

	private void SkillPass2()
	{
		skill.exitSkillState = true;
		ResetScript();
	}

	private void PlaySound(int index)
	{
		
		// Plays only during an active use, and the index must exist in skill.sounds.
		if(!isUsed)
			return;
	
		if(skill.sounds[index] != null)
		{
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[index], false);
		}
	}
	
	private void ResetScript()
	{
		if(isUsed)
		{
			myTransform.position = new Vector3(5000, 0, 0);
			
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			
			// Stops the spike animation and hides its object until SkillPass1 shows it again.
			skillAnimation.Stop();
			skillAnimation.gameObject.SetActive(false);
			
			skill.ResetScriptz();
			isUsed = false;
		}
		else
		{
			// With no active use, the skill reports failure and no cooldown is set.
			skill.FailSKill();
		}	
	}
}
