// The kits of Paladin, Soultaker, Sand Queen and Mind Eater (see MatchKits.cs): the parts each skill
// script looks up under the hero and under its skill, and the placeholder numbers of its inspector.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static SkillKit KitA(SkillKit kit, Action<SkillKit> more)
    {
        more(kit);
        return kit;
    }

    static Transform[] ChildrenA(GameObject skill, string name, int count)
    {
        Transform[] a = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            a[i] = Go(name, skill).transform;
            a[i].gameObject.AddComponent<MeshRenderer>();
        }
        return a;
    }

    /// <summary>A health change every interval, times in all (the first at once), then the effect ends.</summary>
    static SkillEffectSpec OverTimeA(SkillEffect.typeTarget target, float health, int times, float interval)
    {
        return new SkillEffectSpec { target = target, health = health, overTime = true, times = times, interval = interval, duration = times * interval };
    }

    static Material MaterialA(string name)
    {
        return new Material((Shader)null) { name = name };
    }

    static partial void AddKitsA(Dictionary<string, Kit> kits)
    {
        const string hand = "Graphics/root/spine/chest/r_cravicle/r_forarm/r_arm/r_hand/sword/sword0/";
        kits["02Paladin"] = new Kit(new[] { hand + "sword_mesh", hand + "heal_sword", "Graphics/blindingball", "Graphics/blindingball/blinding_fire", "Graphics/blindingball/blinding_plane2", "Graphics/blindingball/blinding_plane1", "Graphics/blinding_meshsky", "Graphics/EagleFlight" },
            S<PaladinSweep>(Skill.typePosition.Rotation, s => { }, Hit(-70f)),
            KitA(S<PaladinBlindingLight>(Skill.typePosition.Opponent, s => s.timeToFinish = Fill(2.5f),
                Buff(SkillEffect.typeTarget.EnemyTeam, AttributesController.BuffType.DamageBuff, -40f, 3f)), k => k.type = Skill.typeSkill.Stay),
            S<PaladinLayOnHands>(Skill.typePosition.HeroLocal, s => s.healingFXPrefab = Effect("PaladinLayOnHandshealingFX").transform,
                Heal(SkillEffect.typeTarget.AllyTeam, 120f)),
            KitA(S<PaladinEagleFlight>(Skill.typePosition.Local, s => { }, Hit(-90f, 1f)),
                k => k.children = new[] { "BrightSword", "BrightSword/big_sword", "BrightSword/big_sword/swordcometa", "BrightSword/big_sword/swordexplosion", "BrightSword/big_sword/pivotFire/swordfire" }));

        const string knife = "Graphics/Base HumanPelvis/Base HumanSpine1/Base HumanSpine2/Base HumanSpine3/Base HumanRibcage/Base Human{0}Collarbone/Base Human{0}Upperarm/Base Human{0}Forearm/Base Human{0}Palm/rending leap_knife";
        kits["03Soultaker"] = new Kit(new[] { "Graphics/AttackPivot", string.Format(knife, "L"), string.Format(knife, "R"), "Graphics/rending_dash_trails" },
            KitA(S<SoultakerCalledShot>(Skill.typePosition.Opponent, s => { s.shot = s.transform.Find("Shot"); s.minDistance = 0.3f; s.effectDuration = Fill(1.5f); },
                Hit(-60f, 1.5f), Buff(SkillEffect.typeTarget.EnemyTeam, AttributesController.BuffType.MovementBuff, -50f, 1.5f)),
                k => k.children = new[] { "Shot", "GFX_ParalyzeFX", "Hit_Effect" }),
            KitA(S<SoultakerRendingDash>(Skill.typePosition.WaveLocal, s => s.transform.Find("Effects").gameObject.AddComponent<SkillEffectManager>(), Hit(-70f)),
                k => k.area = new Vector3(1.5f, 1f, 1.5f)),
            KitA(S<SoultakerHornetNest>(Skill.typePosition.Local, s =>
                {
                    s.hornets.Add(Effect("SoultakerHornetNesthornet").transform);
                    s.hornetNestPivot = s.transform.Find("NestPivot");
                    s.hornetNest = s.transform.Find("NestPivot/Nest");
                    s.explosionFX = s.transform.Find("Explosion");
                    s.effectDuration = 3.2f;
                },
                OverTimeA(SkillEffect.typeTarget.EnemyTeam, -12f, 3, 1f), Buff(SkillEffect.typeTarget.EnemyTeam, AttributesController.BuffType.MovementBuff, -30f, 3f)),
                k => k.children = new[] { "NestPivot/Nest", "Explosion" }),
            KitA(S<SoultakerSacrificialDagger>(Skill.typePosition.Opponent, s =>
                {
                    s.shot = s.transform.Find("Shot");
                    s.minDistance = 0.3f;
                    s.effectDuration = Fill(3f);
                    GameObject enemyFX = Effect("SoultakerSacrificialDaggerenemyEffect");
                    enemyFX.AddComponent<ParticleEmitter>();
                    s.enemyEffect = enemyFX.transform;
                    GameObject casterFX = Effect("SoultakerSacrificialDaggercasterEffect");
                    casterFX.AddComponent<ParticleEmitter>();
                    s.casterEffect = casterFX.transform;
                },
                OverTimeA(SkillEffect.typeTarget.EnemyTeam, -15f, 3, 1f), OverTimeA(SkillEffect.typeTarget.CasterOnly, 15f, 3, 1f),
                Buff(SkillEffect.typeTarget.CasterOnly, AttributesController.BuffType.DamageBuff, 20f, 3f)),
                k => k.children = new[] { "Shot", "Hit_Effect" }));

        kits["04SandQueen"] = new Kit(new[] { "Graphics/claimlife_ball", "Graphics/claimlife_in", "Graphics/magic1", "Graphics/magic2", "Graphics/root/spine1/spine2/chest/neck/head/head0/plane_sands", "Graphics/summoning" },
            KitA(S<SQueenClaimLife>(Skill.typePosition.Opponent, s =>
                {
                    s.timeToEffect = 0.6f;
                    s.timeToFinish = 1f;
                    s.FXTargets.Add(s.transform.Find("FX0"));
                    s.FXTargets.Add(s.transform.Find("FX1"));
                },
                Hit(-60f), Heal(SkillEffect.typeTarget.CasterOnly, 30f)),
                k => k.children = new[] { "FX0", "FX1" }),
            KitA(S<SQCurse>(Skill.typePosition.Opponent, s => { s.FXTargets = s.transform.Find("FXTargets"); s.timeToEffect1 = 0.6f; s.timeToEffect2 = 1f; s.timeToFinish = Fill(2f); },
                OverTimeA(SkillEffect.typeTarget.EnemyTeam, -10f, 3, 1f), Buff(SkillEffect.typeTarget.EnemyTeam, AttributesController.BuffType.ArmorBuff, -50f, 3f)),
                k => k.children = new[] { "FXTargets/esfera/plane_cursedown1", "FXTargets/esfera/plane_cursedown2", "FXTargets/esfera/sphere_curse", "FXTargets/cilindro/cilindro_cursefinish1", "FXTargets/cilindro/cilindro_cursefinish2" }),
            KitA(S<SQStorm>(Skill.typePosition.Local, s => { s.stormEffect = s.transform.Find("Storm"); s.timeToFinish = Fill(3f); },
                Heal(SkillEffect.typeTarget.CasterOnly, 15f), Hit(-20f)),
                k => { k.type = Skill.typeSkill.Stay; k.area = new Vector3(5f, 1f, 5f); k.children = new[] { "Storm" }; }),
            KitA(S<SQSummoning>(Skill.typePosition.Opponent, s => { s.enemyEffectPivot = s.transform.Find("EnemyEffectPivot").gameObject; s.enemyEffect = s.transform.Find("EnemyEffectPivot/EnemyEffect").gameObject; },
                Hit(-40f)),
                k => k.children = new[] { "EnemyEffectPivot/EnemyEffect" }))
        {
            extra = hero =>
            {
                MAt<TrailRenderer>(hero, "Graphics/summoning_trail");
                MPath(hero, "skillTarget").transform.localPosition = new Vector3(0f, 0f, 1f);
            }
        };

        Kit mindEater = kits["05MindEater"];
        kits["05MindEater"] = new Kit(mindEater.parts,
            mindEater.skills[0],
            KitA(S<MindEaterDevourMind>(Skill.typePosition.Opponent, s =>
                {
                    ChildrenA(s.gameObject, "devour_stun", 12);
                    s.brainMaterial = MaterialA("devour_brain");
                    s.raysMaterial = MaterialA("devour_rays");
                    s.effectDuration = Fill(2f);
                },
                Buff(SkillEffect.typeTarget.EnemyTeam, AttributesController.BuffType.MovementBuff, -100f, 2f)), k => k.type = Skill.typeSkill.Stay),
            KitA(S<MindEaterHiveMind>(Skill.typePosition.HeroLocal, s =>
                {
                    s.mindEyes = ChildrenA(s.gameObject, "mind_eye", 8);
                    s.brainMaterial = MaterialA("hivemind_brain");
                    s.raysMaterial = MaterialA("hivemind_rays");
                    s.effectDuration = 3f;
                },
                Buff(SkillEffect.typeTarget.AllyTeam, AttributesController.BuffType.DamageBuff, 25f, 3f)), k => k.type = Skill.typeSkill.Stay),
            S<MindEaterBlackHole>(Skill.typePosition.Rotation, s => { s.brainMaterial = MaterialA("blackhole_brain"); s.raysMaterial = MaterialA("blackhole_rays"); },
                Hit(-70f)))
        {
            extra = hero =>
            {
                mindEater.extra(hero);
                MAt<AudioSource>(hero, "SoundEffect");
            }
        };
    }
}
