/*
 * Turns the hero into a ball that rolls to a target point, explodes, then hops back to where it
 * started. ActivateSkill records the start point and plays the wind-up. At 0.5 s SkillPass1 starts
 * the skill position's wave, and Update then pins the hero to it until it is close enough or the
 * wave stops. That arrival triggers the explosion, and on the server the area damage, and
 * MovePillBugBack tweens the hero home. On completion FinishSkill resets the clock, after which
 * Update calls Finished at 0.4 s and ResetScript at 1.4 s. SetTarget applies contact damage to
 * whatever it is handed while the roll lasts.
 */
using UnityEngine;

public class NetPillbugDFirebomb : MonoBehaviour
{
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private int skillIndex = -1;
	private NetAttributesController heroAttributesController;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	/// <summary>
	/// Return-hop settings: the graphics rise 1.4 units over 0.3 s and fall back over 0.3 s, while
	/// the whole return takes 0.6 s.
	/// </summary>
	private float height = 1.4f;
	private float time = 0.6f;
	/// <summary>
	/// Uniform scale given to the skill position at the explosion.
	/// </summary>
	public float explosionArea = 4f;
	public float[] cooldown;

	private Transform myTransform;
	private Vector3 disposePosition;

	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private SkillEffectManager skillEffectManager;
	private Collider heroCollider;
	

	private Transform ultimatePivot;
	/// <summary>
	/// Local pose of ultimatePivot, saved so FinishSkill can restore it after the pivot is parented
	/// to the impact point.
	/// </summary>
	private Vector3 ultimatePivotLocalPosition;
	private Quaternion ultimatePivotLocalRotation;
	private Renderer ballTrail;
	private Renderer yellowBall;
	private Animation arcBall;
	private Vector3 arcBallOriginalScale;
	private Vector3 target;

	private bool isChasing;
	/// <summary>
	/// Start of the roll; the hop back ends here.
	/// </summary>
	private Vector3 initialPosition;

	private Transform explosionSpriteSheet;
	private TrailRenderer trail;
	/// <summary>
	/// Only the x scale is saved, and ResetScript uses it for all three axes.
	/// </summary>
	private float positionOriginalScale;

	


	private bool bStarted;
	private float timeToSkill;
	private bool didPass1;
	private bool didPass2;
	private bool didChase;
	/// <summary>
	/// Set by FinishSkill; it gates the two end marks in Update.
	/// </summary>
	private bool movedBack;
	private bool isUsed;
	private bool didFinished;
	/// <summary>
	/// timeToPass1 counts from activation; timeToPass2 counts from the clock reset in FinishSkill.
	/// </summary>
	private float timeToPass1 = .5f;
	private float timeToPass2 = .4f;


	private Transform meshToDisable;

