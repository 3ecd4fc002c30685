/*
 * Runs a timed shield. ActivateSkill flags the hero invincible, plays the push animation and
 * starts the cooldown, and Update fires the shield at 0.12 s and ends the skill state at 1.2 s.
 * The shield outlives that stage: three renderers fade in and a second sound starts 0.5 s later.
 * After duration[level] seconds, FinishedSkill fades them out over 1 s before iTween calls
 * ResetScript. All tints go through UpdateAlpha, so tweens on different objects write the same
 * materials.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class NetRedStormPushThrough : MonoBehaviour
{
    GameObject hero;
    Animation heroAnimation;
    NetAttributesController heroAttributesController;
    NetSkill skill;
    NetSkillPosition skillPosition;
    NetSkillTargets skillTargets;
    
    public float[] cooldown;
	/// <summary>
	/// Seconds the shield stays up per level, counted from the first stage.
	/// </summary>
	public float[] duration;
	
	int skillIndex;
    
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
    
    float timeToSkill;
	float timeToPass1 = 0.12f;
    float timeToPass2 = 1.2f;
    bool didPass1;
	bool didPass2;
	
	bool isUsed;
	
	Renderer[] effects = new Renderer[3];
	
	Transform sparkle;
	
	bool bStarted;
    
    void StartMe()
	{
		if(bStarted)
			return;
		
		bStarted = true;
		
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
		
		effects[0] = hero.transform.Find("Graphics/push/escudos").GetComponent<Renderer>();
		effects[1] = hero.transform.Find("Graphics/push/escudos/arco").GetComponent<Renderer>();
		effects[2] = hero.transform.Find("Graphics/push/push_chao").GetComponent<Renderer>();
		
		sparkle = hero.transform.Find("Graphics/root/spine1/spine2/torax/r_cravicle/r_forarm/r_arm/r_hand/joint22/push_brilho_arma");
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

        skillIndex = indexSkill;

        skillTargets.SetCanUseSkill(true);
        skillPosition.SetPositions();
		
		heroAttributesController.isInvincible = true;
		
		heroAnimation["push"].speed = 2f;
		heroAnimation.CrossFade("push");
		
		// The cooldown is set here at activation and again in ResetScript.
		skill.heroAttributes.SetCooldown(skillIndex,cooldown[skill.indexLevel]);
    }
    
    void Update () 
	{
		if(!isUsed)
			return;
		
		timeToSkill += Time.deltaTime;
	    
	    // Example: the shield appears at 0.12 s and the fade-in runs from 0.62 to 1.62 s. With a
	    // duration of 3, the fade-out starts at 3.12 s and the reset comes at 4.12 s.
	    if (timeToSkill >= timeToPass1 && !didPass1) 
	    {
			SkillPass1();
			didPass1 = true;
	    }
	    
	    if (timeToSkill >= timeToPass2 && !didPass2) 
	    {
			Finished();
			didPass2 = true;
	    }
	}
	
	void SkillPass1()
	{
		if(skill.sounds[0] != null) 
		{   
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false); 
		}
		
		effects[0].enabled = true;
		effects[1].enabled = true;
		effects[2].enabled = true;
		
		sparkle.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.5f,"delay", 0.5f, "time", 1, "onupdate", "UpdateAlpha", "easetype", iTween.EaseType.linear));
		
		Invoke("PlaySound", 0.5f);
		// A duration under 1.5 s starts the fade-out while the fade-in is still writing the same
		// tint.
		Invoke("FinishedSkill", duration[skill.indexLevel]);
	}
	
	void PlaySound()
	{
		// ResetScript does not cancel these Invoke timers, so a late call returns when the cast
		// has already ended.
		if(!isUsed)
			return;
		if(skill.sounds[1] != null) 
		{   
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[1], true);
		}
	}
	
	void UpdateAlpha(float newAlpha)
	{
		Color color = new Color(0.5f, 0.5f, 0.5f, newAlpha);
		effects[0].material.SetColor("_TintColor", color);
		effects[1].material.SetColor("_TintColor", color);
		effects[2].material.SetColor("_TintColor", color);
	}
	
	void FinishedSkill()
	{
		if(!isUsed)
			return;
		
		if(skill.sounds[1] != null) 
		{   
			// The audio is faded only when the second sound is configured, matching PlaySound,
			// which plays it only then.
			AudioManager.instance.FadeOutSource(skillPosition.GetComponent<AudioSource>());
		}
		
		// The tween runs on effects[0] but updates and completes on this object, so UpdateAlpha
		// and ResetScript are called here.
		iTween.ValueTo(effects[0].gameObject, iTween.Hash("from", 0.5f, "to", 0, "time", 1, "onupdate", "UpdateAlpha", "onupdatetarget", gameObject, "easetype", iTween.EaseType.linear, "oncomplete", "ResetScript", "oncompletetarget", gameObject));	
	}
    
    void Finished()
    {
        // Ends only the skill state; the shield keeps running until ResetScript.
        skill.exitSkillState = true;
    }
    
    void ResetScript()
	{   
		// Reached from the fade-out's completion, the reset clears sound, sparkle, invincibility
		// and tint together.
		if(isUsed)
		{   
			didPass1 = false;
			didPass2 = false;

			if(skill.sounds[1] != null) 
			{   
				AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), true);
			}

			sparkle.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			heroAttributesController.isInvincible = false;
			
			Color color = new Color(0.5f, 0.5f, 0.5f, 0);
			effects[0].material.SetColor("_TintColor", color);
			effects[1].material.SetColor("_TintColor", color);
			effects[2].material.SetColor("_TintColor", color);
			
			effects[0].enabled = false;
			effects[1].enabled = false;
			effects[2].enabled = false;
			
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
