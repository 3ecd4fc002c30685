/*
 * Runs a timed sword sweep. ActivateSkill locks the hero's physics, plays the first sound, starts
 * the "sweep" animation and turns on the sword mesh effect. Update fires SkillPass1 at 0.25 s,
 * which turns the trails on and records the ground point. SkillPass2 at 1.25 s applies the skill's
 * effect, flags the exit and resets in the same frame. StartMe must run first to cache these
 * components.
 */
using UnityEngine;

public class PaladinSweep : MonoBehaviour
{
	private GameObject hero;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;

	//Skill Passes
	private float timeToPass1 = .25f;
	private float timeToPass2 = 1.25f;

	private Renderer FX;
	public TrailRenderer[] trails;
	public float[] cooldown;
	private Vector3 targetPosition;
	private AttributesController heroAttributesController;
	private Transform myTransform;
	private Animation heroAnimation;

	private const string ACTIVATE = "Activate";

	private bool bStarted;

	void StartMe()
	{
		if (bStarted) return;

		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAttributesController=hero.GetComponent<AttributesController>();
		heroAnimation=hero.transform.Find("Graphics").GetComponent<Animation>();
		// Replaces any trails set in the Inspector with every TrailRenderer under the hero.
		trails = hero.GetComponentsInChildren<TrailRenderer>();
		myTransform = transform;

		FX =hero.transform.Find ("Graphics/root/spine/chest/r_cravicle/r_forarm/r_arm/r_hand/sword/sword0/sword_mesh").GetComponent<Renderer>();
		bStarted = true;

	}

	public void ActivateSkill(int indexSkill)
	{
		if (isUsed)
			return;
		
		if (indexSkill != skill.indexSkill)
		{
			return;
		}

		hero.GetComponent<Rigidbody> ().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill]=SkillController.state.Using;
		isUsed=true;

		// Sound slot 0 plays at activation, slot 1 0.1 s into pass 1 and slot 2 at pass 2; a null
		// slot is skipped.
		if (skill.sounds [0] != null)
		{
			AudioManager.instance.Play (skillTargets.GetComponent<AudioSource>(), skill.sounds [0], false);
		}

		heroAnimation.CrossFade ("sweep");
		FX.enabled = true;
		FX.SendMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill (true);
	}
	
	public void SkillPass1()
	{
		didPass1 = true;
		
		// Null entries are skipped so a destroyed trail doesn't throw.
		if (trails.Length > 0)
		{
			for (int i = 0; i < trails.Length; i++) 
			{
				if (trails[i] != null)
				{
					trails[i].enabled=true;
				}
			}
		}

		targetPosition = skillPosition.tmpLocation;
		targetPosition = new Vector3 (targetPosition.x, 0, targetPosition.z);

		Invoke ("PlaySound", .1f);
	}
	
	void PlaySound()
	{
		if (!isUsed)
			return;
		
		if (skill.sounds [1] != null)
		{
			AudioManager.instance.Play (skillTargets.GetComponent<AudioSource>(), skill.sounds [1], false);
		}
	}

	private void SkillPass2()
	{
		if (skill.sounds [2] != null)
		{
			AudioManager.instance.Play (skillTargets.GetComponent<AudioSource>(), skill.sounds [2], false);
		}

		didPass2 = true;

		// The effect is applied at pass 2, one second after the trails turn on.
		skill.ApplyEffectCurrent ();

		skill.exitSkillState = true;
		ResetScript ();
	}

	void Update()
	{
		if (isUsed) 
		{
			timeToSkill+=Time.deltaTime;
			
			if (timeToSkill>timeToPass1 && !didPass1)
			{
				SkillPass1 ();
			}

			if (timeToSkill>timeToPass2 && !didPass2)
			{
				SkillPass2 ();
			}
			
		}
		
	}

	private void ResetScript()
	{
		// When the skill is not active, this only reports failure through FailSKill.
		if (isUsed)
		{
			if (trails.Length > 0)
			{
				for (int i = 0; i < trails.Length; i++) 
				{
					if (trails[i] != null)
					{
						trails[i].enabled=false;
					}
				}
			}

			// Parks the skill object far away, turns off the trails and sword effect, then hands
			// control back to Skill.
			myTransform.position = new Vector3(5000,0,0);
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			FX.enabled = false;
			skill.ResetScriptz();
			isUsed=false;
			didPass1 =false;
			didPass2=false;
			timeToSkill=0;
		}
		else
		{
			skill.FailSKill();
		}
	}

	//Passes
	private bool isUsed;
	private float timeToSkill;
	private bool didPass1;
	private bool didPass2;
}
