/*
 * Runs the Push Through skill, a timed shield that makes the hero invincible. At 0.12 s,
 * SkillPass1 shows three effect renderers and the sword sparkle and fades them in. It also
 * schedules a delayed second sound and, after the level's duration, the fade-out. At 1.2 s,
 * Finished releases the hero from the skill state while the shield stays up. FinishedSkill fades
 * the effects out over one second and then calls ResetScript, which ends invincibility and starts
 * the cooldown. With a duration of 3, the reset comes about 4.12 s after activation.
 */
using UnityEngine;

public class RedStormPushThrough : MonoBehaviour 
{
	private GameObject hero;
	private Animation heroAnimation;
	private AttributesController heroAttributesController;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	public float[] cooldown;
	/// <summary>
	/// Seconds, per level, from SkillPass1 until FinishedSkill starts the fade-out.
	/// </summary>
	public float[] duration;
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private int skillIndex;
	private float timeToSkill;
	private float timeToPass1 = 0.12f;
	private float timeToPass2 = 1.2f;
	private bool didPass1;
	private bool didPass2;
	private Renderer[] effects = new Renderer[3];
	private Transform sparkle;
	private bool bStarted;
	private bool isUsed;
	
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
		heroAnimation 		= hero.transform.Find("Graphics").GetComponent<Animation>();
		heroAttributesController = hero.GetComponent<AttributesController>();
		effects[0] 			= hero.transform.Find("Graphics/push/escudos").GetComponent<Renderer>();
		effects[1] 			= hero.transform.Find("Graphics/push/escudos/arco").GetComponent<Renderer>();
		effects[2] 			= hero.transform.Find("Graphics/push/push_chao").GetComponent<Renderer>();
		sparkle				= hero.transform.Find("Graphics/root/spine1/spine2/torax/r_cravicle/r_forarm/r_arm/r_hand/joint22/push_brilho_arma");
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
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		heroAttributesController.isInvincible = true;
		// Plays the push animation at double speed.
		heroAnimation.gameObject.GetComponent<Animation>()["push"].speed = 2f;
		heroAnimation.CrossFade("push");
	}
	
	void Update()
	{
		if(!isUsed)
			return;
		
		timeToSkill += Time.deltaTime;
		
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
	
	void SkillPass1()
	{
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);

		effects[0].enabled = true;
		effects[1].enabled = true;
		effects[2].enabled = true;
		
		sparkle.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		// Fade in: alpha goes from 0 to 0.5 over 1 s after a 0.5 s delay, matching the delayed
		// PlaySound.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0 ,"to",0.5f, "delay",0.5f, "time",1, "onupdate", "UpdateAlpha", "easetype",iTween.EaseType.linear)); 
		Invoke("PlaySound", 0.5f);
		Invoke("FinishedSkill", duration[skill.indexLevel]);
	}
	
	void PlaySound()
	{
		// Invoked calls can arrive after a reset, so each one checks isUsed first.
		if(!isUsed)
			return;
		
		if(skill.sounds[1] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[1], true);
	}
	
	void UpdateAlpha(float newAlpha)
	{
		Color c = new Color(.5f,.5f,.5f,newAlpha);
		effects[0].material.SetColor("_TintColor", c);
		effects[1].material.SetColor("_TintColor", c);
		effects[2].material.SetColor("_TintColor", c);
	}
	
	void FinishedSkill()
	{
		if(!isUsed)
			return;
		
		if(skill.sounds[1] != null)
			AudioManager.instance.FadeOutSource(skillPosition.GetComponent<AudioSource>());
		
		// Alpha goes from 0.5 to 0 over 1 s. The tween sits on effects[0]'s object, while the
		// update and complete callbacks go back to this component, and completion calls
		// ResetScript.
		iTween.ValueTo(effects[0].gameObject, iTween.Hash("from", 0.5f ,"to",0, "time",1, "onupdate", "UpdateAlpha", "onupdatetarget", gameObject, "easetype",iTween.EaseType.linear, "oncomplete","ResetScript","oncompletetarget",gameObject)); 
	}
	
	void Finished()
	{
		skill.exitSkillState = true;
	}
	
	void ResetScript()
	{
		if(isUsed)
		{
			didPass1 = false;
			didPass2 = false;
			
			if(skill.sounds[1] != null)
				AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), true);
			
			sparkle.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			heroAttributesController.isInvincible = false;
			// Alpha is forced to 0 so the next use starts from transparent before the fade-in.
			Color c = new Color(.5f,.5f,.5f,0);
			effects[0].material.SetColor("_TintColor", c);
			effects[1].material.SetColor("_TintColor", c);
			effects[2].material.SetColor("_TintColor", c);
			effects[0].enabled = false;
			effects[1].enabled = false;
			effects[2].enabled = false;
			
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
		}
		else
			skill.FailSKill();
	}
}
