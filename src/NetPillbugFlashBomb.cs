/*
 * Plays a timed flash-bomb throw. ActivateSkill arms a cast, and Update advances a clock and fires
 * each stage once. iTween then carries the bomb in an arc to the chosen spot and calls Explode,
 * and an Invoke one second later runs ResetScript. StartMe must cache the hero, skill and helper
 * components before any cast, because every later method uses them. isUsed blocks a second
 * activation until ResetScript clears it and starts the cooldown.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class NetPillbugFlashBomb : MonoBehaviour {
	GameObject hero;
	Animation heroAnimation;
	Transform heroTransform;
	NetAttributesController heroAttributesController;
	NetSkill skill;
	NetSkillPosition skillPosition;
	NetSkillTargets skillTargets;
	public float[] cooldown;
					
	int skillIndex = -1;
	
	Transform myTransform;
	Vector3 disposePosition;
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
	
	Renderer holdingBomb;
	Transform flashBomb;
	Animation explosion;
	    
	float height = 1.4f;
	float time = 0.6f;
	
	Vector3 targetPosition;
	float timeToSkill;
	bool bStarted;
	
	/// <summary>
	/// Seconds after activation: the bomb is shown in the hand at 0.25 s, thrown at 0.5 s, and the
	/// skill state ends at 1.25 s. The 0.6 s flight lands at about 1.1 s.
	/// </summary>
	float timeToPass1 = 0.25f;
	float timeToPass2 = 0.5f;
	float timeToFinish = 1.25f;
	
	bool didPass1;
	bool didPass2;
	bool didFinish;
	bool isUsed;	
	
	
	public void Update()
	{		
		// Strict comparisons plus one-shot flags fire each stage once per cast, while Update keeps
		// ticking until ResetScript clears isUsed.
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;
		    
		    if (timeToSkill > timeToPass1 && !didPass1) 
		    {
				SkillPass1();
		    }
		    if (timeToSkill > timeToPass2 && !didPass2) 
		    {
				SkillPass2();
		    }
		    if (timeToSkill > timeToFinish && !didFinish) 
		    {			
				Finished();
		    }
		}	
	}
	
	void StartMe()
	{
		if(bStarted)
			return;
		
		bStarted = true;
		
		// ResetScript parks the skill object here, far below the scene.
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
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<NetAttributesController>();
		myTransform = transform;
		
		holdingBomb = heroTransform.Find("Graphics/PillbugPelvis/PillbugSpine1/PillbugSpine2/PillbugSpine3/PillbugRibcage/PillbugRCollarbone/PillbugRUpperarm/PillbugRForearm/PillbugRPalm/Flash_bomb").GetComponent<Renderer>();
		flashBomb = myTransform.Find("FlashBomb_pivot");
		explosion = myTransform.Find("TargetsPosition/explosion_pivot/FlashBomb_explosion").GetComponent<Animation>();
		
		flashBomb.gameObject.SetActive(false);
		
	}
	
	public void ActivateSkill(int indexSkill)
	{
		if(isUsed)
			return;
		// Requests for another skill slot are ignored.
		if(indexSkill != skill.indexSkill)
			return;
		
		if (hero.GetComponent<NetAttributesController>().isPlayer)
		{
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		}
		
		isUsed = true;
		didPass1 = false;
		didPass2 = false;
		didFinish = false;
		
		timeToSkill = 0;
		skillIndex = indexSkill;

		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		
		heroAnimation["flashbomb"].speed = 1.8f;
		heroAnimation.CrossFade("flashbomb");
	}
	
	void SkillPass1()
	{
		didPass1 = true;
		holdingBomb.enabled = true;
		
		// The target is copied at 0.25 s, so the throw aims at the spot SetPositions chose.
		targetPosition = skillPosition.tmpLocation;
	}
	
	void SkillPass2()
	{
		didPass2 = true;
		
		if(skill.sounds[0] != null) 
		{   
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);
		}
		
		holdingBomb.enabled = false;
		flashBomb.rotation = heroTransform.rotation;
		flashBomb.gameObject.SetActive(true);
	
		// Two vertical tweens form the arc: up 1.4 in 0.3 s easing out, then down 1.4 easing in,
		// starting 0.03 s before the rise ends.
		iTween.MoveBy(flashBomb.gameObject, iTween.Hash("y", height, "time", time/2f, "easeType", iTween.EaseType.easeOutCubic));
		iTween.MoveBy(flashBomb.gameObject, iTween.Hash("y", -height, "time", time/2f, "delay", time/2f - 0.03f, "easeType", iTween.EaseType.easeInCubic));	
		// ValueTo moves nothing itself; it feeds points from hand to target into UpdatePosition
		// and calls Explode when the flight ends.
		iTween.ValueTo(flashBomb.gameObject, iTween.Hash("from", holdingBomb.transform.position, "to", targetPosition, "time", time, 
			"onupdate", "UpdatePosition", "onupdatetarget", gameObject, "oncomplete", "Explode", "oncompletetarget", gameObject, "easeType", iTween.EaseType.linear));
	
	
	}
	
	void UpdatePosition(Vector3 newPosition)
	{
		// Only x and z come from the tweened value, and y stays with the MoveBy tweens, so at 0.3
		// s the bomb is halfway across and 1.4 up.
		flashBomb.position = new Vector3(newPosition.x, flashBomb.position.y, newPosition.z);
	}
	
	void Explode()
	{
		if(skill.sounds[1] != null) 
		{   
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1], false);
		}
		
		flashBomb.gameObject.SetActive(false);
		explosion.Play();
		explosion.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		skill.ApplyEffectCurrent();				
		
		// The one-second delay lets the explosion play before ResetScript stops it and starts the
		// cooldown.
		Invoke("ResetScript", 1);	
	}
	
	void Finished()
	{
		didFinish = true;		
		skill.exitSkillState = true;
	}
	
	void ResetScript()
	{
		// With no cast running there is nothing to close, so the skill is reported failed.
		if(isUsed)
		{
			explosion.Stop();
			explosion.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			myTransform.position = disposePosition;
			holdingBomb.enabled = false;
			
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);			
			skill.ResetScriptz();
			isUsed = false;
		}
		else
		{
			skill.FailSKill();
		}
	}
}
