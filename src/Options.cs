/*
 * Runs both a main-menu options screen and an in-match pause screen from one component; the
 * isPause flag on the instance picks the mode. Start localizes labels and copies the audio,
 * joystick and notification settings onto paired on/off sprites. In pause mode it also finds the
 * match objects that the stats view reads. Button handlers then toggle settings, pause and resume
 * the match, switch language, and drive the store, purchase-restore and multiplayer-login popups.
 * Several popups are shown or hidden by moving their transforms to or from far-off depths. Each
 * screen that opens registers its own BackButtonManager handler, so the hardware back button
 * follows the same chain as the on-screen buttons.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Melmera;
using Object = UnityEngine.Object;

public class Options : MonoBehaviour
{
    #region Structs
    #endregion

    #region Const
    #endregion

    #region Variables

    #region Public Variables
    /// <summary>
    /// Shared by every instance: HideHUD sets it to true, while Start, ShowHUD and ShowHUD_Network
    /// set it back to false.
    /// </summary>
    public static bool HideInterface;
    #region Public Components
    public AudioClip audioClick;
    public AudioClip audioBack;
    public Renderer spriteSoundFXOn;
    public Renderer spriteSoundFXOff;
    public Renderer spriteMusicOn;
    public Renderer spriteMusicOff;
    public Renderer spriteJoystickOn;
    public Renderer spriteJoystickOff;
    public Renderer notificationOn;
    public Renderer notificationOff;
    public SpriteText aboutText;
    public UIScrollList aboutList;
    public GameObject resetDataButton;
    public GameObject btnBackFrame;
    public UIBtnChangePanel backButton;
    #endregion Public Components
    #region Public Non-Componenets
    /// <summary>
    /// Selects the mode. When true, the component behaves as the in-match pause screen; when false,
    /// it behaves as the main-menu options screen. Start, Pause and AskToMainMenu all branch on it.
    /// </summary>
    public bool isPause;
    public bool isMultiplayer;
    #endregion Public Non-Componenets
    #endregion Public Variables

    #region Private Variables
    #region Private Componenets
    /// <summary>
    /// Assigned only in pause mode in Start. ShowGameStats and Dismiss move this transform, so they
    /// depend on Start having run in pause mode first.
    /// </summary>
    Transform myTransform;
    GameObject HUDPanel; // Grouped HUD stuffs
    GameObject ItemPanel;
    #endregion Private Components
    #region Private Non-Componenets
    public GameObject switchQualityBtn;
    // Pause stats stuff
    public SpriteText btnStatsText;
    public SpriteText btnCharacterText;
    public SpriteText minionsKilled;
    public SpriteText towersDestroyed;
    public SpriteText heroesKilled;
    public SpriteText objective0;
    public SpriteText objective1;
    public SpriteText yourMissionTitle;
    public SpriteText subMissionsTitle;
    public SpriteText statsTitle;
    public SpriteText hintTitle;
    public SpriteText hint;
    AIStats aiStats;
    /// <summary>
    /// The current pause toggle state, separate from isPause. Pause flips it to true, and Resume
    /// sets it back to false.
    /// </summary>
    public bool paused = false;
    GameObject miniMapCam;
    ItemManager itemManager;
    FacebookPlugin facebookPlugin;
    TwitterPlugin twitterPlugin;
    [SerializeField]
    GameObject disableAds = null;
    [SerializeField]
    GameObject restoreButton = null;
    #endregion Private Non-Componenets
    #endregion Private Variables

    #region Protected Variables
    public GameObject languageButton;
    public SpriteText aboutSpriteText;
    public SpriteText languageText;
    public SpriteText musicText;
    public SpriteText soundText;
    public SpriteText notificationText;
    public SpriteText optionsBackText;
    public SpriteText[] backText;
    public SpriteText aboutThisGameText;
    public SpriteText noAdsText;
	public SpriteText moreGamesMainMenu;
	public GameObject demonsCrossSprite;
    public SpriteText restoreText;
    public SpriteText resumeText;
    public SpriteText mainMenuText;
    public SpriteText mainMenuText2;
    public SpriteText joysitckText;
    public Transform languagePopUp;
    public UIScrollList languagePopUpScrollList;
    /// <summary>
    /// Set in Start only when an object named "PauseCharacter" exists. ShowCharacterStats falls
    /// back to the networked stats singleton when this is null.
    /// </summary>
    PauseCharacterStats characterStats;
    public SpriteText level;
    public SpriteText gold;
    public SpriteText crystals;
    /// <summary>
    /// Filled lazily by UpdateGold. ShowStore and BackFromStore use it without a null check, so
    /// UpdateGold has to run before either of them.
    /// </summary>
    SetUpMatch setupMatch;
    int accountIndex;
    string[] accountIDs = new[] { "PlayerAlpha", "PlayerBravo", "Player-Charlie", "PlayerDelta", "PlayerEcho", "PlayerFoxtrot", "PlayerGolf" };
    /// <summary>
    /// Capped at 10 characters by Update. Start or ShowLogin replace it with the name part of the
    /// stored account ID when that ID contains the name separator.
    /// </summary>
    string inputName = "Default";
    string current_full_account_ID = string.Empty;
    /// <summary>
    /// The on-screen keyboard opened by EnterNickname. Update polls it every frame while it is
    /// active.
    /// </summary>
    TouchScreenKeyboard keyboard;

    public Transform loginPopUp;
    public SpriteText nicknameTitleText;
    public SpriteText nicknameFieldText;
    public SpriteText nicknameInfoText;
    public SpriteText loginConnectBtnText;
    public SpriteText loginCancelBtnText;

    EZGUIPanelManager menuPanelManager;
    /// <summary>
    /// Lazily looked up from the "Menu" object by ScrollBackAbout and BackToMainMenu.
    /// </summary>
    string previousPanel;
    /// <summary>
    /// Re-entry guard for the store. ShowStore returns early while it is true, and BackFromStore
    /// returns early while it is false.
    /// </summary>
    public bool inStore;
    #endregion Protected Variables

    #region Properties

    #endregion Properties

    #endregion Variables

    #region Methods

    #region Public Methods
    #region Unity Methods
    public void Awake()
    {
        // Keeps the player running while the application is not focused.
        Application.runInBackground = true;
    }

    public void Start()
    {
        this.itemManager = ItemManager.instance;
        if (level != null)
        {
            level.gameObject.SetActive(false);
        }
        // Resets the static flag, so a new scene starts with the interface marked as visible.
        HideInterface = false;
        if (GameObject.Find("PauseCharacter") != null)
        {
            this.characterStats = GameObject.Find("PauseCharacter").GetComponent<PauseCharacterStats>();
        }
        if (this.disableAds != null)
        {
            this.disableAds.SetActive(false);
        }
        if (this.aboutSpriteText != null)
        {
            this.aboutSpriteText.Text = Strings.MENU_ABOUT;
        }
        if (this.languageText != null)
        {
            this.languageText.Text = Strings.MENU_LANGUAGE;
        }
        if (this.musicText != null)
        {
            this.musicText.Text = Strings.MENU_MUSIC;
        }
        if (this.soundText != null)
        {
            this.soundText.Text = Strings.MENU_SOUND;
        }
        if (this.joysitckText != null)
        {
            this.joysitckText.Text = Strings.MENU_JOYSTICK_POPUP_JOYSTICK;
        }
        if (this.notificationText != null)
        {
            this.notificationText.Text = string.Empty;
        }
        if (this.optionsBackText != null)
        {
            this.optionsBackText.Text = Strings.MENU_BACK;
        }
        if (backText != null)
        {
            // Null entries in the array are skipped, so empty inspector slots do not throw.
            foreach (SpriteText text in backText)
            {
                if (text != null)
                    text.Text = Strings.MENU_BACK;
            }
        }
        if (this.aboutThisGameText != null)
        {
            this.aboutThisGameText.Text = Strings.MENU_ABOUT_THIS_GAME;
        }
        if (this.noAdsText != null)
        {
            this.noAdsText.text = Strings.IAP_RESTORE;
        }
        if (this.restoreButton != null)
        {
            this.restoreText.Text = Strings.IAP_RESTORE;
        }
        if (this.resumeText != null)
        {
            this.resumeText.Text = Strings.MENU_RESUME;
        }
        if (this.mainMenuText != null)
        {
            this.mainMenuText.Text = Strings.MENU_MENU;
        }
        if (this.mainMenuText2 != null)
        {
            this.mainMenuText2.Text = Strings.MENU_MENU;
        }
        if (GameObject.Find("FacebookManager") != null)
        {
            this.facebookPlugin = GameObject.Find("FacebookManager").GetComponent<FacebookPlugin>();
        }
        if (GameObject.Find("TwitterManager") != null)
        {
            this.twitterPlugin = GameObject.Find("TwitterManager").GetComponent<TwitterPlugin>();
        }

        // Main-menu mode removes the back frame and points the back button at the "MainMenu"
        // panel. The in-match pause screen keeps both.
        if (!this.isPause)
        {
            Destroy(this.btnBackFrame);
            this.backButton.panel = "MainMenu";
        }

        // The reset-data button is destroyed whenever it is assigned, in either mode. Clearing the
        // field afterwards makes later null checks see it as gone.
        if (this.resetDataButton != null)
        {
            Destroy(this.resetDataButton);
            this.resetDataButton = null;
        }

        if (!this.isPause)
        {
            // The first time the options screen starts, notifications are switched on by default
            // and the first-check flag is saved, so this default is applied only once.
            if (Profile.instance.RestoreInt(SaveKey.CONFIG_NOTIFICATION_FIRSTCHECK) != 1)
            {
                Profile.instance.Save(SaveKey.CONFIG_NOTIFICATION_FIRSTCHECK, 1, true);
                Profile.instance.Save(SaveKey.CONFIG_NOTIFICATION_ON, 1, true);
            }
            if (Profile.instance.RestoreInt(SaveKey.CONFIG_NOTIFICATION_ON) == 1)
            {
                notificationOn.enabled = true;
                notificationOff.enabled = false;
            }
            else
            {
                notificationOn.enabled = false;
                notificationOff.enabled = true;
            }
        }

        if (AudioManager.instance.isSoundFX)
        {
            this.spriteSoundFXOn.enabled = true;
            this.spriteSoundFXOff.enabled = false;
        }
        else
        {
            this.spriteSoundFXOn.enabled = false;
            this.spriteSoundFXOff.enabled = true;
        }

        // A stored value of 1 means joystick. Any other value, including the 0 that GetInt returns
        // for a missing key, shows the joystick as off.
        bool isJoystickOn = (PlayerPrefs.GetInt(SaveKey.CONTROL_SCHEME) == 1) ? true : false;
        if (this.spriteJoystickOn != null)
        {
            this.spriteJoystickOn.enabled = isJoystickOn;
        }
        if (this.spriteJoystickOff != null)
        {
            this.spriteJoystickOff.enabled = !isJoystickOn;
        }

        if (AudioManager.instance.isMusic)
        {
            this.spriteMusicOn.enabled = true;
            this.spriteMusicOff.enabled = false;
        }
        else
        {
            this.spriteMusicOn.enabled = false;
            this.spriteMusicOff.enabled = true;
        }

        if (!isPause)
        {
            // Halves the wrap width of the about text before the text is assigned, so the string
            // is laid out at the narrower width.
            this.aboutText.maxWidth = this.aboutText.maxWidth / 2;
            this.aboutText.Text = Strings.ABOUT;
            // Invoke looks the method up by its name string, so renaming AddToList breaks this
            // call silently. The half-second delay lets the about item exist before it is added to
            // the list.
            this.Invoke("AddToList", 0.5f);
        }
        else
        {
            this.btnStatsText.Text = "[" + Strings.PAUSE_STATS + "]";
            this.btnCharacterText.Text = Strings.PAUSE_CHARACTERS;

            this.yourMissionTitle.Text = Strings.PAUSE_YOUR_MISSION;
            // The TIMEDSOURCE objective blanks the sub-mission and hint titles. ShowGameStats
            // blanks the matching body texts for the same objective.
            this.subMissionsTitle.Text = (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE ? string.Empty : Strings.MENU_SUBMISSIONS);
            this.statsTitle.Text = Strings.PAUSE_STATS;
            this.hintTitle.Text = (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE ? string.Empty : Strings.PAUSE_HINT);

            this.myTransform = this.transform;
            // Pushes the pause panel out of view shortly after start. Like AddToList, this call is
            // bound to the method name "Dismiss" by string.
            this.Invoke("Dismiss", 0.1f);

            // Finds the match's AIStats object by name. ShowGameStats reads kill counts from it,
            // so an "AIStats" object must exist in a pause-mode scene.
            this.aiStats = GameObject.Find("AIStats").GetComponent<AIStats>();
            this.HUDPanel = GameObject.Find("HUDPanel");
            this.miniMapCam = GameObject.Find("MinimapCamera");
            Destroy(this.switchQualityBtn);
            this.paused = false;
        }
        if (Constants.MULTIPLAYER_ON)
        {
            if (SceneManager.GetActiveScene().name == "MainMenu_03")
            {
                // At this point the field still holds its empty initial value unless something
                // assigned it earlier. The name after the separator becomes the default nickname
                // only when the separator is present.
                if (this.current_full_account_ID.Contains("_||||||_"))
                {
                    this.inputName = this.current_full_account_ID.Split(new string[] { "_||||||_" }, StringSplitOptions.None)[1];
                }
                this.loginCancelBtnText.Text = Strings.POPUP_CANCEL;
                this.loginConnectBtnText.Text = Strings.MULTIPLAYER_CONNECT;
                this.nicknameInfoText.Text = Strings.MULTIPLAYER_NICKNAME_INFO;
                this.nicknameTitleText.Text = Strings.MULTIPLAYER_NICKNAME;
            }
        }
    }

    private void AddToList()
    {
        // Adds the container that holds the about text to the scroll list, using the text's parent
        // object.
        this.aboutList.AddItem(this.aboutText.transform.parent.GetComponent<UIListItemContainer>());
    }

    private void Dismiss()
    {
        // Hides the panel by moving it far back on z instead of deactivating it, so its objects
        // stay active. ShowGameStats and Pause bring it back by resetting its position.
        this.myTransform.localPosition = new Vector3(0f, 0f, -20000f);
    }

    /// <summary>
    /// Flips sound effects through AudioManager and returns the state after the flip. For example,
    /// if effects were on, this returns false.
    /// </summary>
    public bool SetSoundFx()
    {
        this.PlayClickSound();
        if (AudioManager.instance.isSoundFX)
        {
            AudioManager.instance.TurnOffSoundFX();
        }
        else
        {
            AudioManager.instance.TurnOnSoundFX();
        }

        return AudioManager.instance.isSoundFX;
    }

    public bool SetJoystick()
    {
        this.PlayClickSound();

        // Inverts the stored scheme and writes it back. A stored 1 is saved as 0 and returns
        // false; any other stored value is saved as 1 and returns true.
        bool isJoystickOn = !(PlayerPrefs.GetInt(SaveKey.CONTROL_SCHEME) == 1);
        PlayerPrefs.SetInt(SaveKey.CONTROL_SCHEME, isJoystickOn ? 1 : 0);

        return isJoystickOn;
    }

    public bool SetMusic()
    {
        this.PlayClickSound();
        if (AudioManager.instance.isMusic)
        {
            AudioManager.instance.TurnOffMusic();
        }
        else
        {
            AudioManager.instance.TurnOnMusic();
        }

        return AudioManager.instance.isMusic;
    }

    /// <summary>
    /// Flips the saved notification flag and returns the new state. Only switching off has side
    /// effects beyond saving the flag.
    /// </summary>
    public bool SetNotification()
    {
        this.PlayClickSound();
        if (Profile.instance.RestoreInt(SaveKey.CONFIG_NOTIFICATION_ON) == 1)
        {
            Profile.instance.Save(SaveKey.CONFIG_NOTIFICATION_ON, 0, true);

            // Cancels local notification ids 0 through 12, which is 13 ids in total.
            for (byte i = 0, size = 13; i < size; i++)
            {
                Notification.CancelNotification(i);
            }
            // Unsubscribes from the Firebase messaging topic only when FirebaseController reports
            // Firebase as available.
            if (FirebaseController.isAvailable)
            {
                Firebase.Messaging.FirebaseMessaging.Unsubscribe("/topics/lh");
            }
            return false;
        }
        else
        {
            Profile.instance.Save(SaveKey.CONFIG_NOTIFICATION_ON, 1, true);
            return true;
        }
    }

    /// <summary>
    /// Brings the pause panel back to its local origin and fills in the stats. It reads aiStats and
    /// myTransform, which Start sets only in pause mode. The hardware back button is then bound to
    /// Pause, so pressing back toggles the pause off.
    /// </summary>
    public void ShowGameStats()
    {
        this.myTransform.localPosition = Vector3.zero;
        // Each count is prepended to its localized suffix. For example, 12 dead red minions gives
        // "12" followed by the minions-killed string.
        this.minionsKilled.Text = this.aiStats.GetMatchDeadRedMinion() + Strings.PM_MINIONS_KILLED;
        this.towersDestroyed.Text = this.aiStats.GetMatchDeadRedTower() + Strings.PM_TOWERS_DESTROYED;
        this.heroesKilled.Text = this.aiStats.GetMatchDeadRedHero() + Strings.PM_HEROES_KILLED;

        // SOURCE and TIMEDSOURCE share the same objective line. Any objective not listed here
        // leaves objective0 with its previous text.
        switch (MapInfoLoader.primaryObjective)
        {
            case MapInfoLoader.PrimaryObjective.SOURCE:
            case MapInfoLoader.PrimaryObjective.TIMEDSOURCE:
                this.objective0.Text = "- " + Strings.LOADING_MISSION_SOURCE;
                break;
            case MapInfoLoader.PrimaryObjective.SURVIVAL:
                this.objective0.Text = "- " + Strings.LOADING_MISSION_SURVIVAL;
                break;
            case MapInfoLoader.PrimaryObjective.TIME_ATTACK:
                this.objective0.Text = "- " + Strings.LOADING_MISSION_TIMEATTACK;
                break;
            case MapInfoLoader.PrimaryObjective.TUTORIAL:
                this.objective0.Text = "- " + Strings.LOADING_MISSION_TUTORIAL;
                break;
        }
        this.objective1.Text = (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE ? string.Empty : MapInfoLoader.secondaryBigDescription1 + "\n" + MapInfoLoader.secondaryBigDescription2);
        this.hint.Text = (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE ? string.Empty : "- " + MapInfoLoader.hint);
        BackButtonManager.instance.SetButtonFunction(Pause);
    }

    /// <summary>
    /// Uses the local character-stats panel when Start found one, and otherwise the networked
    /// singleton, but only in a multiplayer match. In both cases the options panel is moved out of
    /// view, and back is bound to hiding the stats.
    /// </summary>
    public void ShowCharacterStats()
    {
        if (this.characterStats != null)
        {
            this.characterStats.ShowCharacterStats();
            this.Dismiss();
            BackButtonManager.instance.SetButtonFunction(this.characterStats.HideCharacterStats);
        }
        else if (isMultiplayer)
        {
            NetPauseCharacterStats.instance.ShowCharacterStats();
            this.Dismiss();
            BackButtonManager.instance.SetButtonFunction(NetPauseCharacterStats.instance.HideCharacterStats);
        }
    }

    /// <summary>
    /// Toggles pause, but does nothing outside pause mode, during an unfinished tutorial, or while
    /// PosTutorialManager reports a hero change. Resuming goes through ShowHUD and then Resume.
    /// </summary>
    public void Pause()
    {
        if (!isPause || (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL && Profile.instance.RestoreInt(SaveKey.TUTORIAL_COMPLETED) != 1) ||
            (Melmera.Singleton<PosTutorialManager>.instance != null && Melmera.Singleton<PosTutorialManager>.instance.changeHero))
        {
            return;
        }
        this.PlayClickSound();
        if (!this.paused)
        {
            // Order on pause: hide messages, stop looping sounds, show the panel, hide the HUD,
            // then show character stats.
            // A networked match hides its messages as its character stats open.
            if (!isMultiplayer)
                SceneInitializer.instance.HideMessage(true);
            AudioManager.instance.LoopSounds(false);
            // Moves the panel to the world origin. This is a world position, whereas ShowGameStats
            // resets the local position.
            this.myTransform.position = Vector3.zero;
            this.HideHUD();
            this.ShowCharacterStats();
            if (!isMultiplayer)
            {
                // Time is frozen only in single-player matches; a networked match keeps running
                // while the pause panel is shown.
                Time.timeScale = 0.0f;
            }
            this.paused = true;
        }
        else
        {
            AudioManager.instance.LoopSounds(true);
            this.ShowHUD();
            // Resume sets timeScale back to 1 and rebinds back to Pause. This happens in
            // multiplayer too, where timeScale was never set to 0.
            this.Resume();
        }
    }

    public void Resume()
    {
        this.Dismiss();
        Time.timeScale = 1.0f;
        BackButtonManager.instance.SetButtonFunction(Pause);
        this.paused = false;
    }

    /// <summary>
    /// Hides every in-match overlay and sets the static HideInterface flag. The minimap camera is
    /// looked up again by name if the cached reference is missing.
    /// </summary>
    public void HideHUD()
    {
        HealthBar.deactiveBar = true;
        if (this.miniMapCam == null)
        {
            this.miniMapCam = GameObject.Find("MinimapCamera");
        }
        if (this.miniMapCam != null)
        {
            this.miniMapCam.SetActive(false);
        }
        if (this.HUDPanel != null)
        {
            this.HUDPanel.SetActive(false);
        }
        // itemManager is taken from ItemManager.instance in Start; the networked match (the in-match
        // store) has neither it nor InputController.
        if (this.itemManager != null)
            this.itemManager.ShowSlots(false);
        if (InputController.instance != null && InputController.instance.joystickInput)
        {
            InputController.instance.ShowJoystickInput(false);
        }
        HideInterface = true;
    }

    /// <summary>
    /// The reverse of HideHUD for a single-player match. Unlike HideHUD, it calls itemManager and
    /// InputController without null checks, so both must exist. It also refreshes the UI of the
    /// current hero.
    /// </summary>
    public void ShowHUD()
    {
        HealthBar.deactiveBar = false;
        if (miniMapCam != null)
        {
            this.miniMapCam.SetActive(true);
        }
        if (this.HUDPanel != null)
        {
            this.HUDPanel.SetActive(true);
        }
        this.itemManager.ShowSlots(true);
        if (ItemManager.instance != null)
        {
            ItemManager.instance.UpdateShowItemSlots();
        }
        InputController.instance.myHeroes[InputController.instance.curIndexHero].ChangeUI();
        InputController.instance.myHeroes[InputController.instance.curIndexHero].skillController.ForceHideCancel();
        if (InputController.instance.joystickInput)
        {
            InputController.instance.ShowJoystickInput(true);
        }
        HideInterface = false;
    }

    /// <summary>
    /// Networked counterpart of ShowHUD. It touches only the minimap camera, the HUD panel and the
    /// flags, and expects miniMapCam and HUDPanel to have been found.
    /// </summary>
    public void ShowHUD_Network()
    {
        HealthBar.deactiveBar = false;
        miniMapCam.SetActive(true);
        this.HUDPanel.SetActive(true);
        HideInterface = false;
    }

    public void AskToMainMenu()
    {
        if (!this.isPause)
        {
            return;
        }
        this.PlayClickSound();
        // The confirmation calls back through SendMessage on this game object using the string
        // "CallMainMenu", so that method must keep its name.
        PopUpManager.instance.SendMessage("ShowConfirmation", new ConfirmationAction(this.gameObject, "CallMainMenu", " ", Strings.BACK_TO_MENU));
    }

    /// <summary>
    /// Leaves the match for the main menu. It clears the four saved game-flow origin flags and
    /// undoes any pause freeze. Outside the tutorial, it reports the level as incomplete to
    /// achievements and analytics. It then mutes the listener and loads the menu scene.
    /// </summary>
    public void CallMainMenu()
    {
        Profile.instance.Save(SaveKey.GAMEFLOW_FROM_CAMPAIGN, 0, true);
        Profile.instance.Save(SaveKey.GAMEFLOW_FROM_QUICKMATCH, 0, true);
        Profile.instance.Save(SaveKey.GAMEFLOW_FROM_ARENAMATCH, 0, true);
        Profile.instance.Save(SaveKey.GAMEFLOW_FROM_TUTORIAL, 0, true);

        Time.timeScale = 1.0f;

        if (MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL)
        {
            //Post Match
            SceneInitializer.instance.postMatch.CheckAchievements();

            //Analytics
            AnalyticsController.SendLevelFinished(MapInfoLoader.isArenaMatch, MapInfoLoader.id, AnalyticsController.LevelFinishStatus.Incomplete, false, 0, 0);

            if (MapInfoLoader.isArenaMatch)
            {
                // The map id is narrowed to sbyte for the progression event, so ids outside -128
                // to 127 wrap around.
                AnalyticsController.SendArenaProgression((sbyte)MapInfoLoader.id, AnalyticsController.LevelFinishStatus.Incomplete);
            }
            else
            {
                AnalyticsController.SendCampainingProgression((sbyte)MapInfoLoader.id, AnalyticsController.LevelFinishStatus.Incomplete);
            }
        }

        AudioListener.volume = 0;

        LoadingManager.instance.SetLoadingLevel("MainMenu_03", false, true, true, false);
    }

    public void DeleteSave()
    {
        Profile.instance.DeleteSave();
    }

    /// <summary>
    /// The quit prompt goes through UIPopup when an instance exists, and otherwise through
    /// PopUpManager. Both routes call QuitConfirm on OK. With IAP enabled and the CHINA_UNIONPAY
    /// version, no prompt is shown.
    /// </summary>
    public void Quit()
    {
        if (!SetUpMatch.canTouchEzGUI) { return; }

        if (!Constants.NO_IAP
            && Constants.IAP_VERSION == Constants.IAP_VERSIONS.CHINA_UNIONPAY)
        {
            return;
        }
        else
        {
            if (Melmera.Singleton<Melmera.UIPopup>.hasInstance)
                Melmera.Singleton<Melmera.UIPopup>.instance.TwoOptions(Strings.MENU_QUITCONFIRM, Strings.POPUP_OK, Strings.POPUP_CANCEL, QuitConfirm, null, string.Empty);
            else
            {
                ConfirmationAction confirmationAction = new ConfirmationAction(string.Empty, Strings.MENU_QUITCONFIRM, this.QuitConfirm);
                PopUpManager.instance.ShowConfirmation(confirmationAction);
            }
        }
    }

    void QuitConfirm()
    {
        Application.Quit();
    }

    public void MoreGames()
    {
        if (!SetUpMatch.canTouchEzGUI) { return; }

        // The promotion flag picks which of the two store pages is opened.
        if (Constants.DEMONSCROSSPROMOTION)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.calvonia.poolninja");
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Calvonia");
        }
    }

    public void ShowOptions()
    {
        if (!SetUpMatch.canTouchEzGUI) { return; }

        this.PlayClickSound();

        Melmera.Singleton<NGSetupMatch>.instance.mainMenu.Display(false);
        Melmera.Singleton<NGSetupMatch>.instance.options.Display(true);
    }

    /// <summary>
    /// Leaves the about page: it plays the back sound, scrolls the list to the top and brings in
    /// the Options panel. Back is then rebound one level up, to BackToMainMenu.
    /// </summary>
    public void ScrollBackAbout()
    {
        this.PlayBackSound();
        this.aboutList.ScrollListTo(0.0f);

        if (this.menuPanelManager == null)
        {
            this.menuPanelManager = GameObject.Find("Menu").GetComponent<EZGUIPanelManager>();
        }
        this.menuPanelManager.BringIn("Options");
        BackButtonManager.instance.SetButtonFunction(this.BackToMainMenu);
    }

    public void ReactivateAbout()
    {
        this.PlayClickSound();
        // Turning the list object off and on makes Unity run its OnDisable and OnEnable handlers
        // again before the about page is shown.
        this.aboutList.gameObject.SetActive(false);
        this.aboutList.gameObject.SetActive(true);
        BackButtonManager.instance.SetButtonFunction(this.ScrollBackAbout);
    }

    /// <summary>
    /// Runs only while the restored flag is 0, so once a restore succeeds, later taps do nothing.
    /// The waiting popup shows a failure message if 60 seconds pass first.
    /// </summary>
    public void RestorePurchases()
    {
        if (Profile.instance.RestoreInt(SaveKey.IAP_RESTORED) == 0)
        {
            Melmera.Singleton<Melmera.UIPopup>.instance.WaitingMessage(Strings.IAP_WAITING, 60.0f, () =>
            {
                Melmera.Singleton<Melmera.UIPopup>.instance.Message(Strings.IAP_FAIL, Strings.POPUP_OK, null, string.Empty);
            });

            Profile.instance.Save(SaveKey.IAP_BEING_RESTORED, 0, true);
            if (Melmera.DebugU.enabled)
            {
                Debug.Log("=== restore purchases begin ===");
            }

            // On success, the callback sets the restored flag to 1, shows a confirmation and asks
            // the main menu to re-check its restore button.
            IAPManager.instance.RestoreAllTransactions(() =>
            {
                Profile.instance.Save(SaveKey.IAP_RESTORED, 1, true);
                Melmera.Singleton<Melmera.UIPopup>.instance.Message(Strings.IAP_RESTORED, Strings.POPUP_OK, null, string.Empty);

                if (Melmera.DebugU.enabled)
                {
                    Debug.Log("=== restore purchases complete ===");
                }
                Melmera.Singleton<NGSetupMatch>.instance.mainMenu.CheckRestoreButton();
            });
        }
    }

    public void AskChangeLanguage()
    {
        this.PlayClickSound();

        // Brings the language popup forward at z -190; BackFromLanguage hides it again at z -2000.
        this.languagePopUp.position = new Vector3(0f, 0f, -190f);
        BackButtonManager.instance.SetButtonFunction(this.BackFromLanguage);
    }

    public void BackToMainMenu()
    {
        this.PlayBackSound();

        if (this.menuPanelManager == null)
        {
            this.menuPanelManager = GameObject.Find("Menu").GetComponent<EZGUIPanelManager>();
        }
        // Dismisses the options panel immediately, shows the main menu, and binds back to Quit,
        // which is the last link in the back-button chain.
        this.menuPanelManager.DismissImmediate();
        Melmera.Singleton<NGSetupMatch>.instance.mainMenu.Display(true);

        BackButtonManager.instance.SetButtonFunction(Quit);
    }

    /// <summary>
    /// Applies the language picked in the popup. If nothing changed, it only closes the popup.
    /// Otherwise it clears every saved language flag, loads and saves the selected language, and
    /// reloads the main menu scene so that Start assigns the labels again.
    /// </summary>
    void ChangeLanguage()
    {
        if (!LanguageOption.changedLanguage)
        {
            this.BackFromLanguage();
            return;
        }
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_ENGLISH, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_PORTUGUESE, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_RUSSIAN, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_CHINESE, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_SPANISH, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_FRENCH, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_GERMAN, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_KOREAN, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_JAPANESE, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_PERSIAN, 0, true);


        // The popup index does not follow the order of the saved flags above: 6 is Japanese, 7 is
        // German, 8 is Korean and 9 is Persian. Any index outside 0 to 9 leaves every flag
        // cleared.
        switch (LanguageOption.indexOfActiveLanguage)
        {
            case 0:
                StringsEN.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.ENGLISH;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_ENGLISH, 1, true);
                break;
            case 1:
                StringsPT.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.PORTUGUESE;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_PORTUGUESE, 1, true);
                break;
            case 2:
                StringsRU.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.RUSSIAN;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_RUSSIAN, 1, true);
                break;
            case 3:
                StringsCN.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.CHINESE;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_CHINESE, 1, true);
                break;
            case 4:
                StringsES.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.SPANISH;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_SPANISH, 1, true);
                break;
            case 5:
                StringsFR.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.FRENCH;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_FRENCH, 1, true);
                break;
            case 6:
                StringsJP.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.JAPANESE;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_JAPANESE, 1, true);
                break;
            case 7:
                StringsDE.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.GERMAN;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_GERMAN, 1, true);
                break;
            case 8:
                StringsKR.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.KOREAN;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_KOREAN, 1, true);
                break;
            case 9:
                StringsIRN.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.PERSIAN;
                // For Persian, every public string field of Strings is passed through faConvert
                // and written back in place. For static fields, the object passed to GetValue and
                // SetValue is ignored.
                Type type = typeof(Strings);
                FieldInfo[] ffs = type.GetFields();

                int stringResult = 0;
                int otherResult = 0;
                for (int i = 0, size = ffs.Length; i < size; ++i)
                {
                    FieldInfo fi = ffs[i];
                    if (fi.FieldType == typeof(string))
                    {
                        fi.SetValue(fi, ((string)fi.GetValue(fi)).faConvert());
                        stringResult++;
                    }
                    else
                    {
                        otherResult++;
                    }
                }
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_PERSIAN, 1, true);
                // The arrays are reset after the field conversion loop has rewritten the string
                // fields.
                StringsIRN.ResetArrays();
                break;
        }
        // Fonts are switched before the reload, so the reloaded menu draws its text with the font
        // set here.
        FontManager.instance.SetNGUIFont();
        LoadingManager.instance.SetLoadingLevel("MainMenu_03", false, false, true, false);
    }

    public void BackFromLanguage()
    {
        this.PlayBackSound();
        // Moves the popup far back on z to hide it and returns back-button handling to
        // BackToMainMenu.
        this.languagePopUp.position = new Vector3(0f, 0f, -2000f);
        BackButtonManager.instance.SetButtonFunction(this.BackToMainMenu);
    }

    void ChangeQuality()
    {
    }

    public void GetLeaderBoards()
    {
        if (!SetUpMatch.canTouchEzGUI) { return; }

        this.PlayClickSound();
        GameCenter.instance.GetLeaderBoards();
    }

    public void GetAchievements()
    {
        if (!SetUpMatch.canTouchEzGUI) { return; }

        this.PlayClickSound();
        GameCenter.instance.GetAchievements();
    }

    void DisableBanner()
    {
        PopUpManager.instance.SendMessage("WaitingPopUpIAP", Strings.IAP_WAITING);

        // Starts a purchase of the no-ads product after showing a waiting popup through
        // SendMessage.
        IAPManager.instance.Purchase("lh_no_ads", false);
    }

    public void Twitter()
    {
        Application.OpenURL("http://twitter.com/legendary_game");
    }

    public void Facebook()
    {
        Application.OpenURL("http://www.facebook.com/LegendaryHeroes");
    }

    void Email()
    {
    }
    /// <summary>
    /// Polls the nickname keyboard every frame while it is active. The field shows at most 10
    /// characters. For example, typing 12 characters displays the first 10, and when the keyboard
    /// finishes with text longer than 10, the invalid-nickname message appears.
    /// </summary>
    private void Update()
    {
        if (keyboard != null)
        {
            if (keyboard.active)
            {
                inputName = keyboard.text;

                if (inputName.Length > 10)
                {
                    inputName = inputName.Substring(0, 10);
                }

                if (keyboard.done)
                {
                    if (keyboard.text.Length > 10)
                    {
                        PopUpManager.instance.ShowMessage(Strings.MULTIPLAYER_NICKNAME_INVALID);
                    }
                }
                nicknameFieldText.Text = inputName;
            }
        }
    }

    /// <summary>
    /// An empty nickname reopens the keyboard instead of connecting. Otherwise an account ID is
    /// built, passed to MultiplayerSetupMatch.StartClient, and the login popup is dismissed.
    /// </summary>
    void StartClientMultiplayer()
    {
        this.PlayClickSound();
        if (inputName.Length < 1)
        {
            EnterNickname();
        }
        else
        {
            // The seed is the sum of the current UTC day, hour, minute, second and millisecond.
            // For example, components 5, 14, 30, 12 and 250 give a seed of 311.
            int seedvalue = (DateTime.UtcNow.Day + DateTime.UtcNow.Hour + DateTime.UtcNow.Minute + DateTime.UtcNow.Second + DateTime.UtcNow.Millisecond);
            System.Random rand = new System.Random(seedvalue);
            string full_account_ID = string.Empty;
            this.current_full_account_ID = Profile.instance.RestoreString(SaveKey.MULTIPLAYER_CURRENT_ACCOUNT_ID);
            // When the stored ID contains the prefix marker, the part before the name separator is
            // kept and the current nickname is appended. Otherwise a new ID is made from the
            // prefix marker, the time since startup, a random number, the separator and the
            // nickname.
            if (this.current_full_account_ID.Contains("_|#|#|#|#|_"))
            {
                this.current_full_account_ID = this.current_full_account_ID.Split(new string[] { "_||||||_" }, StringSplitOptions.None)[0] + "_||||||_" + this.inputName;
                full_account_ID = this.current_full_account_ID;
            }
            else
            {
                full_account_ID = "_|#|#|#|#|_" + Time.realtimeSinceStartup + rand.Next().ToString() + "_||||||_" + this.inputName;
            }
            GameObject.Find("MultiplayerSetupMatch").GetComponent<MultiplayerSetupMatch>().StartClient(full_account_ID);
            DismissLogin();
        }
    }

    /// <summary>
    /// For the CHINA_UNIONPAY version this opens an external page instead of the popup. Otherwise
    /// it fills the nickname field from the stored account ID and brings the login popup forward.
    /// </summary>
    public void ShowLogin()
    {
        if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.CHINA_UNIONPAY)
        {
            Application.OpenURL("http://game.10086.cn/a");
        }
        else
        {
            this.current_full_account_ID = Profile.instance.RestoreString(SaveKey.MULTIPLAYER_CURRENT_ACCOUNT_ID);
            if (this.current_full_account_ID.Contains("_||||||_"))
            {
                this.inputName = this.current_full_account_ID.Split(new string[] { "_||||||_" }, StringSplitOptions.None)[1];
            }
            this.nicknameFieldText.Text = this.inputName;
            this.loginPopUp.position = new Vector3(0f, 0f, -180f);
        }
    }

    public void DismissLogin()
    {
        // Hides the login popup by moving it far off on all three axes.
        this.loginPopUp.position = new Vector3(-3000f, -3000f, -3000f);
    }

    public void EnterNickname()
    {
        keyboard = TouchScreenKeyboard.Open(inputName, TouchScreenKeyboardType.Default, false, false, false, false, Strings.MULTIPLAYER_NICKNAME);
    }

    /// <summary>
    /// Opens the store: it hides the chest UI if it is on screen, refreshes gold through
    /// setupMatch, binds back to BackFromStore and swaps the shop UI in for the normal UI.
    /// </summary>
    public void ShowStore()
    {
        if (inStore)
        {
            return;
        }
        inStore = true;

        if (Melmera.Singleton<NGSetupMatch>.instance.chestUI.inScreen)
        {
            Melmera.Singleton<NGSetupMatch>.instance.chestUI.Hide();
        }

        setupMatch.UpdateGold();
        this.PlayClickSound();
        BackButtonManager.instance.SetButtonFunction(BackFromStore);
        Melmera.Singleton<NGSetupMatch>.instance.shopUI.gameObject.SetActive(true);
        Melmera.Singleton<NGSetupMatch>.instance.normalUI.SetActive(false);
    }

    public void BackFromStore()
    {
        // Also ignored while canTouchEzGUI is false. Back then passes to SetUpMatch.Back.
        if (!inStore || !SetUpMatch.canTouchEzGUI) { return; }
        inStore = false;
        this.PlayBackSound();
        BackButtonManager.instance.SetButtonFunction(setupMatch.Back);
        Melmera.Singleton<NGSetupMatch>.instance.shopUI.gameObject.SetActive(false);
        Melmera.Singleton<NGSetupMatch>.instance.normalUI.SetActive(true);
    }

    public void PlayClickSound()
    {
        AudioManager.instance.Play(this.audioClick);
    }

    public void PlayBackSound()
    {
        AudioManager.instance.Play(this.audioBack);
    }

    /// <summary>
    /// Finds SetUpMatch by name on the first call that can, then writes level, gold and crystal
    /// values passed through faConvert. The level label updates only while it is active, and Start
    /// deactivates it.
    /// </summary>
    public void UpdateGold()
    {
        if (setupMatch == null && GameObject.Find("SetUpMatchManager") != null)
        {
            this.setupMatch = GameObject.Find("SetUpMatchManager").GetComponent<SetUpMatch>();
        }
        if (level != null && level.isActiveAndEnabled)
            level.Text = Strings.MENU_LEVEL + (setupMatch.accountLevel.ToString()).faConvert();
        // Gold is read from the "_gold" profile key without a null check on the gold label, so
        // that label must be assigned.
        gold.Text = Profile.instance.RestoreInt("_gold").ToString().faConvert();
        if (crystals != null)
            crystals.Text = Profile.instance.RestoreInt("_crystals").ToString().faConvert();
    }

    public void CheckAutoDateTime()
    {
        // Shows the date-time warning once, then clears the flag so later calls stay silent.
        if (DateTimeBinding.instance.showMessage)
        {
            DateTimeBinding.instance.SetMessage(Strings.ANDROID_DATE_TIME_WARN_TITLE,
                Strings.ANDROID_DATE_TIME_WARN_MESSAGE, Strings.ANDROID_DATE_TIME_WARN_YES, Strings.ANDROID_DATE_TIME_WARN_NO);
            DateTimeBinding.instance.ShowMessage();
            DateTimeBinding.instance.showMessage = false;
        }
    }

    /// <summary>
    /// Unity calls this when the application loses or regains focus. On losing it, Pause runs only
    /// if an active "PauseButton" exists. Because Pause toggles, an already paused match would take
    /// the resume branch.
    /// </summary>
    public void OnApplicationPause(bool applicationPaused)
    {
        if (applicationPaused)
        {
            GameObject pauseButton = GameObject.Find("PauseButton");

            if (pauseButton != null && pauseButton.activeInHierarchy)
            {
                this.Pause();
            }
        }
    }

    public void SignOutPlay()
    {
        if (!SetUpMatch.canTouchEzGUI) { return; }

        PlayBackSound();
        // If the player confirms, this signs out of Play Games Services, hides the services
        // buttons and saves 0 to the silent sign-in preference. SignInPlay saves 1 to it.
        Melmera.Singleton<Melmera.UIPopup>.instance.TwoOptions(Strings.MENU_QUITPLAY, Strings.ANDROID_DATE_TIME_WARN_YES, Strings.ANDROID_DATE_TIME_WARN_NO
            , () =>
            {
                PlayGameServices.signOut();
                Melmera.Singleton<PlayServicesMenu>.instance.HideButtons();
                PlayerPrefs.SetInt("PP_attemptSilent", 0);
                PlayerPrefs.Save();
            }, null, string.Empty);
    }

    public void SignInPlay()
    {
        if (!SetUpMatch.canTouchEzGUI) { return; }

        PlayClickSound();
        PlayGameServices.authenticate();
        // Saved immediately with PlayerPrefs.Save, so the silent sign-in choice survives an abrupt
        // exit.
        PlayerPrefs.SetInt("PP_attemptSilent", 1);
        PlayerPrefs.Save();
    }
    #endregion Unity Methods


    #endregion Public Methods
    #region Private Methods

    #endregion Private Methods
    #region Static Methods

    #endregion Static Methods
    #endregion Methods
}