	//initialization
	void StartMe()
	{
		// Later calls return at once, so the lookups and saved poses below are captured a single
		// time.
		if (bStarted)
			return;
		bStarted = true;
		disposePosition = new Vector3(0, -5000, 0);
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		AudioSource skillPAudioSource = skillPosition.GetComponent<AudioSource>();
		skillPAudioSource.dopplerLevel = 1f;
		skillPAudioSource.minDistance = 3;
		skillPAudioSource.maxDistance = 22;
		skill = GetComponent<NetSkill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform = hero.transform;
		heroAnimation["UltimateBall"].speed = 1.5f;
		heroAttributesController = hero.GetComponent<NetAttributesController>();
		myTransform = transform;
		skillEffectManager = GetComponentInChildren<SkillEffectManager>();
		heroCollider = hero.GetComponent<Collider>();
		ultimatePivot = heroTransform.Find("Graphics/ultimate_ball");
		// Must be read before any reparenting, or the saved pose would not be the resting one.
		ultimatePivotLocalPosition = ultimatePivot.localPosition;
		ultimatePivotLocalRotation = ultimatePivot.localRotation;
		yellowBall = heroTransform.Find("Graphics/ultimate_ball/Pillbug_UltimateBall").GetComponent<Renderer>();
		ballTrail = heroTransform.Find("Graphics/ultimate_ball/Ultimate_BallTrail").GetComponent<Renderer>();

		arcBall = heroTransform.Find("Graphics/ultimate_ball/Plane001").GetComponent<Animation>();
		explosionSpriteSheet = heroTransform.Find("Graphics/ultimate_ball/explosion");
		trail = heroTransform.Find("Graphics/pillbug_trail").GetComponent<TrailRenderer>();
		meshToDisable=heroTransform.Find("Graphics/burrow_pile_pivot");
		// The trail and ball visuals start hidden and appear only during the roll.
		trail.enabled=false;
		

		arcBallOriginalScale = arcBall.transform.localScale;
		yellowBall.enabled = false;
		ballTrail.enabled = false;
		arcBall.GetComponent<Renderer>().enabled=false;
		positionOriginalScale = skillPosition.transform.localScale.x;

	}

	
	public void ActivateSkill(int indexSkill)
	{
		// Ignored while a use is running or for another skill's index; didFinished is not cleared
		// here but in ResetScript.
		if (isUsed) return;
		if (indexSkill != skill.indexSkill)
			return;

		if (hero.GetComponent<NetAttributesController>().isPlayer)
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		
		isUsed =true;
		timeToSkill = 0;

		didPass1 = false;
		didPass2 = false;
		didChase = false;
		movedBack = false;
		// Captured at activation, before the roll moves the hero.
		initialPosition = heroTransform.position;

		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		heroAnimation.CrossFade("ultimatein");
	}
	
	
	private void SkillPass1()
	{
		if (skill.sounds [0] != null) {
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0],true);
		}

		// The hero collider is turned off for the roll; FinishSkill and ResetScript turn it back
		// on.
		skillPosition.StartWave();
		isChasing = true;
		
		heroCollider.enabled=false;
		
		target = skillPosition.tmpLocation;
		heroAnimation.CrossFade("UltimateBall");
		yellowBall.enabled = true;
		ballTrail.enabled = true;
		arcBall.GetComponent<Renderer>().enabled=true;
		// Fades the ball visuals' alpha from 0 to 0.5 over 0.2 s through UpdateAlpha.
		iTween.ValueTo(gameObject,iTween.Hash("from",0 ,"to",0.5f ,"time",0.2f ,"onupdate","UpdateAlpha"
		                                      ,"easetype",iTween.EaseType.linear));
  
	}
	void Update()
	{
		if (isUsed)
		{
			timeToSkill += Time.deltaTime;
			if (timeToSkill >= timeToPass1 && !didPass1)
			{
				didPass1 = true;
				SkillPass1();
			}
			// After the hop back the clock has been reset, so Finished runs at 0.4 s and
			// ResetScript at 1.4 s.
			if (movedBack)
			{
				if (timeToSkill >= timeToPass2 && !didPass2)
				{
					didPass2 = true;
					Finished();
				}
				if (timeToSkill >= timeToPass2 + 1 && !didFinished)
				{
					didFinished = true;
					ResetScript();
				}
			}
			if (isChasing)
			{
				// The roll ends when the hero is within waveMinDistance of the target or when the
				// wave stops, whichever comes first.
				if (Vector3.Distance(heroTransform.position, target) <= skill.waveMinDistance || !skillPosition.isWaveMoving)
				{
					AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), true);
					if (skill.sounds[1] != null)
						AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1], false);
					if (skill.sounds[2] != null)
						AudioManager.instance.Play(heroAttributesController.soundEffect, skill.sounds[2], false);
					// The area grows to the explosion radius for the explosion's damage (the second effect); ResetScript restores it.
					skillPosition.transform.localScale = new Vector3(explosionArea, explosionArea, explosionArea);
					// Only the server applies damage; clients play the effects only.
					if (uLink.Network.isServer)
						skillEffectManager.GetComponentsInChildren<NetSkillEffect>()[1].ApplyEffectCurrent();
					// The explosion visuals are left at the impact point while the hero hops away.
					ultimatePivot.parent = skillPosition.transform;
					trail.enabled = true;
					arcBall.Play();
					explosionSpriteSheet.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
					skillPosition.StopWave();
					isChasing = false;
					MovePillBugBack();
					didChase = true;
				}
				else
				{
					// While rolling, the hero faces the target and is snapped to the wave's parent
					// each frame.
					heroTransform.LookAt(target);
					heroTransform.position = skillPosition.myParent.position;
				}
			}
		}
	}

	/// <summary>
	/// Applies contact damage through the first NetSkillEffect, only during the roll and only on
	/// the server.
	/// </summary>
	public void SetTarget(Transform targ)
	{
		// Contact damage (the first effect) only while rolling.
		if (isChasing && uLink.Network.isServer)
			skillEffectManager.GetComponentsInChildren<NetSkillEffect>()[0].ApplyEffectCurrentAgent(targ.gameObject);
	}
	
	private void MovePillBugBack()
	{
		yellowBall.enabled = false;
		ballTrail.enabled = false;
		
		
		// Two vertical tweens on the graphics make the hop: up in 0.3 s, and down starting at 0.27
		// s so the two overlap slightly. The root moves linearly back to initialPosition over 0.6
		// s and calls FinishSkill when it arrives.
		iTween.MoveBy (heroAnimation.gameObject, iTween.Hash ("y",height,"time",time/2,"easeType",iTween.EaseType.easeOutCubic));
		iTween.MoveBy (heroAnimation.gameObject, iTween.Hash ("y",-height,"time",time/2,"delay",time/2-0.03f,"easeType",iTween.EaseType.easeInCubic));
		iTween.ValueTo(gameObject,iTween.Hash("from",heroTransform.position,"to",initialPosition,"time",time
		                                      ,"onupdate","UpdatePosition","onupdatetarget",gameObject  ,"oncomplete","FinishSkill"
		                                      ,"oncompletetarget",gameObject ,"easeType",iTween.EaseType.linear));

		iTween.ShakePosition(Camera.main.gameObject,iTween.Hash("y",.5f,"time",.3f));
	}

	/// <summary>
	/// iTween onupdate callback for the return tween.
	/// </summary>
	void UpdatePosition(Vector3 newPosition)
	{
		heroTransform.position = newPosition;
	}

	
	void FinishSkill()
	{
		// A completion that arrives after a reset is ignored.
		if (!isUsed)
			return;
		ultimatePivot.parent = heroAnimation.transform;
		ultimatePivot.localPosition = ultimatePivotLocalPosition;
		ultimatePivot.localRotation = ultimatePivotLocalRotation;

		arcBall.GetComponent<Renderer>().enabled=false;
		heroCollider.enabled=true;
		movedBack = true;
		// Clock reset so the Update end marks count from here.
		timeToSkill = 0;
		
		heroAnimation.Play("ultimateout");
		
	}

	void UpdateAlpha(float newAlpha)
	{
		// The same tint goes to all three ball renderers.
		Color newColor = new Color(0.5f,0.5f,0.5f,newAlpha);
		ballTrail.GetComponent<Renderer>().material.SetColor("_TintColor",newColor);
		
		yellowBall.GetComponent<Renderer>().material.SetColor("_TintColor",newColor);
		
		arcBall.GetComponent<Renderer>().material.SetColor("_TintColor",newColor);
	}
	
	private void Finished()
	{
		trail.enabled=false;
		explosionSpriteSheet.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
		// Lets NetSkill leave its skill state a second before ResetScript runs.
		skill.exitSkillState = true;
	}
	
	private void ResetScript()
	{
		// The cooldown starts here, after the skill ends. With no use in progress, NetSkill is
		// told of a failure through FailSKill instead.
		if (isUsed) {
			
			didPass1 =false;
			didPass2 =false;
			didChase = false;
			movedBack = false;
			trail.enabled=false;
			timeToSkill = 0;
			skillPosition.StopWave();
			
			arcBall.GetComponent<Renderer>().enabled=false;
			heroCollider.enabled=true;
			yellowBall.enabled = false;
			ballTrail.enabled = false;
			explosionSpriteSheet.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			myTransform.position = disposePosition;
			// Undoes the explosion scale set in Update.
			skillPosition.transform.localScale = new Vector3(positionOriginalScale, positionOriginalScale, positionOriginalScale);
			AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), true);
			arcBall.transform.localScale = arcBallOriginalScale;
			myTransform.position = disposePosition;
			didChase = false;
			movedBack = false;
			isUsed =false;
			didFinished = false;
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			isUsed = false;
			skill.ResetScriptz();
		} else {
			
			skill.FailSKill ();
		}
	}
}
