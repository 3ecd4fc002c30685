/*
 * Drives a dash in which the hero follows a moving wave toward a chosen location. ActivateSkill
 * starts the animation and particles and sets the pass to Activated. Update measures the time
 * since each pass began and calls SkillPass1 after timeSkillPass1; SkillPass1 starts the wave,
 * disables the hero's collider and begins chasing. Chasing ends when the hero is within
 * waveMinDistance of the target, when the wave stops or on a collision, and each of these leads to
 * SkillPass2. Update then calls Finished after timeToFinish, and ResetScript restores the hero and
 * sets the cooldown.
 */
using UnityEngine;
using System.Linq;

public class BarbarianDash : MonoBehaviour {

	#region Variables

	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private AttributesController heroAttributesController;
	
	private int skillIndex = -1;
	
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	
	public float[] cooldown;
	
	float timeActivated = 0.25f;
	float timeSkillPass1 = 0.4f;

	float timeToFinish = 0.3f;

	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";

	[SerializeField]
	private ParticleSystemsController m_particles;

	#endregion
	
	/// <summary>
	/// Update acts only on Activated and SkillPass2; the SkillPass1 phase is ended only by the
	/// chase logic.
	/// </summary>
	enum SkillPass {Activated, SkillPass1, SkillPass2, SkillPass3}
	
	private Collider heroColider;
	
	Vector3 target;
	
	bool isChasing = false;
	
	private SkillEffectManager skillEffectManager;
	private bool bStarted;
	private bool isUsed;
	
	/// <summary>
	/// Seconds since the current pass began; each pass method sets it back to zero.
	/// </summary>
	private float fSkillPassDuration;
	private SkillPass currentPass;
	
	private bool bActivateSound;
	
	/// <summary>
	/// OnCollisionEnter moves this object here when a collision cuts the dash short.
	/// </summary>
	private Vector3 disposePosition;
	
	void StartMe()
	{
		if(!bStarted)
		{
			disposePosition = new Vector3(0,-5000,0);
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
			heroColider = hero.GetComponent<Collider>();
			isChasing = false;
			skillEffectManager = GetComponentInChildren<SkillEffectManager>();
			target = new Vector3();
		}
	}
	
	/// <summary>
	/// Applies each effect of the child SkillEffectManager to the given transform's object.
	/// </summary>
	public void SetTarget(Transform targ)
	{
		foreach(var skillEffect in skillEffectManager.skillEffects)
		{
			skillEffect.ApplyEffectCurrentAgent(targ.gameObject);
		}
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
		isUsed = true;		
		
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		skill.hero.transform.GetComponent<Rigidbody>().isKinematic = true; 
		heroTransform.LookAt(skillPosition.tmpLocation);
		heroAnimation.CrossFade("skill2");

		m_particles.Activate();
		
		fSkillPassDuration = 0;
		currentPass = SkillPass.Activated;
		// The hero stays flagged invisible until ResetScript clears the flag.
		heroAttributesController.isInvisible = true;
	}

	void SkillPass1()
	{
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass1;
		
		if(skill.sounds[0]!=null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);
		
		skillPosition.StartWave();
		
		// With the collider disabled, the hero passes through obstacles while it follows the wave.
		heroColider.enabled = false;
		target = skillPosition.tmpLocation;
		
		UpdateAlpha(0.5f);
	
		isChasing = true;
	}
	
	void SkillPass2()
	{
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass2;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 0, "time", 0.84f, "onupdate", "UpdateAlpha", "easetype", iTween.EaseType.linear));
	}
	
	void UpdateAlpha(float newAlpha)
	{
		Color color = new Color(0.5f,0.5f,0.5f, newAlpha);
	}
	
	void Update () 
	{
		if(isUsed)
		{
			if(currentPass == SkillPass.Activated)
			{
				// Example: with timeSkillPass1 at 0.4, the dash begins on the first frame at least
				// 0.4 s after activation.
				if(fSkillPassDuration >= timeSkillPass1)
				{
					SkillPass1();
				}
			}
			else if(currentPass == SkillPass.SkillPass2)
			{
				if(fSkillPassDuration >= timeToFinish)
				{
					Finished();
				}
			}

			if(isChasing)
			{
				// Ends the chase on arrival or once the wave has stopped moving, and snaps the
				// hero exactly onto the target.
				if(Vector3.Distance(heroTransform.position, target) <= skill.waveMinDistance || !skillPosition.isWaveMoving)
				{
					heroTransform.position = target;
					skillPosition.StopWave();
					isChasing = false;
					heroColider.enabled = true;
					hero.transform.GetComponent<Rigidbody>().isKinematic = true; 

					SkillPass2();
				}
				else
				{
					// While chasing, the hero is placed each frame at the wave's parent transform
					// rather than moving on its own.
					heroTransform.position = skillPosition.myParent.position;
				}
			}	
			
			// The time is added after the checks, so a pass started in this frame already counts
			// this frame's time.
			fSkillPassDuration += Time.deltaTime;
		}
	}
	
	void Finished()
	{
		ResetScript();
	}
	
	void ResetScript()
	{
		if(isUsed)
		{
			m_particles.Deactivate();
			heroColider.enabled = true;
			// Physics is handed back to the hero only here; every earlier pass keeps the hero
			// kinematic.
			hero.transform.GetComponent<Rigidbody>().isKinematic = false; 
			skill.exitSkillState = true;
			isChasing = false;
			heroAttributesController.isInvisible = false;

			skillPosition.isWaveMoving = false;

			transform.position = new Vector3(0,-5000,0);
			
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			isUsed = false;
			skill.ResetScriptz();
		}
		else
		{
			// Reached when no use is active; nothing is restored.
			skill.FailSKill();
		}
	}

	/// <summary>
	/// During the chase, any collision ends it early and goes straight to the fade pass.
	/// </summary>
	void OnCollisionEnter (Collision collision)
	{
		if (isChasing)
		{

			transform.position=disposePosition;
			skillPosition.StopWave();
			isChasing = false;
			heroColider.enabled=true;
			hero.transform.GetComponent<Rigidbody>().isKinematic = true; 
			
			SkillPass2();
		}
	}
}
