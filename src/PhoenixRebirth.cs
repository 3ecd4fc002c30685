/*
 * Runs a timed rebirth sequence on the hero, in which ActivateSkill starts a clock and Update
 * fires each stage once when the clock passes its threshold, with a didPass flag for each stage.
 * SkillPass1 at 0.4s starts the self explosion, SkillPass3 at 1.1s swaps the skin material and
 * blends toward the egg animation, and SkillPass4 at 2.5s hides the hero and shows the egg. After
 * buffDuration seconds as an egg, SkillPass5 bursts it and applies the skill effect. It then
 * schedules SkillPass6 two seconds later, which ends through Finished and ResetScript. StartMe
 * must have run before activation, since every stage uses the references it caches.
 */
using UnityEngine;

public class PhoenixRebirth : MonoBehaviour
{
	GameObject hero;
	Transform heroTransform;
	Animation heroAnimation;
	AttributesController heroAttributesController;
	/// <summary>
	/// Method names sent through SendMessage; DontRequireReceiver lets objects without such a
	/// method ignore the call.
	/// </summary>
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
	const string DEBUFF = "Debuff";
	bool isEgg;
	/// <summary>
	/// Read with skill.indexLevel in ResetScript, so it needs an entry for every level the skill
	/// can reach.
	/// </summary>
	public float[] cooldown;
	Transform effect;
	/// <summary>
	/// Read with the hero's skinIndex, so it needs one material for each skin index in use.
	/// </summary>
	public Material[] effectMaterial;
	Material standardMaterial;
	Animation fireUp;
	Animation explosion1;
	Animation explosion2;
	Animation explosion3;
	Transform rebirthFireBall;
	Animation rebirthEggHit;
	GameObject rebirthEgg;
	/// <summary>
	/// Seconds spent as an egg; with the default 5 and the egg appearing at 2.5s, the burst comes
	/// about 7.5s after activation and Finished about 9.5s after.
	/// </summary>
	public float buffDuration = 5f;
	/// <summary>
	/// Egg timer, advanced only while isEgg is set; reset in SkillPass4, on the burst, and in
	/// ResetScript.
	/// </summary>
	float timerCounter;
	SkillEffectManager effectManager;
	Vector3 disposePosition;
	SkillPosition skillPosition;
	SkillTargets skillTargets;
	float effectFrequency;
	float effectFrequencyTimer;
	bool bStarted;
	Vector3 originalScale;
	Vector3 originalPosition;
	Transform myTransform;
	/// <summary>
	/// Set in ActivateSkill and cleared in ResetScript; Update advances the egg timer only while
	/// both this and isEgg are set.
	/// </summary>
	bool didIt;
	bool didPass1;
	/// <summary>
	/// Stage thresholds in seconds since activation, compared with timeToSkill in Update.
	/// </summary>
	float timeToPass1 = 0.4f;
	bool didPass3;
	float timeToPass3 = 1.1f;
	bool didPass4;
	float timeToPass4 = 2.5f;
	int skillIndex = -1;
	Transform yellowPhoenix;
	Skill skill;
	bool isUsed;
	float timeToSkill;
	
	void StartMe()
	{
		// Makes repeat calls no-ops, so the lookups below run once per component.
		if (bStarted) return;
		myTransform = transform;
		bStarted = true;
		disposePosition = new Vector3(0,-5000,0);
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		effectManager = GetComponentInChildren<SkillEffectManager>();
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroTransform = hero.transform;
		// Each path must exist under the hero or this object, because Transform.Find returns null
		// otherwise and the next call on the result throws.
		effect = heroTransform.Find("Graphics/Rebirth/selfExplosion");
		effect.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
		fireUp = myTransform.Find("rebirth_egg/fireeffect").GetComponent<Animation>();
		explosion1 = myTransform.Find("TargetsPosition/Explosions/rebirth_explosion1").GetComponent<Animation>();
		explosion2 = myTransform.Find("TargetsPosition/Explosions/rebirth_explosion2").GetComponent<Animation>();
		explosion3 = myTransform.Find("TargetsPosition/Explosions/rebirth_explosion3").GetComponent<Animation>();
		rebirthFireBall = heroTransform.Find("Graphics/Rebirth/rebirth_fireball");
		rebirthEggHit = myTransform.Find("HitPivot").GetComponent<Animation>();
		rebirthEgg = myTransform.Find("rebirth_egg").gameObject;
		yellowPhoenix = heroTransform.Find("Graphics/Rebirth/rebirth_yellowphoenix/phoenix/sparckles");
		heroAttributesController = hero.GetComponent<AttributesController>();
		heroAnimation = heroTransform.Find("Graphics").GetComponent<Animation>();
		// Scale and position of the hero's Graphics transform, put back by SkillPass4, SkillPass5
		// and ResetScript.
		originalScale = heroAnimation.transform.localScale;
		originalPosition = heroAnimation.transform.localPosition;
		// Skin material at setup time; Finished and ResetScript switch back to it after the effect
		// material swaps.
		standardMaterial = heroAttributesController.skins[heroAttributesController.skinIndex].skinMaterial;
		// The fireball and egg start switched off, and the egg objects stay inactive until
		// SkillPass4.
		rebirthFireBall.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
		rebirthEgg.BroadcastMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
		effectFrequency = 1;
		effectFrequencyTimer = effectFrequency;
		rebirthEgg.SetActive(false);
		rebirthEggHit.gameObject.SetActive(false);
	}
	
