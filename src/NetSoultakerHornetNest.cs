/*
 * Runs an area skill that throws a nest to the targeted spot, then attaches pooled hornet objects
 * to the enemies there. ActivateSkill starts the animation and the cooldown, and Update starts the
 * throw after 0.5 s. SkillPass1 tweens the nest pivot from the hero's attack pivot to the target
 * while the nest hops up and down. When the tween completes it calls SkillPass2, which gathers
 * enemies through NetSkillTargets; SetTargetClient can also add them one at a time. Each enemy
 * gets a hornet and a looping sound, then Update counts durationTimer up to effectDuration, and
 * ResetScript stops the sounds, returns the hornets and stops the tweens.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetSoultakerHornetNest : MonoBehaviour {
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	public float[] cooldown;

	private int skillIndex = -1;

	private Transform attackPivot;
	private Vector3 disposePosition;

	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";

	/// <summary>
	/// Keys for iTween.Hash arguments; UPDATE_POSITION and SKILL_PASS_2 name the methods on this
	/// object that iTween calls during and after the throw tween.
	/// </summary>
	private const string ON_UPDATE = "onupdate";
	private const string ON_COMPLETE = "oncomplete";
	private const string UPDATE_POSITION = "UpdatePosition";
	private const string SKILL_PASS_2 = "SkillPass2";
	private const string TIME = "time";
	private const string DELAY = "delay";
	private const string EASE_TYPE = "easeType";
	private const string FROM = "from";
	private const string TO = "to";

	private Vector3 target;

	public List<Transform> hornets = new List<Transform>();
	/// <summary>
	/// Pool size: with one prefab entry in hornets, StartMe leaves exactly this many instances.
	/// </summary>
	public int maximumHornets = 8;

	public Transform hornetNestPivot;
	public Transform hornetNest;
	public Transform explosionFX;
	public float effectDuration;
	private List<GameObject> affectedTargets = new List<GameObject>();
	/// <summary>
	/// Index of the last target added by SetTargetClient; -1 means none yet in this cast.
	/// </summary>
	private int countTargets = -1;
	/// <summary>
	/// Height in world units of the nest's hop, which lasts movementTime seconds in total.
	/// </summary>
	private float hornetHeight = 1.4f;
	private float movementTime = 0.6f;
	private float durationTimer;

	// Skill Logic
	private bool bStarted = false;
	private bool isUsed = false;
	private float fSkillPassDuration = 0.0f;
	private float timeActivated = 0.35f;
	private float timeSkillPass1 = 0.5f;
	private float timeSkillPass2 = 0.5f;
	private SkillPass currentPass;
	private bool bActivateSound = false;
	public bool applyDamage = false;
	private float timerTick = 1f;

	private void StartMe(){
		if(!bStarted) {
			bStarted = true;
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

			// Swaps the prefab in slot 0 for a parked, activated instance, then clones that
			// instance. hornets must hold at least one entry; with one entry and maximumHornets at
			// 8, the list ends with 8 instances.
			hornets[0] = (Transform)Instantiate(hornets[0], disposePosition, Quaternion.identity);
			hornets[0].BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
			for (int i = 1; i < maximumHornets; i++) {
				hornets.Add((Transform)Instantiate (hornets[0], disposePosition, Quaternion.identity));
			}
		}
	}

	/// <summary>
	/// There is no check here that indexSkill matches skill.indexSkill. The cooldown starts at
	/// once, and countTargets is reset for SetTargetClient.
	/// </summary>
	private void ActivateSkill(int indexSkill){
		// Activation Logic
		if(isUsed)
			return;

		fSkillPassDuration = 0;
		currentPass = SkillPass.Activated;
		if (hero.GetComponent<NetAttributesController>().isPlayer)
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

		isUsed = true;
		skillPosition.SetPositions();

		skillTargets.SetCanUseSkill(true);
		heroTransform.LookAt(skillPosition.tmpLocation);
		heroAnimation.CrossFade("hornet nest");
		countTargets = -1;
		skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
	}

	void Update() {
		if (isUsed) {
			// The timer is incremented before the checks, so the throw starts on the first frame
			// at or after 0.5 s.
			fSkillPassDuration += Time.deltaTime;

			if(currentPass == SkillPass.Activated) {
				if (fSkillPassDuration >= timeActivated && !bActivateSound) {
					bActivateSound = true;
					PlaySound ();
				}

				if (fSkillPassDuration >= timeSkillPass1) {
					SkillPass1 ();
				}
			}

			// SkillPass2 sets applyDamage; durationTimer counts only while it is set and is
			// cleared in ResetScript.
			if (applyDamage) {
				durationTimer += Time.deltaTime;
				if(durationTimer >= effectDuration){
					for(int i = 0; i < affectedTargets.Count; i++){
						// Only sources still playing the hornet clip are faded, so a target whose
						// sound source now plays another clip is left alone.
						if(skill.sounds[2] != null && affectedTargets[i].GetComponent<NetAttributesController>().soundEffect != null && affectedTargets[i].GetComponent<NetAttributesController>().soundEffect.clip == skill.sounds[2])
							AudioManager.instance.FadeOutSource(affectedTargets[i].GetComponent<NetAttributesController>().soundEffect);
					}
					applyDamage = false;
					ResetScript();
				}
			}
		}
	}

	private void PlaySound(){
		if (skill.sounds [0] != null)
			AudioManager.instance.Play (skillPosition.GetComponent<AudioSource> (), skill.sounds [0], false);
	}

	private enum SkillPass{
		Activated = 0,
		SkillPass1 = 1,
		SkillPass2 = 2
	}
	
	private void SkillPass1(){
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass1;

		hornetNest.localPosition = Vector3.zero;
		target = skillPosition.tmpLocation;
		// Hop: up 1.4 over 0.3 s easing out, then down 1.4 over 0.3 s starting at 0.27 s, so the
		// two moves overlap by 0.03 s.
		iTween.MoveBy(hornetNest.gameObject, iTween.Hash("y", hornetHeight, TIME, movementTime/2, EASE_TYPE, iTween.EaseType.easeOutCubic));
		iTween.MoveBy(hornetNest.gameObject, iTween.Hash("y", -hornetHeight, "time", movementTime/2, DELAY, 
		                                                 movementTime/2 - 0.03f, EASE_TYPE, iTween.EaseType.easeInCubic));


		// Moves the pivot linearly from the attack pivot to the target over 0.6 s, calling
		// UpdatePosition with each interpolated point and SkillPass2 when done.
		iTween.ValueTo(gameObject, iTween.Hash(FROM, attackPivot.position, TO, target,
		                                       TIME, movementTime, ON_UPDATE, UPDATE_POSITION,
		                                       ON_COMPLETE, SKILL_PASS_2, EASE_TYPE, iTween.EaseType.linear));
	}

	private void SkillPass2(){
		// SkillPass2 arrives by iTween callback, so it returns if the cast was reset before the
		// tween ended.
		if (!isUsed)
			return;
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass2;
		skill.exitSkillState = true;
		if (skill.sounds [1] != null)
			AudioManager.instance.Play (skillPosition.GetComponent<AudioSource> (), skill.sounds [1], false);

		// Targets beyond the pool size get no hornet. affectedTargets[i] lines up only because
		// ResetScript leaves the list empty for the next cast.
		for(int i = 0; i < skillTargets.GetEnemyTargets(hero.layer).Count; i++){
			if(i < hornets.Count){
				affectedTargets.Add(skillTargets.GetEnemyTargets(hero.layer)[i]);
				if(skill.sounds[2] != null)
					AudioManager.instance.Play(affectedTargets[i].GetComponent<NetAttributesController>().soundEffect, skill.sounds[2], true);
				// Each hornet sits at its target's origin with zero world rotation.
				hornets[i].parent = affectedTargets[i].transform;
				hornets[i].localPosition = Vector3.zero;
				hornets[i].eulerAngles = Vector3.zero;
			}
		}

		// Starts the duration countdown in Update; the nest and its pivot are parked once the
		// explosion fires.
		applyDamage = true;
		explosionFX.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		hornetNestPivot.position = disposePosition;
		hornetNest.position = disposePosition;
	}

	/// <summary>
	/// Adds one target per call, starting at index 0 because ActivateSkill sets countTargets to -1.
	/// Calls beyond the pool size are counted but ignored. Indexing affectedTargets by countTargets
	/// holds only while this method is the sole one adding to it in a cast.
	/// </summary>
	public void SetTargetClient(GameObject paramTarget){
		countTargets ++;
		if (countTargets < hornets.Count) {
			affectedTargets.Add (paramTarget);
			if (skill.sounds [2] != null)
				AudioManager.instance.Play (affectedTargets [countTargets].GetComponent<NetAttributesController> ().soundEffect, skill.sounds [2], true);
			hornets [countTargets].parent = affectedTargets [countTargets].transform;
			hornets [countTargets].localPosition = Vector3.zero;
			hornets [countTargets].eulerAngles = Vector3.zero;
		}
	}

	/// <summary>
	/// onupdate callback for the throw tween; it receives the interpolated position.
	/// </summary>
	private void UpdatePosition(Vector3 newPosition) {
		hornetNestPivot.position = newPosition;
	}

	
	/// <summary>
	/// Stopping both tweens keeps a pending oncomplete from calling SkillPass2 after the reset. If
	/// isUsed is false, the failure is reported through FailSKill instead.
	/// </summary>
	private void ResetScript(){
		if (isUsed) {
			bActivateSound = false;
			durationTimer = 0;
			for(int i = 0; i < affectedTargets.Count; i++){
				// Only sources still playing the hornet clip are stopped.
				if(skill.sounds[2] != null && affectedTargets[i].GetComponent<NetAttributesController>().soundEffect != null && affectedTargets[i].GetComponent<NetAttributesController>().soundEffect.clip == skill.sounds[2])
					AudioManager.instance.Stop(affectedTargets[i].GetComponent<NetAttributesController>().soundEffect, true);
			}
			affectedTargets.Clear();
			foreach(Transform t in hornets){
				t.parent = null;
				t.position = disposePosition;
			}
			iTween.Stop (gameObject);
			iTween.Stop(hornetNest.gameObject);
			hornetNestPivot.position = disposePosition;

			skill.ResetScriptz ();
			
			isUsed = false;
		} else {
			skill.FailSKill ();
		}
	}
}
