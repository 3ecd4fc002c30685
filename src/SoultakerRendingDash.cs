/*
 * Runs a dash skill in which the hero rides a moving wave to the aimed spot with its blades shown.
 * After StartMe caches references, ActivateSkill plays the start animation at speed 2.5 and marks
 * the hero invisible. Once 0.4 seconds have passed, SkillPass1 starts the wave, disables the hero
 * collider and shows the blades and trails. While isChasing is true, Update snaps the hero to
 * skillPosition.myParent each frame. The chase ends when the hero is within waveMinDistance of the
 * target or the wave stops, and a collision on this object ends it too. SkillPass2 then fades the
 * blades, and Finished resets the skill 0.3 seconds later.
 */
using UnityEngine;

public class SoultakerRendingDash : MonoBehaviour {

	//Require Atributtes
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private AttributesController heroAttributesController;
	
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	
	private enum SkillPass {
		Activated,
		SkillPass1,
		SkillPass2,
		SkillPass3
	}
	
	public float[] cooldown;

	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
	
	private Collider heroColider;
	private Vector3 target;
	private bool isChasing;

	private SkillEffectManager skillEffectManager;

	/// <summary>
	/// Filled by StartMe from fixed bone paths under the hero's Graphics, one knife per hand.
	/// </summary>
	public Animation[] blades = new Animation[2];

	public Transform trails;

	private bool bStarted;
	private bool isUsed;
	private float fSkillPassDuration;
	private SkillPass currentPass;

	private bool bActivateSound;

	private Vector3 disposePosition;
	
	private int skillIndex = -1;
	
	private float timeActivated = .25f;
	private float timeSkillPass1 = .4f;
	private float timeToFinish = .3f;
	
	//Start de script and all atributos 
	void StartMe() {
		if (!bStarted) {
			disposePosition = new Vector3 (0, -5000, 0);
			bStarted = true;
			
			skillTargets = GetComponentInChildren<SkillTargets> ();
			skillPosition = GetComponentInChildren<SkillPosition> ();
			
			skillPosition.GetComponent<AudioSource>().dopplerLevel = 1;
			skillPosition.GetComponent<AudioSource>().minDistance = 3;
			skillPosition.GetComponent<AudioSource>().maxDistance = 22;
			
			skill = GetComponent<Skill> ();
			hero = skill.hero;
			heroAnimation = hero.transform.Find ("Graphics").GetComponent<Animation>();
			heroTransform = hero.transform;
			heroAttributesController = hero.GetComponent<AttributesController>();
			heroColider = hero.GetComponent<Collider>();
			isChasing = false;
			
			skillEffectManager = GetComponentInChildren<SkillEffectManager> ();

			blades[0] = hero.transform.Find ("Graphics/Base HumanPelvis/Base HumanSpine1/Base HumanSpine2/Base HumanSpine3/Base HumanRibcage/Base HumanLCollarbone/Base HumanLUpperarm/Base HumanLForearm/Base HumanLPalm/rending leap_knife").GetComponent<Animation> ();
			blades[1] = hero.transform.Find ("Graphics/Base HumanPelvis/Base HumanSpine1/Base HumanSpine2/Base HumanSpine3/Base HumanRibcage/Base HumanRCollarbone/Base HumanRUpperarm/Base HumanRForearm/Base HumanRPalm/rending leap_knife").GetComponent<Animation> ();

			trails = hero.transform.Find ("Graphics/rending_dash_trails");

			target = new Vector3 ();
		}
	}

	public void SetTarget(Transform targ){
		// Applies every effect held by the child SkillEffectManager to the given transform's
		// object.
		foreach (SkillEffect skillEffect in skillEffectManager.skillEffects) {
			skillEffect.ApplyEffectCurrentAgent(targ.gameObject);
		}	
	}
	
