/*
 * Runs a blinding-light skill built from four renderers on the hero: the fire and two planes
 * inside the blinding ball, plus a sky mesh. ActivateSkill hides them, restores the ball's scale,
 * starts the cooldown and plays "blinding". Past 0.5 s SkillPass1 shows all four, grows the ball
 * from zero back to its stored scale through an iTween that calls UpdateScale, plays the sky
 * animation and enables targeting. Past 1.25 s SkillPass2 raises exitSkillState and hides the sky
 * mesh, and once timer exceeds timeToFinish for the level, ResetScript restores everything;
 * StartMe must run first.
 */
using UnityEngine;
using System.Security.Cryptography;

public class NetPaladinBlindingLight : MonoBehaviour {
	private const string ACTIVATE = "Activate";
	private const string SKY_LIGHT_ANIM = "blinding_sky_anima";
	private const string FROM = "from";
	private const string TO = "to";
	private const string TIME = "time";
	private const string ON_UPDATE = "onupdate";
	private const string UPDATE_SCALE = "UpdateScale";
	private const string EASY_TYPE = "easytype";
	
	private GameObject hero;
	private bool isUsed;
	
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	
	/// <summary>
	/// Fixed slots: 0 is the fire, 1 and 2 the ball planes, 3 the sky mesh; SkillPass2 and the
	/// skyLight lookup rely on slot 3 being the sky mesh.
	/// </summary>
	private Renderer[] FX = new Renderer[4];
	public TrailRenderer[] trails;
	private float effectTimer = 0.0f;
	
	public float[] timeToFinish;
	private float timer = 0.0f;
	
	public float[] cooldown;
	
	private Vector3 targetPosition;
	
	private NetAttributesController heroAttributesController;
	private Transform myTransform;
	/// <summary>
	/// The parent of blinding_plane1 is the blindingball transform, so scaling it scales all three
	/// ball renderers together.
	/// </summary>
	private Transform FxTransform; //fx scale
	private Animation heroAnimation;
	private Animation skyLight;
	private Transform blindingBall;
	private Vector3 initialScale;
	private Vector3 finalScale;
	
	private bool bStarted = false;
	private float timeToSkill;
	private float timeToPass1 = 0.5f;
	private float timeToPass2 = 1.25f;
	private float scallingTime = 0.5f;
	private bool didPass1;
	private bool didPass2;
	private bool exitingSkill;

	private void StartMe()
	{
		if(bStarted) return;

		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();

		skill = GetComponent<NetSkill>();
		hero = skill.hero;
		
		heroAttributesController = hero.GetComponent<NetAttributesController>();
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		
		myTransform = transform;
		blindingBall = hero.transform.Find("Graphics/blindingball");
		
		FX[0] = hero.transform.Find("Graphics/blindingball/blinding_fire").GetComponent<Renderer>();
		
		FX[1] = hero.transform.Find("Graphics/blindingball/blinding_plane2").GetComponent<Renderer>();
		
		FX[2] = hero.transform.Find("Graphics/blindingball/blinding_plane1").GetComponent<Renderer>();
		
		FX[3] = hero.transform.Find("Graphics/blinding_meshsky").GetComponent<Renderer>();
		
		FxTransform = FX[2].transform.parent;
		
		initialScale = new Vector3(0.0f,0.0f,0.0f);
		// The scale set on the ball at setup is the end point of each grow tween and the value
		// restored on activation and on reset.
		finalScale = FxTransform.localScale;

		skyLight = FX[3].GetComponent<Animation>();
		
		bStarted = true;
	}
	
	
	public void ActivateSkill (int indexSkill)
	{
		if(isUsed) return;
		if(indexSkill!=skill.indexSkill) return;
		
		for(int i=0;i<FX.Length;i++)
		{
			FX[i].enabled = false;
		}

		timer = 0.0f;
		myTransform.position = new Vector3(5000,0,0);

		FxTransform.localScale = finalScale;
		
		isUsed = false;
		// The cooldown is set here and set again in ResetScript.
		heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);

		didPass1 = false;
		didPass2 = false;

		timeToSkill = 0.0f;
		
		skillPosition.updatePosition = false;
		transform.position = new Vector3(5000, 0, 0);
		
		if (hero.GetComponent<NetAttributesController>().isPlayer) hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		
		isUsed = true;
		
		heroAnimation.CrossFade("blinding");

		targetPosition = skillPosition.tmpLocation;
		targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
		
	}
	
	public void SkillPass1()
	{
		FxTransform.localScale = initialScale;
		
		// Over scallingTime (0.5 s) iTween passes interpolated Vector3 values from zero to
		// finalScale to UpdateScale on this object.
		iTween.ValueTo(gameObject, iTween.Hash(FROM, initialScale, TO, finalScale, TIME, scallingTime, ON_UPDATE, UPDATE_SCALE, EASY_TYPE, iTween.EaseType.linear));
		
		for(int i=0;i<FX.Length;i++)
		{
			FX[i].enabled = true;
			FX[i].BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		}
		
		skyLight.Play(SKY_LIGHT_ANIM);
		
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
		
		didPass1 = true;

		// The sound comes 0.1 s later and is dropped if the skill has been reset by then.
		Invoke("PlaySound", 0.1f);
	}

	private void PlaySound()
	{
		if(!isUsed) return;


		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
	}

	/// <summary>
	/// iTween callback for the grow tween started in SkillPass1.
	/// </summary>
	private void UpdateScale(Vector3 newScale)
	{
		FxTransform.localScale = newScale;
	}
	
	void Update ()
	{
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;

			if(timeToSkill>timeToPass1 && !didPass1)
			{
				SkillPass1();
			}
			
			if(timeToSkill>timeToPass2 && !didPass2)
			{
				SkillPass2();
			}
			
			// timer is advanced only after this check, so with timeToFinish 3 the reset comes on
			// the first frame that starts with timer above 3; timeToSkill, advanced at the top,
			// drives the passes instead.
			if(timer > timeToFinish[skill.indexLevel])
			{
				ResetScript();	
			}
			
			// Forced to world identity every frame so the ball keeps a fixed orientation whichever
			// way the hero faces.
			blindingBall.rotation = Quaternion.identity;
			effectTimer += Time.deltaTime;
			timer += Time.deltaTime;
		}
	}
	
	private void SkillPass2()
	{
		skill.exitSkillState = true;
		exitingSkill = true;
		FX[3].enabled = false;

		didPass2 = true;
	}
	
	/// <summary>
	/// Both branches stop position updates and park at x = 5000; a running use also hides all four
	/// renderers, restores the scale, clears the pass flags and both clocks and calls ResetScriptz,
	/// while an idle call goes to FailSKill.
	/// </summary>
	private void ResetScript()
	{
		if(isUsed)
		{
			for(int i=0;i<FX.Length;i++)
			{
				FX[i].enabled = false;
			}
			
			exitingSkill = false;
			
			myTransform.position = new Vector3(5000,0,0);
			
			FxTransform.localScale = finalScale;
			
			isUsed = false;
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);

			didPass1 = false;
			didPass2 = false;

			timeToSkill = 0.0f;
			
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000, 0, 0);
			
			timer = 0.0f;
			skill.ResetScriptz();
		}
		
		else
		{
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000, 0, 0);
			skill.FailSKill();
		}
	}
}
