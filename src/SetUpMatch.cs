/*
 * Runs the pre-match menu flow that leads from the main menu through map, hero and item selection
 * to loading a match. Awake removes buttons that the build constants exclude and fills the three
 * hero slots and three item slots with the emptyPlayer and emptyItem placeholders. Start hands
 * Next, Back and the store callback to the NGSetupMatch UI, finds the quick-match, tutorial and
 * campaign maps, and schedules delayed checks by method name. Next and Back then choose the next
 * panel from which NGUI view is on screen and from m_matchType, and LoadLevel saves the choices to
 * Profile and loads the map. Most methods depend on m_nguiUI, which is only set in Start. The
 * static canTouchEzGUI blocks menu input while popups are up, and it relies on a popup flag that
 * LateUpdate keeps one frame behind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Melmera;

using UnityEngine;

/// <summary>
/// Unity adds an Analytics component to this GameObject, but the analytics field is filled in Awake
/// from a separate object named "Analytics", not from this component.
/// </summary>
[RequireComponent(typeof(Analytics))]
public class SetUpMatch : Singleton<SetUpMatch>
{

    /// <summary>
    /// m_matchType holds one of these values. The field is never initialised, so it starts as
    /// QuickMatch (0) until CheckBackToMapScreen, OnCampaining, OnArena, OnPlayNow or
    /// ChangeToPanelMaps changes it.
    /// </summary>
    public enum MatchType
    {
        QuickMatch          = 0,
        ArenaMatch          = 1,
        Campaining          = 2,
        /// <summary>
        /// LoadLevel loads skillzArenas[1] for this type, and ShowBanner sends it straight to hero
        /// selection, as it does for QuickMatch.
        /// </summary>
        MultiplayerSkillz   = 3,
    }

    #region Audio

    /// <summary>
    /// PlayClickSound and PlayBackSound play these clips through AudioManager. Next, Back,
    /// ShowBanner and OnTutorial all play them.
    /// </summary>
    [Header("Audios")]
    public AudioClip audioClick;
    public AudioClip audioBack;

    #endregion

    #region Panels

    [Header("Panels")]
    [Space(10)]
    public EZGUIPanelManager mainMenuPanelManager;
    /// <summary>
    /// Next, Back and OnSelectCharacterSlot compare CurrentPanel.name with "MapsPanel" or
    /// "HeroesPanel", so renaming those panels changes the navigation. ShowBanner dismisses this
    /// manager at once.
    /// </summary>
    public EZGUIPanelManager panelManager;
    public EZGUIPanelManager storePanelManager;
    #endregion

    #region Props

    /// <summary>
    /// Start sets this to 3 when the cards system is on, otherwise to the level of the
    /// highest-level hero. CheckEnableQuickMatch unlocks quick match only at 3 or more.
    /// </summary>
    public int accountLevel;

    /// <summary>
    /// Unless the build has no IAP, ShowBanner moves this button to local z -2000 when the
    /// selection screens open.
    /// </summary>
    public Transform storeButtonBack;

    #endregion

    #region Match

    [Header("Maps")]
    [Space(10)]
    public MapsAttributesController     selectedMap;
    /// <summary>
    /// Start replaces this with campaign entry -2 when that entry exists and is flagged as quick
    /// match. LoadLevel loads it for every QuickMatch game.
    /// </summary>
    public MapsAttributesController     quickMatchMap;
    /// <summary>
    /// Start replaces this with campaign entry -1 when that entry has the TUTORIAL objective.
    /// LoadLevel(true) always loads this map.
    /// </summary>
    public MapsAttributesController     tutorialMap;
    /// <summary>
    /// Maps an item name to the count bought. BuyItemPack adds to it and saves it, and
    /// GetItemsQuantity reads it.
    /// </summary>
    public IDictionary<string, int>     alreadyBought   = new Dictionary<string, int>();

    /// <summary>
    /// A placeholder hero for empty slots. OnDeselectHero puts it back into a slot.
    /// </summary>
    public HeroStats                     emptyPlayer;
    /// <summary>
    /// Awake sets this to three placeholders, and Start then copies the first three heroes of the
    /// sorted allHeroes list into it. allHeroes must therefore hold at least three heroes by Start.
    /// </summary>
    public HeroStats[]                   defaultSelectedHeroes;
    /// <summary>
    /// Its length comes from the inspector, and Start fills each slot from allHeroesFixed. That
    /// list must hold at least that many entries.
    /// </summary>
    public HeroStats[]                   defaultSelectedHeroesFixed;
    /// <summary>
    /// Indexed by hero slot 0 to 2. OnSelectHero and OnDeselectHero write it, and LoadLevel saves
    /// slot 0, plus slots 1 and 2 when conditions allow.
    /// </summary>
    private HeroStats[]                  selectedHeroes;

    private GameObject[]                                  skill;
    /// <summary>
    /// OnSelectCharacterSlot stores the slot here while the heroes panel is current.
    /// </summary>
    private int                                           indexHero = 0;
    [Header("Items")]
    [Space(10)]
    public Skill                emptyItem;
    /// <summary>
    /// CheckRefundItems turns these items into a gold and crystal refund, deletes their saved
    /// quantities and then empties the list.
    /// </summary>
    public List<Skill>          allItems                = new List<Skill>();
    /// <summary>
    /// The pool that CheckAutoItemSelect and OnSelectItem draw owned items from. itemQuantity
    /// decides whether an item can be auto-picked.
    /// </summary>
    public List<Skill>          allOwnedItemsV2         = new List<Skill>();
    /// <summary>
    /// GetItem searches this list by ItemAutoID.
    /// </summary>
    public List<Skill>          allItemsV2              = new List<Skill>();
    /// <summary>
    /// Three item slots, set up in Awake and saved by LoadLevel under PLAYER_TAKEN_ITEM_PREFIX plus
    /// the slot index.
    /// </summary>
    private Skill[]             m_selectedItems;
    /// <summary>
    /// The slot cursor for item selection. OnSelectItem clamps it to the last slot before writing,
    /// so an out-of-range value from OnSelectItemSlot ends up on slot 2.
    /// </summary>
    private byte                m_itemIndex             = 0;
    /// <summary>
    /// A scratch flag shared by CheckAutoItemSelect and OnSelectItem. Each method clears it when it
    /// starts.
    /// </summary>
    private bool                found                   = false;

    public int                  receivedCrystals        = 0;
    public int                  receivedGold            = 0;

    /// <summary>
    /// Raised through ActionExtensions.Fire: onMapSelection by ChangeToPanelMaps, onHeroSelection
    /// by ChangeToPanelHeroes and onCurrencyUpdate by UpdateGold.
    /// </summary>
    public event Action         onMapSelection;
    public event Action         onHeroSelection;

    public event Action         onCurrencyUpdate;

    #region Maps

    private Transform                   selectedItemSprite;
    private Transform                   selectedHeroSprite;

    private UIScrollList                m_mapScroller;
    private UIScrollList                m_itemsScroller;
    public  float                       mapListIndex;
    /// <summary>
    /// Start sets this to the campaign map one past the unlocked level count, or to the last
    /// unlocked map when no next one exists. Next compares its id with USE_FREE_LEVELS to decide
    /// whether to offer the unlock-all purchase.
    /// </summary>
    public  MapsAttributesController    firstMap;
    /// <summary>
    /// The campaign map stored at Profile's lastCampainingSeen index.
    /// </summary>
    public  MapsAttributesController    lastMap;
    /// <summary>
    /// When arena play is past the prematch count, CheckAutoMapSelect takes this card's arenaInfo
    /// as the map and marks the card selected.
    /// </summary>
    public NGArenaCard firstArenaCard;

    /// <summary>
    /// Decides which map LoadLevel loads and how Back and ShowBanner move between panels.
    /// </summary>
    private MatchType                   m_matchType;

    public UIScrollList mapScroller { get { return m_mapScroller; } }
    public UIScrollList itemScroller { get { return m_itemsScroller; } }

    #endregion

    #endregion

    /// <summary>
    /// Stays null when no object named "Analytics" is found in Awake. LoadLevel calls it for every
    /// non-tutorial match.
    /// </summary>
    private Analytics analytics;

    #region Quick Match

    [Header("QuickMatch")]
    [Space(10)]
    public EZGUIButton      quickMatchButton;
    public Renderer         quickMatchLocker;
    /// <summary>
    /// Awake destroys the objects in these arrays according to the version, IAP and Play Services
    /// constants.
    /// </summary>
    public GameObject[]     notInPremium;
    public GameObject[]     notInChina;
    public GameObject[]     notInMultiplayer;
    public GameObject[]     notInPixtel;
    public GameObject[]     onlyInPlayServices;
    public GameObject[]     noAds;
    /// <summary>
    /// Deactivated, not destroyed, in every version except PIXTEL.
    /// </summary>
    public GameObject       smsButton;

    #endregion

    #region Others

    /// <summary>
    /// Awake finds this on "OptionsAnchor" when it is not assigned. UpdateGold, Quit, the store
    /// callback and the date check all go through it.
    /// </summary>
    public Options          options;

    public SpriteText       storeBtnText;
    public SpriteText       quickMatchLockText;

    public Material[]       itemCardMaterials       = null;

    #endregion

    #region Popup
    /// <summary>
    /// CheckHeroesScrollArrow looks this up by name when it is unset and sends it "ShowMessage"
    /// through SendMessage.
    /// </summary>
    public GameObject popUpManager;
    #endregion

    #region Trial
    /// <summary>
    /// Looked up on the "TrialManager" object when it is unassigned, both in Awake and again in
    /// CheckHeroesScrollArrow.
    /// </summary>
    public TrialManager trialManager;
    #endregion

    /// <summary>
    /// Awake always destroys this object.
    /// </summary>
    public GameObject restorePurchases;

    #region Getters/Setters

    /// <summary>
    /// Returned by NGSetupMatch.Init in Start. Next, Back, the panel switches and UpdateGold
    /// dereference it, so they need Start to have run.
    /// </summary>
    NGSetupMatch m_nguiUI;

    public Skill[] selectedItems { get { return m_selectedItems; } }

    public byte itemIndex { get { return m_itemIndex; } }
    #endregion

    /// <summary>
    /// Returns the bought count for a name, or 0 when the name was never bought. For example,
    /// GetItemsQuantity("x") is 0 until BuyItemPack("x", 3) makes it 3.
    /// </summary>
    public int GetItemsQuantity(string key)
    {
        return alreadyBought.ContainsKey(key) ? alreadyBought[key] : 0;
    }

    /// <summary>
    /// Once true, Next, ShowBanner and ChangeToPanelMaps no longer call AdsManager.DisplayAd.
    /// MapSelectionRoutine also sets it whenever it shows a popup.
    /// </summary>
    private bool m_ads;

    /// <summary>
    /// Set to "main", "maps", "heroes" or "items" as panels change. Back sets it to "heroes" when
    /// it closes a skin view.
    /// </summary>
    public static string menuState;

    /// <summary>
    /// The popup flag from the previous update, kept one frame behind by LateUpdate.
    /// </summary>
    private static bool m_lastUIPopup = false;
    /// <summary>
    /// False while a UIPopup is on screen and either no SetUpMatch instance exists or the popup was
    /// already up last frame, or while the current NGUI panel is a ChestUI that is on screen. In
    /// the first frame a popup opens, with an instance present and m_lastUIPopup still false, this
    /// stays true.
    /// </summary>
    public static bool canTouchEzGUI
    {
        get {
            return !((UIPopup.inScreen && (Singleton<SetUpMatch>.instance == null || m_lastUIPopup)) ||
                (AbsNGUIPanel.current is ChestUI && AbsNGUIPanel.current.inScreen)
                );
        }
    }

    /// <summary>
    /// When set, the next LateUpdate copies the popup state into m_lastUIPopup, which gives the
    /// one-frame delay.
    /// </summary>
    private bool updateLast = false;

    private static byte testArena;

    #region Initialization

    /// <summary>
    /// The order matters here: menuState and the singleton are set up first, then excluded buttons
    /// are destroyed, then references are found, and last the slot placeholders and the back-button
    /// action are set.
    /// </summary>
    protected override void Awake()
    {
        menuState = "main";
        base.InitSinglenton(false);

        // FULL and PIXTEL builds without multiplayer remove the multiplayer-only buttons.
        if ((Constants.VERSION == Constants.VERSIONS.FULL) || (Constants.VERSION == Constants.VERSIONS.PIXTEL))
            if (!Constants.MULTIPLAYER_ON)
                foreach (GameObject btn in notInMultiplayer)
                    Destroy(btn);

        if (Constants.VERSION == Constants.VERSIONS.PREMIUM)
            foreach (GameObject btn in notInPremium)
                Destroy(btn);

        if (Constants.VERSION == Constants.VERSIONS.PIXTEL)
            foreach (GameObject btn in notInPixtel)
                Destroy(btn);

        // This loop is the only one here that skips null entries before destroying.
        if (Constants.NO_ADS_BUTTON)
            foreach (GameObject btn in noAds)
                if (btn != null) {
                    Destroy(btn);
                }

        if (Constants.VERSION != Constants.VERSIONS.PIXTEL)
        {
            smsButton.SetActive(false);
        }

        if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.CHINA)
        {
            foreach (GameObject btn in notInChina)
            {
                // In China IAP builds, an object named exactly "Multiplayer" is kept even when it
                // is listed in notInChina.
                if (btn.name != "Multiplayer")
                {
                    Destroy(btn);
                }
            }
        }

        if (!Constants.USEPLAYSERVICES)
            foreach (GameObject btn in onlyInPlayServices)
                Destroy(btn);

        Destroy(restorePurchases);

        // GameObject.Find only returns active objects, so "OptionsAnchor" must be active when
        // Awake runs.
        if (options == null)
            options = GameObject.Find("OptionsAnchor").GetComponent<Options>();

        if (GameObject.Find("Analytics") != null)
            analytics = GameObject.Find("Analytics").GetComponent<Analytics>();

        if (trialManager == null)
        {
            trialManager = GameObject.Find("TrialManager").GetComponent<TrialManager>();
        }

        // All three arrays have exactly three slots. Next's log and LoadLevel index slots 0, 1 and
        // 2 without checking the length.
        defaultSelectedHeroes = new HeroStats[] { emptyPlayer, emptyPlayer, emptyPlayer };
        // Lets the game keep running while the application is not in focus.
        Application.runInBackground = true;
        selectedHeroes = new HeroStats[] { emptyPlayer, emptyPlayer, emptyPlayer };
        m_selectedItems = new Skill[] { emptyItem, emptyItem, emptyItem };
        // The device back button quits from the main menu until ShowBanner switches it to Back.
        BackButtonManager.instance.SetButtonFunction(Quit);
    }

    #endregion

    #region Startup

    /// <summary>
    /// Needs the NGSetupMatch singleton, MapInformation.campaining and the hero lists to be ready
    /// before it runs.
    /// </summary>
    void Start()
    {
        if (storeBtnText != null)
        {
            if (Constants.VERSION == Constants.VERSIONS.PREMIUM)
            {
                storeBtnText.Text = Strings.MENU_GET_MORE_PREMIUM;
            }
            else
            {
                storeBtnText.Text = Strings.MENU_GET_MORE;
            }
        }

        // When the build has no IAP, the store callback is null.
        m_nguiUI = Singleton<NGSetupMatch>.instance.Init(
            new EventDelegate(new EventDelegate.Callback(Next)),
            new EventDelegate(new EventDelegate.Callback(Back)),
            Constants.NO_IAP ? null : new EventDelegate(new EventDelegate.Callback(options.ShowStore))
            );

        // Both arrow objects are destroyed at start.
        Destroy(scrollLeftArrow);
        Destroy(scrollRightArrow);

        if (MapInformation.campaining.ContainsKey(-2) && MapInformation.campaining[-2].isQuickMatch)
            quickMatchMap = MapInformation.campaining[-2];

        if (MapInformation.campaining.ContainsKey(-1) &&
            MapInformation.campaining[-1].primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL)
            tutorialMap = MapInformation.campaining[-1];

        // The unlocked count is cast to sbyte and then bumped to look up the next map. With 4
        // unlocked levels it tries key 5, and if key 5 is missing it steps back and uses map 4.
        sbyte index = (sbyte)MapInformation.unlockedCampainingLevels;
        if (!MapInformation.campaining.ContainsKey(++index)) {
            index--;
        }
        firstMap = MapInformation.campaining[index];
        lastMap = MapInformation.campaining[(sbyte)Profile.instance.lastCampainingSeen];
        // Starts with the "empty" sentinel so that the first OnSelectMap advances the flow.
        selectedMap = new MapsAttributesController();
        selectedMap.stageName = "empty";
        Profile.instance.Save(SaveKey.HEROES_SELECTED_AUTOMOTIC, 0, true);

        // Sorting has to come first, because the defaults below take the first three heroes of the
        // sorted list.
        SortHeroesList();
        for (var i = 0; i < defaultSelectedHeroes.Length; i++)
        {
            defaultSelectedHeroes[i] = HeroSelectionTemplate.allHeroes[i];
        }
        for (var i = 0; i < defaultSelectedHeroesFixed.Length; i++)
        {
            defaultSelectedHeroesFixed[i] = HeroSelectionTemplate.allHeroesFixed[i];
        }

        accountLevel = Constants.CARDS_SYSTEM ? 3 : HeroSelectionTemplate.GetHighestLevelHero().levelCurrent;

        UpdateGold();
        CheckEnableQuickMatch();
        CheckEnableQuickMatch();
        // These calls are made by name through Invoke about 0.63 s later, and IapSubFailed about
        // 0.42 s later. Renaming one of these methods makes its call fail at runtime, not at
        // compile time.
        Invoke("CheckBackToMapScreen", .63f);

        Invoke("StartMusic", .63f);
        Invoke("PresageInterestial", .63f);

        Invoke("IapSubFailed", .42f);
    }

    /// <summary>
    /// Subscribes to the static Constants.onUnlock only while enabled. OnDisable removes the
    /// handler, so the static event does not call a disabled or destroyed menu.
    /// </summary>
    private void OnEnable()
    {
        Constants.onUnlock += OnUnlock;
    }

    private void OnDisable()
    {
        Constants.onUnlock -= OnUnlock;
    }

    /// <summary>
    /// Rechecks the quick-match lock whenever an unlock is reported.
    /// </summary>
    private void OnUnlock()
    {
        CheckEnableQuickMatch();
    }

    #endregion Startup

    /// <summary>
    /// The first pick, made while the sentinel is still set, stores the map and calls Next to move
    /// on. Later picks only replace the map.
    /// </summary>
    public void OnSelectMap(MapsAttributesController attributes)
    {
        if (selectedMap.stageName != "empty")
            selectedMap = attributes;
        else
        {
            selectedMap = attributes;
            Next();
        }
    }

    #region Canvas

    /// <summary>
    /// When m_lastUIPopup differs from whether a UIPopup instance exists (Unity's object-to-bool
    /// test), it sets updateLast. On the next LateUpdate it copies UIPopup.inScreen into
    /// m_lastUIPopup.
    /// </summary>
    void LateUpdate()
    {
        if (updateLast)
        {
            m_lastUIPopup = UIPopup.inScreen;

            updateLast = false;
        }
        else
        {
            if (m_lastUIPopup != (bool)UIPopup.instance)
            {
                updateLast = true;
            }
        }
    }

    #endregion

    #region Audio

    public void PlayClickSound()
    {
        AudioManager.instance.Play(audioClick);
    }

    public void PlayBackSound()
    {
        AudioManager.instance.Play(audioBack);
    }

    #endregion

    private void ShowOfferWall()
    {
    }

    private void PresageInterestial()
    {
    }

    /// <summary>
    /// Sorts the heroes list so that heroes of a higher level with trial time left move ahead of lower level ones.
    /// </summary>
    public void SortHeroesList()
    {
        if (HeroSelectionTemplate.allHeroes.Count <= 0)
        {
            return;
        }
        // For each i from the end, it compares the hero at i with every earlier j and swaps when
        // the hero at i has a higher level and a positive saved "<name>_trial" value. For example,
        // [A level 1, B level 3 with trial 5] becomes [B, A]. A hero without trial time is only
        // moved by being swapped with one that has it.
        for (int i = HeroSelectionTemplate.allHeroes.Count - 1; i > 0; i--)
        {
            for (int j = 0; j < i; j++)
            {
                if (HeroSelectionTemplate.allHeroes[i].levelCurrent > HeroSelectionTemplate.allHeroes[j].levelCurrent
                    && Profile.instance.RestoreInt(HeroSelectionTemplate.allHeroes[i].sName + "_trial") > 0)
                {
                    HeroStats tmp = HeroSelectionTemplate.allHeroes[i];
                    HeroSelectionTemplate.allHeroes[i] = HeroSelectionTemplate.allHeroes[j];
                    HeroSelectionTemplate.allHeroes[j] = tmp;
                }
            }
        }
    }

    /// <summary>
    /// Saves IAP_BEING_RESTORED as 1 before starting the menu music.
    /// </summary>
    public void StartMusic()
    {
        Profile.instance.Save(SaveKey.IAP_BEING_RESTORED, 1, true);
        AudioManager.instance.PlayMusic(false);
    }

    private void IapSubFailed()
    {
    }

    /// <summary>
    /// Quick match needs both IAP unlocked and accountLevel of at least 3. In the locked branch,
    /// the lock text shows HUD_LV + "3" only when IAP is not unlocked, and is blank otherwise.
    /// </summary>
    public void CheckEnableQuickMatch()
    {
        if (quickMatchButton == null) return;

        if (IAPManager.instance.unlocked && accountLevel >= 3)
        {
            quickMatchButton.SetControlState(EZGUIButton.CONTROL_STATE.Default);
            quickMatchLocker.enabled = false;
            if (quickMatchLockText != null)
            {
                quickMatchLockText.Text = string.Empty;
            }
        }
        else
        {
            quickMatchButton.SetControlState(EZGUIButton.CONTROL_STATE.Disabled);
            quickMatchLocker.enabled = true;
            if (quickMatchLockText != null)
            {
                quickMatchLockText.Text = (IAPManager.instance.unlocked ? string.Empty : Strings.HUD_LV + "3");
            }
        }
    }

    /// <summary>
    /// Reads the four "came back from" flags. After a campaign, tutorial or arena match it reopens
    /// selection through ShowBanner. After a quick match only, it just clears the flags. With none
    /// set, it runs the date-time check. For example, with tutorial = 1 and campaign mode off, the
    /// type becomes ArenaMatch.
    /// </summary>
    public void CheckBackToMapScreen()
    {
        bool quick = Profile.instance.RestoreInt(SaveKey.GAMEFLOW_FROM_QUICKMATCH) == 1;
        bool camp = Profile.instance.RestoreInt(SaveKey.GAMEFLOW_FROM_CAMPAIGN) == 1;
        bool arena = Profile.instance.RestoreInt(SaveKey.GAMEFLOW_FROM_ARENAMATCH) == 1;
        bool tuto = Profile.instance.RestoreInt(SaveKey.GAMEFLOW_FROM_TUTORIAL) == 1;
        if (quick || camp || tuto || arena)
        {
            if (camp || tuto || arena)
            {
                if (camp || (tuto && Constants.GAME_MODES.HasFlagY(Constants.GameModes.CAMPAINING)))
                    m_matchType = MatchType.Campaining;
                else if (arena || tuto)
                    m_matchType = MatchType.ArenaMatch;
                ShowBanner();
            }
            
            // All four flags are reset so that the next launch does not reopen selection again.
            Profile.instance.Save(SaveKey.GAMEFLOW_FROM_CAMPAIGN, 0, true);
            Profile.instance.Save(SaveKey.GAMEFLOW_FROM_QUICKMATCH, 0, true);
            Profile.instance.Save(SaveKey.GAMEFLOW_FROM_ARENAMATCH, 0, true);
            Profile.instance.Save(SaveKey.GAMEFLOW_FROM_TUTORIAL, 0, true);
        }
        else {
            options.CheckAutoDateTime();
        }

        // The popup sequence always runs, whichever branch was taken above.
        StartCoroutine(CheckBackToMapScreenRoutine());
    }

    /// <summary>
    /// Shows one-time popups one after another. Before each step it waits for the end of a frame
    /// and then polls on fixed updates until canTouchEzGUI is true, so that popups do not stack.
    /// </summary>
    private IEnumerator CheckBackToMapScreenRoutine()
    {
        WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();
        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        yield return waitFrame;

        while (!canTouchEzGUI) { yield return wait; }

        // NEW 01
        if (Profile.instance.RestoreInt(SaveKey.NEW01_DISPLAYED) != 1)
        {
            // Shown only when GAMEFLOW_PLAYTIMES exists, which LoadLevel creates on the first
            // match. The flag is saved either way, so a new install never sees this message.
            if (PlayerPrefs.HasKey(SaveKey.GAMEFLOW_PLAYTIMES))
                UIPopup.instance.Message(Strings.MENU_NEW01, Strings.POPUP_OK);
            Profile.instance.Save(SaveKey.NEW01_DISPLAYED, 1, true);
        }

        yield return waitFrame; 

        while (!canTouchEzGUI) { yield return wait; }

        // Refund items
        int[] refund = CheckRefundItems();

        if (refund[0] + refund[1] > 0)
        {
            UIPopup.instance.RefoundMessage(Strings.TUTO_REFUND_POWERUPS, Strings.POPUP_OK, refund);
            Profile.instance.AddGold(refund[0]);
            Profile.instance.AddCrystals(refund[1]);
        }

        yield return waitFrame;

        while (!canTouchEzGUI) { yield return wait; }

        // New
        if (Profile.instance.RestoreInt(SaveKey.NEW03_DISPLAYED) == 1)
        {
            // Runs only when NEW03_DISPLAYED is 1. It is set to 2 at once, so the gift is granted
            // one time. Trophies depend on the top hero level: 900 at level 8 or more, 500 at
            // levels 4 to 7, and none below 4.
            int level = HeroSelectionTemplate.GetHighestLevelHero().levelCurrent;
            if (DebugU.enabled) Debug.Log("NEW: level:" + level);
            Profile.instance.Save(SaveKey.NEW03_DISPLAYED, 2, true);
            sbyte currChest = Profile.instance.AddChest((byte)ChestInfo.ChestType.ROYAELTY, Profile.instance.LastArenaTag, string.Empty);
            // A negative slot from AddChest skips marking a new chest.
            if (currChest >= 0) { ChestUI.SetNewChest((byte)currChest); }
            Profile.instance.AddGold(1400);
            Profile.instance.AddCrystals(70);
            Melmera.Game.GameTimer timer1 = Melmera.Game.GameTimerManager.instance.GetTimer("freeChest");
            timer1.Set(2);
            if (level >= 8)
            {
                Profile.instance.AddTrophies(900);
            }
            else if (level >= 4)
            {
                Profile.instance.AddTrophies(500);
            }
            UpdateGold();

            UIPopup.instance.New3(delegate
            {
                UIPopup.instance.Rewards3(null);
            });

        }

        yield return waitFrame;

        while (!canTouchEzGUI) { yield return wait; }

        if (PlayerPrefs.HasKey("controlSchemePopup"))
        {
            // The key is deleted before the popup shows, so the question appears only once.
            // Picking the joystick option saves CONTROL_SCHEME as 1, and the touch option has no
            // callback.
            PlayerPrefs.DeleteKey("controlSchemePopup");
            if (UIPopup.instance != null) { UIPopup.instance.TwoOptions(Strings.MENU_JOYSTICK_POPUP, Strings.MENU_JOYSTICK_POPUP_JOYSTICK, Strings.MENU_JOYSTICK_POPUP_TOUCH, delegate
            {
                PlayerPrefs.SetInt(SaveKey.CONTROL_SCHEME, 1);
            }, null); }
        }

        yield return waitFrame;

        while (!canTouchEzGUI) { yield return wait; }

        // Update unlocked hero from update
        if (Profile.instance.HasKey(SaveKey.GAMEFLOW_STAGE_HERO_UNLOCKED))
        {
            if (UIPopup.instance != null) { UIPopup.instance.UnlockedHero(Strings.MENU_HERO_UNLOCKED, Strings.POPUP_OK,
                HeroSelectionTemplate.GetHeroStats((byte)Profile.instance.RestoreInt(SaveKey.GAMEFLOW_STAGE_HERO_UNLOCKED))); }
            Profile.instance.DeleteKey(SaveKey.GAMEFLOW_STAGE_HERO_UNLOCKED);
        }

        yield return waitFrame;
    }

    /// <summary>
    /// Moves one step forward. From items, it starts the match, after asking first if every chest
    /// slot is full. From heroes, it fills the next slot or moves on to items. From maps or arenas,
    /// it picks a map and opens heroes. If both the hero and item views are on screen, the hero
    /// branch runs.
    /// </summary>
    public void Next()
    {
        var itemMenuWasOpened = m_nguiUI.itemSelectionUI.inScreen;
        var charMenuWasOpened = m_nguiUI.charSelectionUI.inScreen;
        if (charMenuWasOpened || itemMenuWasOpened)
        {
            if (!charMenuWasOpened)
            {
                if (Profile.instance.GetFreeChestSlot() < 0) {
                    UIPopup.instance.TwoOptions(Strings.POPUP_CHEST_SLOTS_FULL_TEXT,
                        Strings.ANDROID_DATE_TIME_WARN_YES, Strings.POPUP_CANCEL,
                        () => {
                            // CheckRewardedVideoItem returns true when it takes over. LoadLevel
                            // then runs later as its callback, not here.
                            if (m_nguiUI.itemSelectionUI.CheckRewardedVideoItem(() => LoadLevel()))
                                return;
                            LoadLevel();
                        }, null, Strings.POPUP_CHEST_SLOTS_FULL_TITLE);
                } else if (!m_nguiUI.itemSelectionUI.CheckRewardedVideoItem(() => LoadLevel()))
                    LoadLevel();
            }
            else
            {
                var _heroStatsTable = m_nguiUI.charSelectionUI;
                if (_heroStatsTable.heroSelected)
                {
                    // With multiple heroes enabled, the player stays on this screen until
                    // charSelectionUI reports it has finished selecting, moving one slot at a
                    // time.
                    if (Constants.USE_MULTI_HEROES && !_heroStatsTable.finishSelecting)
                    {
                        _heroStatsTable.OnHeroSlot(_heroStatsTable.nextSelectionSlot);
                        CheckAutoHeroesSelect();
                    }
                    else
                    {
                        Debug.Log
                            ("Heroes: " + selectedHeroes[0].AutoID + "." + selectedHeroes[0].sName +
                            ", " + selectedHeroes[1].AutoID + "." + selectedHeroes[1].sName +
                            ", " + selectedHeroes[2].AutoID + "." + selectedHeroes[2].sName +
                            "\nMap: " + selectedMap.id +

                            "\nHeroes unlocked " + HeroSelectionTemplate.unlockHeroesCount);
                        ChangeToPanelItems();
                        _heroStatsTable.Back();
                    }
                }
                else
                {
                    CheckAutoHeroesSelect();
                }
            }
        }
        else
        {
            if ((panelManager.CurrentPanel != null && panelManager.CurrentPanel.name.Equals("MapsPanel")) || m_nguiUI.arenaSelectionUI.inScreen)
            {
                // With no map chosen, the first campaign map past the free-level limit, and maps
                // not unlocked, Next opens the unlock-all purchase and does not advance.
                if ((selectedMap.stageName == "empty") && (firstMap.id > Constants.USE_FREE_LEVELS) && !Constants.UNLOCKED)
                {
					IAPReferences.UnlockAllMaps ();
                }
                else {
                    CheckAutoMapSelect();

                    if (!m_ads)
                    {
                        m_ads = true;
                        AdsManager.DisplayAd();
                    }
                    ChangeToPanelHeroes();
                    CheckAutoHeroesSelect(true);
                }
            }
        }

        PlayClickSound();
    }

    /// <summary>
    /// Moves one step back. The first branch leaves selection for the main menu: for quick match it
    /// does so from heroes without a selected hero or from items, and for any mode from the map or
    /// arena view when neither the hero nor item view is open. Otherwise it closes an overlay, a
    /// hero or an item, or goes back one panel.
    /// </summary>
    public void Back()
    {
        var _heroStatsTable = m_nguiUI.charSelectionUI;
        var _itemsTable = m_nguiUI.itemSelectionUI;
        var _itemsTableWasOpened = _itemsTable.inScreen;
        var _charactersTableWasOpened = _heroStatsTable.inScreen;
        if ((((_charactersTableWasOpened && !_heroStatsTable.heroSelected) || _itemsTableWasOpened) && m_matchType == MatchType.QuickMatch) ||
            (((panelManager.CurrentPanel != null && panelManager.CurrentPanel.name == "MapsPanel") || m_nguiUI.arenaSelectionUI.inScreen) &&
            !_charactersTableWasOpened && !_itemsTableWasOpened))
        {
            // For quick match, the map panel state is restored before hiding, so the next
            // ShowBanner starts clean.
            if (m_matchType == MatchType.QuickMatch)
            {
                // Back to map selection
                ChangeToPanelMaps();
            }
            m_nguiUI.arenaSelectionUI.Display(false);
            menuState = "main";
            m_nguiUI.mainMenu.Display(true);
            m_nguiUI.Display(false);
            // Gives the device back button back to Quit, reversing what ShowBanner set.
            BackButtonManager.instance.SetButtonFunction(Quit);
        }
        else
        {
            if (_charactersTableWasOpened)
            {
                // A skin or skill-info overlay is closed by itself first, and the panel is kept.
                if (Singleton<NGSetupMatch>.instance.charSelectionUI.skinSelectionInScreen ||
                    Singleton<NGSetupMatch>.instance.charSelectionUI.skillInfoInScreen)
                {
                    if (Singleton<NGSetupMatch>.instance.charSelectionUI.skinSelectionInScreen)
                    {
                        menuState = "heroes";
                    }
                    _heroStatsTable.Back();
                    return;
                }

                if (_heroStatsTable.heroSelected || _heroStatsTable.unlockCard)
                {
                    _heroStatsTable.Back();
                }
                ChangeToPanelMaps();
            }
            else
            {
                if (_itemsTableWasOpened)
                {
                    if (_itemsTable.itemSelected)
                    {
                        _itemsTable.Back();
                    }
                    ChangeToPanelHeroes();
                }
            }
        }
        PlayBackSound();
    }

    /// <summary>
    /// Changes nothing when a map is already chosen. Arena mode takes the first arena card once
    /// prematchCount reaches PREMATCH_AMOUNT, and arena -2 before that. Campaign mode takes the
    /// current campaign map. QuickMatch keeps the sentinel, because LoadLevel uses quickMatchMap
    /// for that mode.
    /// </summary>
    public void CheckAutoMapSelect()
    {
        Debug.Log(string.Format("check auto map {0} {1}", selectedMap.stageName, selectedMap.id));
        if (selectedMap.stageName == "empty")
            switch (m_matchType)
            {
                case MatchType.ArenaMatch:
                    if (Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT)
                    {
                        selectedMap = (MapsAttributesController)firstArenaCard.arenaInfo;
                        firstArenaCard.Selected(true);
                    }
                    else
                    {
                        selectedMap = (MapsAttributesController)MapInformation.arenas[-2];
                    }
                    break;
                case MatchType.Campaining:
                    selectedMap = m_nguiUI.arenaSelectionUI.campainingCurMap;
                    break;
            }
        Debug.Log(string.Format("check auto map {0} {1} {2}", selectedMap.stageName, selectedMap.id, selectedMap.isArenaMatch));
    }

    public void CheckAutoItemSelect()
    {
        found = false;

        for (int i = 0; i < m_selectedItems.Length; i++)
        {
            // During the Heroes interface tutorial, slot 0 is forced to the owned item with
            // ItemAutoID 8 if its quantity is positive, and stays unchanged otherwise.
            if (i == 0 && Singleton<InterfaceTutorial>.hasInstance && Singleton<InterfaceTutorial>.instance.showingTutorial &&
                Singleton<InterfaceTutorial>.instance.curType == InterfaceTutorial.TutorialType.Heroes)
            {
                for (int j = 0; j < allOwnedItemsV2.Count; j++)
                {
                    if (allOwnedItemsV2[j].ItemAutoID == 8 && allOwnedItemsV2[j].itemQuantity > 0) {
                        m_selectedItems[i] = allOwnedItemsV2[j];
                        break;
                    }
                }
            }
            else if (m_selectedItems[i].sName == emptyItem.sName)
            {
                // An empty slot takes the first owned item that has stock and is not already in
                // slots 0 to i. For example, with slots [Bomb, empty, empty] and owned items
                // Bomb(2), Shield(0) and Heal(1), the result is [Bomb, Heal, empty].
                for (int j = 0; j < allOwnedItemsV2.Count; j++)
                {
                    // Check if we already have this buyed power up
                    for (int k = i; k >= 0; k--)
                    {
                        if (m_selectedItems[k].sName == allOwnedItemsV2[j].sName)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found || allOwnedItemsV2[j].itemQuantity <= 0)
                    {
                        found = false;
                    }
                    else
                    {
                        m_selectedItems[i] = allOwnedItemsV2[j];
                        break;
                    }
                }
            }
        }

        UpdateItemSlots(true);
    }
    
    /// <summary>
    /// A linear search. Returns null when no item has this autoId.
    /// </summary>
    public Skill GetItem(byte autoId)
    {
        for (int j = 0, count = allItemsV2.Count; j < count; j++)
        {
            if (allItemsV2[j].ItemAutoID == autoId)
            {
                return allItemsV2[j];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns {gold, crystals}. Outside PREMIUM, each unit is priced in gold when its gold price
    /// is above 0, otherwise in crystals. Passive items use the price at index j for each of their
    /// itemQuantity units. Other items use index 0 times the quantity. For example, crystal price 5
    /// with quantity 3 adds 15 crystals.
    /// </summary>
    public int[] CheckRefundItems()
    {
        // Array: {gold quantity, crystals quantity}
        int[] r = new int[2];

        // Check local refund
        for (int i = 0; i < allItems.Count; i++)
        {
            bool useGold = Constants.VERSION != Constants.VERSIONS.PREMIUM;
            bool calculated = false;
            Skill item = allItems[i];

            if (item.isPassive)
            {

                // Passive items need price arrays at least itemQuantity long. Two units with gold
                // prices [100, 200] add 300 gold.
                for (int j = 0, count = item.itemQuantity; j < count; j++)
                {
                    if (useGold)
                    {
                        calculated = item.itemGold[j] > 0;
                        r[calculated ? 0 : 1] += calculated ? item.itemGold[j] : item.itemCrystal[j];
                    }
                    else
                    {
                        r[0] += item.itemPremiumGold[j];
                    }
                }
            }
            else
            {
                // Non-passive items are expected to have a single price. Any extra entries are
                // only logged.
                if (item.itemGold.Length > 1 || item.itemCrystal.Length > 1)
                {
                    Debug.Log("SOMETHING IS WRONG: " + item.sName);
                }

                if (useGold)
                {
                    calculated = item.itemGold[0] > 0;
                    r[calculated ? 0 : 1] += (calculated ? item.itemGold[0] : item.itemCrystal[0]) * item.itemQuantity;
                }
                else
                {
                    r[0] += item.itemPremiumGold[0];
                }
            }

            // Deletes each item's saved quantity and clears the list, so a second call returns {0,
            // 0}.
            Profile.instance.DeleteKey(SaveKey.ITEM_QUANTITY_PREFIX + item.sName);
            allItems[i] = null;
        }

        allItems.Clear();

        return r;
    }

    /// <summary>
    /// Passes the call on to the hero selection UI. checkAll is true when coming from the map
    /// screen.
    /// </summary>
    public void CheckAutoHeroesSelect(bool checkAll = false)
    {
        m_nguiUI.charSelectionUI.CheckAutoHeroSelect(checkAll);
    }

    /// <summary>
    /// Reads the "_gold" and "_crystals" ints from Profile, converts them to strings, passes them
    /// through Fa.faConvert, sends them to the menu and shop displays, and raises onCurrencyUpdate.
    /// </summary>
    public void UpdateGold()
    {
        options.UpdateGold();
        string coin = Fa.faConvert(Profile.instance.RestoreInt("_gold").ToString());
        string gem = Fa.faConvert(Profile.instance.RestoreInt("_crystals").ToString());
        m_nguiUI.UpdateCurrency(coin, gem);
        m_nguiUI.shopUI.UpdateCurrency(coin, gem);
        Melmera.ActionExtensions.Fire(onCurrencyUpdate);
    }

    /// <summary>
    /// Ignored when the hero has negative trial time and is not playable, or when the hero view is
    /// not on screen. index must be 0 to 2.
    /// </summary>
    public void OnSelectHero(int index, HeroStats heroStats)
    {
        if (heroStats.trialRemaining < 0 && !heroStats.playable) return;
        var uiState = Singleton<NGSetupMatch>.instance;
        if (!uiState.charSelectionUI.inScreen) return;
        selectedHeroes[index] = heroStats;
        selectedHeroes[index].alreadySelected = true;
    }

    public void OnDeselectHero(int index)
    {
        if (!Singleton<NGSetupMatch>.instance.charSelectionUI.inScreen)
            return;
        // The flag is cleared on the outgoing hero before the slot goes back to the placeholder.
        // Swapping these two lines would clear it on emptyPlayer instead.
        selectedHeroes[index].alreadySelected = false;
        selectedHeroes[index] = emptyPlayer;
    }

    /// <summary>
    /// From any panel other than heroes, it picks a map and opens the heroes panel. On the heroes
    /// panel, it only records the slot.
    /// </summary>
    public void OnSelectCharacterSlot(int slot)
    {
        PlayClickSound();

        if (panelManager.CurrentPanel.name != "HeroesPanel")
        {
            CheckAutoMapSelect();
            ChangeToPanelHeroes();
        }
        else
        {
            indexHero = slot;
        }
    }

    /// <summary>
    /// Does nothing while the item selection UI is missing. updateIcons is passed to UpdateSlots.
    /// </summary>
    private void UpdateItemSlots(bool updateIcons)
    {
        if (m_nguiUI.itemSelectionUI != null)
        {
            m_nguiUI.itemSelectionUI.UpdateSlots(updateIcons);
        }
    }

    /// <summary>
    /// A nonzero existing count is increased, and a missing or zero count is replaced. For example,
    /// 2 bought plus 3 gives 5, and 0 plus 3 gives 3, which also resets itemQuantity to 3. The new
    /// total is saved under ITEM_QUANTITY_PREFIX plus the name.
    /// </summary>
    public void BuyItemPack(Skill attributes, int quantity)
    {
        if (alreadyBought.ContainsKey(attributes.sName) && alreadyBought[attributes.sName] != 0)
        {
            alreadyBought[attributes.sName] += quantity;
            attributes.itemQuantity += quantity;
        }
        else
        {
            alreadyBought[attributes.sName] = quantity;
            attributes.itemQuantity = quantity;
        }
        attributes.itemCard.buttonState.ChangeState(GUIButtonState.State.Selected);
        Profile.instance.Save(SaveKey.ITEM_QUANTITY_PREFIX + attributes.sName, alreadyBought[attributes.sName], true);
    }

    /// <summary>
    /// An owned item goes into the first slot that already holds the same name or is empty, and
    /// that slot becomes the cursor. Otherwise the item overwrites the cursor slot. For example,
    /// with slots [A, B, C] and cursor 1, selecting owned D gives [A, D, C].
    /// </summary>
    public void OnSelectItem(Skill attributes)
    {
        found = false;

        if (allOwnedItemsV2.Contains(attributes))
        {
            for (byte i = 0; i < m_selectedItems.Length; i++)
            {
                if (m_selectedItems[i].sName.Equals(attributes.sName))
                {
                    m_selectedItems[i] = attributes;
                    found = true;

                    m_itemIndex = i;
                    break;
                }
                else
                    if (m_selectedItems[i].sName.Equals(emptyItem.sName))
                {
                    m_selectedItems[i] = attributes;

                    m_itemIndex = i;
                    found = true;
                    break;
                }
            }
        }

        if (m_itemIndex >= m_selectedItems.Length)
            m_itemIndex = (byte)(m_selectedItems.Length - 1);

        if (!found)
            m_selectedItems[m_itemIndex] = attributes;

        if (DebugU.enabled) Debug.Log("on select item: " + m_selectedItems.ToStringFull());

        UpdateItemSlots(true);
    }

    /// <summary>
    /// index is a byte, so only the upper bound check matters.
    /// </summary>
    public void OnDeselectItem(byte index)
    {
        if (index < 0 || index >= m_selectedItems.Length)
            return;

        m_selectedItems[index] = emptyItem;

        UpdateItemSlots(false);
    }

    /// <summary>
    /// No bounds check here. OnSelectItem clamps the cursor before writing.
    /// </summary>
    public void OnSelectItemSlot(byte slot)
    {
        m_itemIndex = slot;
        UpdateItemSlots(false);
    }

    public void SMSButon()
    {
    }

    #region Show Panel menu

    /// <summary>
    /// Opens the selection screens. It refreshes currency, maps the back button to Back, hides the
    /// main menu, shows an ad once for quick match, and opens heroes for QuickMatch and
    /// MultiplayerSkillz or maps for the other types.
    /// </summary>
    private void ShowBanner()
    {
        UpdateGold();
        PlayClickSound();
        BackButtonManager.instance.SetButtonFunction(Back);

        if (!Constants.NO_IAP && storeButtonBack != null)
        {
            storeButtonBack.localPosition = new Vector3(
                storeButtonBack.localPosition.x, storeButtonBack.localPosition.y, -2000);
        }

        m_nguiUI.mainMenu.Display(false);

        if (m_matchType == MatchType.QuickMatch && !m_ads)
        {
            m_ads = true;
            AdsManager.DisplayAd();
        }
        panelManager.DismissImmediate();

        if (m_matchType == MatchType.QuickMatch || m_matchType == MatchType.MultiplayerSkillz)
        {
            ChangeToPanelHeroes();
        }
        else
        {
            ChangeToPanelMaps();
        }
    }

    /// <summary>
    /// Requests offerwall credits before the input gate. Then, if the campaign mode flag is set, it
    /// resets the map sentinel and opens the campaign flow.
    /// </summary>
    public void OnCampaining()
    {
        IronSource.Agent.getOfferwallCredits();
        Debug.Log(canTouchEzGUI + " " + Constants.GAME_MODES);
        if (!canTouchEzGUI) return;
        if (Constants.GAME_MODES.HasFlagY(Constants.GameModes.CAMPAINING))
        {
            selectedMap = new MapsAttributesController();
            selectedMap.stageName = "empty";
            m_matchType = MatchType.Campaining;
            ShowBanner();
        }
    }

    /// <summary>
    /// Opens the arena flow with a fresh sentinel map, but only if the arena mode flag is set.
    /// </summary>
    public void OnArena()
    {
        if (!canTouchEzGUI) return;
        if (Constants.GAME_MODES.HasFlagY(Constants.GameModes.ARENA))
        {
            selectedMap = new MapsAttributesController();
            selectedMap.stageName = "empty";
            m_matchType = MatchType.ArenaMatch;
            ShowBanner();
        }
    }

    public void OnSkillzMP()
    {
    }

    #endregion

    /// <summary>
    /// Does nothing while a KeepOnScene instance exists.
    /// </summary>
    public void OnTutorial()
    {
        if (!canTouchEzGUI || KeepOnScene.instance != null) return;

        PlayClickSound();
        LoadLevel(true);
    }

    /// <summary>
    /// Unlike OnCampaining and OnArena, this does not reset selectedMap.
    /// </summary>
    private void OnPlayNow()
    {
        if (!canTouchEzGUI) return;
        m_matchType = MatchType.QuickMatch;
        ShowBanner();
    }

    #region Not enough coins / crystals message

    /// <summary>
    /// A plain message when IAP is locked or absent. Otherwise a choice that opens the store.
    /// </summary>
    public void NotEnoughGoldPopUp()
    {
        if (!IAPManager.instance.unlocked || Constants.NO_IAP)
            UIPopup.instance.Message(Strings.GOLD_NOTENOUGH, Strings.POPUP_OK);
        else
            UIPopup.instance.TwoOptions(Strings.GOLD_NOTENOUGH + Strings.BUY_MORE, Strings.MENU_BUY, Strings.POPUP_CANCEL,
                options.ShowStore, null);
    }

    /// <summary>
    /// Like the gold popup, but adds a free option that plays a rewarded video.
    /// </summary>
    public void NotEnoughCrystalsPopUp()
    {
        if (!IAPManager.instance.unlocked || Constants.NO_IAP)
            UIPopup.instance.Message(Strings.CRYSTALS_NOTENOUGH, Strings.POPUP_OK);
        else
            UIPopup.instance.MoreIAP(Strings.CRYSTALS_NOTENOUGH + Strings.BUY_MORE, Strings.MENU_BUY, Strings.IAP_FREE,
                Strings.POPUP_CANCEL,
                options.ShowStore, RewardedVideo, false);
    }

    public void RewardedVideo()
    {
        AdsManager.DisplayRewardVideo();
    }

    #endregion

    /// <summary>
    /// The tutorial path loads tutorialMap directly. Otherwise the hero and item choices are saved
    /// to Profile, the map for m_matchType is loaded, analytics are sent, and the back button is
    /// reset. Both paths then stop the music and load "initialScene".
    /// </summary>
    private void LoadLevel(bool tutorial = false, bool skillz = false)
    {
        if (tutorial)
        {
            tutorialMap.isArenaMatch = true;
            tutorialMap.LoadMap();
            AnalyticsController.SendLevelPlayed(tutorialMap.isArenaMatch, tutorialMap.id);
            PlayEvents.IncrementLevelPlayEvent(tutorialMap.id);
        }
        else
        {

            // GetInt returns 0 for a missing key, so the first match saves 1.
            // CheckBackToMapScreenRoutine tests for this key.
            int playTimes = PlayerPrefs.GetInt(SaveKey.GAMEFLOW_PLAYTIMES);
            PlayerPrefs.SetInt(SaveKey.GAMEFLOW_PLAYTIMES, playTimes + 1);

            Profile.instance.Save(SaveKey.PLAYER_HERO_1, selectedHeroes[0].AutoID, true);

            if (Constants.USE_MULTI_HEROES)
            {
                // Extra heroes are saved only up to the map's enemy hero count. With 2 enemies,
                // slots 0 and 1 are saved, and slot 2 is not.
                if (selectedMap.enemyHeroes.Count >= 2)
                    Profile.instance.Save(SaveKey.PLAYER_HERO_2, selectedHeroes[1].AutoID, true);

                if (selectedMap.enemyHeroes.Count >= 3)
                    Profile.instance.Save(SaveKey.PLAYER_HERO_3, selectedHeroes[2].AutoID, true);
            }

            // Requires selectedHeroAutoID to have at least three entries.
            HeroSelectionTemplate.lastSelected = new sbyte[]
            {
                (sbyte)m_nguiUI.charSelectionUI.selectedHeroAutoID[0],
                (sbyte)m_nguiUI.charSelectionUI.selectedHeroAutoID[1],
                (sbyte)m_nguiUI.charSelectionUI.selectedHeroAutoID[2],
            };

            if (m_matchType == MatchType.Campaining)
                selectedMap = m_nguiUI.arenaSelectionUI.campainingCurMap;

            for (int i = 0; i < m_selectedItems.Length; i++)
            {
                // Empty slots are saved as 0 and filled slots as their ItemAutoID.
                if (m_selectedItems[i].sName != emptyItem.sName)
                {
                    Profile.instance.Save(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + i, selectedItems[i].ItemAutoID, true);
                }
                else
                {
                    Profile.instance.Save(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + i, 0, true);
                }
            }

            switch (m_matchType)
            {
                case MatchType.QuickMatch:
                    quickMatchMap.LoadMap();
                    break;
                case MatchType.ArenaMatch:
                    selectedMap.LoadMap();

                    AnalyticsController.SendArenaProgression((sbyte)MapInfoLoader.id, AnalyticsController.LevelFinishStatus.STARTED);
                    break;
                case MatchType.Campaining:
                    selectedMap.LoadMap();
                    
                    AnalyticsController.SendCampainingProgression((sbyte)MapInfoLoader.id, AnalyticsController.LevelFinishStatus.STARTED);
                    break;
                case MatchType.MultiplayerSkillz:

                    ((MapsAttributesController)MapInformation.skillzArenas[1]).LoadMap();
                    break;
                default:
                    break;
            }

            // Flurry

            analytics.ClearData();
            // MapInfoLoader is read only after the LoadMap call above.
            analytics.AddData("Character Chosen", selectedHeroes[0].sName);
            analytics.SendData(SaveKey.FLURRY_START_MATCH);

		    //Skin flurry
            analytics.AddData("Skin Chosen", selectedHeroes[0].sName + " " + Profile.instance.RestoreInt(selectedHeroes[0].sName + SaveKey.SKIN_ID));
            analytics.SendData(SaveKey.FLURRY_START_MATCH);

            analytics.AddData("Map Chosen", MapInfoLoader.stageName);
			analytics.SendData(SaveKey.FLURRY_START_MATCH);

            Profile.instance.Save(SaveKey.MAP_SELECTED, MapInfoLoader.stageName, true);
            PlayEvents.IncrementHeroUseEvent(selectedHeroes[0].sName);
            PlayEvents.IncrementLevelPlayEvent(selectedMap.id);
            AnalyticsController.SendLevelPlayed(MapInfoLoader.isArenaMatch, selectedMap.id);
            BackButtonManager.instance.ResetButtonFunction();
		}
        AudioManager.instance.StopMusic();

        // A map with the TUTORIAL objective uses SetLoadingLevel with its flags, and every other
        // map uses SetLoadingLevelTutorial. Both load "initialScene".
        if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL)
            LoadingManager.instance.SetLoadingLevel("initialScene", false, false, true, false);
        else
            LoadingManager.instance.SetLoadingLevelTutorial("initialScene", true);
    }

    /// <summary>
    /// allHeroes is static, so it is cleared and set to null here rather than carried into the next
    /// scene.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (HeroSelectionTemplate.allHeroes != null)
        {
            HeroSelectionTemplate.allHeroes.Clear();
            HeroSelectionTemplate.allHeroes.TrimExcess();
            HeroSelectionTemplate.allHeroes = null;
        }
    }

    #region Arrows

    private void MoveActiveScrollRight()
    {
    }

    private void MoveActiveScrollLeft()
    {
    }

    #endregion

    #region Change Panel

    /// <summary>
    /// Shows map or arena selection. While prematchCount is below PREMATCH_AMOUNT, the type is
    /// forced to ArenaMatch. Campaign resets the map sentinel. The hero view and item slots are
    /// hidden.
    /// </summary>
    private void ChangeToPanelMaps()
    {
        menuState = "maps";
        m_nguiUI.Display(true);
        CheckMapsScrollArrow();
        if (Profile.instance.prematchCount < Constants.PREMATCH_AMOUNT)
            m_matchType = MatchType.ArenaMatch;
        if (m_matchType == MatchType.Campaining)
        {
            selectedMap = new MapsAttributesController();
            selectedMap.stageName = "empty";
        }
        m_nguiUI.arenaSelectionUI.isArena = m_matchType == MatchType.ArenaMatch;
        m_nguiUI.arenaSelectionUI.Display(true);
        // The coroutine runs at once up to its first yield, so any popup it opens sets m_ads
        // before the ad check below, and that ad is then skipped.
        StartCoroutine(MapSelectionRoutine());
        m_nguiUI.charSelectionUI.Display(false);
        m_nguiUI.itemSelectionUI.DisplaySlots(false);

        Melmera.ActionExtensions.Fire(onMapSelection);

        if (!m_ads) {
            m_ads = true;
            AdsManager.DisplayAd();
        }
    }

    /// <summary>
    /// Shows at most one offer popup at a time: daily rewards, then the VIP gem, the week pass and
    /// the store help. Each one waits until neither a popup nor the chest UI is on screen, and each
    /// shown popup marks m_ads.
    /// </summary>
    private IEnumerator MapSelectionRoutine()
    {
        // 1 PopUp de novidade por vez

        if (UIPopup.instance.DailyRewards(true)) { m_ads = true; while (UIPopup.inScreen || Singleton<NGSetupMatch>.instance.chestUI.inScreen) { yield return new WaitForEndOfFrame(); } }

        #region VIP Pass

        if (UIPopup.instance.VipPassDailyGem()) { m_ads = true;
            while (UIPopup.inScreen || Singleton<NGSetupMatch>.instance.chestUI.inScreen)
            { yield return new WaitForEndOfFrame(); } } 

        if (UIPopup.instance.VipWeekPass(false)) { m_ads = true;
            while (UIPopup.inScreen || Singleton<NGSetupMatch>.instance.chestUI.inScreen)
            { yield return new WaitForEndOfFrame(); } } 

        #endregion

        if (UIPopup.instance.HelpIndonesia(Strings.INGAME_STORE, Strings.POPUP_OK, options.ShowStore)) { m_ads = true;
            while (UIPopup.inScreen || Singleton<NGSetupMatch>.instance.chestUI.inScreen)
            { yield return new WaitForEndOfFrame(); } }

        if (Constants.VERSION == Constants.VERSIONS.FULL && Constants.feedbackConfig != null && Constants.feedbackConfig.canBeDisplayed)
        {
            UIPopup.instance.Feedback(delegate
            {
            }, null);
            // Showing feedback clears lastWon on the shared config.
            Constants.feedbackConfig.lastWon = false;

            m_ads = true;
        }
        else if (NGShopStarterPack.isStarterPackActive && !NGShopStarterPack.isStarterPackPopup) { UIPopup.instance.StarterPack();
            // The starter pack popup shows once while isStarterPackPopup stays set. When an ad has
            // already been used, the || skips AdToUnlockAllChests.
            NGShopStarterPack.isStarterPackPopup = m_ads = true; } else { m_ads = m_ads || m_nguiUI.chestUI.AdToUnlockAllChests(); }

        while (UIPopup.inScreen || Singleton<NGSetupMatch>.instance.chestUI.inScreen)
        { yield return new WaitForEndOfFrame(); }

        // Check reward for free chest while battling
        m_nguiUI.chestUI.ShowRewardedVideoCard();

        while (UIPopup.inScreen || Singleton<NGSetupMatch>.instance.chestUI.inScreen)
        { yield return new WaitForEndOfFrame(); }
    }

    /// <summary>
    /// Hides the arena view only for the arena and campaign types, then shows hero selection and
    /// hides the item views.
    /// </summary>
    private void ChangeToPanelHeroes()
    {
        menuState = "heroes";
        m_nguiUI.Display(true);
        if (m_matchType == MatchType.ArenaMatch || m_matchType == MatchType.Campaining)
        {
            m_nguiUI.arenaSelectionUI.Display(false);
        }
        m_nguiUI.charSelectionUI.Display(true);
        m_nguiUI.itemSelectionUI.DisplaySlots(false);
        m_nguiUI.itemSelectionUI.Display(false);
        m_nguiUI.UpdateNextButtonLabel();
        CheckHeroesScrollArrow();
        Melmera.ActionExtensions.Fire(onHeroSelection);
    }

    /// <summary>
    /// CheckHeroesScrollArrow runs first to show any trial-over message, and CheckAutoItemSelect
    /// then fills the empty item slots.
    /// </summary>
    private void ChangeToPanelItems()
    {
        menuState = "items";
        m_nguiUI.Display(true);
        m_nguiUI.charSelectionUI.Display(false);
        m_nguiUI.itemSelectionUI.Display(true);
        m_nguiUI.itemSelectionUI.DisplaySlots(true);
        UpdateItemSlots(true);
        m_nguiUI.UpdateNextButtonLabel();
        CheckHeroesScrollArrow();
        CheckAutoItemSelect();
    }

    /// <summary>
    /// Sets only the world z of the object, and keeps x and y.
    /// </summary>
    private void AjustZ(GameObject go, int z)
    {
        Vector3 tempPos = go.transform.position;
        tempPos.z = z;
        go.transform.position = tempPos;
    }

    #endregion

    #region Notification Panel
    private void ShowNotification()
    {
        
    }
    #endregion
    

    #region Scroll Arrows

    /// <summary>
    /// Start destroys both arrows.
    /// </summary>
    public GameObject scrollRightArrow;
    public GameObject scrollLeftArrow;

    /// <summary>
    /// Counts the map keys 0 to 40 (41 keys) whose main objective is saved as 1, and raises
    /// GAMEFLOW_UNLOCKED_LEVELS to that count. It never lowers it. For example, 5 completed with 3
    /// stored saves 5.
    /// </summary>
    private void CheckMapsScrollArrow()
    {
        int count = 0;
        for (int i = 0; i <= 40; i++) {
            if (Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + i + SaveKey.MAP_MAIN_OBJECTIVE) == 1) {
                count++;
            }
        }
        if (count > Profile.instance.RestoreInt(SaveKey.GAMEFLOW_UNLOCKED_LEVELS))
        {
            Profile.instance.Save(SaveKey.GAMEFLOW_UNLOCKED_LEVELS, count, true);
        }
    }

    /// <summary>
    /// When heroes have finished their trial, it sends one "ShowMessage" listing their names, one
    /// per line, then clears the list and the count so the message appears once.
    /// </summary>
    private void CheckHeroesScrollArrow()
    {
        if (trialManager == null)
        {
            trialManager = GameObject.Find("TrialManager").GetComponent<TrialManager>();
        }

        if (trialManager.heroesFinishedTrial >= 1)
        {
            string message = "";
            for (int i = 0; i < trialManager.heroesFinishedTrial; i++)
            {
                message += trialManager.tempHeroes[i] + "\n";
            }

            if (popUpManager == null)
            {
                popUpManager = GameObject.Find("PopUpManager");
            }
            // SendMessage needs a component on that object with a ShowMessage method that takes a
            // string.
            popUpManager.SendMessage("ShowMessage", Strings.TRIAL_TRIAL_OVER_01 + message + Strings.TRIAL_TRIAL_OVER_02);

            trialManager.tempHeroes.Clear();
            trialManager.heroesFinishedTrial = 0;
        }
    }

    private void CheckItemsScrollArrow()
    {
    }

    #endregion

    #region Quit Manager

    /// <summary>
    /// The back-button action used on the main menu, set in Awake and again by Back.
    /// </summary>
    public void Quit()
    {
        options.Quit();
    }

    #endregion
}
