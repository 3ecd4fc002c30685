/*
 * Drives the Caladbolg skill on a timer once ActivateSkill runs: at 0.45 s it plays the first
 * sound and shows the blade trail, at 0.7 s it launches the wave, and at 1.07 s it hands control
 * back through skill.exitSkillState. While the wave moves, Update slows it, fades it and widens it
 * every updateTick until it reaches the level's minimum speed. ResetScript runs only after both
 * the 1.07 s mark and the wave stop, in whichever order they happen. It then restores the wave's
 * speed and scale and starts the cooldown.
 */
using UnityEngine;

public class RedStormCaladbolg : MonoBehaviour 
{
	private GameObject hero;
	private Animation heroAnimation;
	private AttributesController heroAttributesController;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	/// <summary>
	/// Per-level tables, like the other public float arrays, all indexed by skill.indexLevel.
	/// </summary>
	public float[] cooldown;
	private int skillIndex;
	private Transform myTransform;
	private Vector3 disposePosition;
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private float timeToSkill;
	private float timeToPass1 = 0.45f;
	private float timeToPass2 = 0.7f;
	private float timeToPass3 = 1.07f;
	private bool didPass1;
	private bool didPass2;
	private bool didPass3;
	private bool isUsed;
	private Vector3 originalScale;
	private float originalSpeed;
	private bool isMoving;
	private float updateTimer;
	public float updateTick = 0.1f;
	public float[] scaleFactor;
	public float[] speedFactor;
	public float[] minSpeed;
	public float[] damageMultiplier;
	public float[] constDamage;
	private TrailRenderer trail;
	private GameObject glowWeapon;
	public SkillEffect damageEffect;
	public Transform wave;
	/// <summary>
	/// Set by StartMe so its lookups run only once.
	/// </summary>
	private bool bStarted;
	
	/// <summary>
	/// Reads skillPosition and skill, which only StartMe assigns, so StartMe has to have run before
	/// this; the cached values are what ResetScript restores after each use.
	/// </summary>
	void Start()
	{
		originalScale = skillPosition.transform.localScale;
		originalSpeed = skill.waveSpeed;
	}
	
	void StartMe()
	{
		if(bStarted)
			return;
		
		bStarted = true;
		
		disposePosition = new Vector3(0,-5000,0);
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
		skillPosition.GetComponent<AudioSource>().minDistance = 3f;
		skillPosition.GetComponent<AudioSource>().maxDistance = 22f;
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAnimation 				= hero.transform.Find("Graphics").GetComponent<Animation>();
		heroAttributesController 	= hero.GetComponent<AttributesController>();
		myTransform = transform;
		isMoving = false;
		trail 		= hero.transform.Find("Graphics/root/spine1/spine2/torax/r_cravicle/r_forarm/r_arm/r_hand/joint22/trail_caladbolg").GetComponent<TrailRenderer>();
		glowWeapon 	= hero.transform.Find("Graphics/root/spine1/spine2/torax/r_cravicle/r_forarm/r_arm/r_hand/joint22/caladbolg_fire").gameObject;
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
		didPass3 = false;
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		heroAnimation.CrossFade("caladbolg");
		// A large duration so the wave keeps going; Update sets it to 0 once the wave has slowed
		// to the minimum speed.
		skill.waveDuration = 1000;
		updateTimer = 0;
		
		glowWeapon.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
	}
	
	void SkillPass1()
	{
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
			
		trail.enabled = true;
	}
	
	void SkillPass2()
	{
		skillPosition.StartWave();
		isMoving = true;
		wave.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		// Applies the skill's current effect as the wave starts.
		skill.ApplyEffectCurrent();
	}
	
	void UpdateAlpha(float newAlpha)
	{
		Color c = new Color(.5f,.5f,.5f,newAlpha);
		wave.GetComponent<Renderer>().material.SetColor("_TintColor", c);
	}
	
	void Update()
	{
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;
			
			if(timeToSkill >= timeToPass1 && !didPass1)
			{
				SkillPass1();
				didPass1 = true;
			}
						
			if(timeToSkill >= timeToPass2 && !didPass2)
			{
				SkillPass2();
				didPass2 = true;
			}
			
			if(timeToSkill >= timeToPass3 && !didPass3)
			{
				Finished();
				didPass3 = true;
				
				if(!isMoving)
					ResetScript();
			}
			
			// Each tick multiplies speed by speedFactor and scales x and z by scaleFactor. Alpha
			// is (speed - min) / (original - min) * 0.5. Example: original 20, min 5, factor 0.9
			// gives speed 18 and alpha (13/15)*0.5 ≈ 0.43 after one tick.
			if(isMoving)
			{
				updateTimer += Time.deltaTime;
				
				if(updateTimer >= updateTick)
				{
					updateTimer = 0;
					skill.waveSpeed *= speedFactor[skill.indexLevel];
					UpdateAlpha(((skill.waveSpeed - minSpeed[skill.indexLevel])/(originalSpeed - minSpeed[skill.indexLevel]))*0.5f);
					skillPosition.transform.localScale = new Vector3(skillPosition.transform.localScale.x * scaleFactor[skill.indexLevel], skillPosition.transform.localScale.y, skillPosition.transform.localScale.z * scaleFactor[skill.indexLevel]);
					
					if(skill.waveSpeed <= minSpeed[skill.indexLevel])
					{
						skill.waveDuration = 0;
						isMoving = false;
						
						// The wave outlived the 1.07 s mark, so the reset deferred there happens
						// now.
						if(didPass3)
							ResetScript();
					}
				}
			}
		}
	}
			
	/// <summary>
	/// Damage grows with the wave's current speed and applies only while the wave moves: speed 18,
	/// constDamage 2 and multiplier 1.5 give a health change of -30.
	/// </summary>
	void SetTarget(Transform target)
	{
		if(isMoving)
		{
			damageEffect.effectHealthValue[skill.indexLevel] = -((skill.waveSpeed + constDamage[skill.indexLevel]) * damageMultiplier[skill.indexLevel]);
			damageEffect.ApplyEffectCurrentAgent(target.gameObject);
		}
	}
	
	void Finished()
	{
		trail.enabled = false;
		skill.exitSkillState = true;
	}
	
	/// <summary>
	/// Called when isUsed is false, it reports a failure to the skill instead of resetting.
	/// </summary>
	void ResetScript()
	{
		if(isUsed)
		{
			didPass1 = false;
			didPass2 = false;
			didPass3 = false;
			trail.enabled = false;
			myTransform.position = disposePosition;
			glowWeapon.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			wave.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			myTransform.position = disposePosition;
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.waveSpeed = originalSpeed;
			skillPosition.transform.localScale = originalScale;
			
			skill.ResetScriptz();
			isUsed = false;
		}
		else
			skill.FailSKill();
	}
}
