/*
 * Runs a charge-and-explode skill. The hero rolls inside a wave toward a chosen location, damages
 * agents reported while rolling, explodes on arrival and hops back to its starting point. Update
 * starts the roll after 0.5 s and pins the hero to the wave each frame while isChasing is set. On
 * arrival, Update applies the area effect and starts the return tweens. Those tweens end in
 * FinishSkill, which restarts timeToSkill so that Finished and ResetScript are timed from the
 * landing. StartMe must run first to cache the hero's child objects and their original local
 * transforms.
 */
using UnityEngine;

public class PillbugDFirebomb : MonoBehaviour {

	// Skillz
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private AttributesController heroAttributesController;

	// Scripts
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;

	// Variables
	public float[] cooldown;

	// Objects
	private Transform myTransform;
	private Vector3 disposePosition;

	// Constants
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	
	// Skilleffects
	public SkillEffect[] skillEffectManager;
	
	// GameObjects
	private Collider heroCollider;
	private Transform ultimatePivot;
	/// <summary>
	/// Original local pose of the ball pivot, restored in FinishSkill after the pivot was
	/// reparented to the explosion site.
	/// </summary>
	private Vector3 ultimatePivotLocalPosition;
	private Quaternion ultimatePivotLocalRotation;
	private Renderer ballTrail;
	private Renderer yellowBall;
	private Animation arcBall;
	private Vector3 arcBallOriginalScale;

	private Vector3 target;
	private bool isChasing = false;
	private Vector3 initialPosition;
	private Transform explosionSpriteSheet;
	private TrailRenderer trail;
	private float positionOriginalScale;
	
	private int skillIndex = -1;

	private float height = 1.4f;
	private float time = .6f;
	
	public float explosionArea = 4;
	private float timeToPass1 = 0.5f;
	/// <summary>
	/// Measured from the landing, because FinishSkill resets timeToSkill. That is why it can be
	/// smaller than timeToPass1.
	/// </summary>
	private float timeToPass2 = 0.4f;
	
	private bool bStarted = false;
	
	private float timeToSkill = 0.0f;
	
	private bool didPass1 = false;
	private bool didPass2 = false;
	private bool didChase = false;
	private bool movedBack = false;
	private bool isUsed = false;
	private bool didFinished = false;



	// Metodo que inicia
	void StartMe(){
		if(bStarted){
			return;
		}
		bStarted = true;
		
		// Variaveis base
		disposePosition = new Vector3(0, -5000, 0);
	
		// Objetos
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skillPosition.GetComponent<AudioSource>().dopplerLevel = 1;
		skillPosition.GetComponent<AudioSource>().minDistance = 3;
		skillPosition.GetComponent<AudioSource>().maxDistance = 22;
		skill = GetComponent<Skill>();

		// Objetos na cena
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform = hero.transform;
		// The roll animation plays at 1.5 times normal speed.
		heroAnimation.GetComponent<Animation>()["UltimateBall"].speed = 1.5f;
		heroAttributesController = hero.GetComponent<AttributesController>();
		myTransform = transform;
		heroCollider = hero.GetComponent<Collider>();
		ultimatePivot = heroTransform.Find("Graphics/ultimate_ball");
		ultimatePivotLocalPosition = ultimatePivot.localPosition;
		ultimatePivotLocalRotation = ultimatePivot.localRotation;
		yellowBall = heroTransform.Find("Graphics/ultimate_ball/Pillbug_UltimateBall").GetComponent<Renderer>();
		ballTrail = heroTransform.Find("Graphics/ultimate_ball/Ultimate_BallTrail").GetComponent<Renderer>();
		arcBall = heroTransform.Find("Graphics/ultimate_ball/Plane001").GetComponent<Animation>();
		explosionSpriteSheet = heroTransform.Find("Graphics/ultimate_ball/explosion");
		trail = heroTransform.Find("Graphics/pillbug_trail").GetComponent<TrailRenderer>();
		trail.enabled = false;
		arcBallOriginalScale = arcBall.transform.localScale;
		yellowBall.enabled = false;
		ballTrail.enabled = false;
		arcBall.GetComponent<Renderer>().enabled = false;
		// Only x is stored, and ResetScript restores that value on all three axes.
		positionOriginalScale = skillPosition.transform.localScale.x;

	}

