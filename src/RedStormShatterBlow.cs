/*
 * Runs the Shatter Blow skill, which costs the hero 15 percent of maximum health. ActivateSkill
 * sets that cost, lights the weapon glow and starts the animation. Update then plays a sound at
 * 0.7 s and fires the blow at 1.09 s, which applies the buff and the current effects and detaches
 * the effect group at the hero's spot. At 1.27 s it releases the skill state. CrackFloor follows
 * the blow by 0.1 s with a camera shake and rocks that fade out. That fade completes about 3.9 s
 * after activation, and its completion triggers ResetScript, which reattaches the effect group and
 * starts the cooldown.
 */
using UnityEngine;

public class RedStormShatterBlow : MonoBehaviour {
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private AttributesController heroAttributesController;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	public float[] cooldown;
	private int skillIndex;
	private float timeToSkill;
	private float timeToSound = 0.7f;
	private float timeToPass1 = 1.09f;
	private float timeToPass2 = 1.27f;
	private bool didSound;
	private bool didPass1;
	private bool didPass2;
	private bool isUsed;
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private Renderer glowWeapon;
	private Animation glowAnimation;
	private Transform heroGraphics;
	private Transform ultimateObject;
	public SkillEffect selfEffect;
	/// <summary>
	/// Unclamped self-damage for this use, always 15 percent of hpMax as a negative number.
	/// </summary>
	private float selfeffetValue;
	private Transform explosion;
	private Renderer crack;
	private Transform dust;
	private Renderer[] rocks = new Renderer[4];
	private Animation[] rocksAnimation = new Animation[4];
	private Animation crackAnimation;
	private bool bStarted;
	
	void StartMe()
	{
		if(bStarted)
			return;
		
		bStarted = true;
		
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
		skillPosition.GetComponent<AudioSource>().minDistance = 3f;
		skillPosition.GetComponent<AudioSource>().maxDistance = 22f;
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<AttributesController>();
		heroGraphics 		= hero.transform.Find("Graphics");
		ultimateObject 		= hero.transform.Find("Graphics/ultimate");
		glowWeapon 			= hero.transform.Find("Graphics/root/spine1/spine2/torax/r_cravicle/r_forarm/r_arm/r_hand/joint22/ultimate_glow_arma").GetComponent<Renderer>();
		glowAnimation 		= glowWeapon.GetComponent<Animation>();
		explosion 			= hero.transform.Find("Graphics/ultimate/explosion");
		crack 				= hero.transform.Find("Graphics/ultimate/rachaduras").GetComponent<Renderer>();
		crackAnimation		= crack.GetComponent<Animation>();
		rocks[0] 			= hero.transform.Find("Graphics/ultimate/pedras/peca1").GetComponent<Renderer>();
		rocks[1] 			= hero.transform.Find("Graphics/ultimate/pedras/peca2").GetComponent<Renderer>();
		rocks[2] 			= hero.transform.Find("Graphics/ultimate/pedras/peca3").GetComponent<Renderer>();
		rocks[3] 			= hero.transform.Find("Graphics/ultimate/pedras/peca4").GetComponent<Renderer>();
		
		for(int i = 0; i < rocks.Length; i++)
		{
			rocksAnimation[i] = rocks[i].GetComponent<Animation>();
		}
		
		dust 				= hero.transform.Find("Graphics/ultimate/explosion/dust");
	}
	
	public void ActivateSkill(int indexSkill)
	{
		if(isUsed)
			return;
		
		if(indexSkill != skill.indexSkill)
			return;
		
		hero.GetComponent<Rigidbody>().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		isUsed = true;
		timeToSkill = 0;
		didPass1 = false;
		didPass2 = false;
		didSound = false;
		// Example: hpMax 400 gives a health change of -60 on the per-level self effect.
		selfeffetValue = -(heroAttributesController.hpMax * 0.15f);
		selfEffect.effectHealthValue[skill.indexLevel] = selfeffetValue;
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		heroAnimation.CrossFade("ultimate");
		
		glowWeapon.enabled = true;
		glowAnimation.Play();
		
	}
	
	void Update()
	{
		if(!isUsed)
			return;
		
		timeToSkill += Time.deltaTime;
		
		if(timeToSkill >= timeToSound && !didSound)
		{
			PlaySound();
			didSound = true;
		}
		
		if(timeToSkill >= timeToPass1 && !didPass1)
		{
			SkillPass1();
			didPass1 = true;
		}
		
		if(timeToSkill >= timeToPass2 && !didPass2)
		{
			Finished();
			didPass2 = true;
		}
	}
	
	void PlaySound()
	{
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
	}
	
	void SkillPass1()
	{
		glowWeapon.enabled = false;
		glowAnimation.Stop();
		
		explosion.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		dust.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		// Unparenting leaves the explosion, crack and rocks at the impact spot even if the hero
		// moves afterwards.
		ultimateObject.parent = null;
		ultimateObject.position = heroTransform.position;
		
		// Keeps the hero at 1 hp or more: with hpCurrent 40 and cost -60, 40 - 60 < 1, so the
		// value becomes -39.
		if(heroAttributesController.hpCurrent + selfeffetValue < 1)
			selfEffect.effectHealthValue[skill.indexLevel] = -(heroAttributesController.hpCurrent - 1);
		
		skill.ApplyEffectBuff();
		skill.ApplyEffectCurrent();
		
		Invoke("CrackFloor", 0.1f);
	}
	
	void CrackFloor()
	{
		// Skipped if the skill was reset before this delayed call arrives.
		if(!isUsed)
			return;
		
		iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y",0.5, "time",0.3, "delay",0.05f));
		crack.enabled = true;
		crackAnimation.Play();
		
		for(int i = 0; i < rocks.Length; i++)
		{
			rocks[i].enabled = true;
			rocksAnimation[i].Play();
		}
		
		// Rocks hold full alpha for 1.2 s, fade to 0 over 1.5 s, and RemoveRocks then resets the
		// skill.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1 ,"to",0, "delay",1.2f, "time",1.5f, "onupdate", "UpdateAlpha", "oncomplete","RemoveRocks", "easetype",iTween.EaseType.linear)); 
	}
	
	void UpdateAlpha(float newAlpha)
	{
		Color c = new Color(.5f,.5f,.5f,newAlpha);
		
		for(int i = 0; i < rocks.Length; i++)
			rocks[i].material.SetColor("_Color", c);
	}
	
	void RemoveRocks()
	{
		if(!isUsed)
			return;
		
		ResetScript();
	}
	
	void Finished()
	{
		skill.exitSkillState = true;
	}
	
	void ResetScript()
	{
		if(isUsed)
		{
			for(int i = 0; i < rocks.Length; i++)
			{
				// Alpha goes back to 1 so the rocks start opaque on the next use.
				rocks[i].material.SetColor("_Color", new Color(.5f,.5f,.5f,1));
				rocks[i].enabled = false;
			}
			crack.enabled = false;
			
			explosion.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			dust.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			// Reattaches the effect group under the hero graphics with zero local offset and
			// rotation, undoing the detach in SkillPass1.
			ultimateObject.parent = heroGraphics;
			ultimateObject.localPosition = Vector3.zero;
			ultimateObject.localRotation = Quaternion.Euler(Vector3.zero);
			
			didPass1 = false;
			didPass2 = false;
			didSound = false;
			glowWeapon.enabled = false;
			explosion.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			dust.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
		}
		else
			skill.FailSKill();
	}
}
