/*
 * Plays a floor effect under the skill area whose fire sprites light up one after another, then
 * ends after a fixed time. ActivateSkill starts the hero animation and flare and schedules the
 * fire cascade and sound 0.83 s later. Update marks the skill exitable at 1.25 s and resets it at
 * 1.25 s plus effectDuration. StartMe must run first, since it clones both effect prefabs and
 * caches the components used here.
 */
using UnityEngine;

public class GhostEmperorInspire : MonoBehaviour {


	
	float timeInSkill;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets	skillTargets;
	bool didEffect;

	public float effectDuration;
	public float[] cooldown;
	public Transform spriteEffect;
	public Transform activationEffect;

	float effectedTime;
	Transform myTransform;
	Animation heroAnimation;
	Animation effectAnimation;
	Animation activationAnimation;
	InspireComponent fireList;
	Vector3 disposePosition;
	bool isUsed;
	bool bStarted;

	SkillState state;

	enum SkillState {Activation,
		SkillPass1,
		SkillPass2,
		Finished}

	const float activationTime = 1.25f;
	int fireIndex;


	void StartMe()
	{
		if (bStarted)
			return;

		disposePosition = new Vector3(5000, -5000, 5000);
		myTransform = (Transform) transform;
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skill = GetComponent<Skill>();
		heroAnimation = skill.hero.transform.Find("Graphics").GetComponent<Animation>();

		// The floor effect is scaled like the skill area and kept as a child of this object, so it
		// follows the area.
		spriteEffect = (Transform) Instantiate(spriteEffect, disposePosition, Quaternion.identity);
		spriteEffect.localScale = skillPosition.transform.localScale;
		spriteEffect.parent = myTransform;
		spriteEffect.localPosition = Vector3.zero;

		effectAnimation = spriteEffect.Find("Pivot/skill2_floor").GetComponent<Animation>();
		fireList = spriteEffect.GetComponent<InspireComponent>();

		OffFire();

		activationEffect = (Transform) Instantiate(activationEffect, disposePosition, Quaternion.identity);
		activationAnimation = activationEffect.GetComponentInChildren<Animation>();

		bStarted = true;
	}

	public void ActivateSkill (int indexSkill)
	{
		if (isUsed)
			return;

		if (indexSkill != skill.indexSkill)
			return;

		skill.hero.GetComponent<Rigidbody>().isKinematic = true;
		skill.hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		isUsed = true;
		timeInSkill = 0;
		skillPosition.SetPositions();
		state = SkillState.Activation;

		heroAnimation.CrossFade("skill2");
		spriteEffect.localPosition = Vector3.zero;
		activationEffect.parent = heroAnimation.transform;
		activationEffect.localPosition = Vector3.zero;

		OffFire();

		SkillPass1();
	}



	void LightMyFire ()
	{
		// Each call lights the next fire renderer and schedules itself 0.04 s later until the list
		// ends, then rewinds fireIndex; with 10 fires, the last one lights 0.36 s after the first.
		if (fireList.fireList.Count > 0)
		{
		fireList.fireList[fireIndex].enabled = true;
		fireIndex ++;
		
		if (fireIndex < fireList.fireList.Count)
		{
			Invoke("LightMyFire", 0.04f);
		}
		
		else fireIndex = 0; 
		}
	}

	void OffFire ()
	{
		foreach (Renderer r in fireList.fireList)
		{
			r.enabled = false;
		}
	}


	void SkillPass1 ()
	{
		activationAnimation.Play("skill2_flare");
		effectAnimation.Play ("skill2_floor_start");
		Invoke("LightMyFire", 0.83f);
		Invoke("PlaySound", 0.83f);
	}

	void PlaySound ()
	{
		if(skill.sounds[0] != null) AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0], false);
	}


	void FinishSkill ()
	{
		state = SkillState.Finished;
		ResetScript();
	}


	void Update ()
	{
		if(isUsed)
		{
			timeInSkill += Time.deltaTime;


			// Zeroing the world rotation every frame keeps the floor effect level whatever its
			// parent does.
			spriteEffect.eulerAngles = Vector3.zero;

			if (state == SkillState.Activation && timeInSkill >= activationTime)
			{
				skill.exitSkillState = true;
					
				state = SkillState.SkillPass1;
			}

			// With effectDuration 3, the skill resets 4.25 s after activation.
			if (state == SkillState.SkillPass1 && timeInSkill >= activationTime + effectDuration)
			{
				FinishSkill();
			}
		}
	}
	
	
	
	void ResetScript ()
	{
		if(isUsed)
		{
			OffFire();
			skillPosition.updatePosition = false;
			// The effect is pushed away through its local position while this object is also sent
			// to the dispose point.
			spriteEffect.localPosition = disposePosition;
			timeInSkill = 0;
			myTransform.position = disposePosition;
			skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			
			skill.ResetScriptz();
	
			isUsed = false;
		}
		
		else skill.FailSKill();
	}

}
