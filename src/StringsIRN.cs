// Persian text. The callers pass every string field through Fa.faConvert after LoadLanguage and
// then call ResetArrays, which rebuilds the arrays with shaped text.
public static class StringsIRN
{
    /// <summary>
    /// Writes the Persian value of each text field of Strings, replacing whatever language those
    /// fields held before, and then rebuilds the array-based texts through SetArrays. Every literal
    /// here is plain Unicode Persian in logical character order. None of them is shaped inside this
    /// method, so a field read right after this call, before the callers' conversion pass, still
    /// holds the raw literal.
    /// </summary>
    public static void LoadLanguage()
    {
        // The \n escape is a real newline character inside the value, so the about text spans two
        // lines wherever the UI renders line breaks.
        Strings.ABOUT = "قهرمانانت را رهبری کن، در مسیرها پیش برو و منبع دشمن را نابود کن.\nممنون که بازی میکنی!";
        Strings.ACHIEVEMENT_BLITZKRIEG = "حمله برق آسا";
        // BOSSMAP_1 to BOSSMAP_8 name each boss win with a Persian ordinal word. The ALL_ series
        // below uses digits instead.
        Strings.ACHIEVEMENT_BOSSMAP_1 = "شکست رئیس اول";
        Strings.ACHIEVEMENT_BOSSMAP_2 = "شکست رئیس دوم";
        Strings.ACHIEVEMENT_BOSSMAP_3 = "شکست رئیس سوم";
        Strings.ACHIEVEMENT_BOSSMAP_4 = "شکست رئیس چهارم";
        Strings.ACHIEVEMENT_BOSSMAP_5 = "شکست رئیس پنجم";
        Strings.ACHIEVEMENT_BOSSMAP_6 = "شکست رئیس ششم";
        Strings.ACHIEVEMENT_BOSSMAP_7 = "شکست رئیس هفتم";
        Strings.ACHIEVEMENT_BOSSMAP_8 = "شکست رئیس هشتم";
        // The digits in the ALL_ titles are Persian digit characters typed into the literal, not
        // numbers inserted at run time, so no formatting or culture setting changes them.
        Strings.ACHIEVEMENT_BOSSMAP_ALL_2 = "شکارچی رئیس ۲";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_3 = "شکارچی رئیس ۳";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_4 = "شکارچی رئیس ۴";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_5 = "شکارچی رئیس ۵";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_6 = "شکارچی رئیس ۶";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_7 = "شکارچی رئیس ۷";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_8 = "شکارچی رئیس ۸";
        Strings.ACHIEVEMENT_DOMINANCE = "برتری";
        Strings.ACHIEVEMENT_GOLD_1 = "گنج یاب";
        Strings.ACHIEVEMENT_GOLD_2 = "گنج اندوز";
        Strings.ACHIEVEMENT_HEROES_1 = "اولین خون";
        Strings.ACHIEVEMENT_HEROES_2 = "قاتل قهرمان";
        Strings.ACHIEVEMENT_HEROES_3 = "شکارچی قهرمان";
        Strings.ACHIEVEMENT_HEROES_4 = "قاتل افسانه ها";
        Strings.ACHIEVEMENT_INVINCIBILITY = "شکست ناپذیر";
        Strings.ACHIEVEMENT_MINIONS_1 = "کوبنده سربازان";
        Strings.ACHIEVEMENT_MINIONS_2 = "خردکننده سربازان";
        Strings.ACHIEVEMENT_MINIONS_3 = "نابودگر سربازان";
        Strings.ACHIEVEMENT_MINIONS_4 = "ریشه کن کننده سربازان";
        Strings.ACHIEVEMENT_TOWERS_1 = "برج شکن";
        Strings.ACHIEVEMENT_TOWERS_2 = "ویرانگر برج";
        Strings.ACHIEVEMENT_TOWERS_3 = "استاد محاصره";
        Strings.ACHIEVEMENT_TOWERS_4 = "بلای قلعه ها";
        Strings.ACHIEVEMENT_TUTORIAL = "آماده نبرد";
        Strings.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR = "امپراتور شبح باز شد";
        // Pillbug and Red Storm stay in Latin letters inside Persian phrases, so these values mix
        // left-to-right and right-to-left text. MENU_UNLOCK_HERO_PILLBUG and MENU_QUITPLAY do the
        // same.
        Strings.ACHIEVEMENT_UNLOCK_PILLBUG = "Pillbug باز شد";
        Strings.ACHIEVEMENT_UNLOCK_REDSTORM = "Red Storm باز شد";
        Strings.ACHIEVEMENT_UNLOCK_SHADECOUNTESS = "کنتس سایه باز شد";
        Strings.ACHIEVEMENT_UNLOCK_SUNBIRD = "پرنده خورشید باز شد";
        Strings.ADCOLONY_CONFIRMATION = "برای کریستال رایگان ویدیو تماشا میکنی؟";
        Strings.ADCOLONY_NOTREADY = "الان ویدیویی نیست. بعدا امتحان کن.";
        Strings.ADCOLONY_PLAYVIDEO = "تماشای ویدیو";
        // The leading space belongs to the value. Trimming it would join this text directly to
        // anything concatenated in front of it, such as an amount.
        Strings.ADCOLONY_RECEIVED = " کریستال دریافت شد!";
        Strings.ANDROID_DATE_TIME_WARN_MESSAGE = "لطفا تاریخ و ساعت خودکار را در تنظیمات دستگاه روشن کن.";
        Strings.ANDROID_DATE_TIME_WARN_NO = "خیر";
        Strings.ANDROID_DATE_TIME_WARN_TITLE = "تاریخ و ساعت";
        Strings.ANDROID_DATE_TIME_WARN_YES = "بله";
        Strings.BACK_TO_MENU = "از مسابقه خارج میشوی و به منو برمیگردی؟";
        // Like ADCOLONY_RECEIVED, this starts with a space, so whatever is concatenated before it
        // stays one space apart.
        Strings.BUY_MORE = " بیشتر میخری؟";
        Strings.CANT_SWITCH_ITEM = "الان نمیتوانی آیتم را عوض کنی.";
        // COMPLETE_LEVEL and COMPLETE_STAGE hold identical text. Each ends in a space so that text
        // appended after it is separated from the word.
        Strings.COMPLETE_LEVEL = "تکمیل مرحله ";
        Strings.COMPLETE_STAGE = "تکمیل مرحله ";
        Strings.COMPLETE_TUTORIAL = "آموزش را تمام کن";
        Strings.CRYSTALS = "کریستال";
        Strings.CRYSTALS_NOTENOUGH = "کریستال کافی نیست.";
        // CULTURE_NAME holds a language-region culture code in the standard .NET form (Persian,
        // Iran), not display text. It stays in Latin letters and in exactly this form, unlike the
        // translated values around it.
        Strings.CULTURE_NAME = "fa-IR";
        // The KILLED messages end with a colon and a space, leaving a separated slot for text
        // appended after them.
        Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED = "قهرمان خودی کشته شد: ";
        // LEVEL_UP and INCREASE_SKILL_LEVEL begin with a space, so they are built to follow other
        // text, such as a name or a number.
        Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP = " ارتقا یافت!";
        Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK = "منبع تو زیر حمله است!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED = "برج تو نابود شد!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK = "برج تو زیر حمله است!";
        Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED = "قهرمان دشمن کشته شد: ";
        Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED = "برج دشمن نابود شد!";
        Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL = " امتیاز مهارت";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR = "به محراب برمیگردد.";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER = "بازگشت به محراب...";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED = "قهرمانت کشته شد!";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP = "قهرمانت ارتقا یافت!";
        Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT = "زمان رو به پایان است!";
        Strings.FEEDBACK_CONNECTION_FAIL = "اتصال ناموفق بود. دوباره امتحان کن.";
        // {0} and {1} are composite format placeholders for string.Format. A translation may move
        // them within the sentence but must keep their indexes. An index beyond the supplied
        // arguments throws a FormatException, and a dropped placeholder silently leaves its
        // argument out.
        Strings.FEEDBACK_DESC = "از {0} لذت میبری؟ نظرت را بگو!";
        Strings.FEEDBACK_RATE = "امتیاز به بازی";
        Strings.FEEDBACK_SUCCESS = "از نظرت ممنونیم!";
        Strings.FEEDBACK_SUCCESS_REVIEW = "ممنون! به {0} در {1} امتیاز میدهی؟";
        Strings.FEEDBACK_SUGESTION = "پیشنهادت را اینجا بنویس...";
        Strings.FEEDBACK_TITLE = "نظر";
        Strings.FREE_HERO = "قهرمان رایگان";
        Strings.FREE_HERO_WARN = "قهرمانان رایگان هر روز عوض میشوند.";
        Strings.FREE_NEXT_HERO = "قهرمان رایگان بعدی";
        Strings.GOLD = "سکه";
        Strings.GOLD_NOTENOUGH = "سکه کافی نیست.";
        Strings.HERO_NEW = "جدید!";
        // HUD_LV, like MENU_LEVEL further down, ends with a space so a number appended after it
        // stays apart from the word.
        Strings.HUD_LV = "سطح ";
        Strings.IAP_ALREADY_OWNED = "این آیتم را از قبل داری.";
        Strings.IAP_CONVERSIONERROR = "تبدیل ناموفق بود. دوباره امتحان کن.";
        // This value begins with the percent sign, so a number can only be put in front of it by
        // concatenation. MENU_OFF, by contrast, carries its own {0} placeholder before the sign.
        Strings.IAP_DISCOUNT = "% تخفیف";
        Strings.IAP_FAIL = "خرید ناموفق بود.";
        Strings.IAP_FREE = "رایگان";
        Strings.IAP_RESTORE = "بازیابی خریدها";
        Strings.IAP_RESTORED = "خریدها بازیابی شد.";
        Strings.IAP_SUB_FAIL = "اشتراک ناموفق بود.";
        Strings.IAP_SUCCESS = "خرید موفق!";
        Strings.IAP_TRY_FREE = "رایگان امتحان کن";
        Strings.IAP_WAITING = "لطفا صبر کن...";
        Strings.INGAME_STORE = "فروشگاه";
        Strings.ITEMPACKAGE_ATTACKERS_PACK = "بسته مهاجم";
        Strings.ITEMPACKAGE_HEALERS_KIT = "کیف درمانگر";
        Strings.ITEMPACKAGE_LEADER_REGALIA = "نشان رهبر";
        Strings.ITEM_MAX = "حداکثر";
        Strings.LOADING = "در حال بارگذاری";
        Strings.LOADING_MISSION_SOURCE = "منبع دشمن را نابود کن";
        Strings.LOADING_MISSION_SURVIVAL = "تا پایان زمان زنده بمان";
        Strings.LOADING_MISSION_TIMEATTACK = "قبل از پایان زمان منبع دشمن را نابود کن";
        Strings.LOADING_MISSION_TUTORIAL = "آموزش";
        Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE = "بدون از دست دادن برج پیروز شو";
        Strings.LOADING_SUBMISSION_DOMINANCE = "همه برجهای دشمن را نابود کن";
        Strings.LOADING_SUBMISSION_INVENCIBILITY = "بدون مرگ قهرمانانت پیروز شو";
        Strings.LOADING_SUBMISSION_KEEPTOWERS = "همه برجهایت را سالم نگه دار";
        // The KILLHERO1/KILLHERO2 and KILLINGSPREE1/KILLINGSPREE2 pairs are two halves of one
        // sentence. Each first half ends with a space and each second half begins with one, so
        // text placed between them, such as a count, stays separated on both sides.
        Strings.LOADING_SUBMISSION_KILLHERO1 = "بکش ";
        Strings.LOADING_SUBMISSION_KILLHERO2 = " بار";
        Strings.LOADING_SUBMISSION_KILLINGSPREE1 = "بکش ";
        Strings.LOADING_SUBMISSION_KILLINGSPREE2 = " قهرمان بدون مرگ";
        Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE = "یک برج را بی آسیب نگه دار";
        Strings.LOADING_SUBMISSION_SOURCENODAMAGE = "منبعت را بی آسیب نگه دار";
        Strings.MENU_ABOUT = "درباره";
        Strings.MENU_ABOUT_THIS_GAME = "درباره این بازی";
        Strings.MENU_ACTIVE = "فعال";
        // In a composite format string the percent sign is an ordinary literal. For example, an
        // argument of 25 renders as 25% with no escaping. Only braces would need doubling.
        Strings.MENU_ACTIVEVIPPASS = "پاس ویژه فعال: صندوقها {0}% سریعتر باز میشوند";
        Strings.MENU_ANOTHER_UNLOCK = "صندوق دیگری در حال باز شدن است";
        Strings.MENU_ARENAS = "میدانها";
        Strings.MENU_BACK = "بازگشت";
        Strings.MENU_BUY = "خرید";
        Strings.MENU_BUY_NOW = "همین حالا بخر";
        Strings.MENU_CAMPAIGN = "داستان";
        Strings.MENU_CARD = "کارت";
        // MENU_CARDS_TO_UNLOCK and MENU_CARDS_TO_UPGRADE each take one argument at {0}. Its
        // position at the start follows Persian word order, not the order of the source sentence.
        Strings.MENU_CARDS_TO_UNLOCK = "{0} کارت تا باز شدن";
        Strings.MENU_CARDS_TO_UPGRADE = "{0} کارت تا ارتقا";
        Strings.MENU_CARD_INFO = "اطلاعات";
        Strings.MENU_CHANGE_LANGUAGE = "تغییر زبان";
        Strings.MENU_CHRISTIMAS_SPECIAL = "ویژه کریسمس";
        Strings.MENU_CRYSTALS_DAILY = "کریستال در روز";
        Strings.MENU_CRYSTALS_NOW = "کریستال همین حالا";
        Strings.MENU_CRYSTALS_TOTAL = "کریستال در مجموع";
        Strings.MENU_DAYS = "روز";
        Strings.MENU_DESTROY_ENEMY_SOURCE = "منبع دشمن را نابود کن";
        Strings.MENU_DOWNLOAD_IT = "دانلود کن!";
        Strings.MENU_ENEMIES = "دشمنان";
        // EXPIRES_IN takes whatever string is supplied as argument 0 and prints it after the
        // Persian word. The value itself does no time formatting.
        Strings.MENU_EXPIRES_IN = "پایان در {0}";
        Strings.MENU_FASTER_CHEST = "صندوق سریعتر";
        Strings.MENU_FEATURED = "ویژه";
        Strings.MENU_FREE_CHEST = "صندوق رایگان";
        Strings.MENU_FREE_CRYSTALS = "کریستال رایگان";
        Strings.MENU_GETVIPPASS = "پاس ویژه بگیر: صندوقها {0}% سریعتر";
        Strings.MENU_GET_MORE = "بیشتر بگیر";
        Strings.MENU_GET_MORE_PREMIUM = "کریستال بیشتر";
        Strings.MENU_HERO_UNLOCKED = "قهرمان باز شد!";
        Strings.MENU_HIGHER_SCORE = "امتیاز بیشتری بگیر";
        Strings.MENU_HOW_TO_WIN = "چطور پیروز شویم";
        Strings.MENU_JOYSTICK_POPUP = "قهرمانت را چطور حرکت میدهی؟";
        Strings.MENU_JOYSTICK_POPUP_JOYSTICK = "دسته";
        Strings.MENU_JOYSTICK_POPUP_TOUCH = "لمس";
        Strings.MENU_LANGUAGE = "زبان";
        Strings.MENU_LEVEL = "سطح ";
        Strings.MENU_LEVELUP = "ارتقا";
        Strings.MENU_MATCHES_LEFT = "مسابقه باقیمانده";
        Strings.MENU_MENU = "منو";
        Strings.MENU_MINUTES_LIMIT = "محدودیت {0} دقیقه";
        Strings.MENU_MINUTES_SKIPPED = "{0} دقیقه رد شد!";
        Strings.MENU_MORE_GAMES = "بازیهای بیشتر";
        Strings.MENU_MORE_INFO = "اطلاعات بیشتر";
        Strings.MENU_MULTIPLAYER = "چندنفره";
        Strings.MENU_MUSIC = "موسیقی";
        Strings.MENU_NEW01 = "قهرمانان و مراحل جدید رسیدند. خوش بگذرد!";
        Strings.MENU_NEW_CARDS = "کارتهای جدید";
        Strings.MENU_NEW_CARDS_AVAILABLE = "کارتهای جدید آمد!";
        Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION = "کارتهای قهرمان جدید در فروشگاه!";
        Strings.MENU_NEXT_AUTO = "بعدی";
        Strings.MENU_NOTIFICATION = "اعلانها";
        Strings.MENU_NO_ADS = "بدون تبلیغ";
        // MENU_OFF and IAP_DISCOUNT express the same idea in two forms: this one is filled by
        // string.Format, and the other by concatenation.
        Strings.MENU_OFF = "{0}% تخفیف";
        // The \n moves the second part onto a new line. The @ is a literal character and not part
        // of the format item, so the first argument prints directly after it.
        Strings.MENU_OFFER_ENDS = "پایان پیشنهاد\n@{0}";
        Strings.MENU_OPEN = "باز کن";
        Strings.MENU_OPEN_NOW = "همین حالا باز کن";
        Strings.MENU_OPTIONS = "تنظیمات";
        Strings.MENU_OR = "یا";
        Strings.MENU_PLAY_NOW = "بازی کن";
        Strings.MENU_POWERUPS = "تقویتها";
        Strings.MENU_QUIT = "خروج";
        Strings.MENU_QUITCONFIRM = "واقعا میخواهی خارج شوی؟";
        Strings.MENU_QUITPLAY = "از Play Games خارج میشوی؟";
        Strings.MENU_RENT = "اجاره";
        Strings.MENU_RENTED = "اجاره شده";
        Strings.MENU_RENT_TOOLTIP = "این ظاهر را برای یک مسابقه اجاره کن";
        Strings.MENU_RESUME = "ادامه";
        Strings.MENU_SELECTED = "انتخاب شده";
        Strings.MENU_SELECT_ITEM_SHORT = "انتخاب";
        // MENU_SELECT_ITEM_SHORT and MENU_SELECT_MAP hold the same word. They are separate fields,
        // so changing one leaves the other as it is.
        Strings.MENU_SELECT_MAP = "انتخاب";
        Strings.MENU_SKIN_BUFFS = "ظاهرها امتیاز ویژگی میدهند";
        Strings.MENU_SKIN_UNLOCKED = "ظاهر باز شد!";
        Strings.MENU_SKIP_MINUTES = "با تماشای ویدیو {0} دقیقه رد کن";
        Strings.MENU_SOUND = "صدا";
        Strings.MENU_SPECIAL_OFFER = "پیشنهاد ویژه";
        // MENU_STAGE and POPUP_MAPS_AMOUNT wrap a single {0}, which can be a number or any string
        // passed as the first format argument.
        Strings.MENU_STAGE = "مرحله {0}";
        Strings.MENU_SUBMISSIONS = "ماموریتهای فرعی";
        Strings.MENU_SUBSCRIPTION = "اشتراک";
        Strings.MENU_TAP_TO_OPEN = "برای باز کردن بزن";
        Strings.MENU_UNLOCK = "باز کردن";
        Strings.MENU_UNLOCKALL_VIDEO = "با تماشای ویدیو همه صندوقها را باز کن";
        Strings.MENU_UNLOCKNOW = "همین حالا باز کن";
        Strings.MENU_UNLOCK_ALL_HEROES = "باز کردن همه قهرمانان";
        // The long and short variants both use {0} for the crystal amount, so both must be
        // formatted with at least one argument.
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL = "همه قهرمانان را باز کن و {0} کریستال رایگان بگیر";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT = "+{0} کریستال";
        Strings.MENU_UNLOCK_ALL_HEROES_SUB = "پاس قهرمانان";
        Strings.MENU_UNLOCK_ALL_MAPS = "باز کردن همه مراحل";
        Strings.MENU_UNLOCK_HERO_PILLBUG = "باز کردن Pillbug";
        Strings.MENU_UPDATE_3_BADGE = "نشان جمع کن و صندوق نشان باز کن";
        Strings.MENU_UPDATE_3_CHEST = "صندوقهای جدید پر از کارت";
        Strings.MENU_UPDATE_3_ENJOY = "لذت ببر!";
        Strings.MENU_UPDATE_3_HEROES = "قهرمانانت را با کارت ارتقا بده";
        Strings.MENU_UPDATE_3_NEWS = "میدانها، صندوقها و کارتهای قهرمان";
        Strings.MENU_UPDATE_3_NEWS_TITLE = "چه خبر";
        Strings.MENU_UPDATE_3_REWARD_TEXT = "هدیه ای برای بازگشتت";
        Strings.MENU_UPDATE_3_REWARD_TITLE = "جایزه";
        Strings.MENU_UPDATE_3_TITLE = "بروزرسانی بزرگ";
        Strings.MENU_UPDATE_3_WELCOME_BACK = "خوش برگشتی";
        Strings.MENU_UPGRADE = "ارتقا";
        Strings.MENU_UPGRADE_AVAILABLE = "ارتقا آماده است!";
        Strings.MENU_VIDEOS_AVAILABLE = "ویدیوهای موجود";
        Strings.MENU_VIPPASS = "پاس ویژه";
        Strings.MENU_WATCH_VIDEO_TO_UNLOCK_CHEST = "با تماشای ویدیو سریعتر باز کن";
        Strings.MULTIPLAYER_ALTAR_TIP = "آیتمها را در محرابت بخر.";
        Strings.MULTIPLAYER_BLUE_TEAM = "تیم آبی";
        Strings.MULTIPLAYER_CONNECT = "اتصال";
        Strings.MULTIPLAYER_EXTRA_TIME = "وقت اضافه!";
        Strings.MULTIPLAYER_GAME_STARTING = "بازی شروع میشود...";
        Strings.MULTIPLAYER_HEROES_LIST = "قهرمانان";
        Strings.MULTIPLAYER_HOLD_FOR_INFO = "برای اطلاعات نگه دار";
        Strings.MULTIPLAYER_INVITE = "دعوت";
        Strings.MULTIPLAYER_MAX = "حداکثر";
        Strings.MULTIPLAYER_MSG_CANT_CONNECT = "اتصال به سرور ممکن نیست.";
        Strings.MULTIPLAYER_MSG_CONNECTING = "در حال اتصال...";
        Strings.MULTIPLAYER_NEXT_LEVEL = "سطح بعد";
        Strings.MULTIPLAYER_NICKNAME = "نام مستعار";
        Strings.MULTIPLAYER_NICKNAME_INFO = "نامی که بازیکنان دیگر میبینند";
        Strings.MULTIPLAYER_NICKNAME_INVALID = "نام مستعار نامعتبر است.";
        Strings.MULTIPLAYER_PAUSED = "متوقف";
        Strings.MULTIPLAYER_PLAYERNAME_WAITING = "در انتظار...";
        Strings.MULTIPLAYER_PLAYER_LIST = "بازیکنان";
        Strings.MULTIPLAYER_POST_MATCH_NEXT = "بعدی";
        Strings.MULTIPLAYER_READY = "آماده";
        Strings.MULTIPLAYER_RED_TEAM = "تیم قرمز";
        // The trailing space after the ellipsis is part of the value, so anything concatenated
        // after it stays separated.
        Strings.MULTIPLAYER_SEARCH_MATCH = "جستجوی مسابقه... ";
        Strings.MULTIPLAYER_SELECT_SKIN = "انتخاب ظاهر";
        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE = "برای این ظاهر به این قهرمان نیاز داری. قهرمان را میخری؟";
        Strings.MULTIPLAYER_SKIN_LIST = "ظاهرها";
        // TAP_CHOOSE ends with a colon and a space, leaving a separated slot for appended text.
        Strings.MULTIPLAYER_TAP_CHOOSE = "برای پیوستن بزن: ";
        Strings.MULTIPLAYER_TIME_BUFF = "قهرمانان قویتر شدند!";
        Strings.MULTIPLAYER_TIME_REMAINING = "زمان باقیمانده";
        Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS = "در انتظار بازیکنان دیگر...";
        Strings.MULTIPLAYER_WATCH_VIDEO = "تماشای ویدیو";
        Strings.NOTIFICATION_BADGE_REMINDER = "صندوق نشانت آماده باز شدن است!";
        Strings.NOTIFICATION_CHEST_READY = "صندوقت آماده باز شدن است!";
        Strings.NOTIFICATION_CHEST_REMINDER = "باز کردن صندوقت را فراموش نکن!";
        Strings.NOTIFICATION_FREECHEST_READY = "صندوق رایگانت آماده است!";
        Strings.ORBS_NOTENOUGH = "گوی کافی نیست.";
        Strings.PAUSE_CHARACTERS = "قهرمانان";
        Strings.PAUSE_CURRENT_LEVEL = "سطح فعلی";
        Strings.PAUSE_HINT = "راهنمایی";
        Strings.PAUSE_NEXT_LEVEL = "سطح بعد";
        Strings.PAUSE_STATS = "ویژگیها";
        Strings.PAUSE_TUTORIAL_HINT = "فلشها را دنبال کن و برجهای دشمن را نابود کن.";
        Strings.PAUSE_USE_SKILL_POINT = "برای ارتقای این مهارت امتیاز خرج کن";
        Strings.PAUSE_YOUR_MISSION = "ماموریت تو";
        // PM_HEROES_KILLED, PM_MINIONS_KILLED and PM_TOWERS_DESTROYED begin with a space so that a
        // count concatenated before them stays separated from the noun.
        Strings.PM_HEROES_KILLED = " قهرمان کشته شد";
        Strings.PM_MINIONS_KILLED = " سرباز کشته شد";
        Strings.PM_TOWERS_DESTROYED = " برج نابود شد";
        Strings.POPUP_ADSFORCARDS = "کارت رایگان";
        Strings.POPUP_ADSFORCARDSDESC = "با تماشای ویدیو کارت قهرمان بگیر";
        Strings.POPUP_ADSFORITEMS = "آیتم رایگان";
        Strings.POPUP_ADSFORITEMSDESC = "با تماشای ویدیو آیتم بگیر";
        Strings.POPUP_BOOSTHERO = "قهرمانت را تقویت کن";
        Strings.POPUP_BUY = "خرید";
        Strings.POPUP_CANCEL = "لغو";
        Strings.POPUP_CHEST_NEWCHEST = "صندوق جدید!";
        Strings.POPUP_CHEST_SLOTS = "جای خالی";
        Strings.POPUP_CHEST_SLOTS_FULL_TEXT = "جای صندوقها پر است. بدون صندوق جدید بازی میکنی؟";
        Strings.POPUP_CHEST_SLOTS_FULL_TITLE = "جای صندوق پر است";
        Strings.POPUP_CLAIM = "دریافت";
        Strings.POPUP_CRYSTALS_BONUS = "{0} کریستال هدیه";
        Strings.POPUP_DAILYREWARDS = "جایزه روزانه";
        Strings.POPUP_DAILYREWARDSDESC = "هر روز برگرد و جایزه بهتر بگیر";
        Strings.POPUP_DOUBLEGOLDREWARDS = "سکه دوبرابر{0}";
        Strings.POPUP_DOUBLEREWARD = "جایزه دوبرابر";
        Strings.POPUP_EXTRAREWARDCONFIRMATION = "با تماشای ویدیو جایزه را دوبرابر میکنی؟";
        Strings.POPUP_FREECHESTVIDEOCONFIRMATION = "با تماشای ویدیو {0} را همین حالا باز میکنی؟";
        Strings.POPUP_FREE_CRYSTAL = "کریستال رایگان";
        Strings.POPUP_HELPINDONESIA_DESC = "خریدها تا {0} به آسیب دیدگان اندونزی کمک میکند.";
        Strings.POPUP_HELPINDONESIA_SUB = "نتیجه در {0}";
        Strings.POPUP_HELPINDONESIA_TITLE = "کمک به اندونزی";
        Strings.POPUP_LEVELUPFASTER = "سریعتر ارتقا بگیر";
        Strings.POPUP_MAPS_AMOUNT = "{0} مرحله";
        Strings.POPUP_OK = "باشه";
        // POPUP_RECEIVED places the formatted argument first, as Persian word order requires.
        // Callers still pass it as argument 0.
        Strings.POPUP_RECEIVED = "{0} دریافت کردی!";
        Strings.POPUP_SEND = "ارسال";
        Strings.POPUP_UNLOCK_ALL_MAPS = "همین حالا همه مراحل را بازی کن:";
        Strings.POSTMATCH_ALL_QUESTS = "همه ماموریتها";
        Strings.POSTMATCH_DEATHS = "مرگها";
        Strings.POSTMATCH_DEFEAT = "شکست";
        Strings.POSTMATCH_FEWER_DEATHS = "کمترین مرگ";
        Strings.POSTMATCH_HERO_KILLS = "قهرمانان کشته شده";
        Strings.POSTMATCH_MATCH_DURATION = "مدت مسابقه";
        Strings.POSTMATCH_MINION_KILLS = "سربازان کشته شده";
        Strings.POSTMATCH_MOST_HERO_KILLS = "بیشترین کشتن قهرمان";
        Strings.POSTMATCH_MOST_STRUCTURES_DESTROYED = "بیشترین سازه نابود شده";
        Strings.POSTMATCH_PLAYED_MATCH = "مسابقه انجام شده";
        Strings.POSTMATCH_REWARD = "جایزه";
        Strings.POSTMATCH_REWARDS = "جوایز";
        Strings.POSTMATCH_STRUCTURES_DESTROYED = "سازه های نابود شده";
        Strings.POSTMATCH_TOTAL = "مجموع";
        Strings.POSTMATCH_VICTORY = "پیروزی";
        Strings.POSTMATCH_VICTORYBONUS = "جایزه پیروزی";
        Strings.POSTMATCH_XP = "تجربه";
        Strings.POSTMATCH_XP_EARNED = "تجربه کسب شده";
        Strings.SKILL_EFFECT_ARMOR = "زره";
        Strings.SKILL_EFFECT_DAMAGE = "آسیب";
        Strings.SKILL_EFFECT_HP = "جان";
        Strings.SKILL_EFFECT_MOVEMENT = "حرکت";
        Strings.SKILL_EFFECT_RANGE = "برد";
        Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE = "هیچ برجی آسیب نبیند";
        Strings.STAGES_SUBMISSION_DOMINANCE = "برتری";
        Strings.STAGES_SUBMISSION_INVENCIBILITY = "شکست ناپذیری";
        Strings.STAGES_SUBMISSION_KEEPTOWERS = "حفظ برجها";
        // KILLHERO1 and KILLHERO2 split one phrase around a value, mirroring the
        // LOADING_SUBMISSION pair. KILLINGSPREE, by contrast, is a single prefix ending in a colon
        // and a space.
        Strings.STAGES_SUBMISSION_KILLHERO1 = "کشتن قهرمان ";
        Strings.STAGES_SUBMISSION_KILLHERO2 = " بار";
        Strings.STAGES_SUBMISSION_KILLINGSPREE = "کشتار پیاپی: ";
        Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE = "یک برج بی آسیب";
        Strings.STAGES_SUBMISSION_SOURCENODAMAGE = "منبع بی آسیب";
        Strings.STATS_PERMANENT_EQUIPMENT = "تجهیزات دائمی";
        Strings.TAPJOY_SHOWOFFERWALL = "پیشنهادهای رایگان";
        Strings.TRIAL_HERO_NOT_OWNED = "هنوز این قهرمان را نداری.";
        Strings.TRIAL_OFFER_DESCRIPTION = "این قهرمان را رایگان امتحان کن!";
        // The value ends with a newline, so anything appended after it starts on the following
        // line.
        Strings.TRIAL_TRIAL_OVER_01 = "دوره آزمایشی تمام شد برای:\n";
        Strings.TRIAL_TRIAL_OVER_02 = "برای ادامه بازی بخر!";
        Strings.TUTO_INTERFACE_HERO_RANGED = "قهرمانان دوربرد از دور حمله میکنند. پشت یارانت نگهشان دار!";
        Strings.TUTO_INTERFACE_ITEMNEW1 = "تقویتها را برای مسابقه انتخاب کن.";
        Strings.TUTO_INTERFACE_SKIN1 = "قهرمانان ظاهر دارند. برای دیدن اینجا بزن!";
        Strings.TUTO_INTERFACE_SKIN2 = "یک ظاهر انتخاب کن تا شکل قهرمان عوض شود.";
        Strings.TUTO_LESSON_ATTACK = "برای حمله روی دشمن بزن.";
        Strings.TUTO_LESSON_ATTACK_JOYSTICK = "نزدیک دشمن دکمه حمله را بزن.";
        Strings.TUTO_LESSON_CASTSKILL = "حالا روی هدف بزن تا مهارت اجرا شود.";
        Strings.TUTO_LESSON_CASTSKILL_FAILED = "خطا رفت! دوباره مهارت را اجرا کن.";
        Strings.TUTO_LESSON_CHANGEHERO_COMPLETED = "عالی! هر وقت بخواهی میتوانی قهرمان را عوض کنی.";
        Strings.TUTO_LESSON_SELECTSKILL = "برای انتخاب مهارت روی نماد آن بزن.";
        Strings.TUTO_LESSON_TOWER = "برج دشمن را نابود کن!";
        Strings.TUTO_LESSON_TOWER_WARN = "مراقب باش! برجها سخت میزنند. بگذار سربازانت جلو بروند.";
        Strings.TUTO_LESSON_WALK = "برای حرکت قهرمان روی زمین بزن.";
        Strings.TUTO_LESSON_WALK_COMPLETED = "آفرین!";
        Strings.TUTO_LESSON_WALK_JOYSTICK = "با دسته قهرمانت را حرکت بده.";
        Strings.TUTO_REFUND_POWERUPS = "تقویتهای قدیمی بازپرداخت شد:";
        // This is the last scalar field written. Everything below this point is the array data,
        // which SetArrays handles separately.
        Strings.TUTO_WELCOME = "خوش آمدی فرمانده! بیا اصول را یاد بگیریم.";

        // Passes null as the converter, so at the end of LoadLanguage the arrays are handed to
        // Strings.SetArrays with no conversion function. ResetArrays later repeats the call with
        // Fa.faConvert.
        SetArrays(null);
    }

