// The kits of Dark Elf, Electric Demon, Giant, Barbarian and R77 (see MatchKits.cs): the parts each skill
// script looks up under the hero and under its skill, and the placeholder numbers of its inspector.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    static SkillKit KitC(SkillKit kit, Action<SkillKit> more)
    {
        more(kit);
        return kit;
    }

    /// <summary>A child at a path under parent with a renderer and a clip holder.</summary>
    static Transform PartC(GameObject parent, string path)
    {
        GameObject go = MPath(parent, path);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<Animation>();
        return go.transform;
    }

    /// <summary>An effect prefab (outside the skill's tree) with the given children holding renderers and clips.</summary>
    static Transform PrefabC(string name, params string[] children)
    {
        GameObject fx = Effect(name);
        fx.AddComponent<Animation>();
        foreach (string c in children)
        {
            GameObject go = MPath(fx, c);
            go.AddComponent<MeshRenderer>();
            go.AddComponent<Animation>();
        }
        return fx.transform;
    }

    // The items' inspector data the ItemsV2 prefabs (ScenesMenu.ItemPrefab) leave unset.
    static partial void KitItem(MonoBehaviour behaviour);

    static partial void KitItem(MonoBehaviour behaviour)
    {
        // serialized lists are never null on a loaded prefab
        Skill skill = behaviour.GetComponent<Skill>();
        skill.redTeam = new List<GameObject>();
        skill.blueTeam = new List<GameObject>();
        ItemKit(behaviour);
        ItemTeleport teleport = behaviour as ItemTeleport;
        if (teleport == null)
            return;
        // the scroll takes the hero back to its spawn point
        teleport.isTowngate = true;
        teleport.timeToFinish = 1f;
        foreach (Component fx in new Component[] { teleport.FX1, teleport.FX2, teleport.animatedFX })
            fx.gameObject.AddComponent<MeshRenderer>();
    }

    static partial void AddKitsC(Dictionary<string, Kit> kits)
    {
        kits["10DarkElf"] = new Kit(new string[0],
            KitC(S<DarkElfPoisonBolt>(Skill.typePosition.WaveOpponent, s =>
                {
                    s.poisonBolt = PrefabC("DarkElfPoisonBoltbolt");
                    s.poisonBolt.gameObject.AddComponent<TrailRenderer>();
                    s.hitEffect = PrefabC("DarkElfPoisonBolthit");
                    s.enemyEffect = PrefabC("DarkElfPoisonBoltenemy");
                    s.effectDuration = 3f;
                },
                Hit(-40f), new SkillEffectSpec { target = SkillEffect.typeTarget.EnemyTeam, health = -8f, overTime = true, times = 3, interval = 1f, duration = 3.5f }),
                k => k.area = new Vector3(1f, 1f, 1f)),
            S<DarkElfVoidStep>(Skill.typePosition.Local, s =>
                {
                    s.FX1 = PartC(s.gameObject, "FX1");
                    s.FX2 = PartC(s.gameObject, "FX2");
                    s.buffDuration = 3f;
                },
                Buff(SkillEffect.typeTarget.CasterOnly, AttributesController.BuffType.MovementBuff, 40f, 3f)),
            KitC(S<DarkElfHailOfArrows>(Skill.typePosition.Local, s =>
                {
                    s.pentagramAssets = PrefabC("DarkElfHailOfArrowspentagram", "Effects/pentagrama_darkelf", "Effects/circle", "Effects/targets/target1", "Effects/targets/target2",
                        "Effects/1 - arrow_skill2", "Effects/2 - arrow_skill2", "Effects/3 - arrow_skill2", "Effects/4 - arrow_skill2", "Effects/5 - arrow_skill2");
                    s.arrowLaunch = PrefabC("DarkElfHailOfArrowslaunch", "big_arrow");
                    s.arrowLaunch.Find("big_arrow").gameObject.AddComponent<TrailRenderer>();
                    s.enemyEffectPrefab = PrefabC("DarkElfHailOfArrowsenemy");
                },
                Hit(-30f)), k => k.area = new Vector3(5f, 1f, 5f)),
            S<DarkElfVoidPortal>(Skill.typePosition.Opponent, s =>
                {
                    s.voidHand = PrefabC("DarkElfVoidPortalhand", "evil_hand", "FX/fx_evilhand");
                    s.totalHits = 3;
                },
                Hit(-50f, 1f)))
            { extra = hero => MAt<AnchorPivot>(hero, "Pivot_rip").pivotPosition = AnchorPivot.PivotPosition.rip };

        const string arm = "Graphics/Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric Demon{0}Collarbone/Eletric Demon{0}Upperarm/Eletric Demon{0}Forearm/Eletric Demon{0}Palm/";
        kits["11ElectricDemon"] = new Kit(new[] { "Graphics/hit", string.Format(arm, "L") + "skill3_start", string.Format(arm, "R") + "skill3_start",
                string.Format(arm, "L") + "skill2_item001", string.Format(arm, "R") + "skill2_item", string.Format(arm, "L") + "tambor", "skillTarget" },
            KitC(S<DemonCallLightning>(Skill.typePosition.Local, s =>
                {
                    s.explosionArea = 5f;
                    s.explosionAreaRain = 7f;
                    foreach (string clip in new[] { "cajado", "skill1_cajado Inicio/dark", "parent/raios ceu", "explosao/plane" })
                        s.transform.Find("TargetsPosition/skill1/" + clip).gameObject.AddComponent<Animation>();
                },
                Hit(-70f)), k => k.children = new[] { "TargetsPosition/skill1/cajado", "TargetsPosition/skill1/cajado/raios/raio", "TargetsPosition/skill1/skill1_cajado Inicio/dark",
                    "TargetsPosition/skill1/parent/raios ceu", "TargetsPosition/skill1/explosao/plane" }),
            KitC(S<DemonStaticField>(Skill.typePosition.HeroStay, s =>
                {
                    s.FX = PartC(s.gameObject, "FX");
                    s.timeToFinish = Fill(3f);
                    s.effect = s.GetComponentInChildren<SkillEffect>();
                    s.rainMult = 2f;
                },
                Hit(-20f)), k => k.area = new Vector3(5f, 1f, 5f)),
            S<DemonDustDevil>(Skill.typePosition.Opponent, s =>
                {
                    s.enemyEffectPivot = Go("enemyEffectPivot", s.gameObject);
                    s.range = 4f;
                    s.rangRain = 6f;
                },
                Hit(-25f)),
            KitC(S<DemonReapTheWhirlwind>(Skill.typePosition.HeroStay, s =>
                {
                    s.FX = PartC(s.gameObject, "FX");
                    s.ceu = PartC(s.gameObject, "Sky/ceu");
                    s.timeToFinish = Fill(4f);
                },
                Hit(-15f)), k => k.area = new Vector3(6f, 1f, 6f)))
            { extra = hero => MPath(hero, "skillTarget").transform.localPosition = new Vector3(0f, 0f, 1.2f) };

        kits["12Giant"] = new Kit(new[] { "skillTarget" },
            S<GiantGroundSpikes>(Skill.typePosition.Rotation, s => FillRefs(s), Hit(-70f)),
            KitC(S<GiantFloatingRocks>(Skill.typePosition.HeroLocal, s => FillRefs(s), Hit(-50f)), k => k.area = new Vector3(5f, 1f, 5f)),
            KitC(S<GiantEruption>(Skill.typePosition.Local, s => FillRefs(s), Hit(-90f)), k => k.area = new Vector3(4f, 1f, 4f)),
            S<GiantEnrageLand>(Skill.typePosition.Opponent, s =>
                {
                    FillRefs(s);
                    s.enemyEffectPivot = Go("enemyEffectPivot", s.gameObject);
                },
                Hit(-45f)))
            { extra = hero => MPath(hero, "skillTarget").transform.localPosition = new Vector3(0f, 0f, 1.2f) };

        kits["13Barbarian"] = new Kit(new string[0],
            KitC(S<BarbarianSlam>(Skill.typePosition.HeroLocal, s => FillRefs(s), Hit(-80f)), k => k.area = new Vector3(5f, 1f, 5f)),
            KitC(S<BarbarianDash>(Skill.typePosition.WaveOpponent, s =>
                {
                    FillRefs(s);
                    s.transform.Find("Effects").gameObject.AddComponent<SkillEffectManager>();
                },
                Hit(-60f)), k => k.area = new Vector3(1f, 1f, 1f)),
            S<BarbarianVampirism>(Skill.typePosition.HeroLocal, s =>
                {
                    FillRefs(s);
                    SetField(s, "lifeSteal", Fill(0.5f));
                    s.duration = Fill(5f);
                }),
            S<BarbarianBersek>(Skill.typePosition.HeroLocal, s =>
                {
                    FillRefs(s);
                    s.effectScallingTime = 0.5f;
                    s.effectScallingProportion = 1.3f;
                    s.timeToFinish = Fill(5f);
                    s.effectTexture = new Material[8];
                },
                Buff(SkillEffect.typeTarget.CasterOnly, AttributesController.BuffType.DamageBuff, 40f, 5f)));

        const string sword = "Graphics/root/spine/chest/r_cravicle/r_forarm/r_arm/r_hand/sword/";
        kits["14R77"] = new Kit(new[] { sword + "caladbolg_fire", "Graphics/blindingball", "Graphics/blindingball/blinding_fire", "Graphics/blindingball/blinding_plane2",
                "Graphics/blindingball/blinding_plane1", "Graphics/blinding_meshsky" },
            KitC(S<R77PulseCanon>(Skill.typePosition.WaveRotation, s =>
                {
                    s.wave = PartC(s.gameObject, "wave");
                    s.GetComponent<Skill>().customRange = true;
                    s.GetComponent<Skill>().skillRange = 5f;
                    s.damageEffect = s.GetComponentInChildren<SkillEffect>();
                    s.scaleFactor = Fill(1.1f);
                    s.speedFactor = Fill(0.9f);
                    s.minSpeed = Fill(3f);
                    s.damageMultiplier = Fill(4f);
                    s.constDamage = Fill(5f);
                },
                Hit(-1f)), k => k.area = new Vector3(1f, 1f, 1f)),
            KitC(S<R77AttackDrones>(Skill.typePosition.HeroLocal, s => s.timeToFinish = Fill(2f),
                Buff(SkillEffect.typeTarget.EnemyTeam, AttributesController.BuffType.MovementBuff, -40f, 3f)), k => { k.type = Skill.typeSkill.Stay; k.area = new Vector3(5f, 1f, 5f); }),
            KitC(S<R77Empower>(Skill.typePosition.HeroLocal, s =>
                {
                    s.mindEyes = new[] { PartC(s.gameObject, "eye1"), PartC(s.gameObject, "eye2") };
                    s.effectDuration = 3f;
                },
                Buff(SkillEffect.typeTarget.AllyTeam, AttributesController.BuffType.DamageBuff, 25f, 3f)), k => { k.type = Skill.typeSkill.Stay; k.area = new Vector3(5f, 1f, 5f); }),
            S<R77Overdrive>(Skill.typePosition.HeroLocal, s =>
                {
                    s.effectScallingTime = 0.5f;
                    s.effectScallingProportion = 1.2f;
                    s.timeToFinish = Fill(5f);
                    s.effectTexture = new Material[8];
                },
                Buff(SkillEffect.typeTarget.CasterOnly, AttributesController.BuffType.ArmorBuff, 50f, 5f)))
            { extra = hero => MAt<TrailRenderer>(hero, sword + "trail_caladbolg") };
    }
}
