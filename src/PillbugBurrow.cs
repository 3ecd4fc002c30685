/*
 * Runs a burrow skill on the hero through a clock in Update plus a chain of Invoke calls. With d =
 * duration[skill.indexLevel], SkillPass1 opens the hole at 0.01s, the dig sound plays at 0.9s, and
 * SkillPass2 hides the hero at 1.2s. BringArmor runs at 1.3s and StartArmorAnimation at 1.5s,
 * which applies the buff. ArmorDown follows at 1.5+d and OpenHoleOut at 1.8+d. BringPillbugBack
 * comes at about 2.2+d, and Finished runs at 3.5+d. While isUnder is set, Update moves the dirt
 * pile whenever the hero has a chase target, and ArmorDown reuses timeToSkill to time the return.
 */
using UnityEngine;

public class PillbugBurrow : MonoBehaviour
{
	GameObject hero;
	Animation heroAnimation;
	Transform heroTransform;
	AttributesController heroAttributesController;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;
	public float[] cooldown;
	Transform myTransform;
	Vector3 disposePosition;
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
	Rigidbody heroRigidy;
	public float[] duration;
	Transform pileParent;
	Animation pile;
	Animation pileMoving;
	Renderer stones;
	Renderer avalanche;
	Transform explosion;
	Animation hole;
	Renderer holeRenderer;
	Transform holeParent;
	Interaction_Chase heroChase;
	bool isUnder;
	bool bStarted;
	int skillIndex = -1;
	
	/// <summary>
	/// Seconds compared with timeToSkill; pass 4 is shorter because ArmorDown resets the clock, so
	/// it is measured from ArmorDown.
	/// </summary>
	float timeToPass1 = 0.01f;
	float timeToPass2 = 0.9f;
	float timeToPass3 = 1.2f;
	float timeToPass4 = 0.7f;
	
	bool isUsed;
	float timeToSkill;
	
	bool didPass1;
	bool didPass2;
	bool didPass3;
	bool didPass4;
	/// <summary>
	/// Set by ArmorDown; only then does Update check for the return stage.
	/// </summary>
	bool didBurrow;
	
	Color newColor;
	
	void StartMe()
	{
		if (bStarted) return;
		bStarted = true;
		disposePosition = new Vector3(0,-5000,0);
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		// Sets the 3D falloff of the skill's positioned audio source, which plays the dig and
		// return sounds.
		skillPosition.GetComponent<AudioSource>().dopplerLevel = 1;
		skillPosition.GetComponent<AudioSource>().minDistance = 3;
		skillPosition.GetComponent<AudioSource>().maxDistance = 22;
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<AttributesController>();
		myTransform = transform;
		heroChase = hero.GetComponent<Interaction_Chase>();
		heroRigidy = hero.GetComponent<Rigidbody>();
		pileParent = heroTransform.Find("Graphics/burrow_pile_pivot");
		pile = pileParent.Find("burrow_pile").GetComponent<Animation>();
		pileMoving = pileParent.Find("burrow_pile/monte3").GetComponent<Animation>();
		explosion = heroTransform.Find("Graphics/burrow_explosion");
		hole = heroTransform.Find("Graphics/burrow_hole").GetComponent<Animation>();
		holeParent = hole.transform.parent;
		// Plays the hole-opening clip at double speed.
		hole["burrow_in"].speed = 2;
		holeRenderer = hole.GetComponent<Renderer>();
		avalanche = heroTransform.Find("Graphics/burrow_pile_pivot/burrow_pile/avalanche").GetComponent<Renderer>();
		stones = heroTransform.Find("Graphics/burrow_pile_pivot/burrow_pile/pedras").GetComponent<Renderer>();
		// The pile stays hidden until ActivateSkill turns it on, and ResetScript hides it again.
		pileParent.gameObject.SetActive(false);
	}
	
