/*
 * Plays an eruption at the chosen location on a fixed timeline. ActivateSkill starts the hero
 * animation and SkillRoutine. After timeToPass1, SkillRoutine shows and plays the explosion
 * animation, schedules the skill's effect and plays a sound; after timeToPass2, it lets the skill
 * state exit and calls ResetScript. ResetScript parks the object, sets the cooldown by level,
 * frees the skill and hides the explosion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiantEruption : MonoBehaviour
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
	
	private float timeToPass1 = 0.15f;
	private float timeToPass2 = 1.25f;
	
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
		// Example: waits of 0.15 s and then 1.25 s mean the reset runs about 1.4 s after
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
		
		heroAnimation.CrossFade("skill3");
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
		
		StartCoroutine(SkillRoutine());
	}

	public void SkillPass1()
	{
		targetPosition = skillPosition.tmpLocation;
		
		skillAnimation.gameObject.SetActive(true);
		skillAnimation.Play("skill3_explosao");	
		
		// Invoke runs ApplyEffectCurrent on the Skill component by name 0.1 s later, about 0.25 s
		// after activation.
		skill.Invoke("ApplyEffectCurrent", 0.1f);
		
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
			skill.ResetScriptz();
			isUsed = false;
			
			skillAnimation.gameObject.SetActive(false);
			skillAnimation.Stop();
		}
		else
		{
			// With no active use, the skill reports failure and no cooldown is set.
			skill.FailSKill();
		}	
	}
}
