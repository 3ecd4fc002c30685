/*
 * Applies one configurable part of a skill to agents: an instant health change with an optional
 * stun, a health-over-time effect, or a buff, each value picked per skill level through the owning
 * Skill's indexLevel. The owning Skill is found two transform levels up and supplies the caster
 * (hero) and the blue and red team lists. Team-wide methods choose a list from the caster's side
 * layer and the target type, then pass each agent to a per-agent method that filters by caster,
 * tag and layer before calling the agent's AttributesController. Each instance takes a unique
 * effectID from a static counter, and buffs and over-time effects are keyed by it, so later range
 * and removal calls reach the same entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Melmera;

public class SkillEffect : MonoBehaviour 
{	
	private Skill skill;
	
	/// <summary>
	/// Decides which side counts as a valid target: the caster's own layer for CasterOnly and
	/// AllyTeam, the opposite side for EnemyTeam.
	/// </summary>
	public enum typeTarget
	{
		CasterOnly,
		AllyTeam,
		EnemyTeam
	}
	
	/// <summary>
	/// Hero and minion filters compare against the "Hero" and "Minion" tags; structures are the
	/// "Tower" and "Nexus" tags.
	/// </summary>
	public	bool			affectHeroes = true;
	public	bool			affectMinions = true;
	public	bool			affectStructures;
	/// <summary>
	/// Skips the side-layer check, but only in the buff path.
	/// </summary>
	public	bool			ignoreLayer;
	public	typeTarget		targetType;
	public	bool			ignoreCaster;
	
	public bool StunTarget;
	/// <summary>
	/// Indexed by indexLevel; StunEffect runs only when this array has an entry for the current
	/// level.
	/// </summary>
	public float[]			stunDuration;
	
	public	AttributesController.BuffType					buffType;
	public	AttributesController.BuffCalculationType		calculationType;
	public	AttributesController.EffectManagement			effectManagement;
	
	/* Recommended that this array count be 0, 1, 2, 3, 5 and 8 */
	public	float[]			effectHealthValue;
	/// <summary>
	/// Per-level values indexed by the owning Skill's indexLevel.
	/// </summary>
	public	float[]			effectBuffValue;
	public	float[]			effectDuration;
	/* End of Comment */
	
	                                                   /* LvL 1 2 3 4 5 6 7 8 */
	public	float[]			effectHealthValueIncreasePerApplication = new float[8];
	public	int[]			applicationTimes = {1,1,1,1,1,1,1,1};
	public	float[]			applicationIntervals = new float[8];
	public	bool			applyBeforeFirstInterval = true;
	public	bool			isHealthOverTime;
	public	bool			ignoreArmor = true;
	public	bool			isStackable = true;
	public	bool			ignoreInvincibility;
	
	/// <summary>
	/// Layer numbers of "BlueSide" and "RedSide", looked up once in Awake.
	/// </summary>
	private int				redSideLayer;
	private int				blueSideLayer;
	/* Define if the effect can be applied to the Agent or if we need to calculate the caster layer */
	private int				layer;

	private AttributesController agentAttributes;

	private const string TAG_HERO = "Hero";
	
	/// <summary>
	/// Shared by all instances and only increased, so each Awake hands out the next number: first
	/// effect 0, next 1.
	/// </summary>
	public static int global_effect_index = 0;
	
	[HideInInspector]
	public int			effectID;
	
	private List<GameObject> 	team;	
	
	void Awake() {

		if(skill == null) {
			// The owning Skill sits on the grandparent transform.
			skill = transform.parent.parent.GetComponent<Skill>();
		}
		
		blueSideLayer			= LayerMask.NameToLayer("BlueSide"); 
		redSideLayer			= LayerMask.NameToLayer("RedSide");

		effectID = global_effect_index;
		global_effect_index++;
	}
	
	/// <summary>
	/// For ally and caster targets a caller-supplied layer of 0 or above is kept; otherwise the
	/// caster's layer is used, or 0 when there is no skill or hero.
	/// </summary>
	public void ApplyEffectBuffAgent(GameObject agent, int layer = -1)
	{
		if (buffType == AttributesController.BuffType.None) {
			return;
		}

		if (ignoreCaster && agent == skill.hero) {
			return;
		}
		
		if (targetType == typeTarget.CasterOnly && agent != skill.hero) {
			return;
		}

			if ( (!affectHeroes  && agent.tag == TAG_HERO) ||
				 
				 (!affectMinions && agent.tag == "Minion") ) {

				return;
			}



		if(!affectStructures) {

			if ( agent.tag == "Tower" ||
				 agent.tag == "Nexus") {

				return;
			}
		}



		if(targetType == typeTarget.AllyTeam || targetType == typeTarget.CasterOnly)
		{	
			if(layer < 0){
				layer = skill != null && skill.hero != null ? skill.hero.layer : 0;
			}
				
		} else if(skill.hero.layer == blueSideLayer) {
			layer = redSideLayer;
		} else {
			layer = blueSideLayer;
		}

		agentAttributes = agent.GetComponent<AttributesController>();

		if(ignoreLayer || agent.layer == layer) {
			if (DebugU.enabled) {
				Debug.Log("ApplyEffectBuffAgent: " + effectID + " to " + agent.name, this);
			}

			// Level index used for the per-level arrays, 0 when there is no Skill.
			byte actualSkill = (byte)(skill == null ? 0 : skill.indexLevel);

			// Arrays too short for the level apply nothing: effectBuffValue of length 3 at
			// indexLevel 3 returns here.
			if(effectBuffValue.Length <= actualSkill || effectDuration.Length <= actualSkill) {
				return;
			}
			
			agentAttributes.SetBuff(effectID, gameObject, buffType, calculationType, effectBuffValue[actualSkill], effectManagement, effectDuration[actualSkill], applicationTimes[actualSkill], applicationIntervals[actualSkill], applyBeforeFirstInterval, isStackable);
		}
	}
	
	/// <summary>
	/// Caster-only effects go straight to the hero; otherwise every agent of the chosen team list
	/// is passed through the per-agent filters.
	/// </summary>
	public void ApplyEffectBuff()
	{
		if(targetType == typeTarget.CasterOnly)
		{
			ApplyEffectBuffAgent(skill.hero);
			return;			
		}
		
		if(targetType == typeTarget.AllyTeam)
		{	if(skill.hero.layer == blueSideLayer)
				team = skill.blueTeam;
			else
				team = skill.redTeam;
		}
		else if(targetType == typeTarget.EnemyTeam)
		{	if(skill.hero.layer == blueSideLayer)
				team = skill.redTeam;
			else
				team = skill.blueTeam;
		}
		
		if(team != null)
		foreach(GameObject agent in team)
		{	ApplyEffectBuffAgent(agent);
		}
	}
	
	/// <summary>
	/// Instant path; effects marked as health over time are skipped here and handled by
	/// ApplyHealthOverTimeAgent.
	/// </summary>
	public void ApplyEffectCurrentAgent(GameObject agent)
	{	
		if (isHealthOverTime) {
			return;
		}
		
		if (ignoreCaster && agent == skill.hero) {
			return;
		}
		
		if (targetType == typeTarget.CasterOnly && agent != skill.hero) {
			return;
		}

		if ( (!affectHeroes  && agent.tag == TAG_HERO) ||
				 
			 (!affectMinions && agent.tag == "Minion") ) {
			
			return;
		}

		if(!affectStructures) {
			
			if ( agent.tag == "Tower" ||
				 agent.tag == "Nexus") {
				
				return;
			}
		}



		// Resets the shared layer field; unlike the buff path this method takes no layer argument
		// and has no ignoreLayer bypass.
		layer = 0;

		if(targetType == typeTarget.AllyTeam || targetType == typeTarget.CasterOnly)
		{	layer = skill.hero.layer;
			
		} else if(skill.hero.layer == blueSideLayer) {
			layer = redSideLayer;
		} else {
			layer = blueSideLayer;
		}
		
		
		
		agentAttributes = agent.GetComponent<AttributesController>();

		if(agent.layer == layer) {

			// A zero value is skipped; Convert.ToInt32 rounds to nearest even, so 2.5 becomes 2
			// and 3.5 becomes 4.
			if (effectHealthValue.Length > skill.indexLevel && effectHealthValue[skill.indexLevel] != 0) {
				agent.GetComponent<AttributesController>().SetCurrentHealth(System.Convert.ToInt32(effectHealthValue[skill.indexLevel]), ignoreArmor, ignoreInvincibility);
			}

			if (StunTarget && stunDuration.Length > skill.indexLevel) {
				StunEffect(agent.GetComponent<AttributesController>());
			}
		}
	}
	
	/// <summary>
	/// Over-time path, used only when isHealthOverTime is set; it works on a local layer rather
	/// than the shared field.
	/// </summary>
	public void ApplyHealthOverTimeAgent(GameObject agent)
	{
		if (!isHealthOverTime) {
			return;
		}
		
		if (ignoreCaster && agent == skill.hero) {
			return;
		}
		
		if (targetType == typeTarget.CasterOnly && agent != skill.hero) {
			return;
		}

		if ( (!affectHeroes  && agent.tag == TAG_HERO) ||
			 
			 (!affectMinions && agent.tag == "Minion") ) {
			
			return;
		}
		
		if(!affectStructures) {
			
			if ( agent.tag == "Tower" ||
				agent.tag == "Nexus") {
				
				return;
			}
		}




		int layer = 0;
		
		if(targetType == typeTarget.AllyTeam || targetType == typeTarget.CasterOnly)
		{	
			Debug.Log(skill.name);
			Debug.Log("skill " + (skill == null));
			Debug.Log("hero " + (skill.hero == null));
			layer = skill.hero.layer;
			
		} else if(skill.hero.layer == blueSideLayer) {
			layer = redSideLayer;
		} else {
			layer = blueSideLayer;
		}

		agentAttributes = agent.GetComponent<AttributesController>();

		if(agent.layer == layer) {
			// Only effectHealthValue's length is checked; the other per-level arrays are read at
			// the same index.
			if (effectHealthValue.Length > skill.indexLevel) {
				agentAttributes.SetHealthOverTime(effectID, gameObject, effectManagement, effectHealthValue[skill.indexLevel], effectHealthValueIncreasePerApplication[skill.indexLevel], applicationTimes[skill.indexLevel], applicationIntervals[skill.indexLevel], effectDuration[skill.indexLevel], ignoreArmor, ignoreInvincibility, applyBeforeFirstInterval, isStackable);
			}
		}
	}
	
	/// <summary>
	/// Same team selection as ApplyEffectBuff, feeding each agent to ApplyHealthOverTimeAgent.
	/// </summary>
	public void ApplyHealthOverTime()
	{	
		if (!isHealthOverTime) {
			return;
		}
		
		if(targetType == typeTarget.CasterOnly) {
			ApplyHealthOverTimeAgent(skill.hero);
			return;
		}
		
		if(targetType == typeTarget.AllyTeam) {

			if(skill.hero.layer == blueSideLayer) {
				team = skill.blueTeam;
			}else {
				team = skill.redTeam;
			}
		}
		else if(targetType == typeTarget.EnemyTeam) {

			if(skill.hero.layer == blueSideLayer) {
				team = skill.redTeam;
			} else {
				team = skill.blueTeam;
			}
		}
		
		if(team != null)
		foreach(GameObject agent in team) {
			ApplyHealthOverTimeAgent(agent);
		}
	}
	
	/// <summary>
	/// Tells the agent's attributes that this effectID's area no longer covers it.
	/// </summary>
	public void OutOfEffectRange(GameObject agent) {
		if (DebugU.enabled) {
			Debug.Log("OutOfEffectRange: " + effectID + " to " + agent.name);
		}
	
		agent.GetComponent<AttributesController>().OutOfEffectRange(effectID);
	}
	
	/// <summary>
	/// Re-entry applies the buff and the over-time effect again where configured; the instant
	/// health change is not repeated.
	/// </summary>
	public void InEffectRange(GameObject agent) {
		if(buffType != AttributesController.BuffType.None) {
			ApplyEffectBuffAgent(agent);
		}
	
		if(isHealthOverTime) {
			ApplyHealthOverTimeAgent(agent);
		}
	}
	
	/// <summary>
	/// Removes the buff stored under this effectID.
	/// </summary>
	public void RemoveBuff(GameObject agent) {
		agent.GetComponent<AttributesController>().RemoveBuff(effectID);
	}
	
	/// <summary>
	/// Instant path for the whole team; empty or null lists apply nothing.
	/// </summary>
	public void ApplyEffectCurrent () {
		
		if (isHealthOverTime) {
			return;
		}
		
		if(targetType == typeTarget.CasterOnly) {
			ApplyEffectCurrentAgent(skill.hero);
			return;		
		}
		
		if(targetType == typeTarget.AllyTeam)
		{	
			if(skill.hero.layer == blueSideLayer)
				team = skill.blueTeam;
			else
				team = skill.redTeam;
		}
		else if(targetType == typeTarget.EnemyTeam)
		{	if(skill.hero.layer == blueSideLayer)
				team = skill.redTeam;
			else
				team = skill.blueTeam;
		}
		if(team != null && team.Count > 0)
		foreach(GameObject agent in team)
		{	
			ApplyEffectCurrentAgent(agent);
		}
	}
	
	/// <summary>
	/// Stun is skipped for the "Morto" layer, invincible or invisible agents, and agents in
	/// respawn, death or startup states.
	/// </summary>
	private void StunEffect (AttributesController agent)
	{
		if (agent.gameObject.layer != LayerMask.NameToLayer("Morto") && !agent.isInvincible) {
			if (agent.behavior.ActiveStateName == "Waiting Respawn" ||
				agent.behavior.ActiveStateName == "Dead" || 
				agent.behavior.ActiveStateName == "Zero HP" || 
				agent.behavior.ActiveStateName == "Spawn" || 
				agent.behavior.ActiveStateName == "Check Idle" || 
				agent.behavior.ActiveStateName == "start") {
				
				return;
				}
			
			if (agent.isInvisible) {
				return;
			}
			
			// An agent stunned mid-cast has the skill at its FSM's indexSkill reset first.
			if (agent.behavior.ActiveStateName == "Skill") {
				agent.GetComponent<SkillController>().skill[agent.behavior.Fsm.GetFsmInt("indexSkill").Value].SendMessage("ResetScript");
			}
						
			// The duration is written before the ToStun event fires, so the stun state sees the
			// current level's value.
			agent.behavior.Fsm.GetFsmFloat("stunTime").Value = stunDuration[skill.indexLevel];
			agent.behavior.Fsm.Event("ToStun");
		}
	}
}
