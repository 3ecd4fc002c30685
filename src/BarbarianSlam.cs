/*
 * Times a ground slam from one counter in Update. At timeToSound the sound plays, and at
 * timeToPass1 SkillPass1 places particles at the hero and applies the effect. At timeToPass2,
 * Finished lets the skill state exit. SkillPass1 schedules CrackFloor, which shakes the main
 * camera and starts a tween whose completion, RemoveRocks, calls ResetScript to set the cooldown
 * and free the skill. The did flags make each step fire once per use, and both ActivateSkill and
 * ResetScript clear them.
 */
using UnityEngine;
using System.Linq;

public class BarbarianSlam : MonoBehaviour {

	#region Variables

	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private AttributesController heroAttributesController;
	
	/// <summary>
	/// Saved at activation and later used for the cooldown.
	/// </summary>
	private int skillIndex;
	
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	
	public float[] cooldown;
	
	float timeToSound = 0.63f;
	float timeToPass1 = 0.63f;
	float timeToPass2 = 1.2f;

	float timeToSkill = 0;
	bool didSound = false;
	bool didPass1 = false;
	bool didPass2 = false;

	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";

	[SerializeField]
	private ParticleSystemsController m_particles;

	#endregion

	private bool bStarted;
	private bool isUsed;
	
	void StartMe()
	{
		if(bStarted)
			return;
		
		bStarted = true;
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skillPosition.GetComponent<AudioSource>().dopplerLevel = 1;
		skillPosition.GetComponent<AudioSource>().minDistance = 3;
		skillPosition.GetComponent<AudioSource>().maxDistance = 22;
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<AttributesController>();
	}
	
	public void ActivateSkill(int indexSkill)
	{
		if(isUsed)
		{
			return;
		}
		if(indexSkill != skill.indexSkill)
		{
			return;
		}
		
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		
		skill.hero.transform.GetComponent<Rigidbody>().isKinematic = true; 
	
		isUsed = true;
		
		timeToSkill = 0;
		// Clears the one-shot flags so that every step can fire again on this use.
		didPass1 = didPass2 = didSound = false;
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		
		skillPosition.SetPositions();
		
		heroAnimation["skill1"].speed = 0.84f;
		heroAnimation.CrossFade("skill1");
	}
	
	void Update () 
	{
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;
			
			// The sound and SkillPass1 share the 0.63 s mark, so both run in the same frame, with
			// the sound first.
			if(timeToSkill >= timeToSound && !didSound)
			{	
				PlaySound();		
				didSound = true;
			}
			
			if(timeToSkill >= timeToPass1 && !didPass1)
			{
				SkillPass1();
				didPass1  = true;
			}
			
			if(timeToSkill >= timeToPass2 && !didPass2)
			{
				Finished();
				didPass2 = true;
			}
		}
	}

	private void PlaySound()
	{
		if(skill.sounds[0]!=null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);

	}
	
	void SkillPass1()
	{
		m_particles.transform.position = heroTransform.position;
		m_particles.Activate();
		skill.ApplyEffectCurrent();
		
		// Example: SkillPass1 at 0.63 s means CrackFloor runs at about 0.73 s.
		Invoke("CrackFloor", 0.1f);
	}

	void CrackFloor()
	{
		// Guards the delayed call in case the use was reset before it fired.
		if(!isUsed)
			return;

		iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.5, "time", 0.3, "delay", 0.05f));
		
		// The tween waits 1.2 s and runs 1.5 s, so RemoveRocks, and ResetScript with it, comes
		// about 2.7 s after CrackFloor, near 3.43 s after activation.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "delay", 1.2f, "time", 1.5f, "onupdate", "UpdateAlpha", "oncomplete", "RemoveRocks", "easetype", iTween.EaseType.linear));
	}
	
	void UpdateAlpha(float newAlpha)
	{
		Color color = new Color(0.5f,0.5f,0.5f, newAlpha);
	}
	
	void RemoveRocks()
	{
		if(!isUsed)
			return;
		ResetScript();
	}
	
	void Finished()
	{
		skill.exitSkillState = true;
	}

	private void ResetScript()
	{
		if(isUsed)
		{
			// Returns the particles to this object's origin, since SkillPass1 moved them to the
			// hero.
			m_particles.transform.localPosition = Vector3.zero;
			m_particles.Deactivate();
			
			didPass1 = didPass2 = didSound = false;
			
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
