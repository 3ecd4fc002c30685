// The ItemsV2 items' inspector data (see ScenesMenu.ItemPrefab and KitItem in MatchKitsC.cs): the effect
// holders each Item* script reads and placeholder numbers at the scale of the hero kits.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static partial void ItemKit(MonoBehaviour behaviour);

    static void ItemEffects(MonoBehaviour behaviour, params SkillEffectSpec[] effects)
    {
        Transform holder = behaviour.transform.Find("Effects");
        SkillEffect first = holder.GetComponentInChildren<SkillEffect>();
        for (int i = 0; i < effects.Length; i++)
            effects[i].Build(i == 0 ? first : Go("Effect", holder.gameObject).AddComponent<SkillEffect>());
    }

    static void ItemArea(MonoBehaviour behaviour, Skill.typePosition position, Skill.typeSkill type, float size)
    {
        Skill skill = behaviour.GetComponent<Skill>();
        skill.positionType = position;
        skill.skillType = type;
        behaviour.GetComponentInChildren<SkillPosition>().transform.localScale = new Vector3(size, 1f, size);
    }

    static partial void ItemKit(MonoBehaviour behaviour)
    {
        GameObject go = behaviour.gameObject;
        // only the roots are aimed; the others act around the hero
        Skill skill = behaviour.GetComponent<Skill>();
        if (!(behaviour is ItemEntangle))
            skill.positionType = Skill.typePosition.HeroLocal;
        // a used item is spent (ItemManager keeps the stock of items with levels)
        if (!skill.isPassive)
            skill.itemMaxLevel = 1;
        if (behaviour is ItemHealth)
        {
            ItemHealth potion = (ItemHealth)behaviour;
            potion.FX = new Renderer[] { MAt<MeshRenderer>(go, "FXGlow") };
            potion.areaFX.gameObject.AddComponent<MeshRenderer>();
            potion.timeToFinish = 0.5f;
            ItemEffects(behaviour, Heal(SkillEffect.typeTarget.CasterOnly, 150f));
        }
        else if (behaviour is ItemHealthOverTime)
        {
            ItemHealthOverTime regeneration = (ItemHealthOverTime)behaviour;
            regeneration.areaFX.gameObject.AddComponent<MeshRenderer>();
            regeneration.timeToFinish = 3f;
            ItemEffects(behaviour, new SkillEffectSpec { target = SkillEffect.typeTarget.CasterOnly, health = 25f, overTime = true, interval = 1f, duration = 0.5f });
        }
        else if (behaviour is ItemEarthquake)
        {
            ItemEarthquake quake = (ItemEarthquake)behaviour;
            quake.affectUnits = true;
            quake.effectInterval = 1f;
            bool bomb = behaviour.GetComponent<Skill>().sName == "ConcussionBomb";
            // the scroll shakes every enemy unit three times, the bomb once and harder
            quake.effectTimes = bomb ? 0 : 2;
            ItemEffects(behaviour, Hit(bomb ? -60f : -20f));
        }
        else if (behaviour is ItemEntangle)
        {
            ItemEntangle roots = (ItemEntangle)behaviour;
            Go("Area", roots.graphics.gameObject).AddComponent<MeshRenderer>();
            Go("Roots", roots.affectedGraphics.gameObject).AddComponent<Animation>();
            roots.affectedGraphicsAnim = "roots";
            roots.effectDuration = 2f;
            ItemArea(behaviour, Skill.typePosition.Local, Skill.typeSkill.Start, 4f);
            ItemEffects(behaviour, Hit(-30f, 2f));
        }
        else if (behaviour is ItemHeroBuff)
        {
            ItemHeroBuff horn = (ItemHeroBuff)behaviour;
            horn.FX = new Renderer[] { MAt<MeshRenderer>(go, "FXHorn") };
            horn.timeToFinish = 5f;
            ItemEffects(behaviour, Buff(SkillEffect.typeTarget.CasterOnly, AttributesController.BuffType.DamageBuff, 20f, 5f));
        }
        else if (behaviour is ItemAreaBuff)
        {
            ItemAreaBuff banner = (ItemAreaBuff)behaviour;
            banner.FX1.gameObject.AddComponent<MeshRenderer>();
            banner.areaFX.gameObject.AddComponent<MeshRenderer>();
            banner.timeToFinish = 5f;
            ItemArea(behaviour, Skill.typePosition.HeroLocal, Skill.typeSkill.Stay, 6f);
            ItemEffects(behaviour, Buff(SkillEffect.typeTarget.AllyTeam, AttributesController.BuffType.ArmorBuff, 30f, 5f));
        }
        else if (behaviour is ItemHealthAndBuff)
        {
            ItemHealthAndBuff elixir = (ItemHealthAndBuff)behaviour;
            elixir.areaFX.gameObject.AddComponent<MeshRenderer>();
            elixir.timeToFinish = 3f;
            ItemEffects(behaviour, new SkillEffectSpec { target = SkillEffect.typeTarget.CasterOnly, health = 100f, buffType = AttributesController.BuffType.DamageBuff, buff = 25f, duration = 3f });
        }
        else if (behaviour is ItemAreaBuffAndHealthOverTime)
        {
            ItemAreaBuffAndHealthOverTime totem = (ItemAreaBuffAndHealthOverTime)behaviour;
            totem.areaFX.gameObject.AddComponent<MeshRenderer>();
            totem.timeToFinish = 3f;
            ItemArea(behaviour, Skill.typePosition.HeroLocal, Skill.typeSkill.Stay, 6f);
            ItemEffects(behaviour, new SkillEffectSpec { target = SkillEffect.typeTarget.AllyTeam, health = 15f, buffType = AttributesController.BuffType.ArmorBuff, buff = 20f, duration = 3f });
        }
        else if (behaviour is ItemHeroBuffPassive)
        {
            ItemEffects(behaviour, Buff(SkillEffect.typeTarget.CasterOnly, AttributesController.BuffType.DamageBuff, 10f, 0f));
        }
        else if (behaviour is ItemHealthOverTimeHeroBuffPassive)
        {
            ItemEffects(behaviour, new SkillEffectSpec { target = SkillEffect.typeTarget.CasterOnly, health = 5f, buffType = AttributesController.BuffType.ArmorBuff, buff = 50f });
        }
        else if (behaviour is ItemTeleportHeroBuffPassive)
        {
            ItemTeleportHeroBuffPassive boots = (ItemTeleportHeroBuffPassive)behaviour;
            foreach (Component fx in new Component[] { boots.FX1, boots.FX2, boots.animatedFX })
                fx.gameObject.AddComponent<MeshRenderer>();
            boots.timeToFinish = Fill(1f);
            ItemEffects(behaviour, Buff(SkillEffect.typeTarget.CasterOnly, AttributesController.BuffType.MovementBuff, 15f, 0f));
        }
    }
}
