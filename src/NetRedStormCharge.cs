/*
 * Runs a charge: the hero is flagged invincible, its collider is switched off, and it travels with
 * the skill wave toward the chosen spot, then lands, strikes and resets. ActivateSkill calls
 * SkillPass1Server at once. Update then calls Charged when the wave stops; in the other path,
 * SetChargePosition tweens the Graphics child to a given point and iTween calls Charged. Charged
 * restarts the clock, so the strike at 0.4 s and the end at 1.2 s are timed from landing. Damage
 * effects are applied only when uLink reports this instance as the server, while visuals run on
 * every instance.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class NetRedStormCharge : MonoBehaviour
{
    GameObject hero;
    Animation heroAnimation;
	Transform heroTransform;
    NetAttributesController heroAttributesController;
    NetSkill skill;
    NetSkillPosition skillPosition;
    NetSkillTargets skillTargets;
    public float[] cooldown;
	
	public float distance;
					
	int skillIndex = -1;
    
    const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
    
    float timeToSkill;
    
    float timeToPass2 = 0.4f;
	float timeToPass3 = 1.2f;
    
    bool didPass2;
	bool didPass3;
	
	bool isUsed;
	
	Collider heroColider;
	Renderer glowWeapon;
	Animation glowAnimation;
	
	Transform explosion;
	
	Vector3 target;
	
	bool isChasing;
	
	bool didCharge;
	
	public NetSkillEffect[] skillEffects;
	
	Material standardMaterial;
	
	/// <summary>
	/// StartMe fills this with the hero's horizontal and vertical charge effects, replacing any
	/// values set in the Inspector.
	/// </summary>
	public Transform[] chargeEffect = new Transform[2];
	
	bool bStarted;
	Vector3 disposePosition;
	
	void StartMe()
	{
		if(bStarted)
			return;
		
		bStarted = true;
		
		disposePosition = new Vector3(0,-5000,0);
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		AudioSource audio = GetComponent<AudioSource>();
		audio.dopplerLevel = 1;
	    audio.minDistance = 3;
	    audio.maxDistance = 22;

		skill = GetComponent<NetSkill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<NetAttributesController>();
		
		glowWeapon = hero.transform.Find("Graphics/root/spine1/spine2/torax/r_cravicle/r_forarm/r_arm/r_hand/joint22/ultimate_glow_arma").GetComponent<Renderer>();
		glowAnimation = glowWeapon.GetComponent<Animation>();
		heroColider = hero.GetComponent<Collider>(); 
		
		explosion = hero.transform.Find("Graphics/charge/explosion");
		
		isChasing = false;

		chargeEffect[0] = hero.transform.Find("Graphics/charge/fx_horizontal");
		chargeEffect[1] = hero.transform.Find("Graphics/charge/fx_vertical");
		
		target = Vector3.zero;
		
		heroAnimation["chargeHit"].speed = 2f;
	
	}
	
	public void SetTarget(Transform targ)
	{
		// Only the server instance applies the strike effect to each target.
		if(uLink.Network.isServer)
			skillEffects[1].ApplyEffectCurrentAgent(targ.gameObject);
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
	    
	    didPass2 = false;
	    didPass3 = false;
		didCharge = false;

        skillIndex = indexSkill;

        skillTargets.SetCanUseSkill(true);
        skillPosition.SetPositions();

		// ClampForever holds the last frame of the charge pose until Charged starts the landing
		// animation.
		heroAnimation.wrapMode = WrapMode.ClampForever;
		heroAnimation.CrossFade("charge");
		
		heroAttributesController.isInvincible = true;
		
		if(skill.sounds[0] != null) 
        {   		
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);
        }

		SkillPass1Server();
    }
    
	void SkillPass1Server()
	{		
		// Vector3.zero marks that no charge target is set yet. ResetScript puts it back, so this
		// block runs once per cast.
		if(target == Vector3.zero)
		{
			skillPosition.StartWave();
			
			heroColider.enabled = false;
			
			target = skillPosition.tmpLocation;
			
			glowWeapon.enabled = true;
			glowAnimation.Play();
			
			// Fades the charge effects' tint alpha from 0 to 0.5 over 0.5 s through UpdateAlpha.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.5f, "time", 0.5f, "onupdate", "UpdateAlpha", "easetype", iTween.EaseType.linear));
			
			chargeEffect[0].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
			chargeEffect[1].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
			
			isChasing = true;
			
			heroTransform.LookAt(target);
			if(uLink.Network.isServer)
				skillEffects[0].ApplyEffectCurrentAgent(skillPosition.myOpponent);
		}
	}
	
	public void SetChargePosition(Vector3 hit)
	{
		// Unlike the wave path, this moves only the Graphics child and leaves isChasing and target
		// untouched.
		heroColider.enabled = false;
		
		glowWeapon.enabled = true;
		glowAnimation.Play();
			
		
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.5f, "time", 0.5f, "onupdate", "UpdateAlpha", "easetype", iTween.EaseType.linear));
		iTween.MoveTo(hero.transform.Find("Graphics").gameObject, iTween.Hash("position", hit, "time", 0.35f, "oncomplete", "Charged", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
		
		chargeEffect[0].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		chargeEffect[1].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		heroTransform.LookAt(hit);
	}
	
	public void Charged()
	{
		// The hero root jumps to where the Graphics child ended, and the child returns to local
		// zero. When Graphics was not offset, the hero stays put.
		hero.transform.position = hero.transform.Find("Graphics").position;
		hero.transform.Find("Graphics").localPosition = Vector3.zero;
		
		
		
		isChasing = false;
		
		heroAnimation.wrapMode = WrapMode.ClampForever;
		heroAnimation.CrossFade("chargeHit");
		
		chargeEffect[0].SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		chargeEffect[1].SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		// Restarting the clock makes the later stages count from landing.
		timeToSkill = 0;
		didCharge = true;


        // The collider switched off for the charge comes back on after landing.
        heroColider.enabled = true;
	}
	
	void SkillPass2()
	{
		if(skill.sounds[1] != null) 
        {   		
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1], false);
        }
		
		explosion.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		if(uLink.Network.isServer)
			skillEffects[1].ApplyEffectCurrentAgent(skillPosition.myOpponent);
		glowWeapon.enabled = false;
		glowAnimation.Stop();
	}
	
	void UpdateAlpha(float newAlpha)
	{
		Color color = new Color(0.5f, 0.5f, 0.5f, newAlpha);
		chargeEffect[0].GetComponent<Renderer>().material.SetColor("_TintColor", color);
		chargeEffect[1].GetComponent<Renderer>().material.SetColor("_TintColor", color);
	}
    
    void Update() 
	{
		if(!isUsed)
			return;
			
		timeToSkill += Time.deltaTime;
		// The hero rides the wave to its target; it lands once the wave stops.
		if(isChasing && !didCharge)
		{
			if(skillPosition.isWaveMoving)
			{
				heroTransform.rotation = skillPosition.myParent.rotation;
				heroTransform.position = skillPosition.myParent.position;
			}
			else
			{
				Charged();
			}
		}
		// Both stages wait for didCharge, so a long ride only delays them.
		if (didCharge && timeToSkill >= timeToPass2 && !didPass2) 
		{				
			SkillPass2();
			didPass2 = true;
		}

		if (didCharge && timeToSkill >= timeToPass3 && !didPass3) 
		{
			Finished();
			didPass3 = true;
		}

		
		// Because landing restarts the clock and the 1.2 s stage ends the cast first, this only
		// caps a cast that has not landed within 2 s of activation.
		if(timeToSkill > 2)
		{
			Finished();
		}
	}
	
	void Finished()
	{
		// The skill state ends and the reset happens together; once isUsed is cleared, Update
		// stops.
		skill.exitSkillState = true;	
		ResetScript();
	}
	
	void ResetScript()
	{   
		if(isUsed)
		{   
			didPass2 = false;
			didPass3 = false;
			didCharge = false;

			glowWeapon.enabled = false;

			heroAttributesController.isInvincible = false;

			transform.position = disposePosition;

			// Clearing target lets SkillPass1Server run on the next cast.
			target = Vector3.zero;
			
			explosion.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			
            heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
            skill.ResetScriptz();
            isUsed = false;
        }
		else
		{
			// With no cast running, the skill is reported failed.
			skill.FailSKill();
		}
        
	}
}
