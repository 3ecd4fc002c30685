/*
 * Runs a timed item skill that grows a tinted area effect, bursts its particles and applies the
 * skill's effect once a second while active. Start caches the Skill, SkillTargets and
 * SkillPosition components and records which sides the SkillEffects affect. It also tints the
 * effects and sets the lifetime of one emitter to timeToFinish. ActivateSkill emits the particles,
 * plays the first skill sound, grows the area effect and starts SkillPass1, which calls
 * Skill.ApplyEffectCurrent and reschedules itself while isUsed holds. SkillPass2 ends the skill,
 * and ResetScript clears targets and returns the effects. SetTarget and UnsetTarget move effects
 * onto targets on the chosen sides and back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemAreaBuffAndHealthOverTime : MonoBehaviour {

	GameObject hero;
	bool isUsed = false;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets   skillTargets;
	public Color FXColor;
	public Transform areaFX;
	/// <summary>
	/// Round-robin index into FXTargets that wraps to 0 after the last effect, so with 2 effects a
	/// third target takes effect 0.
	/// </summary>
	private int fxIndex;
	private Vector3 disposePosition;
	private Vector3 skillArea;

	public List<Transform> FXTargets = new List<Transform>();

	const string PLAY = "Play";
	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";
	const string SKILL_PASS_1 = "SkillPass1";
	const string SKILL_PASS_2 = "SkillPass2";

	const string ON_UPDATE = "onupdate";
	const string ON_COMPLETE = "oncomplete";
	const string UPDATE_VALUE = "UpdateValue";
	const string COMPLETE_TWEEN = "CompleteTween";
	const string TIME = "time";
	const string DELAY = "delay";
	const string EASE_TYPE = "easeType";
	const string FROM = "from";
	const string TO = "to";


	public float areaFXScalingTime = 0.3f;
	/// <summary>
	/// Every ParticleEmitter under this object, found in Start; each one emits once per activation.
	/// </summary>
	ParticleEmitter[] particles;
	public float timeToFinish;
	int skillIndex = -1;
	int team;
	bool affectEnemies;

	Transform myTransform;
	bool affectAllies;
	Transform otherParent;
	int enemyLayer;
	int allyLayer;
	/// <summary>
	/// Targets on a chosen side, each held once; cleared in ResetScript.
	/// </summary>
	List<Transform> lstTargets = new List<Transform>();
	void Start () {
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skillArea = skillPosition.transform.localScale;

		SkillEffect[] effs = GetComponentsInChildren<SkillEffect>();
		for(int i = 0, imax = effs.Length;i < imax;i++){
			SkillEffect eff = effs[i];
			// As in the plain buff, several effects can turn on both sides.
			if (eff.targetType == SkillEffect.typeTarget.AllyTeam) {
				affectAllies = true;
			} else if (eff.targetType == SkillEffect.typeTarget.EnemyTeam) {
				affectEnemies = true;
			}
		}

		skill = GetComponent<Skill>();

		hero = skill.hero;
		myTransform = transform;

		disposePosition = new Vector3(0f, -5000f, 0f);


		for(int i = 0, imax = FXTargets.Count; i < imax; i++){
			Transform fx = FXTargets[i];
			fx.GetComponentInChildren<Renderer> ().material.SetColor("_TintColor", FXColor);
		}

		if (areaFX != null)
			areaFX.GetComponentInChildren<Renderer> ().material.SetColor("_TintColor", FXColor);

		particles = GetComponentsInChildren<ParticleEmitter>();
		if ( particles != null && particles.Length > 0 ) {
			foreach ( ParticleEmitter part in particles ) {
				// Only the emitter named acid ground gets its min and max energy, the particle
				// lifetime in seconds, set to timeToFinish, so those particles last as long as the
				// skill.
				if ( part.name == "acid ground") {
					part.maxEnergy = timeToFinish;
					part.minEnergy = timeToFinish;
				}
			}
		}
	}

	public void SetUserTeam(int userTeam){
		team = userTeam;
	}

	public void  SetUserHero(GameObject userHero){
		hero = userHero;
		allyLayer = hero.layer;
		// A blue or red hero gets the opposite side as enemy layer; for other heroes it stays 0.
		if(allyLayer == LayerMask.NameToLayer("BlueSide")){
			enemyLayer = LayerMask.NameToLayer("RedSide");
		} else if(allyLayer == LayerMask.NameToLayer("RedSide")){
			enemyLayer = LayerMask.NameToLayer("BlueSide");
		}
	}

	public void ActivateSkill(int indexSkill) {
		// Ignored while a use is running, because isUsed is cleared only in ResetScript.
		if(isUsed)
			return;

		skillIndex = indexSkill;

		isUsed = true;

		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();

		// The first tick comes 0.2 s in, and SkillPass1 then repeats each second. With
		// timeToFinish 3, ticks land at 0.2, 1.2, 2.2 and 3.2 s, SkillPass2 follows at 3.25 s, and
		// the cooldown lasts 3.35 s.
		Invoke( SKILL_PASS_1, 0.2f );

		if ( particles != null && particles.Length > 0 ) {
			foreach ( ParticleEmitter part in particles ) {
				part.Emit();
			}
		}

        // Only the first sound is played, and only if the skill has any.
        if (skill.sounds.Length > 0) {
            AudioManager.instance.Play(skill.sounds[0]);
        }

		Invoke( SKILL_PASS_2, timeToFinish + 0.25f);
		skill.exitSkillState = true;

		if (areaFX != null) {
			// ResetScript leaves the area effect at its last scale, so it is zeroed here before
			// the tween grows it again.
			areaFX.localScale = Vector3.zero;
		}

        ItemManager.instance.ConfirmItemActivation( team, skillIndex );
        ItemManager.instance.SetCooldown( team, indexSkill, timeToFinish + 0.35f );

		if (areaFX != null) {
				// UpdateValue receives the tweened scale each frame, going from zero to skillArea
				// over areaFXScalingTime.
				iTween.ValueTo( this.gameObject, iTween.Hash( FROM, new Vector3(0,0,0), TO, skillArea, TIME, areaFXScalingTime, EASE_TYPE, iTween.EaseType.linear, ON_UPDATE, UPDATE_VALUE));
		}
	}

	void UpdateValue(Vector3 newValue) {
		areaFX.localScale = newValue;
	}

	public void SkillPass1() {
		// The isUsed check ends the repeating chain once the skill is reset.
		if (isUsed) {
			skillPosition.SetPositions();
			skill.ApplyEffectCurrent();
			Invoke( SKILL_PASS_1, 1f );
		}
	}

	void SkillPass2() {
		myTransform.position = new Vector3(5000,0,0);
		skill.exitSkillState = true;
		skill.ResetScriptz();

		ResetScript();
	}

	public void SetTarget( Transform targ ) {
		if ( ( targ.gameObject.layer == allyLayer && affectAllies) ||
			 ( targ.gameObject.layer == enemyLayer && affectEnemies)) {

			// The list is deduplicated, but each call still moves the next effect onto the target.
			if (!lstTargets.Contains(targ)) {
				lstTargets.Add(targ);
			}

			if (FXTargets.Count > 0) {
				FXTargets[fxIndex].parent = targ;
				FXTargets[fxIndex].localPosition = Vector3.zero;
				FXTargets[fxIndex].BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

				fxIndex++;

				if (fxIndex >= FXTargets.Count)
					fxIndex = 0;
			}
		}
	}

	public void UnsetTarget( Transform targ ) {

		// Effects whose parent is neither this object nor a still-listed target are brought back,
		// switched off and parked at disposePosition.
		if (lstTargets.Contains(targ)) {
			lstTargets.Remove(targ);
		}

		foreach (Transform vxhero in FXTargets)
		{
			otherParent = vxhero.parent;
			if (otherParent != myTransform && !lstTargets.Contains(otherParent))
			{
				vxhero.parent = myTransform;
				vxhero.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				vxhero.position = disposePosition;
			}
		}
	}

	void ResetScript() {
		skillPosition.updatePosition = false;
		this.transform.position = new Vector3(5000,0,0);
		// After the list is cleared, a later UnsetTarget treats every target as released.
		lstTargets.Clear();

		foreach(Transform vxhero in FXTargets){
			vxhero.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			vxhero.parent = myTransform;
			vxhero.localPosition = Vector3.zero;
		}

		// Drops the pending SkillPass1 tick and SkillPass2; setting isUsed to false then lets
		// ActivateSkill run again.
		CancelInvoke();
		isUsed = false;
	}
}
