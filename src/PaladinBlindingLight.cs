/*
 * Runs a timed, two-stage light skill around the hero. StartMe must run before ActivateSkill,
 * because it caches the hero's components, the four effect renderers and the ball transform that
 * every other method uses. ActivateSkill hides the effects, sets the cooldown, makes the hero
 * kinematic and starts the "blinding" animation. Update then counts time: after 0.5 s SkillPass1
 * grows the ball from zero scale and turns the effects on; after 1.25 s SkillPass2 flags the exit
 * and hides the sky mesh. ResetScript runs once timer passes this level's timeToFinish. The
 * didPass flags make each stage fire once per activation.
 */
using UnityEngine;

public class PaladinBlindingLight : MonoBehaviour
{
	private GameObject hero;
	private bool isUsed;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;

	public TrailRenderer[] trails;
	/// <summary>
	/// One duration per skill level, read through skill.indexLevel, so it needs an entry for every
	/// level.
	/// </summary>
	public float[] timeToFinish;
	/// <summary>
	/// Slots 0 to 2 are parts of the ball and slot 3 is the sky mesh; SkillPass2 hides slot 3
	/// alone.
	/// </summary>
	private Renderer[] FX = new Renderer[4];

	//SkillPasses
	private float timeToPass1 = .5f;
	private float timeToPass2 = 1.25f;
	/// <summary>
	/// Length in seconds of the linear scale-up tween that SkillPass1 starts.
	/// </summary>
	private float scallingTime = .5f;

	private float effectTimer;
	private float timer;

	public float[] cooldown;
	private Vector3 targetPosition;

	private AttributesController heroAttributesController;
	private Transform myTransform;
	private Transform FxTransform;
	private Animation heroAnimation;
	private Animation skyLight;
	private Transform blindingBall;

	private const string ACTIVATE = "Activate";
	private const string SKY_LIGHT_ANIM = "blinding_sky_anima";

	private const string FROM = "from";
	private const string TO = "to";
	private const string TIME = "time";
	private const string ON_UPDATE = "onupdate";
	private const string UPDATE_SCALE = "UpdateScale";
	private const string EASY_TYPE = "easytype";

	private Vector3 initialScale;
	private Vector3 finalScale;

	private bool bStarted;

	private float timeToSkill;
	private bool didPass1;
	private bool didPass2;

	/// <summary>
	/// bStarted makes repeat calls do nothing. Each Find path must exist under the hero, or the
	/// GetComponent call that follows throws.
	/// </summary>
	void StartMe()
	{
		if (bStarted) return;

		skillTargets = GetComponentInChildren<SkillTargets> ();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAttributesController=hero.GetComponent<AttributesController>();
		heroAnimation=hero.transform.Find("Graphics").GetComponent<Animation>();
		myTransform=transform;
		blindingBall = hero.transform.Find ("Graphics/blindingball");
		FX [0] = hero.transform.Find ("Graphics/blindingball/blinding_fire").GetComponent<Renderer> ();
		FX [1] = hero.transform.Find ("Graphics/blindingball/blinding_plane2").GetComponent<Renderer> ();
		FX [2] = hero.transform.Find ("Graphics/blindingball/blinding_plane1").GetComponent<Renderer> ();
		FX [3] = hero.transform.Find ("Graphics/blinding_meshsky").GetComponent<Renderer> ();
		// The parent of blinding_plane1 is the blindingball transform, so scaling it scales all
		// three ball renderers together.
		FxTransform = FX [2].transform.parent;
		initialScale = new Vector3 (0, 0, 0);
		// This is the scale captured at start; the tween grows back to it, and activation and
		// reset restore it.
		finalScale = FxTransform.localScale;
		skyLight = FX [3].GetComponent<Animation>();

		bStarted = true;

	}


	public void ActivateSkill(int indexSkill)
	{
		// Ignores a second activation while one is running, and requests meant for a different
		// skill slot.
		if (isUsed)
			return;
		
		if (indexSkill != skill.indexSkill)
		{
			return;
		}

		for (int i = 0; i<FX.Length; i++) 
		{
			FX[i].enabled=false;
		}

		timer=0;
		// Parks the skill object far away until SkillPosition places it again in SkillPass1.
		myTransform.position = new Vector3(5000,0,0);
		FxTransform.localScale = finalScale;
		isUsed=false;

		heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);

