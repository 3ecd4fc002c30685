// The kits of Phoenix, Pill Bug, Red Storm and Ghost Emperor (see MatchKits.cs): the children each
// skill script looks up, the effect pieces it moves or instantiates, and its SkillEffects.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>A skill kit with its aim type (Stay skills act on what enters their area) and area.</summary>
    static SkillKit AreaB(SkillKit kit, Skill.typeSkill type, Vector3 area)
    {
        kit.type = type;
        kit.area = area;
        return kit;
    }

    /// <summary>A health change every interval, times in all, that ends after duration (Duration management).</summary>
    static SkillEffectSpec BurnB(SkillEffect.typeTarget target, float health, int times, float interval, float duration)
    {
        SkillEffectSpec spec = Heal(target, health, times, interval);
        spec.duration = duration;
        return spec;
    }

    static partial void AddKitsB(Dictionary<string, Kit> kits)
    {
        const string pillbugHand = "Graphics/PillbugPelvis/PillbugSpine1/PillbugSpine2/PillbugSpine3/PillbugRibcage/PillbugRCollarbone/PillbugRUpperarm/PillbugRForearm/PillbugRPalm/";
        const string redStormHand = "Graphics/root/spine1/spine2/torax/r_cravicle/r_forarm/r_arm/r_hand/joint22/";

        kits["06Phoenix"] = new Kit(new[] { "Graphics/Rebirth/selfExplosion", "Graphics/Rebirth/rebirth_fireball", "Graphics/Rebirth/rebirth_yellowphoenix/phoenix/sparckles" },
            // Enflame: the bolt flies to the opponent and the fire burns in the area it leaves on it
            AreaB(S<PhoenixEnflame>(Skill.typePosition.Opponent, s =>
            {
                s.speed = 0.1f;
                s.minDistance = 0.3f;
                s.overtimeDuration = 3f;
                s.shot = MAt<MeshRenderer>(s.gameObject, "shot").transform;
                s.trail = MAt<MeshRenderer>(s.gameObject, "trail").transform;
                s.fireEffect = MAt<Animation>(s.gameObject, "fireEffect").transform;
                s.spinningFire = MAt<MeshRenderer>(s.gameObject, "spinningFire").transform;
                s.enflameHit = MAt<ParticleSystem>(s.gameObject, "enflameHit").transform;
            }, BurnB(SkillEffect.typeTarget.EnemyTeam, -10f, 3, 1f, 3.5f)), Skill.typeSkill.Stay, new Vector3(2f, 1f, 2f)),
            // Firewall: five shots raise walls at the targets in front; what stands in the area burns
            AreaB(S<PhoenixFirewall>(Skill.typePosition.Rotation, s =>
            {
                s.speed = 6f;
                s.minDistance = 0.2f;
                s.duration = Fill(2f);
                for (int i = 0; i < 5; i++)
                {
                    Transform target = MPath(s.gameObject, "SkillPosition/Targets/target" + i).transform;
                    target.localPosition = new Vector3((i - 2) * 0.2f, 0f, 0f);
                    s.targets.Add(target);
                    GameObject shot = MPath(s.gameObject, "shot" + i);
                    MAt<MeshRenderer>(shot, "ShotPivot/phoenix_shot/trail");
                    s.shots.Add(shot.transform);
                    s.fireplace.Add(MAt<Animation>(s.gameObject, "fireplace" + i).transform);
                    s.burnFloor.Add(MAt<MeshRenderer>(s.gameObject, "burnFloor" + i).transform);
                }
            }, BurnB(SkillEffect.typeTarget.EnemyTeam, -12f, 2, 1f, 2.5f)), Skill.typeSkill.Stay, new Vector3(3f, 1f, 4f)),
            // Flame of Hope: heals the allies in the area, the hero among them
            AreaB(S<PhoenixFlameOfHope>(Skill.typePosition.HeroLocal, s =>
            {
                s.buffDuration = Fill(2f);
                s.effectTexture = new Material[8];
                s.explosion = MAt<Animation>(s.gameObject, "explosion");
            }, Heal(SkillEffect.typeTarget.AllyTeam, 150f)), Skill.typeSkill.Start, new Vector3(4f, 1f, 4f)),
            // Rebirth: the hero turns into an egg (invincible), then bursts: heals itself, burns around
            AreaB(S<PhoenixRebirth>(Skill.typePosition.HeroLocal, s =>
            {
                s.buffDuration = 2f;
                s.effectMaterial = new Material[8];
                MAt<Animation>(s.gameObject, "rebirth_egg/fireeffect");
                for (int i = 1; i <= 3; i++)
                    MAt<Animation>(s.gameObject, "TargetsPosition/Explosions/rebirth_explosion" + i);
                MAt<Animation>(s.gameObject, "HitPivot");
            }, Heal(SkillEffect.typeTarget.CasterOnly, 200f), Hit(-70f)), Skill.typeSkill.Start, new Vector3(5f, 1f, 5f)));

        kits["07PillBug"] = new Kit(new[] { pillbugHand + "pill_rang", pillbugHand + "Flash_bomb", "Graphics/ultimate_ball/Pillbug_UltimateBall", "Graphics/ultimate_ball/Ultimate_BallTrail", "Graphics/ultimate_ball/Plane001", "Graphics/ultimate_ball/explosion",
                "Graphics/burrow_pile_pivot/burrow_pile/monte3", "Graphics/burrow_pile_pivot/burrow_pile/avalanche", "Graphics/burrow_pile_pivot/burrow_pile/pedras", "Graphics/burrow_explosion", "Graphics/burrow_hole" },
            // Chakram: thrown at the opponent, it hits each target in turn, up to numberOfTargets
            AreaB(S<PillbugChakram>(Skill.typePosition.Opponent, s =>
            {
                s.speed = 8f;
                s.numberOfTargets = 3;
                MPath(s.gameObject, "pill_rang_pivot/trail");
                for (int i = 1; i <= 4; i++)
                    MPath(s.gameObject, "pill_rang_pivot/chakram_hit" + i).AddComponent<ParticleSystem>();
                MAt<MeshRenderer>(s.gameObject, "pill_rang_pivot/pill_rangAnimation/pill_Rang");
            }, Hit(-45f)), Skill.typeSkill.Start, new Vector3(1f, 1f, 1f)),
            // Firebomb: the hero rolls as a ball to the point, hitting what it touches, explodes there and jumps back
            AreaB(S<PillbugDFirebomb>(Skill.typePosition.WaveLocal, s =>
            {
                s.explosionArea = 4f;
                s.skillEffectManager = s.transform.Find("Effects").GetComponentsInChildren<SkillEffect>();
            }, Hit(-30f), Hit(-70f)), Skill.typeSkill.Start, new Vector3(1f, 1f, 1f)),
            // Flash Bomb: thrown to the point, it explodes and stuns what is in the area
            AreaB(S<PillbugFlashBomb>(Skill.typePosition.Local, s =>
            {
                MPath(s.gameObject, "FlashBomb_pivot").AddComponent<MeshRenderer>();
                MAt<Animation>(s.gameObject, "TargetsPosition/explosion_pivot/FlashBomb_explosion");
            }, Hit(-40f, 1.5f)), Skill.typeSkill.Start, new Vector3(3f, 1f, 3f)),
            // Burrow: the hero digs in (invisible, invincible) and comes out with an armor buff for duration
            AreaB(S<PillbugBurrow>(Skill.typePosition.HeroLocal, s => s.duration = Fill(2f),
                Buff(SkillEffect.typeTarget.CasterOnly, AttributesController.BuffType.ArmorBuff, 50f, 2f)), Skill.typeSkill.Start, new Vector3(3f, 1f, 3f)))
        {
            extra = hero =>
            {
                MAt<TrailRenderer>(hero, "Graphics/pillbug_trail");
                MAt<Animation>(hero, "Graphics/burrow_pile_pivot/burrow_pile");
            }
        };

        kits["08RedStorm"] = new Kit(new[] { redStormHand + "ultimate_glow_arma", redStormHand + "push_brilho_arma", redStormHand + "caladbolg_fire",
                "Graphics/ultimate/explosion/dust", "Graphics/ultimate/rachaduras", "Graphics/ultimate/pedras/peca1", "Graphics/ultimate/pedras/peca2", "Graphics/ultimate/pedras/peca3", "Graphics/ultimate/pedras/peca4",
                "Graphics/charge/explosion", "Graphics/charge/fx_horizontal", "Graphics/charge/fx_vertical", "Graphics/push/escudos", "Graphics/push/escudos/arco", "Graphics/push/push_chao" },
            // Shatter Blow: costs the hero 15% of its max health (selfEffect) and hits the area around
            AreaB(S<RedStormShatterBlow>(Skill.typePosition.HeroLocal, s => s.selfEffect = s.transform.Find("Effects").GetComponentInChildren<SkillEffect>(),
                new SkillEffectSpec { target = SkillEffect.typeTarget.CasterOnly, health = -1f, ignoreArmor = true }, Hit(-90f)), Skill.typeSkill.Start, new Vector3(4f, 1f, 4f)),
            // Charge: the hero runs to the opponent (stunning it at the start), hitting what it meets and the opponent on arrival
            AreaB(S<RedStormCharge>(Skill.typePosition.WaveOpponent, s => s.transform.Find("Effects").gameObject.AddComponent<SkillEffectManager>(),
                Hit(0f, 1f), Hit(-50f)), Skill.typeSkill.Start, new Vector3(1f, 1f, 1f)),
            // Push Through: the hero is invincible while it pushes on, duration[level] seconds
            AreaB(S<RedStormPushThrough>(Skill.typePosition.HeroLocal, s => s.duration = Fill(1.5f)), Skill.typeSkill.Start, new Vector3(2f, 1f, 2f)),
            // Caladbolg: a slowing, widening wave whose hit grows with its speed
            AreaB(S<RedStormCaladbolg>(Skill.typePosition.WaveRotation, s =>
            {
                s.scaleFactor = Fill(1.1f);
                s.speedFactor = Fill(0.8f);
                s.minSpeed = Fill(2f);
                s.damageMultiplier = Fill(3f);
                s.constDamage = Fill(10f);
                s.wave = MAt<MeshRenderer>(s.gameObject, "wave").transform;
                s.GetComponent<Skill>().customRange = true;
                s.GetComponent<Skill>().skillRange = 4f;
                s.damageEffect = MAt<SkillEffect>(s.gameObject, "Damage/Effect");
                Hit(-1f).Build(s.damageEffect);
            }), Skill.typeSkill.Start, new Vector3(1f, 1f, 1f)))
        {
            extra = hero => MAt<TrailRenderer>(hero, redStormHand + "trail_caladbolg")
        };

        kits["09GhostEmperor"] = new Kit(new string[0],
            // Chi Blast: the dragon flies out in front: a hit, then a burn timesToEffect times
            S<GhostEmperorChiBlast>(Skill.typePosition.Rotation, s =>
            {
                s.timesToEffect = 3;
                s.timeEffectInterval = 0.5f;
                GameObject dragon = Effect("ChiBlastDragon");
                MAt<TrailRenderer>(dragon, "trail");
                MAt<ParticleEmitter>(dragon, "particles");
                s.dragonHead = dragon.transform;
                s.energySphere = Effect("ChiBlastSphere").AddComponent<Animation>();
            }, Hit(-70f), BurnB(SkillEffect.typeTarget.EnemyTeam, -10f, 3, 0.5f, 2f)),
            // Inspire: a fire circle round the hero; allies inside it get a damage buff while they stay
            AreaB(S<GhostEmperorInspire>(Skill.typePosition.HeroLocal, s =>
            {
                s.effectDuration = 3f;
                s.transform.Find("Effects").GetComponentInChildren<SkillEffect>().effectManagement = AttributesController.EffectManagement.Aura;
                GameObject floor = Effect("InspireFloor");
                MAt<Animation>(floor, "Pivot/skill2_floor");
                InspireComponent fires = floor.AddComponent<InspireComponent>();
                for (int i = 0; i < 3; i++)
                    fires.fireList.Add(MAt<MeshRenderer>(floor, "fire" + i));
                s.spriteEffect = floor.transform;
                GameObject flare = Effect("InspireFlare");
                MAt<Animation>(flare, "flare");
                s.activationEffect = flare.transform;
            }, Buff(SkillEffect.typeTarget.AllyTeam, AttributesController.BuffType.DamageBuff, 25f, 0f)), Skill.typeSkill.Stay, new Vector3(4f, 1f, 4f)),
            // Spirit Form: invincible while turning, then a movement buff for effectDuration[level]
            S<GhostEmperorSpiritForm>(Skill.typePosition.HeroLocal, s =>
            {
                s.effectDuration = Fill(2f);
                s.spiritMaterial = new Material[8];
                GameObject fx = Effect("SpiritFormEffect");
                MPath(fx, "Pivot");
                s.spriteEffect = fx.transform;
            }, Buff(SkillEffect.typeTarget.CasterOnly, AttributesController.BuffType.MovementBuff, 40f, 2f)),
            // Eternal Army: the army rises at the point and marches on its targets; the area it carries burns enemies
            AreaB(S<GhostEmperorEternalArmy>(Skill.typePosition.Local, s =>
            {
                s.speed = 1f;
                s.armyDuration = 3f;
                GameObject glow = Effect("EternalArmyGlow");
                MAt<Animation>(glow, "glow");
                s.handGlow = glow.transform;
                GameObject army = MPath(s.gameObject, "army");
                MAt<Animation>(army, "leader_army");
                MAt<ParticleEmitter>(army, "dust");
                Sphere(army, 1.5f, true);
                army.AddComponent<TriggerSendMessage>().go = s;
                s.army = army.transform;
            }, BurnB(SkillEffect.typeTarget.EnemyTeam, -15f, 3, 1f, 3.5f)), Skill.typeSkill.Stay, new Vector3(3f, 1f, 3f)));
    }
}
