/*
 * Runs a hornet nest skill that lobs a nest to the aimed spot and then latches hornets onto the
 * enemies there. StartMe builds a pool of maximumHornets hornet instances parked at
 * disposePosition. ActivateSkill turns the hero and starts the "hornet nest" animation. After 0.5
 * seconds, Update calls SkillPass1, which uses iTween to move the nest pivot linearly from the
 * attack pivot to the target. A vertical hop is layered on the nest during that flight. When the
 * flight tween completes, it calls SkillPass2, which attaches one hornet per enemy target, starts
 * looping sounds and applies the effects. Update then counts effectDuration and calls ResetScript,
 * which stops the sounds, returns the hornets to the pool and sets the cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoultakerHornetNest : MonoBehaviour {
	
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
		SkillPass2
	}
	
	public float[] cooldown;
	private Transform attackPivot;
	private Vector3 disposePosition;

	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
	const string ON_UPDATE = "onupdate";
	const string ON_COMPLETE = "oncomplete";
	const string UPDATE_POSITION = "UpdatePosition";
	const string SKILL_PASS_2 = "SkillPass2";
	const string TIME = "time";
	const string DELAY = "delay";
	const string EASE_TYPE = "easeType";
	const string FROM = "from";
	const string TO = "to";
	
	private Vector3 target;
	
	public Transform hornetNestPivot;
	public Transform hornetNest;
	public Transform explosionFX;
	public float effectDuration;
	private float durationTimer;
	
	private bool bStarted;
	private bool isUsed;
	private float fSkillPassDuration;
	private SkillPass currentPass;
	
	private bool bActivateSound;
	/// <summary>
	/// While true, Update counts durationTimer toward effectDuration; it is set by SkillPass2 and
	/// cleared before ResetScript.
	/// </summary>
	public bool applyDamage;

	private float timerEffect;

	private int skillIndex = -1;
	
	/// <summary>
	/// Must hold at least one prefab entry; StartMe replaces entry 0 with an instance and clones
	/// that instance.
	/// </summary>
	public List<Transform> hornets = new List<Transform>();
	public int maximumHornets = 8;
	private float hornetHeight = 1.4f;
	private float movementTime = .6f;
	private List<GameObject> affectedTargets = new List<GameObject>();
	
	private float timeActivated = .35f;
	private float timeSkillPass1 = .5f;
	private float timeSkillPass2 = .5f;

	private float timerTick = 1;
	
	//Start de script and all atributos 
	void StartMe() {
		if (!bStarted) {
			bStarted = true;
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
			
			// The clones are made from the already activated instance, so they inherit its state;
			// starting from one entry, the list ends with maximumHornets items, for example 8.
			hornets [0] = (Transform)Instantiate (hornets [0], disposePosition, Quaternion.identity);
			hornets [0].BroadcastMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);
			for (int i = 1; i < maximumHornets; i++) {
				hornets.Add ((Transform)Instantiate (hornets [0], disposePosition, Quaternion.identity));
			}
		}
	}
	
	void ActivateSkill (int indexSkill) {
		if (isUsed)
			return;

		fSkillPassDuration = 0;
		currentPass = SkillPass.Activated;

		hero.GetComponent<Rigidbody>().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		
		
		isUsed = true;
		
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill (true);
		heroTransform.LookAt (skillPosition.tmpLocation);
		heroAnimation.CrossFade ("hornet nest");
	}

	void Update () {
		if (!isUsed)
			return;
		
		// Incremented before the checks, so the thresholds use >=.
		fSkillPassDuration += Time.deltaTime;
		
		if (currentPass == SkillPass.Activated) {
			if (fSkillPassDuration >= timeActivated && !bActivateSound) {
				bActivateSound = true;
				PlaySound ();
			}
			if (fSkillPassDuration >= timeSkillPass1) {
				SkillPass1 ();
			}
		} 
		if (applyDamage) {
			durationTimer += Time.deltaTime;
			timerEffect += Time.deltaTime;	

			if (durationTimer >= effectDuration){
				//sound 3
				for (int i = 0; i < affectedTargets.Count; i++) {
					// Fades only sources that are still playing the looping clip sounds[2], so a
					// target's source playing some other clip is left alone.
					if (skill.sounds[2] != null && affectedTargets[i].GetComponent<AttributesController>().soundEffect != null && affectedTargets[i].GetComponent<AttributesController>().soundEffect.clip == skill.sounds[2]) {
						AudioManager.instance.FadeOutSource (affectedTargets[i].GetComponent<AttributesController>().soundEffect);
					}
				}
				applyDamage = false;
				ResetScript ();
			}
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
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass1;
		hornetNest.localPosition = Vector3.zero;
		target = skillPosition.tmpLocation;
		// The two MoveBy tweens make a hop of hornetHeight on the nest. With movementTime 0.6, it
		// rises for 0.3 seconds and then falls for 0.3 seconds starting at 0.27, so it lands at
		// about 0.57, just before the pivot's 0.6-second flight ends.
		iTween.MoveBy (hornetNest.gameObject, iTween.Hash ("y", hornetHeight, TIME, movementTime / 2f, EASE_TYPE, iTween.EaseType.easeOutCubic));
		iTween.MoveBy (hornetNest.gameObject, iTween.Hash ("y", -hornetHeight, TIME, movementTime / 2f, DELAY, movementTime / 2f - .03f, EASE_TYPE, iTween.EaseType.easeInCubic));
		// iTween sends UpdatePosition with each interpolated Vector3 and calls SkillPass2 by name
		// when the tween completes.
		iTween.ValueTo(gameObject, iTween.Hash (FROM, attackPivot.position, TO, target, TIME, movementTime, ON_UPDATE, UPDATE_POSITION, ON_COMPLETE, SKILL_PASS_2, EASE_TYPE, iTween.EaseType.linear));
	}

	void SkillPass2 ()
	{
		// Guards against a completion callback arriving after a reset.
		if (!isUsed)
			return;
		
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass2;

		skill.exitSkillState = true;
		
		//explosion sound
		if (skill.sounds[1] != null) {
			AudioManager.instance.Play (skillPosition.GetComponent<AudioSource> (), skill.sounds[1]);
		}
		
		// affectedTargets is empty here because ResetScript clears it, so affectedTargets[i] is
		// the entry just added. With 10 enemies and 8 hornets, only the first 8 are affected.
		for (int i = 0; i < skillTargets.GetEnemyTargets(hero.layer).Count; i++)
		{
			if (i < hornets.Count) {
				affectedTargets.Add (skillTargets.GetEnemyTargets(hero.layer) [i]);
				
				//loop explosion sound per hornet attak
				if (skill.sounds [2] != null) {
					AudioManager.instance.Play (affectedTargets [i].GetComponent<AttributesController> ().soundEffect, skill.sounds [2], true);
				}

				// Parents the hornet to the target at its origin with zero rotation so it moves
				// with the target.
				hornets [i].parent = affectedTargets [i].transform;
				hornets [i].localPosition = Vector3.zero;
				hornets [i].eulerAngles = Vector3.zero;
			}
		}
		
		applyDamage = true;

		skill.ApplyHealthOverTime ();
		skill.ApplyEffectBuff ();

		explosionFX.SendMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);

		// The nest and its pivot are parked as soon as the hornets take over.
		hornetNestPivot.position = disposePosition;
		hornetNest.position = disposePosition;

	}
	
	void UpdatePosition(Vector3 newPosition)
	{
		hornetNestPivot.position = newPosition;
	}
	
	void ResetScript ()
	{
		if (isUsed) {
			bActivateSound = false;
			AttributesController attributesController = hero.GetComponent<AttributesController>();
			attributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			durationTimer = 0;
			timerEffect = 0;
			for (int i = 0; i < affectedTargets.Count; i++) {
				if (skill.sounds[2] != null && affectedTargets[i].GetComponent<AttributesController>().soundEffect != null && affectedTargets[i].GetComponent<AttributesController>().soundEffect.clip == skill.sounds[2]) {
					AudioManager.instance.Stop (affectedTargets[i].GetComponent<AttributesController>().soundEffect, true);
				}
			}
			affectedTargets.Clear();
			// Hornets are unparented before parking so they stop following their former targets.
			foreach (Transform tHornet in hornets) {
				tHornet.parent = null;
				tHornet.position = disposePosition;
			}
			// Cancels any pending tweens so UpdatePosition and SkillPass2 cannot fire after the
			// reset.
			iTween.Stop(gameObject);
			iTween.Stop(hornetNest.gameObject);
			hornetNestPivot.position = disposePosition;
			skill.ResetScriptz ();
			isUsed = false;
		} else {
			skill.FailSKill ();
		}
	}
}
