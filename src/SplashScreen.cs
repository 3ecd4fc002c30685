/*
 * Runs the app's startup: Awake blacks out the screen, caps the frame rate, sets up the prefs
 * wrapper and starts a server-time sync that retries itself after each failure, and Start fades in
 * and then launches StartRoutine. StartRoutine creates disabled game timers, requests remote
 * config through Firebase with OnLoaded as the callback, runs a one-time migration chain stored
 * under "OnceOldUserSplash", picks and loads a language, and waits, each time with a limit, for
 * IAP and remote config. It then loads stages, ads and push, waits for the languageLoaded flag and
 * starts StartGame, which sends players who have not finished the tutorial to the tutorial and
 * everyone else to MainMenu_03. OnLoaded can be reached from the Firebase path or from the timeout
 * fallback; it tunes timers and chest times and zeroes the static dlTime, which ends the config
 * wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class SplashScreen : MonoBehaviour 
{
	/// <summary>
	/// This and blackScreenMultiLanguage are switched off in Awake, in LoadLanguage, after the
	/// system-language pick and in StartGame; nothing in this class turns them on.
	/// </summary>
	public GameObject multilanguageGroup;
	public GameObject blackScreenMultiLanguage;
	/// <summary>
	/// Optional: when null, LoadLanguage leaves the font selector alone and SetLoadingText does
	/// nothing.
	/// </summary>
	public SpriteText loadingText;
	/// <summary>
	/// Enabled only by LoadLanguage, and only when loadingText is assigned.
	/// </summary>
	public FontSelector loadingTextFontSelector;
	public GameObject gameCenterPopUp;
	/// <summary>
	/// Set only at the end of LoadLanguage; StartRoutine polls it every frame before it starts
	/// StartGame.
	/// </summary>
	private bool languageLoaded = false;
	
	/// <summary>
	/// Runs before Start, so the screen is already fully black when Start fades it to transparent.
	/// </summary>
	private void Awake()
	{
		SceneTransitionEffect.instance.SetFullBlack();

		Application.targetFrameRate = 60;
		// Done in Awake, so it happens before Start and StartRoutine run.
		ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");
		multilanguageGroup.SetActive(false);
		blackScreenMultiLanguage.SetActive(false);

		// SyncTime is called first and the handler is attached afterwards. Every false result
		// schedules RecheckSync, which calls SyncTime again, so failures keep retrying at a fixed
		// delay; a true result schedules nothing.
		Melmera.DateTimeServerU.SyncTime();
		Melmera.DateTimeServerU.onSyncTime += r =>
		{
			if (!r) Melmera.CoroutineHelper.StartCoroutine(RecheckSync(), "recheckSync");
		};
	}
	/// <summary>
	/// Waits in unscaled time, so the time scale does not stretch the delay: 8.4 s when the active
	/// scene is MainMenu_03, otherwise 21 s, then syncs again.
	/// </summary>
	private IEnumerator RecheckSync()
	{
		yield return new WaitForUnscaledSeconds(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu_03" ? 8.4f : 21);
		if (Melmera.DebugU.enabled) Debug.Log("retring sync");
		Melmera.DateTimeServerU.SyncTime();
	}

	/// <summary>
	/// StartRoutine starts only from the fade's completion callback, so nothing in it runs while
	/// the screen is still fading.
	/// </summary>
	private void Start()
	{
		SceneTransitionEffect.instance.FadeToTransparent(() => { StartCoroutine( StartRoutine() ); });
	}
	
	/// <summary>
	/// The WaitForEndOfFrame yields spread the setup over several frames; the order matters because
	/// OnLoaded edits timers and chest data created or loaded here.
	/// </summary>
	private IEnumerator StartRoutine()
	{
		yield return new WaitForEndOfFrame();

        // Debug only: writes language, market, device, CPU, OS, GPU and memory details as one
        // warning line.
        if (Melmera.DebugU.enabled) Debug.LogWarning("Lang:" + Application.systemLanguage +
                            "; Market:" + AnalyticsController.Android_getMarketPlace() +
                            "; Hardware:Model" + SystemInfo.deviceType + "-" + SystemInfo.deviceModel + "[" + SystemInfo.deviceName + "-" + SystemInfo.deviceUniqueIdentifier + "]" +
                            "; Processor:" + SystemInfo.processorType + " " + SystemInfo.processorCount + " cores " + SystemInfo.processorFrequency + "hz" +
                            "; OS:" + SystemInfo.operatingSystem + " " + SystemInfo.operatingSystemFamily +
                            "; Graphics(" + SystemInfo.graphicsMemorySize + "):" + SystemInfo.graphicsDeviceType + "[" + SystemInfo.graphicsDeviceVendor + " " + SystemInfo.graphicsDeviceName + "-" + SystemInfo.graphicsDeviceID + "]" +
                            "; RAM:" + SystemInfo.systemMemorySize + ";");

        // A zero or negative FREE_CHEST_SPAN skips both chest timers; OnLoaded checks the same
        // constant before it touches freeChest.
        if (Constants.FREE_CHEST_SPAN > 0)
        {
            // Interval is FREE_CHEST_SPAN seconds, e.g. 3600 gives one hour; OnLoaded sets the
            // interval again from the value current at that time.
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.CreateTimer("freeChest", new TimeSpan(0, 0, Constants.FREE_CHEST_SPAN), 1, Melmera.Game.GameTimerOptions.Persistent | Melmera.Game.GameTimerOptions.AllowTimerExpired | Melmera.Game.GameTimerOptions.AutoRestart);
            // One minute when debug is enabled, one hour otherwise.
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.CreateTimer("matchChest", Melmera.DebugU.enabled ? new TimeSpan(0, 1, 0) : new TimeSpan(1, 0, 0), 2, Melmera.Game.GameTimerOptions.AllowWaitEnd | Melmera.Game.GameTimerOptions.Persistent | Melmera.Game.GameTimerOptions.AllowTimerExpired);
            // Created and then disabled at once; this class never re-enables these timers.
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.DisableTimer("freeChest");
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.DisableTimer("matchChest");
        }
        // Seconds allowed for the remote-config wait below: 8.4 s if defaultTutorialCharacterId
        // was ever saved, else 10.5 s. OnLoaded sets it to 0.
        dlTime = PlayerPrefs.HasKey("defaultTutorialCharacterId") ? 8.4f : 10.5f;
        // With no NewVersion key saved, savedVersion becomes "fresh".
        Constants.savedVersion = PlayerPrefs.GetString("NewVersion","fresh");
        Constants.currentVersion = Application.version;

        // Fire and forget: nothing in StartRoutine waits for the address lookup.
        Melmera.CoroutineHelper.StartCoroutine(GetIpRoutine());
        // The result r is not read, so analytics, the version event and the remote-config request
        // run whatever it reports; OnLoaded is passed on as the completion callback.
        FirebaseController.InitAsync(r =>
        {
            AnalyticsController.EnableFirebaseAnalytics();
            AnalyticsController.SendVersionUpdate();
            Constants.LoadRemoteConfig(OnLoaded);

        });

        GameAnalyticsSDK.GameAnalytics.Initialize();
        PlayEvents.IncrementNewUserEvent();
        Profile.instance.LastArenaTag = 4;

        yield return new WaitForEndOfFrame();

        // Loads the game data that OnLoaded later edits (chest open seconds) and the arena info.
        Melmera.Game.GameDataManager.Load();
        ArenaInfoLoader.LoadArenas();
        ArenaInfoLoader.LoadSkillzArenas();

        // From here on the timer manager gets its time from DateTimeLogic; the chest timers above
        // were created before this assignment.
        Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.dateTimeFeeder = DateTimeLogic.instance;
        // Default is 24 hours; OnLoaded replaces it with promotionDuration minutes when a starter
        // pack config exists.
        Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.CreateTimer("starterPackOffer", new TimeSpan(24 ,0 ,0), 1, Melmera.Game.GameTimerOptions.AllowWaitEnd | Melmera.Game.GameTimerOptions.Persistent | Melmera.Game.GameTimerOptions.AllowTimerExpired | Melmera.Game.GameTimerOptions.AutoRestart);
        Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.DisableTimer("starterPackOffer");

        // update final players into new value;
        bool pass = false;
        // Each pass reads the stored step, runs that step's one-time change, stores the next step
        // number and loops. Steps 0 to 8 therefore run in order once per install, and later
        // launches go straight to default. Example: a save holding 6 runs steps 6, 7 and 8, then
        // stops at 9. A new step needs a new case, and the case before it must store its number.
        while (!pass)
        {
            // GetInt returns 0 when the key is missing, so a fresh install starts at step 0.
            int passIndex = PlayerPrefs.GetInt("OnceOldUserSplash");
            if (Melmera.DebugU.enabled) Debug.Log("Checking old users logic " + passIndex);
            switch (passIndex)
            {
                case 0:
                    // Throughout these steps, an existing GAMEFLOW_PLAYTIMES key is the test for a
                    // player who has played before.
                    if (PlayerPrefs.HasKey(SaveKey.GAMEFLOW_PLAYTIMES) && Profile.instance.RestoreInt(SaveKey.TUTORIAL_COMPLETED) != 1)
                    {
                        if (Melmera.DebugU.enabled) Debug.Log("|_execute old users logic " + passIndex);
                        Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1);
                        // Builds the key from MAP_PREFIX, level -1 and MAP_MAIN_OBJECTIVE; -1 is
                        // also the campaign index LoadTutorial loads.
                        Profile.instance.Save(SaveKey.MAP_PREFIX + (-1) + SaveKey.MAP_MAIN_OBJECTIVE, 1);
                        Profile.instance.Save(SaveKey.TUTORIAL_MENU_STEP, 5);
                    }
                    PlayerPrefs.SetInt("OnceOldUserSplash", 1);
                    break;
                case 1:
                    if (Profile.instance.RestoreInt(SaveKey.GAMEFLOW_UNLOCKED_LEVELS) >= Constants.USE_FREE_LEVELS)
                    {
                        if (Melmera.DebugU.enabled) Debug.Log("|_execute old users logic " + passIndex);
                        Constants.UNLOCKED = true;
                    }
                    PlayerPrefs.SetInt("OnceOldUserSplash", 2);
                    break;
                case 2:
                    if (PlayerPrefs.HasKey(SaveKey.GAMEFLOW_PLAYTIMES))
                    {
                        if (Melmera.DebugU.enabled) Debug.Log("|_execute old users logic " + passIndex);
                        Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1);
                        Profile.instance.Save(SaveKey.NEW03_DISPLAYED, 1);
                        Profile.instance.prematchCount = Constants.PREMATCH_AMOUNT;
                    }
                    PlayerPrefs.SetInt("OnceOldUserSplash", 3);
                    break;
                case 3: // hero unlock card control config
                    // Writes only if absent: 0 for players who have played before, 1 for new ones.
                    if (!PlayerPrefs.HasKey(SaveKey.GAMEFLOW_HERO_UNLOCK_CARD_AMOUNT_CONFIG)) PlayerPrefs.SetInt(SaveKey.GAMEFLOW_HERO_UNLOCK_CARD_AMOUNT_CONFIG, PlayerPrefs.HasKey(SaveKey.GAMEFLOW_PLAYTIMES) ? 0 : 1);
                    PlayerPrefs.SetInt("OnceOldUserSplash", 4);
                    break;
                case 4: // unlock control default if user is not new
                    if (PlayerPrefs.HasKey(SaveKey.GAMEFLOW_PLAYTIMES))
                    {
                        PlayerPrefs.SetInt(SaveKey.CONTROL_SCHEME, 0);
                        PlayerPrefs.SetInt("controlSchemePopup", 1);
                    }
                    PlayerPrefs.SetInt("OnceOldUserSplash", 5);
                    break;
                case 5: // unlock card offer new users only
                    if (!PlayerPrefs.HasKey(SaveKey.GAMEFLOW_PLAYTIMES))PlayerPrefs.SetInt(SaveKey.GAMEFLOW_NEW_USER_ONLY, 1);
                    PlayerPrefs.SetInt("OnceOldUserSplash", 6);
                    break;
                case 6: // unlock arenas
                    // Compares the player's trophies with minTrophies of arena index 2.
                    if (Profile.instance.GetTrophies() >= MapInformation.arenas[ (sbyte)2].minTrophies) PlayerPrefs.SetInt(SaveKey.GAMEFLOW_FORCED_UNLOCKED_ARENAS, 1);
                    PlayerPrefs.SetInt("OnceOldUserSplash", 7);
                    break;
                case 7: // daily old progress resetting
                    // Removing these five keys makes the daily reward state start over for any
                    // save that reaches this step.
                    PlayerPrefs.DeleteKey("dailyRewardProgress");
                    PlayerPrefs.DeleteKey("dailyRewardWeekProgress");
                    PlayerPrefs.DeleteKey("dailyRewardLastDate");
                    PlayerPrefs.DeleteKey("dailyCachedRandomIds");
                    PlayerPrefs.DeleteKey("dailyRewardCached");
                    PlayerPrefs.SetInt("OnceOldUserSplash", 8);
                    break;
                case 8: // forced firstime click into intro popup old users
                    // Stored as 2, so the increment after the loop makes this session 3 for these
                    // players.
                    if (PlayerPrefs.HasKey(SaveKey.GAMEFLOW_PLAYTIMES)) Constants.SESSION_NUMBER = 2;
                    PlayerPrefs.SetInt("OnceOldUserSplash", 9);
                    break;
                // 9 and above end the loop, and so would a negative stored value.
                default:
                    
                    pass = true;
                    break;
            }
        }

        // Runs on every launch, after the migration chain.
        Constants.SESSION_NUMBER++;

        yield return new WaitForEndOfFrame();

        // Three chest slot timers of 30 s each that persist and auto-restart, plus a one-hour
        // freeHeroCard timer without Persistent or AutoRestart; all four start disabled.
        if (Constants.CARDS_SYSTEM)
        {
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.CreateTimer("chestOpenSlot", new TimeSpan(0, 0, 30), 1, Melmera.Game.GameTimerOptions.AllowWaitEnd | Melmera.Game.GameTimerOptions.Persistent | Melmera.Game.GameTimerOptions.AllowTimerExpired | Melmera.Game.GameTimerOptions.AutoRestart);
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.CreateTimer("chestOpenSlot2", new TimeSpan(0, 0, 30), 1, Melmera.Game.GameTimerOptions.AllowWaitEnd | Melmera.Game.GameTimerOptions.Persistent | Melmera.Game.GameTimerOptions.AllowTimerExpired | Melmera.Game.GameTimerOptions.AutoRestart);
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.CreateTimer("chestOpenSlot3", new TimeSpan(0, 0, 30), 1, Melmera.Game.GameTimerOptions.AllowWaitEnd | Melmera.Game.GameTimerOptions.Persistent | Melmera.Game.GameTimerOptions.AllowTimerExpired | Melmera.Game.GameTimerOptions.AutoRestart);
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.CreateTimer("freeHeroCard", new TimeSpan(1, 0, 0), 2, Melmera.Game.GameTimerOptions.AllowWaitEnd | Melmera.Game.GameTimerOptions.AllowTimerExpired);
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.DisableTimer("chestOpenSlot");
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.DisableTimer("chestOpenSlot2");
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.DisableTimer("chestOpenSlot3");
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.DisableTimer("freeHeroCard");
        }

        // These flags are cleared to 0 on every launch, so no value saved in an earlier session
        // survives into this one.
        Profile.instance.Save(SaveKey.GAMEFLOW_FROM_CAMPAIGN, 0);
        Profile.instance.Save(SaveKey.GAMEFLOW_FROM_QUICKMATCH, 0);
        Profile.instance.Save(SaveKey.GAMEFLOW_FROM_ARENAMATCH, 0);
        Profile.instance.Save(SaveKey.GAMEFLOW_FROM_TUTORIAL, 0);
        Profile.instance.Save(SaveKey.CONFIG_GET_CRYSTAL_CURRENCY, 0);
        Profile.instance.Save(SaveKey.UNLOCKED_HEROES_DATA_RECEIVED, 0);
        Profile.instance.Save(SaveKey.UNLOCKED_SINGLE_HERO_DATA_RECEIVED, 0);
        Profile.instance.Save(SaveKey.ITEMSPACK_DATA_RECEIVED, 0);
        Profile.instance.Save(SaveKey.ITEMSPACK_DATA_RECEIVED_ATTACKER, 0);
        Profile.instance.Save(SaveKey.ITEMSPACK_DATA_RECEIVED_HEALER, 0);
        Profile.instance.Save(SaveKey.ITEMSPACK_DATA_RECEIVED_REGALIA, 0);

        if ((Constants.USEPLAYSERVICES))
        {
            yield return new WaitForEndOfFrame();

            Melmera.Game.GameServices.Init();

            yield return new WaitForEndOfFrame();

            // FirstLogin defaults to 1, so only the first launch with play services runs
            // interactive authentication; later launches try silent sign-in only when
            // PP_attemptSilent is 1.
            bool first = PlayerPrefs.GetInt("FirstLogin", 1) == 1;
            if (first)
            {
                PlayerPrefs.SetInt("FirstLogin", 0);
                PlayGameServices.authenticate();
            }
            else if (PlayerPrefs.GetInt("PP_attemptSilent", 0) == 1)
            {
                PlayGameServices.attemptSilentAuthentication();
            }
        }

        // CONFIG_CHOSEN_LANGUAGE stays 0 until StartGame saves 1, so the system language decides
        // only on launches before StartGame has run once.
        if (Profile.instance.RestoreInt(SaveKey.CONFIG_CHOSEN_LANGUAGE) == 0)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Portuguese:
                    LoadPortuguese();
                    break;
                case SystemLanguage.Russian:
                    LoadRussian();
                    break;
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseTraditional:
                    LoadChinese();
                    break;
                case SystemLanguage.Japanese:
                    LoadJapanese();
                    break;
                case SystemLanguage.French:
                    LoadFrench();
                    break;
                case SystemLanguage.Spanish:
                    LoadSpanish();
                    break;
                case SystemLanguage.German:
                    LoadGerman();
                    break;
                case SystemLanguage.Korean:
                    LoadKorean();
                    break;
                // An Arabic system language loads Persian.
                case SystemLanguage.Arabic:
                    LoadPersian();
                    break;
                // Every system language not listed above falls back to English.
                default:
                    LoadEnglish();
                    break;
            }

            multilanguageGroup.SetActive(false);
            blackScreenMultiLanguage.SetActive(false);
        }
        else
        {
            // Later launches rebuild the language from the saved per-language flags.
            LoadLanguage();
        }

        // IAP wait limit in seconds, counted down by frame time.
        float iapTimeOut = 6.3f;
        if (!Constants.NO_IAP)
        {
            if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.GOOGLE || Constants.IAP_VERSION == Constants.IAP_VERSIONS.IOS || Constants.IAP_VERSION == Constants.IAP_VERSIONS.IOS_OFFLINE)
            {
                if (Melmera.DebugU.enabled) Debug.LogError("SplashScreen: Waiting iap to initialize;");
                // Ends when IAPManager.initialized becomes true or the limit runs out; at 60 fps
                // (deltaTime about 0.0167 s) that is about 378 frames.
                while (!IAPManager.initialized && iapTimeOut > 0)
                {
                    iapTimeOut -= Time.deltaTime;
                    yield return null;
                }
                // A negative remainder is logged as a timeout; any other remainder is logged as
                // initialized.
                if (Melmera.DebugU.enabled) Debug.LogError(iapTimeOut < 0 ? "SplashScreen: iap wait timed out;" : "SpalshScreen: iap initialized;");
                // WaitForSeconds uses scaled time, unlike RecheckSync's unscaled wait.
                yield return new WaitForSeconds(0.5f);
            }
        }

        bool verified = false;
        // The subscription is checked only for Google IAP that finished initializing within the
        // wait above.
        if (!Constants.NO_IAP && Constants.IAP_VERSION == Constants.IAP_VERSIONS.GOOGLE && IAPManager.initialized)
        {
            int result = IAPManager.instance.CheckSubscriptions("lh_unlock_heroes_subscription_02");
            if (Melmera.DebugU.enabled) Debug.LogWarning("FIRST CHECK SUB " + result);
            // 0 sets SUBSCRIPTION_ACTIVE; -2 clears it and also sets IAP_SUB_FAILED; any other
            // value only clears it.
            if (result == 0)
            {
                Constants.SUBSCRIPTION_ACTIVE = true;
            }
            else if (result == -2)
            {
                Constants.SUBSCRIPTION_ACTIVE = false;
                Constants.IAP_SUB_FAILED = true;
            }
            else
            {
                Constants.SUBSCRIPTION_ACTIVE = false;
            }
            // verified ends up true on both branches.
            verified = true;
        }
        else
        {
            verified = true;
            Constants.IAP_SUB_FAILED = (!Constants.NO_IAP && IAPManager.initialized && Constants.IAP_VERSION == Constants.IAP_VERSIONS.GOOGLE);
        }
        // Waits at most dlTime seconds for remote config; remoteTaskFinished or OnLoaded zeroing
        // dlTime ends it early. Example: a returning player whose config never arrives waits about
        // 8.4 s.
        while (dlTime > 0 && !Constants.remoteTaskFinished)
        {
            dlTime -= Time.deltaTime;
            yield return null;
        }
        // If config did not finish in time, ApplyConfigs gets OnLoaded as its callback, so
        // OnLoaded can be reached from either path.
        if (!Constants.remoteTaskFinished) Constants.ApplyConfigs(OnLoaded);
        if (Melmera.DebugU.enabled) Debug.LogError("wating check and language:" + verified + " " + languageLoaded);
        yield return new WaitForEndOfFrame();

        // Stages load only after the config wait has finished or timed out.
        MapInformation.LoadStages();
        yield return new WaitForEndOfFrame();

        AdsManager.Init();
        PushController.Init();
        while (!verified || !languageLoaded) yield return null;

        // The wait above passes at once on the paths shown, since verified is set on both branches
        // and LoadLanguage already set languageLoaded synchronously.
        if (Melmera.DebugU.enabled) Debug.LogError("wated check and language:" + verified + " " + languageLoaded);
        yield return new WaitForEndOfFrame();

        StartCoroutine(StartGame());
    }
    
    /// <summary>
    /// Each LoadX sets LANGUAGE, saves its own language flag as 1 and calls LoadLanguage, which
    /// derives LANGUAGE again from the saved flags.
    /// </summary>
    private void LoadPortuguese()
    {
        Constants.LANGUAGE = Constants.LANGUAGES.PORTUGUESE;
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_PORTUGUESE, 1);
        LoadLanguage();
    }
    
    private void LoadEnglish()
    {
        Constants.LANGUAGE = Constants.LANGUAGES.ENGLISH;
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_ENGLISH, 1);
        LoadLanguage();
    }
    
    private void LoadRussian()
    {
        Constants.LANGUAGE = Constants.LANGUAGES.RUSSIAN;
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_RUSSIAN, 1);
        LoadLanguage();
    }
    
    /// <summary>
    /// Used for the Chinese, ChineseSimplified and ChineseTraditional system languages.
    /// </summary>
    private void LoadChinese()
    {
        Constants.LANGUAGE = Constants.LANGUAGES.CHINESE;
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_CHINESE, 1);
        LoadLanguage();
    }

    private void LoadJapanese()
    {
        Constants.LANGUAGE = Constants.LANGUAGES.JAPANESE;
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_JAPANESE, 1);
        LoadLanguage();
    }
    
    private void LoadFrench()
    {
        Constants.LANGUAGE = Constants.LANGUAGES.FRENCH;
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_FRENCH, 1);
        LoadLanguage();
    }

    private void LoadSpanish()
    {
        Constants.LANGUAGE = Constants.LANGUAGES.SPANISH;
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_SPANISH, 1);
        LoadLanguage();
    }

    private void LoadGerman()
    {
        Constants.LANGUAGE = Constants.LANGUAGES.GERMAN;
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_GERMAN, 1);
        LoadLanguage();
    }

    private void LoadKorean()
    {
        Constants.LANGUAGE = Constants.LANGUAGES.KOREAN;
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_KOREAN, 1);
        LoadLanguage();
    }

    private void LoadPersian()
    {
        Constants.LANGUAGE = Constants.LANGUAGES.PERSIAN;
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_PERSIAN, 1);
        LoadLanguage();
    }
    
    /// <summary>
    /// Flags are checked in a fixed order and none is ever cleared here, so a flag saved earlier
    /// for a language higher in the order wins over one saved later for a lower one. Example:
    /// English saved as 1 before, then LoadRussian runs, and English is the one loaded.
    /// </summary>
    private void LoadLanguage()
    {
        multilanguageGroup.SetActive(false);
        blackScreenMultiLanguage.SetActive(false);
        
        // The first flag equal to 1 wins, in this order: English, Portuguese, Russian, Chinese,
        // Japanese, French, Spanish, German, Korean, Persian; with no flag set, LANGUAGE keeps the
        // value it had.
        if (Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_ENGLISH) == 1)
        {
            Constants.LANGUAGE = Constants.LANGUAGES.ENGLISH;
        } 
        
        else if (Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_PORTUGUESE) == 1)
        {
            Constants.LANGUAGE = Constants.LANGUAGES.PORTUGUESE;
        }
        
        else if (Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_RUSSIAN) == 1)
        {
            Constants.LANGUAGE = Constants.LANGUAGES.RUSSIAN;
        }
        
        else if (Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_CHINESE) == 1)
        {
            Constants.LANGUAGE = Constants.LANGUAGES.CHINESE;
        }

        else if (Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_JAPANESE) == 1)
        {
            Constants.LANGUAGE = Constants.LANGUAGES.JAPANESE;
        }
        
        else if (Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_FRENCH) == 1)
        {
            Constants.LANGUAGE = Constants.LANGUAGES.FRENCH;
        }

        else if (Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_SPANISH) == 1)
        {
            Constants.LANGUAGE = Constants.LANGUAGES.SPANISH;
        }

        else if (Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_GERMAN) == 1)
        {
            Constants.LANGUAGE = Constants.LANGUAGES.GERMAN;
        }

        else if (Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_KOREAN) == 1)
        {
            Constants.LANGUAGE = Constants.LANGUAGES.KOREAN;
        }

        else if (Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_PERSIAN) == 1)
        {
            Constants.LANGUAGE = Constants.LANGUAGES.PERSIAN;
        }
        
        // Loads the string table for the chosen language; a LANGUAGE value with no case here loads
        // no table.
        switch (Constants.LANGUAGE)
        {
            case Constants.LANGUAGES.ENGLISH:
                StringsEN.LoadLanguage();
                break;
            case Constants.LANGUAGES.PORTUGUESE:
                StringsPT.LoadLanguage();
                break;
            case Constants.LANGUAGES.CHINESE:
                StringsCN.LoadLanguage();
                break;
            case Constants.LANGUAGES.FRENCH:
                StringsFR.LoadLanguage();
                break;
            case Constants.LANGUAGES.GERMAN:
                StringsDE.LoadLanguage();
                break;
            case Constants.LANGUAGES.JAPANESE:
                StringsJP.LoadLanguage();
                break;
            case Constants.LANGUAGES.KOREAN:
                StringsKR.LoadLanguage();
                break;
            case Constants.LANGUAGES.RUSSIAN:
                StringsRU.LoadLanguage();
                break;
            case Constants.LANGUAGES.SPANISH:
                StringsES.LoadLanguage();
                break;
            case Constants.LANGUAGES.PERSIAN:
			    StringsIRN.LoadLanguage();
                // After the Persian table loads, every public string field of Strings is read,
                // passed through Fa.faConvert and written back.
                var type = typeof(Strings);
                var fs = type.GetFields();
                int li = 0;
                int ls = 0;
                var d = new List<string>();
                for (int i = 0, l = fs.Length; i < l; i++)
                {
                    var f = fs[i];
                    // Only string fields are converted. Others are counted in ls, and in debug
                    // their type names are collected in d, each name once.
                    if (f.FieldType == typeof (string))
                    {                        
                        f.SetValue(f, Fa.faConvert((string)f.GetValue(f)));
                        li++;
                    }
                    else
                    {
                        ls++;
                        if (Melmera.DebugU.enabled) if (!d.Contains(f.FieldType.ToString())) d.Add(f.FieldType.ToString());
                    }
                }
                if (Melmera.DebugU.enabled) Debug.Log("persians strings: " + li + " others: " + ls + "\n" + Melmera.ListExtensions.ToStringFull(d, false));
                // Debug only: writes one line per Fa.charStorage entry, showing the key code point
                // and then its array values, converted with ConvertFromUtf32 and joined with
                // commas, with no comma after the last.
                if (Melmera.DebugU.enabled)
                {
                    string result = string.Empty;
                    foreach (var r in Fa.charStorage)
                    {
                        string line = char.ConvertFromUtf32(r.Key) + " <-> ";
                        var arr = r.Value;
                        for (byte i = 0; i < arr.Length; i++)
                            line += char.ConvertFromUtf32(arr[i]) + (i == arr.Length - 1 ? string.Empty : ", ");
                        result += line + "\n";
                    }
                    Debug.Log(result);
                }
                // Runs after the string fields have been converted.
                StringsIRN.ResetArrays();
			    break;
        }

        // Fonts are set after the strings for the language are loaded.
        FontManager.instance.SetNGUIFont();
        if (loadingText != null)
        {
            loadingTextFontSelector.enabled = true;
            // Invoke finds the method by its name string, so renaming SetLoadingText breaks this
            // call without any compile error; the text appears 0.05 s later.
            Invoke("SetLoadingText", 0.05f);
        }
        // Set last, after the fonts, because StartRoutine waits on this flag before StartGame.
        languageLoaded = true;
    }
    
    /// <summary>
    /// Shows Strings.LOADING followed by "..." and turns the renderer on. loadingText is checked
    /// again because the object may have been destroyed by the time Invoke fires.
    /// </summary>
    private void SetLoadingText()
    {
        if (loadingText != null)
        {
            loadingText.Text = Strings.LOADING + "...";
            loadingText.GetComponent<Renderer>().enabled = true;
        }
    }

    /// <summary>
    /// Saving CONFIG_CHOSEN_LANGUAGE as 1 makes every later launch skip the system-language pick in
    /// StartRoutine.
    /// </summary>
    private IEnumerator StartGame()
    {
        Profile.instance.Save(SaveKey.CONFIG_CHOSEN_LANGUAGE, 1);
        // Sets the default scheme only when none is saved; migration step 4 may already have saved
        // 0 for players who had played before.
        if (!PlayerPrefs.HasKey(SaveKey.CONTROL_SCHEME)) PlayerPrefs.SetInt(SaveKey.CONTROL_SCHEME, Constants.DEFAULT_JOYSTICK_CONTROL ? 1 : 0);
        multilanguageGroup.SetActive(false);
        blackScreenMultiLanguage.SetActive(false);

        int firstTimePlay = Profile.instance.RestoreInt(SaveKey.GAMEFLOW_FIRST_GAMEPLAY);
        // A player who has not completed the tutorial and whose GAMEFLOW_FIRST_GAMEPLAY is below 1
        // gets INITIAL_GOLD and 100 crystals. The flag is saved first, so a later launch before
        // the tutorial ends does not pay again.
        if (Profile.instance.RestoreInt(SaveKey.TUTORIAL_COMPLETED) != 1)
        {
            if (firstTimePlay < 1)
            {
                Profile.instance.Save(SaveKey.GAMEFLOW_FIRST_GAMEPLAY, 1);
                Profile.instance.AddGold(Constants.INITIAL_GOLD, true);
                Profile.instance.AddCrystals(100, true);
            }
            yield return new WaitForEndOfFrame();			
			LoadTutorial();
        }
        else
        {
            yield return new WaitForEndOfFrame();
            LoadLevel();
        }
    }

    /// <summary>
    /// Any exception from resetting the back button or requesting MainMenu_03 goes to
    /// Constants.LogException and is not rethrown.
    /// </summary>
    private void LoadLevel()
    {
        try
        {
        	BackButtonManager.instance.ResetButtonFunction();
			LoadingManager.instance.SetLoadingLevel("MainMenu_03", false, false, false, false);        
        }
        catch (Exception exc)
        {
            Constants.LogException(exc);
        }        
    }

    /// <summary>
    /// Destroys the whole GameObject that holds this splash, not just this component.
    /// </summary>
    private void FadedToBlack()
    {
		Destroy(gameObject);
    }
    
    /// <summary>
    /// Loads campaign entry -1, marks it as an arena match, loads its map, sends the play and
    /// first-flow analytics, then switches to initialScene. Exceptions are logged and not rethrown.
    /// </summary>
    private void LoadTutorial()
    {
        try
        {
        	BackButtonManager.instance.ResetButtonFunction();
			MapsAttributesController level = MapInformation.campaining[(sbyte)(-1)];
            MapInfoLoader.hint = Strings.PAUSE_TUTORIAL_HINT;
            level.isArenaMatch = true;
            level.LoadMap();
            PlayEvents.IncrementLevelPlayEvent(-1);
            AnalyticsController.SendFirstFlowDefaultHero((int)Constants.defaultCharacterId);
            AnalyticsController.SendLevelPlayed(MapInfoLoader.isArenaMatch, -1);
			LoadingManager.instance.SetLoadingLevel("initialScene", false, false, false, false);			
        }
        catch (Exception exc)
        {
            Constants.LogException(exc);
        }
    }

    /// <summary>
    /// Adds the local addresses from a DNS lookup of the host name, then the public address read
    /// from a web response. The empty catch swallows local lookup failures, and the web step still
    /// runs afterwards.
    /// </summary>
    static IEnumerator GetIpRoutine()
    {
        try
        {
            string myHost = System.Net.Dns.GetHostName();
            System.Net.IPHostEntry myIPs = System.Net.Dns.GetHostEntry(myHost);
            System.Net.IPAddress[] addrs = myIPs.AddressList;
            for (int i = 0, l = addrs.Length; i < l; i++)
                Constants.ipAdress.Add(addrs[i].ToString());
        }
        catch { }
        // The loop yields one frame at a time until the request completes; an error or an empty
        // body adds nothing.
        using (WWW ipwww = new WWW("http://checkip.dyndns.org"))
        {
            while (!ipwww.isDone) yield return null;
            // If there are no errors getting the info from there
            if (string.IsNullOrEmpty(ipwww.error) && !string.IsNullOrEmpty(ipwww.text))
            {
                // All we need is the ip address, so strip out the rest of the string.
                string ip = ipwww.text;
                // Keeps the text from two characters after the first ':' up to the next '<'.
                // Example: with ':' at index 70, the address starts at index 72 and ends just
                // before the following '<'.
                ip = ip.Substring(ip.IndexOf(':') + 2);
                Constants.ipAdress.Add(ip.Substring(0, ip.IndexOf('<')));
            }
        }
    }

    /// <summary>
    /// Static, so the static OnLoaded can zero it; StartRoutine's config wait counts it down.
    /// </summary>
    static float dlTime = 0;
    /// <summary>
    /// Can be reached from the Firebase remote-config request or from ApplyConfigs after a timeout,
    /// so it reads only static state and the singleton timer manager.
    /// </summary>
    private static void OnLoaded()
    {
        if (Melmera.DebugU.enabled) Debug.LogError("[Splash] OnLoaded");
        if (Constants.FIRST_SUB_OFFER_TIMER > 0)
        {
            // Five minutes when debug is enabled, otherwise FIRST_SUB_OFFER_TIMER seconds.
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.CreateTimer("firstSubOffer", !Melmera.DebugU.enabled ?
                new TimeSpan(0, 0, Constants.FIRST_SUB_OFFER_TIMER) :
                new TimeSpan(0, 5, 0), 1, Melmera.Game.GameTimerOptions.AllowWaitEnd | Melmera.Game.GameTimerOptions.Persistent | Melmera.Game.GameTimerOptions.AllowTimerExpired);
            // The saved firstSubOfferInitialized flag limits the Set(0) call to the first time
            // this runs on a device.
            if (Profile.instance.RestoreInt("firstSubOfferInitialized") != 1)
            {
                var timer = Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.GetTimer("firstSubOffer");
                timer.Set(0);
                Profile.instance.Save("firstSubOfferInitialized", 1);
            }
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.DisableTimer("firstSubOffer");
        }

        if (Constants.FREE_CHEST_SPAN > 0)
        {
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.GetTimer("freeChest").SetInterval(new TimeSpan(0, 0, Constants.FREE_CHEST_SPAN));
        }

        // Non-BASIC versions set chest 1's open time; BASIC sets chest 3 to 3 seconds and chest 1
        // to the premium value.
        if (Constants.VERSION != Constants.VERSIONS.BASIC)
        {
            Melmera.Game.GameDataManager.GetDataBase<Loot.LootChestData>().GetChest(1).openSecconds = Constants.BASIC_CHEST_OPEN_SECONDS;
        }
        else
        {
            Melmera.Game.GameDataManager.GetDataBase<Loot.LootChestData>().GetChest(3).openSecconds = 3;
            Melmera.Game.GameDataManager.GetDataBase<Loot.LootChestData>().GetChest(1).openSecconds = Constants.BASIC_CHEST_OPEN_SECONDS_PREMIUM;
        }

        var timerIap = Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.GetTimer("starterPackOffer");
        // GetTimer's result is checked for null before use. The interval is promotionDuration
        // minutes, e.g. 90 gives 1 h 30 min.
        if (Constants.starterPackConfig != null && timerIap != null)
        {
            timerIap.SetInterval(new TimeSpan(0, Constants.starterPackConfig.promotionDuration, 0));
            Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.DisableTimer("starterPackOffer");
        }
        
        // Ends StartRoutine's config wait at once, even if time is left.
        dlTime = 0;
    }
}
