/*
 * Holds the game's localised texts as static fields and lookup arrays. A language loader assigns
 * the string fields and calls SetArrays with its translated lists, which are merged with the fixed
 * hero, skill, item and chest tables below into per-hero, per-item, per-stage, per-arena and
 * per-chest entries. Stat rows are kept as compact codes that StatRows expands into one display
 * value per level. The static constructor loads English the first time the class is touched, and a
 * later language load overwrites those values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

// Localised text table. Every field is reassigned by the StringsXX.LoadLanguage() of the chosen
// language, and for Persian every string field is rewritten through Fa.faConvert by reflection.
public static class Strings
{
    /// <summary>
    /// A field added here needs a value in every language's LoadLanguage as well; the Persian
    /// reflection pass picks it up without further change.
    /// </summary>
    public static string ABOUT;
    public static string ACHIEVEMENT_BLITZKRIEG;
    public static string ACHIEVEMENT_BOSSMAP_1;
    public static string ACHIEVEMENT_BOSSMAP_2;
    public static string ACHIEVEMENT_BOSSMAP_3;
    public static string ACHIEVEMENT_BOSSMAP_4;
    public static string ACHIEVEMENT_BOSSMAP_5;
    public static string ACHIEVEMENT_BOSSMAP_6;
    public static string ACHIEVEMENT_BOSSMAP_7;
    public static string ACHIEVEMENT_BOSSMAP_8;
    public static string ACHIEVEMENT_BOSSMAP_ALL_2;
    public static string ACHIEVEMENT_BOSSMAP_ALL_3;
    public static string ACHIEVEMENT_BOSSMAP_ALL_4;
    public static string ACHIEVEMENT_BOSSMAP_ALL_5;
    public static string ACHIEVEMENT_BOSSMAP_ALL_6;
    public static string ACHIEVEMENT_BOSSMAP_ALL_7;
    public static string ACHIEVEMENT_BOSSMAP_ALL_8;
    public static string ACHIEVEMENT_DOMINANCE;
    public static string ACHIEVEMENT_GOLD_1;
    public static string ACHIEVEMENT_GOLD_2;
    public static string ACHIEVEMENT_HEROES_1;
    public static string ACHIEVEMENT_HEROES_2;
    public static string ACHIEVEMENT_HEROES_3;
    public static string ACHIEVEMENT_HEROES_4;
    public static string ACHIEVEMENT_INVINCIBILITY;
    public static string ACHIEVEMENT_MINIONS_1;
    public static string ACHIEVEMENT_MINIONS_2;
    public static string ACHIEVEMENT_MINIONS_3;
    public static string ACHIEVEMENT_MINIONS_4;
    public static string ACHIEVEMENT_TOWERS_1;
    public static string ACHIEVEMENT_TOWERS_2;
    public static string ACHIEVEMENT_TOWERS_3;
    public static string ACHIEVEMENT_TOWERS_4;
    public static string ACHIEVEMENT_TUTORIAL;
    public static string ACHIEVEMENT_UNLOCK_GHOSTEMPEROR;
    public static string ACHIEVEMENT_UNLOCK_PILLBUG;
    public static string ACHIEVEMENT_UNLOCK_REDSTORM;
    public static string ACHIEVEMENT_UNLOCK_SHADECOUNTESS;
    public static string ACHIEVEMENT_UNLOCK_SUNBIRD;
    public static string ADCOLONY_CONFIRMATION;
    public static string ADCOLONY_NOTREADY;
    public static string ADCOLONY_PLAYVIDEO;
    public static string ADCOLONY_RECEIVED;
    public static string ANDROID_DATE_TIME_WARN_MESSAGE;
    public static string ANDROID_DATE_TIME_WARN_NO;
    public static string ANDROID_DATE_TIME_WARN_TITLE;
    public static string ANDROID_DATE_TIME_WARN_YES;
    public static string BACK_TO_MENU;
    public static string BUY_MORE;
    public static string CANT_SWITCH_ITEM;
    public static string COMPLETE_LEVEL;
    public static string COMPLETE_STAGE;
    public static string COMPLETE_TUTORIAL;
    public static string CRYSTALS;
    public static string CRYSTALS_NOTENOUGH;
    public static string CULTURE_NAME;
    public static string EVENT_FEEDBACK_ALLY_HERO_KILLED;
    public static string EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP;
    public static string EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK;
    public static string EVENT_FEEDBACK_ALLY_TOWER_DESTROYED;
    public static string EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK;
    public static string EVENT_FEEDBACK_ENEMY_HERO_KILLED;
    public static string EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED;
    public static string EVENT_FEEDBACK_INCREASE_SKILL_LEVEL;
    public static string EVENT_FEEDBACK_RETURN_TO_ALTAR;
    public static string EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER;
    public static string EVENT_FEEDBACK_SELECTED_HERO_KILLED;
    public static string EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP;
    public static string EVENT_FEEDBACK_TIME_RUNNING_OUT;
    public static string FEEDBACK_CONNECTION_FAIL;
    public static string FEEDBACK_DESC;
    public static string FEEDBACK_RATE;
    public static string FEEDBACK_SUCCESS;
    public static string FEEDBACK_SUCCESS_REVIEW;
    public static string FEEDBACK_SUGESTION;
    public static string FEEDBACK_TITLE;
    public static string FREE_HERO;
    public static string FREE_HERO_WARN;
    public static string FREE_NEXT_HERO;
    public static string GOLD;
    public static string GOLD_NOTENOUGH;
    public static string HERO_NEW;
    public static string HUD_LV;
    public static string IAP_ALREADY_OWNED;
    public static string IAP_CONVERSIONERROR;
    public static string IAP_DISCOUNT;
    public static string IAP_FAIL;
    public static string IAP_FREE;
    public static string IAP_RESTORE;
    public static string IAP_RESTORED;
    public static string IAP_SUB_FAIL;
    public static string IAP_SUCCESS;
    public static string IAP_TRY_FREE;
    public static string IAP_WAITING;
    public static string INGAME_STORE;
    public static string ITEMPACKAGE_ATTACKERS_PACK;
    public static string ITEMPACKAGE_HEALERS_KIT;
    public static string ITEMPACKAGE_LEADER_REGALIA;
    public static string ITEM_MAX;
    public static string LOADING;
    public static string LOADING_MISSION_SOURCE;
    public static string LOADING_MISSION_SURVIVAL;
    public static string LOADING_MISSION_TIMEATTACK;
    public static string LOADING_MISSION_TUTORIAL;
    public static string LOADING_SUBMISSION_ALLTOWERSNODAMAGE;
    public static string LOADING_SUBMISSION_DOMINANCE;
    public static string LOADING_SUBMISSION_INVENCIBILITY;
    public static string LOADING_SUBMISSION_KEEPTOWERS;
    public static string LOADING_SUBMISSION_KILLHERO1;
    public static string LOADING_SUBMISSION_KILLHERO2;
    public static string LOADING_SUBMISSION_KILLINGSPREE1;
    public static string LOADING_SUBMISSION_KILLINGSPREE2;
    public static string LOADING_SUBMISSION_ONETOWERNODAMAGE;
    public static string LOADING_SUBMISSION_SOURCENODAMAGE;
    public static string MENU_ABOUT;
    public static string MENU_ABOUT_THIS_GAME;
    public static string MENU_ACTIVE;
    public static string MENU_ACTIVEVIPPASS;
    public static string MENU_ANOTHER_UNLOCK;
    public static string MENU_ARENAS;
    public static string MENU_BACK;
    public static string MENU_BUY;
    public static string MENU_BUY_NOW;
    public static string MENU_CAMPAIGN;
    public static string MENU_CARD;
    public static string MENU_CARDS_TO_UNLOCK;
    public static string MENU_CARDS_TO_UPGRADE;
    public static string MENU_CARD_INFO;
    public static string MENU_CHANGE_LANGUAGE;
    public static string MENU_CHRISTIMAS_SPECIAL;
    public static string MENU_CRYSTALS_DAILY;
    public static string MENU_CRYSTALS_NOW;
    public static string MENU_CRYSTALS_TOTAL;
    public static string MENU_DAYS;
    public static string MENU_DESTROY_ENEMY_SOURCE;
    public static string MENU_DOWNLOAD_IT;
    public static string MENU_ENEMIES;
    public static string MENU_EXPIRES_IN;
    public static string MENU_FASTER_CHEST;
    public static string MENU_FEATURED;
    public static string MENU_FREE_CHEST;
    public static string MENU_FREE_CRYSTALS;
    public static string MENU_GETVIPPASS;
    public static string MENU_GET_MORE;
    public static string MENU_GET_MORE_PREMIUM;
    public static string MENU_HERO_UNLOCKED;
    public static string MENU_HIGHER_SCORE;
    public static string MENU_HOW_TO_WIN;
    public static string MENU_JOYSTICK_POPUP;
    public static string MENU_JOYSTICK_POPUP_JOYSTICK;
    public static string MENU_JOYSTICK_POPUP_TOUCH;
    public static string MENU_LANGUAGE;
    public static string MENU_LEVEL;
    public static string MENU_LEVELUP;
    public static string MENU_MATCHES_LEFT;
    public static string MENU_MENU;
    public static string MENU_MINUTES_LIMIT;
    public static string MENU_MINUTES_SKIPPED;
    public static string MENU_MORE_GAMES;
    public static string MENU_MORE_INFO;
    public static string MENU_MULTIPLAYER;
    public static string MENU_MUSIC;
    public static string MENU_NEW01;
    public static string MENU_NEW_CARDS;
    public static string MENU_NEW_CARDS_AVAILABLE;
    public static string MENU_NEW_CARDS_AVAILABLE_NOTIFICATION;
    public static string MENU_NEXT_AUTO;
    public static string MENU_NOTIFICATION;
    public static string MENU_NO_ADS;
    public static string MENU_OFF;
    public static string MENU_OFFER_ENDS;
    public static string MENU_OPEN;
    public static string MENU_OPEN_NOW;
    public static string MENU_OPTIONS;
    public static string MENU_OR;
    public static string MENU_PLAY_NOW;
    public static string MENU_POWERUPS;
    public static string MENU_QUIT;
    public static string MENU_QUITCONFIRM;
    public static string MENU_QUITPLAY;
    public static string MENU_RENT;
    public static string MENU_RENTED;
    public static string MENU_RENT_TOOLTIP;
    public static string MENU_RESUME;
    public static string MENU_SELECTED;
    public static string MENU_SELECT_ITEM_SHORT;
    public static string MENU_SELECT_MAP;
    public static string MENU_SKIN_BUFFS;
    public static string MENU_SKIN_UNLOCKED;
    public static string MENU_SKIP_MINUTES;
    public static string MENU_SOUND;
    public static string MENU_SPECIAL_OFFER;
    public static string MENU_STAGE;
    public static string MENU_SUBMISSIONS;
    public static string MENU_SUBSCRIPTION;
    public static string MENU_TAP_TO_OPEN;
    public static string MENU_UNLOCK;
    public static string MENU_UNLOCKALL_VIDEO;
    public static string MENU_UNLOCKNOW;
    public static string MENU_UNLOCK_ALL_HEROES;
    public static string MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL;
    public static string MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT;
    public static string MENU_UNLOCK_ALL_HEROES_SUB;
    public static string MENU_UNLOCK_ALL_MAPS;
    public static string MENU_UNLOCK_HERO_PILLBUG;
    public static string MENU_UPDATE_3_BADGE;
    public static string MENU_UPDATE_3_CHEST;
    public static string MENU_UPDATE_3_ENJOY;
    public static string MENU_UPDATE_3_HEROES;
    public static string MENU_UPDATE_3_NEWS;
    public static string MENU_UPDATE_3_NEWS_TITLE;
    public static string MENU_UPDATE_3_REWARD_TEXT;
    public static string MENU_UPDATE_3_REWARD_TITLE;
    public static string MENU_UPDATE_3_TITLE;
    public static string MENU_UPDATE_3_WELCOME_BACK;
    public static string MENU_UPGRADE;
    public static string MENU_UPGRADE_AVAILABLE;
    public static string MENU_VIDEOS_AVAILABLE;
    public static string MENU_VIPPASS;
    public static string MENU_WATCH_VIDEO_TO_UNLOCK_CHEST;
    public static string MULTIPLAYER_ALTAR_TIP;
    public static string MULTIPLAYER_BLUE_TEAM;
    public static string MULTIPLAYER_CONNECT;
    public static string MULTIPLAYER_EXTRA_TIME;
    public static string MULTIPLAYER_GAME_STARTING;
    public static string MULTIPLAYER_HEROES_LIST;
    public static string MULTIPLAYER_HOLD_FOR_INFO;
    public static string MULTIPLAYER_INVITE;
    public static string MULTIPLAYER_MAX;
    public static string MULTIPLAYER_MSG_CANT_CONNECT;
    public static string MULTIPLAYER_MSG_CONNECTING;
    public static string MULTIPLAYER_NEXT_LEVEL;
    public static string MULTIPLAYER_NICKNAME;
    public static string MULTIPLAYER_NICKNAME_INFO;
    public static string MULTIPLAYER_NICKNAME_INVALID;
    public static string MULTIPLAYER_PAUSED;
    public static string MULTIPLAYER_PLAYERNAME_WAITING;
    public static string MULTIPLAYER_PLAYER_LIST;
    public static string MULTIPLAYER_POST_MATCH_NEXT;
    public static string MULTIPLAYER_READY;
    public static string MULTIPLAYER_RED_TEAM;
    public static string MULTIPLAYER_SEARCH_MATCH;
    public static string MULTIPLAYER_SELECT_SKIN;
    public static string MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE;
    public static string MULTIPLAYER_SKIN_LIST;
    public static string MULTIPLAYER_TAP_CHOOSE;
    public static string MULTIPLAYER_TIME_BUFF;
    public static string MULTIPLAYER_TIME_REMAINING;
    public static string MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS;
    public static string MULTIPLAYER_WATCH_VIDEO;
    public static string NOTIFICATION_BADGE_REMINDER;
    public static string NOTIFICATION_CHEST_READY;
    public static string NOTIFICATION_CHEST_REMINDER;
    public static string NOTIFICATION_FREECHEST_READY;
    public static string ORBS_NOTENOUGH;
    public static string PAUSE_CHARACTERS;
    public static string PAUSE_CURRENT_LEVEL;
    public static string PAUSE_HINT;
    public static string PAUSE_NEXT_LEVEL;
    public static string PAUSE_STATS;
    public static string PAUSE_TUTORIAL_HINT;
    /// <summary>
    /// Shown by PosTutorialManager.OnLevelUp when the hero has unspent skill points. ShowHint skips
    /// a null or empty text, so an untranslated value just shows nothing.
    /// </summary>
    public static string PAUSE_USE_SKILL_POINT;
    public static string PAUSE_YOUR_MISSION;
    public static string PM_HEROES_KILLED;
    public static string PM_MINIONS_KILLED;
    public static string PM_TOWERS_DESTROYED;
    public static string POPUP_ADSFORCARDS;
    public static string POPUP_ADSFORCARDSDESC;
    public static string POPUP_ADSFORITEMS;
    public static string POPUP_ADSFORITEMSDESC;
    public static string POPUP_BOOSTHERO;
    public static string POPUP_BUY;
    public static string POPUP_CANCEL;
    public static string POPUP_CHEST_NEWCHEST;
    public static string POPUP_CHEST_SLOTS;
    public static string POPUP_CHEST_SLOTS_FULL_TEXT;
    public static string POPUP_CHEST_SLOTS_FULL_TITLE;
    public static string POPUP_CLAIM;
    public static string POPUP_CRYSTALS_BONUS;
    public static string POPUP_DAILYREWARDS;
    public static string POPUP_DAILYREWARDSDESC;
    public static string POPUP_DOUBLEGOLDREWARDS;
    public static string POPUP_DOUBLEREWARD;
    public static string POPUP_EXTRAREWARDCONFIRMATION;
    public static string POPUP_FREECHESTVIDEOCONFIRMATION;
    public static string POPUP_FREE_CRYSTAL;
    public static string POPUP_HELPINDONESIA_DESC;
    public static string POPUP_HELPINDONESIA_SUB;
    public static string POPUP_HELPINDONESIA_TITLE;
    public static string POPUP_LEVELUPFASTER;
    public static string POPUP_MAPS_AMOUNT;
    public static string POPUP_OK;
    public static string POPUP_RECEIVED;
    public static string POPUP_SEND;
    public static string POPUP_UNLOCK_ALL_MAPS;
    public static string POSTMATCH_ALL_QUESTS;
    public static string POSTMATCH_DEATHS;
    public static string POSTMATCH_DEFEAT;
    public static string POSTMATCH_FEWER_DEATHS;
    public static string POSTMATCH_HERO_KILLS;
    public static string POSTMATCH_MATCH_DURATION;
    public static string POSTMATCH_MINION_KILLS;
    public static string POSTMATCH_MOST_HERO_KILLS;
    public static string POSTMATCH_MOST_STRUCTURES_DESTROYED;
    public static string POSTMATCH_PLAYED_MATCH;
    public static string POSTMATCH_REWARD;
    public static string POSTMATCH_REWARDS;
    public static string POSTMATCH_STRUCTURES_DESTROYED;
    public static string POSTMATCH_TOTAL;
    public static string POSTMATCH_VICTORY;
    public static string POSTMATCH_VICTORYBONUS;
    public static string POSTMATCH_XP;
    public static string POSTMATCH_XP_EARNED;
    public static string SKILL_EFFECT_ARMOR;
    public static string SKILL_EFFECT_DAMAGE;
    public static string SKILL_EFFECT_HP;
    public static string SKILL_EFFECT_MOVEMENT;
    public static string SKILL_EFFECT_RANGE;
    public static string STAGES_SUBMISSION_ALLTOWERSNODAMAGE;
    public static string STAGES_SUBMISSION_DOMINANCE;
    public static string STAGES_SUBMISSION_INVENCIBILITY;
    public static string STAGES_SUBMISSION_KEEPTOWERS;
    public static string STAGES_SUBMISSION_KILLHERO1;
    public static string STAGES_SUBMISSION_KILLHERO2;
    public static string STAGES_SUBMISSION_KILLINGSPREE;
    public static string STAGES_SUBMISSION_ONETOWERNODAMAGE;
    public static string STAGES_SUBMISSION_SOURCENODAMAGE;
    public static string STATS_PERMANENT_EQUIPMENT;
    public static string TAPJOY_SHOWOFFERWALL;
    public static string TRIAL_HERO_NOT_OWNED;
    public static string TRIAL_OFFER_DESCRIPTION;
    public static string TRIAL_TRIAL_OVER_01;
    public static string TRIAL_TRIAL_OVER_02;
    public static string TUTO_INTERFACE_HERO_RANGED;
    public static string TUTO_INTERFACE_ITEMNEW1;
    public static string TUTO_INTERFACE_SKIN1;
    public static string TUTO_INTERFACE_SKIN2;
    public static string TUTO_LESSON_ATTACK;
    public static string TUTO_LESSON_ATTACK_JOYSTICK;
    public static string TUTO_LESSON_CASTSKILL;
    public static string TUTO_LESSON_CASTSKILL_FAILED;
    /// <summary>
    /// PosTutorialManager.OnHeroChanged shows this text with replace set, so it takes over any hint
    /// that is still open.
    /// </summary>
    public static string TUTO_LESSON_CHANGEHERO_COMPLETED;
    /// <summary>
    /// Shown by PosTutorialManager.SkillAux once a learned skill can be used, and only while no
    /// hero change is pending.
    /// </summary>
    public static string TUTO_LESSON_SELECTSKILL;
    public static string TUTO_LESSON_TOWER;
    /// <summary>
    /// Shown by PosTutorialManager.TowerTargeted the first time a tower aims at the player's hero.
    /// </summary>
    public static string TUTO_LESSON_TOWER_WARN;
    public static string TUTO_LESSON_WALK;
    public static string TUTO_LESSON_WALK_COMPLETED;
    public static string TUTO_LESSON_WALK_JOYSTICK;
    public static string TUTO_REFUND_POWERUPS;
    public static string TUTO_WELCOME;

    /// <summary>
    /// One entry per heroIds position, rebuilt by SetArrays on every language load.
    /// </summary>
    public static HeroStrings[] HERO_STRINGS;
    /// <summary>
    /// Holds STAGES entries. Positions 0 and 1 hold the same object, so the tutorial name and hint
    /// are stored once.
    /// </summary>
    public static MapStrings[] MAP_DESCRIPTIONS;
    /// <summary>
    /// Zero-based, by position in itemStats.
    /// </summary>
    public static ItemStrings[] ITEM_DESCRIPTION;
    /// <summary>
    /// Holds the same ItemStrings objects as ITEM_DESCRIPTION, keyed one higher: the item at
    /// position 0 sits under key 1.
    /// </summary>
    public static Dictionary<byte, ItemStrings> ITEM_DESCRIPTIONV2;
    /// <summary>
    /// Only the name is filled, and it is copied from the matching item.
    /// </summary>
    public static EquipmentStrings[] EQUIPMENT_DESCRIPTION;
    /// <summary>
    /// Keyed by arena id. SetArrays also adds -1 and -2, pointing at arena 0's name.
    /// </summary>
    public static Dictionary<sbyte, string> ARENA_NAMES;
    /// <summary>
    /// Keyed by the chestIds texts, for example "GOLD_CHEST".
    /// </summary>
    public static Dictionary<string, string> CHEST_NAMES;

    /// <summary>
    /// The language guarantees this runs before any field of the class is first read, so English is
    /// loaded at that point.
    /// </summary>
    static Strings()
    {
        StringsEN.LoadLanguage();
    }

    /// <summary>
    /// Passes the text through to Fa.faConvert.
    /// </summary>
    public static string faConvert(string text)
    {
        return Fa.faConvert(text);
    }

    // Hero ids are HeroStats.sName. Display names and skill names are kept in every language.
    static readonly string[] heroIds = { "Orc", "Paladin", "Soultaker", "Sand Queen", "Mind Eater", "Phoenix", "Pill Bug", "Red Storm", "Ghost Emperor", "Dark Elf", "Electric Demon", "Giant", "Barbarian", "R77" };
    /// <summary>
    /// Same order and length as heroIds; only the display spelling can differ from the id, as with
    /// "Pill Bug" and "Pillbug".
    /// </summary>
    static readonly string[] heroNames = { "Orc", "Paladin", "Soultaker", "Sand Queen", "Mind Eater", "Phoenix", "Pillbug", "Red Storm", "Ghost Emperor", "Dark Elf", "Electric Demon", "Giant", "Barbarian", "R77" };
    /// <summary>
    /// Four names per hero in heroIds order; hero h owns positions h * 4 to h * 4 + 3. For example,
    /// Phoenix at position 5 has positions 20 to 23.
    /// </summary>
    static readonly string[] skillNames =
    {
        "Vicious Swing", "Leap", "Regeneration", "Possession",
        "Sweep", "Blinding Light", "Lay on Hands", "Eagle Flight",
        "Called Shot", "Rending Dash", "Hornet Nest", "Sacrificial Dagger",
        "Claim Life", "Curse", "Sand Storm", "Summoning",
        "Parasite", "Devour Mind", "Hive Mind", "Black Hole",
        "Enflame", "Firewall", "Flame of Hope", "Rebirth",
        "Chakram", "Firebomb", "Flash Bomb", "Burrow",
        "Shatter Blow", "Charge", "Push Through", "Caladbolg",
        "Chi Blast", "Inspire", "Spirit Form", "Eternal Army",
        "Poison Bolt", "Void Step", "Hail of Arrows", "Void Portal",
        "Call Lightning", "Static Field", "Dust Devil", "Reap the Whirlwind",
        "Ground Spikes", "Floating Rocks", "Eruption", "Enrage Land",
        "Slam", "Dash", "Vampirism", "Berserk",
        "Pulse Cannon", "Attack Drones", "Empower", "Overdrive",
    };

    // Stat rows: letter of statLetters, level 1 value, change per level, unit ("s" or "%").
    const string statLetters = "DCTRHSUAM";
    /// <summary>
    /// Parallel to skillNames, one code per skill. For example, "C8-0.5s" reads as letter C, level
    /// 1 value 8, change of -0.5 per level, unit s.
    /// </summary>
    static readonly string[] skillStats =
    {
        "D90+30 C8-0.5s", "D70+25 U1+0.1s C14-1s", "H120+40 T4+0s C18-1s", "A10+5 D20+10 T6+1s C60-5s",
        "D80+25 R3+0.2 C7-0.5s", "U1.5+0.2s R4+0 C15-1s", "H150+50 C16-1s", "D150+50 C50-4s",
        "D110+35 C9-0.5s", "D80+25 C12-1s", "D20+8 T4+0.5s C16-1s", "D200+60 H60+20 C55-4s",
        "D60+20 H40+15 C10-0.5s", "S20+5% T3+0.5s C14-1s", "D25+10 T4+0s R4+0.2 C18-1s", "T15+2s C60-5s",
        "D15+6 T5+0s C10-0.5s", "D70+25 U1+0.2s C14-1s", "A8+4 T6+0.5s C20-1s", "D40+15 T4+0.5s R5+0.3 C60-5s",
        "D20+8 T4+0s C8-0.5s", "D30+10 T5+0s C16-1s", "H100+35 R4+0.2 C18-1s", "H30+5% C120-10s",
        "D60+20 C7-0.5s", "D90+30 R3+0.2 C12-1s", "U1.2+0.15s C15-1s", "D160+50 C50-4s",
        "D90+30 A5+2 C9-0.5s", "D70+25 C13-1s", "M20+5% T3+0.5s C16-1s", "D220+70 R4+0.2 C60-5s",
        "D80+25 C8-0.5s", "D15+5 T6+0.5s C18-1s", "T2+0.3s C20-1s", "T12+2s C70-5s",
        "D25+10 T4+0s C8-0.5s", "R6+0.5 C12-1s", "D60+20 R4+0.2 C16-1s", "D35+12 S30+5% C60-5s",
        "D100+30 C9-0.5s", "D20+8 T5+0s R4+0.2 C16-1s", "S25+5% T4+0.5s C15-1s", "D45+15 T5+0.5s C65-5s",
        "D80+25 C9-0.5s", "D60+20 U1+0.15s C14-1s", "D90+30 R4+0.2 C18-1s", "A15+5 D25+10 T8+1s C60-5s",
        "D70+25 U0.8+0.1s C10-0.5s", "D50+20 C12-1s", "H10+3% T6+0.5s C18-1s", "D30+10 M15+3% T8+1s C60-5s",
        "D100+30 C8-0.5s", "D15+6 T8+1s C16-1s", "A12+4 T5+0.5s C18-1s", "D25+10 M20+5% T8+1s C60-5s",
    };
    // Items by ItemAutoID.
    static readonly string[] itemStats =
    {
        "H200+50", "H40+10 T5+0s", "D100+30 R5+0.2 U1+0.1s", "T2+0.3s R4+0.2", "C30-2s", "D20+5 T8+1s", "A10+3 R6+0.3 T10+1s",
        "H150+40 D15+5 T8+1s", "H30+8 A8+2 T8+1s", "D10+4 A5+2", "H4+1.5", "M8+2% C40-3s", "D80+25 U1.5+0.2s",
    };
    /// <summary>
    /// Key order for CHEST_NAMES; the chests list passed to SetArrays must follow it.
    /// </summary>
    static readonly string[] chestIds = { "FREE_CHEST", "BADGE_CHEST", "BASIC_CHEST", "SILVER_CHEST", "GOLD_CHEST", "ROYAL_CHEST", "VIDEO_CHEST" };
    /// <summary>
    /// Each skill stat row gets 8 per-level values.
    /// </summary>
    const byte SKILL_LEVELS = 8;
    /// <summary>
    /// Items get 10 levels, both for stat values and for repeated descriptions.
    /// </summary>
    const byte ITEM_LEVELS = 10;
    /// <summary>
    /// Size of MAP_DESCRIPTIONS: the two tutorial positions plus stage positions 2 to 20.
    /// </summary>
    const byte STAGES = 21;

    // Rebuilds the arrays for a language. heroes: per hero its description then its 4 skill
    // descriptions; stats: names in statLetters order; items: name, description, hint per item;
    // maps: tutorial name and hint, 7 region names, then the stage hints; arenas by id; chests in
    // chestIds order. f is applied to every text (Persian shaping) when not null.
    public static void SetArrays(string[] heroes, string[] stats, string[] items, string[] maps, string[] arenas, string[] chests, Func<string, string> f)
    {
        // An identity function stands in for a null f, so every later call can apply f without a
        // null check.
        if (f == null) f = delegate(string s) { return s; };

        // Arrays are replaced, not edited in place, so references taken before a language switch
        // keep the old texts.
        HERO_STRINGS = new HeroStrings[heroIds.Length];
        for (int h = 0; h < heroIds.Length; h++)
        {
            HeroStrings hero = new HeroStrings(heroIds[h]);
            hero.HeroName = f(heroNames[h]);
            // Each hero takes five entries of heroes. Hero 2 reads its description from heroes[10]
            // and its skill descriptions from heroes[11] to heroes[14], so 14 heroes need 70
            // entries.
            hero.Description = f(heroes[h * 5]);
            for (int s = 0; s < 4; s++)
            {
                // Skill names come from the fixed table and are identical in every language, but
                // still pass through f for Persian shaping.
                hero.SkillsDescriptions[s].SkillName = f(skillNames[h * 4 + s]);
                hero.SkillsDescriptions[s].SkillDescription = f(heroes[h * 5 + 1 + s]);
                // The stat names list is indexed by the position of each row's letter in
                // statLetters.
                hero.SkillsDescriptions[s].SkillStats = StatRows(skillStats[h * 4 + s], stats, SKILL_LEVELS, f);
            }
            HERO_STRINGS[h] = hero;
        }

        ITEM_DESCRIPTION = new ItemStrings[itemStats.Length];
        ITEM_DESCRIPTIONV2 = new Dictionary<byte, ItemStrings>();
        EQUIPMENT_DESCRIPTION = new EquipmentStrings[itemStats.Length];
        // A byte counter is enough, since itemStats has 13 entries. The items list needs three
        // entries per item: 39 in all.
        for (byte i = 0; i < itemStats.Length; i++)
        {
            ItemStrings item = new ItemStrings();
            item.ItemName = f(items[i * 3]);
            item.ItemDescription = new string[ITEM_LEVELS];
            // Every level gets the same description text.
            for (int l = 0; l < ITEM_LEVELS; l++) item.ItemDescription[l] = f(items[i * 3 + 1]);
            item.ItemHint = f(items[i * 3 + 2]);
            // Items use the same code format as skills, expanded over 10 levels.
            item.ItemStats = StatRows(itemStats[i], stats, ITEM_LEVELS, f);
            ITEM_DESCRIPTION[i] = item;
            // The cast and the shift by one give 1-based item ids.
            ITEM_DESCRIPTIONV2[(byte)(i + 1)] = item;
            EQUIPMENT_DESCRIPTION[i] = new EquipmentStrings();
            EQUIPMENT_DESCRIPTION[i].EquipmentName = item.ItemName;
        }

        // Positions 0 and 1 (stages -1 and -2, as Stages.xml lists them) are the tutorial; stage n, at
        // position n + 1, takes a region name with I, II or III.
        string[] numerals = { "I", "II", "III" };
        MAP_DESCRIPTIONS = new MapStrings[STAGES];
        // The chained assignment shares one object, so the name and hint written to position 0
        // also appear at position 1.
        MAP_DESCRIPTIONS[0] = MAP_DESCRIPTIONS[1] = new MapStrings();
        MAP_DESCRIPTIONS[0].MapName = f(maps[0]);
        MAP_DESCRIPTIONS[0].MapHint = f(maps[1]);
        for (int i = 2; i < STAGES; i++)
        {
            MAP_DESCRIPTIONS[i] = new MapStrings();
            // The region advances every three stages and the numeral cycles I, II, III. Position 2
            // gets maps[2] + " I", position 4 gets maps[2] + " III", and position 5 gets maps[3] +
            // " I". Position 20 gives (18 / 3) % 7 = 6, so it reads maps[8] + " I".
            MAP_DESCRIPTIONS[i].MapName = f(maps[2 + (i - 2) / 3 % 7] + " " + numerals[(i - 2) % 3]);
            // Hints start at maps[9] and wrap around when fewer than 19 are given. With 10 hints,
            // position 12 reads maps[9 + 10 % 10] = maps[9] again.
            MAP_DESCRIPTIONS[i].MapHint = f(maps[9 + (i - 2) % (maps.Length - 9)]);
        }

        // Arena ids -1 (tutorial) and -2 (prematch) are played in the first arena.
        ARENA_NAMES = new Dictionary<sbyte, string>();
        // Arena names are keyed by their position in arenas, cast to sbyte.
        for (int i = 0; i < arenas.Length; i++) ARENA_NAMES[(sbyte)i] = f(arenas[i]);
        // This reads entry 0, so arenas must hold at least one name.
        ARENA_NAMES[-1] = ARENA_NAMES[-2] = ARENA_NAMES[0];

        CHEST_NAMES = new Dictionary<string, string>();
        // chests must hold at least seven names, matched to chestIds by position.
        for (int i = 0; i < chestIds.Length; i++) CHEST_NAMES[chestIds[i]] = f(chests[i]);
    }

    static SkillStatsStrings[] StatRows(string code, string[] names, byte levels, Func<string, string> f)
    {
        // One result row per space-separated code. "D70+25 U1+0.1s C14-1s" gives three rows.
        string[] rows = code.Split(' ');
        SkillStatsStrings[] result = new SkillStatsStrings[rows.Length];
        for (int i = 0; i < rows.Length; i++)
        {
            string row = rows[i];
            // A trailing s or % is the unit; any other ending leaves the unit empty. "S20+5%"
            // gives the unit "%".
            string unit = row.EndsWith("s") || row.EndsWith("%") ? row.Substring(row.Length - 1) : string.Empty;
            // Drops the leading letter and the unit. "C8-0.5s" leaves "8-0.5", and "R3+0.2" leaves
            // "3+0.2".
            string body = row.Substring(1, row.Length - 1 - unit.Length);
            // The search starts at index 1, so a sign at the very start of the first value is not
            // taken as the split point. In "8-0.5" the split lands at index 1.
            int sign = body.IndexOfAny(new char[] { '+', '-' }, 1);
            // Invariant culture makes "0.5" parse the same on devices whose locale uses a decimal
            // comma.
            float first = float.Parse(body.Substring(0, sign), CultureInfo.InvariantCulture);
            // The step keeps its sign: "-0.5" parses to -0.5, and "+30" parses to 30.
            float step = float.Parse(body.Substring(sign), CultureInfo.InvariantCulture);
            result[i] = new SkillStatsStrings();
            // The row letter picks the translated stat name: 'C' is at index 1 of statLetters, so
            // names[1] is used.
            result[i].SkillStatName = f(names[statLetters.IndexOf(row[0])]);
            result[i].SkillStatValues = new string[levels];
            // Level l shows first + step * l with at most two decimals. "C8-0.5s" over 8 levels
            // gives "8s", "7.5s", down to "4.5s", and "R3+0.2" at level 3 shows "3.6", which also
            // hides float noise.
            for (int l = 0; l < levels; l++)
                result[i].SkillStatValues[l] = f((first + step * l).ToString("0.##", CultureInfo.InvariantCulture) + unit);
        }
        return result;
    }
}

/// <summary>
/// A stage's display name and loading hint, filled by SetArrays.
/// </summary>
public class MapStrings
{
    public string MapName;
    public string MapHint;
}

/// <summary>
/// Item texts from SetArrays: a name, one description per level, a hint, and stat rows expanded per
/// level.
/// </summary>
public class ItemStrings
{
    public string ItemName;
    public string[] ItemDescription;
    public string ItemHint;
    public SkillStatsStrings[] ItemStats;
}

/// <summary>
/// Holds just the display name, which SetArrays copies from the matching item.
/// </summary>
public class EquipmentStrings
{
    public string EquipmentName;
}
