// The Net skill prefabs' own inspector values where they differ from the single-player prefab NetKit
// makes them from, and the hero parts only the Net skill scripts look up. Most Net scripts hand their
// effects on only through the area: a Stay area's NetSkillTargets gives whoever enters it to its
// NetSkillEffects (a health change through the health-over-time list, a buff), on the server; the
// scripts that apply their effects themselves (netApplies) keep the single-player values.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The Net prefab's values: the area round the hero for a swing (NetSkillPosition places no Rotation
    /// area); for a script that hands its effects on only through the area, a Stay area and health
    /// changes through the health-over-time list (ended once their applications are done); then the
    /// skill's own values.
    /// </summary>
    static void NetKitValues(NetSkill skill, Component script)
    {
        if (skill.positionType == NetSkill.typePosition.Rotation)
        {
            skill.positionType = NetSkill.typePosition.HeroLocal;
            skill.GetComponentInChildren<NetSkillPosition>().transform.localPosition = Vector3.zero;
        }
        bool area = !Array.Exists(netApplies, n => n == script.GetType().Name);
        if (area)
            skill.skillType = NetSkill.typeSkill.Stay;
        foreach (NetSkillEffect e in area ? skill.GetComponentsInChildren<NetSkillEffect>(true) : new NetSkillEffect[0])
        {
            e.isHealthOverTime |= Array.Exists(e.effectHealthValue, v => v != 0f);
            if (e.effectManagement == NetAttributesController.EffectManagement.Permanent)
            {
                e.effectManagement = NetAttributesController.EffectManagement.Duration;
                for (int i = 0; i < 8; i++)
                    e.effectDuration[i] = Mathf.Max(e.effectDuration[i], e.applicationTimes[i] * e.applicationIntervals[i]);
            }
        }
        Action<NetSkill, Component> values;
        if (netKitValues.TryGetValue(script.GetType().Name, out values))
            values(skill, script);
    }

    /// <summary>The Net scripts that apply their effects themselves (NetSkillEffect's health change, buff and stun), on the server.</summary>
    static readonly string[] netApplies = { "NetDemonStaticField", "NetPillbugFlashBomb", "NetPillbugBurrow", "NetPillbugDFirebomb", "NetRedStormShatterBlow",
        "NetRedStormCharge", "NetRedStormCaladbolg", "NetPhoenixFlameOfHope", "NetSoultakerRendingDash" };

    /// <summary>The script's own NetSkillEffect fields (its single-player twin names a SkillEffect there, which NetKit does not carry over).</summary>
    static readonly Dictionary<string, Action<NetSkill, Component>> netKitValues = new Dictionary<string, Action<NetSkill, Component>>
    {
        { "NetMindEaterParasite", (skill, c) => ((NetMindEaterParasite)c).skillEffect = skill.GetComponentInChildren<NetSkillEffect>() },
        { "NetDemonStaticField", (skill, c) => ((NetDemonStaticField)c).effect = skill.GetComponentInChildren<NetSkillEffect>() },
        { "NetRedStormShatterBlow", (skill, c) => ((NetRedStormShatterBlow)c).selfEffect = skill.GetComponentInChildren<NetSkillEffect>() },
        { "NetPillbugDFirebomb", (skill, c) => skill.transform.Find("Effects").gameObject.AddComponent<SkillEffectManager>() },
        { "NetRedStormCharge", (skill, c) => ((NetRedStormCharge)c).skillEffects = skill.GetComponentsInChildren<NetSkillEffect>() },
        { "NetRedStormCaladbolg", (skill, c) =>
            {
                NetSkillEffect hit = skill.transform.Find("Damage/Effect").gameObject.AddComponent<NetSkillEffect>();
                hit.effectHealthValue = new float[8];
                hit.targetType = NetSkillEffect.typeTarget.EnemyTeam;
                hit.ignoreArmor = false;
                ((NetRedStormCaladbolg)c).damageEffect = hit;
            } },
        // the ghost it leaves on the enemy fades in through its clip's renderer
        { "NetSoultakerSacrificialDagger", (skill, c) =>
            {
                GameObject ghost = Effect("NetSoultakerSacrificialDaggerenemyEffect");
                ghost.AddComponent<ParticleEmitter>();
                ghost.AddComponent<Animation>();
                ((NetSoultakerSacrificialDagger)c).enemyEffect = ghost.transform;
            } },
    };

    /// <summary>
    /// What the Net skill scripts find on a hero beyond its kit: the head, top and rip pivots
    /// (NetAttributesController takes them from AnchorPivots), the shadow, and the renderer list (a
    /// serialized list, never null).
    /// </summary>
    static void NetHeroParts(GameObject hero, NetAttributesController attr)
    {
        foreach (AnchorPivot.PivotPosition p in new[] { AnchorPivot.PivotPosition.head, AnchorPivot.PivotPosition.top, AnchorPivot.PivotPosition.rip })
            MAt<AnchorPivot>(hero, "Pivot_" + p).pivotPosition = p;
        MAt<MeshRenderer>(hero, "Graphics/_high/shadow");
        attr.heroRenderer = new List<Renderer>();
    }
}