	public void ActivateSkill(int indexSkill)
	{
		// Ignores the call while a burrow is running or when it is meant for another skill slot.
		if (isUsed) return;
		if (indexSkill != skill.indexSkill) return;
		hero.GetComponent<Rigidbody>().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		isUsed = true;
		timeToSkill = 0;
		// Clears every stage flag so a new use replays all stages.
		didPass1 = false;
		didPass2 = false;
		didPass3 = false;
		didPass4 = false;
		didBurrow = false;
		pileParent.gameObject.SetActive(true);
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		heroAnimation.gameObject.GetComponent<Animation>()["burrowin"].speed = 1.5f;
		heroAnimation.CrossFade("burrowin");
		heroAttributesController.disableSkills = true;
		heroAttributesController.isInvincible = true;
	}
	
	private void SkillPass1()
	{
		explosion.SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
		heroAttributesController.isInvisible = true;
		heroAttributesController.cannotAttack = true;
		holeRenderer.enabled = true;
		hole.Play("burrow_in");
	}
	
	void PlaySound()
	{
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(),skill.sounds[0], false);
	}
	
	private void SkillPass2()
	{
		hole.transform.parent = null;
		// Fades the detached hole's tint alpha from 0.5 to 0 over 2s through UpdateAlpha, then
		// AttachHole re-parents and hides it.
		iTween.ValueTo(gameObject,iTween.Hash("from",0.5f,"to",0,"time",2,"onupdate","UpdateAlpha","oncomplete","AttachHole","easeType", iTween.EaseType.linear));
		heroAttributesController.ActiveHeroRenderer(false);
		Invoke("BringArmor",0.1f);
		explosion.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
	}
	
	private void BringArmor()
	{
		isUnder = true;
		pile.Play("armorOut");
		// Both steps are scheduled by name with Invoke, so the method names must stay as they are.
		Invoke("StartArmorAnimation", 0.2f);
		if(skill.sounds[1] != null)
			AudioManager.instance.Play(heroAttributesController.soundEffect,skill.sounds[1], true);
	}
	
	void Update()
	{
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;
			// The flags stop each stage from running again when ArmorDown sets timeToSkill back to
			// 0.
			if(timeToSkill >= timeToPass1 && !didPass1)
			{
				didPass1 = true;
				SkillPass1();
			}
			if(timeToSkill >= timeToPass2 && !didPass2)
			{
				didPass2 = true;
				PlaySound();
			}
			if(timeToSkill >= timeToPass3 && !didPass3)
			{
				didPass3 = true;
				SkillPass2();
			}
			
			if(isUnder)
			{
				// Checking isPlaying starts the pile animation and looping sound only once per
				// chase and stops them only once when the target is gone, instead of restarting
				// every frame.
				if(heroChase.m_chaseObject != null)
				{
					if(pileMoving.isPlaying == false)
					{
						avalanche.SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
						stones.SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
						pileMoving.CrossFade("pile_moving");
						if(skill.sounds[1] != null)
							AudioManager.instance.Play(heroAttributesController.soundEffect,skill.sounds[1], true);
					}
				}
				else
				{
					if(pileMoving.isPlaying == true)
					{
						avalanche.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
						avalanche.enabled = true;
						stones.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
						pileMoving.Stop();
						if(skill.sounds[1] != null)
							AudioManager.instance.Stop(heroAttributesController.soundEffect,false);
					}
				}
			}
			
			if(didBurrow)
			{
				if(timeToSkill >= timeToPass4 && !didPass4)
				{
					didPass4 = true;
					BringPillbugBack();
				}
			}
		}
	}
	
	void StartArmorAnimation()
	{
		skill.ApplyEffectBuff();
		// Underground time is d seconds from duration for the current level, so that array needs
		// an entry per level.
		Invoke("ArmorDown",duration[skill.indexLevel]);
		// The skill controller is told to leave the skill state here, before the hero resurfaces.
		skill.exitSkillState = true;
	}
	
	void ArmorDown()
	{
		if(skill.sounds[1] != null)
			AudioManager.instance.Stop(heroAttributesController.soundEffect,true);
		isUnder = false;
		didBurrow = true;
		// Clears the chase target and sets timeToSkill to 0, so Update calls BringPillbugBack 0.7s
		// later; OpenHoleOut runs at 0.3s and Finished at 2s.
		heroRigidy.isKinematic = true;
		hero.SendMessage("ClearChaseTarget",SendMessageOptions.DontRequireReceiver);
		pile.Play("armorIn");
		Invoke("OpenHoleOut",0.3f);
		timeToSkill = 0;
		Invoke("Finished",2f);
	}
	
	void OpenHoleOut()
	{
		explosion.SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
		holeRenderer.enabled = true;
		hole.Play("burrow_out");
	}
	
	void BringPillbugBack()
	{
		if(skill.sounds[2] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(),skill.sounds[2], false);
		heroAttributesController.ActiveHeroRenderer(true);
		heroAnimation.gameObject.GetComponent<Animation>()["burrowout"].speed = 1.7f;
		heroAnimation.Play("burrowout");
		// Detaches the hole again and repeats the 2s fade, which ends in AttachHole.
		hole.transform.parent = null;
		iTween.ValueTo(gameObject,iTween.Hash("from",0.5f,"to",0,"time",2,"onupdate","UpdateAlpha","oncomplete","AttachHole","easeType", iTween.EaseType.linear));
	}
	
	void AttachHole()
	{
		// Zero scale plus a hidden renderer leave the hole invisible until SkillPass1 or
		// OpenHoleOut enable it again, and alpha goes back to 1 for the next fade.
		hole.transform.localScale = Vector3.zero;
		hole.transform.parent = holeParent;
		hole.transform.localPosition = new Vector3(0,0.01f,0);
		holeRenderer.material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,1));
		holeRenderer.enabled = false;
	}
	
	void UpdateAlpha(float newAlpha)
	{
		// Called by the iTween fade each update; only alpha changes, on a fixed grey of 0.5.
		newColor = new Color(0.5f,0.5f,0.5f,newAlpha);
		holeRenderer.material.SetColor("_TintColor",newColor);
	}
	
	void Finished()
	{
		heroRigidy.isKinematic = false;
		// Sends the hero's behaviour state machine a navigation-failed event. A player hero then
		// cross-fades to idle, while any other hero gets the AIIdle event.
		skill.heroAttributes.behavior.Fsm.Event("OnNavigationRequestFailed");
		hero.SendMessage("ClearChaseTarget",SendMessageOptions.DontRequireReceiver);
		if(heroAttributesController.isPlayer == true)
		{
			heroAnimation.CrossFade("idle");
		}
		else
		{
			skill.heroAttributes.behavior.Fsm.Event("AIIdle");
		}
		ResetScript();
	}
	void ResetScript()
	{
		if(isUsed)
		{
			// Puts the hole back in place, lifts the hidden and no-attack flags and the other
			// restrictions, parks this object at disposePosition and starts the cooldown.
			didPass1 = false;
			didPass2 = false;
			timeToSkill = 0;
			hole.transform.localScale = Vector3.zero;
			hole.transform.parent = holeParent;
			hole.transform.localPosition = new Vector3(0,0.01f,0);
			holeRenderer.material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,1));
			pileParent.gameObject.SetActive(false);
			heroAttributesController.disableSkills = false;
			heroAttributesController.isInvincible = false;
			heroAttributesController.isInvisible = false;
			heroAttributesController.cannotAttack = false;
			explosion.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
			myTransform.position = disposePosition;
			heroAttributesController.SetCooldown(skillIndex,cooldown[skill.indexLevel]);
			isUsed = false;
			skill.ResetScriptz();
		}
		else
		{
			// When the skill was not in use, the failure is passed straight to Skill.FailSKill.
			skill.FailSKill();
		}
	}
}
