/*
 * Runs a single-target projectile skill as a timed state machine. ActivateSkill takes the opponent
 * from NetSkillPosition, starts the attack animation and sets the cooldown. Update then moves
 * through the passes by fSkillPassDuration, which each pass sets back to zero. The shot flies from
 * the hero's attack pivot toward the target; on arrival the hit effect fires and a paralyze effect
 * is parented to the target for the current level's effectDuration. ResetScript parks the effects
 * and hands control back to NetSkill, and every method relies on the references StartMe caches.
 */
using UnityEngine;

public class NetSoultakerCalledShot : MonoBehaviour {
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	public float[] cooldown;

	private int skillIndex = -1;

	private Transform myTransform;
	/// <summary>
	/// Park position at y = -5000; the paralyze effect is moved here, under this object, when not
	/// in use.
	/// </summary>
	private Vector3 disposePosition;

	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";

	private Transform target;
	public Transform shot;
	public bool didShot;
	/// <summary>
	/// Units per second along the shot's facing: at 6 and a 0.02 s frame, the shot advances 0.12
	/// units.
	/// </summary>
	private float speed = 6.0f;
	public float minDistance;
	public float[] effectDuration;

	public Transform hitEffect;
	public Transform paralyzeEffect;
	public Transform attackPivot;

	private bool doingDamage = false;

	// Skill Logic
	private bool bStarted = false;
	private bool isUsed = false;
	private float fSkillPassDuration = 0.0f;
	private float timeActivated = 0.1f;
	private float timeSkillPass1 = 0.3f;
	private float timeSkillPass3 = 0;
	private float timeToFinish = 0.2f;
	private SkillPass currentPass;
	private bool bActivateSound = false;

	/// <summary>
	/// One-time setup guarded by bStarted: caches the skill, hero and child components, and finds
	/// the attack pivot and the paralyze and hit effects by path.
	/// </summary>
	private void StartMe(){
		if(!bStarted){
			disposePosition = new Vector3(0,-5000,0);
			skillTargets = GetComponentInChildren<NetSkillTargets>();
			skillPosition = GetComponentInChildren<NetSkillPosition>();

			AudioSource audioSource = skillPosition.GetComponent<AudioSource>();
			audioSource.dopplerLevel = 1;
			audioSource.minDistance = 3;
			audioSource.maxDistance = 22;

			skill = GetComponent<NetSkill>();
			hero = skill.hero;
			heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
			heroTransform = hero.transform;
			attackPivot = heroTransform.Find("Graphics/AttackPivot");
			paralyzeEffect = transform.Find("GFX_ParalyzeFX");
			hitEffect = transform.Find("Hit_Effect");

			myTransform = transform;
			didShot = false;
			bStarted = true;
		}
	}

	public void ActivateSkill(int indexSkill){
		// Activation Logic
		if(isUsed)
			return;
		if (indexSkill != skill.indexSkill)
			return;

		if (hero.GetComponent<NetAttributesController>().isPlayer)
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

		isUsed = true;
		target = null;

		// SkillPass2 lasts this long, so the paralyze effect stays on the target for the level's
		// effectDuration entry.
		timeSkillPass3 = effectDuration[skill.indexLevel];

		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();


		heroTransform.LookAt(skillPosition.tmpLocation);
		heroAnimation["attack3"].speed = 1.6f;
		heroAnimation.Play("attack3");
		fSkillPassDuration = 0;
		currentPass = SkillPass.Activated;

		if (skillPosition.myOpponent != null)
			target = skillPosition.myOpponent.transform;
		// With no opponent, or a target on the "Morto" layer, the cast ends here. isUsed is
		// already true, so ResetScript takes its cleanup branch, and the cooldown below is never
		// set.
		if (target == null) {
			ResetScript ();
			return;
		}

		if (target.gameObject.layer == LayerMask.NameToLayer ("Morto")) {
			ResetScript ();
			return;
		}
		
		skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
	}

	private void PlaySound(){
		if (skill.sounds [0] != null)
			AudioManager.instance.Play (skillPosition.GetComponent<AudioSource> (), skill.sounds [0], false);
	}
	
	private void SkillPass1(){
		skillPosition.SetPositions();

		// didShot turns true only with a live target, and Update moves the shot only while it is
		// set.
		if (target != null) {
			shot.gameObject.SetActive (true);
			shot.position = attackPivot.position;
			shot.BroadcastMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);
			didShot = true;
		}


		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass1;
		skill.exitSkillState = true;
	}
	
	private void SkillPass2(){
		shot.BroadcastMessage (DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		if (paralyzeEffect != null) {
			Collider col = target.GetComponent<Collider> ();
			paralyzeEffect.parent = target;
			// Puts the effect at the bottom of the target's collider bounds: a center y of 1.0
			// with an extent y of 1.0 gives y 0.
			paralyzeEffect.position = col.bounds.center - new Vector3(0, col.bounds.extents.y, 0);
		}
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass2;
	}

	private void SkillPass3(){
		if(paralyzeEffect != null){
			paralyzeEffect.parent = myTransform;
			paralyzeEffect.localPosition = disposePosition;
		}
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass3;
	}


	// Update is called once per frame
	public void Update () {
		if (isUsed) {
			if (currentPass == SkillPass.Activated) {
				if (!bActivateSound && fSkillPassDuration > timeActivated) {
					bActivateSound = true;
					PlaySound ();
				}
				// The passes are checked before the timer is incremented, so a pass that zeroes
				// fSkillPassDuration still gets this frame's deltaTime added.
				if (fSkillPassDuration > timeSkillPass1){
					SkillPass1 ();
				}
			} else if (currentPass == SkillPass.SkillPass1 && didShot) {
				shot.LookAt (target);
				shot.Translate (shot.forward * speed * Time.smoothDeltaTime, Space.World);
				if(Vector3.Distance(shot.position, target.position) <= minDistance){
					didShot = false;
					if(hitEffect != null){
						if(skill.sounds[1] != null)
							AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1], false);
						hitEffect.position = target.GetComponent<Collider>().bounds.center;
						hitEffect.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
					}
					shot.gameObject.SetActive(false);
					SkillPass2();
				}
			} else if (currentPass == SkillPass.SkillPass2) {
				// timeSkillPass3 is the level's effectDuration, set in ActivateSkill.
				if(fSkillPassDuration > timeSkillPass3){
						SkillPass3 ();
				}
			} else if (currentPass == SkillPass.SkillPass3 && fSkillPassDuration >= timeToFinish) {
					ResetScript();
			} 
			fSkillPassDuration += Time.deltaTime;
		}
	}

	private enum SkillPass{
		Activated = 0,
		SkillPass1 = 1,
		SkillPass2 = 2,
		SkillPass3 = 3
	}

	/// <summary>
	/// Used both to end a finished cast and to abort one from ActivateSkill. When isUsed is false
	/// it reports through FailSKill instead of cleaning up.
	/// </summary>
	private void ResetScript(){
		if (isUsed) {
			shot.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			hitEffect.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			if(paralyzeEffect != null){
				paralyzeEffect.parent = myTransform;
				paralyzeEffect.localPosition = disposePosition;
			}
			bActivateSound = false;
			skill.ResetScriptz ();

			isUsed = false;
			target = null;
		} else {
			skill.FailSKill ();
		}
	}
}
