/*
 * Runs the Charge skill, which carries the hero along with a moving wave and then strikes the
 * opponent. ActivateSkill fires the first pass at once: it starts the wave, turns the hero toward
 * the wave's target and applies the first effect to the opponent. Each frame in Update, the hero
 * is pinned to the wave's parent for as long as the wave moves. When the wave stops, the hit
 * animation plays and timeToSkill restarts at zero. From that restart, the explosion and second
 * effect follow at 0.4 s, and the finish and reset follow at 1.2 s. The hero is invincible, and
 * its collider is off during the run, until these steps end.
 */
using UnityEngine;

public class RedStormCharge : MonoBehaviour 
{
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private AttributesController heroAttributesController;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	public float[] cooldown;
	public float distance;
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	/// <summary>
	/// Slot index recorded at activation and used for the cooldown.
	/// </summary>
	private int skillIndex = -1;
	private float timeToSkill;
	private float timeToPass2 = 0.4f;
	private float timeToPass3 = 1.2f;
	private bool didPass2;
	private bool didPass3;
	private bool isUsed;
	private Collider heroColider;
	private Renderer glowWeapon;
	private Animation glowAnimation;
	public Transform[] chargeEffect = new Transform[2];
	private Transform explosion;
	private Vector3 disposePosition;
	/// <summary>
	/// Vector3.zero marks that no charge is in progress; SkillPass1 sets it and ResetScript clears
	/// it back.
	/// </summary>
	private Vector3 target;
	private bool isChasing;
	/// <summary>
	/// Set when the wave stops; the timed passes wait on it, so their times count from the impact
	/// rather than from activation.
	/// </summary>
	private bool didCharge;
	private SkillEffectManager skillEffectManager;
	private Material standardMaterial;
	private bool bStarted;
	
	void StartMe()
	{
		if(bStarted)
			return;
		
		bStarted = true;
		
		disposePosition = new Vector3(0,-5000,0);
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
		skillPosition.GetComponent<AudioSource>().minDistance = 3f;
		skillPosition.GetComponent<AudioSource>().maxDistance = 22f;
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAnimation 		= hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform 		= hero.transform;
		heroAttributesController = hero.GetComponent<AttributesController>();
		glowWeapon 			= hero.transform.Find("Graphics/root/spine1/spine2/torax/r_cravicle/r_forarm/r_arm/r_hand/joint22/ultimate_glow_arma").GetComponent<Renderer>();
		glowAnimation 		= glowWeapon.GetComponent<Animation>();
		heroColider 		= hero.GetComponent<Collider>();
		explosion 			= hero.transform.Find("Graphics/charge/explosion");
		isChasing = false;
		skillEffectManager = GetComponentInChildren<SkillEffectManager>();
		chargeEffect[0]	= hero.transform.Find("Graphics/charge/fx_horizontal");
		chargeEffect[1]	= hero.transform.Find("Graphics/charge/fx_vertical");
		target = Vector3.zero;
		// Plays the hit animation at double speed.
		heroAnimation["chargeHit"].speed = 2f;
	}
	
	/// <summary>
	/// Applies the second skill effect, the same one SkillPass2 uses on the opponent, to whatever
	/// target is reported.
	/// </summary>
	public void SetTarget(Transform targ)
	{
		skillEffectManager.skillEffects[1].ApplyEffectCurrentAgent(targ.gameObject);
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
		didPass2 = false;
		didPass3 = false;
		didCharge = false;
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		heroAnimation.CrossFade("charge");
		// Cleared again in ResetScript.
		heroAttributesController.isInvincible = true;
		
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);
		
		SkillPass1();
	}
	
	void SkillPass1()
	{
		// Runs only when no target is set, so a repeated call during a charge does nothing.
		if(target == Vector3.zero)
		{
			skillPosition.StartWave();
			// The collider stays off while the hero rides the wave and comes back when the wave
			// stops.
			heroColider.enabled = false;
			target = skillPosition.tmpLocation;
			glowWeapon.enabled = true;
			glowAnimation.Play();
			// Fades both charge effects from alpha 0 to 0.5 over 0.5 s through UpdateAlpha.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0 ,"to",0.5f, "time",0.5f, "onupdate", "UpdateAlpha", "easetype",iTween.EaseType.linear)); 
			chargeEffect[0].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
			chargeEffect[1].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
			
			isChasing = true;
			heroTransform.LookAt(target);
			skillEffectManager.skillEffects[0].ApplyEffectCurrentAgent(skillPosition.myOpponent);
		}
	}
	
	void SkillPass2()
	{
		if(skill.sounds[1] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1], false);
			
		explosion.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		skillEffectManager.skillEffects[1].ApplyEffectCurrentAgent(skillPosition.myOpponent);
		glowWeapon.enabled = false;
		glowAnimation.Stop();
	}
	
	void UpdateAlpha(float newAlpha)
	{
		Color c = new Color(.5f,.5f,.5f,newAlpha);
		chargeEffect[0].GetComponent<Renderer>().material.SetColor("_TintColor", c);
		chargeEffect[1].GetComponent<Renderer>().material.SetColor("_TintColor", c);
	}
	
	void Update()
	{	
		if(!isUsed)
			return;
		
		timeToSkill += Time.deltaTime;
		
		// While the wave moves, the hero copies its parent's rotation and position each frame
		// instead of moving on its own.
		if(isChasing && !didCharge)
		{
			if(skillPosition.isWaveMoving)
			{
				heroTransform.rotation = skillPosition.myParent.rotation;
				heroTransform.position = skillPosition.myParent.position;
			}
			else
			{
				isChasing = false;
				heroAnimation.CrossFade("chargeHit");
				chargeEffect[0].SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				chargeEffect[1].SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				// Restarting the clock here is what makes timeToPass2 and timeToPass3 count from
				// the moment of impact.
				timeToSkill = 0;
				didCharge = true;
				heroColider.enabled = true;
			}
		}
		
		if(didCharge && timeToSkill >= timeToPass2 && !didPass2)
		{
			SkillPass2();
			didPass2 = true;
		}
		
		if(didCharge && timeToSkill >= timeToPass3 && !didPass3)
		{
			Finished();
			didPass3 = true;
		}
	}
	
	/// <summary>
	/// Exits the skill state and resets in the same call, unlike the other skills' Finished.
	/// </summary>
	void Finished()
	{
		skill.exitSkillState = true;
		
		ResetScript();
	}
	
	void ResetScript()
	{
		if(isUsed)
		{
			didPass2 = false;
			didPass3 = false;
			didCharge = false;
			glowWeapon.enabled = false;
			heroAttributesController.isInvincible = false;
			transform.position = disposePosition;
			target = Vector3.zero;
					
			explosion.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
		}
		else
			skill.FailSKill();
	}
}
