/*
 * Builds and runs a single match: it turns the saved player hero choice and the map's enemy list
 * into hero prefabs, then instantiates, levels and registers both teams' heroes and minions with
 * AIStats. It does this while the map scene loads additively. Awake claims the static instance,
 * and Start fills HeroSlot and Heroes02 (through CheckAiHeroes) before calling InitializeScene.
 * InitializeScene starts the LoadingLevel coroutine, which calls UpdateScene once loading
 * finishes; UpdateScene activates everything, places heroes at their spawn points and enables
 * input. The match-end entry points all go through OnMatchOver, which records objectives in
 * Profile and shows the post-match screen, and QuitMatch saves totals and returns to the main
 * menu. Update fades the centre-screen feedback message shown by ShowMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Melmera;
using UnityEngine.SceneManagement;

public class SceneInitializer : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; a second instance destroys itself instead, and OnDestroy
    /// clears this only on the object that set it.
    /// </summary>
    public static SceneInitializer instance = null;
    /// <summary>
    /// True only on the object that claimed instance, so a destroyed duplicate's OnDestroy leaves
    /// the live singleton in place.
    /// </summary>
    private bool bInstance = false;

    /// <summary>
    /// Snapshot of match results taken by PopulateObjectives when the player wins, then read by
    /// SetGoldBonus and SetSecundaryObjectivesBonus; they hold defaults until a victory is
    /// recorded.
    /// </summary>
    private int KillingSpree;
    private int deadRedMinions;
    private int deadTowers;
    private bool dominance;
    private bool specificHero;
    private bool intactNexus;
    private bool intactTower;
    private bool intactAllTowers;

    #region VARIABLES
    //REFERENCES START
    public PostMatch postMatch;
    public float cash;
    /// <summary>
    /// Destroyed together with this object in CleanScene.
    /// </summary>
    public GameObject hudCamera;

    /// <summary>
    /// Any inspector value is replaced in InitializeScene by the component on the scene object
    /// named "AIStats", which then receives the hero and minion arrays.
    /// </summary>
    public AIStats aiStats;
    /// <summary>
    /// Start writes the global speed value into its SkillEffect child, and InitializeScene applies
    /// its buff to every hero and minion it creates.
    /// </summary>
    [SerializeField]
    private IndependentBuffApplier buffApplier;

    /// <summary>
    /// Index 0 is used for blue heroes' minimap marker and index 1 for red heroes', so the array
    /// needs at least two textures.
    /// </summary>
    public Texture2D[] xMap;

    private GameObject CameraBuffer;

    /// <summary>
    /// Resolved in Awake and passed to SetMatchWin when the player wins.
    /// </summary>
    private int blueSideLayer;

    /// <summary>
    /// Holds hero prefabs until InitializeScene replaces each entry in place with its instantiated
    /// object; index 0 is the player's hero, and index i corresponds to HeroSlot[i].
    /// </summary>
    [HideInInspector]
    public List<GameObject> Heroes01 = new List<GameObject>();	// hero array for blueHeroes
    /// <summary>
    /// Filled with prefabs by CheckAiHeroes, then replaced in place by instances in
    /// InitializeScene; index i matches MapInfoLoader.enemyHeroes[i].
    /// </summary>
    [HideInInspector]
    public List<GameObject> Heroes02 = new List<GameObject>();	// hero array for redHeroes
    /// <summary>
    /// Recomputed in InitializeScene, so this default is overwritten. That many red and that many
    /// blue minions are created, and UpdateScene hands the same number to SpawnMinion.maxMinions.
    /// </summary>
    public int TotalMinionsPerTeam = 12;					// total minions created from both teams 

    /// <summary>
    /// Byte hero ids in the same 0–13 order as heroNames and the InitializeScene switch; slot 0 is
    /// the saved player hero, and later slots come from saved picks or from CheckAiHeroes.
    /// </summary>
    private List<byte> HeroSlot = new List<byte>();				// selected heroes list

    /// <summary>
    /// Set by OnMatchOver; OnDestroyNexus ignores further nexus events once it is true.
    /// </summary>
    public bool matchOver;

    /// <summary>
    /// Sums the levels of the blue heroes while they are built, then is divided by Heroes01.Count
    /// to become their average level, which sets quick-match red hero and minion levels and the
    /// victory bonus.
    /// </summary>
    public float totalHeroesLevel;
    /// <summary>
    /// Set once in InitializeScene from GetPlayerHeroRange(3, -1) and used as the level of every
    /// minion in arena matches.
    /// </summary>
    public int minionsArenaLevel;
    //REFERENCES END

    //UI START
    public SpriteText feedbackMessagesLabel;
    /// <summary>
    /// Fade state read by Update: alpha drops toward 0 while hideMessage is true, and messageColor
    /// keeps the RGB of the current message.
    /// </summary>
    private float messageAlpha;
    private bool hideMessage;
    private Color messageColor;
    //UI END

    private Analytics analytics;

    /// <summary>
    /// Best time loaded in QuitMatchLogic for comparison with the time of the match just played.
    /// </summary>
    private float lastTimeSaved;

    /// <summary>
    /// Resource names under "Heroes/", in the same order as the hero ids 0–13 used by HeroSlot;
    /// CheckAiHeroes draws random heroes from it.
    /// </summary>
    private string[] heroNames = {
        "01Orc",
        "02Paladin",
        "03Soultaker",
        "04SandQueen",
        "05MindEater",
        "06Phoenix",
        "07PillBug",
        "08RedStorm",
        "09GhostEmperor",
        "10DarkElf",
        "11ElectricDemon",
        "12Giant",
        "13Barbarian",
        "14R77",
    };

    /// <summary>
    /// Resource names drawn from when a map lists a "randomboss" enemy.
    /// </summary>
    private string[] bossNames = {
        "51ImprovedOrc",
        "52ImprovedPaladin",
        "53ImprovedSoultaker",
        "54ImprovedSandQueen",
        "55ImprovedMindEater",
        "56ImprovedPhoenix",
        "57ImprovedPillBug",
        "58ImprovedRedStorm",
        "59ImprovedEmperor",
        "60ImprovedCountess",
    };
    #endregion
    /// <summary>
    /// Reads the player's hero from aiStats.blueHeroes[0], so it is only valid once InitializeScene
    /// has registered the first blue hero.
    /// </summary>
    public int GetPlayerHeroLevel()
    {
        return aiStats.blueHeroes[0].levelCurrent;
    }

    /// <summary>
    /// Picks a random level between playerLevel - lower and playerLevel + higher, rounds it and
    /// clamps it to 1–30. At level 10, (1, 1) gives a value from 9 to 11. At level 30 both offsets
    /// shrink by one, so (1, 1) gives exactly 30 and (3, -1) gives 28 instead of a value from 27 to
    /// 29.
    /// </summary>
    public int GetPlayerHeroRange(int lower, int higher)
    {
        int playerLevel = GetPlayerHeroLevel();
        if (playerLevel == 30)
        {
            higher--;
            lower--;
        }
        return Mathf.Clamp(Mathf.RoundToInt(GameRandom.Range((float)(playerLevel - lower), (float)(playerLevel + higher))), 1, 30);
    }

    /// <summary>
    /// Runs before Start; it claims the singleton, or destroys this object when another
    /// SceneInitializer already holds it.
    /// </summary>
    void Awake()
    {
        // Looked up before the singleton check, so even a duplicate resolves it before being
        // destroyed.
        blueSideLayer = LayerMask.NameToLayer("BlueSide");

        if (SceneInitializer.instance == null)
        {
            SceneInitializer.instance = this;
            bInstance = true;

            if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL)
            {
                if (MapInfoLoader.id >= 1 && MapInfoLoader.id <= 2)
                {
                }
            }
        }
        else
        {
            // The duplicate never sets bInstance, so its OnDestroy leaves the existing instance
            // untouched.
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// The order matters here. The lists are cleared, the player's saved picks go into HeroSlot,
    /// and CheckAiHeroes fills Heroes02 and can append allies to HeroSlot. Only then does
    /// InitializeScene turn both lists into objects.
    /// </summary>
    void Start()
    {
        var speeds = buffApplier.GetComponentInChildren<SkillEffect>();
        // Must run before InitializeScene, which applies this buff to every agent it creates.
        speeds.effectBuffValue[0] = Constants.globalSpeedBuffConfig.value;

        ClearSelections();

        // The player's own hero is always slot 0.
        HeroSlot.Add((byte)Profile.instance.RestoreInt(SaveKey.PLAYER_HERO_1));
        // Extra saved heroes are added only in multi-hero mode, and only as far as the map lists
        // enemies: two enemies give one extra blue hero, three give two.
        if (Constants.USE_MULTI_HEROES)
        {
            if (MapInfoLoader.enemyHeroes.Count >= 2)
            {
                HeroSlot.Add((byte)Profile.instance.RestoreInt(SaveKey.PLAYER_HERO_2));
            }
            if (MapInfoLoader.enemyHeroes.Count >= 3)
            {
                HeroSlot.Add((byte)Profile.instance.RestoreInt(SaveKey.PLAYER_HERO_3));
            }
        }

        CheckAiHeroes();

        // Starts fully transparent so nothing shows until ShowMessage sets a colour.
        if (feedbackMessagesLabel != null)
            feedbackMessagesLabel.SetColor(new Color(1f, 1f, 1f, 0f));

        // Input stays disabled until UpdateScene re-enables it after the map has loaded.
        InputController.instance.EnableInputs = false;
        InitializeScene();
    }
    /// <summary>
    /// Creates every hero and minion while the map scene loads additively. Each one stays inactive
    /// or far off the map, is registered in aiStats and receives the buff, and LoadingLevel then
    /// hands over to UpdateScene.
    /// </summary>
    void InitializeScene()
    {
        // Map id 5 gives the key "analyticsArena05Progression"; a missing key reads as 0.
        var prematchStatusKey = "analyticsArena" + MapInfoLoader.id.ToString("D2") + "Progression";
        var prematchStatusValue = PlayerPrefs.GetInt(prematchStatusKey);
        // Positive when the profile's win streak exceeds its lose streak: 3 wins and 0 losses give
        // 3, and 0 wins and 2 losses give -2.
        var streak = (Profile.instance.winStreak - Profile.instance.loseStreak);
        // When true, arena levels skip the streak tiers below and stay close to the player's
        // level.
        var shouldForceFairMatch = (prematchStatusValue < Constants.PRESTREAK);

        // Collects colliders of heroes and minions so that the player's collider can later be set
        // to ignore all those added after it.
        var allHeroesColliders = new List<Collider>();

        //Player selected heroes
        if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL)
        {
            // Tutorial hero choice: id 1 loads the Paladin, 9 the Dark Elf, and any other value
            // the Orc, matching the ids used by the non-tutorial switch.
            switch (Constants.defaultCharacterId)
            {
                case 1:
                    Heroes01.Add(Resources.Load("Heroes/02Paladin", typeof(GameObject)) as GameObject);
                    break;
                case 9:
                    Heroes01.Add(Resources.Load("Heroes/10DarkElf", typeof(GameObject)) as GameObject);
                    break;
                default:
                    Heroes01.Add(Resources.Load("Heroes/01Orc", typeof(GameObject)) as GameObject);
                    break;
            }

            for (int i = 0, length = Heroes01.Count; i < length; i++)
            {
                // pega o gameOBJ
                var Hero = Heroes01[i];
                if (Hero == null)
                {
                    continue;
                }
                // Acts on the loaded prefab, before it is instantiated further down.
                Hero.GetComponent<AttributesController>().levelCurrent = 1;
                allHeroesColliders.Add(Hero.GetComponent<Collider>());
            }
            // The scene must contain an object named "AIStats", or this throws.
            aiStats = GameObject.Find("AIStats").GetComponent<AIStats>();
        }
        else
        {
            for (int i = 0, length = HeroSlot.Count; i < length; i++)
            {
                // Each id from 0 to 13 adds exactly one prefab, which keeps Heroes01[i] aligned
                // with HeroSlot[i]; the lookup just below relies on that alignment.
                switch (HeroSlot[i]) // carrega o personagem baseado no id
                {
                    case 0:
                        Heroes01.Add(Resources.Load("Heroes/01Orc", typeof(GameObject)) as GameObject);
                        break;
                    case 1:
                        Heroes01.Add(Resources.Load("Heroes/02Paladin", typeof(GameObject)) as GameObject);
                        break;
                    case 2:
                        Heroes01.Add(Resources.Load("Heroes/03Soultaker", typeof(GameObject)) as GameObject);
                        break;
                    case 3:
                        Heroes01.Add(Resources.Load("Heroes/04SandQueen", typeof(GameObject)) as GameObject);
                        break;
                    case 4:
                        Heroes01.Add(Resources.Load("Heroes/05MindEater", typeof(GameObject)) as GameObject);
                        break;
                    case 5:
                        Heroes01.Add(Resources.Load("Heroes/06Phoenix", typeof(GameObject)) as GameObject);
                        break;
                    case 6:
                        Heroes01.Add(Resources.Load("Heroes/07PillBug", typeof(GameObject)) as GameObject);
                        break;
                    case 7:
                        Heroes01.Add(Resources.Load("Heroes/08RedStorm", typeof(GameObject)) as GameObject);
                        break;
                    case 8:
                        Heroes01.Add(Resources.Load("Heroes/09GhostEmperor", typeof(GameObject)) as GameObject);
                        break;
                    case 9:
                        Heroes01.Add(Resources.Load("Heroes/10DarkElf", typeof(GameObject)) as GameObject);
                        break;
                    case 10:
                        Heroes01.Add(Resources.Load("Heroes/11ElectricDemon", typeof(GameObject)) as GameObject);
                        break;
                    case 11:
                        Heroes01.Add(Resources.Load("Heroes/12Giant", typeof(GameObject)) as GameObject);
                        break;
                    case 12:
                        Heroes01.Add(Resources.Load("Heroes/13Barbarian", typeof(GameObject)) as GameObject);
                        break;
                    case 13:
                        Heroes01.Add(Resources.Load("Heroes/14R77", typeof(GameObject)) as GameObject);
                        break;
                    default:
                        Debug.Log("ADICIONAR O PERSONAGEM NO SWITCH DE SELECAO");
                        break;
                }

                var attrComponent = Heroes01[i].GetComponent<AttributesController>();
                // Writes the slot id into the prefab's stats; it is later compared against the
                // player's hero for arena skin choice.
                attrComponent.heroStats.AutoID = HeroSlot[i];
            }
            aiStats = GameObject.Find("AIStats").GetComponent<AIStats>();
        }

        //number of minions 
        if (MapInfoLoader.unityMap == "Map1")
        {
            // Arena matches double the arena's minionsPerTeam (4 becomes 8); other matches use 8
            // on Map1 and 6 on any other map.
            TotalMinionsPerTeam = MapInfoLoader.isArenaMatch ? MapInformation.arenas[(sbyte)MapInfoLoader.id].mapInfo.minionsPerTeam * 2 : 8;
        }
        else
        {
            TotalMinionsPerTeam = MapInfoLoader.isArenaMatch ? MapInformation.arenas[(sbyte)MapInfoLoader.id].mapInfo.minionsPerTeam * 2 : 6;
        }

        // The map starts loading here, and LoadingLevel waits on this operation before UpdateScene
        // runs.
        loadingOperation = SceneManager.LoadSceneAsync(MapInfoLoader.unityMap, LoadSceneMode.Additive);

        // Lane selectors for non-player heroes: the hero whose index minus one equals the drawn
        // value goes to lane 1, and every other non-first hero goes to lane 2.
        int firstLaneBoss = GameRandom.Range(0, 2);
        int secondLaneBoss = GameRandom.Range(0, 2);

        // Despite its name, it holds the player's hero (blue index 0); campaign maps with id above
        // 4 give allies this hero's level.
        AttributesController lastBlueMinion = null;
        // Multiplies the "Graphics" child scale of every hero and minion created below.
        float globalHeroesScale = 1.21f;

        if (DebugU.enabled)
        {
            Debug.Log("SCENE INI: heroes count: b" + Heroes01.Count + " | r" + Heroes02.Count);
        }

        // Sized to the list counts; a slot whose prefab is null stays null.
        aiStats.blueHeroes = new AttributesController[Heroes01.Count];
        aiStats.redHeroes = new AttributesController[Heroes02.Count];

        //LOAD PLAYER AND AI SELECTED HEROES
        for (int i = 0; i < Heroes01.Count; i++)
        {
            // Instantiate the blue hero gameobjects
            if (Heroes01[i] != null)
            {
                // Placed at a holding position and deactivated below; UpdateScene points each
                // hero's FSM at its real spawn point.
                Heroes01[i] = (GameObject)Instantiate(Heroes01[i], new Vector3(0, 0.0f, -80f), Quaternion.identity);

                //ATRIBUTOS DO HEROI BLUE
                var atrController = Heroes01[i].GetComponent<AttributesController>();
                // Loads stats first, because the level, skill and skin logic below read them.
                atrController.LoadHeroStats();
                atrController.transform.Find("Graphics").localScale *= globalHeroesScale;
                allHeroesColliders.Add(atrController.GetComponent<Collider>());
                if (i == 0)
                {
                    lastBlueMinion = atrController;
                }

                // Blue Heroes Settings
                atrController.SetLayers("BlueSide");
                // Blue heroes get 1-based positive slots (1, 2, …), and red heroes get negative
                // ones (-1, -2, …).
                atrController.heroSlot = i + 1;
                if (MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL)
                {
                    if (i == 0)
                    {
                        // Player hero level from the profile, never below 1. It applies only to
                        // locked heroes; an unlocked hero instead keeps the levelCurrent it
                        // already has.
                        int lvlToRestore = Mathf.Max(1, Profile.instance.RestoreInt(atrController.sName + SaveKey.HERO_CURRENT_LEVEL));

                        if (atrController.heroStats.unlocked)
                        {
                            lvlToRestore = atrController.levelCurrent;
                            switch (atrController.heroStats.AutoID)
                            {
                                // A level-1 Orc gets skill 1 saved at level 1. A level-1 Soultaker
                                // is raised to level 2 with skills 1 and 2 saved and its XP level
                                // stored, so both start with skills already learned.
                                case 0://orc
                                    if (lvlToRestore == 1)
                                    {
                                        Profile.instance.Save(atrController.sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + "1", 1, true);
                                    }
                                    break;
                                case 2://soultaker
                                    if (lvlToRestore == 1)
                                    {
                                        lvlToRestore = atrController.levelCurrent = atrController.skillPoints = 2;
                                        Profile.instance.Save(atrController.sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + "1", 1, true);
                                        Profile.instance.Save(atrController.sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + "2", 1, true);
                                        atrController.SaveXpLevel();
                                    }
                                    break;
                            }
                        }
                        else if (lvlToRestore < 2)
                        {
                            // Locked heroes always start at least at level 2.
                            atrController.levelCurrent = lvlToRestore = 2;
                        }

                        // Applies one attribute increase per level above 1: level 5 gives four
                        // calls.
                        for (int lvl = 1; lvl < lvlToRestore; lvl++)
                        {
                            atrController.IncreaseAttributes();
                        }

                        // Free skill points are the level minus the sum of saved skill levels.
                        // Level 5 with saved levels 2, 1, 1 and 0 leaves 1 point.
                        atrController.skillPoints = atrController.levelCurrent;
                        var skillController = Heroes01[i].GetComponent<SkillController>();
                        for (int skillI = 0; skillI < 4; skillI++)
                        {
                            // The condition does not change between iterations. Either all four
                            // saved skill levels are read, or the first pass sets skills 0 and 2
                            // to level 1 with no free points and stops.
                            if (atrController.heroStats.unlocked || lvlToRestore > 2)
                            {
                                skillController.skillLevels[skillI] = Profile.instance.RestoreInt(atrController.sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + skillI);
                                atrController.skillPoints -= Profile.instance.RestoreInt(atrController.sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + skillI);
                            }
                            else
                            {
                                skillController.skillLevels[0] = 1;
                                skillController.skillLevels[2] = 1;
                                atrController.skillPoints = 0;
                                break;
                            }
                        }

                    }
                    else if (Constants.USE_MULTI_HEROES)
                    {
                        // Extra saved heroes in multi-hero mode restore their own saved level and
                        // skill levels, with no unlock or minimum-level handling.
                        int lvlToRestore = Mathf.Max(1, Profile.instance.RestoreInt(atrController.sName + SaveKey.HERO_CURRENT_LEVEL));

                        for (int lvl = 1; lvl < lvlToRestore; lvl++)
                        {
                            atrController.IncreaseAttributes();
                        }
                        atrController.skillPoints = atrController.levelCurrent;
                        var skillController = Heroes01[i].GetComponent<SkillController>();
                        for (int skillI = 0; skillI < 4; skillI++)
                        {
                            skillController.skillLevels[skillI] = Profile.instance.RestoreInt(atrController.sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + skillI);
                            atrController.skillPoints -= Profile.instance.RestoreInt(atrController.sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + skillI);
                        }
                    }
                    else
                    {
                        //load stats for quickmatch
                        if (MapInfoLoader.isQuickMatch)
                        {
                            // From here on, non-player blue heroes in single-hero mode are allies
                            // whose level comes from the match type. Quick and early campaign maps
                            // use the map's listed level for index i.
                            atrController.SetLevel(MapInfoLoader.enemyHeroes[i].level);
                        }

                        //load stats for ArenaMatch
                        else if (MapInfoLoader.isArenaMatch)
                        {
                            // Every arena branch gives the ally either the player's level or a
                            // value from GetPlayerHeroRange(1, 1), i.e. within one level of the
                            // player.
                            if (shouldForceFairMatch)
                            {
                                atrController.SetLevel(GetPlayerHeroLevel());
                            }
                            else
                            {
                                if (streak <= -Constants.LOSE_STREAK_TIER_2)
                                {
                                    atrController.SetLevel(GetPlayerHeroLevel());
                                }
                                else if (streak <= -Constants.LOSE_STREAK_TIER_1)
                                {
                                    atrController.SetLevel(GetPlayerHeroLevel());
                                }
                                else if (streak >= Constants.WIN_STREAK_TIER_1)
                                {
                                    atrController.SetLevel(GetPlayerHeroRange(1, 1));
                                }
                                else if (streak >= Constants.WIN_STREAK_TIER_2)
                                {
                                    atrController.SetLevel(GetPlayerHeroRange(1, 1));
                                }
                                else
                                {
                                    atrController.SetLevel(GetPlayerHeroRange(1, 1));
                                }
                            }
                        }

                        //or load stats from MapInfoLoader or Profile
                        else if (MapInfoLoader.id > 4)
                        {
                            // Campaign maps with id above 4 give allies the player's hero level,
                            // never below 1.
                            atrController.SetLevel(Mathf.Max(1, lastBlueMinion.levelCurrent));
                        }
                        else
                        {
                            atrController.SetLevel(MapInfoLoader.enemyHeroes[i].level);
                        }
                        atrController.skillPoints = atrController.levelCurrent;

                        var skillController = Heroes01[i].GetComponent<SkillController>();
                        int cskill = 0;
                        int step = 0;
                        // Spends all points over skills 0–2 each pass, and adds skill 3 only every
                        // second pass. With 8 points the skills gain 3, 2, 2 and 1 levels; values
                        // add to whatever the prefab already had, and a level of 0 or less spends
                        // nothing.
                        while (atrController.skillPoints > 0)
                        {
                            if (cskill == 3)
                            {
                                if (step == 0)
                                {
                                    step++;
                                    cskill = 0;
                                }
                                else
                                {
                                    step = 0;
                                }
                            }

                            skillController.skillLevels[cskill]++;
                            cskill++;
                            if (cskill > 3)
                            {
                                cskill = 0;
                            }

                            atrController.skillPoints--;
                        }
                    }
                }
                // Only non-player blue heroes get a lane. If firstLaneBoss is 0, hero 1 gets lane
                // 1 and hero 2 gets lane 2.
                if (i >= 1)
                    atrController.LaneNumber = ((i - 1) == firstLaneBoss) ? 1 : 2;

                Heroes01[i].transform.Find("x_minimap").GetComponent<Renderer>().material.mainTexture = xMap[0];

                //desativar antes de add ao AiControler
                Heroes01[i].SetActive(false);

                //Adicionar o nível do heroi ao pool total de niveis, obter a media
                totalHeroesLevel += atrController.levelCurrent;

                aiStats.blueHeroes[i] = atrController; // adiciona o heroi ao controle de ia

                // Runs after SetLayers, so the buff receives the hero's side layer.
                buffApplier.ApplyEffectBuffAgent(Heroes01[i], Heroes01[i].layer);
            }

            // Instantiate the red hero gameobjects
            if (i < Heroes02.Count)
            {
                // Red heroes are handled in the blue loop, so only indices below Heroes01.Count
                // are instantiated here.
                if (Heroes02[i] != null)
                {
                    Heroes02[i] = (GameObject)Instantiate(Heroes02[i], new Vector3(0.0f, 0f, -20f), Quaternion.identity);

                    //ATRIBUTOS DO HEROI RED
                    var atrController = Heroes02[i].GetComponent<AttributesController>();
                    atrController.LoadHeroStats();
                    atrController.transform.Find("Graphics").localScale *= globalHeroesScale;
                    allHeroesColliders.Add(atrController.GetComponent<Collider>());

                    // Red Heroes Settings
                    atrController.SetLayers("RedSide");
                    atrController.heroSlot = -i - 1;
                    if (!MapInfoLoader.isQuickMatch)
                    {
                        // Outside quick matches, the map's enemy data adds attributes and can
                        // replace skills by index with prefabs from "Skills/"; a name that fails
                        // to load keeps the original skill.
                        atrController.AddHeroAttributes(MapInfoLoader.enemyHeroes[i].attributes);
                        if (MapInfoLoader.enemyHeroes[i].newSkills != null)
                        {
                            foreach (var newSkill in MapInfoLoader.enemyHeroes[i].newSkills)
                            {
                                var newSkillResource = Resources.Load("Skills/" + newSkill.prefabName) as GameObject;
                                if (newSkillResource != null)
                                {
                                    atrController.skillController.skill[newSkill.index] = newSkillResource;
                                }
                                else if (DebugU.enabled)
                                {
                                    for (byte iSkill = 0; iSkill < 3; iSkill++)
                                    {
                                        Debug.LogError(atrController.sName + " SKILL NO FOUND: Skills/" + newSkill.prefabName);
                                    }
                                }
                            }
                        }
                    }
                    // Non-arena matches use the skin listed in the map data as is.
                    int skinID = MapInfoLoader.enemyHeroes[i].skinID;

                    if (MapInfoLoader.isArenaMatch)
                    {
                        // Arena enemies get a random skin index from 1 to count-1, so index 0 is
                        // never chosen. When the enemy is the same hero as the player, it is
                        // re-rolled until it differs from the player's saved skin, unless there is
                        // only one skin to pick from.
                        skinID = GameRandom.Range(1, atrController.skins.Count);
                        if (aiStats.blueHeroes[0].heroStats.AutoID == atrController.heroStats.AutoID)
                        {
                            var playerSkinId = Profile.instance.RestoreInt(aiStats.blueHeroes[0].heroStats.sName + SaveKey.SKIN_ID);
                            while (skinID == playerSkinId && atrController.skins.Count > 2)
                                skinID = GameRandom.Range(1, atrController.skins.Count);
                        }
                    }

                    atrController.skinIndex = skinID;

                    // The first red hero gets a waypoint value instead of a lane; the others use
                    // secondLaneBoss the same way blue allies use firstLaneBoss.
                    if (i <= 0)
                    {
                        atrController.laneWayPoint = GameRandom.Range(1, 2);
                    }
                    else
                    {
                        atrController.LaneNumber = ((i - 1) == secondLaneBoss) ? 1 : 2;
                    }

                    Heroes02[i].transform.Find("x_minimap").GetComponent<Renderer>().material.mainTexture = xMap[1];

                    //desativar o heroi antes de add ao controle de IA
                    Heroes02[i].SetActive(false);

                    aiStats.redHeroes[i] = atrController; // adiciona o heroi no controle de IA
                    buffApplier.ApplyEffectBuffAgent(Heroes02[i], Heroes02[i].layer);
                }
            }
        }

        //Calcular a media de nivel de todos os herois oponentes
        totalHeroesLevel = totalHeroesLevel / Heroes01.Count;
        // At player level 10 minions get a level from 7 to 9; at level 30 they get 28.
        minionsArenaLevel = GetPlayerHeroRange(3, -1);
        // Red hero levels are set here, after all blue heroes exist, because they depend on the
        // blue average or on the player's level, and skill points are reset to the new level.
        if (MapInfoLoader.isQuickMatch)
        {
            for (int i = 0; i < Heroes02.Count; i++)
            {
                Heroes02[i].GetComponent<AttributesController>().SetLevel((int)totalHeroesLevel);
                Heroes02[i].GetComponent<AttributesController>().skillPoints = Heroes02[i].GetComponent<AttributesController>().levelCurrent;
            }
        }
        else if (MapInfoLoader.isArenaMatch)
        {
            for (int i = 0; i < Heroes02.Count; i++)
            {
                // During the tutorial or before the profile has played PREMATCH_AMOUNT prematches,
                // every arena enemy is level 1.
                if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL || Profile.instance.prematchCount < Constants.PREMATCH_AMOUNT)
                {
                    Heroes02[i].GetComponent<AttributesController>().SetLevel(1);
                    Heroes02[i].GetComponent<AttributesController>().skillPoints = Heroes02[i].GetComponent<AttributesController>().levelCurrent;
                }
                else
                {
                    // Fair matches use GetPlayerHeroRange(1, 0), so at player level 10 the enemy
                    // is level 9 or 10.
                    if (shouldForceFairMatch)
                    {
                        Heroes02[i].GetComponent<AttributesController>().SetLevel(GetPlayerHeroRange(1, 0));
                    }
                    else
                    {
                        // Long losing streaks put the enemy one level below the player. A shorter
                        // losing streak gives the same level, winning streaks give one level
                        // above, and anything else is within one level either way.
                        if (streak <= -Constants.LOSE_STREAK_TIER_2)
                        {
                            Heroes02[i].GetComponent<AttributesController>().SetLevel(GetPlayerHeroLevel() - 1);
                        }
                        else if (streak <= -Constants.LOSE_STREAK_TIER_1)
                        {
                            Heroes02[i].GetComponent<AttributesController>().SetLevel(GetPlayerHeroLevel());
                        }
                        else if (streak >= Constants.WIN_STREAK_TIER_1)
                        {
                            Heroes02[i].GetComponent<AttributesController>().SetLevel(GetPlayerHeroLevel() + 1);
                        }
                        else if (streak >= Constants.WIN_STREAK_TIER_2)
                        {
                            Heroes02[i].GetComponent<AttributesController>().SetLevel(GetPlayerHeroLevel() + 1);
                        }
                        else
                        {
                            Heroes02[i].GetComponent<AttributesController>().SetLevel(GetPlayerHeroRange(1, 1));
                        }
                    }
                    Heroes02[i].GetComponent<AttributesController>().skillPoints = Heroes02[i].GetComponent<AttributesController>().levelCurrent;
                }
            }
        }
        else
        {
            for (int i = 0; i < Heroes02.Count; i++)
            {
                Heroes02[i].GetComponent<AttributesController>().SetLevel(MapInfoLoader.enemyHeroes[i].level);
                Heroes02[i].GetComponent<AttributesController>().skillPoints = Heroes02[i].GetComponent<AttributesController>().levelCurrent;
            }
        }

        //Configuração extra para o controle de 1 player
        Heroes01[0].GetComponent<AttributesController>().isPlayer = true;

        // Quick-match victory bonus is five times the average blue level, truncated: an average of
        // 8.5 gives 42.
        if (MapInfoLoader.isQuickMatch)
        {
            MapInfoLoader.victoryBonus = (int)(5f * totalHeroesLevel);
        }

        // Red minions use the enemy minion id and blue ones the player's, both loaded from
        // "Minions/".
        GameObject rMinion = (GameObject)Resources.Load("Minions/" + MapInfoLoader.enemyMinionMeleeId);
        GameObject bMinion = (GameObject)Resources.Load("Minions/" + MapInfoLoader.minionMeleeId);

        //Instancia todos os minions
        aiStats.redMinions = new AttributesController[TotalMinionsPerTeam];//Red minions with red texture
        aiStats.blueMinions = new AttributesController[TotalMinionsPerTeam];//Blue minions with blue texture

        // Each pass creates one red and one blue minion at a far-off holding point, scales them,
        // names them, sets their level and registers them at the same index in aiStats.
        for (int i = 0; i < TotalMinionsPerTeam; i++)
        {
            AttributesController atrController = ((GameObject)Instantiate(rMinion, new Vector3(10000f, -10000f, 10000f), Quaternion.identity)).GetComponent<AttributesController>();
            atrController.transform.Find("Graphics").localScale *= globalHeroesScale;
            allHeroesColliders.Add(atrController.GetComponent<Collider>());
            atrController.name = "MinionRed";
            if (MapInfoLoader.isQuickMatch)
            {
                atrController.SetLevel((int)totalHeroesLevel);
            }
            else if (MapInfoLoader.isArenaMatch)
            {
                atrController.SetLevel(minionsArenaLevel);
            }
            else
            {
                atrController.SetLevel(MapInfoLoader.enemyMinionLevel);
                // A negative enemy minion level also reduces red minion damage to 0.1.
                if (MapInfoLoader.enemyMinionLevel < 0)
                {
                    atrController.damage = 0.1f;
                    atrController.RefreshDamage();
                }
            }
            aiStats.redMinions[i] = atrController;

            buffApplier.ApplyEffectBuffAgent(atrController.gameObject, atrController.gameObject.layer);

            atrController = ((GameObject)Instantiate(bMinion, new Vector3(10000f, -10000f, 10000f), Quaternion.identity)).GetComponent<AttributesController>();
            atrController.transform.Find("Graphics").localScale *= globalHeroesScale;
            allHeroesColliders.Add(atrController.GetComponent<Collider>());
            atrController.name = "MinionBlue";
            if (MapInfoLoader.isQuickMatch)
            {
                atrController.SetLevel((int)totalHeroesLevel);
            }
            else if (MapInfoLoader.isArenaMatch)
            {
                atrController.SetLevel(minionsArenaLevel);
            }
            else
            {
                atrController.SetLevel(MapInfoLoader.minionLevel);
            }
            aiStats.blueMinions[i] = atrController;

            buffApplier.ApplyEffectBuffAgent(atrController.gameObject, atrController.gameObject.layer);
        }

        // Checks every pair once, but ignores collision only when the earlier collider belongs to
        // the player. Blue heroes are added before minions, so the player passes through the
        // minions and the heroes added after it, and all other pairs still collide.
        for (int i = 0, length = allHeroesColliders.Count; i < length; i++)
        {
            var i_collider = allHeroesColliders[i];

            for (int k = i + 1; k < length; k++)
            {
                var k_collider = allHeroesColliders[k];

                //Deixar dessa forma para ignorar colisões apenas entre player x minions
                if (!i_collider.GetComponent<AttributesController>().isPlayer) continue;

                if (DebugU.enabled)
                {
                    Debug.LogWarning("Ignored " + i_collider.name + " " + k_collider.name);
                }
                Physics.IgnoreCollision(i_collider, k_collider, true);
            }
        }

        // Reset Scene
        GameObject.Find("SnowInner").SetActive(MapInfoLoader.weather == MapInfoLoader.Weather.WINTER);
        // Input buttons and items are prepared now, while the map still loads; UpdateScene
        // finishes their setup.
        InputController.instance.AwakeButtons();
        ItemManager.instance.AwakeMe();

        // Start Match
        StartCoroutine(LoadingLevel());
    }

    /// <summary>
    /// Running out of time with no other result counts as a defeat.
    /// </summary>
    public void OnTimeOver()
    {
        OnMatchOver(false);
    }

    /// <summary>
    /// Compares trophy totals. A tie returns false and leaves the match running; otherwise the side
    /// with more trophies wins, e.g. blue 3 against red 2 is a victory.
    /// </summary>
    public bool OnSourceTimeOver()
    {
        if (DebugU.enabled)
        {
            Debug.Log("OnSourceTimeOver:" + "\n    towers: r" + aiStats.GetMatchDeadRedTower() + " | b" + aiStats.GetMatchDeadBlueTower() +
                "   heroes: r" + aiStats.GetMatchDeadRedHero() + " | b" + aiStats.GetMatchDeadBlueHero() +
                "   minions: r" + aiStats.GetMatchDeadRedMinion() + " | b" + aiStats.GetMatchDeadBlueMinion());
        }

        var blueIntegrity = aiStats.GetBlueTrophies();
        var redIntegrity = aiStats.GetRedTrophies();
        var winState = (redIntegrity != blueIntegrity);

        if (!winState)
            return false;

        OnMatchOver(blueIntegrity > redIntegrity, true);

        return winState;
    }

    /// <summary>
    /// Lasting until the end counts as a victory.
    /// </summary>
    public void OnSurvive()
    {
        OnMatchOver(true, false);
    }

    /// <summary>
    /// Decides the match when a nexus falls, by which side's structures were hit and the map's
    /// primary objective; combinations not listed below do nothing.
    /// </summary>
    public void OnDestroyNexus(int layer)
    {
        if (matchOver)
            return;

        if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL)
        {
            TutorialManager.instance.OnDestroyNexus();
            OnMatchOver(true, false);
        }
        else if (layer == LayerMask.NameToLayer("RedStructures"))
        {
            // In timed source matches the enemy nexus is flagged before the win is recorded.
            if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE)
            {
                aiStats.enemyNexusDestroyed = true;
            }

            if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.SOURCE || MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE)
            {
                OnMatchOver(true, false);
            }
            else if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIME_ATTACK && aiStats.matchTimer > 0)
            {
                // Time-attack wins count only while the timer is still above zero, and aiStats'
                // pending invokes are cancelled first.
                aiStats.CancelInvoke();
                OnMatchOver(true, false);
            }
        }
        else if (layer == LayerMask.NameToLayer("BlueStructures"))
        {
            // Losing the blue nexus is a defeat in source, timed source and time-attack matches,
            // and in survival while the timer is not negative.
            if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.SOURCE || MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE || MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIME_ATTACK)
            {
                OnMatchOver(false, false);
            }
            else if (aiStats.matchTimer >= 0 && MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.SURVIVAL)
            {
                OnMatchOver(false, false);
            }
        }
    }

    /// <summary>
    /// Sets matchOver first, so OnDestroyNexus ignores later nexus events. On victory the objective
    /// snapshot must be taken before the gold and secondary-objective steps, because they read it;
    /// the main objective flag is then saved for this map.
    /// </summary>
    public void OnMatchOver(bool victorious, bool byTrophies = false)
    {
        matchOver = true;

        if (victorious)
        {
            PopulateObjectives();
            SetGoldBonus();
            aiStats.SetMatchWin(blueSideLayer);//INFORMA QUem FOI O VENCEDOR
            SetSecundaryObjectivesBonus();
            postMatch.ShowPostMatch(Heroes01, victorious);

            Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_MAIN_OBJECTIVE, 1, true);
        }
        else
        {
            postMatch.ShowPostMatch(Heroes01, victorious);
        }

        //FOR GAMEFLOW COUNTER
        if (MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL)
        {
            // Outside the tutorial, the first-level flag is written only while it is still below
            // 1, and the player's XP level is saved for both outcomes.
            var checkFirstLvl = Profile.instance.RestoreInt(SaveKey.GAMEFLOW_FIRST_LEVEL_COMPLETED);
            if (checkFirstLvl < 1)
            {
                Profile.instance.Save(SaveKey.GAMEFLOW_FIRST_LEVEL_COMPLETED, 1, true);
            }
            Heroes01[0].GetComponent<AttributesController>().SaveXpLevel();
        }
    }

    #region COMPLETE GUIs
    /// <summary>
    /// Only the object that claimed the singleton clears it.
    /// </summary>
    void OnDestroy()
    {
        if (bInstance)
            SceneInitializer.instance = null;
    }

    // Update is called once per frame
    void Update()
    {
        // Message fade Out
        if (hideMessage)
        {
            // Each frame moves alpha a fraction 2 × smoothDeltaTime toward 0; at 60 fps that is
            // about 3% of the remaining alpha per frame.
            messageAlpha = Mathf.Lerp(messageAlpha, 0, 2f * Time.smoothDeltaTime);
            feedbackMessagesLabel.SetColor(
                new Color(messageColor.r, messageColor.g, messageColor.b, messageAlpha)
                );

            // The fade keeps running until alpha equals exactly 0.
            if (messageAlpha == 0)
            {
                hideMessage = false;
            }
        }
    }

    /// <summary>
    /// Assigned in InitializeScene before LoadingLevel starts polling it.
    /// </summary>
    AsyncOperation loadingOperation;
    /// <summary>
    /// Polls the additive load once per frame, waits for one more end of frame, then runs
    /// UpdateScene.
    /// </summary>
    private IEnumerator LoadingLevel()
    {
        while (!loadingOperation.isDone)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        UpdateScene();
    }

    // Populate Match and Secundary objectives
    void PopulateObjectives()
    {
        // Takes the counts and flags from aiStats at the moment the match is won.
        KillingSpree = aiStats.GetKillingSpreeBonus();
        deadRedMinions = aiStats.GetMatchDeadRedMinion();
        deadTowers = aiStats.GetMatchDeadRedTower();
        dominance = aiStats.GetDominance();
        specificHero = aiStats.GetSpecificHero();
        intactNexus = aiStats.GetIntactNexus();
        intactTower = aiStats.GetIntactTower();
        intactAllTowers = aiStats.GetAllTowersIntact();
    }

    //Set gold bonus based on Kills and or Destroyed Minions and Towers
    void SetGoldBonus()
    {
        // Adds goldPerMinion once per dead red minion and goldPerTower once per dead red tower: 12
        // minions at 5 gold give 60.
        float killMinionGold = 0;
        float destroyTowerGold = 0;

        for (int i = 0; i < deadRedMinions; i++)
        {
            killMinionGold += aiStats.goldPerMinion;
        }

        for (int i = 0; i < deadTowers; i++)
        {
            destroyTowerGold += aiStats.goldPerTower;
        }
    }

    //Set Secundary Objectives Bonus
    void SetSecundaryObjectivesBonus()
    {
        // Each objective type is checked against slot one and slot two separately, so one
        // condition can satisfy both slots. A met objective writes 1 under this map's key, and
        // nothing here ever clears a flag.
        if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.KILLING_SPREE)
        {
            if (KillingSpree >= MapInfoLoader.killsSpreeQuantityObjective)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
            }
        }
        if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.KILLING_SPREE)
        {
            if (KillingSpree >= MapInfoLoader.killsSpreeQuantityObjective)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
            }
        }

        if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.DOMINANCE)
        {
            if (dominance)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
            }
        }
        if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.DOMINANCE)
        {
            if (dominance)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
            }
        }

        if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.INVENCIBILITY)
        {
            // The invincibility objective counts as met when aiStats reports any bonus above zero.
            if (aiStats.GetBonusInvincibility() > 0f)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
            }
        }
        if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.INVENCIBILITY)
        {
            if (aiStats.GetBonusInvincibility() > 0f)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
            }
        }

        if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.KILL_HERO)
        {
            if (specificHero)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
            }
        }
        if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.KILL_HERO)
        {
            if (specificHero)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
            }
        }

        if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.KEEP_TOWERS)
        {
            // Keeping towers means no blue tower was destroyed during the match.
            if (aiStats.GetMatchDeadBlueTower() == 0)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
            }
        }
        if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.KEEP_TOWERS)
        {
            if (aiStats.GetMatchDeadBlueTower() == 0)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
            }
        }

        if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.SOURCE_NO_DAMAGE)
        {
            if (intactNexus)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
            }
        }
        if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.SOURCE_NO_DAMAGE)
        {
            if (intactNexus)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
            }
        }

        if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.ONE_TOWER_NO_DAMAGE)
        {
            if (intactTower)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
            }
        }
        if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.ONE_TOWER_NO_DAMAGE)
        {
            if (intactTower)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
            }
        }

        if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.ALL_TOWERS_NO_DAMAGE)
        {
            if (intactAllTowers)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
            }
        }
        if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.ALL_TOWERS_NO_DAMAGE)
        {
            if (intactAllTowers)
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
            }
        }
    }


    /// <summary>
    /// Runs once the map scene has loaded and the heroes have been activated, then hooks the map's
    /// spawn points, starts the managers and the match.
    /// </summary>
    void UpdateScene()
    {
        // Clears the HealthBar static flag before characters wake.
        HealthBar.deactiveBar = false;

        for (int i = 0; i < Heroes01.Count; i++)
        {
            GameObject hero = null;

            if (Heroes01[i] != null)
            {
                hero = Heroes01[i];
                hero.SetActive(true);

                // Set spawn point position to heroes points
                PlayMakerFSM[] fsms = hero.GetComponentsInChildren<PlayMakerFSM>();
                for (int j = 0, l = fsms.Length; j < l; j++)
                {
                    // Spawn objects are looked up by side and 1-based slot: blue index 0 uses
                    // "BlueSpawn1" and red index 1 uses "RedSpawn2".
                    fsms[j].Fsm.GetFsmGameObject("SpawnPoint").Value = GameObject.Find("BlueSpawn" + (i + 1));
                }

                hero.GetComponent<AttributesController>().AwakeCharacter();
            }
        }

        for (int i = 0; i < Heroes02.Count; i++)
        {
            GameObject hero = null;

            if (Heroes02[i] != null)
            {
                hero = Heroes02[i];
                hero.SetActive(true);

                // Set spawn point position to heroes points
                PlayMakerFSM[] fsms = hero.GetComponentsInChildren<PlayMakerFSM>();
                for (int j = 0, l = fsms.Length; j < l; j++)
                {
                    fsms[j].Fsm.GetFsmGameObject("SpawnPoint").Value = GameObject.Find("RedSpawn" + (i + 1));
                }

                hero.GetComponent<AttributesController>().AwakeCharacter();
            }
        }

        // Reset Scene
        SpawnMinion spawnController = GameObject.Find("SpawnController").GetComponent<SpawnMinion>();

        // Uses the same per-team minion count that sized the minion arrays.
        spawnController.maxMinions = TotalMinionsPerTeam;
        // Covers every active character, including the heroes just activated, which therefore
        // receive AwakeCharacter both directly above and through this broadcast.
        AttributesController[] atrControllers = (AttributesController[])FindObjectsOfType(typeof(AttributesController));

        for (int i = 0, length = atrControllers.Length; i < length; i++)
        {
            atrControllers[i].BroadcastMessage("FindPathManager", SendMessageOptions.DontRequireReceiver);
            atrControllers[i].BroadcastMessage("AwakeCharacter", SendMessageOptions.DontRequireReceiver);
        }

        ItemManager.instance.Initialize();

        // Input becomes available only now, after the map and characters are ready.
        InputController.instance.EnableInputs = true;

        if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL)
        {
            ItemManager.instance.SetTutorial(true);
            if (GameObject.Find("WaitingPopUp") != null)
            {
                var popUp = GameObject.Find("WaitingPopUp").GetComponent<PopUpFrame>();
                popUp.anchor = PopUpFrame.PopUpAnchor.UPPER_CENTER;
                popUp.useBlackScreen = false;
            }
            TutorialManager.instance.AwakeTutorial();
            DestroyPosTutorial();
        }
        else
        {
            // Arena id -2 and campaign ids 1 and 2 keep the post-tutorial hints and hook the
            // player hero's level-up and damage events to them; all other non-tutorial matches
            // remove them.
            if (MapInfoLoader.isArenaMatch? MapInfoLoader.id == -2 : (MapInfoLoader.id >= 1 && MapInfoLoader.id <= 2))
            {
                if (GameObject.Find("WaitingPopUp") != null)
                {
                    var popUp = GameObject.Find("WaitingPopUp").GetComponent<PopUpFrame>();
                    popUp.anchor = PopUpFrame.PopUpAnchor.UPPER_CENTER;
                    popUp.useBlackScreen = false;
                }

                if (Singleton<PosTutorialManager>.hasInstance)
                {
                    InputController.instance.myHeroes[0].onLevelUp += Singleton<PosTutorialManager>.instance.OnLevelUp;
                    InputController.instance.myHeroes[0].onReceiveDamage += Singleton<PosTutorialManager>.instance.OnReceiveDamage;
                }
            }
            else
            {
                DestroyPosTutorial();
            }

            // Outside the tutorial the tutorial manager is removed, items start and towers are
            // trimmed for this match type.
            Destroy(TutorialManager.instance.gameObject);
            ItemManager.instance.StartMe();
            ConfigureTowers();
        }


        // Log match event for analytics 
        var gameMode = (MapInfoLoader.isQuickMatch ? "quick" : MapInfoLoader.isArenaMatch ? "arena" : "camp" );
        // Arena map 5 gives "arena05" and campaign map 3 gives "camp03".
        var matchReferenceID = gameMode + MapInfoLoader.id.ToString("D2");

        // Restart match
        aiStats.OnStartMatch();
        // The call is invoked by name, so renaming DismissLoading breaks it.
        Invoke("DismissLoading", 0.42f);
    }

    void DismissLoading()
    {
        // Closes the loading screen and restarts the music.
        LoadingManager.instance.DismissOnClick();
        AudioManager.instance.StopMusic();
        AudioManager.instance.PlayMusic(true);
    }

    /// <summary>
    /// Start calls this before filling the lists, so picks from an earlier match do not carry over.
    /// </summary>
    public void ClearSelections()
    {
        Heroes01.Clear();
        Heroes02.Clear();
    }

    /// <summary>
    /// Destroying this object also clears instance through OnDestroy.
    /// </summary>
    public void CleanScene()
    {
        //Objects persistents only in this scene and not actives in the main menu.
        Destroy(InputController.instance.gameObject);
        Destroy(hudCamera);
        Destroy(gameObject);
    }

    /// <summary>
    /// When the rewarded-video check returns true, QuitMatchLogic is not run here and is left to
    /// the callback passed in; otherwise it runs at once.
    /// </summary>
    public void QuitMatch()
    {
        if (!postMatch.CheckRewardedVideoCard(QuitMatchLogic))
            QuitMatchLogic();
    }

    void QuitMatchLogic()
    {
        //Pegar a melhor vitória (Ouro/Prata/Bronze)
        lastTimeSaved = Profile.instance.RestoreFloat(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_BEST_TIME);

        // A stored best time of 0 or less is always replaced. Otherwise only a faster match
        // replaces it: stored 300 and played 250 saves 250.
        if (aiStats.GetMatchWin())
        {
            Profile.instance.Save(SaveKey.WINS, 1, false);
            if (lastTimeSaved <= 0f || (lastTimeSaved > aiStats.GetMatchTime()))
            {
                Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_BEST_TIME, aiStats.GetMatchTime(), true);
            }
        }
        else
        {
            Profile.instance.Save(SaveKey.DEFEATS, 1, false);
        }

        Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_MATCHS_PLAYED, 1, false);

        // The string is saved under this map's game-mode key; quick and arena matches override the
        // campaign default.
        string analytics_gametype = "campaign";
        if (MapInfoLoader.isQuickMatch)
        {
            analytics_gametype = "quickmatch";
        }
        else if (MapInfoLoader.isArenaMatch)
        {
            analytics_gametype = "arenamtach";
        }
        Profile.instance.Save(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_GAMEMODE, analytics_gametype, true);

        //Global Save
        Profile.instance.Save(SaveKey.TOTAL_DESTROYED_HEROES, aiStats.GetMatchDeadRedHero(), false);
        Profile.instance.Save(SaveKey.TOTAL_DESTROYED_MINIONS, aiStats.GetGlobalDeadRedMinion(), false);
        Profile.instance.Save(SaveKey.TOTAL_DESTROYED_TOWERS, aiStats.GetMatchDeadRedTower(), false);

        // Only non-tutorial matches record their game-flow source and send leaderboards; the
        // tutorial sets its own flag instead.
        if (MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL)
        {
            if (MapInfoLoader.isQuickMatch)
            {
                Profile.instance.Save(SaveKey.GAMEFLOW_FROM_QUICKMATCH, 1, true);
            }
            else if (MapInfoLoader.isArenaMatch)
            {
                Profile.instance.Save(SaveKey.GAMEFLOW_FROM_ARENAMATCH, 1, true);
            }
            else
            {
                Profile.instance.Save(SaveKey.GAMEFLOW_FROM_CAMPAIGN, 1, true);
            }

            postMatch.SendLeaderboards();
        }
        else
        {
            Profile.instance.Save(SaveKey.GAMEFLOW_FROM_TUTORIAL, 1, true);
        }

        AudioManager.instance.StopMusic();
        // Audio is silenced before the main menu scene starts loading.
        AudioListener.volume = 0f;
        LoadingManager.instance.SetLoadingLevel("MainMenu_03", false, true, true, false);
    }


    #region UI Feedback functions
    // Shows a message in the middle of the screen
    public void ShowMessage(string Message)
    {
        // White text with the default 3-second display and unscaled size.
        ShowMessage(Message, Color.white);
    }

    /// <summary>
    /// Captured on the first call so that each scale factor applies to the original size: scale 2
    /// followed by scale 1 returns the label to its first size.
    /// </summary>
    private Vector3? originalMessageScale = null;

    // Shows a message in the middle of screen defining the message color 
    public void ShowMessage(string Message, Color MessageColor, float time = 3.0f, float scale = 1f)
    {
        // Cancels any fade in progress and shows the message at full alpha in upper case, then
        // starts the fade after the given number of seconds.
        if (!originalMessageScale.HasValue) originalMessageScale = feedbackMessagesLabel.transform.localScale;

        hideMessage = false;
        messageColor = MessageColor;
        feedbackMessagesLabel.SetColor(messageColor);
        feedbackMessagesLabel.transform.localScale = originalMessageScale.Value * scale;
        messageAlpha = 1f;
        feedbackMessagesLabel.Text = Message.ToUpper();

        // Invoked by name; Update performs the actual fade once HideMessage sets the flag.
        Invoke("HideMessage", time);
    }

    // Hide current message shown on the screen
    public void HideMessage()
    {
        // Starts the gradual fade in Update.
        hideMessage = true;
    }

    // Hide message with option whether it should be immediately
    public void HideMessage(bool HideImmediatly)
    {
        // Immediate hiding also sets alpha to 0 and clears the text; Update then ends the fade on
        // its next frame.
        if (!HideImmediatly)
        {
            hideMessage = true;
        }
        else
        {
            hideMessage = true;
            messageAlpha = 0f;
            feedbackMessagesLabel.Text = string.Empty;
        }
    }
    #endregion
    #endregion

    // The post-tutorial hints are the scene's in every match; only the ones hooked above keep them.
    void DestroyPosTutorial()
    {
        // Does nothing when no PosTutorialManager exists.
        if (Singleton<PosTutorialManager>.hasInstance)
            Destroy(Singleton<PosTutorialManager>.instance.gameObject);
    }

    /// <summary>
    /// Removes towers by exact object name among objects tagged "Tower".
    /// </summary>
    void ConfigureTowers()
    {
        // Arena matches drop the "2" towers for INNER and the "1" towers for OUTER, and keep all
        // towers for any other setting.
        if (MapInfoLoader.isArenaMatch)
        {
            var towers = GameObject.FindGameObjectsWithTag("Tower");
            for (int iTower = 0, cTowers = towers.Length; iTower < cTowers; iTower++)
            {
                var tower = towers[iTower];
                switch (MapInfoLoader.towerAmount)
                {
                    case MapInfoLoader.TowersAmount.INNER:
                        if (tower.name.Equals("BlueTower2") || tower.name.Equals("RedTower2"))
                        {
                            Destroy(tower);
                        }
                        break;
                    case MapInfoLoader.TowersAmount.OUTER:
                        if (tower.name.Equals("BlueTower1") || tower.name.Equals("RedTower1"))
                        {
                            Destroy(tower);
                        }
                        break;
                }
            }
        }
        else if (!MapInfoLoader.isQuickMatch)
        {
            // Campaign maps with id above 4 keep every tower; lower ids remove both "1" towers.
            // Quick matches keep every tower.
            if (MapInfoLoader.id > 4)
                return;

            var towers = GameObject.FindGameObjectsWithTag("Tower");
            for (int iTower = 0, cTowers = towers.Length; iTower < cTowers; iTower++)
            {
                var tower = towers[iTower];
                if (tower.name.Equals("BlueTower1") || tower.name.Equals("RedTower1"))
                {
                    Destroy(tower);
                }
            }
        }
    }

    /// <summary>
    /// Fills Heroes02 from the map's enemy list in order. In single-hero mode it also appends one
    /// random ally per enemy after the first to HeroSlot, so both teams end up the same size.
    /// </summary>
    void CheckAiHeroes()
    {
        var cMapEnemyHeroes = MapInfoLoader.enemyHeroes.Count;
        var selectedAiHeroes = new string[cMapEnemyHeroes];
        for (int iHero = 0; iHero < cMapEnemyHeroes; iHero++)
        {
            var hid = MapInfoLoader.enemyHeroes[iHero].id;
            // Named enemies load directly. Their name is recorded so that later random picks avoid
            // it, but they are not checked against each other.
            if (!hid.Equals("random") && !hid.Equals("randomboss"))
            {
                var hGo = (GameObject)Resources.Load("Heroes/" + MapInfoLoader.enemyHeroes[iHero].id);
                selectedAiHeroes[iHero] = hGo.GetComponent<AttributesController>().sName;
                Heroes02.Add(hGo);
            }
            else
            {
                // Draws from the boss or hero list until the drawn hero's name differs from every
                // enemy chosen so far. A map needs fewer random entries than names in that list,
                // or the draw never ends.
                bool allowed;
                do
                {
                    allowed = true;
                    var rId = GameRandom.Range(0, hid.Equals("randomboss") ? bossNames.Length : heroNames.Length);
                    var hGo = (GameObject)Resources.Load("Heroes/" + (hid.Equals("randomboss") ? bossNames[rId] : heroNames[rId]));
                    var attrController = hGo.GetComponent<AttributesController>();
                    for (int lim = 0; lim < selectedAiHeroes.Length; lim++)
                    {
                        if (selectedAiHeroes[lim] == attrController.sName)
                        {
                            allowed = false;
                            break;
                        }
                    }
                    if (allowed)
                    {
                        selectedAiHeroes[iHero] = attrController.sName;
                        Heroes02.Add(hGo);
                    }
                }
                while (allowed == false);
            }

            // Runs once per enemy after the first, in single-hero mode only.
            if (!Constants.USE_MULTI_HEROES && iHero > 0)
            {
                var notAllowed = false;

                // Draws random heroes until one's AutoID is not yet in HeroSlot, then appends it.
                // The loop variable is true when the pick is accepted, and heroNames must hold
                // more heroes than HeroSlot entries or the draw never ends.
                do
                {
                    notAllowed = true;
                    var rId = GameRandom.Range(0, heroNames.Length);
                    var hGo = ((GameObject)Resources.Load("Heroes/" + heroNames[rId])).GetComponent<AttributesController>();

                    for (int iver = 0; iver < HeroSlot.Count; iver++)
                    {
                        if (HeroSlot[iver] == hGo.heroStats.AutoID)
                        {
                            notAllowed = false;
                            break;
                        }
                    }
                    if (notAllowed)
                    {
                        HeroSlot.Add((byte)hGo.heroStats.AutoID);
                    }
                }
                while (notAllowed == false);
            }
        }
    }
}
