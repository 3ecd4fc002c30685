/*
 * Runs a dash skill in which the hero follows a moving wave from NetSkillPosition to the targeted
 * spot while the hand blades and trails play. ActivateSkill starts the leap animation and marks
 * the hero invisible. Update calls SkillPass1 after 0.5 s to start the wave and the chase, then
 * copies the wave parent's position to the hero each frame. The chase ends when the hero is close
 * enough, when the wave stops, or through OnCollisionEnter. SkillPass2 fades the blades, and 0.4 s
 * later ResetScript restores visibility, parks this object and only then starts the cooldown.
 */
using UnityEngine;

public class NetSoultakerRendingDash : MonoBehaviour {
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private NetAttributesController heroAttributesController;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	public float[] cooldown;

	private int skillIndex = -1;

	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";

	private Vector3 target;
	private bool isChasing;
	private SkillEffectManager skillEffectManager;
	public UnityEngine.Animation[] blades = new UnityEngine.Animation[2];
	public Transform trails;

	// Skill Logic
	private bool bStarted = false;
	private bool isUsed = false;
	private float fSkillPassDuration = 0.0f;
	private float timeActivated = 0.35f;
	private float timeSkillPass1 = 0.5f;
	private float timeToFinish = 0.4f;
	private SkillPass currentPass;
	private bool bActivateSound = false;

	private Vector3 disposePosition;

	private void StartMe(){
		if(!bStarted){
			disposePosition = new Vector3(0,-5000,0);
			bStarted = true;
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
			heroAttributesController = hero.GetComponent<NetAttributesController>();

			isChasing = false;
			skillEffectManager = GetComponentInChildren<SkillEffectManager>();

			// The blade Animation components are found on the left and right palm bones by full
			// hierarchy path, so the hero model must contain these exact paths.
			blades[0] = hero.transform.Find("Graphics/Base HumanPelvis/Base HumanSpine1/Base HumanSpine2/Base HumanSpine3/Base HumanRibcage/Base HumanLCollarbone/Base HumanLUpperarm/Base HumanLForearm/Base HumanLPalm/rending leap_knife").GetComponent<Animation>();
			blades[1] = hero.transform.Find("Graphics/Base HumanPelvis/Base HumanSpine1/Base HumanSpine2/Base HumanSpine3/Base HumanRibcage/Base HumanRCollarbone/Base HumanRUpperarm/Base HumanRForearm/Base HumanRPalm/rending leap_knife").GetComponent<Animation>();

			trails = hero.transform.Find("Graphics/rending_dash_trails");

			target = new Vector3();
		}
	}

	/// <summary>
	/// Passes the given target's object to skill.ApplyEffectCurrentAgent.
	/// </summary>
	public void SetTarget(Transform targ){
		skill.ApplyEffectCurrentAgent(targ.gameObject);
	}

	/// <summary>
	/// The cooldown is set in ResetScript rather than here, so it starts counting when the dash
	/// ends.
	/// </summary>
	public void ActivateSkill(int indexSkill){
		// Activation Logic
		if(isUsed)
			return;
		if (indexSkill != skill.indexSkill)
			return;

		if (hero.GetComponent<NetAttributesController>().isPlayer)
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

		isUsed = true;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		heroTransform.LookAt(skillPosition.tmpLocation);
		heroAnimation["rending leap_start"].speed = 2;
		heroAnimation.CrossFade("rending leap_start");
		fSkillPassDuration = 0;
		currentPass = SkillPass.Activated;

		// isInvisible stays true until ResetScript clears it.
		heroAttributesController.isInvisible = true;
	}

	
	private void SkillPass1(){
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass1;
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);

		skillPosition.StartWave();

		target = skillPosition.tmpLocation;
		// The blades start at half alpha, and SkillPass2 fades them to zero.
		UpdateAlpha (0.5f);
		blades [0].SendMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);
		blades [0].Play ();
		blades [1].SendMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);
		blades [1].Play ();
		trails.BroadcastMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);

		isChasing = true;
	}
	
	private void SkillPass2(){
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass2;
		trails.BroadcastMessage (DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		// Drives UpdateAlpha from 0.5 to 0 over 0.75 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 0, 
		                                       "time", 0.75f, "onupdate", "UpdateAlpha", 
		                                       "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// iTween onupdate callback. Only the alpha changes; RGB stays grey at 0.5 on both blade
	/// materials.
	/// </summary>
	private void UpdateAlpha(float newAlpha){
		Color blade0 = new Color (0.5f, 0.5f, 0.5f, newAlpha);
		Color blade1 = new Color (0.5f, 0.5f, 0.5f, newAlpha);
		blades [0].GetComponent<Renderer>().material.SetColor ("_TintColor", blade0);
		blades [1].GetComponent<Renderer>().material.SetColor ("_TintColor", blade1);
	}

	void Update() {
		if (isUsed) {
			if (currentPass == SkillPass.Activated) {
				if (fSkillPassDuration >= timeSkillPass1) {
					SkillPass1 ();
				}
			} else if (currentPass == SkillPass.SkillPass2) {
				if (fSkillPassDuration >= timeToFinish) {
					Finished ();
				}
			} 

			if(isChasing){
				// Ends the chase when the hero is within skill.waveMinDistance of the target or
				// the wave has stopped, then snaps the hero exactly onto the target.
				if (Vector3.Distance (heroTransform.position, target) <= skill.waveMinDistance || !skillPosition.isWaveMoving) {
					heroTransform.position = target;
					skillPosition.StopWave();
					isChasing = false;
					heroAnimation.CrossFade("rending leap_end");
					SkillPass2 ();
				} else {
					// Otherwise the hero is carried along with the wave's parent each frame.
					heroTransform.position = skillPosition.myParent.position;
				}
			}
			// The timer is added after the checks, so passes that zero it still get this frame's
			// deltaTime.
			fSkillPassDuration += Time.deltaTime;
		}
	}
	
	private enum SkillPass{
		Activated = 0,
		SkillPass1 = 1,
		SkillPass2 = 2,
		SkillPass3 = 3
	}
	
	private void Finished(){
		ResetScript ();
	}

	/// <summary>
	/// When isUsed is false nothing is running, and FailSKill is reported. Otherwise it clears the
	/// chase and wave flags and the invisibility, and parks this object at the same point as
	/// disposePosition. The cooldown is set before isUsed is cleared and ResetScriptz is called.
	/// </summary>
	private void ResetScript(){
		if (isUsed) {
			trails.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			blades [1].SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			blades [0].SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			skill.exitSkillState = true;
			isChasing = false;

			heroAttributesController.isInvisible = false;

			skillPosition.isWaveMoving = false;
			transform.position = new Vector3 (0, -5000, 0);
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			isUsed = false;
			skill.ResetScriptz ();
		} else {
			skill.FailSKill ();
		}
	}


	/// <summary>
	/// A collision while chasing ends the dash early. Unlike the distance check in Update, this
	/// path does not snap the hero to the target, so it stays where it last followed the wave.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if (isChasing) {
			transform.position = disposePosition;
			skillPosition.StopWave ();
			isChasing = false;
			heroAnimation.CrossFade("rending leap_end");
			SkillPass2 ();
		}
	}
}
