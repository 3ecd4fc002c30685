/*
 * Runs a timed hero skill that ActivateSkill starts and Update then steps through by elapsed
 * seconds. Past 0.5 s SkillPass1 runs once, every effectFrequency seconds SkillPass2 repositions
 * and re-fires the FX, and once timeToFinish for the current level is passed SkillPass3 parks the
 * object and ResetScript clears the state. StartMe caches the hero, its attributes, its animation
 * and the child position and target components, and has to run before ActivateSkill, which uses
 * them without checks.
 */
using UnityEngine;
using System.Security.Cryptography;

public class NetOrcRegeneration : MonoBehaviour {
	private const string RAGE = "rage";
	private const string ACTIVATE = "Activate";
	
	private GameObject hero;
	private NetAttributesController heroAttributes;
	private Animation animator;
	private float timeToSkill;
	
	/// <summary>
	/// True from activation until ResetScript; it gates Update and turns away a second
	/// ActivateSkill while the skill is running.
	/// </summary>
	private bool isUsed = false;
	
	private NetSkill skill;
	private bool bStarted = false;
	
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	
	/// <summary>
	/// Set once SkillPass1 has fired in the current use, so that pass fires only once per use.
	/// </summary>
	private bool isFinished = false;

	public GameObject FX;

	public float[] timeToFinish;
	public float timeToEffect = 0.0f;
	public float effectFrequency; // frequencia com a q efeitos são repetidos apos ativar a skill
	/// <summary>
	/// Zeroed only when it fires, so time left over from one use carries into the next.
	/// </summary>
	private float effectFrequencyTimer = 0.0f;

	public float[] cooldown;
		
	private void StartMe()
	{
		if(bStarted) return;

		if(FX!=null)
		{
			Vector3 FXSpawnPoint = new Vector3(transform.position.x, transform.position.y + 0.6f, transform.position.z);
			// The prefab reference is replaced by the spawned instance, 0.6 units above this
			// object.
			FX = (GameObject)GameObject.Instantiate(FX, FXSpawnPoint, transform.rotation);
		}

		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		
		FX.transform.parent = skillPosition.transform;
		
		skill = GetComponent<NetSkill>();
		
		hero = skill.hero;
		
		heroAttributes = hero.GetComponent<NetAttributesController>();
		animator = hero.transform.Find("Graphics").GetComponent<Animation>();

		bStarted = true;
	}
	
	public void ActivateSkill (int indexSkill)
	{
		if(indexSkill!=skill.indexSkill) return;
		
		if(isUsed) return;
		
		// Only the player's hero marks this skill as Using in its NetSkillController.
		if (heroAttributes.isPlayer) hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		
		isUsed = true;
			
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(heroAttributes.soundEffect, skill.sounds[0], false);
		
		animator.CrossFade(RAGE);
	
		skillPosition.SetPositions();
		// The cooldown starts at activation; with indexLevel 2 it is cooldown[2].
		heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
	
	}
	
	public void SkillPass1()
	{
		if(skill.sounds[1] != null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[1], false);
		
		skill.exitSkillState = true;
	}
	
	public void SkillPass2()
	{
		if(skill.sounds[2] != null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[2], false);

		skillPosition.SetPositions();

		FX.GetComponent<Renderer>().enabled = true;
		FX.SendMessage(ACTIVATE);
	}
	
	private void SkillPass3()
	{
		if(skill.sounds[3] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[3], false);

		timeToSkill = 0.0f;
		transform.position = new Vector3(5000, 0, 0);
		ResetScript();
	}
	
	/// <summary>
	/// With effectFrequency 1 and timeToFinish 3, SkillPass1 runs at 0.5 s, SkillPass2 at about 1,
	/// 2 and 3 s, and SkillPass3 on the first frame past 3 s; an effectFrequency of 0 fires
	/// SkillPass2 every frame.
	/// </summary>
	void Update ()
	{
		if(isUsed)
		{			
			timeToSkill += Time.deltaTime;

			effectFrequencyTimer += Time.deltaTime;

			if(timeToSkill >= 0.5f && !isFinished)
			{
				SkillPass1();
				isFinished = true;
			}

			if(effectFrequencyTimer >= effectFrequency)
			{
				effectFrequencyTimer = 0.0f;

				SkillPass2();
			}

			if(timeToSkill > timeToFinish[skill.indexLevel])
			{
				SkillPass3();
			}
		}
	}
	
	/// <summary>
	/// Both branches turn off position updates and park the object at x = 5000; only a running use
	/// is cleared and ends with skill.ResetScriptz, otherwise FailSKill is called.
	/// </summary>
	private void ResetScript()
	{
		if(isUsed)
		{
			skillPosition.updatePosition = false;
			
			transform.position = new Vector3(5000, 0, 0);
			
			timeToSkill = 0.0f;
			isFinished = false;
			
			skill.ResetScriptz();
			
			isUsed = false;
		}
		
		else
		{
			skillPosition.updatePosition = false;

            transform.position = new Vector3(5000, 0, 0);

			skill.FailSKill();
		}
	}

}