		didPass1=false;
		didPass2=false;

		timeToSkill=0;
		skillPosition.updatePosition = false;
		base.transform.position = new Vector3 (5000,0,0);
		hero.GetComponent<Rigidbody> ().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill]=SkillController.state.Using;
		isUsed=true;

		heroAnimation.CrossFade("blinding");

		// Keeps only the ground-plane point (y = 0) of the chosen location.
		targetPosition = skillPosition.tmpLocation;
		targetPosition = new Vector3 (targetPosition.x, 0, targetPosition.z);

	}

	public void SkillPass1()
	{
		// Starting from zero makes the ball grow. iTween calls UpdateScale by name every frame
		// with the interpolated Vector3.
		FxTransform.localScale = initialScale;
		iTween.ValueTo (gameObject, iTween.Hash(FROM, initialScale,
		                                         TO, finalScale,
		                                         TIME, scallingTime,
		                                         ON_UPDATE, UPDATE_SCALE,
		                                         EASY_TYPE, iTween.EaseType.linear));

		for (int i = 0; i<FX.Length; i++) 
		{
			FX[i].enabled=true;
			FX[i].BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		}

		skyLight.Play(SKY_LIGHT_ANIM);
		skillPosition.SetPositions ();
		skillTargets.SetCanUseSkill (true);

		didPass1 = true;
		
		// PlaySound runs 0.1 s later and checks isUsed, so no sound plays if a reset happens in
		// between.
		Invoke ("PlaySound", .1f);
	}
	
	void PlaySound()
	{
		if (!isUsed)
			return;

		if (skill.sounds [0] != null)
		{
			AudioManager.instance.Play (skillTargets.GetComponent<AudioSource>(), skill.sounds [0], false);
		}
	}

	private void UpdateScale(Vector3 newScale)
	{
		FxTransform.localScale = newScale;
	}
		
	void Update()
	{
		if (isUsed) 
		{
			timeToSkill+=Time.deltaTime;

			// A long frame can pass both thresholds at once; pass 1 is checked first, so the order
			// holds.
			if (timeToSkill>timeToPass1 && !didPass1)
			{
				SkillPass1 ();
			}

			if (timeToSkill>timeToPass2 && !didPass2)
			{
				SkillPass2 ();
			}

			// timer grows only after this check, so the reset comes on the first frame after the
			// timer exceeds this level's duration.
			if (timer>timeToFinish[skill.indexLevel])
			{
				ResetScript ();
			}

			// Holds the ball at world identity rotation whatever way the hero turns.
			blindingBall.rotation = Quaternion.identity;

			effectTimer+=Time.deltaTime;
			timer+=Time.deltaTime;
		}

	}

	private void SkillPass2()
	{
		skill.exitSkillState = true;
		exitingSkill = true;
		FX [3].enabled = false;
		didPass2 = true;
	}

	private bool exitingSkill;

	/// <summary>
	/// When the skill is not active, this only parks the object and reports failure through
	/// FailSKill.
	/// </summary>
	private void ResetScript()
	{
		if (isUsed) 
		{
			for (int i = 0; i<FX.Length; i++) 
			{
				FX[i].enabled=false;
			}
			
			exitingSkill=false;
			myTransform.position = new Vector3(5000,0,0);
			FxTransform.localScale = finalScale;
			isUsed=false;
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			didPass1=false;
			didPass2=false;
			
			timeToSkill=0;
			skillPosition.updatePosition = false;
			base.transform.position = new Vector3 (5000,0,0);
			timer=0;

			// Hands control back to Skill after the effects, timers and cooldown have been reset.
			skill.ResetScriptz();
			
		}
		else
		{
			skillPosition.updatePosition = false;
			base.transform.position = new Vector3 (5000,0,0);
			skill.FailSKill();
		}
	}
}
