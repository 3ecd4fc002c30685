/*
 * Runs a floating-rocks skill on a coroutine timeline. ActivateSkill shows the effect object,
 * starts both rock animations and plays the sound at once. After timeToPass1, SkillRoutine starts
 * the hero animation and schedules the skill's effect; after timeToPass2, it ends the use.
 * ResetScript sets the cooldown, frees the skill, hides the effect and stops both rock animations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GiantFloatingRocks : MonoBehaviour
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
	private GameObject fx;

	[SerializeField]
	private Animation rocksAnim01;

	[SerializeField]
	private Animation rocksAnim02;

	private const string ACTIVATE = "Activate";

	private float timeToPass1 = 0.15f;
	private float timeToPass2 = 2.10f;

	#endregion
	
	private bool bStarted;
	private bool isUsed;
	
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
		// Example: the hero animation starts at 0.15 s, the effect applies near 0.57 s and the
		// reset comes near 2.25 s after activation.
		yield return new WaitForSeconds(timeToPass1);

		SkillPass1();
		
		yield return new WaitForSeconds(timeToPass2);
		
		SkillPass2();
	}
	
	public void ActivateSkill(int indexSkill)
	{
		if(indexSkill != skill.indexSkill)
			return;

		if(isUsed)
			return;
		
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		
		skill.hero.GetComponent<Rigidbody>().isKinematic = true; 
		
		isUsed = true;
		
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);

		fx.SetActive(true);
		
		rocksAnim01.Play("skill2CW");
		rocksAnim02.Play("skill2CCW");

		PlaySound(0);
		
		StartCoroutine(SkillRoutine());

	}

	public void SkillPass1()
	{
		heroAnimation.CrossFade("skill2");
		targetPosition = skillPosition.tmpLocation;
		// Drops the target onto the ground plane at y = 0, keeping x and z.
		targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
		
		// Invoke runs ApplyEffectCurrent on the Skill component by name after 0.42 s.
		skill.Invoke("ApplyEffectCurrent", 0.42f);
	}

	private void SkillPass2()
	{
		// Lets the skill state exit before the reset frees the skill.
		skill.exitSkillState = true;
		ResetScript();
	}

	private void PlaySound(int index)
	{
		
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
			// Parks this object far from play until the next use.
			myTransform.position = new Vector3(5000, 0, 0);
			
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
			
			fx.SetActive(false);

			rocksAnim01.Stop();
			rocksAnim02.Stop();
		}
		else
		{
			// With no active use, the skill reports failure and nothing is restored.
			skill.FailSKill();
		}		
	}
}
