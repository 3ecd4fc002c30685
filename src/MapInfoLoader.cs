/*
 * Holds the settings of the match about to be played as static fields, so any code can read or set
 * them without an instance. Each value lasts for the whole process until it is overwritten. They
 * cover the map, weather and lighting, the objectives and their targets, the levels and unit ids
 * of both sides, the enemy heroes, and the items shown for a win or a loss. LoadingManager reads
 * primaryObjective to treat tutorial loads differently.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapInfoLoader : MonoBehaviour
{
    public static string hint = "Snarf";

    public static int victoryBonus = 1;

    public static bool isQuickMatch = false;
	public static bool isArenaMatch = false;

    public enum IluminationKind { DAY, NIGHT }
    public enum PrimaryObjective { SOURCE, TIMEDSOURCE, SURVIVAL, TIME_ATTACK, TUTORIAL}
    public enum SecondaryObjective { NONE, INVENCIBILITY, DOMINANCE, KEEP_TOWERS, ONE_TOWER_NO_DAMAGE, ALL_TOWERS_NO_DAMAGE, KILL_HERO, KILLING_SPREE, SOURCE_NO_DAMAGE}
    public enum Weather { NORMAL, WINTER }
    public enum TowersAmount { ALL, INNER, OUTER}
    
    public static string stageName = "server";
    public static string unityMap = "server";
    public static MapInfoLoader.Weather weather = MapInfoLoader.Weather.NORMAL;
    public static IluminationKind illumination;
    public static TowersAmount towerAmount = TowersAmount.ALL;

    public static int matchTime = 1000;

    public static int id = 1;

    /// <summary>
    /// LoadingManager checks this against TUTORIAL: a tutorial dismisses the loading screen at once
    /// instead of waiting for a tap, and its loadingCamera object is destroyed after the fade to
    /// black.
    /// </summary>
    public static PrimaryObjective primaryObjective = PrimaryObjective.SOURCE;
    public static SecondaryObjective secondaryObjectiveOne = SecondaryObjective.ALL_TOWERS_NO_DAMAGE;
    public static SecondaryObjective secondaryObjectiveTwo = SecondaryObjective.DOMINANCE;

    public static string enemyHeroNameObjective = "02Paladin"; // only used for kill enemy hero objective.
    public static int killsHeroQuantityObjective = 10; // Original e 10
    public static int killsSpreeQuantityObjective = 10; // Original e 10
    public static int dominanceObjective = 10; // Original e 10

    public static string secondaryDescription1 = "QUALQUER COISA";
    public static string secondaryDescription2 = "QUALQUER COISA PARTE 2";
    public static string secondaryBigDescription1;
    public static string secondaryBigDescription2;

    /// <summary>
    /// Created once when the class loads; heroes added for one match stay in the list for the next
    /// unless it is cleared.
    /// </summary>
    public static List<HeroConfig> enemyHeroes = new List<HeroConfig>();

    public static string minionMeleeId = "MinionBlue";
    public static string minionRangedId = "MinionBlue";
    public static string enemyMinionMeleeId = "MinionRed";
    public static string enemyMinionRangedId = "MinionRed";

    public static int sourceLevel = 5; // source lvl
    public static int towerLevel = 5; // all towers lvl
    public static int minionLevel = 5; // both minions lvl and range of minions lvl


    public static int enemySourceLevel = 5; // source lvl
    public static int enemyTowerLevel = 5; // all towers lvl
    public static int enemyMinionLevel = 5; // both minions lvl and range of minions lvl

    public static int enemyLevelUpTimeSource; // time between enemy source levels
    public static int enemyLevelUpTimeTower; // time between enemy tower levels
    public static int enemyLevelUpTimeMinion; // time between enemy minion levels
    public static int enemyLevelUpTimeHeroes; // time between enemy heroes levels
    
    /// <summary>
    /// Two items for a win and two for a loss, each described by an icon rectangle, a name and a
    /// description sharing the same number suffix.
    /// </summary>
    public static Rect itemWinIcon1;
    public static Rect itemWinIcon2;
    public static string itemWinName1;
    public static string itemWinName2;
    public static string itemWinDesc1;
    public static string itemWinDesc2;

    public static Rect itemLoseIcon1;
    public static Rect itemLoseIcon2;
    public static string itemLoseName1;
    public static string itemLoseName2;
    public static string itemLoseDesc1;
    public static string itemLoseDesc2;

    public static int lastId;
}
