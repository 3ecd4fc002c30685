/*
 * Builds the static table of campaign stages from stage XML and answers how many campaign and
 * arena stages the saved profile has cleared. LoadStages picks the XML source by build version:
 * Normal and PreRelease builds first try a remote config string and fall back to the bundled
 * Stages asset, while other builds read Stages_Premium. Each stage element becomes a
 * MapsAttributesController filled from its attributes and child elements, stored in campaining
 * under its id. The unlocked-count properties iterate campaining and arenas, so both dictionaries
 * must be assigned before those counts are read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using Melmera;

public class MapInformation : MonoBehaviour 
{
	/// <summary>
	/// Arena stages keyed by id; unlockedArenaLevels iterates it, so it must be assigned before
	/// that property is read.
	/// </summary>
	public static Dictionary<sbyte, ArenaInfoLoader> arenas;
    public static Dictionary<sbyte, ArenaInfoLoader> skillzArenas;
	/// <summary>
	/// Campaign stages keyed by their id cast to sbyte; LoadStages replaces it with a new
	/// dictionary each time it runs.
	/// </summary>
	public static Dictionary<sbyte, MapsAttributesController> campaining;
	private static Dictionary<string, int> hr;

    /// <summary>
    /// Counts campaign stages with a non-negative id whose saved main-objective value is exactly 1;
    /// any other stored value, such as 0 or 2, is not counted.
    /// </summary>
    public static int unlockedCampainingLevels
    {
        get
        {
            int cont = 0;
            foreach (var map in campaining.Values)
            {
                if(map.id >= 0 && Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + map.id + SaveKey.MAP_MAIN_OBJECTIVE) == 1)
                    cont++;
            }
            return cont;
        }
    }

    /// <summary>
    /// Same count as unlockedCampainingLevels, but over arenas and read with the arena save-key
    /// prefix.
    /// </summary>
    public static int unlockedArenaLevels
    {
        get
        {
            int cont = 0;
            foreach (var map in arenas.Values)
            {
                if(map.id >= 0 && Profile.instance.RestoreInt(SaveKey.ARENA_PREFIX + map.id + SaveKey.MAP_MAIN_OBJECTIVE) == 1)
                    cont++;
            }
            return cont;
        }
    }

    /// <summary>
    /// Takes the larger of the two counts rather than their sum: 5 cleared campaign stages and 3
    /// cleared arenas give 5.
    /// </summary>
    public static int unlockedLevels
    {
        get
        {
            return Mathf.Max(unlockedCampainingLevels, unlockedArenaLevels);
        }
    }

    /// <summary>
    /// Rebuilds campaining from XML. Required attributes are read with int.Parse and bool.Parse, so
    /// a missing attribute or a non-numeric value throws and stops the load part way, leaving
    /// campaining holding only the stages added before that point.
    /// </summary>
    public static void LoadStages()
    {
    	XmlDocument doc = new XmlDocument();
        // Normal and PreRelease builds may take stages from remote config; every other version
        // reads the premium asset only.
        if (Constants.VERSION == Constants.VERSIONS.Normal || Constants.VERSION == Constants.VERSIONS.PreRelease)
        {
            string params_ = string.Empty;
            // The remote value is queried only when Firebase is available; otherwise params_ stays
            // empty and the bundled asset is used.
            if (FirebaseController.isAvailable)
            {
                params_ = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue("stages3060").StringValue;
            }

            // An empty remote value, whether unset or because Firebase was unavailable, falls
            // through to the bundled Stages asset in the else branch.
            if (!string.IsNullOrEmpty(params_))
            {
                if (DebugU.enabled) Debug.Log("Loading Campaining XML[" + params_.Length + "] from firebase");

                try
                {
                    // The remote string is encoded as UTF-8 bytes and parsed through an
                    // XmlTextReader whose XmlResolver is null, so external resources referenced
                    // from the text are not resolved.
                    using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(params_)))
                        doc.Load(new XmlTextReader(stream) { XmlResolver = null });
                }
                catch (System.Exception ex)
                {
                    // Any exception while parsing the remote text, not only XML errors, switches
                    // to the bundled Stages asset; the failure is logged when debug output is on
                    // and reported through two analytics calls.
                    if (DebugU.enabled) Debug.LogError("Loading Campaining XML from firebase failed, fallback");
                    AnalyticsController.SendEvent("remoteConfigStagesXMLFailedToLoad");

                    AnalyticsController.SendCriticalForm("Loading Campaining XML from firebase failed: " + ex.ToString());
                    var inputFile = Resources.Load ("Stages/Stages") as TextAsset;
                    // If the bundled asset is missing too, doc stays empty; the problem is only
                    // reported and execution continues to the root lookup below.
                    if (inputFile != null)
                    {
                        using (var stream = new MemoryStream(inputFile.bytes))
                            doc.Load(new XmlTextReader(stream));
                    }
                    else
                    {
                        if (DebugU.enabled) Debug.LogError("Stages file failed to load");
                        AnalyticsController.SendEvent("stagesConfigFileFailedToLoad");

                        AnalyticsController.SendCriticalForm("Stages file failed to load: missing Stages.xml");
                    }
                }
            }
            else
            {
                // Same bundled load as the fallback above, used here when no remote text was
                // received.
                var inputFile = Resources.Load ("Stages/Stages") as TextAsset;
                if (inputFile != null)
                {
                    using (var stream = new MemoryStream(inputFile.bytes))
                        doc.Load(new XmlTextReader(stream));
                }
                else
                {
                    if (DebugU.enabled) Debug.LogError("Stages file failed to load");
                    AnalyticsController.SendEvent("stagesConfigFileFailedToLoad");

                    AnalyticsController.SendCriticalForm("Stages file failed to load: missing Stages.xml");
                }
            }
        }
        else
        {
            // Premium builds never consult remote config; they read their own asset, and their
            // victory bonuses are multiplied further down.
            var inputFile = Resources.Load ("Stages/Stages_Premium") as TextAsset;
            if (inputFile != null)
            {
                using (var stream = new MemoryStream(inputFile.bytes))
                    doc.Load(new XmlTextReader(stream));
            }
            else
            {
                if (DebugU.enabled) Debug.LogError("Premium Stages file failed to load");
                AnalyticsController.SendEvent("stagesConfigFileFailedToLoad");

                AnalyticsController.SendCriticalForm("Premium Stages file failed to load: missing Stages_Premium.xml");
            }

        }

        // Takes the document's first child as the root and treats each of its child nodes as one
        // stage element, so a document must have loaded by this point.
        XmlNode stages = doc.ChildNodes[0];

        // The new dictionary is created only after the XML is obtained, so the previous table
        // stays in place until here.
        campaining = new Dictionary<sbyte, MapsAttributesController> ();

        for (int i = 0, count = stages.ChildNodes.Count; i < count; i++)
        {
            XmlNode stage = stages.ChildNodes[i];
            MapsAttributesController map = new MapsAttributesController();

            // Selects which secondary-objective slot the next OBJECTIVE element fills: true means
            // slot 1, false means slot 2.
            bool isObjective1 = true;

            map.id = int.Parse(stage.Attributes["ID"].Value);
			// Overwritten for every stage, so after the loop it holds the id of the last stage in
			// document order.
			MapInfoLoader.lastId = map.id;
            map.victoryBonus = int.Parse(stage.Attributes["VICTORY_BONUS"].Value);
            // Premium builds scale the parsed bonus, for example a VICTORY_BONUS of 100 becomes
            // 100 times PREMIUM_REWARD_MULTIPLIER.
            if (Constants.VERSION == Constants.VERSIONS.Premium)
                map.victoryBonus *= Constants.PREMIUM_REWARD_MULTIPLIER;

            // Unrecognised OBJECTIVE values fall to SOURCE; a missing OBJECTIVE attribute throws.
            switch (stage.Attributes["OBJECTIVE"].Value)
            {
                case "tutorial":
                    map.primaryObjective = MapInfoLoader.PrimaryObjective.TUTORIAL;
                    break;
                case "survival":
                    map.primaryObjective = MapInfoLoader.PrimaryObjective.SURVIVAL;
                    break;
                case "timeAttack":
                    map.primaryObjective = MapInfoLoader.PrimaryObjective.TIME_ATTACK;
                    break;
                case "timedSource":
                    map.primaryObjective = MapInfoLoader.PrimaryObjective.TIMEDSOURCE;
                    break;
                default:
                    map.primaryObjective = MapInfoLoader.PrimaryObjective.SOURCE;
                    break;
            }

            // The parsed objective is then overridden: every stage other than a tutorial ends up
            // TIMEDSOURCE, so survival, timeAttack and source stages all become timed-source
            // stages.
            if (map.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL)
                map.primaryObjective = MapInfoLoader.PrimaryObjective.TIMEDSOURCE;

            map.matchTime = int.Parse(stage.Attributes["TIME"].Value);
            map.isQuickMatch = bool.Parse(stage.Attributes["IS_QUICKMATCH"].Value);

            map.towersAmount = MapInfoLoader.TowersAmount.ALL;

			// Name and hint come from Strings.MAP_DESCRIPTIONS by the stage's position i in the
			// XML, not by its ID, so stage order must match that array and the array needs at
			// least as many entries as there are stages.
			map.stageName = Strings.MAP_DESCRIPTIONS[i].MapName;
			map.hint = Strings.MAP_DESCRIPTIONS[i].MapHint;

            // Child elements are matched by name; any child with another name is skipped.
            foreach (XmlNode node in stage)
            {
                if(node.Name.Equals("MAP"))
                {
                    map.unityMap = node.Attributes["ID"].Value;
                    map.illumination = MapInfoLoader.IluminationKind.DAY;
                    // Any ILLUMINATION value other than "night" leaves DAY, but the attribute
                    // itself must be present.
                    if(node.Attributes["ILLUMINATION"].Value == "night")
                        map.illumination = MapInfoLoader.IluminationKind.NIGHT;
                }
                else if(node.Name.Equals("SECONDARY_OBJECTIVES"))
                {
                    // Only the first two OBJECTIVE children are used: the first fills slot 1, the
                    // second fills slot 2, and the loop is then left; children with other names
                    // are skipped and take no slot.
                    foreach (XmlNode objective in node.ChildNodes)
                    {
    					if(objective.Name.Equals("OBJECTIVE"))
                        {
                            switch(objective.Attributes["TYPE"].Value)
                            {
                                case "sourceNoDamage":
                                    if(isObjective1)
                                    {
                                        map.secondaryObjective1 = MapInfoLoader.SecondaryObjective.SOURCE_NO_DAMAGE;
										map.objective1Big = Strings.LOADING_SUBMISSION_SOURCENODAMAGE;
										map.objective1 = Strings.STAGES_SUBMISSION_SOURCENODAMAGE;
                                    }
                                    else
                                    {
                                        map.secondaryObjective2 = MapInfoLoader.SecondaryObjective.SOURCE_NO_DAMAGE;
										map.objective2Big = Strings.LOADING_SUBMISSION_SOURCENODAMAGE;
										map.objective2 = Strings.STAGES_SUBMISSION_SOURCENODAMAGE;
                                    }
                                    break;
                                case "invencibility":
                                    if(isObjective1)
                                    {
                                        map.secondaryObjective1 = MapInfoLoader.SecondaryObjective.INVENCIBILITY;
										map.objective1Big = Strings.LOADING_SUBMISSION_INVENCIBILITY;
										map.objective1 = Strings.STAGES_SUBMISSION_INVENCIBILITY;
                                    }
                                    else
                                    {
                                        map.secondaryObjective2 = MapInfoLoader.SecondaryObjective.INVENCIBILITY;
										map.objective2Big = Strings.LOADING_SUBMISSION_INVENCIBILITY;
										map.objective2 = Strings.STAGES_SUBMISSION_INVENCIBILITY;
                                    }
                                    break;
                                case "dominance":
                                    if(isObjective1)
                                    {
                                        map.secondaryObjective1 = MapInfoLoader.SecondaryObjective.DOMINANCE;
                                        // dominanceObjective is one field shared by both slots, so
                                        // if both objectives are dominance, the second QUANTITY
                                        // replaces the first.
                                        map.dominanceObjective = int.Parse(objective.Attributes["QUANTITY"].Value);
										map.objective1Big = Strings.LOADING_SUBMISSION_DOMINANCE;
										map.objective1 = Strings.STAGES_SUBMISSION_DOMINANCE;
                                    }
                                    else
                                    {
                                        map.secondaryObjective2 = MapInfoLoader.SecondaryObjective.DOMINANCE;
                                        map.dominanceObjective = int.Parse(objective.Attributes["QUANTITY"].Value);
										map.objective2Big = Strings.LOADING_SUBMISSION_DOMINANCE;
										map.objective2 = Strings.STAGES_SUBMISSION_DOMINANCE;
                                    }
                                    break;
                                case "keepTowers":
                                    if(isObjective1)
                                    {
                                        map.secondaryObjective1 = MapInfoLoader.SecondaryObjective.KEEP_TOWERS;
										map.objective1Big = Strings.LOADING_SUBMISSION_KEEPTOWERS;
										map.objective1 = Strings.STAGES_SUBMISSION_KEEPTOWERS;
                                    }
                                    else
                                    {
                                        map.secondaryObjective2 = MapInfoLoader.SecondaryObjective.KEEP_TOWERS;
										map.objective2Big = Strings.LOADING_SUBMISSION_KEEPTOWERS;
										map.objective2 = Strings.STAGES_SUBMISSION_KEEPTOWERS;
                                    }
                                    break;
                                case "oneTowerNoDamage":
                                    if(isObjective1)
                                    {
                                        map.secondaryObjective1 = MapInfoLoader.SecondaryObjective.ONE_TOWER_NO_DAMAGE;
										map.objective1Big = Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE;
										map.objective1 = Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE;
                                    }
                                    else
                                    {
                                        map.secondaryObjective2 = MapInfoLoader.SecondaryObjective.ONE_TOWER_NO_DAMAGE;
										map.objective2Big = Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE;
										map.objective2 = Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE;
                                    }
                                    break;
                                case "allTowersNoDamage":
                                    if(isObjective1)
                                    {
                                        map.secondaryObjective1 = MapInfoLoader.SecondaryObjective.ALL_TOWERS_NO_DAMAGE;
										map.objective1Big = Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE;
										map.objective1 = Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE;
                                    }
                                    else
                                    {
                                        map.secondaryObjective2 = MapInfoLoader.SecondaryObjective.ALL_TOWERS_NO_DAMAGE;
										map.objective2Big = Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE;
										map.objective2 = Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE;
                                    }
                                    break;
                                case "killHero":
                                    if(isObjective1)
                                    {
                                        map.secondaryObjective1 = MapInfoLoader.SecondaryObjective.KILL_HERO;
                                        map.enemyHeroNameObjective = objective.Attributes["HERO"].Value;
                                        // Hero name and kill count are single fields shared by
                                        // both slots, so a second killHero objective replaces the
                                        // first one's values.
                                        map.killsHeroQuantityObjective = int.Parse(objective.Attributes["QUANTITY"].Value);
										// The loading-screen text includes the hero name and
										// count: HERO X with QUANTITY 3 builds
										// LOADING_SUBMISSION_KILLHERO1 + "X 3" +
										// LOADING_SUBMISSION_KILLHERO2. The shorter stage text
										// leaves the name out.
										map.objective1Big = Strings.LOADING_SUBMISSION_KILLHERO1 + map.enemyHeroNameObjective + " " + map.killsHeroQuantityObjective + Strings.LOADING_SUBMISSION_KILLHERO2; 
										map.objective1 = Strings.STAGES_SUBMISSION_KILLHERO1 + map.killsHeroQuantityObjective + Strings.STAGES_SUBMISSION_KILLHERO2;
                                    }
                                    else
                                    {
                                        map.secondaryObjective2 = MapInfoLoader.SecondaryObjective.KILL_HERO;
                                        map.enemyHeroNameObjective = objective.Attributes["HERO"].Value;
                                        map.killsHeroQuantityObjective = int.Parse(objective.Attributes["QUANTITY"].Value);
										map.objective2Big = Strings.LOADING_SUBMISSION_KILLHERO1 + map.enemyHeroNameObjective + " " + map.killsHeroQuantityObjective + Strings.LOADING_SUBMISSION_KILLHERO2; 
										map.objective2 = Strings.STAGES_SUBMISSION_KILLHERO1 + map.killsHeroQuantityObjective + Strings.STAGES_SUBMISSION_KILLHERO2;
                                    }
                                    break;
                                case "killingSpree":
                                    if(isObjective1)
                                    {
                                        map.secondaryObjective1 = MapInfoLoader.SecondaryObjective.KILLING_SPREE;
                                        map.killsSpreeQuantityObjective = int.Parse(objective.Attributes["QUANTITY"].Value);
										map.objective1Big = Strings.LOADING_SUBMISSION_KILLINGSPREE1 + map.killsSpreeQuantityObjective + Strings.LOADING_SUBMISSION_KILLINGSPREE2;
										// The short stage text is the prefix followed directly by
										// the count, with no suffix string.
										map.objective1 = Strings.STAGES_SUBMISSION_KILLINGSPREE + map.killsSpreeQuantityObjective;
                                    }
                                    else
                                    {
                                        map.secondaryObjective2 = MapInfoLoader.SecondaryObjective.KILLING_SPREE;
                                        map.killsSpreeQuantityObjective = int.Parse(objective.Attributes["QUANTITY"].Value);
										map.objective2Big = Strings.LOADING_SUBMISSION_KILLINGSPREE1 + map.killsSpreeQuantityObjective + Strings.LOADING_SUBMISSION_KILLINGSPREE2; 
										map.objective2 = Strings.STAGES_SUBMISSION_KILLINGSPREE + map.killsSpreeQuantityObjective;
                                    }
                                    break;
                            }
                            // The slot flag flips after any OBJECTIVE element, including one whose
                            // TYPE matched no case, so an unknown type still uses up slot 1 and
                            // leaves it unset.
                            if (isObjective1)
                                isObjective1 = false;
                            else
                                break;
                        }
                    }
                }
                else if(node.Name.Equals("ALLIES_LEVEL"))
                {
                    // Allied starting levels; SOURCE, TOWERS and MINIONS are all required.
                    map.sourceLevel = int.Parse(node.Attributes["SOURCE"].Value);
                    map.towerLevel = int.Parse(node.Attributes["TOWERS"].Value);
                    map.minionLevel = int.Parse(node.Attributes["MINIONS"].Value);
                }
                else if(node.Name.Equals("ENEMIES_LEVEL"))
                {
                    map.enemySourceLevel = int.Parse(node.Attributes["SOURCE"].Value);
                    map.enemyTowerLevel = int.Parse(node.Attributes["TOWERS"].Value);
                    map.enemyMinionLevel = int.Parse(node.Attributes["MINIONS"].Value);
                }
                else if(node.Name.Equals("ENEMEIS_LEVEL_UP_TIME"))
                {
                    // Enemy level-up timings for heroes, source, towers and minions; all four
                    // attributes are required integers.
                    map.enemyLevelUpTimeHeroes = int.Parse(node.Attributes["HEROES"].Value);
                    map.enemyLevelUpTimeSource = int.Parse(node.Attributes["SOURCE"].Value);
                    map.enemyLevelUpTimeTower = int.Parse(node.Attributes["TOWERS"].Value);
                    map.enemyLevelUpTimeMinion = int.Parse(node.Attributes["MINIONS"].Value);
                }
                else if(node.Name.Equals("HEROES"))
                {
                    foreach (XmlNode hero in node.ChildNodes)
                    {
                        if(hero.Name.Equals("HERO"))
                        {
                            // Created fresh for each HERO element, so skill replacements and
                            // bonuses from one hero never carry over to the next.
                            List<HeroConfig.SKILL_REPLACE> skills = new List<HeroConfig.SKILL_REPLACE>();

                            // Any bonus not listed under ATTRIBUTE_BONUS stays 0.
                            float hp = 0.0f, damage = 0.0f, armor = 0.0f, move = 0.0f, ability = 0.0f, range = 0.0f;

                            foreach (XmlNode heroBonus in hero.ChildNodes)
                            {
                                if(heroBonus.Name == "ATTRIBUTE_BONUS")
                                {
                                    foreach (XmlNode attBonus in heroBonus.ChildNodes)
                                    {
                                        if(attBonus.Name == "HP")
                                        {
                                            // Bonus values are stored as integers in tenths: "15"
                                            // becomes 1.5f and "-5" becomes -0.5f.
                                            hp = int.Parse(attBonus.InnerText) / 10.0f;
                                        }
                                        else if(attBonus.Name == "DAMAGE")
                                        {
                                            damage = int.Parse(attBonus.InnerText) / 10.0f;
                                        }
                                        else if(attBonus.Name == "ARMOR")
                                        {
                                            armor = int.Parse(attBonus.InnerText) / 10.0f;
                                        }
                                        else if(attBonus.Name == "MOVE")
                                        {
                                            move = int.Parse(attBonus.InnerText) / 10.0f;
                                        }
                                        else if(attBonus.Name == "ABILITY")
                                        {
                                            ability = int.Parse(attBonus.InnerText) / 10.0f;
                                        }
                                        else if(attBonus.Name == "RANGE")
                                        {
                                            range = int.Parse(attBonus.InnerText) / 10.0f;
                                        }
                                    }
                                }
                                else if(heroBonus.Name == "SKILLS")
                                {
                                    // Every child of SKILLS is read as a skill, whatever its
                                    // element name, and needs a numeric ID and a PREFAB attribute.
                                    foreach (XmlNode skill in heroBonus.ChildNodes)
                                    {
                                        skills.Add(new HeroConfig.SKILL_REPLACE(int.Parse(skill.Attributes["ID"].Value), skill.Attributes["PREFAB"].Value));
                                    }
                                }
                            }

                            string heroId = hero.Attributes["ID"].Value;
                            // Hero ids that fail Constants.CheckValidHeroID are replaced with
                            // "random" and reported; "random" itself is accepted without that
                            // check.
                            if(!heroId.Equals("random") && !Constants.CheckValidHeroID(heroId))
                            {
                                heroId = "random";
                                AnalyticsController.SendCriticalForm("Trying to set an invalid hero id[" + hero.Attributes["ID"].Value + "] in Campaining " + map.id);
                            }

                            // An empty skill list is passed as null rather than as an empty array;
                            // LEVEL and SKIN must parse as integers.
                            HeroConfig h = new HeroConfig(heroId, int.Parse(hero.Attributes["LEVEL"].Value), int.Parse(hero.Attributes["SKIN"].Value), new HeroConfig.HERO_ATTRIBUTES(hp, damage, armor, move, ability, range), skills.Count > 0 ? skills.ToArray() : null);
                            map.enemyHeroes.Add(h);
                        }
                    }
                }
            }
			// The id is cast to sbyte, so ids above 127 wrap to negative keys (130 becomes -126).
			// A repeated key makes Dictionary.Add throw, which ends the load.
			campaining.Add((sbyte)map.id, map);
        }
    }
}
