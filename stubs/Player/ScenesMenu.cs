// The main menu's scenes: MainMenu_03 (EZGUI side: the objects found by name, PopUpManager and its
// frames, Analytics) and MainMenu_03ngui (SetUpMatchManager, the legacy "Menu" panel manager with
// the hero list, and the NGUI set-up wizard under NGSetupMatch), with the prefabs the menu loads or
// holds: hero, arena and item cards, the hero altar models (blank placeholders) and the ItemsV2
// items. SetUpMatch sits in the NGUI scene because its Start needs NGSetupMatch, which LoadingManager
// loads one frame after MainMenu_03; it finds OptionsAnchor, PopUpManager and Analytics by name.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    /// <summary>
    /// Registers builders for the two menu scenes and for thirteen ItemsV2 item prefabs, then
    /// builds each scene in code as named GameObjects whose components are linked mostly by
    /// SetField on field names. The NGUI scene builds SetUpMatch first, then the panels under
    /// NGSetupMatch, then NGSetupMatch itself, and links the options anchor and IAP references only
    /// after BuildMenuExtras has run. Prefabs come from builder methods handed to
    /// EngineHost.BuildPrefab, and MenuModels caches its array so all altars share one set of
    /// models. MnFill puts blank objects into serialized reference fields that are still unset.
    /// </summary>
    const int MenuSkins = 3;

    static GameObject[] menuModels;

    static partial void RegisterMenu()
    {
        SceneManager.RegisterScene("MainMenu_03", BuildMainMenu);
        SceneManager.RegisterScene("MainMenu_03ngui", BuildMainMenuNgui);
        RegisterItems();
    }

    // ---- MainMenu_03 (EZGUI) ----

    static void BuildMainMenu()
    {
        GameObject menuRoot = Go("MenuEZGUI");
        var camera = Add<Camera>("EZGUICamera", menuRoot);
        Add<Analytics>("Analytics", menuRoot);
        BuildPopUpManager(menuRoot, camera);
        BuildMenuExtras(menuRoot, null);
    }

    /// <summary>The EZGUI popups PopUpManager finds by name (waiting, confirmation, message, not enough cash), drawn by the menu's EZGUI camera.</summary>
    public static PopUpManager BuildPopUpManager(GameObject parent, Camera camera)
    {
        GameObject go = Go("PopUpManager", parent);
        var panels = go.AddComponent<EZGUIPanelManager>();
        var manager = go.AddComponent<PopUpManager>();
        manager.GUICamera = camera;
        foreach (string name in new[] { "WaitingPopUp", "ConfirmationPopUp", "MessagePopUp", "NotEnoughCash" })
        {
            var frame = Add<PopUpFrame>(name, go);
            frame.PanelManager = panels;
            frame.PopUpPanel = frame.gameObject.AddComponent<EZGUIPanel>();
            frame.notInPremium = new GameObject[0];
            frame.notInChina = new GameObject[0];
            frame.notInSamsung = new GameObject[0];
            // Only the texts and the close button count as shown; the frame art (Card) and the
            // button row stay hidden, nothing is drawn.
            GameObject f = frame.gameObject;
            Add<EZGUIButton>(name + "Ok", Go("Buttons", f)).transform.parent.gameObject.SetActive(false);
            Add<SpriteText>("Name", f);
            Add<SpriteText>("Text", f);
            Add<EZGUIButton>("SelectButton", f).height = 60f;
            if (name == "ConfirmationPopUp")
                EZButton<EZGUIButton>("ConfirmationYes", f, frame, "Confirm");
            GameObject card = Go("Card", f);
            card.SetActive(false);
            var background = Add<SimpleSprite>("Background", card);
            background.renderCamera = manager.GUICamera;
            var black = Add<EZGUIButton>("BlackScreen", background.gameObject);
            black.gameObject.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(256, 256);
            foreach (string corner in new[] { "UpperLeft", "UpperRight", "BottomLeft", "BottomRight" })
                Add<EZGUIButton>(corner, card);
            foreach (string edge in new[] { "Upper", "Bottom", "Left", "Right" })
                Add<SimpleSprite>(edge, card);
        }
        return manager;
    }

    // ---- MainMenu_03ngui ----

    static void BuildMainMenuNgui()
    {
        // SetUpMatch first: the panels' OnEnable (at load) already call into it.
        var setUp = BuildSetUpMatch();

        var uiRoot = Add<UIRoot>("UI Root");
        GameObject root = uiRoot.gameObject;
        GameObject setupGo = Go("NGSetupMatch", root);
        setupGo.AddComponent<UIPanel>();

        var mainMenu = BuildNGMainMenu(setupGo);
        var chars = BuildCharacterSelection(setupGo);
        var items = BuildItemSelection(setupGo);
        var arenas = BuildArenaSelection(setupGo);

        // Added after the panels so their Start runs before NGSetupMatch.Start hides them.
        var setup = setupGo.AddComponent<NGSetupMatch>();
        setup.mainMenu = mainMenu;
        setup.charSelectionUI = chars;
        setup.itemSelectionUI = items;
        setup.arenaSelectionUI = arenas;
        setup.normalUI = Go("NormalUI", setupGo);
        BuildSetupBar(setup, uiRoot);

        BuildMenuExtras(null, root);

        // The wizard's links to the other screens, found once they exist.
        SetField(arenas, "m_chestUI", setup.chestUI);
        if (setUp.options == null && GameObject.Find("OptionsAnchor") != null)
            setUp.options = GameObject.Find("OptionsAnchor").GetComponent<Options>();
        IAPReferences refs = UnityEngine.Object.FindObjectOfType<IAPReferences>();
        if (GameObject.Find("OptionsAnchor") != null)
            refs.optionsAnchor = GameObject.Find("OptionsAnchor");
    }

    static SetUpMatch BuildSetUpMatch()
    {
        GameObject go = Go("SetUpMatchManager");
        go.AddComponent<Analytics>();
        var setUp = go.AddComponent<SetUpMatch>();
        setUp.audioClick = new AudioClip();
        setUp.audioBack = new AudioClip();
        // No map yet (the hero panel's OnEnable at load reads its enemy count); Start sets the same.
        setUp.selectedMap = new MapsAttributesController();
        setUp.selectedMap.stageName = "empty";

        var empty = Add<HeroStats>("EmptyPlayer", go);
        empty.sName = "empty";
        empty.AutoID = -1;
        setUp.emptyPlayer = empty;
        setUp.defaultSelectedHeroesFixed = new HeroStats[0];
        // The empty item is data only (as a prefab would be): it never runs as a skill.
        var emptyItem = Add<Skill>("EmptyItem", go);
        emptyItem.gameObject.SetActive(false);
        emptyItem.sName = "empty";
        emptyItem.ItemAutoID = 255;
        setUp.emptyItem = emptyItem;

        setUp.notInPremium = new GameObject[0];
        setUp.notInChina = new GameObject[0];
        setUp.notInMultiplayer = new GameObject[0];
        setUp.notInPixtel = new GameObject[0];
        setUp.onlyInPlayServices = new GameObject[0];
        setUp.noAds = new GameObject[0];
        setUp.smsButton = Go("SMSButton", go);
        setUp.restorePurchases = Go("RestorePurchases", go);
        setUp.scrollLeftArrow = Go("ScrollLeftArrow", go);
        setUp.scrollRightArrow = Go("ScrollRightArrow", go);

        // The legacy EZGUI menu: its panel manager, the hero list (HeroInformation fills
        // HeroSelectionTemplate.allHeroes) and the item list IAPReferences sends purchases to.
        GameObject menu = Go("Menu");
        var panels = menu.AddComponent<EZGUIPanelManager>();
        var refs = menu.AddComponent<IAPReferences>();
        foreach (string panel in new[] { "MapsPanel", "HeroesPanel", "ItemsPanel" })
            Add<EZGUIPanel>(panel, menu).gameObject.SetActive(false);
        setUp.panelManager = panels;
        setUp.mainMenuPanelManager = panels;
        setUp.storePanelManager = panels;
        refs.heroScrollList = BuildHeroList(menu);
        refs.itemScrollList = Add<ItemInformation>("ItemScrollList", menu).gameObject;
        refs.mapScrollList = Go("MapScrollList", menu);
        return setUp;
    }

    // ---- heroes: data, list cards, altar models ----

    static GameObject BuildHeroList(GameObject parent)
    {
        GameObject go = Go("HeroScrollList", parent);
        go.AddComponent<UIScrollList>();
        GameObject data = Go("Heroes", go);
        data.SetActive(false);
        var heroes = new HeroStats[HeroTable.heroes.Length];
        for (int id = 0; id < heroes.Length; id++)
        {
            HeroStats hs = HeroTable.Fill(Add<HeroStats>(HeroTable.heroes[id].prefab, data), id);
            hs.unlockedAtLevel = -1;
            hs.heroIconsMaterial = new Material(Shader.Find("Unlit/Transparent"));
            hs.heroSkinsMaterial = new Material(Shader.Find("Unlit/Transparent"));
            hs.numberOfSkins = MenuSkins;
            hs.skinList = Go("Skins", hs.gameObject);
            for (int i = 0; i < MenuSkins; i++)
            {
                var skin = Add<SkinTemplate>("Skin" + i, hs.skinList);
                skin.intIndex = i;
                skin.intPosition = i;
                skin.skinID = hs.sName.Replace(" ", string.Empty) + "Skin" + i;
                skin.cardID = id * MenuSkins + i;
                skin.isFree = i == 0;
                skin.price = 150 * i;
                skin.backgroundColor = (SkinTemplate.BACKGROUND_COLOR)i;
            }
            heroes[id] = hs;
        }
        var info = go.AddComponent<HeroInformation>();
        info.heroes = heroes;
        info.template = EngineHost.BuildPrefab(HeroCardPrefab);
        return go;
    }

    /// <summary>The legacy EZGUI hero card; its graphics stay hidden, the NGUI hero list is what the menu shows.</summary>
    static GameObject HeroCardPrefab()
    {
        GameObject go = new GameObject("HeroCard");
        var card = go.AddComponent<HeroCard>();
        GameObject g = Go("Graphics", go);
        g.SetActive(false);
        foreach (string bar in new[] { "movementBar", "armorBar", "hpBar", "damageBar", "rangeBar" })
            SetField(card, bar, Add<EZGUIProgressBar>(bar, g));
        foreach (string text in new[] { "heroName", "heroLevel", "heroHP", "heroMovement", "heroDamage", "heroArmor", "heroRange", "price", "levelUpPrice", "levelUpText", "trialDescription", "videoText", "featuredText" })
            SetField(card, text, Add<SpriteText>(text, g));
        card.heroIcon = Add<SimpleSprite>("heroIcon", g);
        card.buttonState = Add<GUIButtonState>("buttonState", g);
        card.locked = Add<EZGUIButton>("locked", g);
        card.levelUpHeroButton = Add<EZGUIButton>("levelUpHeroButton", g).transform;
        card.videoButton = Add<EZGUIButton>("videoButton", g).transform;
        MnFill(card, g);
        return go;
    }

    /// <summary>One blank model per hero id with its skin renderers, as HeroModelAltar.m_prefabs holds them.</summary>
    static GameObject[] MenuModels()
    {
        if (menuModels != null && menuModels[0] != null)
            return menuModels;
        menuModels = new GameObject[HeroTable.heroes.Length];
        Type skinType = typeof(HeroModelSkin).GetNestedType("ModelSkin", BindingFlags.NonPublic);
        for (int id = 0; id < menuModels.Length; id++)
        {
            int hero = id;
            menuModels[id] = EngineHost.BuildPrefab(delegate
            {
                GameObject go = new GameObject("Model" + HeroTable.heroes[hero].prefab);
                var model = go.AddComponent<HeroModelSkin>();
                Array skins = Array.CreateInstance(skinType, MenuSkins);
                for (int i = 0; i < MenuSkins; i++)
                {
                    object s = Activator.CreateInstance(skinType);
                    SetField(s, "texture", new Texture2D(256, 256));
                    SetField(s, "renderers", new Renderer[] { Go("Skin" + i, go).AddComponent<SkinnedMeshRenderer>() });
                    skins.SetValue(s, i);
                }
                SetField(model, "m_skins", skins);
                return go;
            });
        }
        return menuModels;
    }

    static HeroModelAltar MenuAltar(string name, GameObject parent)
    {
        var altar = Add<HeroModelAltar>(name, parent);
        SetField(altar, "m_prefabs", MenuModels());
        SetField(altar, "m_heroesContainer", Go(name + "Models", altar.gameObject).transform);
        return altar;
    }

    // ---- NGUI: main menu ----

    static NGMainMenu BuildNGMainMenu(GameObject parent)
    {
        var menu = Add<NGMainMenu>("NGMainMenu", parent);
        GameObject go = menu.gameObject;
        var grid = Add<UIGrid>("MainMenuGrid", go);
        string[] names = { "CampaignButton", "ArenaButton", "MultiplayerModeButton", "MoreGamesButton", "TutorialButton", "OptionsButton", "QuitButton" };
        var buttons = new UIButton[names.Length];
        var labels = new UILabel[(int)UIMainMenuOptions.MORE_GAMES_LABEL + 1];
        for (int i = 0; i < names.Length; i++)
        {
            // Each mode button sits in its own slot of the grid: Start hides the slot, not the button.
            buttons[i] = Add<UIButton>(names[i], Go(names[i] + "Slot", grid.gameObject));
            labels[i] = Add<UILabel>(names[i] + "Label", buttons[i].gameObject);
        }
        GameObject arenaLock = Go("ArenaLock", buttons[(int)UIMainMenuOptions.ARENA].gameObject);
        labels[(int)UIMainMenuOptions.ARENA_LOCK_LABEL] = Add<UILabel>("ArenaLockLabel", arenaLock);
        labels[(int)UIMainMenuOptions.MORE_GAMES_LABEL] = Add<UILabel>("MoreGamesLabel", buttons[(int)UIMainMenuOptions.MORE_GAMES].gameObject);
        string[] social = { "SignInButton", "SignOutButton", "AchievementsButton", "LeaderboardsButton", "TwitterButton", "FacebookButton" };
        var socialButtons = new UIButton[social.Length];
        GameObject socialGo = Go("Social", go);
        for (int i = 0; i < social.Length; i++)
            socialButtons[i] = Add<UIButton>(social[i], socialGo);
        SetField(menu, "m_buttons", buttons);
        SetField(menu, "m_labels", labels);
        SetField(menu, "m_grid", grid);
        SetField(menu, "m_gameSocialButtons", socialButtons);
        SetField(menu, "m_arenaLock", arenaLock);
        SetField(menu, "m_demonsCrossPromotion", Go("DemonsCrossPromotion", go));
        return menu;
    }

    // ---- NGUI: the set-up bar (Next/Back, currencies, badge chest) ----

    static void BuildSetupBar(NGSetupMatch setup, UIRoot uiRoot)
    {
        GameObject go = setup.gameObject;
        GameObject buttons = Go("ButtonsArea", go);
        var next = Add<UIButton>("NextButton", buttons);
        SetField(setup, "m_nextBtn", next);
        SetField(setup, "m_nextBtnLabel", Add<UILabel>("NextLabel", next.gameObject));
        SetField(setup, "m_backBtn", Add<UIButton>("BackButton", buttons));
        SetField(setup, "m_buttonsArea", buttons);

        GameObject currency = Go("CurrencyArea", go);
        SetField(setup, "m_currencyArea", currency);
        SetField(setup, "m_currencyLabels", new UILabel[] { Add<UILabel>("Gold", currency), Add<UILabel>("Crystals", currency), Add<UILabel>("Trophies", currency) });
        SetField(setup, "m_shopButtons", new UIButton[] { Add<UIButton>("GoldPlus", currency), Add<UIButton>("CrystalPlus", currency) });
        SetField(setup, "m_currencyIcon", Add<UISprite>("CurrencyIcon", currency));

        // Labels 3, 4 and 7 belong to the badge chest (4 inside its progress group), 10 to the daily rewards.
        var labels = new UILabel[11];
        var badge = Add<UIButton>("BadgeChestButton", go);
        badge.onClick.Add(new EventDelegate(setup, "BadgeChest"));
        SetField(setup, "m_badgeChest", badge);
        GameObject progress = Go("BadgeProgressGroup", badge.gameObject);
        SetField(setup, "m_badgeProgress", Add<UIProgressBar>("BadgeProgress", progress));
        SetField(setup, "m_badgeFill", Add<UISprite>("BadgeFill", progress));
        labels[3] = Add<UILabel>("BadgeChestTitle", badge.gameObject);
        labels[4] = Add<UILabel>("BadgeCount", progress);
        labels[7] = Add<UILabel>("BadgeTime", badge.gameObject);
        var chest = Add<NGChest>("BadgeChest", badge.gameObject);
        SetField(chest, "m_tweens", new UITweener[] { MnTween<TweenScale>("BadgeChestLid", chest.gameObject) });
        SetField(setup, "m_chests", new NGChest[] { MnFill(chest, null) });

        GameObject daily = Go("DailyRewards", go);
        var dailyButton = Add<UIButton>("DailyRewardsButton", daily);
        dailyButton.onClick.Add(new EventDelegate(setup, "DailyRewards"));
        SetField(setup, "m_dailyRewardsButton", dailyButton.gameObject);
        labels[10] = Add<UILabel>("DailyRewardsTime", daily);
        var dailyTween = Add<TweenScale>("DailyRewardsPulse", daily);
        dailyTween.enabled = false;
        SetField(setup, "m_dailyLabelTween", dailyTween);
        for (int i = 0; i < labels.Length; i++)
            if (labels[i] == null)
                labels[i] = Add<UILabel>("SetupLabel" + i, go);
        SetField(setup, "m_labels", labels);

        SetField(setup, "m_freeCrystalsContainer", Add<UIGrid>("FreeCrystals", go));
        SetField(setup, "m_menuSplash", Add<UIWidget>("MenuSplash", go));
        SetField(setup, "m_root", uiRoot);
    }

    // ---- NGUI: arena / campaign stage selection ----

    static NGArenaSelectionUI BuildArenaSelection(GameObject parent)
    {
        var ui = Add<NGArenaSelectionUI>("NGArenaSelectionUI", parent);
        GameObject go = ui.gameObject;

        GameObject arenas = Go("Arenas", go);
        SetField(ui, "m_arenasContainer", arenas);
        GameObject title = Go("ArenaTitle", arenas);
        GameObject prematch = Go("Prematch", arenas);
        SetField(ui, "m_labels", new UILabel[] { Add<UILabel>("ArenaTitleLabel", title), Add<UILabel>("PrematchLeft", prematch), Add<UILabel>("PrematchCount", prematch) });
        SetField(ui, "m_prematch", prematch);
        SetField(ui, "m_prematchBar", Add<UIProgressBar>("PrematchBar", prematch));
        var scroll = Add<UIScrollView>("ArenaScroll", arenas);
        var grid = Add<UIGrid>("ArenaGrid", scroll.gameObject);
        grid.cellWidth = 480f;
        SetField(ui, "m_scroll", scroll);
        SetField(ui, "m_grid", grid);

        GameObject stage = Go("Stage", go);
        SetField(ui, "m_levelBasedContainer", stage);
        SetField(ui, "m_splashImage", Add<UISprite>("StageSplash", stage));
        SetField(ui, "m_levelBasedLabels", new UILabel[] { Add<UILabel>("StageEnemiesTitle", stage), Add<UILabel>("StageInfo", stage), Add<UILabel>("StageName", stage) });
        Type iconType = typeof(NGArenaSelectionUI).GetNestedType("EnemyIcon", BindingFlags.NonPublic);
        Array icons = Array.CreateInstance(iconType, 3);
        for (int i = 0; i < 3; i++)
        {
            object icon = Activator.CreateInstance(iconType);
            GameObject container = Go("Enemy" + (i + 1), stage);
            SetField(icon, "container", container);
            SetField(icon, "icon", MenuAltar("Enemy" + (i + 1) + "Model", container));
            SetField(icon, "label", Add<UILabel>("Enemy" + (i + 1) + "Level", container));
            SetField(icon, "random", Go("Enemy" + (i + 1) + "Random", container));
            icons.SetValue(icon, i);
        }
        SetField(ui, "m_icons", icons);
        SetField(ui, "m_tweens", new UITweener[] { MnTween<TweenScale>("StageNewTween", stage) });
        SetField(ui, "m_arrowButtons", new UIButton[] { Add<UIButton>("StageLeft", stage), Add<UIButton>("StageRight", stage) });
        SetField(ui, "m_clip", new AudioClip());
        SetField(ui, "m_arenaCardPrefab", EngineHost.BuildPrefab(ArenaCardPrefab));
        MnFill(ui, stage);
        Go("StageFx", stage);
        return ui;
    }

    static GameObject ArenaCardPrefab()
    {
        GameObject go = new GameObject("ArenaCard");
        var card = go.AddComponent<NGArenaCard>();
        SetField(card, "m_splash", Add<UISprite>("ArenaSplash", go));
        var select = Add<UIButton>("SelectArena", go);
        var info = Add<UIButton>("ArenaInfo", go);
        info.onClick.Add(new EventDelegate(card, "ShowInfo"));
        GameObject selected = Go("ArenaSelected", go);
        SetField(card, "m_labels", new UILabel[]
        {
            Add<UILabel>("ArenaName", go), Add<UILabel>("ArenaTrophies", go), Add<UILabel>("ArenaInfoLabel", info.gameObject),
            Add<UILabel>("ArenaDesc", go), Add<UILabel>("ArenaSelectLabel", select.gameObject), Add<UILabel>("ArenaSelectedLabel", selected)
        });
        SetField(card, "m_selectButton", select);
        SetField(card, "m_infoButton", info);
        SetField(card, "m_selected", selected);
        SetField(card, "m_lock", Go("ArenaLocked", go));
        SetField(card, "m_fxGO", Go("ArenaNewFx", go));
        SetField(card, "m_trophySprite", Add<UISprite>("ArenaTrophyIcon", go));
        return go;
    }

    // ---- NGUI: hero selection, skins ----

    static NGCharacterSelectionUI BuildCharacterSelection(GameObject parent)
    {
        var ui = Add<NGCharacterSelectionUI>("NGCharacterSelectionUI", parent);
        ui.gameObject.AddComponent<UIPanel>();
        GameObject go = ui.gameObject;

        GameObject list = Go("HeroList", go);
        SetField(ui, "m_heroSelectionGrid", Add<UIGrid>("HeroGrid", list));
        SetField(ui, "m_bannerLabel", Add<UILabel>("HeroBanner", list));
        var labels = new UILabel[16];
        labels[7] = Add<UILabel>("FreeHeroWarn", list);

        // The selected hero's details slide in (m_heroSelectionTween).
        var details = Add<TweenPosition>("HeroDetails", go);
        details.enabled = false;
        details.gameObject.AddComponent<UIWidget>();
        GameObject d = details.gameObject;
        SetField(ui, "m_heroSelectionTween", details);
        var heroLabels = new UILabel[17];
        string[] heroLabelNames = { "HeroName", "HeroLevel", "HeroArmor", "HeroDamage", "HeroHP", "HeroMovement", "HeroRange", "HeroPrice", "HeroCards",
            "HeroArmorPlus", "HeroDamagePlus", "HeroHPPlus", "HeroMovementPlus", "HeroRangePlus" };
        for (int i = 0; i < heroLabelNames.Length; i++)
            heroLabels[i] = Add<UILabel>(heroLabelNames[i], d);

        // Cards and level-up: label 14/15 in the upgrade group, 16 in the cards-needed group.
        GameObject cards = Go("HeroCardsArea", d);
        SetField(ui, "m_heroCardButton", cards);
        var levelUp = Add<UIButton>("HeroLevelUp", cards);
        levelUp.onClick.Add(new EventDelegate(ui, "HeroLevelUp"));
        SetField(ui, "m_levelButton", levelUp);
        GameObject upgrade = Go("UpgradeGroup", levelUp.gameObject);
        heroLabels[14] = Add<UILabel>("UpgradeLabel", upgrade);
        heroLabels[15] = Add<UILabel>("UpgradeGold", upgrade);
        GameObject needed = Go("CardsNeededGroup", cards);
        heroLabels[16] = Add<UILabel>("CardsNeeded", needed);
        SetField(ui, "m_heroLabels", heroLabels);
        var levelTween = Add<TweenScale>("LevelUpPulse", cards);
        levelTween.enabled = false;
        SetField(ui, "m_tweenLevelUp", levelTween);

        var bars = new UIProgressBar[10];
        string[] barNames = { "ArmorBar", "DamageBar", "HPBar", "MovementBar", "RangeBar", "Skill1Bar", "Skill2Bar", "Skill3Bar", "Skill4Bar", "CardsBar" };
        for (int i = 0; i < bars.Length; i++)
            bars[i] = Add<UIProgressBar>(barNames[i], i == 9 ? cards : d);
        SetField(ui, "m_bars", bars);

        // Skills: icon buttons 1..4 open the skill info (Skill14Info is the fourth).
        Type skillButtonType = typeof(NGCharacterSelectionUI).GetNestedType("SkillButton", BindingFlags.NonPublic);
        Array skillButtons = Array.CreateInstance(skillButtonType, 4);
        string[] skillInfo = { "Skill1Info", "Skill2Info", "Skill3Info", "Skill14Info" };
        for (int i = 0; i < 4; i++)
        {
            var button = Add<UIButton>("Skill" + (i + 1), d);
            button.onClick.Add(new EventDelegate(ui, skillInfo[i]));
            object sb = Activator.CreateInstance(skillButtonType);
            SetField(sb, "iconSprite", button.gameObject.AddComponent<UISprite>());
            SetField(sb, "selectedSprite", Go("Skill" + (i + 1) + "Selected", button.gameObject));
            skillButtons.SetValue(sb, i);
        }
        SetField(ui, "m_skillButtons", skillButtons);
        Type descType = typeof(NGCharacterSelectionUI).GetNestedType("SkillDescription", BindingFlags.NonPublic);
        object desc = Activator.CreateInstance(descType);
        GameObject info = Go("SkillInfo", d);
        SetField(desc, "tween", MnTween<TweenScale>("SkillInfoTween", info));
        SetField(desc, "labels", new UILabel[] { Add<UILabel>("SkillName", info), Add<UILabel>("SkillLevel", info), Add<UILabel>("SkillDescription", info),
            Add<UILabel>("SkillNextTitle", info), Add<UILabel>("SkillCurrentTitle", info), Add<UILabel>("SkillPoints", info) });
        SetField(desc, "levelBar", Add<UIProgressBar>("SkillLevelBar", info));
        var stats = new GameObject[4];
        var statLabels = new UILabel[12];
        for (int i = 0; i < stats.Length; i++)
        {
            stats[i] = Go("SkillStat" + (i + 1), info);
            statLabels[i * 3] = Add<UILabel>("SkillStat" + (i + 1) + "Name", stats[i]);
            statLabels[i * 3 + 1] = Add<UILabel>("SkillStat" + (i + 1) + "Now", stats[i]);
            statLabels[i * 3 + 2] = Add<UILabel>("SkillStat" + (i + 1) + "Next", stats[i]);
        }
        SetField(desc, "skillsStats", stats);
        SetField(desc, "skillsLabels", statLabels);
        SetField(ui, "m_skillDescription", desc);

        SetField(ui, "m_heroAtlasses", new UIAtlas[] { Add<UIAtlas>("HeroIconsAtlas", d), Add<UIAtlas>("HeroSkinsAtlas", d) });
        SetField(ui, "m_heroModel", MenuAltar("HeroAltar", d));

        // Buying: the buy button (no cards system) and the unlock-now button, both PurchaseHero.
        var buy = Add<UIButton>("BuyHero", d);
        buy.onClick.Add(new EventDelegate(ui, "PurchaseHero"));
        SetField(ui, "m_buyButton", buy.gameObject);
        SetField(ui, "m_priceCurrencyIcon", Add<UISprite>("BuyHeroCurrency", buy.gameObject));
        var unlockNow = Add<UIButton>("UnlockNow", d);
        unlockNow.onClick.Add(new EventDelegate(ui, "PurchaseHero"));
        labels[12] = Add<UILabel>("UnlockNowLabel", unlockNow.gameObject);
        labels[13] = Add<UILabel>("UnlockNowPrice", unlockNow.gameObject);
        SetField(ui, "m_unlockNowButton", unlockNow.gameObject);
        SetField(ui, "m_unlockPriceCurrencyIcon", Add<UISprite>("UnlockNowCurrency", unlockNow.gameObject));
        var skins = Add<UIButton>("SkinsButton", d);
        skins.onClick.Add(new EventDelegate(ui, "HeroSkins"));
        labels[1] = Add<UILabel>("SkinsLabel", skins.gameObject);
        SetField(ui, "m_skinsButton", skins);
        var video = Add<UIButton>("HeroVideo", d);
        video.onClick.Add(new EventDelegate(ui, "HeroVideo"));
        labels[2] = Add<UILabel>("HeroVideoLabel", video.gameObject);
        SetField(ui, "m_videoButton", video.gameObject);
        Add<UIButton>("StatsInfo", d).onClick.Add(new EventDelegate(ui, "StatsInfo"));
        var hitbox = Add<UIEventTrigger>("HeroHitbox", go);
        hitbox.gameObject.SetActive(false);
        SetField(ui, "m_selectedHitbox", hitbox);

        // The unlock-all card (m_unlockAllTween).
        var unlockAll = Add<TweenPosition>("UnlockAllCard", go);
        unlockAll.enabled = false;
        unlockAll.gameObject.AddComponent<UIWidget>();
        SetField(ui, "m_unlockAllTween", unlockAll);
        var unlockAllButton = Add<UIButton>("UnlockAllHeroes", unlockAll.gameObject);
        unlockAllButton.onClick.Add(new EventDelegate(ui, "UnlockAllHeroesCrystalShop"));
        labels[6] = Add<UILabel>("UnlockAllPrice", unlockAllButton.gameObject);
        for (int i = 0; i < labels.Length; i++)
            if (labels[i] == null)
                labels[i] = Add<UILabel>("HeroesLabel" + i, i >= 8 && i <= 11 || i == 15 ? unlockAll.gameObject : list);
        SetField(ui, "m_labels", labels);

        var slots = new UIButton[3];
        var slotIcons = new UISprite[3];
        var slotLocks = new UISprite[3];
        GameObject slotGrid = Go("HeroSlots", go);
        for (int i = 0; i < 3; i++)
        {
            slots[i] = Add<UIButton>("HeroSlot" + (i + 1), slotGrid);
            slotIcons[i] = Add<UISprite>("HeroSlot" + (i + 1) + "Icon", slots[i].gameObject);
            slotLocks[i] = Add<UISprite>("HeroSlot" + (i + 1) + "Lock", slots[i].gameObject);
        }
        SetField(ui, "m_heroSlotGrid", slotGrid.AddComponent<UIGrid>());
        SetField(ui, "m_heroSlotButtons", slots);
        SetField(ui, "m_heroSlotIcons", slotIcons);
        SetField(ui, "m_heroSlotLockIcons", slotLocks);

        SetField(ui, "m_skinSelectionUI", BuildSkinSelection(go, unlockNow.gameObject));
        SetField(ui, "m_heroSelectionPrefab", EngineHost.BuildPrefab(HeroIconPrefab));
        SetField(ui, "m_unlockAllHeroesPrefab", EngineHost.BuildPrefab(UnlockAllIconPrefab));
        SetField(ui, "m_freeHeroCardPrefab", EngineHost.BuildPrefab(FreeHeroCardPrefab));
        SetField(ui, "m_upgradeSound", new AudioClip());
        MnFill(ui, d);
        return ui;
    }

    static GameObject HeroIconPrefab()
    {
        GameObject go = new GameObject("HeroChoice");
        go.AddComponent<UIButton>();
        var icon = go.AddComponent<NGHeroSelectionIcon>();
        SetField(icon, "m_sprites", new UISprite[] { Add<UISprite>("Portrait", go), Add<UISprite>("HeroState", go), Add<UISprite>("FreeTomorrow", go), Add<UISprite>("EventTag", go), Add<UISprite>("CardsFill", go) });
        var bar = Add<UIProgressBar>("HeroCardsBar", go);
        SetField(icon, "m_labels", new UILabel[] { Add<UILabel>("HeroIconLevel", go), Add<UILabel>("HeroIconUnlock", go), Add<UILabel>("HeroIconEvent", go), Add<UILabel>("HeroIconCards", bar.gameObject) });
        SetField(icon, "m_cardsBar", bar);
        SetField(icon, "m_upgradeableEffect", Go("HeroIconUpgradeable", go));
        return go;
    }

    static GameObject UnlockAllIconPrefab()
    {
        GameObject go = new GameObject("UnlockHeroIcon");
        go.AddComponent<UIButton>();
        Add<UILabel>("UnlockHeroIconTitle", go);
        Add<UILabel>("timerLabel", go);
        return go;
    }

    static GameObject FreeHeroCardPrefab()
    {
        GameObject go = new GameObject("FreeHeroCard");
        var card = go.AddComponent<FreeHeroCardChest>();
        SetField(card, "m_portrait", Add<UISprite>("FreeHeroPortrait", go));
        SetField(card, "m_heroName", Add<UILabel>("FreeHeroName", go));
        return go;
    }

    static NGCharacterSkinSelectionUI BuildSkinSelection(GameObject parent, GameObject heroUnlockButton)
    {
        var ui = Add<NGCharacterSkinSelectionUI>("NGCharacterSkinSelectionUI", parent);
        GameObject go = ui.gameObject;
        SetField(ui, "m_tween", MnTween<TweenPosition>("SkinsTween", go));
        var scroll = Add<UIScrollView>("SkinsScroll", go);
        SetField(ui, "m_scroll", scroll);
        var skins = new NGCharacterSkinSelectionUI.SkinUI[6];
        for (int i = 0; i < skins.Length; i++)
        {
            string n = "Skin" + (i + 1);
            var s = new NGCharacterSkinSelectionUI.SkinUI();
            s.frame = Add<UISprite>(n, scroll.gameObject);
            s.frame.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(ui, "FocusSkin" + (i + 1)));
            GameObject f = s.frame.gameObject;
            s.sprite = Add<UISprite>(n + "Picture", f);
            s.bg = Add<UISprite>(n + "Bg", f);
            s.unlockArea = Go(n + "Locked", f);
            s.currencyIcon = new UISprite[] { Add<UISprite>(n + "PriceIcon", s.unlockArea), Add<UISprite>(n + "CardsPriceIcon", s.unlockArea) };
            s.currenctLabel = new UILabel[] { Add<UILabel>(n + "Price", s.unlockArea), Add<UILabel>(n + "CardsPrice", s.unlockArea) };
            s.progressBar = Add<UIProgressBar>(n + "CardsBar", s.unlockArea);
            s.progressFill = Add<UISprite>(n + "CardsFill", s.progressBar.gameObject);
            s.progressLabel = Add<UILabel>(n + "Cards", s.progressBar.gameObject);
            s.statsBG = Add<UISprite>(n + "Stats", f);
            s.statsGrid = s.statsBG.gameObject.AddComponent<UIGrid>();
            s.statsIcons = new UISprite[2];
            s.statsLabels = new UILabel[2];
            for (int j = 0; j < 2; j++)
            {
                GameObject stat = Go(n + "Stat" + (j + 1), s.statsBG.gameObject);
                s.statsIcons[j] = Add<UISprite>(n + "Stat" + (j + 1) + "Icon", stat);
                s.statsLabels[j] = Add<UILabel>(n + "Stat" + (j + 1) + "Value", stat);
            }
            var rent = Add<UIButton>(n + "Rent", f);
            rent.onClick.Add(new EventDelegate(ui, "RentSkin"));
            s.rentButton = rent.gameObject;
            s.rentedLabel = Add<UILabel>(n + "Rented", f);
            s.model = MenuAltar(n + "Model", f);
            skins[i] = s;
        }
        SetField(ui, "m_skinsUI", skins);
        // In ButtonType order: Selected, Select, Unlock, NotEnoughtCards.
        var selected = Add<UIButton>("SkinSelected", go);
        var select = Add<UIButton>("SelectSkin", go);
        select.onClick.Add(new EventDelegate(ui, "SelectSkinNGUI"));
        var buy = Add<UIButton>("BuySkin", go);
        buy.onClick.Add(new EventDelegate(ui, "PurchaseSkin"));
        var noCards = Add<UIButton>("SkinNeedsCards", go);
        SetField(ui, "m_buttons", new UIButton[] { selected, select, buy, noCards });
        foreach (UIButton b in new[] { selected, select, buy, noCards })
            b.gameObject.SetActive(false);
        var next = Add<UIButton>("SkinNext", go);
        next.onClick.Add(new EventDelegate(ui, "SelectSkinNGUI"));
        SetField(ui, "m_nextButton", next.gameObject);
        var rentButton = Add<UIButton>("RentSkin", go);
        rentButton.onClick.Add(new EventDelegate(ui, "RentSkin"));
        rentButton.gameObject.SetActive(false);
        SetField(ui, "m_rentButton", rentButton.gameObject);
        Add<UIButton>("RentSkinByAd", rentButton.gameObject).onClick.Add(new EventDelegate(ui, "RentSkinByAd"));
        SetField(ui, "m_heroUnlockButton", heroUnlockButton);
        GameObject blocker = Go("SkinsBlocker", go);
        blocker.SetActive(false);
        SetField(ui, "m_blocker", blocker);
        SetField(ui, "m_buyButtonIcon", Add<UISprite>("BuySkinCurrency", buy.gameObject));
        var labels = new UILabel[14];
        labels[0] = Add<UILabel>("SkinSelectedLabel", selected.gameObject);
        labels[1] = Add<UILabel>("SkinSelectLabel", select.gameObject);
        labels[2] = Add<UILabel>("SkinBuyLabel", noCards.gameObject);
        labels[3] = Add<UILabel>("SkinUnlockLabel", buy.gameObject);
        labels[4] = Add<UILabel>("SkinPrice", buy.gameObject);
        labels[5] = Add<UILabel>("SkinRentPrice", rentButton.gameObject);
        for (int i = 6; i < labels.Length; i++)
            labels[i] = Add<UILabel>("SkinsLabel" + i, blocker);
        SetField(ui, "m_labels", labels);
        return ui;
    }

    // ---- NGUI: item selection ----

    static NGItemSelectionUI BuildItemSelection(GameObject parent)
    {
        var ui = Add<NGItemSelectionUI>("NGItemSelectionUI", parent);
        ui.gameObject.AddComponent<UIPanel>();
        GameObject go = ui.gameObject;
        var labels = new UILabel[7];
        for (int i = 0; i < labels.Length; i++)
            labels[i] = Add<UILabel>("ItemsLabel" + i, go);
        SetField(ui, "m_labels", labels);
        var scroll = Add<UIScrollView>("ItemScroll", go);
        var grid = Add<UIGrid>("ItemGrid", scroll.gameObject);
        grid.cellWidth = 240f;
        SetField(ui, "m_itemScroll", scroll);
        SetField(ui, "m_itemGrid", grid);

        var details = Add<TweenPosition>("ItemDetails", go);
        details.enabled = false;
        details.gameObject.AddComponent<UIWidget>();
        GameObject d = details.gameObject;
        SetField(ui, "m_itemTween", details);
        var hitbox = Add<UIEventTrigger>("ItemHitbox", go);
        hitbox.gameObject.SetActive(false);
        SetField(ui, "m_selectedHitbox", hitbox);
        SetField(ui, "m_itemLabels", new UILabel[] { Add<UILabel>("SelectedItemName", d), Add<UILabel>("SelectedItemDescription", d), Add<UILabel>("SelectedItemQuantity", d),
            Add<UILabel>("SelectedItemPermanent", d), Add<UILabel>("SelectedItemPrice", d) });
        SetField(ui, "m_itemSprites", new UISprite[] { Add<UISprite>("SelectedItemIcon", d), Add<UISprite>("SelectedItemCurrency", d) });
        GameObject type1 = Go("ItemButtons", d);
        GameObject type2 = Go("ItemButtons2", d);
        var buy = Add<UIButton>("BuyItem", type1);
        buy.onClick.Add(new EventDelegate(ui, "PurchaseItem"));
        var equip = Add<UIButton>("EquipItem", type1);
        equip.onClick.Add(new EventDelegate(ui, "EquipItem"));
        SetField(ui, "m_buyButton", new UIButton[] { buy, Add<UIButton>("BuyItem2", type2) });
        SetField(ui, "m_equipButton", new GameObject[] { equip.gameObject, Add<UIButton>("EquipItem2", type2).gameObject });
        SetField(ui, "m_buttonsType", new GameObject[] { type1, type2 });

        GameObject slots = Go("ItemSlots", go);
        SetField(ui, "m_itemSlots", slots);
        var slotsGrid = Add<UIGrid>("ItemSlotsGrid", slots);
        SetField(ui, "m_slotsGrid", slotsGrid);
        var frames = new UISprite[3];
        var slotLabels = new UILabel[3];
        var quantities = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            frames[i] = Add<UISprite>("ItemSlot" + (i + 1), slotsGrid.gameObject);
            frames[i].gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(ui, "SlotClick" + (i + 1)));
            quantities[i] = Go("ItemSlot" + (i + 1) + "Quantity", frames[i].gameObject);
            slotLabels[i] = Add<UILabel>("ItemSlot" + (i + 1) + "Count", quantities[i]);
            Add<UIButton>("Unequip" + (i + 1), frames[i].gameObject).onClick.Add(new EventDelegate(ui, "Unequip0" + (i + 1)));
        }
        SetField(ui, "m_slotsFrame", frames);
        SetField(ui, "m_slotsLabels", slotLabels);
        SetField(ui, "m_slotsQuantity", quantities);
        var plus = Add<UIWidget>("AddItem", slots);
        plus.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(ui, "DisplayItemUI"));
        SetField(ui, "m_plusIcon", plus);

        GameObject reward = Go("RewardedItems", go);
        reward.SetActive(false);
        SetField(ui, "m_rewardedContainer", reward);
        SetField(ui, "m_rewardedIcons", new UISprite[] { Add<UISprite>("RewardedItem1", reward), Add<UISprite>("RewardedItem2", reward) });
        SetField(ui, "m_rewardedButtons", new UIButton[] { Add<UIButton>("RewardedWatch", reward), Add<UIButton>("RewardedSkip", reward) });
        var rewardLabels = new UILabel[10];
        for (int i = 0; i < rewardLabels.Length; i++)
            rewardLabels[i] = Add<UILabel>("RewardedLabel" + i, reward);
        SetField(ui, "m_rewardedLabels", rewardLabels);
        Add<UIButton>("FreeItemVideo", go).onClick.Add(new EventDelegate(ui, "FreeItemVideo"));

        SetField(ui, "m_itemSelectionPrefab", EngineHost.BuildPrefab(ItemIconPrefab));
        SetField(ui, "m_itemIconAtlas", Add<UIAtlas>("ItemIconAtlas", go));
        return ui;
    }

    static GameObject ItemIconPrefab()
    {
        GameObject go = new GameObject("ItemChoice");
        go.AddComponent<UIButton>();
        var icon = go.AddComponent<NGItemSelectionIcon>();
        SetField(icon, "m_sprites", new UISprite[] { Add<UISprite>("ItemPicture", go), Add<UISprite>("ItemCurrency", go) });
        SetField(icon, "m_labels", new UILabel[] { Add<UILabel>("ItemName", go), Add<UILabel>("ItemQuantity", go), Add<UILabel>("ItemPrice", go) });
        return go;
    }

    // ---- Resources/ItemsV2: the items (ItemAutoID 1..13, the order of Strings' item table) ----

    class MenuItem
    {
        public string name;
        public Type behaviour;
        public bool passive;
        public int gold, crystals;

        public MenuItem(string name, Type behaviour, bool passive, int gold, int crystals)
        {
            this.name = name;
            this.behaviour = behaviour;
            this.passive = passive;
            this.gold = gold;
            this.crystals = crystals;
        }
    }

    static readonly MenuItem[] menuItems =
    {
        new MenuItem("HealthPotion", typeof(ItemHealth), false, 50, 0),
        new MenuItem("RegenerationPotion", typeof(ItemHealthOverTime), false, 60, 0),
        new MenuItem("EarthquakeScroll", typeof(ItemEarthquake), false, 120, 0),
        new MenuItem("EntanglingRoots", typeof(ItemEntangle), false, 100, 0),
        new MenuItem("TeleportScroll", typeof(ItemTeleport), false, 80, 0),
        new MenuItem("WarHorn", typeof(ItemHeroBuff), false, 90, 0),
        new MenuItem("BattleBanner", typeof(ItemAreaBuff), false, 110, 0),
        new MenuItem("ElixirOfMight", typeof(ItemHealthAndBuff), false, 130, 0),
        new MenuItem("SanctuaryTotem", typeof(ItemAreaBuffAndHealthOverTime), false, 140, 0),
        new MenuItem("WarriorAmulet", typeof(ItemHeroBuffPassive), true, 0, 30),
        new MenuItem("RingOfRenewal", typeof(ItemHealthOverTimeHeroBuffPassive), true, 0, 30),
        new MenuItem("TravelersBoots", typeof(ItemTeleportHeroBuffPassive), true, 0, 40),
        new MenuItem("ConcussionBomb", typeof(ItemEarthquake), false, 150, 0),
    };

    static void RegisterItems()
    {
        for (int i = 0; i < menuItems.Length; i++)
        {
            MenuItem item = menuItems[i];
            byte id = (byte)(i + 1);
            Resources.RegisterPrefab("ItemsV2/" + id.ToString("D2") + item.name, () => ItemPrefab(item, id));
        }
    }

    static GameObject ItemPrefab(MenuItem item, byte id)
    {
        GameObject go = new GameObject(item.name);
        var skill = go.AddComponent<Skill>();
        skill.sName = item.name;
        skill.ItemAutoID = id;
        skill.isItem = true;
        skill.isPassive = item.passive;
        skill.inGameStore = !item.passive;
        skill.itemMaxLevel = 10;
        skill.positionType = item.behaviour == typeof(ItemTeleport) || item.passive ? Skill.typePosition.HeroLocal : Skill.typePosition.Local;
        skill.itemGold = new[] { item.gold };
        skill.itemCrystal = new[] { item.crystals };
        skill.itemPremiumGold = new[] { item.gold > 0 ? item.gold : item.crystals * 10 };
        skill.picture = new Rect(64f * (id - 1), 64f, 64f, 64f);
        skill.grayPicture = new Rect(64f * (id - 1), 0f, 64f, 64f);
        skill.sounds = new AudioClip[] { new AudioClip() };
        var behaviour = (MonoBehaviour)go.AddComponent(item.behaviour);
        Go("SkillTargets", go).AddComponent<SkillTargets>().gameObject.AddComponent<SphereCollider>().isTrigger = true;
        GameObject position = Go("SkillPosition", go);
        position.AddComponent<SkillPosition>();
        position.AddComponent<SphereCollider>().isTrigger = true;
        position.AddComponent<AudioSource>();
        Add<SkillEffect>("Effect", Go("Effects", go));
        MnFill(behaviour, Go("Graphics", go));
        KitItem(behaviour);
        return go;
    }

    // ---- small helpers ----

    /// <summary>
    /// Fills the serialized object references still unset with blank placeholders under parent (the component's own object when null).
    /// The game's own screens (ChestUI...) are not blanks: the scene links the real ones by reference.
    /// </summary>
    static T MnFill<T>(T c, GameObject parent) where T : Component
    {
        if (parent == null)
            parent = c.gameObject;
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(HideInInspector), false))
                    continue;
                if (f.GetValue(c) as UnityEngine.Object != null)
                    continue;
                string name = f.Name.StartsWith("m_") ? f.Name.Substring(2) : f.Name;
                Type type = f.FieldType == typeof(UITweener) ? typeof(TweenScale) : f.FieldType == typeof(Renderer) ? typeof(MeshRenderer) : f.FieldType;
                if (type == typeof(GameObject))
                    f.SetValue(c, Go(name, parent));
                else if (type == typeof(Transform))
                    f.SetValue(c, Go(name, parent).transform);
                else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == typeof(Component).Assembly)
                    f.SetValue(c, Go(name, parent).AddComponent(type));
            }
        }
        return c;
    }

    /// <summary>A tween left off, as inspector tweens are until played.</summary>
    static T MnTween<T>(string name, GameObject parent) where T : UITweener
    {
        var tween = Add<T>(name, parent);
        tween.enabled = false;
        return tween;
    }
}
