/*
 * Plays a timed sword sweep for a hero. ActivateSkill starts the sweep animation, the first sound
 * and the sword-mesh effect. Update then advances a timer that runs SkillPass1 after 0.25 seconds,
 * turning on every trail renderer under the hero, and SkillPass2 after 1.25 seconds, which plays
 * the closing sound and calls ResetScript. ResetScript turns the trails and effect off, sets the
 * cooldown and clears the timer and flags.
 */
using UnityEngine;

public class NetPaladinSweep : MonoBehaviour {
	private GameObject hero;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;


	public TrailRenderer[] trails;

	private Renderer FX;

	
	public float[] cooldown;
	private Vector3 targetPosition;


	private NetAttributesController heroAttributesController;
	private Transform myTransform;
	private Animation heroAnimation;


	private TrailRenderer[] trailRenderer;

	const string ACTIVATE = "Activate";

	private bool bStarted = false;
	private bool isUsed;

	private float timeToSkill;
	private float timeToPass1 = 0.25f;
	private float timeToPass2 = 1.25f;

	private bool didPass1, didPass2;

	private void StartMe()
	{
		if (bStarted) 
			return;

		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		skill = GetComponent<NetSkill>();
		hero = skill.hero;
		heroAttributesController = hero.GetComponent<NetAttributesController>();
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		// Replaces whatever was assigned to the public trails array with every TrailRenderer found
		// under the hero.
		trails = hero.GetComponentsInChildren<TrailRenderer>();
		myTransform = this.transform;
		FX = hero.transform.Find("Graphics/root/spine/chest/r_cravicle/r_forarm/r_arm/r_hand/sword/sword0/sword_mesh").GetComponent<Renderer>();
		bStarted = true;
	}


	
	/// <summary>
	/// The timer and pass flags are not cleared here; they start at zero from the field defaults,
	/// and ResetScript sets them back after each use.
	/// </summary>
	public void ActivateSkill(int indexSkill)
	{
		if (isUsed)
			return;
		if (indexSkill != skill.indexSkill)
			return;

		if (heroAttributesController.isPlayer)
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		
		isUsed = true;


		if (skill.sounds[0] != null)
		{
			
			AudioManager.instance.Play(	skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
		}
		heroAnimation.CrossFade("sweep");

		FX.enabled = true;
		FX.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
		
	}
		
	public void SkillPass1()
	{
		didPass1 = true;

		if (trails.Length > 0)
		{
			for (int i = 0; i < trails.Length; i++)
			{
				// Null entries are skipped, so trail renderers that no longer exist are passed
				// over.
				if (trails[i] != null)
				{
					trails[i].enabled = true;
				}
			}
		}
		targetPosition = skillPosition.tmpLocation;
		// Keeps the x and z of skillPosition.tmpLocation and sets y to 0, so (3, 1.2, -4) becomes
		// (3, 0, -4).
		targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
		Invoke("PlaySound", 0.1f);
		
	}

	void PlaySound() 
	{
		// Skips the delayed sound if the sweep was reset during the 0.1-second wait.
		if (!isUsed) 
			return;
		if (skill.sounds[1] != null)
		{
			
			AudioManager.instance.Play(	skillTargets.GetComponent<AudioSource>(), skill.sounds[1], false);
		}
	}	
	private void SkillPass2()
	{
		if (skill.sounds[2] != null)
		{
			
			AudioManager.instance.Play(	skillTargets.GetComponent<AudioSource>(), skill.sounds[2], false);
		}
		didPass2 = true;

		skill.exitSkillState = true;
		ResetScript();

	}
	
	
	void Update()
	{
		if (isUsed)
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
		}
	}
	

	private void ResetScript()
	{
		if (isUsed)
		{
			if (trails.Length > 0)
			{
				for (int i = 0; i < trails.Length; i++)
				{
					if (trails[i] != null)
					{
						trails[i].enabled = false;
					}
				}
			}
			// Parks the skill object far off along the x axis while it is idle.
			myTransform.position = new Vector3(5000, 0 ,0);
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			FX.enabled = false;
			skill.ResetScriptz();
			isUsed = false;
			didPass1 = false;
			didPass2 = false;
			timeToSkill = 0;
		}
		else
		{
			// Reached when no use is active, so the skill is told the use failed.
			skill.FailSKill();
		}
	}
}
