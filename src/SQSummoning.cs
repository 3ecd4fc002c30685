/*
 * Times a summoning skill that pulls a single opponent to the hero. Two clocks drive it:
 * fSkillPassDuration restarts at each pass, and fCastingDuration runs from activation until
 * ResetScript. ActivateSkill plays the summoning animation and attaches the enemy effect pivot to
 * the opponent. SkillPass2 stuns the opponent, fades the effects in and tweens the opponent toward
 * the hero's skillTarget. Final fades the effects out, the trail turns on and then off, and
 * ToFinish resets the skill and sets the cooldown. iTween calls UpdateAlpha and UpdatePosition by
 * name through "onupdate".
 */
using UnityEngine;

public class SQSummoning : MonoBehaviour {

	int skillIndex = -1;
	GameObject hero;
	float timeToSkill;
	bool isUsed;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;
	GameObject explosion;

	public float[] cooldown;
	Vector3 targetPosition;
	AttributesController heroAttributesController;
	Animation heroAnimation;
	GameObject myOpponent;
	Transform skillTarget;
	bool bStarted;
	public GameObject enemyEffectPivot;
	public GameObject enemyEffect;
	public TrailRenderer trails;
	/// <summary>
	/// The passes run Activated, then SkillPass2, then Final. Each one resets fSkillPassDuration,
	/// so each threshold is measured from the previous pass.
	/// </summary>
	enum SkillPass{
		Activated,
		SkillPass2,
		Final,
	}
	float fSkillPassDuration = 0;
	// Time length for animations
	float fCastingDuration = 0;
	/// <summary>
	/// On the fCastingDuration clock: SkillPass2 fires at 0.75 s, Final at 0.75 + 1 = 1.75 s, the
	/// trail turns on at 1.1 s and off at 1.8 s, and the skill finishes at 1.9 s.
	/// </summary>
	float timeSkillPass2 = 0.75f;
	float timeFinal = 1f;
	float timeStartTrail = 1.1f;
	float timeFinishTrail = 1.8f;
	float timeToFinish = 1.9f;
	SkillPass currentPass;
	bool bStartedTrails = false;
	bool bFinishedTrails = false;
	bool bFinished = false;

	/// <summary>
	/// Caches the components from the hero hierarchy once, guarded by bStarted. It must run before
	/// ActivateSkill.
	/// </summary>
	void StartMe()
	{
		if(!bStarted){
			skillTargets = GetComponentInChildren<SkillTargets>();
			skillPosition = GetComponentInChildren<SkillPosition>();
			
			skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
			skillPosition.GetComponent<AudioSource>().minDistance = 3f;
			skillPosition.GetComponent<AudioSource>().maxDistance = 22f;

			skill = GetComponent<Skill>();
			hero = skill.hero;
			heroAttributesController = hero.GetComponent<AttributesController>();
			heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
			trails = hero.GetComponentInChildren<TrailRenderer>();
			explosion = hero.transform.Find("Graphics/summoning").gameObject;
			skillTarget = hero.transform.Find("skillTarget");
			bStarted = true;
		}
	}

	public void StartTrail()
	{
		bStartedTrails = true;
		trails.enabled = true;
	}
	/// <summary>
	/// Applies the skill effect again; SkillPass2 has already applied it once.
	/// </summary>
	public void FinishTrail()
	{
		bFinishedTrails = true;
		trails.enabled = false;
		skill.ApplyEffectCurrent();
	}

	// Triggered when the skill is active
	public void ActivateSkill (int indexSkill)
	{	
		if(isUsed)
			return;
		if(indexSkill != skill.indexSkill)
			return;

		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;

		isUsed = true;

		skillPosition.SetPositions();

		skillTargets.SetCanUseSkill(true);

		// A speed of 1.1 plays the summoning clip 10% faster.
		heroAnimation.gameObject.GetComponent<Animation>()["summoning"].speed = 1.1f;
		
		heroAnimation.CrossFade("summoning");

		targetPosition = skillPosition.tmpLocation;
		targetPosition = new Vector3(targetPosition.x, 0f, targetPosition.z);
		
		hero.GetComponent<Rigidbody>().isKinematic = true;

		myOpponent = skillPosition.myOpponent;
		
		// The pivot follows the opponent. It uses PivotRip when that is set, otherwise the
		// opponent's root, and a local position of zero centres it there.
		if(myOpponent.GetComponent<AttributesController>().PivotRip == null){
			enemyEffectPivot.transform.parent = myOpponent.transform;
		}else{
			enemyEffectPivot.transform.parent = myOpponent.GetComponent<AttributesController>().PivotRip;
		}
		enemyEffectPivot.transform.localPosition = Vector3.zero;

		fSkillPassDuration =0;
		currentPass = SkillPass.Activated;
		
	}

	/// <summary>
	/// iTween calls this each frame of a fade. It sets one alpha on every renderer under explosion
	/// and on enemyEffect.
	/// </summary>
	void UpdateAlpha(float newAlpha){
		Color c = new Color(.5f, .5f, .5f, newAlpha);
		foreach(Renderer my in explosion.GetComponentsInChildren<Renderer>())
		{
			my.material.SetColor("_TintColor", c);
		}
		
		enemyEffect.GetComponent<Renderer>().material.SetColor("_TintColor", c);
		
	}

