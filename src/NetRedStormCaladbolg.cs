/*
 * Runs a sword swing that sends out a slowing, widening wave. Update times three stages from
 * activation. While the wave moves, Update also cuts its speed every updateTick, fades its tint
 * and stretches the skill position's x and z scale. SetTarget turns the current wave speed into
 * damage, so early hits land harder. The cast ends in ResetScript, reached from whichever finishes
 * later: the third stage, or the wave slowing to minSpeed. ResetScript then restores the speed and
 * scale saved in Start.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class NetRedStormCaladbolg : MonoBehaviour
{
    GameObject hero;
    Animation heroAnimation;
    NetAttributesController heroAttributesController;
    NetSkill skill;
    NetSkillPosition skillPosition;
    NetSkillTargets skillTargets;
    public float[] cooldown;
					
	int skillIndex;
    
    Transform myTransform;
	Vector3 disposePosition;
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
    
    float timeToSkill;
	float timeToPass1 = 0.45f;
    float timeToPass2 = 0.7f;
	float timeToPass3 = 1.07f;
    
    bool didPass1;
	bool didPass2;
	bool didPass3;	
	
	bool isUsed;
		
	Vector3 originalScale;
	
	float originalSpeed;
	
	bool isMoving;
    
    float updateTimer;
	public float updateTick = 0.1f;
	
	/// <summary>
	/// These are per-level tuning values, all indexed by skill.indexLevel. speedFactor must be
	/// below 1, or the wave never reaches minSpeed and the cast never resets.
	/// </summary>
	public float[] scaleFactor;
	public float[] speedFactor;
	public float[] minSpeed;
	public float[] damageMultiplier;
	public float[] constDamage;
	
	TrailRenderer trail;
	GameObject glowWeapon;
	
	public NetSkillEffect damageEffect;
	public Transform wave;
    
	bool bStarted;
	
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
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		AudioSource audio = skillPosition.GetComponent<AudioSource>();
		audio.dopplerLevel = 1;
	    audio.minDistance = 3;
	    audio.maxDistance = 22;

		skill = GetComponent<NetSkill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroAttributesController = hero.GetComponent<NetAttributesController>();
		myTransform = transform;
		
		isMoving = false;
		
		trail = hero.transform.Find("Graphics/root/spine1/spine2/torax/r_cravicle/r_forarm/r_arm/r_hand/joint22/trail_caladbolg").GetComponent<TrailRenderer>();
		glowWeapon = hero.transform.Find("Graphics/root/spine1/spine2/torax/r_cravicle/r_forarm/r_arm/r_hand/joint22/caladbolg_fire").gameObject;
	}
    
    public void ActivateSkill(int indexSkill)
	{   
		if(isUsed)
			return;
		
		if(indexSkill != skill.indexSkill)
			return;
		
		if (hero.GetComponent<NetAttributesController>().isPlayer) {
			hero.GetComponent<NetSkillController> ().skillState [indexSkill] = NetSkillController.state.Using;
		}

		isUsed = true;

        timeToSkill = 0;
	    
	    didPass1 = false;
	    didPass2 = false;
	    didPass3 = false;

        skillIndex = indexSkill;

        skillTargets.SetCanUseSkill(true);
        skillPosition.SetPositions();

		heroAnimation.CrossFade("caladbolg");	
		// Held high during the cast and zeroed once the wave slows to minSpeed.
		skill.waveDuration = 1000;
		updateTimer = 0;
		
		glowWeapon.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
    }
    
	void SkillPass1()
	{
		if(skill.sounds[0] != null) 
		{   
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false); 
		}
		
		trail.enabled = true;
	}
	
	void SkillPass2()
	{
		skillPosition.StartWave();
		
		isMoving = true;

		wave.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		skill.ApplyEffectCurrent();
	}
	
	void UpdateAlpha(float newAlpha)
	{
		Color color = new Color(0.5f, 0.5f, 0.5f, newAlpha);
		wave.GetComponent<Renderer>().material.SetColor("_TintColor", color);
	}
    
    void Update() 
	{
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;
		    
		    // Stages run at 0.45, 0.7 and 1.07 s: trail and sound, then wave launch with the skill
		    // effect, then trail off and skill state ended.
		    if (timeToSkill >= timeToPass1 && !didPass1) 
		    {
				SkillPass1();
				didPass1 = true;
		    }

			if (timeToSkill >= timeToPass2 && !didPass2) 
		    {
				SkillPass2();
				didPass2 = true;
		    }
		    
		    if (timeToSkill >= timeToPass3 && !didPass3) 
		    {
				Finished();
				didPass3 = true;
				// If the wave already stopped, nothing else would reset the cast, so it resets
				// here.
				if(!isMoving)
                	ResetScript();
		    }
			
			if(isMoving)
			{
				updateTimer += Time.deltaTime;
				// Example with start speed 10, minSpeed 2 and speedFactor 0.8: the first tick
				// gives speed 8 and alpha (8-2)/(10-2)*0.5 = 0.375. After 8 ticks, about 0.8 s,
				// speed is 1.68 and the wave stops.
				if(updateTimer >= updateTick)
				{
					updateTimer = 0;
					skill.waveSpeed *= speedFactor[skill.indexLevel]; 
					
					// Alpha runs from 0.5 at the start speed to 0 at minSpeed. minSpeed must
					// differ from the start speed, or this divides by zero.
					UpdateAlpha((skill.waveSpeed - minSpeed[skill.indexLevel]) / (originalSpeed - minSpeed[skill.indexLevel]) * 0.5f);
					
					skillPosition.transform.localScale = new Vector3(skillPosition.transform.localScale.x * scaleFactor[skill.indexLevel], skillPosition.transform.localScale.y, skillPosition.transform.localScale.z * scaleFactor[skill.indexLevel]);
					
					if(skill.waveSpeed <= minSpeed[skill.indexLevel])
					{
						skill.waveDuration = 0;
						isMoving = false;
						
						// Resets only if the third stage has passed; otherwise the third stage
						// does it.
						if(didPass3)
							ResetScript();
					}
				}
			}
		}	
	}
	
	void SetTarget(Transform target)
	{
		// Targets reached after the wave stops take no damage.
		if(isMoving)
		{				
			// Damage is written into the shared effect before it is applied. Speed 8, constDamage
			// 2 and multiplier 1.5 give a health change of -15.
			damageEffect.effectHealthValue[skill.indexLevel] = -((skill.waveSpeed + constDamage[skill.indexLevel]) * damageMultiplier[skill.indexLevel]);
			damageEffect.ApplyEffectCurrentAgent(target.gameObject);
		}
	}
    
    void Finished()
    {
        trail.enabled = false;
        skill.exitSkillState = true;
    }
    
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
			
			// Restoring the values saved in Start makes each cast begin at the same speed and
			// size.
			skill.waveSpeed = originalSpeed;
			skillPosition.transform.localScale = originalScale;	
			
            skill.ResetScriptz();
            isUsed = false;
        }
		else
		{
			// Called with no cast running, the skill is reported failed.
			skill.FailSKill();
		}
        
	}
}
