// The heroes' kits as their prefabs carry them: the children each skill script looks up under the hero
// (effects it switches on and off), and per skill its aim type, its area, the inspector numbers of its
// script, the clip events its animation sends and its SkillEffects. One block per hero in kits.
// The numbers are placeholders of the right scale; the art prefabs are missing.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

/// <summary>Stands in for the particle script of the effect art (missing with the art): skill scripts send it Activate and Deactivate.</summary>
public class EffectArt : MonoBehaviour
{
    void Activate()
    {
        GetComponent<ParticleSystem>().Play();
    }

    void Deactivate()
    {
        GetComponent<ParticleSystem>().Stop();
    }
}

public static partial class Scenes
{
    /// <summary>A skill's SkillEffect as its inspector sets it: whom it hits, the health change or buff per level, a stun.</summary>
    class SkillEffectSpec
    {
        public SkillEffect.typeTarget target;
        public float health, buff, duration, stun, interval;
        public int times = 1;
        public AttributesController.BuffType buffType;
        public AttributesController.BuffCalculationType calculation = AttributesController.BuffCalculationType.Percentage;
        public bool overTime, ignoreArmor;

        public void Build(SkillEffect e)
        {
            e.targetType = target;
            e.effectHealthValue = Levels(health, 0.15f);
            e.effectBuffValue = Levels(buff, 0.1f);
            e.effectDuration = Levels(duration, 0f);
            e.stunDuration = Levels(stun, 0f);
            e.StunTarget = stun > 0f;
            e.isHealthOverTime = overTime;
            e.applicationTimes = new[] { times, times, times, times, times, times, times, times };
            e.applicationIntervals = Levels(interval, 0f);
            e.buffType = buffType;
            e.calculationType = calculation;
            e.effectManagement = duration > 0f ? AttributesController.EffectManagement.Duration : AttributesController.EffectManagement.Permanent;
            e.ignoreArmor = ignoreArmor;
        }

        static float[] Levels(float first, float step)
        {
            float[] a = new float[8];
            for (int i = 0; i < 8; i++)
                a[i] = first * (1f + step * i);
            return a;
        }
    }

    /// <summary>One skill prefab: its script's name, aim type, area (SkillPosition scale, forward offset), clip events and effects.</summary>
    class SkillKit
    {
        public string script;
        public Skill.typePosition position = Skill.typePosition.Opponent;
        public Skill.typeSkill type = Skill.typeSkill.Start;
        public Vector3 area = new Vector3(3f, 1f, 3f);
        public float forward = -1f;
        public float[] clip = new float[0];
        public string[] children = new string[0];
        public SkillEffectSpec[] effects = new SkillEffectSpec[0];
        public Action<Component> set;
    }

    class Kit
    {
        public string[] parts;
        public SkillKit[] skills;
        public Action<GameObject> extra;

        public Kit(string[] parts, params SkillKit[] skills)
        {
            this.parts = parts;
            this.skills = skills;
        }
    }

    static SkillKit S<T>(Skill.typePosition position, Action<T> set, params SkillEffectSpec[] effects) where T : Component
    {
        return new SkillKit { script = typeof(T).Name, position = position, set = c => set((T)c), effects = effects };
    }

    static SkillEffectSpec Hit(float health, float stun = 0f)
    {
        return new SkillEffectSpec { target = SkillEffect.typeTarget.EnemyTeam, health = health, stun = stun };
    }

    static SkillEffectSpec Heal(SkillEffect.typeTarget target, float health, int times = 1, float interval = 0f)
    {
        return new SkillEffectSpec { target = target, health = health, overTime = times > 1, times = times, interval = interval };
    }

    static SkillEffectSpec Buff(SkillEffect.typeTarget target, AttributesController.BuffType type, float value, float duration)
    {
        return new SkillEffectSpec { target = target, buffType = type, buff = value, duration = duration };
    }

    // ---------------------------------------------------------------- the kits, one block per hero (HeroTable prefab name)

    static readonly Dictionary<string, Kit> kits = Kits();

    // Each group of heroes adds its blocks in its own file.
    static partial void AddKitsA(Dictionary<string, Kit> kits);
    static partial void AddKitsB(Dictionary<string, Kit> kits);
    static partial void AddKitsC(Dictionary<string, Kit> kits);

