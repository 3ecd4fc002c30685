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
    public float[] stunDuration;

    public float[] effectHealthValue;
    public float[] effectHealthValueIncreasePerApplication = new float[8];
    public float[] effectBuffValue;
    public float[] effectDuration = new float[8];

    public int[] applicationTimes = new int[] { 1, 1, 1, 1, 1, 1, 1, 1 };
    public float[] applicationIntervals = new float[8];

    public bool isHealthOverTime;
    public bool applyBeforeFirstInterval = true;
    public bool ignoreArmor = true;
    public bool ignoreInvincibility = false;
    public bool isStackable = true;
    public static int global_effect_index = 0;

    private int redSideLayer;
    private int blueSideLayer;
    private int layer;
        
    private NetAttributesController agentAttributes;

    [HideInInspector]
    public int effectID = 0;
    private const string TAG_HERO = "Hero";
    private System.Collections.Generic.List<GameObject> team;

    private void Start()
    {
        // Expects the NetSkill two levels up in the hierarchy, on the grandparent transform.
        skill = transform.parent.parent.GetComponent<NetSkill>();
        blueSideLayer = LayerMask.NameToLayer("BlueSide");
        redSideLayer = LayerMask.NameToLayer("RedSide");
        effectID = global_effect_index;
        global_effect_index++;
    }

    public void ApplyEffectBuffAgent(GameObject agent)
    {
        // A buffType of 0 means there is no buff to apply.
        if (buffType == 0)
        {
            return;
        }

        if (ignoreCaster && agent == skill.hero)
        {
            return;
        }

        if (targetType == typeTarget.CasterOnly && agent != skill.hero)
        {
            return;
        }

        if (!affectHeroes && agent.tag == TAG_HERO)
        {
            return;
        }

        if (!affectMinions && agent.tag == "Minion")
        {
            return;
        }

        if (!affectStructures)
        {
            if (agent.tag == "Tower" || agent.tag == "Nexus")
            {
                return;
            }
        }

        // Works out the layer the target must be on. Ally and caster-only effects use the caster's
        // own layer, and enemy effects use the opposite side's layer.
        int tmpLayer = 0;

        if (targetType == typeTarget.AllyTeam || targetType == typeTarget.CasterOnly)
        {
            tmpLayer = skill.hero.layer;
        }
        else if (skill.hero.layer == blueSideLayer)
        {
            tmpLayer = redSideLayer;
        }
        else
        {
            tmpLayer = blueSideLayer;
        }

        agentAttributes = agent.GetComponent<NetAttributesController>();
        // When the skill's level is past the end of the value arrays, the buff is skipped instead
        // of throwing an index error.
        if (agent.layer == tmpLayer && effectBuffValue.Length > skill.indexLevel && effectDuration.Length > skill.indexLevel)
        {
            agentAttributes.SetBuff(effectID, skill.heroAttributes.matchIndex, gameObject, buffType, effectBuffValue[skill.indexLevel], effectManagement, effectDuration[skill.indexLevel], applicationTimes[skill.indexLevel], applicationIntervals[skill.indexLevel], applyBeforeFirstInterval, isStackable);
        }
    }

    public void ApplyEffectBuff()
    {
    }

    public void ApplyEffectCurrentAgent(GameObject agent)
    {
    }

    public void ApplyEffectCurrent()
    {
    }

    private void StunEffect(NetAttributesController agent)
    {
    }

    public void ApplyHealthOverTimeAgent(GameObject agent)
    {
        if (!isHealthOverTime)
        {
            return;
        }

        if (ignoreCaster && agent == skill.hero)
        {
            return;
        }

        if (targetType == typeTarget.CasterOnly && agent != skill.hero)
        {
            return;
        }

        if (!affectHeroes && agent.tag == TAG_HERO)
        {
            return;
        }

        if (!affectMinions && agent.tag == "Minion")
        {
            return;
        }

        if (!affectStructures)
        {
            if (agent.tag == "Tower" || agent.tag == "Nexus")
            {
                return;
            }
        }

        int tmpLayer = 0;

        if (targetType == typeTarget.AllyTeam || targetType == typeTarget.CasterOnly)
        {
            tmpLayer = skill.hero.layer;
        }
        else if (skill.hero.layer == blueSideLayer)
        {
            tmpLayer = redSideLayer;
        }
        else
        {
            tmpLayer = blueSideLayer;
        }

        agentAttributes = agent.GetComponent<NetAttributesController>();
        // Only effectHealthValue is length-checked. The other per-level arrays are sized 8 by
        // default and must cover the same levels.
        if (agent.layer == tmpLayer && effectHealthValue.Length > skill.indexLevel)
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

        // team keeps its value from the previous call when targetType matches neither branch.
        if (targetType == typeTarget.AllyTeam)
        {
            if (skill.hero.layer == blueSideLayer)
            {
                team = skill.blueTeam;
            }
            else
            {
                team = skill.redTeam;
            }
        }
        else if (targetType == typeTarget.EnemyTeam)
        {
            if (skill.hero.layer == blueSideLayer)
            {
                team = skill.redTeam;
            }
            else
            {
                team = skill.blueTeam;
            }
        }

        if (team != null)
        {
            foreach (GameObject agent in team)
            {
                ApplyHealthOverTimeAgent(agent);
            }
        }
    }

    public void OutOfEffectRange(GameObject agent)
    {
        agent.GetComponent<NetAttributesController>().OutOfEffectRange(effectID);
    }

    /// <summary>
    /// An agent entering range can receive both the buff and health over time, each checked on its
    /// own.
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
