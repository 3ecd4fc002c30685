/*
 * Runs a timed summoning skill cast for a networked hero. ActivateSkill starts the cast, and
 * Update then advances two clocks. The first drives the stages: a second stage with sound, effects
 * and a stun on the opponent, then a fade-out. The second turns the hero's trail on and off and
 * ends the cast through ToFinish, which flags the skill to exit and runs ResetScript. StartMe must
 * already have cached the skill, hero, effects and audio setup. SetTargetOnProxy fades the effects
 * in and slides the opponent to a target position, using iTween callbacks that reach UpdateAlpha
 * and UpdatePosition by name.
 */
using UnityEngine;

public class NetSQSummoning : MonoBehaviour {
	
    /// <summary>
    /// Stage of the cast that Update drives: Activated until 0.75 s, SkillPass2 for the next 1.0 s,
    /// then Final, which no stage check matches, so neither stage fires again.
    /// </summary>
    private enum SkillPass
    {
        Activated,
        SkillPass2,
        Final
    }
	private GameObject hero;
	private float timeToSkill = 0;
	private bool isUsed = false;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	private GameObject explosion;
	public float[] cooldown;
	private Vector3 targetPosition;
	private NetAttributesController heroNetAttributesController;
	private Animation heroAnimation;
	/// <summary>
	/// Stage thresholds measured on fSkillPassDuration, which each stage change resets; Final
	/// therefore fires about 0.75 + 1.0 = 1.75 s after activation.
	/// </summary>
	private float timeSkillPass2 = 0.75f;
	private float timeFinal = 1.0f;
	private GameObject myOpponent;
	private Transform skillTarget;
	private bool bStarted = false;
	private int skillIndex = -1;
    public GameObject enemyEffectPivot;
	public GameObject enemyEffect;
	public TrailRenderer trails;
	/// <summary>
	/// Thresholds on fCastingDuration, which stage changes do not reset: trail on at 1.1 s, off at
	/// 1.8 s, and cleanup at 1.9 s, shortly after Final at about 1.75 s.
	/// </summary>
	private float timeStartTrail = 1.1f, timeFinishTrail = 1.8f, timeToFinish = 1.9f;

	public void StartTrail()
	{
		bStartedTrails = true;
		trails.enabled = true;
	}
	public void FinishTrail()
	{
		bFinishedTrails = true;
		trails.enabled = false;
	}

	/// <summary>
	/// Caches components once, and bStarted makes later calls do nothing. It must run before
	/// ActivateSkill or Update use skill, hero or the effects, which it finds under fixed child
	/// paths of the hero.
	/// </summary>
	private void StartMe()
	{
		if (bStarted)
			return;

		skillTargets = GetComponentInChildren<NetSkillTargets> ();

		skillPosition = GetComponentInChildren<NetSkillPosition> ();

		AudioSource audioSource = skillPosition.GetComponent<AudioSource>();
		audioSource.dopplerLevel = 1;
		audioSource.minDistance = 3;
		audioSource.maxDistance = 22;

		skill = GetComponent ("NetSkill") as NetSkill;

		hero = skill.hero;

		heroNetAttributesController = hero.GetComponent ("NetAttributesController") as NetAttributesController;

		heroAnimation = hero.transform.Find ("Graphics").GetComponent<Animation> () as Animation;

		trails = hero.GetComponentInChildren<TrailRenderer>() as TrailRenderer;
		explosion = hero.transform.Find ("Graphics/summoning").gameObject;

		skillTarget = hero.transform.Find ("skillTarget");

		bStarted = true;
	}

	/// <summary>
	/// Ignores calls during a cast or for another skill slot, and marks the slot as Using for a
	/// player hero. The target position is flattened to y = 0. The enemy effect pivot is parented
	/// to the opponent's PivotRip when one exists, otherwise to the opponent root, and is then
	/// centred on it.
	/// </summary>
	public void ActivateSkill(int indexSkill)
	{
		if(isUsed)
			return;

		if(indexSkill != skill.indexSkill)
			return;

		if(hero.GetComponent<NetAttributesController> ().isPlayer) {
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		}
		isUsed = true;
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill (true);
		heroAnimation["summoning"].speed = 1.1f;
		heroAnimation.CrossFade("summoning");
		targetPosition = skillPosition.tmpLocation;
		targetPosition = new Vector3(targetPosition.x, 0,targetPosition.z);
		myOpponent = skillPosition.myOpponent;

        if (myOpponent.GetComponent<NetAttributesController>() != null)
        {
            if (myOpponent.GetComponent<NetAttributesController>().PivotRip == null)
            {
                enemyEffectPivot.transform.parent = myOpponent.transform;
            }
            else
            {
                enemyEffectPivot.transform.parent = myOpponent.GetComponent<NetAttributesController>().PivotRip;
            }
        }

		enemyEffectPivot.transform.localPosition = Vector3.zero;

		fSkillPassDuration = 0.0f;
		currentPass = SkillPass.Activated;
	}

	/// <summary>
	/// Target of the iTween fades: applies a mid-grey tint whose alpha is the tweened value to
	/// every renderer on or under the explosion, and to the enemy effect.
	/// </summary>
	private void UpdateAlpha(float newAlpha)
	{
		Color newColor = new Color(0.5f,0.5f,0.5f,newAlpha);
		foreach (Renderer r in explosion.GetComponentsInChildren<Renderer>())
		{
			r.material.SetColor("_TintColor",newColor);
		}

		enemyEffect.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
	}