	public void ActivateSkill (int indexSkill)
	{
		if (isUsed)
			return;
		
		//check if is the correct skillPass
		if (indexSkill != skill.indexSkill)
			return;

		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		
		
		isUsed = true;
		skillTargets.SetCanUseSkill (true);
		skillPosition.SetPositions();
		
		// The Rigidbody stays kinematic through the dash and is released only in ResetScript.
		skill.hero.GetComponent<Rigidbody>().isKinematic = true;
		
		heroTransform.LookAt (skillPosition.tmpLocation);
		heroAnimation.gameObject.GetComponent<Animation> ()["rending leap_start"].speed = 2.5f;
		heroAnimation.CrossFade ("rending leap_start");
		
		fSkillPassDuration = 0;
		currentPass = SkillPass.Activated;

		// isInvisible stays true until ResetScript clears it.
		heroAttributesController.isInvisible = true;
	}
	
	void SkillPass1 ()
	{
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass1;
		
		if (skill.sounds [0] != null) {
			AudioManager.instance.Play (skillPosition.GetComponent<AudioSource> (), skill.sounds [0]);
		}
		
		skillPosition.StartWave();
		heroColider.enabled = false;
		// The destination is captured once, so later changes to tmpLocation do not move the end
		// point.
		target = skillPosition.tmpLocation;
		UpdateAlpha(.5f);
		blades[0].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		blades[0].Play();

		blades[1].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		blades[1].Play();

		trails.BroadcastMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);

		isChasing = true;
	}
	
	void SkillPass2 ()
	{
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass2;
		
		trails.BroadcastMessage (DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			
		// Fades the blade alpha from 0.5 to 0 over 0.6 seconds through UpdateAlpha; Finished runs
		// 0.3 seconds into this pass, while the fade is halfway.
		iTween.ValueTo(gameObject, iTween.Hash("from", .5f, "to", 0, "time", .6f, "onupdate", "UpdateAlpha", "easetype", iTween.EaseType.linear));

	}
	
	void UpdateAlpha (float newAlpha)
	{
		// The RGB stays at mid grey and only the alpha changes on the _TintColor property.
		Color color = new Color(.5f, .5f, .5f, newAlpha);
		blades[0].GetComponent<Renderer> ().material.SetColor ("_TintColor", color);
		blades[1].GetComponent<Renderer> ().material.SetColor ("_TintColor", color);
	}
	
	void Update ()
	{
		if (!isUsed)
			return;
		

		if (currentPass == SkillPass.Activated) {
			if (fSkillPassDuration >= timeSkillPass1) {
				SkillPass1 ();
			}
		}
		else if (currentPass == SkillPass.SkillPass2) {
			if (fSkillPassDuration >= timeToFinish) {
				Finished ();
			}
		}
		
		
		if (isChasing) {
			
			// If the wave stops before reaching the target, the hero is still placed exactly on
			// target.
			if (Vector3.Distance (heroTransform.position, target) <= skill.waveMinDistance || !skillPosition.isWaveMoving) {
				heroTransform.position = target;
				skillPosition.StopWave ();
				isChasing = false;
				heroAnimation.CrossFade ("rending leap_end");
				heroColider.enabled = true;
				hero.GetComponent<Rigidbody>().isKinematic = true;
				SkillPass2();
			} else {
				// The hero follows the wave's parent rather than moving on its own.
				heroTransform.position = skillPosition.myParent.position;
			}
		}
		
		fSkillPassDuration += Time.deltaTime;
	}

	void Finished ()
	{
		ResetScript ();
	}

	void ResetScript ()
	{
		if (isUsed) {

			trails.BroadcastMessage (DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			blades[1].SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			blades[0].SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			heroColider.enabled = true;
			hero.GetComponent<Rigidbody>().isKinematic = false;
			skill.exitSkillState = true;
			isChasing = false;
			heroAttributesController.isInvisible = false;
			skillPosition.isWaveMoving = false;
			// Parks this skill object at the same spot as disposePosition.
			transform.position = new Vector3 (0, -5000, 0);
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			isUsed = false;
			skill.ResetScriptz ();
		} else {
			skill.FailSKill ();
		}
	}

	void OnCollisionEnter(Collision collision){
		if (isChasing) {
			// Unlike the distance check in Update, this parks the skill object without moving the
			// hero onto target, so the hero stays where the last frame put it.
			transform.position = disposePosition;
			skillPosition.StopWave ();
			isChasing = false;
			heroAnimation.CrossFade ("rending leap_end");
			heroColider.enabled = true;
			hero.GetComponent<Rigidbody>().isKinematic = true;
			SkillPass2 ();
		}
	}
}
