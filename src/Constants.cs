/*
 * Holds the game's global static state: enum sets, edition switches, balance numbers, lookup
 * tables and config holder objects, each already holding its local default. LoadRemoteConfig
 * starts FetchRoutine, which waits briefly and then hands over to ApplyConfigs. Two static flags,
 * remoteTaskFinished and m_configsApplied, make sure only the first completed path calls its
 * callback. Helper methods check hero ids, read a hero AutoID from a product id, and price waiting
 * time in gems. All fields are public statics that any code can change at run time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Melmera;

/// <summary>
/// Edition switches, balance numbers and the holders that remote config would fill. This build is
/// the plain Android edition for the Google store; remote config has no remote values, so every
/// holder keeps the local default below.
/// </summary>
public static class Constants
{
    #region Enums

    /// <summary>
    /// VERSION below is set to Normal.
    /// </summary>
    public enum VERSIONS
    {
        Normal,
        NORMAL,
        FREE,
        Free,
        FULL,
        PREMIUM,
        Premium,
        PREMIUM_OFFLINE,
        LITE,
        BASIC,
        TRIAL,
        HERO,
        FAST,
        REGULAR,
        ANDROID,
        BRANDED,
        WEBGL,
        OFFLINE,
        PIXTEL,
        GP,
        EA_PREMIUM,
        ADVENTURE,
        MMA,
        Voleiball,
        V1_CLASH_TUTORIAL,
        PreRelease,
        CONFIG_VERSION_ANDROID
    }

    /// <summary>
    /// IAP_VERSION below is set to GOOGLE.
    /// </summary>
    public enum IAP_VERSIONS
    {
        GOOGLE,
        GOOGLE_PLAY,
        IOS,
        IOS_OFFLINE,
        AMAZON,
        SAMSUNG,
        SAMSUNGAPPS,
        BAZAAR,
        MYKET,
        UNITY,
        UNITY_GOOGLE,
        UNITY_APPLE,
        UNITY_AMAZON,
        CUSTOM_ANDROID,
        CUSTOM_IOS,
        OFFLINE,
        NEW_OFFLINE,
        AGGREGATOR,
        CHINA,
        CHINA_UNIONPAY,
        CHINESE_SAFE,
        SAFE,
        CRYSTAL_VIP,
        CRYSTAL_VIP_REGULAR,
        REGULAR,
        REGULAR1,
        EA_PREMIUM_MOV,
        PREMIUM_MOVE_END,
        GREE,
        GTATRAVELS,
        NAKAMA,
        PAYOKI,
        PIXTEL,
        PIXTEL_PLASTIC,
        TORLELIN,
        TORLELIN2,
        WELMEDEX,
        WELRABEX
    }

    /// <summary>
    /// English = 0 .. Persian = 9 index the language buttons (NGOptions). The other spellings are
    /// aliases of the same language; no switch uses two names of one value.
    /// </summary>
    public enum LANGUAGES
    {
        English = 0, ENGLISH = 0, EN = 0,
        Portuguese = 1, PORTUGUESE = 1, POR = 1, BR = 1, PT_BR = 1, BR_PORTUGUESE = 1,
        Russian = 2, RUSSIAN = 2, RU = 2, RUS = 2,
        Chinese = 3, CHINESE = 3, CN = 3, CHN = 3,
        Spanish = 4, SPANISH = 4, ES = 4, SPA = 4,
        French = 5, FRENCH = 5, FR = 5, FRA = 5,
        Japanese = 6, JAPANESE = 6, JP = 6, JAP = 6,
        German = 7, GERMAN = 7, GER = 7,
        Korean = 8, KOREAN = 8,
        /// <summary>
        /// faConvert changes text only when LANGUAGE equals Persian (9). Every alias of that value
        /// also passes its check.
        /// </summary>
        Persian = 9, PERSIAN = 9,
        AR = 10,
        IT = 11, ITA = 11,
        PT_PT = 12,
        SpanishAP = 13,
        SpanishMexicoAP = 14
    }

    /// <summary>
    /// The VIP pass is the only pass kind; it also removes ads and shortens chest timers.
    /// </summary>
    public enum ActivablePassType
    {
        /// <summary>
        /// All four names share the value 0, so a comparison matches whichever spelling is used.
        /// </summary>
        Vip = 0, VIP = 0, VipPass = 0, VIP_AD_LESS = 0
    }

    /// <summary>
    /// FREECHEST_TYPE below is set to TIME_CHEST.
    /// </summary>
    public enum FREE_CHEST_TYPE
    {
        NONE,
        TIME_CHEST,
        VIDEO_CHEST
    }

    /// <summary>
    /// The values are separate bits, so modes can be combined. GAME_MODES below is Campaign | Arena
    /// = 3. Aliases share the same bit.
    /// </summary>
    [Flags]
    public enum GameModes
    {
        Campaign = 1, CAMPAIGN = 1, CAMPAINING = 1,
        Arena = 2, ARENA = 2,
        SkillzMultiplayer = 4
    }

    /// <summary>
    /// This is true only when every bit of flag is set. With modes 3, Arena (2) gives 3 &amp; 2 =
    /// 2, which is true, and SkillzMultiplayer (4) gives 3 &amp; 4 = 0, which is false. A flag of 0
    /// is always true.
    /// </summary>
    public static bool HasFlagY(this GameModes modes, GameModes flag)
    {
        return (modes & flag) == flag;
    }

    #endregion

    #region Config holders

    /// <summary>
    /// unlockCardsAmount is nullable, so readers must handle null. The heroPrices table starts
    /// empty.
    /// </summary>
    public class HeroPrice
    {
        public string iap;
        public int? unlockCardsAmount;

        public HeroPrice(string iap, int? unlockCardsAmount)
        {
            this.iap = iap;
            this.unlockCardsAmount = unlockCardsAmount;
        }
    }

    /// <summary>
    /// One daily offer: hero autoID, number of cards, and price.
    /// </summary>
    public class HeroCardsDeal
    {
        public byte autoID;
        public int amount;
        public int price;

        public HeroCardsDeal(byte autoID, int amount, int price)
        {
            this.autoID = autoID;
            this.amount = amount;
            this.price = price;
        }
    }

    /// <summary>
    /// Serializable lets Unity's serializer read and write the public fields of this holder and of
    /// AdditionalIAP.
    /// </summary>
    [Serializable]
    public class AdditionalIAPS
    {
        public List<AdditionalIAP> iaps = new List<AdditionalIAP>();
    }

    [Serializable]
    public class AdditionalIAP
    {
        public string[] ids;
        public int type;
    }

    /// <summary>
    /// The defaults are consistent: 300 starting plus 30 days × 30 daily gives 1200, which equals
    /// totalCristals.
    /// </summary>
    public class VipPassConfig
    {
        public string iapID = "lh_vip_pass";
        public int activeDays = 30;
        public int startingCrystals = 300;
        public int dailyCristals = 30;
        public int totalCristals = 1200;
        public float timerMultiplier = 0.5f;
    }

    public class StarterPackConfig
    {
        public string iapId = "lh_starterpack_hero_05";
        /// <summary>
        /// afterStage and descount hold 3 and 50. The code here does not show how they are applied.
        /// </summary>
        public int afterStage = 3;
        public int descount = 50;
        public int gemAmount = 100;
        // minutes
        public int promotionDuration = 1440;
    }

    public class FeedbackConfig
    {
        public int cardReward = 10;
        public int gemReward = 20;
        public int lastHeroId;
        public int lastStage;
        public bool lastWon;

        /// <summary>
        /// Offered after a won match, once, while it was never answered.
        /// </summary>
        public bool canBeDisplayed
        {
            // A missing feedbackAnswered key reads as 0, so the offer shows until something stores
            // 1 there.
            get { return lastWon && PlayerPrefs.GetInt("feedbackAnswered", 0) != 1; }
        }
    }

    public class RewardedVideoConfig
    {
        public int amount;
        public int intervalMinute;
        public float skipTime;

        /// <summary>
        /// The instances below use 5 or 1 as amount, a 60-minute interval and a 5-second skip time.
        /// </summary>
        public RewardedVideoConfig(int amount, int intervalMinute, float skipTime)
        {
            this.amount = amount;
            this.intervalMinute = intervalMinute;
            this.skipTime = skipTime;
        }
    }

    public class HelpIndonesiaConfig
    {
        public DateTime eventEndDate = new DateTime(2019, 1, 31, 0, 0, 0, DateTimeKind.Utc);
        public DateTime announceEndDate = new DateTime(2019, 1, 31, 0, 0, 0, DateTimeKind.Utc);
    }

    public class LevelUnlockHeroConfig
    {
        public Dictionary<byte, int> value = new Dictionary<byte, int>();
    }

    public class GlobalSpeedBuffConfig
    {
        /// <summary>
        /// The speed buff defaults to 0.
        /// </summary>
        public float value;
    }

    #endregion

    #region Edition and flags

    public static VERSIONS VERSION = VERSIONS.Normal;
    public static IAP_VERSIONS IAP_VERSION = IAP_VERSIONS.GOOGLE;
    public static LANGUAGES LANGUAGE = LANGUAGES.English;
    public static GameModes GAME_MODES = GameModes.Campaign | GameModes.Arena;
    public static FREE_CHEST_TYPE FREECHEST_TYPE = FREE_CHEST_TYPE.TIME_CHEST;

    public static bool CARDS_SYSTEM = true;
    public static bool USE_MULTI_HEROES = true;
    public static bool NO_ADS_BUTTON = false;
    public static bool NO_IAP = false;
    public static bool MULTIPLAYER_ON = true;
    public static bool MULTIPLAYER_BETA = false;
    public static bool SUBSCRIPTION_ACTIVE = false;
    public static bool IAP_SUB_FAILED = false;
    public static bool IAP_UNLOCK_ALL_SUB = true;
    public static bool USE_WEEKVIPPASS = false;
    public static bool USE_FREEWEEK = true;
    public static bool USEPLAYSERVICES = true;
    public static bool SKIN_BUFF = false;
    public static bool CHEST_NO_SKINS = false;
    public static bool SELECTABLE_STAGES = true;
    public static bool DEMONSCROSSPROMOTION = false;
    public static bool DEFAULT_JOYSTICK_CONTROL = true;
    public static bool FREECHEST_CONFIRM_VIDEO = false;

    /// <summary>
    /// This is raised from the UNLOCKED setter.
    /// </summary>
    public static event Action onUnlock;

    private static bool m_unlocked = false;
    /// <summary>
    /// Full version (all stages past USE_FREE_LEVELS). Setting it to true tells the map cards.
    /// </summary>
    public static bool UNLOCKED
    {
        get { return m_unlocked; }
        set
        {
            // Only a false-to-true change raises the event. Setting true twice raises it once, and
            // setting false never raises it.
            bool changed = value && !m_unlocked;
            m_unlocked = value;
            if (changed)
                onUnlock.Fire();
        }
    }

    public static string savedVersion;
    public static string currentVersion;
    public static int SESSION_NUMBER = 0;
    public static List<string> ipAdress = new List<string>();
    /// <summary>
    /// FetchRoutine sets this, and a later fetch returns early when it is already true.
    /// </summary>
    public static bool remoteTaskFinished = false;

    #endregion

    #region Numbers

    // seconds
    public static int FREE_CHEST_SPAN = 4 * 60 * 60;
    /// <summary>
    /// 3 × 60 × 60 = 10800 seconds.
    /// </summary>
    public static int BASIC_CHEST_OPEN_SECONDS = 3 * 60 * 60;
    /// <summary>
    /// One hour, 3600 seconds.
    /// </summary>
    public static int BASIC_CHEST_OPEN_SECONDS_PREMIUM = 60 * 60;
    /// <summary>
    /// 24 hours, 86400 seconds.
    /// </summary>
    public static int FIRST_SUB_OFFER_TIMER = 24 * 60 * 60;
    // minutes
    public static int unlockAllChestOfferDelay = 120;

    public static int FIRST_SUB_OFFER_TYPE = 2;
    public static int PREMATCH_AMOUNT = 3;
    public static int PREMIUM_REWARD_MULTIPLIER = 1;
    public static byte VIDEO_SKIP_AMOUNT_LIMIT = 3;
    public static int USE_FREE_LEVELS = 5;
    public static int ARENA_UNLOCK_IN_STAGE = 3;
    public static int ARENA_UNLOCK_DIFF = 50;
    /// <summary>
    /// The win range is 25..35 trophies. The loss bounds below are negative, −20..−10, and LOSE_MIN
    /// is the larger loss.
    /// </summary>
    public static int ARENA_TROPHIES_WIN_MIN = 25;
    public static int ARENA_TROPHIES_WIN_MAX = 35;
    public static int ARENA_TROPHIES_LOSE_MIN = -20;
    public static int ARENA_TROPHIES_LOSE_MAX = -10;
    /// <summary>
    /// The badge counts per hero, tower and source are 2, 3 and 5, so 100 badges take, for example,
    /// 50 hero badges.
    /// </summary>
    public static int BADGE_CHEST_AMOUNT_NEEDED = 100;
    public static int badgePerHero = 2;
    public static int badgePerTower = 3;
    public static int badgePerSource = 5;
    public static int PRESTREAK = 3;
    public static int WIN_STREAK_TIER_1 = 2;
    public static int WIN_STREAK_TIER_2 = 4;
    public static int LOSE_STREAK_TIER_1 = 2;
    public static int LOSE_STREAK_TIER_2 = 4;
    public static int INITIAL_GOLD = 500;
    public static int HERO_PRICE_CRYSTAL = 100;
    public static int HERO_UNLOCK_CARD_AMOUNT = 10;
    public static int IAP_BONUS_CRYSTAL_ALL_HEROES = 100;
    public static int IAP_BONUS_CRYSTAL_FULL_VERSION = 100;
    public static float RENT_SKIN_PRICE_RATIO = 0.3f;
    public static float crystalCurrency = 0.01f;
    public static byte defaultCharacterId = 0;

    /// <summary>
    /// GetGemsPerHour uses this rate.
    /// </summary>
    private const int GEMS_PER_HOUR = 10;

    #endregion

    #region Tables

    /// <summary>
    /// These tables start empty. Nothing shown here fills them.
    /// </summary>
    public static Dictionary<int, HeroPrice> heroPrices = new Dictionary<int, HeroPrice>();
    public static Dictionary<sbyte, ushort> ARENA_UNLOCK_TROPHIES = new Dictionary<sbyte, ushort>();
    public static Dictionary<string, Dictionary<string, string>> skinStats = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Three entries in each array.
    /// </summary>
    public static string[] itemPackCrystalCurrency = new string[] { string.Empty, string.Empty, string.Empty };
    public static string[] itemPackDiscountString = new string[] { string.Empty, string.Empty, string.Empty };

    /// <summary>
    /// Daily hero-card deals, one row per DayOfWeek (Sunday first), priced in crystals.
    /// </summary>
    public static HeroCardsDeal[][] heroDailyCardsDeal = new HeroCardsDeal[][]
    {
        new HeroCardsDeal[] { new HeroCardsDeal(0, 10, 20), new HeroCardsDeal(6, 10, 30), new HeroCardsDeal(9, 5, 40) },
        new HeroCardsDeal[] { new HeroCardsDeal(1, 10, 20), new HeroCardsDeal(2, 10, 30), new HeroCardsDeal(11, 5, 40) },
        new HeroCardsDeal[] { new HeroCardsDeal(0, 10, 20), new HeroCardsDeal(3, 10, 30), new HeroCardsDeal(12, 5, 40) },
        new HeroCardsDeal[] { new HeroCardsDeal(1, 10, 20), new HeroCardsDeal(4, 10, 30), new HeroCardsDeal(10, 5, 40) },
        new HeroCardsDeal[] { new HeroCardsDeal(0, 10, 20), new HeroCardsDeal(5, 10, 30), new HeroCardsDeal(7, 5, 40) },
        new HeroCardsDeal[] { new HeroCardsDeal(1, 10, 20), new HeroCardsDeal(6, 10, 30), new HeroCardsDeal(8, 5, 40) },
        new HeroCardsDeal[] { new HeroCardsDeal(0, 10, 20), new HeroCardsDeal(2, 10, 30), new HeroCardsDeal(13, 5, 40) }
    };

    // Pixel rectangles (lower-left origin) in the hero icon atlas; skill slots 0..3.
    public static Rect UV_HERO_ICON = new Rect(0f, 0f, 128f, 128f);
    /// <summary>
    /// With these values, a hero card is a 256 × 256 area at pixel (0, 256).
    /// </summary>
    public static Vector2 UV_HERO_CARD_DIMENSIONS = new Vector2(256f, 256f);
    public static Vector2 UV_HERO_CARD_PIXELS = new Vector2(0f, 256f);
    /// <summary>
    /// Four 64-pixel slots, 64 pixels apart, starting at x = 128. Slot 2 is at x = 256, y = 64.
    /// </summary>
    public static Rect[] UV_SKILL_ICONS = new Rect[]
    {
        new Rect(128f, 64f, 64f, 64f),
        new Rect(192f, 64f, 64f, 64f),
        new Rect(256f, 64f, 64f, 64f),
        new Rect(320f, 64f, 64f, 64f)
    };
    /// <summary>
    /// The same slots one row lower, at y = 0, directly under the colour icons.
    /// </summary>
    public static Rect[] UV_SKILL_ICONS_SEPIA = new Rect[]
    {
        new Rect(128f, 0f, 64f, 64f),
        new Rect(192f, 0f, 64f, 64f),
        new Rect(256f, 0f, 64f, 64f),
        new Rect(320f, 0f, 64f, 64f)
    };

    /// <summary>
    /// Hero prefab ids as the stage files name them (Resources/Heroes/NNName).
    /// </summary>
    private static readonly string[] HERO_IDS = new string[]
    {
        "01Orc", "02Paladin", "03Soultaker", "04SandQueen", "05MindEater", "06Phoenix", "07PillBug",
        "08RedStorm", "09GhostEmperor", "10DarkElf", "11ElectricDemon", "12Giant", "13Barbarian", "14R77"
    };

    #endregion

    #region Remote config

    /// <summary>
    /// Each holder below starts with its class defaults and keeps them, because ApplyConfigs
    /// changes none of them.
    /// </summary>
    public static VipPassConfig vipPassConfig = new VipPassConfig();
    public static StarterPackConfig starterPackConfig = new StarterPackConfig();
    public static FeedbackConfig feedbackConfig = new FeedbackConfig();
    public static RewardedVideoConfig rewardedVideoCard = new RewardedVideoConfig(5, 60, 5f);
    public static RewardedVideoConfig rewardedVideoItem = new RewardedVideoConfig(1, 60, 5f);
    public static HelpIndonesiaConfig helpIndonesiaConfig = new HelpIndonesiaConfig();
    /// <summary>
    /// This holder is null by default, so readers must check for null before using value.
    /// </summary>
    public static LevelUnlockHeroConfig levelUnlockHeroConfig = null;
    public static GlobalSpeedBuffConfig globalSpeedBuffConfig = new GlobalSpeedBuffConfig();

    /// <summary>
    /// ApplyConfigs sets this, so it calls onLoaded at most once per run.
    /// </summary>
    private static bool m_configsApplied = false;

    /// <summary>
    /// Starts the remote fetch. There is no remote service here: the fetch answers with no values
    /// a moment later, the local defaults stay, and onLoaded runs once.
    /// </summary>
    public static void LoadRemoteConfig(Action onLoaded)
    {
        CoroutineHelper.StartCoroutine(FetchRoutine(onLoaded));
    }

    private static IEnumerator FetchRoutine(Action onLoaded)
    {
        // WaitForSeconds counts scaled game time.
        yield return new WaitForSeconds(0.1f);

        // Only the first routine to get here continues. A later LoadRemoteConfig does not call its
        // onLoaded from this point.
        if (remoteTaskFinished)
            yield break;

        remoteTaskFinished = true;
        ApplyConfigs(onLoaded);
    }

    /// <summary>
    /// Applies the config values (the local defaults) and calls onLoaded, only the first time.
    /// </summary>
    public static void ApplyConfigs(Action onLoaded)
    {
        // If ApplyConfigs was called directly first, the fetch's later call returns here and its
        // onLoaded is not run.
        if (m_configsApplied)
            return;

        m_configsApplied = true;
        onLoaded.Fire();
    }

    #endregion

    #region Methods

    public static bool CheckValidHeroID(string heroId)
    {
        // This is an exact, case-sensitive match against the fourteen HERO_IDS entries, and null
        // matches none of them.
        return Array.IndexOf(HERO_IDS, heroId) >= 0;
    }

    /// <summary>
    /// Hero AutoID from a hero product id that ends with the two-digit AutoID, e.g.
    /// "lh_hero_iap_05" gives 5. -1 when the id names no hero.
    /// </summary>
    public static int GetHeroAutoIDFromIAPString(string iapId)
    {
        if (string.IsNullOrEmpty(iapId))
            return -1;

        int end = iapId.Length;
        int start = end;
        // Walks back over the trailing digits. For "lh_hero_iap_05", start moves from 14 to 12,
        // leaving "05".
        while (start > 0 && char.IsDigit(iapId[start - 1]))
            start--;

        int autoId;
        // An id with no trailing digits, or a digit run too long for an int, returns −1.
        if (start == end || !int.TryParse(iapId.Substring(start), out autoId))
            return -1;

        // Only 0..13 is valid, one value per HERO_IDS entry. For example, "x14" gives −1.
        return autoId >= 0 && autoId < HERO_IDS.Length ? autoId : -1;
    }

    /// <summary>
    /// Gems to finish a wait of the given seconds: GEMS_PER_HOUR per started hour share, at least
    /// 1 while any time is left.
    /// </summary>
    public static int GetGemsPerHour(int seconds)
    {
        if (seconds <= 0)
            return 0;

        // 5400 seconds gives 1.5 × 10 = 15 gems. 60 seconds gives 1.67, which ceils to 2. The
        // 14400-second FREE_CHEST_SPAN gives 40.
        return Mathf.Max(1, Mathf.CeilToInt(seconds / 3600f * GEMS_PER_HOUR));
    }

    public static void LogException(Exception exception)
    {
        // Writes the exception through Debug.LogError with an "[Exception]" prefix.
        Debug.LogError("[Exception] " + exception);
    }

    #endregion
}
