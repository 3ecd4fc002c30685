// English text.
public static class StringsEN
{
    /// <summary>
    /// Fills the shared Strings class with English text. Each statement overwrites one static
    /// field, and the closing SetArrays call passes the list-style text as positional arrays.
    /// Fields not assigned here keep whatever value they held before, so switching from another
    /// language replaces only the keys this method sets. Every value is a literal, so running it
    /// twice gives the same result. The field assignments don't depend on each other and can be
    /// reordered; only the position of entries inside the arrays carries meaning.
    /// </summary>
    public static void LoadLanguage()
    {
        // The \n is a real line break inside the literal, so the about text splits into two lines
        // wherever newlines are honoured. A translation needs the same escape to keep the break.
        Strings.ABOUT = "Lead your heroes, push the lanes and destroy the enemy source.\nThanks for playing!";
        Strings.ACHIEVEMENT_BLITZKRIEG = "Blitzkrieg";
        Strings.ACHIEVEMENT_BOSSMAP_1 = "First Boss Defeated";
        Strings.ACHIEVEMENT_BOSSMAP_2 = "Second Boss Defeated";
        Strings.ACHIEVEMENT_BOSSMAP_3 = "Third Boss Defeated";
        Strings.ACHIEVEMENT_BOSSMAP_4 = "Fourth Boss Defeated";
        Strings.ACHIEVEMENT_BOSSMAP_5 = "Fifth Boss Defeated";
        Strings.ACHIEVEMENT_BOSSMAP_6 = "Sixth Boss Defeated";
        Strings.ACHIEVEMENT_BOSSMAP_7 = "Seventh Boss Defeated";
        Strings.ACHIEVEMENT_BOSSMAP_8 = "Eighth Boss Defeated";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_2 = "Boss Hunter II";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_3 = "Boss Hunter III";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_4 = "Boss Hunter IV";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_5 = "Boss Hunter V";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_6 = "Boss Hunter VI";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_7 = "Boss Hunter VII";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_8 = "Boss Hunter VIII";
        Strings.ACHIEVEMENT_DOMINANCE = "Dominance";
        Strings.ACHIEVEMENT_GOLD_1 = "Treasure Seeker";
        Strings.ACHIEVEMENT_GOLD_2 = "Gold Hoarder";
        Strings.ACHIEVEMENT_HEROES_1 = "First Blood";
        Strings.ACHIEVEMENT_HEROES_2 = "Hero Slayer";
        Strings.ACHIEVEMENT_HEROES_3 = "Hero Hunter";
        Strings.ACHIEVEMENT_HEROES_4 = "Legend Killer";
        Strings.ACHIEVEMENT_INVINCIBILITY = "Invincible";
        Strings.ACHIEVEMENT_MINIONS_1 = "Minion Smasher";
        Strings.ACHIEVEMENT_MINIONS_2 = "Minion Crusher";
        Strings.ACHIEVEMENT_MINIONS_3 = "Minion Destroyer";
        Strings.ACHIEVEMENT_MINIONS_4 = "Minion Annihilator";
        Strings.ACHIEVEMENT_TOWERS_1 = "Tower Breaker";
        Strings.ACHIEVEMENT_TOWERS_2 = "Tower Wrecker";
        Strings.ACHIEVEMENT_TOWERS_3 = "Siege Master";
        Strings.ACHIEVEMENT_TOWERS_4 = "Fortress Bane";
        Strings.ACHIEVEMENT_TUTORIAL = "Ready for Battle";
        Strings.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR = "Ghost Emperor Unlocked";
        Strings.ACHIEVEMENT_UNLOCK_PILLBUG = "Pillbug Unlocked";
        Strings.ACHIEVEMENT_UNLOCK_REDSTORM = "Red Storm Unlocked";
        Strings.ACHIEVEMENT_UNLOCK_SHADECOUNTESS = "Shade Countess Unlocked";
        Strings.ACHIEVEMENT_UNLOCK_SUNBIRD = "Sunbird Unlocked";
        Strings.ADCOLONY_CONFIRMATION = "Watch a video to get free crystals?";
        Strings.ADCOLONY_NOTREADY = "No video available right now. Try again later.";
        Strings.ADCOLONY_PLAYVIDEO = "Watch video";
        // Starts with a space and holds no number of its own. Written directly after a count of
        // 25, it reads "25 crystals received!". The PM_ count suffixes and BUY_MORE follow the
        // same leading-space shape.
        Strings.ADCOLONY_RECEIVED = " crystals received!";
        Strings.ANDROID_DATE_TIME_WARN_MESSAGE = "Please turn on automatic date and time in your device settings.";
        Strings.ANDROID_DATE_TIME_WARN_NO = "No";
        Strings.ANDROID_DATE_TIME_WARN_TITLE = "Date and time";
        Strings.ANDROID_DATE_TIME_WARN_YES = "Yes";
        Strings.BACK_TO_MENU = "Leave the match and go back to the menu?";
        // The leading space lets it follow a complete sentence. Joined after CRYSTALS_NOTENOUGH,
        // it gives "Not enough crystals. Buy more?".
        Strings.BUY_MORE = " Buy more?";
        Strings.CANT_SWITCH_ITEM = "You can't switch items now.";
        // COMPLETE_LEVEL and COMPLETE_STAGE hold identical text ending in a space, so appending 4
        // to either gives "Complete stage 4". They are separate fields, so editing one leaves the
        // other unchanged.
        Strings.COMPLETE_LEVEL = "Complete stage ";
        Strings.COMPLETE_STAGE = "Complete stage ";
        Strings.COMPLETE_TUTORIAL = "Complete the tutorial";
        Strings.CRYSTALS = "Crystals";
        Strings.CRYSTALS_NOTENOUGH = "Not enough crystals.";
        // Unlike its neighbours, this is not display text but a culture identifier in the standard
        // language-region form. Editing it changes an identifier, not a caption.
        Strings.CULTURE_NAME = "en-US";
        // Ends with a colon and a space, so a hero name written after it reads, for example, "Ally
        // hero killed: Sunbird". EVENT_FEEDBACK_ENEMY_HERO_KILLED has the same prefix shape.
        Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED = "Ally hero killed: ";
        // A suffix with a leading space: after a hero name it reads "Sunbird leveled up!". By
        // contrast, EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP is a complete sentence that needs
        // nothing in front.
        Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP = " leveled up!";
        Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK = "Your source is under attack!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED = "Your tower was destroyed!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK = "Your tower is under attack!";
        Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED = "Enemy hero killed: ";
        Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED = "Enemy tower destroyed!";
        // Another leading-space suffix: a count of 2 in front gives "2 skill points".
        Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL = " skill points";
        // Starts in lower case with no leading space, so whatever text comes before it decides the
        // spacing. Its _PLAYER sibling on the next line is a full sentence on its own.
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR = "is returning to the altar.";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER = "Returning to the altar...";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED = "Your hero was killed!";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP = "Your hero leveled up!";
        Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT = "Time is running out!";
        Strings.FEEDBACK_CONNECTION_FAIL = "Connection failed. Please try again.";
        // {0} is a composite-format placeholder. Passed through string.Format with one argument,
        // it is replaced in place; shown without formatting, the braces appear literally.
        // Translations must keep the same placeholder indices.
        Strings.FEEDBACK_DESC = "Enjoying {0}? Tell us what you think!";
        Strings.FEEDBACK_RATE = "Rate the game";
        Strings.FEEDBACK_SUCCESS = "Thanks for your feedback!";
        // Needs two format arguments. string.Format with only one argument throws FormatException
        // because index 1 has no value. With two arguments, {0} takes the first and {1} the
        // second, by index rather than by position in the sentence.
        Strings.FEEDBACK_SUCCESS_REVIEW = "Thanks! Would you rate {0} on {1}?";
        Strings.FEEDBACK_SUGESTION = "Write your suggestion here...";
        Strings.FEEDBACK_TITLE = "Feedback";
        Strings.FREE_HERO = "Free hero";
        Strings.FREE_HERO_WARN = "Free heroes change every day.";
        Strings.FREE_NEXT_HERO = "Next free hero";
        Strings.GOLD = "Gold";
        Strings.GOLD_NOTENOUGH = "Not enough gold.";
        Strings.HERO_NEW = "New!";
        // The trailing space separates the abbreviation from a level number appended after it: "Lv
        // " followed by 7 gives "Lv 7". MENU_LEVEL has the same shape with the full word.
        Strings.HUD_LV = "Lv ";
        Strings.IAP_ALREADY_OWNED = "You already own this item.";
        Strings.IAP_CONVERSIONERROR = "Conversion failed. Please try again.";
        // A suffix with no leading space, so the number before it stays attached to the sign: 30
        // gives "30% off". MENU_OFF expresses a similar label through {0}, in upper case.
        Strings.IAP_DISCOUNT = "% off";
        Strings.IAP_FAIL = "Purchase failed.";
        Strings.IAP_FREE = "Free";
        Strings.IAP_RESTORE = "Restore purchases";
        Strings.IAP_RESTORED = "Purchases restored.";
        Strings.IAP_SUB_FAIL = "Subscription failed.";
        Strings.IAP_SUCCESS = "Purchase successful!";
        Strings.IAP_TRY_FREE = "Try it free";
        Strings.IAP_WAITING = "Please wait...";
        Strings.INGAME_STORE = "Store";
        Strings.ITEMPACKAGE_ATTACKERS_PACK = "Attacker's Pack";
        Strings.ITEMPACKAGE_HEALERS_KIT = "Healer's Kit";
        Strings.ITEMPACKAGE_LEADER_REGALIA = "Leader's Regalia";
        Strings.ITEM_MAX = "Max";
        Strings.LOADING = "Loading";
        Strings.LOADING_MISSION_SOURCE = "Destroy the enemy source";
        Strings.LOADING_MISSION_SURVIVAL = "Survive until time runs out";
        Strings.LOADING_MISSION_TIMEATTACK = "Destroy the enemy source before time runs out";
        Strings.LOADING_MISSION_TUTORIAL = "Tutorial";
        // These are long sub-mission sentences. The STAGES_SUBMISSION_ group holds short labels
        // under matching suffixes. The two groups are separate fields, so a change to one wording
        // does not carry over to the other.
        Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE = "Win without losing any tower";
        Strings.LOADING_SUBMISSION_DOMINANCE = "Destroy all enemy towers";
        Strings.LOADING_SUBMISSION_INVENCIBILITY = "Win without your heroes dying";
        Strings.LOADING_SUBMISSION_KEEPTOWERS = "Keep all your towers standing";
        // A two-part pattern split around a value. KILLHERO1 ends with a space and KILLHERO2
        // starts with one, so whatever sits between them is spaced on both sides: with 3 in the
        // middle, the pair reads "Kill 3 times".
        Strings.LOADING_SUBMISSION_KILLHERO1 = "Kill ";
        Strings.LOADING_SUBMISSION_KILLHERO2 = " times";
        // The same split-pair shape: with 5 in the middle, the pair reads "Kill 5 heroes without
        // dying". Its short counterpart STAGES_SUBMISSION_KILLINGSPREE is a single prefix rather
        // than a pair.
        Strings.LOADING_SUBMISSION_KILLINGSPREE1 = "Kill ";
        Strings.LOADING_SUBMISSION_KILLINGSPREE2 = " heroes without dying";
        Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE = "Keep one tower undamaged";
        Strings.LOADING_SUBMISSION_SOURCENODAMAGE = "Keep your source undamaged";
        Strings.MENU_ABOUT = "About";
        Strings.MENU_ABOUT_THIS_GAME = "About this game";
        Strings.MENU_ACTIVE = "Active";
        // {0} is followed by a literal percent sign, which has no special meaning in composite
        // formatting. Formatting 50 gives "chests open 50% faster". MENU_GETVIPPASS takes the same
        // single argument.
        Strings.MENU_ACTIVEVIPPASS = "VIP Pass active: chests open {0}% faster";
        Strings.MENU_ANOTHER_UNLOCK = "Another chest is unlocking";
        Strings.MENU_ARENAS = "Arenas";
        Strings.MENU_BACK = "Back";
        Strings.MENU_BUY = "Buy";
        Strings.MENU_BUY_NOW = "Buy now";
        Strings.MENU_CAMPAIGN = "Campaign";
        Strings.MENU_CARD = "card";
        // Both card-count strings put the number first through {0}: 10 gives "10 cards to unlock"
        // and "10 cards to upgrade". MENU_CARD, by contrast, is a bare word with no placeholder.
        Strings.MENU_CARDS_TO_UNLOCK = "{0} cards to unlock";
        Strings.MENU_CARDS_TO_UPGRADE = "{0} cards to upgrade";
        Strings.MENU_CARD_INFO = "Info";
        Strings.MENU_CHANGE_LANGUAGE = "Change language";
        Strings.MENU_CHRISTIMAS_SPECIAL = "Christmas special";
        Strings.MENU_CRYSTALS_DAILY = "crystals every day";
        Strings.MENU_CRYSTALS_NOW = "crystals now";
        Strings.MENU_CRYSTALS_TOTAL = "crystals in total";
        Strings.MENU_DAYS = "days";
        Strings.MENU_DESTROY_ENEMY_SOURCE = "Destroy the enemy source";
        Strings.MENU_DOWNLOAD_IT = "DOWNLOAD IT!";
        Strings.MENU_ENEMIES = "Enemies";
        // {0} receives the remaining time as already-formatted text; the string adds no unit.
        // MENU_MINUTES_LIMIT, by contrast, adds the word "minutes" after its number.
        Strings.MENU_EXPIRES_IN = "Expires in {0}";
        Strings.MENU_FASTER_CHEST = "faster chests";
        Strings.MENU_FEATURED = "Featured";
        Strings.MENU_FREE_CHEST = "Free chest";
        Strings.MENU_FREE_CRYSTALS = "Free crystals";
        Strings.MENU_GETVIPPASS = "Get the VIP Pass: chests open {0}% faster";
        Strings.MENU_GET_MORE = "Get more";
        Strings.MENU_GET_MORE_PREMIUM = "Get more crystals";
        Strings.MENU_HERO_UNLOCKED = "Hero unlocked!";
        Strings.MENU_HIGHER_SCORE = "Get the higher score";
        Strings.MENU_HOW_TO_WIN = "How to win";
        Strings.MENU_JOYSTICK_POPUP = "How do you want to move your hero?";
        Strings.MENU_JOYSTICK_POPUP_JOYSTICK = "Joystick";
        Strings.MENU_JOYSTICK_POPUP_TOUCH = "Touch";
        Strings.MENU_LANGUAGE = "Language";
        Strings.MENU_LEVEL = "Level ";
        Strings.MENU_LEVELUP = "Level up";
        Strings.MENU_MATCHES_LEFT = "matches left";
        Strings.MENU_MENU = "Menu";
        // Formatting 15 gives "15 minutes limit". MENU_MINUTES_SKIPPED and MENU_SKIP_MINUTES place
        // the same kind of number in other sentences, each through its own {0}.
        Strings.MENU_MINUTES_LIMIT = "{0} minutes limit";
        Strings.MENU_MINUTES_SKIPPED = "{0} minutes skipped!";
        Strings.MENU_MORE_GAMES = "More games";
        Strings.MENU_MORE_INFO = "More info";
        Strings.MENU_MULTIPLAYER = "Multiplayer";
        Strings.MENU_MUSIC = "Music";
        Strings.MENU_NEW01 = "New heroes and stages are here. Have fun!";
        Strings.MENU_NEW_CARDS = "new cards";
        Strings.MENU_NEW_CARDS_AVAILABLE = "New cards available!";
        Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION = "New hero cards are in the shop!";
        Strings.MENU_NEXT_AUTO = "Next";
        Strings.MENU_NOTIFICATION = "Notifications";
        Strings.MENU_NO_ADS = "No ads";
        // The upper-case counterpart of IAP_DISCOUNT, but here the number arrives through {0}: 30
        // gives "30% OFF".
        Strings.MENU_OFF = "{0}% OFF";
        // Holds a line break before the placeholder, so the value starts on its own line. The @
        // before {0} is literal text that string.Format keeps exactly as written.
        Strings.MENU_OFFER_ENDS = "Offer ends in\n@{0}";
        Strings.MENU_OPEN = "Open";
        Strings.MENU_OPEN_NOW = "Open now";
        Strings.MENU_OPTIONS = "Options";
        Strings.MENU_OR = "or";
        Strings.MENU_PLAY_NOW = "Play now";
        Strings.MENU_POWERUPS = "Power-ups";
        Strings.MENU_QUIT = "Quit";
        Strings.MENU_QUITCONFIRM = "Do you really want to quit?";
        Strings.MENU_QUITPLAY = "Sign out of Play Games?";
        Strings.MENU_RENT = "Rent";
        Strings.MENU_RENTED = "Rented";
        Strings.MENU_RENT_TOOLTIP = "Rent this skin for one match";
        Strings.MENU_RESUME = "Resume";
        Strings.MENU_SELECTED = "Selected";
        Strings.MENU_SELECT_ITEM_SHORT = "Select";
        // Same "Select" text as MENU_SELECT_ITEM_SHORT; the two fields are independent copies.
        Strings.MENU_SELECT_MAP = "Select";
        Strings.MENU_SKIN_BUFFS = "Skins give stat bonuses";
        Strings.MENU_SKIN_UNLOCKED = "Skin unlocked!";
        Strings.MENU_SKIP_MINUTES = "Watch a video to skip {0} minutes";
        Strings.MENU_SOUND = "Sound";
        Strings.MENU_SPECIAL_OFFER = "Special offer";
        // Formatting 3 gives "Stage 3". MENU_LEVEL and COMPLETE_STAGE express similar labels as
        // prefixes with trailing spaces, so the two styles are filled in different ways.
        Strings.MENU_STAGE = "Stage {0}";
        Strings.MENU_SUBMISSIONS = "Sub-missions";
        Strings.MENU_SUBSCRIPTION = "Subscription";
        Strings.MENU_TAP_TO_OPEN = "Tap to open";
        Strings.MENU_UNLOCK = "Unlock";
        Strings.MENU_UNLOCKALL_VIDEO = "Watch a video to unlock all chests";
        Strings.MENU_UNLOCKNOW = "Unlock now";
        Strings.MENU_UNLOCK_ALL_HEROES = "Unlock all heroes";
        // Shares the single {0} shape with the _SHORT variant on the next line. Passing 500 gives
        // "Unlock all heroes and get 500 crystals free" here and "+500 crystals" in the short
        // form, where the plus sign is literal.
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL = "Unlock all heroes and get {0} crystals free";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT = "+{0} crystals";
        Strings.MENU_UNLOCK_ALL_HEROES_SUB = "All heroes pass";
        Strings.MENU_UNLOCK_ALL_MAPS = "Unlock all stages";
        Strings.MENU_UNLOCK_HERO_PILLBUG = "Unlock Pillbug";
        Strings.MENU_UPDATE_3_BADGE = "Earn badges to open badge chests";
        Strings.MENU_UPDATE_3_CHEST = "New chests full of cards";
        Strings.MENU_UPDATE_3_ENJOY = "Enjoy!";
        Strings.MENU_UPDATE_3_HEROES = "Level up your heroes with cards";
        Strings.MENU_UPDATE_3_NEWS = "Arenas, chests and hero cards";
        Strings.MENU_UPDATE_3_NEWS_TITLE = "What's new";
        Strings.MENU_UPDATE_3_REWARD_TEXT = "Here is a gift for coming back";
        Strings.MENU_UPDATE_3_REWARD_TITLE = "Reward";
        Strings.MENU_UPDATE_3_TITLE = "Big update";
        Strings.MENU_UPDATE_3_WELCOME_BACK = "Welcome back";
        Strings.MENU_UPGRADE = "Upgrade";
        Strings.MENU_UPGRADE_AVAILABLE = "Upgrade available!";
        Strings.MENU_VIDEOS_AVAILABLE = "Videos available";
        Strings.MENU_VIPPASS = "VIP Pass";
        Strings.MENU_WATCH_VIDEO_TO_UNLOCK_CHEST = "Watch a video to unlock faster";
        Strings.MULTIPLAYER_ALTAR_TIP = "Buy items at your altar.";
        Strings.MULTIPLAYER_BLUE_TEAM = "Blue team";
        Strings.MULTIPLAYER_CONNECT = "Connect";
        Strings.MULTIPLAYER_EXTRA_TIME = "Extra time!";
        Strings.MULTIPLAYER_GAME_STARTING = "Game starting...";
        Strings.MULTIPLAYER_HEROES_LIST = "Heroes";
        Strings.MULTIPLAYER_HOLD_FOR_INFO = "Hold for info";
        Strings.MULTIPLAYER_INVITE = "Invite";
        // Same text as ITEM_MAX. Likewise, MULTIPLAYER_HEROES_LIST matches PAUSE_CHARACTERS. Each
        // is its own field, so rewording one leaves the others untouched.
        Strings.MULTIPLAYER_MAX = "Max";
        Strings.MULTIPLAYER_MSG_CANT_CONNECT = "Can't connect to the server.";
        Strings.MULTIPLAYER_MSG_CONNECTING = "Connecting...";
        Strings.MULTIPLAYER_NEXT_LEVEL = "Next level";
        Strings.MULTIPLAYER_NICKNAME = "Nickname";
        Strings.MULTIPLAYER_NICKNAME_INFO = "Choose the name other players see";
        Strings.MULTIPLAYER_NICKNAME_INVALID = "Invalid nickname.";
        Strings.MULTIPLAYER_PAUSED = "Paused";
        Strings.MULTIPLAYER_PLAYERNAME_WAITING = "Waiting...";
        Strings.MULTIPLAYER_PLAYER_LIST = "Players";
        Strings.MULTIPLAYER_POST_MATCH_NEXT = "Next";
        Strings.MULTIPLAYER_READY = "Ready";
        Strings.MULTIPLAYER_RED_TEAM = "Red team";
        // Ends with a space after the ellipsis, so text written directly after it stays separated.
        Strings.MULTIPLAYER_SEARCH_MATCH = "Searching for a match... ";
        Strings.MULTIPLAYER_SELECT_SKIN = "Select skin";
        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE = "You need this hero to use the skin. Buy the hero?";
        Strings.MULTIPLAYER_SKIN_LIST = "Skins";
        // Ends with "the " and a space, so a name written after it completes the sentence. With
        // MULTIPLAYER_BLUE_TEAM appended, it reads "Tap to join the Blue team".
        Strings.MULTIPLAYER_TAP_CHOOSE = "Tap to join the ";
        Strings.MULTIPLAYER_TIME_BUFF = "Heroes are stronger now!";
        Strings.MULTIPLAYER_TIME_REMAINING = "Time remaining";
        Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS = "Waiting for other players...";
        Strings.MULTIPLAYER_WATCH_VIDEO = "Watch video";
        Strings.NOTIFICATION_BADGE_REMINDER = "Your badge chest is ready to open!";
        Strings.NOTIFICATION_CHEST_READY = "Your chest is ready to open!";
        Strings.NOTIFICATION_CHEST_REMINDER = "Don't forget to unlock your chest!";
        Strings.NOTIFICATION_FREECHEST_READY = "Your free chest is ready!";
        Strings.ORBS_NOTENOUGH = "Not enough orbs.";
        Strings.PAUSE_CHARACTERS = "Heroes";
        Strings.PAUSE_CURRENT_LEVEL = "Current level";
        Strings.PAUSE_HINT = "Hint";
        Strings.PAUSE_NEXT_LEVEL = "Next level";
        Strings.PAUSE_STATS = "Stats";
        Strings.PAUSE_TUTORIAL_HINT = "Follow the arrows and destroy the enemy towers.";
        Strings.PAUSE_USE_SKILL_POINT = "Use a skill point to upgrade this skill";
        Strings.PAUSE_YOUR_MISSION = "Your mission";
        // Three count suffixes, each with a leading space: 12 before PM_MINIONS_KILLED gives "12
        // minions killed".
        Strings.PM_HEROES_KILLED = " heroes killed";
        Strings.PM_MINIONS_KILLED = " minions killed";
        Strings.PM_TOWERS_DESTROYED = " towers destroyed";
        Strings.POPUP_ADSFORCARDS = "Free cards";
        Strings.POPUP_ADSFORCARDSDESC = "Watch a video to get hero cards";
        Strings.POPUP_ADSFORITEMS = "Free items";
        Strings.POPUP_ADSFORITEMSDESC = "Watch a video to get items";
        Strings.POPUP_BOOSTHERO = "Boost your hero";
        Strings.POPUP_BUY = "Buy";
        Strings.POPUP_CANCEL = "Cancel";
        Strings.POPUP_CHEST_NEWCHEST = "New chest!";
        Strings.POPUP_CHEST_SLOTS = "Empty slot";
        Strings.POPUP_CHEST_SLOTS_FULL_TEXT = "Your chest slots are full. Play anyway? You won't get a new chest.";
        Strings.POPUP_CHEST_SLOTS_FULL_TITLE = "Chest slots full";
        Strings.POPUP_CLAIM = "Claim";
        // The placeholder comes first: 100 gives "100 bonus crystals".
        Strings.POPUP_CRYSTALS_BONUS = "{0} bonus crystals";
        Strings.POPUP_DAILYREWARDS = "Daily rewards";
        Strings.POPUP_DAILYREWARDSDESC = "Come back every day for better rewards";
        // The placeholder is attached to "gold" with no space, so any separator must be part of
        // the argument. An argument of " x2" gives "Double gold x2".
        Strings.POPUP_DOUBLEGOLDREWARDS = "Double gold{0}";
        Strings.POPUP_DOUBLEREWARD = "Double reward";
        Strings.POPUP_EXTRAREWARDCONFIRMATION = "Watch a video to double your reward?";
        // {0} sits where a name fills the sentence: with "Free Chest" as the argument, it reads
        // "Watch a video to open the Free Chest now?".
        Strings.POPUP_FREECHESTVIDEOCONFIRMATION = "Watch a video to open the {0} now?";
        Strings.POPUP_FREE_CRYSTAL = "Free crystals";
        // Both HELPINDONESIA strings with placeholders take a single {0}: DESC places it after
        // "until", and SUB after "Results in". The title takes none.
        Strings.POPUP_HELPINDONESIA_DESC = "Purchases until {0} help the relief effort in Indonesia.";
        Strings.POPUP_HELPINDONESIA_SUB = "Results in {0}";
        Strings.POPUP_HELPINDONESIA_TITLE = "Help Indonesia";
        Strings.POPUP_LEVELUPFASTER = "Level up faster";
        Strings.POPUP_MAPS_AMOUNT = "{0} stages";
        Strings.POPUP_OK = "OK";
        // An argument of "3 cards" gives "You received 3 cards!".
        Strings.POPUP_RECEIVED = "You received {0}!";
        Strings.POPUP_SEND = "Send";
        Strings.POPUP_UNLOCK_ALL_MAPS = "Play every stage right now:";
        Strings.POSTMATCH_ALL_QUESTS = "All quests";
        Strings.POSTMATCH_DEATHS = "Deaths";
        Strings.POSTMATCH_DEFEAT = "Defeat";
        Strings.POSTMATCH_FEWER_DEATHS = "Fewer deaths";
        Strings.POSTMATCH_HERO_KILLS = "Hero kills";
        Strings.POSTMATCH_MATCH_DURATION = "Match duration";
        Strings.POSTMATCH_MINION_KILLS = "Minion kills";
        Strings.POSTMATCH_MOST_HERO_KILLS = "Most hero kills";
        Strings.POSTMATCH_MOST_STRUCTURES_DESTROYED = "Most structures destroyed";
        Strings.POSTMATCH_PLAYED_MATCH = "Match played";
        Strings.POSTMATCH_REWARD = "Reward";
        Strings.POSTMATCH_REWARDS = "Rewards";
        Strings.POSTMATCH_STRUCTURES_DESTROYED = "Structures destroyed";
        Strings.POSTMATCH_TOTAL = "Total";
        Strings.POSTMATCH_VICTORY = "Victory";
        Strings.POSTMATCH_VICTORYBONUS = "Victory bonus";
        Strings.POSTMATCH_XP = "XP";
        Strings.POSTMATCH_XP_EARNED = "XP earned";
        // These five labels overlap in wording with the stat labels passed to SetArrays, such as
        // Damage and Armor, but they are separate values. Editing one does not change the other.
        Strings.SKILL_EFFECT_ARMOR = "Armor";
        Strings.SKILL_EFFECT_DAMAGE = "Damage";
        Strings.SKILL_EFFECT_HP = "HP";
        Strings.SKILL_EFFECT_MOVEMENT = "Movement";
        Strings.SKILL_EFFECT_RANGE = "Range";
        Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE = "No tower damaged";
        Strings.STAGES_SUBMISSION_DOMINANCE = "Dominance";
        Strings.STAGES_SUBMISSION_INVENCIBILITY = "Invincibility";
        Strings.STAGES_SUBMISSION_KEEPTOWERS = "Keep towers";
        // KILLHERO1 and KILLHERO2 form a prefix/suffix pair around a number: 2 gives "Kill hero 2
        // times". KILLINGSPREE is a single prefix ending in ": ", so 5 gives "Killing spree: 5".
        Strings.STAGES_SUBMISSION_KILLHERO1 = "Kill hero ";
        Strings.STAGES_SUBMISSION_KILLHERO2 = " times";
        Strings.STAGES_SUBMISSION_KILLINGSPREE = "Killing spree: ";
        Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE = "One tower undamaged";
        Strings.STAGES_SUBMISSION_SOURCENODAMAGE = "Source undamaged";
        Strings.STATS_PERMANENT_EQUIPMENT = "Permanent equipment";
        Strings.TAPJOY_SHOWOFFERWALL = "Free offers";
        Strings.TRIAL_HERO_NOT_OWNED = "You don't own this hero yet.";
        Strings.TRIAL_OFFER_DESCRIPTION = "Try this hero for free!";
        // Ends with a line break, so text written after it, such as hero names, starts on the next
        // line. TRIAL_TRIAL_OVER_02 is a separate sentence that can close the message.
        Strings.TRIAL_TRIAL_OVER_01 = "Your trial is over for:\n";
        Strings.TRIAL_TRIAL_OVER_02 = "Buy them to keep playing!";
        Strings.TUTO_INTERFACE_HERO_RANGED = "Ranged heroes attack from a distance. Keep them behind your allies!";
        Strings.TUTO_INTERFACE_ITEMNEW1 = "Pick power-ups to take into the match.";
        Strings.TUTO_INTERFACE_SKIN1 = "Heroes can wear skins. Tap here to see them!";
        Strings.TUTO_INTERFACE_SKIN2 = "Pick a skin to change your hero's look.";
        Strings.TUTO_LESSON_ATTACK = "Tap an enemy to attack it.";
        Strings.TUTO_LESSON_ATTACK_JOYSTICK = "Press the attack button near an enemy.";
        Strings.TUTO_LESSON_CASTSKILL = "Now tap the target to cast the skill.";
        Strings.TUTO_LESSON_CASTSKILL_FAILED = "Missed! Try casting the skill again.";
        Strings.TUTO_LESSON_CHANGEHERO_COMPLETED = "Great! You can switch heroes at any time.";
        Strings.TUTO_LESSON_SELECTSKILL = "Tap a skill icon to select it.";
        Strings.TUTO_LESSON_TOWER = "Destroy the enemy tower!";
        Strings.TUTO_LESSON_TOWER_WARN = "Careful! Towers hit hard. Let your minions go first.";
        Strings.TUTO_LESSON_WALK = "Tap the ground to move your hero.";
        Strings.TUTO_LESSON_WALK_COMPLETED = "Well done!";
        Strings.TUTO_LESSON_WALK_JOYSTICK = "Use the joystick to move your hero.";
        // Ends with a colon and no trailing space or line break, so anything listed after it needs
        // its own separator.
        Strings.TUTO_REFUND_POWERUPS = "Old power-ups were refunded:";
        Strings.TUTO_WELCOME = "Welcome, commander! Let's learn the basics.";

        // Each array is positional: only the index ties an entry to its meaning, so inserting or
        // removing one shifts every later entry. First come fourteen blocks of five, each a hero
        // description followed by four skill descriptions (70 strings). Then come nine stat
        // labels, then thirteen item triples of name, effect and tip (39 strings). Next is a mixed
        // map list: the tutorial name and hint, seven stage names and six tips. Last come eight
        // arena names and seven chest names. The final argument is null, not an empty array.
        Strings.SetArrays(new string[]
        {
            "A savage warrior who thrives in close combat.",
            "A heavy swing that hits all enemies in front.", "Leaps to an area, damaging and stunning enemies.", "Quickly heals over a few seconds.", "Enters a rage, gaining armor and damage.",
            "A holy knight who protects and heals allies.",
            "Sweeps the sword around, hitting nearby enemies.", "A flash of light that stuns nearby enemies.", "Heals an allied hero.", "Flies to a spot and strikes on landing.",
            "A deadly hunter who strikes from afar.",
            "A precise long-range shot.", "Dashes forward, cutting through enemies.", "Throws a nest that stings enemies over time.", "Hurls a dagger that drains the target's life.",
            "A desert queen who commands the sands.",
            "Drains an enemy's life to heal herself.", "Curses enemies, slowing them.", "Summons a storm that hurts enemies in an area.", "Summons sand warriors to fight for her.",
            "A creature that feeds on the minds of its foes.",
            "Infects an enemy, dealing damage over time.", "Stuns an enemy and deals damage.", "Links allies, raising their armor.", "Opens a black hole that crushes enemies.",
            "A firebird that never truly dies.",
            "Sets an enemy on fire.", "Raises a wall of fire that burns enemies.", "Heals nearby allies.", "Rises from the ashes after dying.",
            "A tinkerer who loves explosives.",
            "Throws a chakram that bounces between enemies.", "Throws a firebomb that explodes in an area.", "A bomb that blinds and stuns enemies.", "Burrows and emerges under enemies.",
            "A fearless knight with a giant blade.",
            "A crushing blow that lowers enemy armor.", "Charges forward, knocking enemies back.", "Gains speed and pushes through enemies.", "Calls a giant blade down from the sky.",
            "An ancient ruler who commands spirits.",
            "Fires a blast of chi energy.", "Inspires allies, raising their damage.", "Becomes a spirit that attacks can't touch.", "Raises an army of ghost warriors.",
            "A swift archer who walks through the void.",
            "A bolt that poisons the target.", "Teleports a short distance.", "Rains arrows on an area.", "Opens a portal that slows and hurts enemies.",
            "A demon of storms and lightning.",
            "Calls lightning on an enemy.", "Charges the air, hurting nearby enemies.", "Summons a whirlwind that slows enemies.", "A raging storm that tears through enemies.",
            "A huge brute who shakes the earth.",
            "Spikes burst from the ground in a line.", "Hurls rocks that stun enemies.", "Makes the ground erupt around him.", "Shakes the land, gaining armor and damage.",
            "A wild fighter who lives for battle.",
            "Slams the ground, stunning nearby enemies.", "Dashes toward an enemy.", "Heals for part of the damage dealt.", "Goes berserk, hitting faster and harder.",
            "A war machine built for battle.",
            "Fires an energy pulse.", "Deploys drones that shoot enemies.", "Boosts its own armor.", "Overloads its systems for speed and damage.",
        },
        new string[] { "Damage", "Cooldown", "Duration", "Radius", "Heal", "Slow", "Stun", "Armor", "Speed" },
        new string[]
        {
            "Health Potion", "Restores health instantly.", "Use it when your hero is low on health.",
            "Regeneration Potion", "Restores health over time.", "Drink it before a long fight.",
            "Earthquake Scroll", "Shakes the ground, hurting and stunning enemies.", "Best against groups of minions.",
            "Entangling Roots", "Roots enemies in place.", "Stop enemies from escaping.",
            "Teleport Scroll", "Teleports your hero back to the altar.", "Escape when things go wrong.",
            "War Horn", "Raises your hero's damage for a while.", "Use it before attacking a tower.",
            "Battle Banner", "Raises the armor of nearby allies.", "Keep your team close to it.",
            "Elixir of Might", "Heals and raises damage.", "Great in the middle of a fight.",
            "Sanctuary Totem", "Heals allies and raises their armor.", "Place it near your towers.",
            "Warrior Amulet", "Always raises damage and armor.", "Works all match long.",
            "Ring of Renewal", "Always restores health over time.", "Works all match long.",
            "Traveler's Boots", "Raises movement speed.", "Reach the lanes faster.",
            "Concussion Bomb", "Explodes and stuns enemies.", "Throw it into a crowd.",
        },
        new string[]
        {
            "Training Grounds", "Follow the arrows and destroy the enemy towers.",
            "Green Valley", "Misty Forest", "Burning Desert", "Frozen Peaks", "Dark Swamp", "Lava Fields", "Sky Temple",
            "Upgrade your heroes' skills often.", "Destroy towers to push your lane.", "Protect your source at all costs.",
            "Use items at the right time.", "Switch heroes to defend other lanes.", "Minions soak tower damage for you.",
        },
        new string[] { "Training Arena", "Forest Arena", "Desert Arena", "Frozen Arena", "Volcano Arena", "Ruins Arena", "Sky Arena", "Champions Arena" },
        new string[] { "Free Chest", "Badge Chest", "Wooden Chest", "Silver Chest", "Golden Chest", "Royal Chest", "Video Chest" },
        null);
    }
}
