/*
 * Turns the hero into a spirit for a level-dependent time: the skin switches to a spirit material,
 * the shadow hides, a buff applies, and the hero becomes invincible with skills disabled. Update
 * walks the states on one timer. SkillPass1 comes at 1 s, SkillPass2 follows effectDuration
 * seconds later to restore the look and flags, and FinishSkill comes one second after that. A
 * scale pulse on the effect pivot marks both transitions. StartMe must run first, as it caches the
 * shadow, the current skin material and the cloned effect.
 */
using UnityEngine;


public class GhostEmperorSpiritForm : MonoBehaviour {
	

	float timeInSkill;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;
	bool didEffect;

	public float[] effectDuration;
	public float[] cooldown;
	public Transform spriteEffect;
	public Material[] spiritMaterial;

	Transform myTransform;
	Transform spriteEffectPivot;
	Animation heroAnimation;

	Material standardMaterial;
	Renderer shadow;
	Vector3 disposePosition;
	bool isUsed;
	bool bStarted;

	SkillState state;

	enum SkillState {Activation,
		SkillPass1,
		SkillPass2,
		Finished}

	const float activationTime = 1f;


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
		shadow = skill.heroAttributes.shadow;
		// The normal material is read once, from the skin selected at this moment, and every later
		// restore puts this one back.
		standardMaterial = skill.heroAttributes.skins[skill.heroAttributes.skinIndex].skinMaterial;

		spriteEffect = (Transform) Instantiate(spriteEffect, disposePosition, Quaternion.identity);
		spriteEffectPivot = spriteEffect.Find("Pivot");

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

		heroAnimation.CrossFade("skill3");

		spriteEffect.parent = heroAnimation.transform;
		spriteEffect.localPosition = Vector3.zero;
		spriteEffect.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		// The pivot grows from zero to twice unit scale in 0.3 s, then DismissEffect shrinks it
		// back to zero over another 0.3 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", Vector3.zero, "to", Vector3.one * 2f, "time", 0.3f, "onupdate", "UpdateEffectScale", "oncomplete", "DismissEffect", "easetype", iTween.EaseType.linear));

		if(skill.sounds[0] != null) AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0], false);

		// These flags stay set until SkillPass2 or a reset clears them.
		skill.heroAttributes.disableSkills = true;
		skill.heroAttributes.isInvincible = true;

		skill.hero.SendMessage("DeactivateMovementParticles", SendMessageOptions.DontRequireReceiver);
	}


	void SkillPass1 ()
	{
		state = SkillState.SkillPass1;

		// spiritMaterial is indexed by skin, so it needs one entry per skin.
		skill.heroAttributes.skins[skill.heroAttributes.skinIndex].SwitchMaterial(spiritMaterial[skill.heroAttributes.skinIndex]);
		shadow.enabled = false;


		skill.ApplyEffectBuff();

		if(skill.sounds[1] != null) AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1], true);

	}


	void SkillPass2 ()
	{
		state = SkillState.SkillPass2;

		skill.heroAttributes.skins[skill.heroAttributes.skinIndex].SwitchMaterial(standardMaterial);
		shadow.enabled = true;

		iTween.ValueTo(gameObject, iTween.Hash("from", Vector3.zero, "to", Vector3.one * 2f, "time", 0.3f, "onupdate", "UpdateEffectScale", "oncomplete", "DismissEffect", "easetype", iTween.EaseType.linear));
		spriteEffect.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);

		skill.heroAttributes.disableSkills = false;
		skill.heroAttributes.isInvincible = false;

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


			if (state == SkillState.Activation && timeInSkill >= activationTime)
			{
				skill.exitSkillState = true;
					
				SkillPass1 ();
			}

			// With effectDuration 5 at the current level, SkillPass2 runs at 6 s and FinishSkill
			// at 7 s; the looping sound started in SkillPass1 stops at the switch.
			if (state == SkillState.SkillPass1 && timeInSkill >= activationTime + effectDuration[skill.indexLevel])
			{
				SkillPass2 ();
				AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), false, true, 0.5f);

			}

			if (state == SkillState.SkillPass2 && timeInSkill >= activationTime + effectDuration[skill.indexLevel] + activationTime)
			{
				FinishSkill ();
			}
		}
	}

	void UpdateEffectScale (Vector3 newScale)
	{
		spriteEffectPivot.localScale = newScale;
	}

	void DismissEffect ()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", spriteEffectPivot.localScale, "to", Vector3.zero, "time", 0.3f, "onupdate", "UpdateEffectScale", "easetype", iTween.EaseType.linear));
	}

	void ResetScript ()
	{
		if(isUsed)
		{
			skill.heroAttributes.disableSkills = false;
			
			AudioManager.instance.Stop(skill.heroAttributes.soundEffect, false);
			
			skill.hero.SendMessage("ActivateMovementParticles", SendMessageOptions.DontRequireReceiver);

			skill.heroAttributes.isInvincible = false;

			// Only a reset during the spirit phase has a swapped material to undo; after
			// SkillPass2 the standard material is already back.
			if (state == SkillState.SkillPass1)
			{
				skill.heroAttributes.skins[skill.heroAttributes.skinIndex].SwitchMaterial(standardMaterial);
				shadow.enabled = true;
			}

			// The effect is detached from the hero before being parked, so it stays at the dispose
			// point.
			spriteEffect.parent = null;
			spriteEffect.position = disposePosition;

			timeInSkill = 0;
			myTransform.position = disposePosition;
			skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
		}
		
		else skill.FailSKill();
	}
}