    static Dictionary<string, Kit> Kits()
    {
        var kits = new Dictionary<string, Kit>
        {
        { "01Orc", new Kit(new[] { "Graphics/ViciousSwing_particle" },
            S<OrcViciousSwing>(Skill.typePosition.Rotation, s => { s.timeToEffect = 0.7f; s.timeToFinish = 1f; }, Hit(-80f)),
            S<OrcLeap>(Skill.typePosition.Local, s => s.timeToFinish = 0.3f, Hit(-50f, 1f)),
            S<OrcRegeneration>(Skill.typePosition.HeroLocal, s => { s.effectFrequency = 1f; s.timeToFinish = Fill(3f); },
                Heal(SkillEffect.typeTarget.CasterOnly, 20f, 5, 1f)),
            S<OrcPossession>(Skill.typePosition.HeroLocal, s => { s.effectScallingTime = 0.5f; s.effectScallingProportion = 1.3f; s.timeToFinish = Fill(6f); s.effectTexture = new Material[8]; },
                Buff(SkillEffect.typeTarget.CasterOnly, AttributesController.BuffType.DamageBuff, 30f, 6f)))
        },
        { "05MindEater", new Kit(new[] { "Graphics/AttackPivot", "Graphics/gosma", "Graphics/root/parasite_splash", "Graphics/splash2", "Graphics/parasita/head", "Graphics/parasita/head/body", "Graphics/root/brain", "Graphics/root/rays", "Graphics/root/blackhole_waves", "Graphics/root/devour_circle" },
            S<MindEaterParasite>(Skill.typePosition.Opponent, s => s.skillEffect = s.GetComponentInChildren<SkillEffect>(), Hit(-60f, 2f)))
            { extra = hero => MAt<SkinnedMeshRenderer>(hero, "Graphics/parasita/head/body/mesh") }
        },
        };
        AddKitsA(kits);
        AddKitsB(kits);
        AddKitsC(kits);
        return kits;
    }

    static float[] Fill(float v)
    {
        return new[] { v, v, v, v, v, v, v, v };
    }

    // ---------------------------------------------------------------- the prefab builders' hooks

    static readonly Dictionary<string, SkillKit> skillKits = new Dictionary<string, SkillKit>();

    static SkillKit SkillKitOf(string script)
    {
        if (skillKits.Count == 0)
            foreach (Kit k in kits.Values)
                foreach (SkillKit s in k.skills)
                    skillKits[s.script] = s;
        SkillKit kit;
        return skillKits.TryGetValue(script, out kit) ? kit : null;
    }

    /// <summary>A piece of effect art: its renderer, its particles and the script that plays them.</summary>
    static void ArtPiece(GameObject go)
    {
        go.AddComponent<MeshRenderer>();
        go.AddComponent<ParticleSystem>();
        go.AddComponent<EffectArt>();
    }

    /// <summary>The hero's children its skills switch on and off (renderer and particle holders).</summary>
    static void KitParts(GameObject hero, string prefab)
    {
        Kit kit;
        if (!kits.TryGetValue(prefab, out kit))
            return;
        foreach (string part in kit.parts)
        {
            GameObject p = MPath(hero, part);
            ArtPiece(p);
            p.AddComponent<Animation>();
        }
        if (kit.extra != null)
            kit.extra(hero);
    }

    /// <summary>The skill prefab's kit data: aim type, area, its own children, its effects and its script's numbers.</summary>
    static void KitSkill(GameObject root, Component script)
    {
        SkillKit kit = SkillKitOf(root.GetComponent<Skill>().sName);
        if (kit == null)
            return;
        Skill skill = root.GetComponent<Skill>();
        skill.positionType = kit.position;
        skill.skillType = kit.type;
        skill.isQuickCastable = skill.isAimable;
        Transform position = root.GetComponentInChildren<SkillPosition>().transform;
        position.localScale = kit.area;
        position.localPosition = new Vector3(0f, 0f, kit.forward >= 0f ? kit.forward : kit.position == Skill.typePosition.Rotation ? kit.area.z / 2f : 0f);
        foreach (string child in kit.children)
        {
            GameObject c = MPath(root, child);
            ArtPiece(c);
        }
        foreach (SkillEffectSpec spec in kit.effects)
            spec.Build(Go("Effect", root.transform.Find("Effects").gameObject).AddComponent<SkillEffect>());
        if (kit.set != null && script != null)
            kit.set(script);
    }

    /// <summary>The hero's skill clip in the graph's "Skill" state: 3 s, sending the current skill's clip events.</summary>
    public class SkillClip : PlayAnimation
    {
        public SkillClip() : base(string.Empty, 3f)
        {
        }

        public override void OnEnter()
        {
            events = SkillClipEvents(Fsm.GetFsmGameObject("currentSkill").Value);
            base.OnEnter();
        }
    }

    /// <summary>The clip events (SkillPass1, SkillPass2 times) the skill's animation sends; skills timed by their own script send none.</summary>
    public static ClipEvent[] SkillClipEvents(GameObject skill)
    {
        SkillKit kit = skill != null ? SkillKitOf(skill.GetComponent<Skill>().sName) : null;
        float[] times = kit != null ? kit.clip : new[] { 0.3f, 0.6f };
        ClipEvent[] events = new ClipEvent[times.Length];
        for (int i = 0; i < times.Length; i++)
            events[i] = new ClipEvent(times[i], "SkillPass" + (i + 1)) { intVariable = "indexSkill" };
        return events;
    }
}