	public void SkillPass2(){
		fSkillPassDuration = 0;
		currentPass = SkillPass.SkillPass2;

		if(skill.sounds[0] != null)
		{
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);
		}
		explosion.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		enemyEffect.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);

		StunEffect(myOpponent.GetComponent<AttributesController>());
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", .5f, "time", .5f, "onupdate", "UpdateAlpha", "easetype", iTween.EaseType.linear) );
		// Moves the opponent from where it stands to the hero's skillTarget over 1 s, through
		// UpdatePosition.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", myOpponent.transform.position, "to", skillTarget.position, "time", 1f, "onupdate", "UpdatePosition", "easetype", iTween.EaseType.linear) );
		skill.ApplyEffectCurrent();
	}

	void Final(){
		AudioManager.instance.Play(heroAttributesController.attackSound1);
		currentPass = SkillPass.Final;
		fSkillPassDuration = 0;
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from", .5f, "to", 0f,  "time", .5f, "onupdate", "UpdateAlpha", "easetype", iTween.EaseType.linear) );
		enemyEffect.SendMessage("Deactivate");
	}

	void UpdatePosition(Vector3 newPosition){
		// The isUsed check stops a tween that is still running after ResetScript from moving the
		// opponent. Invincible opponents are never moved.
		if (isUsed && !myOpponent.GetComponent<AttributesController>().isInvincible) {
			myOpponent.transform.position = newPosition;
		}
	}

	void StunEffect(AttributesController agent){
		// Opponents in these FSM states are not stunned, and neither are invisible ones, ones on
		// the "Morto" layer or invincible ones.
		if(agent.behavior.ActiveStateName == "Waiting Respawn" ||
		   agent.behavior.ActiveStateName == "Dead" ||
		   agent.behavior.ActiveStateName == "Zero HP" ||
		   agent.behavior.ActiveStateName == "Spawn" ||
		   agent.behavior.ActiveStateName == "Check Idle" ||
		   agent.behavior.ActiveStateName == "start")
		{
			return;
		}
		if(agent.isInvisible){
			return;
		}
		if(agent.gameObject.layer != LayerMask.NameToLayer("Morto") && !agent.isInvincible){
			
			// If the opponent is using a skill, that skill is reset first. It is picked from the
			// opponent's SkillController by the FSM's indexSkill, so it does not keep running
			// through the 2.6 s stun.
			if(agent.behavior.ActiveStateName == "Skill")
			{
				agent.GetComponent<SkillController>().skill[agent.behavior.Fsm.GetFsmInt("indexSkill").Value].SendMessage("ResetScript");
			}
			agent.behavior.Fsm.GetFsmFloat("stunTime").Value = 2.6f;
			agent.behavior.Fsm.Event("ToStun");
		}
	}

	void ToFinish(){
		bFinished = true;
		skill.exitSkillState = true;
		ResetScript();
	}

	void Update () {
		if (!isUsed)
			return;

		if (myOpponent != null && hero!=null) {
			hero.transform.LookAt(myOpponent.transform);
		}
		
		// Each check runs before this frame's time is added, so a step fires on the first frame
		// after its threshold is reached.
		if(currentPass == SkillPass.Activated){
			if(fSkillPassDuration >= timeSkillPass2)
			{
				SkillPass2();
			}
		}
		if(currentPass == SkillPass.SkillPass2){
			if(fSkillPassDuration >= timeFinal)
			{
				Final();
			}
		}
		if(fCastingDuration >= timeStartTrail){
			if(!bStartedTrails)
			{
				StartTrail();
			}
		}
		if(fCastingDuration >= timeFinishTrail){
			if(!bFinishedTrails)
			{
				FinishTrail();
			}
		}
		if(fCastingDuration >= timeToFinish){
			if(!bFinished){
				ToFinish();
			}
		}

		fSkillPassDuration += Time.deltaTime;
		fCastingDuration += Time.deltaTime;
	}

	/// <summary>
	/// Clears both clocks and the trail flags so the next activation replays the whole timeline.
	/// The pivot goes back under this object so it stops following the opponent.
	/// </summary>
	void ResetScript (){
		if (isUsed) {
			explosion.BroadcastMessage("Deactivate");
			enemyEffect.SendMessage("Deactivate");
			fSkillPassDuration = 0;
			fCastingDuration = 0;
			bStartedTrails = false;
			bFinished = false;
			bFinishedTrails = false;
			trails.enabled = false;

			enemyEffectPivot.transform.parent = this.transform;
			enemyEffectPivot.transform.localPosition = Vector3.zero;

			transform.position = new Vector3(5000f, 0, 0);
			isUsed = false;
			trails.enabled = false;
			heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			skill.ResetScriptz();		
		}else{
			// A reset while the skill is not in use goes to skill.FailSKill.
			skill.FailSKill();
		}
	}
}
