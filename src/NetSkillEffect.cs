/*
 * Applies one skill effect to the caster or to every agent in one team list on the NetSkill two
 * levels up the hierarchy. The effect can be an instant health change with an optional stun, a
 * buff, or health over time. Each per-level array is indexed by the skill's current indexLevel.
 * Affects filters agents by caster, tag and side layer, and SetTeam chooses the list. Start must
 * run before any apply call. It finds the skill and the side layers and takes a unique effectID,
 * which NetAttributesController uses to find this effect's buffs later.
 */
using UnityEngine;

public class NetSkillEffect : MonoBehaviour
{
    public enum typeTarget { CasterOnly, AllyTeam, EnemyTeam };
    private NetSkill skill;
    public bool affectHeroes = true;
    public bool affectMinions = true;
    public bool affectStructures;
    public typeTarget targetType;
    public bool ignoreCaster;
    public NetAttributesController.BuffType buffType;
    public NetAttributesController.EffectManagement effectManagement;

    public bool StunTarget;
    /// <summary>
    /// One stun time per skill level, read only when StunTarget is set.
    /// </summary>
    public float[] stunDuration;

    public float[] effectHealthValue;
    /// <summary>
    /// Both default to 8 entries, one per skill level.
    /// </summary>
    public float[] effectHealthValueIncreasePerApplication = new float[8];
    public float[] effectBuffValue;
    public float[] effectDuration = new float[8];

    /// <summary>
    /// By default there is one application at every level.
    /// </summary>
    public int[] applicationTimes = new int[] { 1, 1, 1, 1, 1, 1, 1, 1 };
    public float[] applicationIntervals = new float[8];

    public bool isHealthOverTime;
    public bool applyBeforeFirstInterval = true;
    public bool ignoreArmor = true;
    public bool ignoreInvincibility = false;
    public bool isStackable = true;
    /// <summary>
    /// Shared by every instance. Each Start takes the current value and increments it, so effects
    /// get distinct IDs in start order.
    /// </summary>
    public static int global_effect_index = 0;

    private int redSideLayer;
    private int blueSideLayer;
    private int layer;
        
    /// <summary>
    /// Scratch reference, overwritten for each agent processed.
    /// </summary>
    private NetAttributesController agentAttributes;

    [HideInInspector]
    public int effectID = 0;
    private const string TAG_HERO = "Hero";
    private System.Collections.Generic.List<GameObject> team;

    private void Start()
    {
        skill = transform.parent.parent.GetComponent<NetSkill>();
        blueSideLayer = LayerMask.NameToLayer("BlueSide");
        redSideLayer = LayerMask.NameToLayer("RedSide");
        effectID = global_effect_index;
        global_effect_index++;
    }

    /// <summary>
    /// Whether the effect takes the agent: the caster, hero, minion and structure filters, then the
    /// layer the target must be on (ally and caster-only effects the caster's own, enemy effects the
    /// opposite side's).
    /// </summary>
    private bool Affects(GameObject agent)
    {
        if (ignoreCaster && agent == skill.hero)
        {
            return false;
        }

        if (targetType == typeTarget.CasterOnly && agent != skill.hero)
        {
            return false;
        }

        if (!affectHeroes && agent.tag == TAG_HERO)
        {
            return false;
        }

        if (!affectMinions && agent.tag == "Minion")
        {
            return false;
        }

        if (!affectStructures)
        {
            if (agent.tag == "Tower" || agent.tag == "Nexus")
            {
                return false;
            }
        }

        // For ally and caster-only effects, the target must be on the caster's layer. For enemy
        // effects it must be on the opposite side's layer.
        if (targetType == typeTarget.AllyTeam || targetType == typeTarget.CasterOnly)
        {
            layer = skill.hero.layer;
        }
        else if (skill.hero.layer == blueSideLayer)
        {
            layer = redSideLayer;
        }
        else
        {
            layer = blueSideLayer;
        }

        return agent.layer == layer;
    }

    /// <summary>
    /// A buffType of 0 means no buff. Only effectBuffValue and effectDuration are length-checked
    /// against the level; applicationTimes and applicationIntervals are indexed by the same level.
    /// </summary>
    public void ApplyEffectBuffAgent(GameObject agent)
    {
        if (buffType == 0)
        {
            return;
        }

        agentAttributes = agent.GetComponent<NetAttributesController>();
        if (Affects(agent) && effectBuffValue.Length > skill.indexLevel && effectDuration.Length > skill.indexLevel)
        {
            agentAttributes.SetBuff(effectID, skill.heroAttributes.matchIndex, gameObject, buffType, effectBuffValue[skill.indexLevel], effectManagement, effectDuration[skill.indexLevel], applicationTimes[skill.indexLevel], applicationIntervals[skill.indexLevel], applyBeforeFirstInterval, isStackable);
        }
    }

    public void ApplyEffectBuff()
    {
        if (targetType == typeTarget.CasterOnly)
        {
            ApplyEffectBuffAgent(skill.hero);
            return;
        }

        // Sets team for ally and enemy effects before the loop.
        SetTeam();

        if (team != null)
        {
            foreach (GameObject agent in team)
            {
                ApplyEffectBuffAgent(agent);
            }
        }
    }