	public void ActivateSkill(int indexSkill)
	{
		// Ignores the call while a rebirth is already running or when it is meant for another
		// skill slot.
		if (isUsed) return;
		if (indexSkill != skill.indexSkill) return;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		isUsed = true;
		// Clears the clock and stage flags so a second use replays every stage.
		timeToSkill = 0;
		didPass1 = false;
		didPass3 = false;
		didPass4 = false;
		effectFrequencyTimer = effectFrequency;
		skillIndex = indexSkill;
		skillIndex = indexSkill;
		didIt = true;
		skillTargets.SetCanUseSkill(true);
		heroAnimation.CrossFade("rebirth");
		isEgg = false;
		// Invincibility lasts until SkillPass5, and the kinematic rigidbody until Finished or
		// ResetScript.
		heroAttributesController.isInvincible = true;
		hero.GetComponent<Rigidbody>().isKinematic = true;
	}
	
	void Update()
	{
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;
			// Each stage checks its own flag so it runs once while timeToSkill keeps rising; after
			// a long frame several stages can fire in the same Update.
			if(timeToSkill > timeToPass1 && !didPass1)
				SkillPass1();
			if(timeToSkill > timeToPass3 && !didPass3)
				SkillPass3();
			if(timeToSkill > timeToPass4 && !didPass4)
				SkillPass4();
			if(didIt)
			{
				if(isEgg)
				{
					// Counts from the 0 set in SkillPass4; reaching buffDuration bursts the egg,
					// and clearing isEgg stops a second burst.
					timerCounter += Time.deltaTime;
					if(timerCounter >= buffDuration)
					{
						timerCounter = 0;
						SkillPass5();
						isEgg = false;
					}
				}
			}
		}
	}
	
	public void SkillPass1()
	{
		didPass1 = true;
		// The stages read sounds at indices 0 and 2 to 6, so the array needs at least seven
		// entries; null entries are only skipped.
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(),skill.sounds[0], false);
		effect.SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
	}
	public void SkillPass3()
	{
		didPass3 = true;
		if(skill.sounds[2] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(),skill.sounds[2], false);
		yellowPhoenix.SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
		// Keeps the effect material on the current skin until Finished restores standardMaterial.
		heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(effectMaterial[heroAttributesController.skinIndex]);
		heroAnimation.CrossFade("idle");
		heroAnimation.Blend("rebirth_to_egg");
	}
	public void SkillPass4()
	{
		didPass4 = true;
		if(skill.sounds[3] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(),skill.sounds[3], true);
		// Hides the hero and undoes any scale or position change from the animation before showing
		// the egg.
		heroAttributesController.ActiveHeroRenderer(false);
		effect.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
		heroAnimation.transform.localScale = originalScale;
		heroAnimation.transform.localPosition = originalPosition;
		yellowPhoenix.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
		timerCounter = 0;
		rebirthEgg.SetActive(true);
		rebirthEggHit.gameObject.SetActive(true);
		rebirthEggHit.Play();
		rebirthEgg.BroadcastMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
		fireUp.transform.localScale = Vector3.one;
		// Starts the egg timer in Update.
		isEgg = true;
		skillPosition.SetPositions();
	}
	public void SkillPass5()
	{
		// Stops the sound started in SkillPass4 before playing the burst sound.
		AudioManager.instance.Stop(skillTargets.GetComponent<AudioSource>(),true);
		if(skill.sounds[4] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(),skill.sounds[4], false);
		fireUp.Play();
		explosion1.Play();
		explosion2.Play();
		explosion3.Play();
		rebirthFireBall.localPosition = new Vector3(0,0.6f,0);
		rebirthFireBall.SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
		heroAnimation.Play("idle");
		skill.ApplyEffectCurrent();
		heroAnimation.transform.localScale = originalScale;
		heroAnimation.transform.localPosition = originalPosition;
		heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(effectMaterial[heroAttributesController.skinIndex]);

		heroAttributesController.ActiveHeroRenderer(true);
		heroAttributesController.isInvincible = false;
		rebirthEgg.SetActive(false);
		iTween.ShakePosition(Camera.main.gameObject,iTween.Hash("y",0.5,"time",0.3,"delay",0.05f));
		// Invoked by name two seconds after the burst, so SkillPass6 must keep that name.
		Invoke("SkillPass6",2);
	}
	
	public void SkillPass6()
	{
		if(skill.sounds[5] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(),skill.sounds[5], false);
		Finished();
	}
	
	void Finished()
	{
		// Restores the skin and physics and raises exitSkillState before handing cleanup to
		// ResetScript.
		heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(standardMaterial);
		hero.GetComponent<Rigidbody>().isKinematic = false;
		if(skill.sounds[6] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(),skill.sounds[6], false);
		skill.exitSkillState = true;
		ResetScript();
	}
	
	void DisableHit()
	{
		rebirthEggHit.gameObject.SetActive(false);
	}
	void ResetScript()
	{
		if(isUsed)
		{
			AudioManager.instance.Stop(skillTargets.GetComponent<AudioSource>(),true);
			skillPosition.updatePosition = false;
			// myTransform is this same transform, so the object ends up at disposePosition.
			transform.position = new Vector3(5000,0,0);
			heroAttributesController.isInvincible = false;
			hero.GetComponent<Rigidbody>().isKinematic = false;
			heroAnimation.transform.localScale = originalScale;
			heroAnimation.transform.localPosition = originalPosition;
			heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(standardMaterial);
			myTransform.position = disposePosition;
			timerCounter = 0;
			didIt = false;
			isEgg = false;
			effect.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
			rebirthEgg.BroadcastMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
			// The cooldown starts only here, after the whole sequence has ended.
			heroAttributesController.SetCooldown(skillIndex,cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
		}
		else
		{
			// When the skill was not in use, the object is moved away and the failure is passed to
			// Skill.FailSKill.
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000,0,0);
			skill.FailSKill();
		}
	}
}
