/*
 * Runs a delayed area skill whose visuals are four renderers on the hero. StartMe finds those
 * renderers once and records the effect parent's authored scale as the full size. ActivateSkill
 * hides them, parks this object at x 5000, starts the cooldown, marks the skill as Using and plays
 * the hero animation. Update then calls SkillPass1 after 0.5 s, which grows the effect from zero
 * to full size and enables targeting, and SkillPass2 after 1.25 s, which releases the skill state.
 * Once timer passes the level's timeToFinish, ResetScript hides everything, parks the object and
 * clears isUsed.
 */
using UnityEngine;

public class R77AttackDrones : MonoBehaviour {
	[SerializeField] private AttributesController m_prefab;

	private GameObject hero;
	private bool isUsed;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	public TrailRenderer[] trails;
	public float[] timeToFinish;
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
	const string SKY_LIGHT_ANIM = "blinding_sky_anima";

	const string FROM = "from";
	const string TO = "to";
	const string TIME = "time";
	const string ON_UPDATE = "onupdate";
	const string UPDATE_SCALE = "UpdateScale";
	const string EASY_TYPE = "easytype";
	
	private Vector3 initialScale;
	private Vector3 finalScale;

	private bool bStarted = false;
	void StartMe ()
	{
		if (bStarted)
		{
			return;
		}
		skillTargets = GetComponentInChildren<SkillTargets> ();
		skillPosition = GetComponentInChildren<SkillPosition> ();

		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAttributesController = hero.GetComponent<AttributesController> ();
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		myTransform = transform;
		blindingBall = hero.transform.Find ("Graphics/blindingball");
		
		FX[0] = hero.transform.Find ("Graphics/blindingball/blinding_fire").GetComponent<Renderer>();
		FX[1] = hero.transform.Find("Graphics/blindingball/blinding_plane2").GetComponent<Renderer>();
		FX[2] = hero.transform.Find("Graphics/blindingball/blinding_plane1").GetComponent<Renderer>();
		FX[3] = hero.transform.Find("Graphics/blinding_meshsky").GetComponent<Renderer>();
		FxTransform = FX[2].transform.parent;
		// The full scale is read here, before any tween has changed it, which is why this setup
		// must run only once.
		initialScale = new Vector3(0f,0f,0f);
		finalScale = FxTransform.localScale;
		
		skyLight = FX[3].GetComponent<Animation>();
		
		bStarted = true;
	}
	
	private float timeToPass1 = 0.5f;
	private float timeToPass2 = 1.25f;
	
	private float timeToSkill;
	private bool didPass1;
	private bool didPass2;
	
	/// <summary>
	/// Slots 0 to 2 are parts of the blinding ball and slot 3 is the sky mesh; FxTransform is the
	/// parent of slot 2.
	/// </summary>
	private Renderer[] FX = new Renderer[4];



	private float scallingTime = 0.5f;
	private bool exitingSkill;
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

		for(int i=0; i < FX.Length; i++)
		{
			FX[i].enabled = false;
		}
		timer = 0;
		// Parking far away keeps the skill object out of play until SkillPass1 positions it.
		myTransform.position = new Vector3(5000,0,0);
		FxTransform.localScale = finalScale;
				
		isUsed = false;
		
		heroAttributesController.SetCooldown(skill.indexSkill,cooldown[skill.indexLevel]);
		
		didPass1 = didPass2 = false;
		timeToSkill = 0f;
		
		skillPosition.updatePosition = false;
		transform.position = new Vector3(5000,0,0);

		hero.GetComponent<Rigidbody>().isKinematic = true;

		hero.GetComponent<SkillController> ().skillState [indexSkill] = SkillController.state.Using;
		
		isUsed = true;

		heroAnimation.CrossFade("blinding");
		targetPosition = skillPosition.tmpLocation;
		// The target is flattened to ground height by zeroing y.
		targetPosition = new Vector3(targetPosition.x,0f,targetPosition.z);
	}



	public void SkillPass1 ()
	{
		FxTransform.localScale = initialScale;
		// iTween interpolates from a zero vector to finalScale over scallingTime and hands each
		// value to UpdateScale.
		iTween.ValueTo(gameObject,iTween.Hash(FROM,initialScale,TO,finalScale,TIME,scallingTime,ON_UPDATE,UPDATE_SCALE,EASY_TYPE,iTween.EaseType.linear));

		for(int i=0; i < FX.Length; i++)
		{
			FX[i].enabled = true;
			FX[i].BroadcastMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
		}
		skyLight.Play(SKY_LIGHT_ANIM);
		
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill (true);
		
		// SkillPass1 sets its own flag, so Update calls it only once per activation.
		didPass1 = true;

		// The 0.1 s delay is checked against isUsed in PlaySound, so a reset in between silences
		// it.
		Invoke ("PlaySound", 0.1f);
	}

	private void PlaySound(){
		if (!isUsed)		// avoid multiple use
		{
			return;
		}

		if( skill.sounds[0]!=null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource> (), skill.sounds[0], false);
	}
	
	private void UpdateScale (Vector3 newScale)
	{
		FxTransform.localScale = newScale;
	}
	
	void Update ()
	{
		if (isUsed)
		{
			timeToSkill += Time.deltaTime;
			if (timeToSkill > timeToPass1 && !didPass1)
			{
				SkillPass1 ();
			}
			
			if (timeToSkill > timeToPass2 && !didPass2)
			{
				SkillPass2();
			}
			
			// timer is tested before it is advanced and was zeroed in ActivateSkill; with
			// timeToFinish 3 the reset happens on the first frame after about 3 s.
			if (timer > timeToFinish[skill.indexLevel])
			{
				ResetScript ();
			}
			// Forces the ball's world rotation to identity each frame, so it does not turn with
			// the hero.
			blindingBall.rotation = Quaternion.identity;
			effectTimer += Time.deltaTime;
			timer += Time.deltaTime;
		}
	}
	private void SkillPass2 ()
	{
		skill.exitSkillState = true;
		exitingSkill = true;
		FX[3].enabled = false;
		didPass2 = true;
	}

	private void ResetScript ()
	{
		if (isUsed)		// avoid multiple use
		{
			for(int i=0; i < FX.Length; i++)
			{
				FX[i].enabled = false;
			}
			exitingSkill = false;
			myTransform.position = new Vector3(5000,0,0);
			FxTransform.localScale = finalScale;
			isUsed = false;

			heroAttributesController.SetCooldown(skill.indexSkill,cooldown[skill.indexLevel]);
			
			didPass1 = didPass2 = false;
			timeToSkill = 0f;
			
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000,0,0);
			
			timer = 0;
			
			skill.ResetScriptz();
		}
		else
		{
			// Even when unused, the object is parked and the failure is reported.
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000,0,0);
			skill.FailSKill();
		}
	}
}
