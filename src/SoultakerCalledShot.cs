/*
 * Runs a homing-shot skill as a timer-driven state machine. StartMe caches the skill, hero and
 * child components and must run before ActivateSkill. ActivateSkill locks the hero, turns it
 * toward the aimed spot and plays attack3; it resets at once if there is no opponent or the
 * opponent is on the "Morto" layer. Each frame, Update advances fSkillPassDuration and moves
 * through the passes. SkillPass1 fires the shot from the hero's attack pivot, and the shot homes
 * in until it is within minDistance of the target. SkillPass2 then applies the effects and pins
 * the paralyze effect to the target. SkillPass3 parks that effect, and ResetScript starts the
 * cooldown.
 */
using UnityEngine;

public class SoultakerCalledShot : MonoBehaviour {

	//Require Atributtes
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;

	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;

	private enum SkillPass {
		Activated,
		SkillPass1,
		SkillPass2,
		SkillPass3
	}

	/// <summary>
	/// Cooldown per skill level, indexed by skill.indexLevel when ResetScript runs.
	/// </summary>
	public float[] cooldown;

	//Skill configure
	private float speed = 6f;
	
	private Transform myTransform;
	private Vector3 disposePosition;
	
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
	
	private Transform target;

	public Transform shot;

	public bool didShot;

	public float minDistance;
	/// <summary>
	/// Time in seconds that the paralyze pass lasts at each level; for example {2, 3} at level 1
	/// gives 3 seconds.
	/// </summary>
	public float[] effectDuration;
	
	/// <summary>
	/// Thresholds are in seconds, compared against fSkillPassDuration: the sound plays after 0.1,
	/// the shot fires after 0.3, and the reset comes 0.2 after SkillPass3.
	/// </summary>
	private float timeActivated = .1f;
	private float timeSkillPass1 = .3f;
	private float timeToFinish = .2f;
	
	public Transform hitEffect;
	public Transform paralyzeEffect;
	public Transform attackPivot;
	
	private bool doingDamage;
	private int skillIndex = -1;
	
	private bool bStarted;
	private bool isUsed;
	private float fSkillPassDuration;
	private SkillPass currentPass;
	
	private bool bActivateSound;

	private float timeSkillPass3;
	
	//Start de script and all atributos 
	void StartMe() {
		// Guarded by bStarted so repeated calls only cache once; disposePosition is the parking
		// spot far below the scene used for idle effects.
		if (!bStarted) {
			disposePosition = new Vector3 (0, -5000, 0);
			skillTargets = GetComponentInChildren<SkillTargets> ();
			skillPosition = GetComponentInChildren<SkillPosition> ();
			
			skillPosition.GetComponent<AudioSource>().dopplerLevel = 1;
			skillPosition.GetComponent<AudioSource>().minDistance = 3;
			skillPosition.GetComponent<AudioSource>().maxDistance = 22;
			
			skill = GetComponent<Skill> ();
			hero = skill.hero;
			heroAnimation = hero.transform.Find ("Graphics").GetComponent<Animation>();
			heroTransform = hero.transform;
			attackPivot = heroTransform.Find (
				"Graphics/AttackPivot");
			paralyzeEffect = transform.Find ("GFX_ParalyzeFX");
			hitEffect = transform.Find ("Hit_Effect");
			myTransform = transform;
			
			didShot = false;
			
			bStarted = true;
		}
	}
	
	public void ActivateSkill (int indexSkill)
	{
		if (isUsed)
			return;
		
		//check if is the correct skillPass
		if (indexSkill != skill.indexSkill)
			return;

		hero.GetComponent<Rigidbody>().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		
		
		isUsed = true;

		target = null;

		// Copied from effectDuration per activation so the paralyze length follows the current
		// level.
		timeSkillPass3 = effectDuration [skill.indexLevel];

		skillTargets.SetCanUseSkill (true);
		skillPosition.SetPositions();
		heroTransform.LookAt (skillPosition.tmpLocation);
		heroAnimation.gameObject.GetComponent<Animation> () ["attack3"].speed = 1.6f;
		heroAnimation.Play ("attack3");
		
		fSkillPassDuration = 0;
		currentPass = SkillPass.Activated;
		
		// When there is no opponent, target stays null and ResetScript runs immediately; because
		// isUsed is already true, that takes the cooldown branch, not FailSKill.
		if (skillPosition.myOpponent != null)
			target = skillPosition.myOpponent.transform;
		
		if (target == null) {
			ResetScript ();
			return;
		}
		
		
		if (target.gameObject.layer == LayerMask.NameToLayer ("Morto")) {
			ResetScript ();
			return;
		}
	}


