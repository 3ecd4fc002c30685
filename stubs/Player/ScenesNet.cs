// The multiplayer part of the game's scenes: the multiplayer loading scene, and in MainMenu_03 the
// login popup, the "Lobby Client" and the multiplayer setup screens (lobby, team pick, hero pick,
// skin pick) with the values an inspector would have set. The lobby port comes from env LOBBY_PORT.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    static Action menuBuilder, netMenu;

    static partial void RegisterNet()
    {
        // Unity's SceneManager loads a scene from the scene assets in the build; this stub instead
        // builds it by running the code registered under the scene's name.
        SceneManager.RegisterScene("LoadingSceneMultiplayer", BuildLoadingMultiplayer);
        // The multiplayer pieces are built into MainMenu_03 after the menu's own builder, inside the
        // same load, so every Awake (HeroSelectionTemplate, Options) finds them.
        var builders = (Dictionary<string, Action>)typeof(SceneManager).GetField("builders", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Action menu;
        if (builders.TryGetValue("MainMenu_03", out menu) && menu != netMenu)
            menuBuilder = menu;
        netMenu = () =>
        {
            if (menuBuilder != null)
                menuBuilder();
            BuildMultiplayerMenu();
        };
        SceneManager.RegisterScene("MainMenu_03", netMenu);
        SceneManager.sceneLoaded += OnNetSceneLoaded;
        RegisterNetMatch();
    }

    static void BuildLoadingMultiplayer()
    {
        var keep = Add<KeepOnSceneMultiplayer>("KeepOnSceneMultiplayer");
        keep.loadingText = Go("LoadingText", keep.gameObject);
        keep.loadingText.AddComponent<SpriteText>().Text = "Loading";
        keep.loadingText.SetActive(false);
    }

    static void OnNetSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != "MainMenu_03" && scene.name != "MainMenu_03ngui")
            return;
        GameObject go = GameObject.Find("MultiplayerSetupMatch");
        MultiplayerSetupMatch setup = go == null ? null : go.GetComponent<MultiplayerSetupMatch>();
        if (setup == null)
            return;
        if (scene.name == "MainMenu_03")
        {
            // The popups wake shown, as in the scene, and start dismissed.
            setup.cancelWaitingPopUp.gameObject.SetActive(false);
            if (netPopUps)
                foreach (PopUpFrame frame in UnityEngine.Object.FindObjectsOfType<PopUpFrame>())
                    frame.gameObject.SetActive(false);
            // A frame sizes itself through its background's camera (WaitingPopUp while connecting):
            // the menu's EZGUI camera, not the loading screen's, which goes with the loading screen.
            GameObject camGo = GameObject.Find("EZGUICamera");
            Camera cam = camGo != null ? camGo.GetComponent<Camera>() : UnityEngine.Object.FindObjectOfType<Camera>();
            if (PopUpManager.instance != null && cam != null)
                PopUpManager.instance.GUICamera = cam;
            foreach (PopUpFrame frame in UnityEngine.Object.FindObjectsOfType<PopUpFrame>())
            {
                Transform bg = frame.transform.Find("Card/Background");
                if (bg != null && bg.GetComponent<SimpleSprite>() != null)
                    bg.GetComponent<SimpleSprite>().renderCamera = cam;
            }
            return;
        }

        // The screen is a panel of the legacy "Menu" panel manager (MainMenu_03ngui), beside the
        // "MainMenu" panel BackToMenu brings back.
        GameObject menu = GameObject.Find("Menu");
        if (menu == null)
        {
            menu = Go("Menu");
            menu.AddComponent<EZGUIPanelManager>();
        }
        if (menu.transform.Find("MainMenu") == null)
            NetPanel("MainMenu", menu, true);
        netScreen.transform.SetParent(menu.transform, false);
        setup.menuPanelManager = menu.GetComponent<EZGUIPanelManager>();
        var iap = menu.GetComponent<IAPReferences>();
        if (iap != null)
            iap.multiplayerSetupMatch = setup;

        // The menu's hero cards (HeroSelectionTemplate.SetTemplate) fill the multiplayer hero list;
        // without them the heroes are added here, in hero id order.
        if (setup.heroStatList.Count == 0)
        {
            GameObject heroes = Go("MultiplayerHeroes");
            heroes.SetActive(false);
            for (int i = 0; i < HeroTable.heroes.Length; i++)
            {
                HeroStats hs = HeroTable.Fill(Add<HeroStats>(HeroTable.heroes[i].prefab, heroes), i);
                hs.skinList = Go("Skins", hs.gameObject);
                var skin = Add<SkinTemplate>("Skin0", hs.skinList);
                skin.skinID = hs.sName.Replace(" ", string.Empty) + "Skin0";
                skin.isFree = true;
                // a second skin, bought with gold
                var second = Add<SkinTemplate>("Skin1", hs.skinList);
                second.skinID = hs.sName.Replace(" ", string.Empty) + "Skin1";
                second.intIndex = 1;
                second.price = 500;
                second.isGold = true;
                hs.FillSkinTemplateList();
                setup.AddHeroStatsToList(hs, hs);
            }
        }
        // The hero picker's frames; each slot is tapped by its hero's name.
        setup.CreateList();
        foreach (HeroStats hs in setup.heroStatList)
            hs.myIconTemplate.slots[hs.myIconTemplateIndex].name = "MPHero" + hs.sName.Replace(" ", "");
    }

    static SpriteText NetText(string name, GameObject parent, string text = "")
    {
        var t = Add<SpriteText>(name, parent);
        t.Text = text;
        return t;
    }

    static EZGUIPanel NetPanel(string name, GameObject parent, bool shown)
    {
        var p = Add<EZGUIPanel>(name, parent);
        p.gameObject.SetActive(shown);
        return p;
    }

    static void BuildMultiplayerMenu()
    {
        netPopUps = false;
        // The objects found by name come first, so Find returns them rather than the panel of the same name.
        var setup = Add<MultiplayerSetupMatch>("MultiplayerSetupMatch");
        var lobby = Add<LobbyClient>("Lobby Client");
        int port;
        if (int.TryParse(Environment.GetEnvironmentVariable("LOBBY_PORT"), out port))
            lobby.lobbyServerPort = port;

        // The screen panel joins the "Menu" panel manager once MainMenu_03ngui is in.
        GameObject screen = NetPanel("MultiplayerSetupMatch", null, false).gameObject;
        netScreen = screen;

        BuildLogin();

        setup.backText = NetText("MPBackText", screen);
        EZButton<EZGUIButton>("MPBackButton", screen, setup, "BackToMenu");
        setup.gold = NetText("MPGold", screen);
        setup.crystals = NetText("MPCrystals", screen);
        setup.timeRemaning = NetText("MPTimeRemaining", screen);
        setup.holdForInfoText = NetText("MPHoldForInfo", screen);
        setup.connectedClients = NetText("MPConnectedClients", screen);
        setup.connectedServers = NetText("MPConnectedServers", screen);
        setup.listNameText = NetText("MPListName", screen);
        setup.inviteText = NetText("MPReadyText", screen);
        setup.readyButton = EZButton<EZGUIButton>("MPReadyButton", screen, setup, "ReadyButton").gameObject;
        setup.backgroundFilled = Go("BackgroundFilled", screen);
        setup.backgroundFilled.AddComponent<BoxCollider>();
        setup.backgroundFilled.AddComponent<MeshRenderer>();
        setup.backgroundHole = Go("BackgroundHole", screen);
        setup.backgroundHole.AddComponent<BoxCollider>();
        setup.backgroundHole.AddComponent<MeshRenderer>();

        // Lobby screen and select screen.
        setup.multiplayerPanelManager = Add<EZGUIPanelManager>("MultiplayerPanels", screen);
        GameObject lobbyScreen = NetPanel("01LobbyScreen", setup.multiplayerPanelManager.gameObject, true).gameObject;
        GameObject selectScreen = NetPanel("02SelectScreen", setup.multiplayerPanelManager.gameObject, false).gameObject;

        setup.playNowText = NetText("MPPlayNowText", lobbyScreen);
        EZButton<EZGUIButton>("MPPlayNowButton", lobbyScreen, setup, "SetupMultiplayer");
        setup.lobbyCrystals = NetText("MPLobbyCrystals", lobbyScreen);
        setup.promotionScrollList = Add<UIScrollList>("MPPromotionList", lobbyScreen);
        var state = Add<MultiplayerLobbyState>("MPLobbyState", lobbyScreen);
        state.matchPriceText = NetText("MPMatchPrice", state.gameObject);
        state.timeRemainingText = NetText("MPAccessRemaining", state.gameObject);
        state.inviteButton = Go("MPInviteButton", state.gameObject);
        state.heroCardsList = Add<UIScrollList>("MPHeroCards", state.gameObject);
        setup.lobbyState = state;
        setup.searchingMatchText = NetText("MPSearchingMatch", lobbyScreen);

        setup.pickUpPanelManager = Add<EZGUIPanelManager>("PickUpPanels", selectScreen);
        GameObject teamPanel = NetPanel("01SelectTeamPanel", setup.pickUpPanelManager.gameObject, true).gameObject;
        GameObject heroSetup = NetPanel("02SetupHeroPanel", setup.pickUpPanelManager.gameObject, false).gameObject;

        // Team pick: six waiting slots and three per team; a slot is shown or hidden by its parent's z.
        var team = Add<MultiplayerSelectTeam>("MultiplayerSelectTeam", setup.gameObject);
        team.waitingPlayers = new List<SpriteText>();
        team.bluePlayers = new List<SpriteText>();
        team.redPlayers = new List<SpriteText>();
        for (int i = 0; i < 6; i++)
            team.waitingPlayers.Add(NetText("WaitingName" + (i + 1), Go("Waiting" + (i + 1), teamPanel)));
        for (int i = 0; i < 3; i++)
        {
            team.bluePlayers.Add(NetText("BlueName" + (i + 1), Go("Blue" + (i + 1), teamPanel)));
            team.redPlayers.Add(NetText("RedName" + (i + 1), Go("Red" + (i + 1), teamPanel)));
        }
        team.tapHeroBlueTeam = NetText("TapBlueTeam", teamPanel);
        team.tapHereRedTeam = NetText("TapRedTeam", teamPanel);
        setup.blueTeamText = NetText("MPBlueTeamText", teamPanel);
        setup.redTeamText = NetText("MPRedTeamText", teamPanel);
        EZButton<EZGUIButton>("BlueTeamButton", teamPanel, team, "PickUpBlueTeam");
        EZButton<EZGUIButton>("RedTeamButton", teamPanel, team, "PickUpRedTeam");
        setup.multiplayerSelectTeam = team;

        // Hero pick: the picker list of four-icon frames and each team's three slots.
        setup.setupHeroPanelManager = Add<EZGUIPanelManager>("SetupHeroPanels", heroSetup);
        GameObject heroPanel = NetPanel("01SelectHeroPanel", setup.setupHeroPanelManager.gameObject, true).gameObject;
        GameObject skinPanel = NetPanel("02SelectSkinPanel", setup.setupHeroPanelManager.gameObject, false).gameObject;
        setup.heroIconScrollList = Add<UIScrollList>("MPHeroIcons", heroPanel);
        setup.heroIconTemplate = EngineHost.BuildPrefab(HeroIconTemplatePrefab);

        var selectHero = Add<MultiplayerSelectHero>("MultiplayerSelectHero", setup.gameObject);
        foreach (string side in new[] { "BlueSide", "RedSide" })
        {
            GameObject sideGo = Go(side, selectHero.gameObject);
            for (int i = 1; i <= 3; i++)
            {
                GameObject slot = Go("Player" + i, sideGo);
                Go("Empty", slot);
                GameObject frame = Go("Frame", Go("Filled", slot));
                Add<SpriteText>("PlayerText", frame);
                Add<SpriteText>("HeroName", frame);
                Add<SimpleSprite>("HeroIcon", frame);
            }
        }
        setup.multiplayerSelectHero = selectHero;

        // Skin pick.
        setup.skinScrollList = Add<UIScrollList>("MPSkinList", skinPanel);
        setup.skinBtnAvailable = EZButton<EZGUIButton>("SkinSelectButton", skinPanel, setup, "SkinBtnSelect").transform;
        setup.skinBtnBuy = EZButton<EZGUIButton>("SkinBuyButton", skinPanel, setup, "SkinBtnBuy").transform;
        setup.skinBtnSelected = Go("SkinSelected", skinPanel).transform;
        setup.skinBtnCenterText = NetText("SkinCenterText", skinPanel);
        setup.skinBtnText = NetText("SkinButtonText", skinPanel);
        setup.skinBtnPrice = NetText("SkinPrice", skinPanel);
        setup.skinBtnGold = Go("SkinGold", skinPanel).transform;
        setup.skinBtnCrystal = Go("SkinCrystal", skinPanel).transform;

        // The search popup; its cancel button calls CancelWaiting.
        PopUpManager popUps = UnityEngine.Object.FindObjectOfType<PopUpManager>();
        if (popUps == null)
            popUps = BuildNetPopUpManager();
        setup.cancelWaitingPopUp = NetPopUpFrame("MPSearchPopUp", popUps.gameObject, true, setup, "CancelWaiting");
    }

    /// <summary>The EZGUI popups, only when the menu's own builder made none.</summary>
    static bool netPopUps;
    static GameObject netScreen;

    static PopUpManager BuildNetPopUpManager()
    {
        netPopUps = true;
        var manager = Add<PopUpManager>("PopUpManager");
        foreach (string name in new[] { "WaitingPopUp", "ConfirmationPopUp", "MessagePopUp", "NotEnoughCash" })
        {
            PopUpFrame frame = NetPopUpFrame(name, manager.gameObject, true, null, "OnDismissClickSound");
            foreach (EZGUIButton b in frame.GetComponentsInChildren<EZGUIButton>(true))
                if (b.scriptWithMethodToInvoke == null && b.methodToInvoke == "OnDismissClickSound")
                    b.scriptWithMethodToInvoke = frame;
        }
        return manager;
    }

    /// <summary>Options' nickname popup and the menu button that opens it.</summary>
    static void BuildLogin()
    {
        Options options = UnityEngine.Object.FindObjectOfType<Options>();
        if (options == null || options.loginPopUp != null)
            return;
        GameObject front = Go("MultiplayerLogin");
        GameObject popup = Go("LoginPopUp", front);
        popup.transform.position = new Vector3(-3000f, -3000f, -3000f);
        options.loginPopUp = popup.transform;
        options.nicknameTitleText = NetText("NicknameTitle", popup);
        options.nicknameFieldText = NetText("NicknameField", popup);
        options.nicknameInfoText = NetText("NicknameInfo", popup);
        options.loginConnectBtnText = NetText("LoginConnectText", EZButton<EZGUIButton>("LoginConnectButton", popup, options, "StartClientMultiplayer").gameObject);
        options.loginCancelBtnText = NetText("LoginCancelText", EZButton<EZGUIButton>("LoginCancelButton", popup, options, "DismissLogin").gameObject);
        EZButton<EZGUIButton>("NicknameButton", popup, options, "EnterNickname");
        bool hasEntry = false;
        foreach (EZGUIButton b in UnityEngine.Object.FindObjectsOfType<EZGUIButton>())
            hasEntry |= b.methodToInvoke == "ShowLogin";
        if (!hasEntry)
            EZButton<EZGUIButton>("MultiplayerButton", front, options, "ShowLogin");
    }

    /// <summary>A PopUpFrame with the children its Awake looks up; its panel belongs to the popup manager's panels.</summary>
    static PopUpFrame NetPopUpFrame(string name, GameObject manager, bool shown, MonoBehaviour target, string cancelMethod)
    {
        EZGUIPanelManager panels = manager.GetComponent<EZGUIPanelManager>() ?? manager.AddComponent<EZGUIPanelManager>();
        EZGUIPanel panel = NetPanel(name, manager, shown);
        var frame = panel.gameObject.AddComponent<PopUpFrame>();
        frame.PanelManager = panels;
        frame.PopUpPanel = panel;
        frame.notInPremium = new GameObject[0];
        frame.notInChina = new GameObject[0];
        frame.notInSamsung = new GameObject[0];
        Add<SpriteText>("Name", panel.gameObject);
        Add<SpriteText>("Text", panel.gameObject);
        GameObject buttons = Go("Buttons", panel.gameObject);
        var cancel = EZButton<EZGUIButton>(name + "Button", buttons, target, cancelMethod);
        cancel.width = 100f;
        cancel.height = 40f;
        GameObject card = Go("Card", panel.gameObject);
        var background = Add<SimpleSprite>("Background", card);
        background.renderCamera = Camera.main != null ? Camera.main : Add<Camera>("MPPopUpCamera", panel.gameObject);
        var black = Add<EZGUIButton>("BlackScreen", background.gameObject);
        var blackRenderer = black.gameObject.AddComponent<MeshRenderer>();
        blackRenderer.material = new Material(Shader.Find("Unlit/Texture"));
        blackRenderer.material.mainTexture = new Texture2D(4, 4);
        foreach (string corner in new[] { "UpperLeft", "UpperRight", "BottomLeft", "BottomRight" })
            Add<EZGUIButton>(corner, card);
        foreach (string edge in new[] { "Upper", "Bottom", "Left", "Right" })
            Add<SimpleSprite>(edge, card);
        return frame;
    }

    /// <summary>The hero picker frame (MultiplayerSetupMatch.heroIconTemplate): four tappable icon slots.</summary>
    static GameObject HeroIconTemplatePrefab()
    {
        GameObject root = Go("MultiplayerHeroIconTemplate");
        var template = root.AddComponent<MultiplayerHeroIconTemplate>();
        for (int i = 0; i < 4; i++)
        {
            GameObject slot = Go("HeroSlot" + i, root);
            template.slots[i] = slot;
            template.icons[i] = slot.AddComponent<SimpleSprite>();
            template.unavailableMarks[i] = Go("Unavailable", slot);
            template.lockMarks[i] = Go("Lock", slot);
            template.freeMarks[i] = Go("Free", slot);
            var button = slot.AddComponent<EZGUIButton>();
            button.scriptWithMethodToInvoke = template;
            button.methodToInvoke = "PickHero" + i;
        }
        return root;
    }
}
