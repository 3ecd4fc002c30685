/*
 * Runs a delayed area skill for the hero. ActivateSkill checks the skill index and the reuse flag,
 * marks the hero's skill state as Using and starts a coroutine. After timeToPass1 seconds the
 * coroutine captures the aimed point with its height flattened to zero. After a further
 * timeToPass2 seconds it applies the skill's current effect and resets. StartMe caches the
 * components every later call reads, so it has to run before ActivateSkill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AOEDamage : MonoBehaviour {

	//local variables
	GameObject hero;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;
	
	public float[] cooldown;
	private Vector3 targetPosition;
	[SerializeField]
	private float timeToPass1 = 0.25f;
	[SerializeField]
	private float timeToPass2 = 1.25f;
	
	private Vector3 originalPos;
	private AttributesController heroAttributesController;
	private Transform myTransform;
	
	private Animation heroAnimation;
	
	private const string ACTIVATE = "Activate";
	
	/// <summary>
	/// Makes StartMe do its component lookups only once.
	/// </summary>
	private bool bStarted;
	/// <summary>
	/// True from activation until ResetScript; it blocks a second activation and lets PlaySound
	/// play only during a use.
	/// </summary>
	private bool isUsed;

	void StartMe ()
	{
		if (bStarted)
		{
			return;
		}
		
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skill = GetComponent<Skill>();
		
		hero = skill.hero;
		
		heroAnimation = hero.transform.Find ("Graphics"). GetComponent<Animation>();
		heroAttributesController = hero.GetComponent<AttributesController>();
		
		myTransform = transform;
		
		bStarted = true;
	}
	
	private IEnumerator SkillRoutine()
	{
		// With the default values the point is captured 0.25 s after activation and the effect
		// lands 1.5 s after it (0.25 + 1.25).
		yield return new WaitForSeconds(timeToPass1);
		
		SkillPass1();
		
		yield return new WaitForSeconds(timeToPass2);
		
		SkillPass2();
	}
	
	public void ActivateSkill(int indexSkill)
	{
		if (indexSkill != skill.indexSkill) return;
		if (isUsed) return;
		
		// The SkillController state is set before isUsed, and a repeat call with the same index
		// has already returned at the guard above.
		hero.GetComponent<SkillController>().skillState[ indexSkill ] = SkillController.state.Using;
		
		isUsed = true;
		
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
		
		StartCoroutine(SkillRoutine());
	}
	
	public void SkillPass1()
	{
		targetPosition = skillPosition.tmpLocation;
		targetPosition = new Vector3(targetPosition.x, 0f, targetPosition.z);
	}
	
	void SkillPass2 ()
	{
		skill.ApplyEffectCurrent();
		skill.exitSkillState = true;
		ResetScript();
	}
	
	void PlaySound(int index)
	{
		if (!isUsed) return;
		
        if (skill.sounds[index] != null)
        {
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[index], false);
        }
	}
	
	private void ResetScript()
	{
		if(isUsed)
		{
			myTransform.position = new Vector3(5000f, 0f, 0f);
			// The cooldown is picked by the skill's current level, so cooldown needs an entry for
			// every level index the skill can reach.
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
		}
		else
		{
			// Reached only when a reset happens with no active use.
			skill.FailSKill();
		}
	}
}