    /// <summary>
    /// ResetArrays rebuilds the same six arrays, this time passing Fa.faConvert as the converter.
    /// It has to come after LoadLanguage: called before it, its result would be followed by
    /// LoadLanguage's own SetArrays(null), which hands fresh arrays over again without a converter.
    /// </summary>
    public static void ResetArrays()
    {
        // Fa.faConvert is passed as a method group, so it must be convertible to Func<string,
        // string>: it takes one string and returns a string.
        SetArrays(Fa.faConvert);
    }

    /// <summary>
    /// This is a private helper shared by both public methods, so the array literals exist in one
    /// place and the two calls differ only in f. f is handed on unchanged to Strings.SetArrays as
    /// the last argument, after the six arrays. Every call allocates new array instances, so a
    /// later call never edits arrays built by an earlier one.
    /// </summary>
    static void SetArrays(System.Func<string, string> f)
    {
        // Grouping inside each array is positional only. The first holds 70 entries in fourteen
        // runs of five, each a hero line followed by four skill lines. Then come nine stat labels,
        // then 39 entries in thirteen runs of name, effect and tip. Next are fifteen map texts: a
        // name and hint pair whose hint matches PAUSE_TUTORIAL_HINT, seven names, then six tips.
        // Last come eight arena names and seven chest names. Adding or removing one entry shifts
        // the index of everything after it.
        Strings.SetArrays(new string[]
        {
            "جنگجویی وحشی که در نبرد تن به تن میدرخشد.",
            "ضربه ای سنگین به همه دشمنان روبرو.", "به یک نقطه میپرد، آسیب میزند و گیج میکند.", "چند ثانیه سریع درمان میشود.", "خشمگین میشود و زره و آسیب میگیرد.",
            "شوالیه ای مقدس که یاران را حفظ و درمان میکند.",
            "شمشیر را میچرخاند و دشمنان نزدیک را میزند.", "نوری که دشمنان نزدیک را گیج میکند.", "یک قهرمان خودی را درمان میکند.", "پرواز میکند و هنگام فرود ضربه میزند.",
            "شکارچی مرگباری که از دور میزند.",
            "شلیکی دقیق از فاصله دور.", "به جلو میدود و دشمنان را میبرد.", "لانه ای پرتاب میکند که دشمنان را نیش میزند.", "خنجری پرتاب میکند که جان هدف را میمکد.",
            "ملکه صحرا که بر شنها فرمان میراند.",
            "جان دشمن را میمکد تا خودش درمان شود.", "دشمنان را نفرین و کند میکند.", "طوفانی احضار میکند که دشمنان را آسیب میزند.", "جنگجویان شنی احضار میکند.",
            "موجودی که از ذهن دشمنان تغذیه میکند.",
            "دشمن را آلوده میکند و آسیب مداوم میزند.", "دشمن را گیج میکند و آسیب میزند.", "یاران را به هم وصل میکند و زرهشان را بالا میبرد.", "سیاهچاله ای باز میکند که دشمنان را خرد میکند.",
            "پرنده آتشینی که هرگز واقعا نمیمیرد.",
            "دشمن را به آتش میکشد.", "دیواری از آتش میسازد.", "یاران نزدیک را درمان میکند.", "پس از مرگ از خاکستر برمیخیزد.",
            "مخترعی عاشق مواد منفجره.",
            "چاکرامی پرتاب میکند که بین دشمنان میپرد.", "بمبی آتشین که در یک ناحیه منفجر میشود.", "بمبی که دشمنان را کور و گیج میکند.", "زیر زمین میرود و زیر دشمنان بیرون میآید.",
            "شوالیه ای بی باک با تیغی غول آسا.",
            "ضربه ای خردکننده که زره دشمن را کم میکند.", "به جلو یورش میبرد و دشمنان را عقب میزند.", "سرعت میگیرد و از میان دشمنان میگذرد.", "تیغی غول آسا از آسمان فرود میآورد.",
            "فرمانروایی کهن که بر ارواح فرمان میراند.",
            "انفجاری از انرژی چی شلیک میکند.", "یاران را تشویق میکند و آسیبشان را بالا میبرد.", "روح میشود و حمله ها به او نمیرسد.", "ارتشی از جنگجویان شبح برمیانگیزد.",
            "کمانداری چابک که از خلا میگذرد.",
            "تیری که هدف را مسموم میکند.", "به فاصله کوتاهی جابجا میشود.", "بارانی از تیر بر یک ناحیه.", "دروازه ای باز میکند که دشمنان را کند و زخمی میکند.",
            "دیو طوفان و آذرخش.",
            "آذرخشی بر دشمن فرود میآورد.", "هوا را باردار میکند و دشمنان نزدیک را میزند.", "گردبادی احضار میکند که دشمنان را کند میکند.", "طوفانی خشمگین که دشمنان را میدرد.",
            "غولی عظیم که زمین را میلرزاند.",
            "خارها در یک خط از زمین بیرون میزنند.", "سنگهایی پرتاب میکند که دشمنان را گیج میکند.", "زمین اطرافش فوران میکند.", "زمین را میلرزاند و زره و آسیب میگیرد.",
            "جنگجویی وحشی که برای نبرد زنده است.",
            "به زمین میکوبد و دشمنان نزدیک را گیج میکند.", "به سمت دشمن میدود.", "بخشی از آسیب را به جان تبدیل میکند.", "دیوانه وار سریعتر و سختتر میزند.",
            "ماشین جنگی ساخته شده برای نبرد.",
            "پالس انرژی شلیک میکند.", "پهپادهایی میفرستد که به دشمنان شلیک میکنند.", "زره خودش را تقویت میکند.", "سیستمهایش را برای سرعت و آسیب بیش از حد بار میکند.",
        },
        new string[] { "آسیب", "زمان بازیابی", "مدت", "شعاع", "درمان", "کندی", "گیجی", "زره", "سرعت" },
        new string[]
        {
            "معجون جان", "فورا جان را برمیگرداند.", "وقتی جان قهرمان کم است استفاده کن.",
            "معجون بازسازی", "به مرور جان را برمیگرداند.", "قبل از نبرد طولانی بنوش.",
            "طومار زلزله", "زمین را میلرزاند و دشمنان را گیج میکند.", "بهترین گزینه برابر گروه سربازان.",
            "ریشه های گیرانداز", "دشمنان را سر جایشان نگه میدارد.", "نگذار دشمن فرار کند.",
            "طومار جابجایی", "قهرمانت را به محراب برمیگرداند.", "وقتی اوضاع بد است فرار کن.",
            "شیپور جنگ", "آسیب قهرمان را مدتی بالا میبرد.", "قبل از حمله به برج استفاده کن.",
            "پرچم نبرد", "زره یاران نزدیک را بالا میبرد.", "تیمت را نزدیک آن نگه دار.",
            "اکسیر قدرت", "درمان میکند و آسیب را بالا میبرد.", "وسط نبرد عالی است.",
            "توتم پناهگاه", "یاران را درمان و زرهشان را بالا میبرد.", "نزدیک برجهایت بگذار.",
            "گردنبند جنگجو", "همیشه آسیب و زره را بالا میبرد.", "در کل مسابقه کار میکند.",
            "انگشتر نوزایی", "همیشه به مرور جان میدهد.", "در کل مسابقه کار میکند.",
            "چکمه مسافر", "سرعت حرکت را بالا میبرد.", "سریعتر به مسیرها برس.",
            "بمب ضربه", "منفجر میشود و دشمنان را گیج میکند.", "وسط جمعیت پرتاب کن.",
        },
        new string[]
        {
            "میدان تمرین", "فلشها را دنبال کن و برجهای دشمن را نابود کن.",
            "دره سبز", "جنگل مه آلود", "صحرای سوزان", "قله های یخی", "مرداب تاریک", "دشت گدازه", "معبد آسمان",
            "مهارتهای قهرمانان را مرتب ارتقا بده.", "برجها را نابود کن تا پیش بروی.", "به هر قیمتی از منبعت دفاع کن.",
            "آیتمها را به موقع استفاده کن.", "برای دفاع از مسیرهای دیگر قهرمان عوض کن.", "سربازان آسیب برج را به جان میخرند.",
        },
        new string[] { "میدان تمرین", "میدان جنگل", "میدان صحرا", "میدان یخی", "میدان آتشفشان", "میدان ویرانه ها", "میدان آسمان", "میدان قهرمانان" },
        new string[] { "صندوق رایگان", "صندوق نشان", "صندوق چوبی", "صندوق نقره ای", "صندوق طلایی", "صندوق سلطنتی", "صندوق ویدیویی" },
        f);
    }
}