	void PlaySound ()
	{
		if (skill.sounds [0] != null) {
			AudioManager.instance.Play (skillPosition.GetComponent<AudioSource> (), skill.sounds [0]);
		}
	}
	
	void SkillPass1 ()
	{
		skillPosition.SetPositions();
		
		if (target != null) {
			// The shot is only fired when a target exists; without one, didShot stays false and
			// Update never enters its homing branch.
			shot.gameObject.SetActive(true);
			shot.position = attackPivot.position;
			shot.BroadcastMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);
			didShot = true;
		}
		
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass1;

		// Both Skill flags are raised when the shot leaves, before it lands.
		skill.dontResetOnNextExit = true;
		skill.exitSkillState = true;
	}
	
	void SkillPass2 ()
	{
		shot.BroadcastMessage (DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		if (paralyzeEffect != null) {
			paralyzeEffect.parent = target;
			// Places the effect at the bottom of the target's collider bounds; with a center y of
			// 1 and extents y of 1, it sits at y 0.
			paralyzeEffect.position = target.GetComponent<Collider> ().bounds.center - new Vector3 (
				0, target.GetComponent<Collider> ().bounds.extents.y, 0);
		}
		
		skill.ApplyEffectBuffAgent (target.gameObject);
		skill.ApplyEffectCurrent ();

		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass2;
	}

	void SkillPass3 ()
	{
		if(paralyzeEffect != null){
			paralyzeEffect.parent = myTransform;
			paralyzeEffect.localPosition = disposePosition;
		}
		
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass3;
	}
	
	public void Update ()
	{
		if (!isUsed)
			return;
		
		if (currentPass == SkillPass.Activated) {
			if (!bActivateSound && fSkillPassDuration > timeActivated) {
				bActivateSound = true;
				PlaySound ();
			}
			if (fSkillPassDuration > timeSkillPass1) {
				SkillPass1 ();
			}
		}

		else if (currentPass == SkillPass.SkillPass1 && didShot) {
			// Re-aims every frame so the shot follows a moving target, travelling speed (6) units
			// per second scaled by smoothDeltaTime.
			shot.LookAt(target);
			shot.Translate (shot.forward * speed * Time.smoothDeltaTime, Space.World);
			if (Vector3.Distance (shot.position, target.position) <= minDistance) {
				// didShot is cleared first so the hit is handled only once, even before the pass
				// changes.
				didShot = false;
				if (hitEffect != null) {

					//hit sound
					if (skill.sounds [1] != null) {
						AudioManager.instance.Play (skillPosition.GetComponent<AudioSource> (), skill.sounds [1]);
					}

					hitEffect.position = target.GetComponent<Collider>().bounds.center;
					hitEffect.BroadcastMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);
				}
				shot.gameObject.SetActive(false);
				SkillPass2 ();
			}
		} else if (currentPass == SkillPass.SkillPass2) {
			
			if (fSkillPassDuration > timeSkillPass3) {
				SkillPass3();
			}
			
		} else if (currentPass == SkillPass.SkillPass3 && fSkillPassDuration >= timeToFinish) {
			ResetScript ();
		}
		
		// Added after any pass change, so a pass that just reset its timer to 0 starts at one
		// frame's delta.
		fSkillPassDuration += Time.deltaTime;
	}

	void ResetScript ()
	{
		if (isUsed) {
			shot.BroadcastMessage (DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			hitEffect.BroadcastMessage (DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			if (paralyzeEffect != null) {
				paralyzeEffect.parent = myTransform;
				paralyzeEffect.localPosition = disposePosition;
			}
			bActivateSound = false;
			AttributesController attributesController = hero.GetComponent<AttributesController>();
			attributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			skill.ResetScriptz ();
			isUsed = false;
			target = null;
		} else {
			// Reached only when no activation is in progress.
			skill.FailSKill ();
		}
	}
}
