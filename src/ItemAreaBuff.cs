/*
 * Runs an item skill that grows a tinted area effect and pins effect objects onto qualifying
 * targets for a fixed time. Start caches the Skill, SkillTargets and SkillPosition components and
 * takes SkillPosition's scale as the area's full size. It also records which sides the
 * SkillEffects affect and tints the effects. SetUserHero sets the ally and enemy layers that
 * SetTarget checks. ActivateSkill runs once until SkillPass2 resets everything; in between,
 * SetTarget and UnsetTarget hand effects to targets and take them back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemAreaBuff : MonoBehaviour {

	GameObject hero;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets   skillTargets;
	public Color FXColor;
	public Transform FX1;
	public Transform areaFX;
	/// <summary>
	/// Round-robin index into FXTargets that wraps to 0 after the last effect, so with 3 effects a
	/// fourth target takes effect 0 from the first.
	/// </summary>
	private int fxIndex;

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

	/// <summary>
	/// Parking spot for released effects, set in Start to 0, -5000, 0.
	/// </summary>
	private Vector3 disposePosition;

	int skillIndex = -1;
	public float areaFXScalingTime = 0.3f;
	public float timeToFinish;
	/// <summary>
	/// Blocks ActivateSkill from running twice; ResetScript is the only place that clears it.
	/// </summary>
	bool isUsed = false;
	int team;
	private Vector3 skillArea;
	/// <summary>
	/// Targets currently holding an effect; UnsetTarget uses it to decide which effects to take
	/// back.
	/// </summary>
	List<Transform> lstTargets = new List<Transform>();
	Transform myTransform;
	Transform otherParent;
	void Start () {

		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		// Full size that the area effect grows to in ActivateSkill.
		skillArea = skillPosition.transform.localScale;
		skill = GetComponent<Skill>();

		hero = skill.hero;
		myTransform = transform;

		SkillEffect[] effs = GetComponentsInChildren<SkillEffect>();
		for(int i = 0, imax = effs.Length;i < imax;i++){
			SkillEffect eff = effs[i];
			// Every SkillEffect adds its side to the sides that are affected.
			affectAllies |= (eff.targetType == SkillEffect.typeTarget.AllyTeam);
			affectEnemies |= (eff.targetType == SkillEffect.typeTarget.EnemyTeam);
		}

		disposePosition = new Vector3(0f, -5000f, 0f);

		if (FX1 != null)
			FX1.GetComponentInChildren<Renderer> ().material.SetColor("_TintColor", FXColor);

		for(int i = 0, imax = FXTargets.Count; i < imax; i++){
			Transform fx = FXTargets[i];
			fx.GetComponentInChildren<Renderer> ().material.SetColor("_TintColor", FXColor);
		}

		if (areaFX != null)
			areaFX.GetComponentInChildren<Renderer> ().material.SetColor("_TintColor", FXColor);
	}
	bool affectEnemies;
	bool affectAllies;

	/// <summary>
	/// Both stay 0 until SetUserHero sets them.
	/// </summary>
	int enemyLayer;
	int allyLayer;
	/// <summary>
	/// The team is only passed on to ItemManager for activation and cooldown.
	/// </summary>
	public void SetUserTeam(int userTeam) {
		team = userTeam;
	}


	public void  SetUserHero(GameObject userHero){
		hero = userHero;
		allyLayer = hero.layer;
		// Blue and red heroes get the other side as enemy layer; for other heroes it stays 0.
		if(allyLayer == LayerMask.NameToLayer("BlueSide")){
			enemyLayer = LayerMask.NameToLayer("RedSide");
		} else if(allyLayer == LayerMask.NameToLayer("RedSide")){
			enemyLayer = LayerMask.NameToLayer("BlueSide");
		}
	}

	public void ActivateSkill(int indexSkill) {
		if(isUsed)
			return;

		isUsed = true;
		skillIndex = indexSkill;

		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();

		// SkillPass1 re-places the skill once after 0.2 s and SkillPass2 ends it; the cooldown
		// runs 0.1 s past the reset. With timeToFinish 5, the reset comes at 5.25 s and the
		// cooldown lasts 5.35 s.
		Invoke(SKILL_PASS_1, 0.2f);
		Invoke(SKILL_PASS_2, timeToFinish + 0.25f);
		skill.exitSkillState = true;

		// FX1 follows the hero at its origin until ResetScript takes it back.
		FX1.parent = hero.transform;
		FX1.localPosition = Vector3.zero;

        ItemManager.instance.ConfirmItemActivation( team, skillIndex );
        ItemManager.instance.SetCooldown( team, indexSkill, timeToFinish + 0.35f );

        FX1.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);


		if (areaFX != null) {
			// iTween calls UpdateValue on this object each frame with a Vector3 going linearly
			// from zero to skillArea over areaFXScalingTime seconds.
			iTween.ValueTo( this.gameObject, iTween.Hash( FROM, new Vector3(0f,0f,0f), TO, skillArea, TIME, areaFXScalingTime, EASE_TYPE, iTween.EaseType.linear, ON_UPDATE, UPDATE_VALUE));
		}
	}

	void UpdateValue(Vector3 newValue) {
		areaFX.localScale = newValue;
	}

	public void SkillPass1(){
		skillPosition.SetPositions();
	}

	/// <summary>
	/// Ends the skill through Skill.ResetScriptz before this component's own reset.
	/// </summary>
	void SkillPass2(){
		skill.ResetScriptz();
		ResetScript();
	}

	public void SetTarget( Transform targ ) {
		if ( ( targ.gameObject.layer == allyLayer && affectAllies) ||
			 ( targ.gameObject.layer == enemyLayer && affectEnemies)
			) {
			// With no effects the target is not recorded. The list is not deduplicated, so a
			// target passed twice holds two entries and stays listed after one UnsetTarget.
			if (FXTargets.Count > 0)
			{
				FXTargets[fxIndex].parent = targ;
				FXTargets[fxIndex].localPosition = Vector3.zero;
				FXTargets[fxIndex].BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
				lstTargets.Add(targ);


				fxIndex++;
				if (fxIndex >= FXTargets.Count)
					fxIndex = 0;
			}

		}
	}

	public void UnsetTarget( Transform targ ) {
		// Every effect whose parent is neither this object nor a still-listed target is brought
		// back, switched off and parked.
		lstTargets.Remove(targ);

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
		isUsed = false;
		// Drops any pending SkillPass1 or SkillPass2.
		CancelInvoke();
		skillPosition.updatePosition = false;
		this.transform.position = new Vector3(5000,0,0);
		skill.exitSkillState = true;
		// The last position set wins, so the object ends at disposePosition.
		myTransform.position = disposePosition;

		FX1.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		FX1.parent = myTransform;

		if (areaFX != null)
			areaFX.localScale = Vector3.zero;


		// All effects return under this object at local zero, including those already parked.
		for(int i = 0, imax = FXTargets.Count; i < imax; i++){
			Transform vxhero = FXTargets[i];
			vxhero.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			vxhero.parent = myTransform;
			vxhero.localPosition = Vector3.zero;
		}
	}
}