    private float fSkillPassDuration;
    private float fCastingDuration;
    private SkillPass currentPass;
    private bool bStartedTrails = false;
    private bool bFinishedTrails = false;
    private bool bFinished = false;
    /// <summary>
    /// Second stage: plays the first skill sound on the skill position's audio source when one is
    /// set, activates both effects and tries to stun the opponent.
    /// </summary>
    public void SkillPass2()
	{
        fSkillPassDuration = 0.0f;
        currentPass = SkillPass.SkillPass2;

        if(skill.sounds[0]!=null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0],false);

		explosion.BroadcastMessage("Activate",SendMessageOptions.DontRequireReceiver);
		enemyEffect.SendMessage("Activate",SendMessageOptions.DontRequireReceiver);
        StunEffect(myOpponent.GetComponent<NetAttributesController>());
	}

	/// <summary>
	/// Fades the effects in from 0 to 0.5 alpha over 0.5 s. In parallel it slides the opponent from
	/// proxyOpponentPosition to targetPosition over 1 s through UpdatePosition.
	/// </summary>
	public void SetTargetOnProxy(Vector3 proxyOpponentPosition, Vector3 targetPosition)
	{
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0,
			"to", 0.5f,
			"time", 0.5f,
			"onupdate", "UpdateAlpha",
			"easetype",iTween.EaseType.linear
			));
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", proxyOpponentPosition,
			"to", targetPosition,
			"time", 1f,
			"onupdate", "UpdatePosition",
			"easetype",iTween.EaseType.linear
			));
	}

	/// <summary>
	/// Third stage: fades the effects out from 0.5 to 0 over 0.5 s and deactivates the enemy
	/// effect.
	/// </summary>
	private void Final()
	{
		AudioManager.instance.Play(heroNetAttributesController.attackSound1);
        currentPass = SkillPass.Final;
        fSkillPassDuration = 0.0f;
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0.5f,
			"to", 0f,
			"time", 0.5f,
			"onupdate", "UpdateAlpha",
			"easetype",iTween.EaseType.linear
			));
        
		enemyEffect.SendMessage ("Deactivate");
	}

	private void UpdatePosition(Vector3 newPosition)
	{
		// Skipped once the cast has ended or while the opponent is invincible, so a running tween
		// cannot move the opponent then.
		if(isUsed && !myOpponent.GetComponent<NetAttributesController>().isInvincible)
			myOpponent.transform.position = newPosition;
	}

	/// <summary>
	/// Does nothing for agents in any of the listed behaviour states, for invisible or invincible
	/// agents, or for agents on the Morto layer. An agent that is in the middle of a skill first
	/// has that skill's script reset, with the skill picked by the FSM's indexSkill value. A stun
	/// of 2 + 0.6 = 2.6 s is then sent over the network.
	/// </summary>
	private void StunEffect(NetAttributesController agent)
	{
		if(agent.behavior.ActiveStateName=="Waiting Respawn")
			return;
		if(agent.behavior.ActiveStateName=="Dead")
			return;
		if(agent.behavior.ActiveStateName=="Zero HP")
			return;		
		if(agent.behavior.ActiveStateName=="Spawn")
			return;

		if(agent.behavior.ActiveStateName=="Check Idle")
			return;

		if(agent.behavior.ActiveStateName=="start")
			return;

		if(agent.isInvisible)
			return;

		if(agent.gameObject.layer!=LayerMask.NameToLayer("Morto") && !agent.isInvincible)
		{
			if (agent.behavior.ActiveStateName == "Skill") {
				agent.GetComponent<NetSkillController> ().skill [agent.behavior.Fsm.GetFsmInt ("indexSkill").Value].SendMessage ("ResetScript");
			}
			agent.Wrapper.SetNetFloat("stunTime", (2f+0.6f));
			agent.Wrapper.NetEvent("ToStun");
		}
	}

    private void ToFinish()
    {
		bFinished = true;
        skill.exitSkillState = true;
        ResetScript();
    }
	
	private void Update () {
		if(!isUsed)
			return;

		// Keeps the hero facing the opponent for the whole cast.
		if (myOpponent != null && hero != null) {
			hero.transform.LookAt (myOpponent.transform);
		}
        if(currentPass == SkillPass.Activated && fSkillPassDuration >= timeSkillPass2)
        {
            SkillPass2();
        }
        if (currentPass == SkillPass.SkillPass2 && fSkillPassDuration >= timeFinal)
        {
            Final();
        }

		if (fCastingDuration >= timeStartTrail && !bStartedTrails) {
			StartTrail ();
		}
		if (fCastingDuration >= timeFinishTrail && !bFinishedTrails) {
			FinishTrail ();
		}

		if (fCastingDuration >= timeToFinish && !bFinished) {
			ToFinish ();
		}
			
		// The timers advance after the checks, so each threshold is acted on in the frame after
		// the accumulated time reaches it.
		fSkillPassDuration += Time.deltaTime;
		fCastingDuration += Time.deltaTime;
	}

	/// <summary>
	/// Cleans up only a cast in progress: effects off, timers and trail flags zeroed, pivot
	/// returned under this object, skill object parked at (5000, 0, 0) and the cooldown for the
	/// current level applied. Without an active cast it reports failure to NetSkill instead.
	/// </summary>
	private void ResetScript()
	{
		if (isUsed)
		{
			explosion.BroadcastMessage("Deactivate");
			enemyEffect.SendMessage("Deactivate");
            fSkillPassDuration = 0.0f;

			fCastingDuration = 0;
			bStartedTrails = false;
			bFinished = false;
			bFinishedTrails = false;
			trails.enabled = false;
			enemyEffectPivot.transform.parent = transform;
			enemyEffectPivot.transform.localPosition = Vector3.zero;

			transform.position = new Vector3(5000,0,0);
			isUsed = false;
			
			trails.enabled = false;
			
			heroNetAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
		}
		else
		{
			skill.FailSKill();
		}
	}
}
