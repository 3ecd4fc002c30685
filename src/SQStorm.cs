/*
 * Runs a storm skill. After ActivateSkill accepts the matching index, Update steps through timed
 * passes: a head effect plays, a storm grows and slides from the hero to the flattened aim point,
 * the hero stops facing the aim, and the storm shrinks before a reset. The Skill's current effect
 * is applied once when the storm appears and again for every second the hero stays inside it, as
 * reported by SetTarget and UnsetTarget. fSkillPassDuration times the first and last passes, while
 * timeToSkill times the middle ones against fixed seconds and the level's timeToFinish.
 */
using UnityEngine;

public class SQStorm : MonoBehaviour {

	GameObject hero;
	float timeToSkill = 0;
	bool isUsed = false;

	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;

	int skillIndex = -1;
	
	bool didEffect = false;
	bool didEffect2 = false;
	bool didEffect3 = false;
	
	GameObject explosion;

	public float[] timeToFinish;
	public float[] cooldown;

	Vector3 targetPosition;
	
	AttributesController heroAttributesController;
	Transform myTransform;
	Animation heroAnimation;

	public Transform stormEffect;

	float timeToHealth;
	
	bool bStarted = false;
	
	float timeActivated = 0.1f;
	float timeSkillPass2 = 0.4f;
	float timeSkillPass5 = 0.2f;

	float fSkillPassDuration = 0;

	enum SkillPass
	{
		Activated,
		SkillPass2,
		SkillPass3,
		SkillPass4,
		SkillPass5,
	}
	
	SkillPass currentPass;

	bool heroInStorm = false;


	/// <summary>
	/// Resolves components and the hero's head effect; bStarted makes repeat calls do nothing.
	/// </summary>
	void StartMe()
	{
		if(!bStarted)
		{
			skillTargets = GetComponentInChildren<SkillTargets>();
			skillPosition = GetComponentInChildren<SkillPosition>();
			skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
			skillPosition.GetComponent<AudioSource>().minDistance = 3f;
			skillPosition.GetComponent<AudioSource>().maxDistance = 22f;

			skill = GetComponent<Skill>();
			
			hero = skill.hero;
			heroAttributesController = hero.GetComponent<AttributesController>();
			heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
			
			explosion = (GameObject) hero.transform.Find("Graphics/root/spine1/spine2/chest/neck/head/head0/plane_sands").gameObject;
			myTransform = transform;

			bStarted = true;
		}
	}

	/// <summary>
	/// Starts a cast only when idle and indexSkill matches. The storm is set to scale zero so the
	/// later ScaleTo grows it from nothing.
	/// </summary>
	public void ActivateSkill(int indexSkill)
	{
		if(isUsed)
		{
			return;
		}
		
		if(indexSkill != skill.indexSkill)
		{
			return;
		}
		else
		{
			hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		}
		
		isUsed = true;

		targetPosition = skillPosition.tmpLocation;
		targetPosition = new Vector3(targetPosition.x, 0f, targetPosition.z);

		((Animation)heroAnimation.gameObject.GetComponent<Animation>())["bots"].speed=1.7f;
		heroAnimation.CrossFade("bots");
		didEffect = false;
		didEffect2 = false;
		didEffect3 = false;
		
		stormEffect.transform.localScale = Vector3.zero;

		currentPass = SkillPass.Activated;

		fSkillPassDuration = 0f;

		hero.GetComponent<Rigidbody>().isKinematic = true;
	}
	
	/// <summary>
	/// At 0.4 s this plays the first sound on the hero's sound source, activates the head effect
	/// and lets SkillPosition and SkillTargets set up the skill.
	/// </summary>
	public void SkillPass2()
	{
		currentPass = SkillPass.SkillPass2;

		fSkillPassDuration = 0f;
		
		if(skill.sounds[0] != null)
		{
			AudioManager.instance.Play(heroAttributesController.soundEffect, skill.sounds[0],false);
		}
		
		explosion.BroadcastMessage("Activate");

		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
	}
	
	/// <summary>
	/// iTween onupdate callback for the storm's travel; the isUsed check keeps a late callback from
	/// moving it after a reset.
	/// </summary>
	void UpdatePosition(Vector3 newPosition)
	{
		if(isUsed)
		{
			stormEffect.transform.position = newPosition;
		}
	}

