// The heroes' inspector data, one row per hero id (0..13, SceneInitializer's heroNames order) and the
// bosses 51..60: the HeroStats values the hero prefabs carry, shared by the menu's hero list and the
// match's hero prefabs. The stats are placeholder numbers of the right scale (movement 70 = 1 unit/s).
using UnityEngine;

public static class HeroTable
{
    public class Row
    {
        public string prefab;
        public string sName;
        public int hp, hpPerLevel;
        public float damage, damagePerLevel, armor, armorPerLevel, movement, movementPerLevel;
        public float attackRange, rangePerLevel, regen, regenPerLevel;
        public bool ranged;
        public string[] skills;

        public Row(string prefab, string sName, int hp, float damage, float armor, float movement, float attackRange, bool ranged, params string[] skills)
        {
            this.prefab = prefab;
            this.sName = sName;
            this.hp = hp;
            hpPerLevel = hp / 10;
            this.damage = damage;
            damagePerLevel = damage / 10f;
            this.armor = armor;
            armorPerLevel = 0.5f;
            this.movement = movement;
            movementPerLevel = 1f;
            this.attackRange = attackRange;
            rangePerLevel = 0.05f;
            regen = 1f;
            regenPerLevel = 0.05f;
            this.ranged = ranged;
            this.skills = skills;
        }
    }

    public static readonly Row[] heroes =
    {
        new Row("01Orc", "Orc", 620, 34, 4, 210, 1.8f, false, "OrcViciousSwing", "OrcLeap", "OrcRegeneration", "OrcPossession"),
        new Row("02Paladin", "Paladin", 600, 32, 5, 205, 1.8f, false, "PaladinSweep", "PaladinBlindingLight", "PaladinLayOnHands", "PaladinEagleFlight"),
        new Row("03Soultaker", "Soultaker", 480, 30, 2, 215, 5f, true, "SoultakerCalledShot", "SoultakerRendingDash", "SoultakerHornetNest", "SoultakerSacrificialDagger"),
        new Row("04SandQueen", "Sand Queen", 500, 28, 3, 205, 4.5f, true, "SQueenClaimLife", "SQCurse", "SQStorm", "SQSummoning"),
        new Row("05MindEater", "Mind Eater", 520, 29, 3, 200, 4.5f, true, "MindEaterParasite", "MindEaterDevourMind", "MindEaterHiveMind", "MindEaterBlackHole"),
        new Row("06Phoenix", "Phoenix", 500, 30, 2, 215, 4.5f, true, "PhoenixEnflame", "PhoenixFirewall", "PhoenixFlameOfHope", "PhoenixRebirth"),
        new Row("07PillBug", "Pill Bug", 560, 31, 4, 205, 4f, true, "PillbugChakram", "PillbugDFirebomb", "PillbugFlashBomb", "PillbugBurrow"),
        new Row("08RedStorm", "Red Storm", 640, 35, 5, 200, 1.8f, false, "RedStormShatterBlow", "RedStormCharge", "RedStormPushThrough", "RedStormCaladbolg"),
        new Row("09GhostEmperor", "Ghost Emperor", 580, 32, 4, 210, 1.8f, false, "GhostEmperorChiBlast", "GhostEmperorInspire", "GhostEmperorSpiritForm", "GhostEmperorEternalArmy"),
        new Row("10DarkElf", "Dark Elf", 470, 31, 2, 220, 5f, true, "DarkElfPoisonBolt", "DarkElfVoidStep", "DarkElfHailOfArrows", "DarkElfVoidPortal"),
        new Row("11ElectricDemon", "Electric Demon", 520, 30, 3, 205, 4.5f, true, "DemonCallLightning", "DemonStaticField", "DemonDustDevil", "DemonReapTheWhirlwind"),
        new Row("12Giant", "Giant", 700, 33, 6, 190, 1.8f, false, "GiantGroundSpikes", "GiantFloatingRocks", "GiantEruption", "GiantEnrageLand"),
        new Row("13Barbarian", "Barbarian", 620, 36, 4, 215, 1.8f, false, "BarbarianSlam", "BarbarianDash", "BarbarianVampirism", "BarbarianBersek"),
        new Row("14R77", "R77", 540, 32, 4, 205, 4.5f, true, "R77PulseCanon", "R77AttackDrones", "R77Empower", "R77Overdrive"),
    };

    // The bosses are the improved heroes: the hero's row with more health and damage.
    public static readonly string[] bosses =
    {
        "51ImprovedOrc", "52ImprovedPaladin", "53ImprovedSoultaker", "54ImprovedSandQueen", "55ImprovedMindEater",
        "56ImprovedPhoenix", "57ImprovedPillBug", "58ImprovedRedStorm", "59ImprovedEmperor", "60ImprovedCountess",
    };

    /// <summary>Sets a HeroStats as the hero's inspector would (id 0..13).</summary>
    public static HeroStats Fill(HeroStats s, int id)
    {
        Row r = heroes[id];
        s.sName = r.sName;
        s.displayName = r.sName;
        s.AutoID = id;
        s.hpMax = r.hp;
        s.hpMaxIncreasePerLevel = r.hpPerLevel;
        s.hpCurrent = r.hp;
        s.xpNextLevel = 100;
        s.damage = r.damage;
        s.damageIncreasePerLevel = r.damagePerLevel;
        s.armor = r.armor;
        s.armorIncreasePerLevel = r.armorPerLevel;
        s.movement = r.movement;
        s.movementIncreasePerLevel = r.movementPerLevel;
        s.attackRange = r.attackRange;
        s.attackRangeIncreasePerLevel = r.rangePerLevel;
        s.viewRange = 6f;
        s.chaseRange = 8f;
        s.abilityRegeneration = r.regen;
        s.abilityRegenerationIncreasePerLevel = r.regenPerLevel;
        s.levelCurrent = 1;
        s.playable = true;
        s.isFree = id == 0;
        s.numberOfSkins = 1;
        s.gold = 1000 + 250 * id;
        s.crystals = 50 + 10 * id;
        s.heroStrings = Strings.HERO_STRINGS != null && id < Strings.HERO_STRINGS.Length && Strings.HERO_STRINGS[id] != null ? Strings.HERO_STRINGS[id] : new HeroStrings(r.sName);
        return s;
    }
}