	public void ActivateSkill(int indexSkill) {
		if(isUsed){
			return;
		}
		if(indexSkill != skill.indexSkill)
			return;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		isUsed = true;

		timeToSkill = 0.0f;

		didPass1 = false;
		didPass2 = false;
		didChase = false;
		movedBack = false;
		didFinished = false;

		hero.GetComponent<Rigidbody>().isKinematic = true;
		// Landing point for the return tween in MovePillBugBack.
		initialPosition = heroTransform.position;
		skillIndex = indexSkill;

		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();

		heroAnimation.CrossFade("ultimatein");
	}

	/// <summary>
	/// Starts at 0.5 s. The hero's collider stays off for the whole roll. The ball visuals fade in
	/// from alpha 0 to 0.5 over 0.2 s through UpdateAlpha.
	/// </summary>
	private void SkillPass1(){

		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(),skill.sounds[0],true);

		skillPosition.StartWave();

		isChasing = true;
		heroCollider.enabled = false;
		target = skillPosition.tmpLocation;
		
		heroAnimation.CrossFade("UltimateBall");
		yellowBall.enabled = true;
		ballTrail.enabled = true;
		arcBall.GetComponent<Renderer>().enabled = true;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0,
			"to", .5f,
			"time", .2f,
			"onupdate", "UpdateAlpha",
			"easetype",iTween.EaseType.linear));

	}

	
	void Update () {

		if(isUsed){
			timeToSkill += Time.deltaTime;
			if (timeToSkill >= timeToPass1 && !didPass1){
				didPass1 = true;
				SkillPass1();
			}
			// Gated by movedBack. Counting the landing as time 0, Finished fires at 0.4 s and
			// ResetScript at 1.4 s.
			if (movedBack){
				if (timeToSkill >= timeToPass2 && !didPass2){
					didPass2 = true;
					Finished();
				}
				if (timeToSkill >= timeToPass2 + 1 && !didFinished){
					didFinished = true;
					ResetScript();
				}
			}
			if (isChasing){
				// Arrival is whichever comes first: getting within waveMinDistance of the target,
				// or the wave stopping on its own.
				if (Vector3.Distance(heroTransform.position,target) <= skill.waveMinDistance || !skillPosition.isWaveMoving){
					
					AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), true);
					
					if(skill.sounds[1] != null)
						AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1], false);
					
					if(skill.sounds[2] != null)
						AudioManager.instance.Play(heroAttributesController.soundEffect, skill.sounds[2], false);
					
					// Scales the skill position to explosionArea before the area effect is
					// applied. ResetScript scales it back.
					skillPosition.transform.localScale = new Vector3(explosionArea,explosionArea,explosionArea);
					skillEffectManager[1].ApplyEffectCurrent(); // Aplica o damage na location do ultimate ball
					// Reparenting leaves the ball and explosion visuals at the blast point while
					// the hero hops away.
					ultimatePivot.parent = skillPosition.transform;
					trail.enabled = true;
					arcBall.Play();
					explosionSpriteSheet.SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
					skillPosition.StopWave();
					isChasing = false;
					MovePillBugBack();
					didChase = true;
				} else {
					heroTransform.LookAt(target);
					// While rolling, the hero is carried along with the wave's parent instead of
					// moving by itself.
					heroTransform.position = skillPosition.myParent.position;
				}
			}
		}
	}

	
	/// <summary>
	/// Has an effect only during the roll. Calls at other times are dropped.
	/// </summary>
	public void SetTarget(Transform targ){
		if(isChasing){
			skillEffectManager[0].ApplyEffectCurrentAgent(targ.gameObject);
		}
	}
	
	/// <summary>
	/// The Graphics child rises 1.4 over 0.3 s and starts back down at 0.27 s. Meanwhile the root
	/// moves linearly back to initialPosition over 0.6 s, calling UpdatePosition on each step and
	/// FinishSkill at the end. The main camera shakes for 0.3 s.
	/// </summary>
	private void MovePillBugBack(){
		
		yellowBall.enabled = false;
		ballTrail.enabled = false;
		
		iTween.MoveBy(heroAnimation.gameObject, iTween.Hash("y", height,"time",time/2, "easeType", iTween.EaseType.easeOutCubic));
		iTween.MoveBy(heroAnimation.gameObject, iTween.Hash("y", -height, "time", time/2, "delay",time/2-.03f, "easeType", iTween.EaseType.easeInCubic));
		
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", heroTransform.position,
			"to", initialPosition,
			"time", time,
			"onupdate", "UpdatePosition",
			"onupdatetarget", gameObject,
			"oncomplete", "FinishSkill",
			"oncompletetarget",gameObject,
			"easeType",iTween.EaseType.linear));
		
		iTween.ShakePosition(Camera.main.gameObject, iTween.Hash (
			"y", 0.5f,
			"time",0.3f));
		
	}
	
	
	private void UpdatePosition(Vector3 newPosition){
		heroTransform.position = newPosition;
	}
	
	/// <summary>
	/// Does nothing if the skill was reset before the tween ended. Resetting timeToSkill here
	/// starts the landing timeline that Update checks once movedBack is true.
	/// </summary>
	private void FinishSkill(){

		if(!isUsed)
			return;

		ultimatePivot.parent = heroAnimation.transform;
		ultimatePivot.localPosition = ultimatePivotLocalPosition;
		ultimatePivot.localRotation = ultimatePivotLocalRotation;
		arcBall.GetComponent<Renderer>().enabled = false;
		heroCollider.enabled = true;
		movedBack = true;
		
		timeToSkill = 0;
		
		heroAnimation.Play("ultimateout");
		
	}
	
	/// <summary>
	/// All three visuals share one grey tint, and only the alpha changes.
	/// </summary>
	private void UpdateAlpha(float newAlpha){
		
		Color newColor = new Color(.5f,.5f,.5f,newAlpha);
		ballTrail.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
		yellowBall.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
		arcBall.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
		
	}
	
	/// <summary>
	/// Runs 0.4 s after landing. It returns the hero to physics and turns off the trail and the
	/// explosion.
	/// </summary>
	private void Finished(){
		hero.GetComponent<Rigidbody>().isKinematic = false;
		trail.enabled = false;
		explosionSpriteSheet.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
		skill.exitSkillState = true;
	}
	
	/// <summary>
	/// If the skill is active, it undoes every visual and physical change, sets the cooldown for
	/// the current level and clears isUsed. Otherwise it reports failure. didFinished is cleared by
	/// ActivateSkill rather than here.
	/// </summary>
	private void ResetScript(){
		
		
		if(isUsed){
			didPass1 = false;
			didPass2 = false;
			didChase = false;
			movedBack = false;
			trail.enabled = false;
			timeToSkill = 0;
			hero.GetComponent<Rigidbody>().isKinematic = false;
			arcBall.GetComponent<Renderer>().enabled = false;
			heroCollider.enabled = true;
			yellowBall.enabled = false;
			ballTrail.enabled = false;
			explosionSpriteSheet.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
			myTransform.position = disposePosition;
			skillPosition.transform.localScale = new Vector3(positionOriginalScale,positionOriginalScale,positionOriginalScale);
			AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), true);
			
			arcBall.transform.localScale = arcBallOriginalScale;
			myTransform.position = disposePosition;
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
		} else {
			skill.FailSKill();
		}
	}
}
