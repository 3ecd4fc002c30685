/*
 * Runs a sword swing that launches a wave which slows down, rescales and deals damage based on its
 * speed. StartMe caches components and the sword's trail and glow, and Start records the original
 * wave speed and scale. After activation, Update plays the sound and trail at 0.45 s, starts the
 * wave at 0.7 s and releases the skill state at 1.07 s. While the wave moves, each updateTick
 * lowers its speed, fades it and rescales it. The reset runs once both the 1.07 s pass and the
 * wave's stop have happened.
 */
using UnityEngine;

public class R77PulseCanon : MonoBehaviour {

	private GameObject hero;

	private Animation heroAnimation;
	private AttributesController heroAttributesController;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	public float[] cooldown;
	private int skillIndex;
	private Transform myTransform;
	private Vector3 disposePosition;

	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private float timeToPass1 = 0.45f;
	private float timeToPass2 = 0.7f;
	private float timeToPass3 = 1.07f;
	

	private bool bStarted = false;
	void StartMe ()
	{
		if (bStarted)
		{
			return;
		}
		bStarted = true;
		disposePosition = new Vector3(0,-5000f,0);
		skillTargets = GetComponentInChildren<SkillTargets> ();
		skillPosition = GetComponentInChildren<SkillPosition> ();
		skillPosition.GetComponent<AudioSource> ().dopplerLevel = 1.0f;
		skillPosition.GetComponent<AudioSource> ().minDistance = 3.0f;
		skillPosition.GetComponent<AudioSource> ().maxDistance = 22.0f;
		skill = GetComponent<Skill> ();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroAttributesController = hero.GetComponent<AttributesController> ();
		myTransform = transform;
		isMoving = false;
		
		trail = hero.transform.Find ("Graphics/root/spine/chest/r_cravicle/r_forarm/r_arm/r_hand/sword/trail_caladbolg").GetComponent<TrailRenderer>();
		glowWeapon = hero.transform.Find ("Graphics/root/spine/chest/r_cravicle/r_forarm/r_arm/r_hand/sword/caladbolg_fire").gameObject;
	}
	
	
	private float timeToSkill;
	private bool didPass1;
	private bool didPass2;
	private bool didPass3;
	private bool isUsed;
	
	/// <summary>
	/// Start reads skill and skillPosition, which StartMe assigns, so StartMe must have run before
	/// Unity calls Start.
	/// </summary>
	void Start ()
	{
		originalScale = skillPosition.transform.localScale;
		originalSpeed = skill.waveSpeed;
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
		hero.GetComponent<Rigidbody>().isKinematic = true;

		hero.GetComponent<SkillController> ().skillState [indexSkill] = SkillController.state.Using;

		
		isUsed = true;
		
		timeToSkill = 0;
		
		didPass1 = false;
		didPass2 = false;
		didPass3 = false;

		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill (true);
		skillPosition.SetPositions ();
		heroAnimation.CrossFade("attack2");
	
		// A very large duration keeps the wave alive until the speed loop below sets it to zero.
		skill.waveDuration = 1000;
		updateTimer = 0.0f;
		glowWeapon.SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
	}
	
	private void SkillPass1 ()
	{
		if( skill.sounds[0]!=null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource> (), skill.sounds[0], false);

		trail.enabled = true;
	}

	private void SkillPass2 ()
	{
		skillPosition.StartWave ();
		isMoving = true;

		wave.SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
		skill.ApplyEffectCurrent ();
	}
	private void UpdateAlpha(float newAlpha)
	{
		Color color = new Color (0.5f,0.5f,0.5f,newAlpha);
		wave.GetComponent<Renderer> ().material.SetColor ("_TintColor",color);
		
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
				SkillPass2 ();
				didPass2 = true;
			}
			if (timeToSkill >= timeToPass3 && !didPass3)
			{
				
				Finished ();
				didPass3 = true;
				
				// Whichever comes second, this pass or the wave stopping, triggers the reset.
				if (!isMoving)
				{
					ResetScript();
				}
			}
			if (isMoving)
			{
				updateTimer += Time.deltaTime;
				
				if (updateTimer >= updateTick)
				{
					updateTimer = 0.0f;
					// Example: original speed 10, minSpeed 2, speedFactor 0.9 gives speed 9 and
					// alpha (9-2)/(10-2)*0.5 = 0.4375; the speed first reaches 2 or less on the
					// sixteenth tick. For a positive speed this loop ends only with speedFactor
					// below 1 and minSpeed above zero.
					skill.waveSpeed *= speedFactor[skill.indexLevel];
					UpdateAlpha((skill.waveSpeed-minSpeed[skill.indexLevel])/(originalSpeed-minSpeed[skill.indexLevel])*0.5f);
					// Only x and z are scaled, so the wave's height is unchanged.
					skillPosition.transform.localScale = new Vector3(skillPosition.transform.localScale.x*scaleFactor[skill.indexLevel], skillPosition.transform.localScale.y,skillPosition.transform.localScale.z*scaleFactor[skill.indexLevel]);
					if (skill.waveSpeed <= minSpeed[skill.indexLevel])
					{	
						skill.waveDuration = 0f;
						isMoving = false;
						if (didPass3)
						{
							ResetScript();
						}
					}
				}
			}
		}
	}

	public float updateTick = 0.1f;
	
	public float[] scaleFactor;
	public float[] speedFactor;
	public float[] minSpeed;
	public float[] damageMultiplier;
	public float[] constDamage;
	
	private TrailRenderer trail;
	private GameObject glowWeapon;

	public SkillEffect damageEffect;

	public Transform wave;
	
	void SetTarget(Transform target)
	{

		if (isMoving)
		{
			
			// The shared effect's value for this level is overwritten before each hit; speed 9,
			// constDamage 1 and multiplier 2 give -20 health.
			damageEffect.effectHealthValue [skill.indexLevel] = -((skill.waveSpeed + constDamage[skill.indexLevel]) * damageMultiplier[skill.indexLevel]);
			damageEffect.ApplyEffectCurrentAgent( target.gameObject );
		}
	}

	private bool isMoving;
	
	private Vector3 originalScale;
	private float originalSpeed;
	
	private float updateTimer;

	private void Finished ()
	{
		trail.enabled = false;

		skill.exitSkillState = true;
	}

	
	private void ResetScript ()
	{
		if (isUsed)		// avoid multiple use
		{
			didPass1 = false;
			didPass2 = false;
			didPass3 = false;

			trail.enabled = false;
			myTransform.position = disposePosition;
			glowWeapon.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
			wave.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
			myTransform.position = disposePosition;
			heroAttributesController.SetCooldown(skillIndex,cooldown[skill.indexLevel]);
			
			// Speed and scale were changed cumulatively during the wave, so they are restored for
			// the next cast.
			skill.waveSpeed = originalSpeed;
			skillPosition.transform.localScale = originalScale;
			
			
			skill.ResetScriptz();
			isUsed = false;
		}
		else
		{
			skill.FailSKill();
		}
	}
}
