/*
 * Holds one stage's settings as parsed from stage XML and derives the splash image name and the
 * lane count from the Unity map name. LoadMap copies the match settings into MapInfoLoader's
 * static fields, where the match reads them. card points back to the menu card that shows the
 * stage.
 */
using UnityEngine;
using System.Collections.Generic;
using Melmera;

public class MapsAttributesController : Object 
{
	public string hint;
	public int victoryBonus;
	public bool isQuickMatch;
	public bool isArenaMatch;
	public string stageName;
	public string unityMap;
	public int matchTime;
	public int id;

    public MapInfoLoader.IluminationKind illumination;
	public MapInfoLoader.Weather weather;
	public MapInfoLoader.TowersAmount towersAmount;

	public MapInfoLoader.PrimaryObjective primaryObjective;
	public MapInfoLoader.SecondaryObjective secondaryObjective1;
	public MapInfoLoader.SecondaryObjective secondaryObjective2;

	public string  		enemyHeroNameObjective;
	public int     		killsHeroQuantityObjective;
	public int     		killsSpreeQuantityObjective;
	public int     		dominanceObjective;
	public string  		objective1;
	public string  		objective2;
	public string  		objective1Big;
	public string  		objective2Big;
	public int     		sourceLevel;
	public int     		towerLevel;
	public int     		minionLevel;
	public int	   		enemySourceLevel;
	public int     		enemyTowerLevel;
	public int     		enemyMinionLevel;
	public int     		enemyLevelUpTimeSource;
	public int     		enemyLevelUpTimeTower;
	public int     		enemyLevelUpTimeMinion;
	public int     		enemyLevelUpTimeHeroes;

	/// <summary>
	/// Filled by the stage loader. LoadMap hands this same list object to MapInfoLoader, so later
	/// changes to it show there too.
	/// </summary>
	public List<HeroConfig> enemyHeroes = new List<HeroConfig>();
	public bool isUnlockable;
	public bool isLocked;

    public MapSelectionTemplate card;
	public UIScrollList menuList;

	public int listIndex;

	public MapsAttributesController()
	{
		enemyHeroes = new List<HeroConfig>();
	}

	/// <summary>
	/// Built from lane count, lighting and map name: Map1 at NIGHT gives "2_lanes_night_small",
	/// Map3 gives "1_lane_day_map3_small" and Map2_short gives "1_lane_day_small". Only Map1 and
	/// Map2 use their illumination, and every map except Map1, Map2 and Map2_short adds its
	/// lower-cased name. unityMap must be set first.
	/// </summary>
	public string splashName
    {
        get
        {
			return (lanesCount == 1 ? "1_lane_" : "2_lanes_") + 
            	(unityMap.Equals("Map1") || unityMap.Equals("Map2") ? illumination.ToString().ToLower() : "day") + "_" +
				(!unityMap.Equals("Map1") && !unityMap.Equals("Map2") && !unityMap.Equals("Map2_short") ? unityMap.ToLower() + "_" : string.Empty) + 
				 "small";
        }
    }

	/// <summary>
	/// Map2, Map2_short, Map3 and Map4 count as one lane; every other map name gives 2.
	/// </summary>
	public byte lanesCount
    {
        get
        {
			return (byte)(unityMap.Equals("Map2") || unityMap.Equals("Map2_short") || unityMap.Equals("Map3") || unityMap.Equals("Map4") ? 1 : 2);
        }
    }

	/// <summary>
	/// Copies the settings into MapInfoLoader's static fields; card, menuList, listIndex, isLocked
	/// and isUnlockable are not passed on.
	/// </summary>
	public virtual void LoadMap()
	{
		MapInfoLoader.hint = hint;
		MapInfoLoader.victoryBonus = victoryBonus;
		MapInfoLoader.isQuickMatch = isQuickMatch;
		MapInfoLoader.isArenaMatch = isArenaMatch;
		MapInfoLoader.stageName = stageName;
		MapInfoLoader.unityMap = unityMap;
		MapInfoLoader.matchTime = matchTime;
		MapInfoLoader.id = id;
		MapInfoLoader.illumination = illumination;
		MapInfoLoader.weather = weather;
		MapInfoLoader.towerAmount = towersAmount;
		MapInfoLoader.primaryObjective = primaryObjective;
		MapInfoLoader.secondaryObjectiveOne = secondaryObjective1;
		MapInfoLoader.secondaryObjectiveTwo = secondaryObjective2;
		MapInfoLoader.enemyHeroNameObjective = enemyHeroNameObjective;
		MapInfoLoader.enemyHeroes = enemyHeroes;
		MapInfoLoader.killsHeroQuantityObjective = killsHeroQuantityObjective;
		MapInfoLoader.killsSpreeQuantityObjective = killsSpreeQuantityObjective;
		MapInfoLoader.dominanceObjective = dominanceObjective;
		MapInfoLoader.secondaryDescription1 = objective1;
		MapInfoLoader.secondaryDescription2 = objective2;
		MapInfoLoader.secondaryBigDescription1 = objective1Big;
		MapInfoLoader.secondaryBigDescription2 = objective2Big;
		MapInfoLoader.sourceLevel = sourceLevel;
		MapInfoLoader.towerLevel = towerLevel;
		MapInfoLoader.minionLevel = minionLevel;
		MapInfoLoader.enemySourceLevel = enemySourceLevel;
		MapInfoLoader.enemyTowerLevel = enemyTowerLevel;
		MapInfoLoader.enemyMinionLevel = enemyMinionLevel; 
		MapInfoLoader.enemyLevelUpTimeSource = enemyLevelUpTimeSource;
		MapInfoLoader.enemyLevelUpTimeTower = enemyLevelUpTimeTower;
		MapInfoLoader.enemyLevelUpTimeMinion = enemyLevelUpTimeMinion;
		MapInfoLoader.enemyLevelUpTimeHeroes = enemyLevelUpTimeHeroes;
	}

	/// <summary>
	/// Debug text made of id, stage name, primary objective and the enemy hero list.
	/// </summary>
	public override string ToString () {
		return id + " " + stageName + " " + primaryObjective + " " + enemyHeroes.ToStringFull(false);
	}
}
