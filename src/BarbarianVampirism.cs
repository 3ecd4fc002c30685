/*
 * Heals the hero by a share of the damage it deals while a timed buff runs. StartMe caches
 * components once, and ActivateSkill needs those references. ActivateSkill marks the skill as
 * Using, makes the hero's rigidbody kinematic, attaches the effect animation to the hero and
 * subscribes OnAttack to the hero's attack event. Update then fires SkillPass1 at 0.1 s and
 * Finished at 0.84 s, and Finished only lets the skill state exit. The buff itself ends when the
 * FinishedSkill call scheduled by SkillPass1 unsubscribes and ResetScript restores the effect and
 * starts the cooldown.
 */
using UnityEngine;

public class BarbarianVampirism : MonoBehaviour {


	/// <summary>
	/// Fraction of dealt damage returned as health, indexed by skill.indexLevel like cooldown and
	/// duration.
	/// </summary>
	[SerializeField] private float[] lifeSteal;
	
	private GameObject hero;
	private Animation heroAnimation;
	private AttributesController heroAttributesController;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	public float[] cooldown;
	public float[] duration;
	
	
	[SerializeField] private Animation skillAnim;
	
	[SerializeField] private ParticleSystemsController m_particles;

	private int skillIndex;
	private float timeToSkill;
	private bool didPass1;
	private bool didPass2;
	
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
	
	/// <summary>
	/// Both thresholds are seconds since activation, compared against timeToSkill in Update.
	/// </summary>
	private float timeToPass1 = 0.1f;
	private float timeToPass2 = 0.84f;
	
	private bool bStarted = false;

	private bool isUsed;
	
	void StartMe ()
	{
		// Guard so the component lookups and audio settings run only on the first call.
		if (bStarted)
		{
			return;
		}
		bStarted = true;
		
		skillTargets = GetComponentInChildren<SkillTargets> ();
		skillPosition = GetComponentInChildren<SkillPosition> ();

		skillPosition.GetComponent<AudioSource> ().dopplerLevel = 1.0f;
		skillPosition.GetComponent<AudioSource> ().minDistance = 3.0f;
		skillPosition.GetComponent<AudioSource> ().maxDistance = 22.0f;
		
		skill = GetComponent<Skill> ();
		hero = skill.hero;
		heroAnimation = hero.transform.Find ("Graphics").GetComponent<Animation> ();
		heroAttributesController = hero.GetComponent<AttributesController> ();
		
		skillAnim.gameObject.SetActive (false);
	}
	
	public void ActivateSkill (int indexSkill)
	{
		if (isUsed)		// avoid multiple use
		{
			return;
		}
		
		if (indexSkill != skill.indexSkill)		// if it's not this skill, do nothing
		{
			return;
		}
		hero.GetComponent<SkillController> ().skillState [indexSkill] = SkillController.state.Using;
		
		skill.hero.GetComponent<Rigidbody>().isKinematic = true;
		
		isUsed = true;
		
		timeToSkill = 0;
		
		didPass1 = false;
		didPass2 = false;
		
	
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillAnim.gameObject.SetActive (true);
		skillPosition.SetPositions();

		
		// Reparenting makes the effect follow the hero until ResetScript moves it back under this
		// object.
		skillAnim.transform.parent = hero.transform;
		
		// The isUsed guard above prevents a second subscription; the handler is removed only in
		// FinishedSkill.
		heroAttributesController.onAttack += OnAttack;
		m_particles.Activate ();
		
		heroAnimation.Play ("skill4", PlayMode.StopSameLayer);
		skillAnim.Play ("skill3");
	}
	
	void Update ()
	{
		if (isUsed)
		{
			timeToSkill += Time.deltaTime;
			if (timeToSkill >= timeToPass1 && !didPass1)
			{
				SkillPass1 ();
				didPass1 = true;
			}
			if (timeToSkill >= timeToPass2 && !didPass2)
			{
				Finished ();
				didPass2 = true;
			}
		}
	}

	private void OnAttack(int damage){
		if( skill.sounds[1] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource> (), skill.sounds[1], false, true);
		// Example: damage 40 with lifeSteal 0.25 gives RoundToInt(10) = 10 health; Mathf.Abs turns
		// a negative product into a positive amount as well.
		heroAttributesController.SetCurrentHealth (Mathf.Abs (Mathf.RoundToInt (damage * lifeSteal[skill.indexLevel])), true);
	}


	private void SkillPass1 ()
	{
		if( skill.sounds[0] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource> (), skill.sounds[0], false);

		iTween.ValueTo(gameObject,iTween.Hash("from",0,"to",0.5f,"delay",0.5f,"time",1,
		                                      "onupdate","UpdateAlpha","easetype",iTween.EaseType.linear));
		
		// The buff length is timed by this Invoke, not by Update, so with duration 5 the hero
		// keeps healing until about 5.1 s after activation, long after Finished at 0.84 s.
		Invoke("FinishedSkill",duration[skill.indexLevel]);
	}

	private void UpdateAlpha(float newAlpha)
	{
		Color color = new Color (0.5f,0.5f,0.5f,newAlpha);

	}
	
	
	private void FinishedSkill ()
	{
		if (!isUsed)		// avoid multiple use
		{
			return;
		}
		heroAttributesController.onAttack -= OnAttack;
		ResetScript ();
	}
	
	private void Finished ()
	{
		// Only releases the skill state; the lifesteal subscription stays active until
		// FinishedSkill runs.
		skill.exitSkillState = true;
	}
	
	private void ResetScript ()
	{
		// When the skill is not in use, nothing is restored and the skill reports a failure
		// instead.
		if (isUsed)		// avoid multiple use
		{
			didPass1 = false;
			didPass2 = false;
			Color color = new Color (0.5f,0.5f,0.5f,0f);
			
			skillAnim.transform.parent = this.transform;
			skillAnim.transform.localPosition = Vector3.zero;
			skillAnim.gameObject.SetActive (false);
			
			
			m_particles.Deactivate ();
			
			heroAttributesController.SetCooldown(skillIndex,cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
		}
		else
		{
			skill.FailSKill();
		}
	}
	
	
}
