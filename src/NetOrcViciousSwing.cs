/*
 * Plays a swing on the hero in four timed passes that Update fires once ActivateSkill has started
 * "skill1" at half speed. Past 0.25 s the hero's trail renderers come on; past 0.5 s the hero
 * returns to idle, the explosion particle fires and positions are set. Past timeToEffect (2 s by
 * default) the trails go off and the object is parked, and past timeToFinish (3 s) exitSkillState
 * is raised and ResetScript runs. The cooldown starts at that reset, not at activation, and
 * StartMe must run first to cache the references used here.
 */
using UnityEngine;
using System.Security.Cryptography;

public class NetOrcViciousSwing : MonoBehaviour {

	private GameObject hero;
	private float timeToSkill = 0f;

	private NetSkill skill;

	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	/// <summary>
	/// didTrail, didFX and didEffect each let their pass fire once per use; SkillPass4 has no flag
	/// and stops repeating because ResetScript clears isUsed.
	/// </summary>
	private bool didEffect;
	
	private TrailRenderer[] trails;
	private GameObject explosion;

	public float timeToFinish = 3.0f;
	public float timeToEffect = 2.0f;
	public float[] cooldown;

	private Vector3 targetPosition;

	private NetAttributesController heroAttributesController;
	private Transform myTransform;
	private Animation heroAnimation;
	private TrailRenderer[] trailRenderer;
	
	private bool didTrail = false;
	private bool didFX = false;
	private bool isUsed = false;
	private bool bStarted = false;
	
	private float timeToTrail = 0.25f;
	private float timeToFX = 0.5f;
	
	private void StartMe()
	{
		if(bStarted) return;
		
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();

		skill = GetComponent<NetSkill>();
		
		hero = skill.hero;
		
		heroAttributesController = hero.GetComponent<NetAttributesController>();
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		explosion = hero.transform.Find("Graphics/ViciousSwing_particle").gameObject;

		// Every TrailRenderer under the hero at setup time; null entries are skipped in each loop
		// over them.
		trails = hero.GetComponentsInChildren <TrailRenderer>();

		myTransform = transform;
		
		bStarted = true;
	}

	public void ActivateSkill(int indexSkill)
	{
		if(isUsed) return;

		if(indexSkill!=skill.indexSkill) return;
		
		if (heroAttributesController.isPlayer) hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

		isUsed = true;
		
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(heroAttributesController.soundEffect, skill.sounds[0], false);

		didTrail = false;
		didFX = false;
		
		// Half speed makes the clip take twice its normal length.
		heroAnimation.gameObject.GetComponent<Animation>()["skill1"].speed = 0.5f;
		heroAnimation.CrossFade("skill1");
		
		didEffect = false;
	}
	
	public void SkillPass1()
	{
		didTrail = true;
		
		if(trails.Length>0)
		{
			for(int t=0;t<trails.Length;t++)
			{
				if(trails[t]!=null)
				{
					trails[t].enabled = true;
				}
			}
		}
	}

	public void SkillPass2()
	{
		didFX = true;
		
		if(skill.sounds[2] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[2], false);

		heroAnimation.CrossFade("idle");

		targetPosition = skillPosition.tmpLocation;
		// The target is flattened to ground height y = 0.
		targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
		
		explosion.GetComponent<Renderer>().enabled = true;
		explosion.SendMessage("Activate");
		
		skillPosition.SetPositions();
		
		Debug.Log("SKILL SOLTADO PELO" + skill.hero.name);
	}

	private void SkillPass3()
	{
		if(skill.sounds[3] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[3], false);

		didEffect = true;
		
		myTransform.position = new Vector3(5000, 0, 0);

		if(trails.Length>0)
		{
			for(int t=0;t<trails.Length;t++)
			{
				if(trails[t]!=null)
				{
					trails[t].enabled = false;
				}
			}
		}
	}

	private void SkillPass4()
	{
		if(skill.sounds[4] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[4], false);

		skill.exitSkillState = true;

		timeToSkill = 0.0f;
		
		ResetScript();
	}

	void Update ()
	{
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;
			
			// The checks are strictly greater and run in sequence, so one long frame can fire
			// several passes in order; if timeToEffect is set below 0.5 s, SkillPass3 can run
			// before SkillPass2.
			if(timeToSkill>timeToTrail && !didTrail)
			{
				SkillPass1();
			}
			
			if(timeToSkill>timeToFX && !didFX)
			{
				SkillPass2();
			}
			
			if(timeToSkill>timeToEffect && !didEffect)
			{
				SkillPass3();
			}
			
			if(timeToSkill>timeToFinish)
			{
				SkillPass4();
			}
		}
	}
	
	private void ResetScript()
	{
		if(isUsed)
		{
            // With indexLevel 1 the wait is cooldown[1].
            heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			
			explosion.GetComponent<Renderer>().enabled = false;
            timeToSkill = 0;
            didEffect = false;
            
            if(trails.Length>0)
            {
                for(int t=0;t<trails.Length;t++)
                {
                    if(trails[t]!=null)
                    {
                        trails[t].enabled = false;
                    }
                }
            }
            
            skill.ResetScriptz();

            isUsed = false;
        }
        
        else
        {		
        	skill.FailSKill();
        }
	}

}
