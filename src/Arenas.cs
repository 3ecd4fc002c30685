/*
 * Holds story arenas as XML-serializable data and turns each one into match settings. Arenas is
 * the root document: ToXML and FromXML move it to and from a string. LoadArenas parses the
 * Stages/Arenas text resource and indexes every ArenaInfoLoader by id in MapInformation.arenas,
 * where GetArena later looks one up by loot tag. Field initializers supply the values used when
 * the XML omits an attribute or element. The implicit conversion copies an arena into a new
 * MapsAttributesController and adds objective texts and enemy heroes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Root element of the document; the arenas array is wrapped in an ARENAS element, with one ARENA
/// element per entry.
/// </summary>
[XmlRoot("ARENAS_DATA")]
public class Arenas {
	[XmlArray("ARENAS")]
	[XmlArrayItem("ARENA")]
	public ArenaInfoLoader[] arenas;

	/// <summary>
	/// Serializes through an XmlWriter over a StringWriter; the writer is flushed before the string
	/// is read so that buffered output is included.
	/// </summary>
	public string ToXML()
	{
		var serializer = new XmlSerializer(typeof(Arenas));
		using(var stringWriter = new System.IO.StringWriter())
		{
			using(var writer = XmlWriter.Create(stringWriter))
            {
                serializer.Serialize(writer, this);
                writer.Flush();
                return stringWriter.ToString();
            }
		}
	}

	/// <summary>
	/// Parses a complete document string; malformed XML makes Deserialize throw an
	/// InvalidOperationException instead of returning null.
	/// </summary>
	public static Arenas FromXML(string xml)
	{
		var serializer = new XmlSerializer(typeof(Arenas));
		using(TextReader reader = new StringReader(xml))
		{
			return serializer.Deserialize(reader) as Arenas;
		}
	}
}

/// <summary>
/// One arena entry: scalar settings come from XML attributes, and the map, unit levels and rewards
/// come from nested elements.
/// </summary>
public class ArenaInfoLoader {
	[XmlAttribute("ID")]
	public sbyte id;
	[XmlAttribute("NAME")]
	public string stageName = String.Empty;
	[XmlAttribute("TAG")]
	public Loot.LootTag lootTag;
	[XmlAttribute("OBJECTIVE")]
	public MapInfoLoader.PrimaryObjective objective;
	/// <summary>
	/// Copied into matchTime by the conversion; it is 360 unless the XML sets TIME.
	/// </summary>
	[XmlAttribute("TIME")]
	public UInt16 time = 360;
	/// <summary>
	/// Read from TROPHIES_ENTRY, defaulting to 300; the conversion below does not copy it.
	/// </summary>
	[XmlAttribute("TROPHIES_ENTRY")]
	public UInt16 minTrophies = 300;
	[XmlAttribute("VICTORY_BONUS")]
	public int victoryBonus = 50;

	[XmlArray("SECONDARY_OBJECTIVES")]
	[XmlArrayItem("OBJECTIVE")]
	public SecondaryObjective[] secondaryObjectives = new SecondaryObjective[0];
	/// <summary>
	/// Gives the nested class its own XML type name, separate from the
	/// MapInfoLoader.SecondaryObjective enum that shares its name.
	/// </summary>
	[XmlType("ArenaSecondaryObjective")]
	public class SecondaryObjective {
		[XmlAttribute("OBJECTIVE")]
		public MapInfoLoader.SecondaryObjective objective = MapInfoLoader.SecondaryObjective.DOMINANCE;
		[XmlAttribute("QUANTITY")]
		public byte quantity;
		[XmlAttribute("HERO")]
		public string  hero = null;
	}

	/// <summary>
	/// IsNullable false means a null value is left out of the output instead of being written as a
	/// nil element.
	/// </summary>
	[XmlElement("MAP", IsNullable = false)]
	public MapInfo mapInfo = new MapInfo();
	public class MapInfo
	{
		[XmlAttribute("SCENE")]
		public string sceneName = "Map1";
		[XmlAttribute("ILLUMINATION")]
		public MapInfoLoader.IluminationKind illumination;
		[XmlAttribute("WEATHER")]
		public MapInfoLoader.Weather weather;
		[XmlAttribute("HEROES_PER_TEAM")]
		public byte heroesPerTeam = 1;
		[XmlAttribute("MINIONS_PER_TEAM")]
		public byte minionsPerTeam = 6;
		[XmlAttribute("TOWERS_AMOUNT")]
		public MapInfoLoader.TowersAmount towersAmount;
	}

	[XmlElement("ALLIES_LV", IsNullable = false)]
	public UnitLevels alliesLevels = new UnitLevels();
	[XmlElement("ENEMIES_LV", IsNullable = false)]
	public UnitLevels enemiesLevels = new UnitLevels();
	public class UnitLevels {
		/// <summary>
		/// Each level defaults to 1 when ALLIES_LV or ENEMIES_LV leaves it out.
		/// </summary>
		[XmlAttribute("SOURCE")]
		public SByte source = 1;
		[XmlAttribute("TOWERS")]
		public SByte towers = 1;
		[XmlAttribute("MINIONS")]
		public SByte minions = 1;
	}

	[XmlElement("REWARDS", IsNullable = false)]
	public Rewards rewards = new Rewards();
	public class Rewards {
		[XmlAttribute("GOLD_RANGE")]
		public Int32[] goldRewardRange = new Int32[2];
		[XmlAttribute("GEM_RANGE")]
		public Int32[] gemRewardRange = new Int32[2];
		[XmlAttribute("XP_RANGE")]
		public Int32[] xpRewardRange = new Int32[2];
		[XmlArray("CHESTS")]
		[XmlArrayItem("CHEST")]
		public ChestReward[] chestReward = new ChestReward[0];
		/// <summary>
		/// One chest id with how many of that chest are awarded.
		/// </summary>
		public class ChestReward {
			[XmlAttribute("ID")]
			public byte id;
			[XmlAttribute("QUANTITY")]
			public byte quantity;
		}
	}

	/// <summary>
	/// Looks up Strings.ARENA_NAMES by id; the conversion uses it as stageName.
	/// </summary>
	public string localizedName {
		get {
			return Strings.ARENA_NAMES[id];
		}
	}
	/// <summary>
	/// Applying the rule below to a one-lane scene gives 1 or 2 towers.
	/// </summary>
	public byte towersCount {
		get {
			// INNER or OUTER layouts keep one tower per lane, ALL keeps two: a two-lane map gives 2 or 4.
			return (byte)((mapInfo.towersAmount != MapInfoLoader.TowersAmount.ALL ? 1 : 2) * lanesCount);
		}
	}
	/// <summary>
	/// The four listed scenes have one lane; any other name, including the default Map1, counts as
	/// two.
	/// </summary>
	public byte lanesCount {
		get {
			return (byte)((mapInfo.sceneName.Equals("Map2") || mapInfo.sceneName.Equals("Map2_short") || mapInfo.sceneName.Equals("Map3") || mapInfo.sceneName.Equals("Map4")) ? 1 : 2);
		}
	}

	/// <summary>
	/// Scans every loaded arena in dictionary order and returns the first whose lootTag equals tag,
	/// or null when none does.
	/// </summary>
	public static ArenaInfoLoader GetArena(Loot.LootTag tag) {
		foreach(ArenaInfoLoader arena in MapInformation.arenas.Values) {
			if(arena.lootTag.Equals(tag)) {
				return arena;
			}
		}
		return null;
	}

	/// <summary>
	/// Replaces the arena table, then parses the Stages/Arenas resource and keys each entry by id;
	/// a repeated id makes Add throw an ArgumentException.
	/// </summary>
	public static void LoadArenas() {
		MapInformation.arenas = new Dictionary<sbyte, ArenaInfoLoader>();
		Arenas storyArenas = Arenas.FromXML(Resources.Load<TextAsset>("Stages/Arenas").text);
		for(byte i = 0, j = (byte)storyArenas.arenas.Length; i < j; i++) {
			ArenaInfoLoader arena = storyArenas.arenas[i];
			MapInformation.arenas.Add(arena.id, arena);
		}
	}

    /// <summary>
    /// Only resets the table to empty; nothing is loaded into it here.
    /// </summary>
    public static void LoadSkillzArenas(){
        MapInformation.skillzArenas = new Dictionary<sbyte, ArenaInfoLoader>();
    }

	/// <summary>
	/// Builds a new MapsAttributesController from the arena so an arena can be passed wherever
	/// match attributes are expected. A primary objective left at the enum's zero value becomes
	/// SOURCE.
	/// </summary>
	public static implicit operator MapsAttributesController(ArenaInfoLoader arena) {
		MapsAttributesController mapsAttributes = new MapsAttributesController();
		mapsAttributes.isArenaMatch = true;
		mapsAttributes.victoryBonus = arena.victoryBonus;
		mapsAttributes.stageName = arena.localizedName;
		mapsAttributes.unityMap = arena.mapInfo.sceneName;
		mapsAttributes.matchTime = arena.time;

		mapsAttributes.id = arena.id;
		mapsAttributes.illumination = arena.mapInfo.illumination;
		mapsAttributes.weather = arena.mapInfo.weather;
		mapsAttributes.towersAmount = arena.mapInfo.towersAmount;

		// Objetivo principal
		mapsAttributes.primaryObjective = (arena.objective == 0) ? MapInfoLoader.PrimaryObjective.SOURCE : arena.objective;

		// Objetivos secundários
		byte secondaryObjectivesLength = (byte)arena.secondaryObjectives.Length;
		// The first entry fills the slot-1 fields and every later entry fills slot 2, so with
		// three entries the third overwrites the second.
		if(arena.secondaryObjectives != null && secondaryObjectivesLength > 0) {
			for(int i2 = 0; i2 < secondaryObjectivesLength; i2++) {
				// Only index 0 counts as the mission objective.
				bool isMissionObjective = i2==0;
				switch(arena.secondaryObjectives[i2].objective) {
				case MapInfoLoader.SecondaryObjective.SOURCE_NO_DAMAGE:
					if(isMissionObjective) {
						mapsAttributes.secondaryObjective1 = MapInfoLoader.SecondaryObjective.SOURCE_NO_DAMAGE;
						mapsAttributes.objective1Big = Strings.LOADING_SUBMISSION_SOURCENODAMAGE;
						mapsAttributes.objective1 = Strings.STAGES_SUBMISSION_SOURCENODAMAGE;
					} else {
						mapsAttributes.secondaryObjective2 = MapInfoLoader.SecondaryObjective.SOURCE_NO_DAMAGE;
						mapsAttributes.objective2Big = Strings.LOADING_SUBMISSION_SOURCENODAMAGE;
						mapsAttributes.objective2 = Strings.STAGES_SUBMISSION_SOURCENODAMAGE;
					}
					break;
				case MapInfoLoader.SecondaryObjective.INVENCIBILITY:
					if(isMissionObjective) {
						mapsAttributes.secondaryObjective1 = MapInfoLoader.SecondaryObjective.INVENCIBILITY;
						mapsAttributes.objective1Big = Strings.LOADING_SUBMISSION_INVENCIBILITY;
						mapsAttributes.objective1 = Strings.STAGES_SUBMISSION_INVENCIBILITY;
					} else {
						mapsAttributes.secondaryObjective2 = MapInfoLoader.SecondaryObjective.INVENCIBILITY;
						mapsAttributes.objective2Big = Strings.LOADING_SUBMISSION_INVENCIBILITY;
						mapsAttributes.objective2 = Strings.STAGES_SUBMISSION_INVENCIBILITY;
					}
					break;
				case MapInfoLoader.SecondaryObjective.DOMINANCE:
					if(isMissionObjective) {
						mapsAttributes.secondaryObjective1 = MapInfoLoader.SecondaryObjective.DOMINANCE;
						// dominanceObjective is a single field for both slots, so if two DOMINANCE
						// entries are present the later quantity replaces the earlier one.
						mapsAttributes.dominanceObjective = (byte)arena.secondaryObjectives[i2].quantity;
						mapsAttributes.objective1Big = Strings.LOADING_SUBMISSION_DOMINANCE;
						mapsAttributes.objective1 = Strings.STAGES_SUBMISSION_DOMINANCE;
					} else {
						mapsAttributes.secondaryObjective2 = MapInfoLoader.SecondaryObjective.DOMINANCE;
						mapsAttributes.dominanceObjective = (byte)arena.secondaryObjectives[i2].quantity;
						mapsAttributes.objective2Big = Strings.LOADING_SUBMISSION_DOMINANCE;
						mapsAttributes.objective2 = Strings.STAGES_SUBMISSION_DOMINANCE;
					}
					break;
				case MapInfoLoader.SecondaryObjective.KEEP_TOWERS:
					if(isMissionObjective) {
						mapsAttributes.secondaryObjective1 = MapInfoLoader.SecondaryObjective.KEEP_TOWERS;
						mapsAttributes.objective1Big = Strings.LOADING_SUBMISSION_KEEPTOWERS;
						mapsAttributes.objective1 = Strings.STAGES_SUBMISSION_KEEPTOWERS;
					} else {
						mapsAttributes.secondaryObjective2 = MapInfoLoader.SecondaryObjective.KEEP_TOWERS;
						mapsAttributes.objective2Big = Strings.LOADING_SUBMISSION_KEEPTOWERS;
						mapsAttributes.objective2 = Strings.STAGES_SUBMISSION_KEEPTOWERS;
					}
					break;
				case MapInfoLoader.SecondaryObjective.ONE_TOWER_NO_DAMAGE:
					if(isMissionObjective) {
						mapsAttributes.secondaryObjective1 = MapInfoLoader.SecondaryObjective.ONE_TOWER_NO_DAMAGE;
						mapsAttributes.objective1Big = Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE;
						mapsAttributes.objective1 = Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE;
					} else {
						mapsAttributes.secondaryObjective2 = MapInfoLoader.SecondaryObjective.ONE_TOWER_NO_DAMAGE;
						mapsAttributes.objective2Big = Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE;
						mapsAttributes.objective2 = Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE;
					}
					break;
				case MapInfoLoader.SecondaryObjective.ALL_TOWERS_NO_DAMAGE:
					if(isMissionObjective) {
						mapsAttributes.secondaryObjective1 = MapInfoLoader.SecondaryObjective.ALL_TOWERS_NO_DAMAGE;
						mapsAttributes.objective1Big = Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE;
						mapsAttributes.objective1 = Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE;
					} else {
						mapsAttributes.secondaryObjective2 = MapInfoLoader.SecondaryObjective.ALL_TOWERS_NO_DAMAGE;
						mapsAttributes.objective2Big = Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE;
						mapsAttributes.objective2 = Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE;
					}
					break;
				case MapInfoLoader.SecondaryObjective.KILL_HERO:
					if(isMissionObjective) {
						mapsAttributes.secondaryObjective1 = MapInfoLoader.SecondaryObjective.KILL_HERO;
						// The hero name and kill count are shared fields as well; the long text
						// reads KILLHERO1 + "name 3" + KILLHERO2 for a quantity of 3.
						mapsAttributes.enemyHeroNameObjective = arena.secondaryObjectives[i2].hero;
						mapsAttributes.killsHeroQuantityObjective = (byte)arena.secondaryObjectives[i2].quantity;
						mapsAttributes.objective1Big = Strings.LOADING_SUBMISSION_KILLHERO1 + mapsAttributes.enemyHeroNameObjective + " " + mapsAttributes.killsHeroQuantityObjective + Strings.LOADING_SUBMISSION_KILLHERO2;
						mapsAttributes.objective1 = Strings.STAGES_SUBMISSION_KILLHERO1 + mapsAttributes.killsHeroQuantityObjective + Strings.STAGES_SUBMISSION_KILLHERO2;
					} else {
						mapsAttributes.secondaryObjective2 = MapInfoLoader.SecondaryObjective.KILL_HERO;
						mapsAttributes.enemyHeroNameObjective = arena.secondaryObjectives[i2].hero;
						mapsAttributes.killsHeroQuantityObjective = (byte)arena.secondaryObjectives[i2].quantity;
						mapsAttributes.objective2Big = Strings.LOADING_SUBMISSION_KILLHERO1 + mapsAttributes.enemyHeroNameObjective + " " + mapsAttributes.killsHeroQuantityObjective + Strings.LOADING_SUBMISSION_KILLHERO2;
						mapsAttributes.objective2 = Strings.STAGES_SUBMISSION_KILLHERO1 + mapsAttributes.killsHeroQuantityObjective + Strings.STAGES_SUBMISSION_KILLHERO2;
					}
					break;
				case MapInfoLoader.SecondaryObjective.KILLING_SPREE:
					if(isMissionObjective) {
						mapsAttributes.secondaryObjective1 = MapInfoLoader.SecondaryObjective.KILLING_SPREE;
						// With a quantity of 5, the short text is STAGES_SUBMISSION_KILLINGSPREE
						// followed by 5.
						mapsAttributes.killsSpreeQuantityObjective = (byte)arena.secondaryObjectives[i2].quantity;
						mapsAttributes.objective1Big = Strings.LOADING_SUBMISSION_KILLINGSPREE1 + mapsAttributes.killsSpreeQuantityObjective + Strings.LOADING_SUBMISSION_KILLINGSPREE2;
						mapsAttributes.objective1 = Strings.STAGES_SUBMISSION_KILLINGSPREE + mapsAttributes.killsSpreeQuantityObjective;
					} else {
						mapsAttributes.secondaryObjective2 = MapInfoLoader.SecondaryObjective.KILLING_SPREE;
						mapsAttributes.killsSpreeQuantityObjective = (byte)arena.secondaryObjectives[i2].quantity;
						mapsAttributes.objective2Big = Strings.LOADING_SUBMISSION_KILLINGSPREE1 + mapsAttributes.killsSpreeQuantityObjective + Strings.LOADING_SUBMISSION_KILLINGSPREE2;
						mapsAttributes.objective2 = Strings.STAGES_SUBMISSION_KILLINGSPREE + mapsAttributes.killsSpreeQuantityObjective;
					}
					break;
				}
			}
		}

		// Builds one enemy config per heroesPerTeam; zero leaves the list empty.
		mapsAttributes.enemyHeroes = new List<HeroConfig>();
		for(byte i = 0, j = arena.mapInfo.heroesPerTeam; i < j; i++) {
			// Arena id -2 gets the named hero with the attribute offsets shown, and every other
			// arena gets "random" with all offsets at zero.
			if(arena.id == -2){
				mapsAttributes.enemyHeroes.Add(new HeroConfig("09GhostEmperor", 0, 0, new HeroConfig.HERO_ATTRIBUTES(-200f, -20f, -20f, 0f, 0f, 0f), null));
			} else {
				mapsAttributes.enemyHeroes.Add(new HeroConfig("random", 0, 0, new HeroConfig.HERO_ATTRIBUTES(0f, 0f, 0f, 0f, 0f, 0f), null));
			}
		}

		// Level dos componentes do mapa
		mapsAttributes.sourceLevel = arena.alliesLevels.source;
		// Each enemy-side level comes from ENEMIES_LV and each ally-side level from ALLIES_LV.
		mapsAttributes.enemySourceLevel = arena.enemiesLevels.source;
		mapsAttributes.towerLevel = arena.alliesLevels.towers;
		mapsAttributes.enemyTowerLevel = arena.enemiesLevels.towers;
		mapsAttributes.minionLevel = arena.alliesLevels.minions;
		mapsAttributes.enemyMinionLevel = arena.enemiesLevels.minions;
		
		// Tempo para upar os componentes
		mapsAttributes.enemyLevelUpTimeSource = mapsAttributes.enemyLevelUpTimeTower = mapsAttributes.enemyLevelUpTimeMinion = mapsAttributes.enemyLevelUpTimeHeroes = 0;

		// Arena matches are returned unlocked and without a card, a menu list or a list position.
		mapsAttributes.isUnlockable = mapsAttributes.isLocked = false;
		mapsAttributes.card = null;
		mapsAttributes.menuList = null;
		mapsAttributes.listIndex = 0;
		return mapsAttributes;
	}
}