	/// <summary>
	/// At 0.6 s this starts the looping second sound and moves the storm from the hero to
	/// targetPosition over 1.5 s. Its scale springs to 1 over 2 s after a 0.1 s delay.
	/// </summary>
	void SkillPass3()
	{
		fSkillPassDuration = 0f;
		currentPass = SkillPass.SkillPass3;
		
		if(skill.sounds[1] != null)
		{
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1],true);
		}
		
		stormEffect.BroadcastMessage("Activate");
		
		iTween.ValueTo(gameObject, iTween.Hash(	"from", hero.transform.position, "to", targetPosition,
												"time", 1.5f,
												"onupdate", "UpdatePosition",
												"easeType", iTween.EaseType.easeOutCirc));

		iTween.ScaleTo(stormEffect.gameObject, iTween.Hash(	"scale", new Vector3(1f, 1f, 1f),
													"delay", 0.1f,
													"time", 2,
													"easeType", iTween.EaseType.spring));

		didEffect = true;
		skill.ApplyEffectCurrent();
	}

	/// <summary>
	/// At 1.4 s the per-frame LookAt stops and the Skill is told to leave its skill state while the
	/// storm keeps running.
	/// </summary>
	void ToFinish()
	{
		didEffect2 = true;
		skill.exitSkillState = true;
	}

	/// <summary>
	/// At timeToFinish[level] the storm shrinks to zero over 0.5 s; SkillPass5 follows 0.2 s later.
	/// </summary>
	void SkillPass4()
	{
		fSkillPassDuration = 0f;
		currentPass = SkillPass.SkillPass4;
		
		AudioManager.instance.FadeOutSource(skillPosition.GetComponent<AudioSource>());
		didEffect3 = true;
		
		iTween.ScaleTo(stormEffect.gameObject, iTween.Hash(	"scale", Vector3.zero,
													"time", 0.5f,
													"easeType", iTween.EaseType.easeInBack));
	}

	void SkillPass5()
	{
		currentPass = SkillPass.SkillPass5;

		fSkillPassDuration = 0f;

		timeToSkill = 0;

		ResetScript();
	}
	
	void Update () 
	{
		if(isUsed)
		{
			fSkillPassDuration += Time.deltaTime;

			if(currentPass == SkillPass.Activated && fSkillPassDuration >= timeSkillPass2)
			{
				SkillPass2();
			}

			if(currentPass == SkillPass.SkillPass4 && fSkillPassDuration >= timeSkillPass5)
			{
				SkillPass5();
			}
			
			if(heroInStorm)
			{
				// Resetting to 0 drops the overshoot, so with 0.03 s frames the effect fires after
				// 34 frames (1.02 s) and the extra 0.02 s is lost.
				timeToHealth += Time.deltaTime;
				
				if(timeToHealth >= 1f)
				{
					timeToHealth = 0f;
					skill.ApplyEffectCurrent();
				}
			}
			
			if(!didEffect2 && hero != null)
			{
				hero.transform.LookAt(targetPosition);
			}
			
			timeToSkill = timeToSkill + Time.deltaTime;

			if(timeToSkill > 0.6f && !didEffect)
			{
				SkillPass3();
			}
			
			if(timeToSkill > 1.4f && !didEffect2)
			{
				ToFinish();
			}
			
			if(timeToSkill > timeToFinish[skill.indexLevel] && !didEffect3)
			{
				AudioManager.instance.FadeOutSource(skillPosition.GetComponent<AudioSource>());
				SkillPass4();
			}
		}
	}
	
	/// <summary>
	/// Stops the looping sound and the tweens on this object, such as the UpdatePosition movement.
	/// It also parks this object, starts the level's cooldown, turns off the head effect and clears
	/// every flag for the next cast. With no cast running, the Skill is told the skill failed.
	/// </summary>
	void ResetScript()
	{
		if(isUsed)
		{
			isUsed = false;

			if(skill.sounds[1] != null)
			{
				AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), true);
			}

			iTween.Stop(gameObject);
			
			myTransform.position = new Vector3(5000, 0, 0);
			
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			explosion.GetComponent<Renderer>().enabled = false;

			timeToSkill = 0;
			timeToHealth = 0f;

			explosion.BroadcastMessage("Deactivate");
			
			didEffect = false;
			didEffect2 = false;
			didEffect3 = false;

			heroInStorm = false;

			skill.ResetScriptz();
		}
		else
		{
			skill.FailSKill();
		}
	}

	/// <summary>
	/// Only the hero's own transform changes heroInStorm; other agents are ignored, as are calls
	/// made before StartMe has set hero.
	/// </summary>
	public void SetTarget(Transform agent)
	{
		if(hero == null)
		{
			return;
		}

		if(agent == hero.transform)
		{
			heroInStorm = true;
		}
	}

	public void UnsetTarget(Transform agent)
	{
		if(hero == null)
		{
			return;
		}

		if(agent == hero.transform)
		{
			heroInStorm = false;
		}
	}
}