    /// <summary>
    /// Does nothing for over-time effects. Convert.ToInt32 rounds to the nearest integer, with
    /// halves going to the even number: 7.6 gives 8, and 2.5 gives 2. The sign goes to
    /// SetCurrentHealth unchanged.
    /// </summary>
    public void ApplyEffectCurrentAgent(GameObject agent)
    {
        if (isHealthOverTime)
        {
            return;
        }

        agentAttributes = agent.GetComponent<NetAttributesController>();

        if (Affects(agent))
        {
            // A zero value means stun-only, so health is not touched.
            if (effectHealthValue.Length > skill.indexLevel && effectHealthValue[skill.indexLevel] != 0)
            {
                agentAttributes.SetCurrentHealth(System.Convert.ToInt32(effectHealthValue[skill.indexLevel]), skill.heroAttributes.matchIndex, ignoreArmor, ignoreInvincibility);
            }

            if (StunTarget && stunDuration.Length > skill.indexLevel)
            {
                StunEffect(agentAttributes);
            }
        }
    }

    public void ApplyEffectCurrent()
    {
        if (isHealthOverTime)
        {
            return;
        }

        if (targetType == typeTarget.CasterOnly)
        {
            ApplyEffectCurrentAgent(skill.hero);
            return;
        }

        SetTeam();

        if (team != null && team.Count > 0)
        {
            foreach (GameObject agent in team)
            {
                ApplyEffectCurrentAgent(agent);
            }
        }
    }

    /// <summary>The team list the effect takes, from the caster's layer; it keeps its last value for another target type.</summary>
    private void SetTeam()
    {
        if (targetType == typeTarget.AllyTeam)
        {
            team = skill.hero.layer == blueSideLayer ? skill.blueTeam : skill.redTeam;
        }
        else if (targetType == typeTarget.EnemyTeam)
        {
            team = skill.hero.layer == blueSideLayer ? skill.redTeam : skill.blueTeam;
        }
    }

    /// <summary>
    /// Sets the stun time for the current level, then fires ToStun through the agent's network
    /// wrapper.
    /// </summary>
    private void StunEffect(NetAttributesController agent)
    {
        // Dead, invincible or invisible targets, and states where the hero is not in play, are not stunned.
        if (agent.gameObject.layer != LayerMask.NameToLayer("Morto") && !agent.isInvincible)
        {
            if (agent.behavior.ActiveStateName == "Waiting Respawn" || agent.behavior.ActiveStateName == "Dead" || agent.behavior.ActiveStateName == "Zero HP" || agent.behavior.ActiveStateName == "Spawn" || agent.behavior.ActiveStateName == "Check Idle" || agent.behavior.ActiveStateName == "start")
            {
                return;
            }

            if (agent.isInvisible)
            {
                return;
            }

            // A target caught mid-cast has the skill in its FSM slot indexSkill reset before it is
            // stunned.
            if (agent.behavior.ActiveStateName == "Skill")
            {
                agent.GetComponent<NetSkillController>().skill[agent.behavior.Fsm.GetFsmInt("indexSkill").Value].SendMessage("ResetScript");
            }

            agent.Wrapper.SetNetFloat("stunTime", stunDuration[skill.indexLevel]);
            agent.Wrapper.NetEvent("ToStun");
        }
    }

    /// <summary>
    /// Passes this effect's level values to the agent's over-time list under effectID. Only
    /// effectHealthValue is length-checked against the level.
    /// </summary>
    public void ApplyHealthOverTimeAgent(GameObject agent)
    {
        if (!isHealthOverTime)
        {
            return;
        }

        agentAttributes = agent.GetComponent<NetAttributesController>();
        if (Affects(agent) && effectHealthValue.Length > skill.indexLevel)
        {
            agentAttributes.SetHealthOverTime(effectID, skill.heroAttributes.matchIndex, gameObject, effectManagement, effectHealthValue[skill.indexLevel], effectHealthValueIncreasePerApplication[skill.indexLevel], applicationTimes[skill.indexLevel], applicationIntervals[skill.indexLevel], effectDuration[skill.indexLevel], ignoreArmor, ignoreInvincibility, applyBeforeFirstInterval, isStackable);
        }
    }

    public void ApplyHealthOverTime()
    {
        if (!isHealthOverTime)
        {
            return;
        }

        if (targetType == typeTarget.CasterOnly)
        {
            ApplyHealthOverTimeAgent(skill.hero);
            return;
        }

        SetTeam();

        if (team != null)
        {
            foreach (GameObject agent in team)
            {
                ApplyHealthOverTimeAgent(agent);
            }
        }
    }

    /// <summary>
    /// Tells the agent to drop whatever it holds under this effect's effectID.
    /// </summary>
    public void OutOfEffectRange(GameObject agent)
    {
        agent.GetComponent<NetAttributesController>().OutOfEffectRange(effectID);
    }

    /// <summary>
    /// Applies the effect to an agent that enters its range. Buff and over-time effects are each
    /// applied according to their own flags.
    /// </summary>
    public void InEffectRange(GameObject agent)
    {
        if (buffType != 0)
        {
            ApplyEffectBuffAgent(agent);
        }
        if (isHealthOverTime)
        {
            ApplyHealthOverTimeAgent(agent);
        }
    }

    public void RemoveBuff(GameObject agent)
    {
        agent.GetComponent<NetAttributesController>().RemoveBuff(effectID);
    }
}
