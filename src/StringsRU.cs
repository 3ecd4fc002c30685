// Russian text.
public static class StringsRU
{
    public static void LoadLanguage()
    {
        Strings.ABOUT = "Ведите героев, продвигайтесь по линиям и уничтожьте вражеский источник.\nСпасибо за игру!";
        Strings.ACHIEVEMENT_BLITZKRIEG = "Блицкриг";
        Strings.ACHIEVEMENT_BOSSMAP_1 = "Первый босс повержен";
        Strings.ACHIEVEMENT_BOSSMAP_2 = "Второй босс повержен";
        Strings.ACHIEVEMENT_BOSSMAP_3 = "Третий босс повержен";
        Strings.ACHIEVEMENT_BOSSMAP_4 = "Четвёртый босс повержен";
        Strings.ACHIEVEMENT_BOSSMAP_5 = "Пятый босс повержен";
        Strings.ACHIEVEMENT_BOSSMAP_6 = "Шестой босс повержен";
        Strings.ACHIEVEMENT_BOSSMAP_7 = "Седьмой босс повержен";
        Strings.ACHIEVEMENT_BOSSMAP_8 = "Восьмой босс повержен";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_2 = "Охотник на боссов II";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_3 = "Охотник на боссов III";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_4 = "Охотник на боссов IV";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_5 = "Охотник на боссов V";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_6 = "Охотник на боссов VI";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_7 = "Охотник на боссов VII";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_8 = "Охотник на боссов VIII";
        Strings.ACHIEVEMENT_DOMINANCE = "Превосходство";
        Strings.ACHIEVEMENT_GOLD_1 = "Искатель сокровищ";
        Strings.ACHIEVEMENT_GOLD_2 = "Скупец";
        Strings.ACHIEVEMENT_HEROES_1 = "Первая кровь";
        Strings.ACHIEVEMENT_HEROES_2 = "Убийца героев";
        Strings.ACHIEVEMENT_HEROES_3 = "Охотник на героев";
        Strings.ACHIEVEMENT_HEROES_4 = "Убийца легенд";
        Strings.ACHIEVEMENT_INVINCIBILITY = "Непобедимый";
        Strings.ACHIEVEMENT_MINIONS_1 = "Гроза миньонов";
        Strings.ACHIEVEMENT_MINIONS_2 = "Сокрушитель миньонов";
        Strings.ACHIEVEMENT_MINIONS_3 = "Истребитель миньонов";
        Strings.ACHIEVEMENT_MINIONS_4 = "Уничтожитель миньонов";
        Strings.ACHIEVEMENT_TOWERS_1 = "Разрушитель башен";
        Strings.ACHIEVEMENT_TOWERS_2 = "Крушитель башен";
        Strings.ACHIEVEMENT_TOWERS_3 = "Мастер осады";
        Strings.ACHIEVEMENT_TOWERS_4 = "Гроза крепостей";
        Strings.ACHIEVEMENT_TUTORIAL = "К бою готов";
        Strings.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR = "Призрачный император открыт";
        Strings.ACHIEVEMENT_UNLOCK_PILLBUG = "Pillbug открыт";
        Strings.ACHIEVEMENT_UNLOCK_REDSTORM = "Red Storm открыт";
        Strings.ACHIEVEMENT_UNLOCK_SHADECOUNTESS = "Теневая графиня открыта";
        Strings.ACHIEVEMENT_UNLOCK_SUNBIRD = "Солнечная птица открыта";
        // The ADCOLONY_ group holds the confirmation, the no-video message, the button label and
        // the reward line for a rewarded video. ADCOLONY_RECEIVED starts with a space and has no
        // number of its own, so it reads as a tail: appended to a count of 50 it gives "50
        // кристаллов получено!", and without the space the digits would run into the word.
        Strings.ADCOLONY_CONFIRMATION = "Посмотреть видео и получить бесплатные кристаллы?";
        Strings.ADCOLONY_NOTREADY = "Сейчас нет видео. Попробуйте позже.";
        Strings.ADCOLONY_PLAYVIDEO = "Смотреть видео";
        Strings.ADCOLONY_RECEIVED = " кристаллов получено!";
        // The four ANDROID_DATE_TIME_WARN_ fields make up one dialog: a title, a message and the
        // yes and no button labels. Edit them together so that the two answers still fit the
        // question the message asks.
        Strings.ANDROID_DATE_TIME_WARN_MESSAGE = "Включите автоматические дату и время в настройках устройства.";
        Strings.ANDROID_DATE_TIME_WARN_NO = "Нет";
        Strings.ANDROID_DATE_TIME_WARN_TITLE = "Дата и время";
        Strings.ANDROID_DATE_TIME_WARN_YES = "Да";
        Strings.BACK_TO_MENU = "Покинуть матч и вернуться в меню?";
        // BUY_MORE keeps its leading space so that it can follow an earlier sentence without the
        // two running together.
        Strings.BUY_MORE = " Купить ещё?";
        Strings.CANT_SWITCH_ITEM = "Сейчас нельзя сменить предмет.";
        // COMPLETE_LEVEL and COMPLETE_STAGE hold the same text, and both end with a space for a
        // value appended after them; with 3 appended the result is "Пройдите этап 3". They are
        // separate fields, so either can be reworded without touching the other.
        Strings.COMPLETE_LEVEL = "Пройдите этап ";
        Strings.COMPLETE_STAGE = "Пройдите этап ";
        Strings.COMPLETE_TUTORIAL = "Пройдите обучение";
        Strings.CRYSTALS = "Кристаллы";
        Strings.CRYSTALS_NOTENOUGH = "Недостаточно кристаллов.";
        // CULTURE_NAME is not display text. "ru-RU" is a standard culture tag of the kind
        // System.Globalization.CultureInfo accepts, naming Russian as used in Russia. It has to
        // stay a valid tag and must not be translated, or a culture lookup made from it would
        // fail.
        Strings.CULTURE_NAME = "ru-RU";
        // Several EVENT_FEEDBACK_ strings are fragments that go around a name or a count. "Союзный
        // герой убит: " is a prefix that expects text after it, while " повышает уровень!" and "
        // очков умений" are suffixes that expect text before them. Keep each space on the side
        // where it is now.
        Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED = "Союзный герой убит: ";
        Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP = " повышает уровень!";
        Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK = "Ваш источник атакован!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED = "Ваша башня разрушена!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK = "Ваша башня атакована!";
        Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED = "Вражеский герой убит: ";
        Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED = "Вражеская башня разрушена!";
        Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL = " очков умений";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR = "возвращается к алтарю.";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER = "Возвращение к алтарю...";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED = "Ваш герой убит!";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP = "Ваш герой повысил уровень!";
        Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT = "Время на исходе!";
        Strings.FEEDBACK_CONNECTION_FAIL = "Ошибка соединения. Попробуйте снова.";
        // FEEDBACK_DESC and FEEDBACK_SUCCESS_REVIEW are composite format strings for
        // string.Format, and {0} and {1} are argument indexes. A translation may move them but
        // must keep each one. With "X" and "Y" the review line becomes "Спасибо! Оцените X в Y?".
        // A literal brace in such text must be written doubled.
        Strings.FEEDBACK_DESC = "Нравится {0}? Расскажите нам!";
        Strings.FEEDBACK_RATE = "Оценить игру";
        Strings.FEEDBACK_SUCCESS = "Спасибо за отзыв!";
        Strings.FEEDBACK_SUCCESS_REVIEW = "Спасибо! Оцените {0} в {1}?";
        Strings.FEEDBACK_SUGESTION = "Напишите ваше предложение...";
        Strings.FEEDBACK_TITLE = "Отзыв";
        Strings.FREE_HERO = "Бесплатный герой";
        Strings.FREE_HERO_WARN = "Бесплатные герои меняются каждый день.";
        Strings.FREE_NEXT_HERO = "Следующий бесплатный герой";
        Strings.GOLD = "Золото";
        Strings.GOLD_NOTENOUGH = "Недостаточно золота.";
        Strings.HERO_NEW = "Новый!";
        // HUD_LV is an abbreviation that ends with a space so a level number can follow; with 7 it
        // reads "Ур. 7".
        Strings.HUD_LV = "Ур. ";
        Strings.IAP_ALREADY_OWNED = "У вас уже есть этот товар.";
        Strings.IAP_CONVERSIONERROR = "Ошибка обмена. Попробуйте снова.";
        // IAP_DISCOUNT begins with the percent sign and carries no number, so the number goes in
        // front: 25 followed by this text reads "25% скидка".
        Strings.IAP_DISCOUNT = "% скидка";
        Strings.IAP_FAIL = "Покупка не удалась.";
        Strings.IAP_FREE = "Бесплатно";
        Strings.IAP_RESTORE = "Восстановить покупки";
        Strings.IAP_RESTORED = "Покупки восстановлены.";
        Strings.IAP_SUB_FAIL = "Подписка не оформлена.";
        Strings.IAP_SUCCESS = "Покупка успешна!";
        Strings.IAP_TRY_FREE = "Попробовать бесплатно";
        Strings.IAP_WAITING = "Подождите...";
        Strings.INGAME_STORE = "Магазин";
        Strings.ITEMPACKAGE_ATTACKERS_PACK = "Набор атакующего";
        Strings.ITEMPACKAGE_HEALERS_KIT = "Набор целителя";
        Strings.ITEMPACKAGE_LEADER_REGALIA = "Регалии лидера";
        // ITEM_MAX and MULTIPLAYER_MAX hold the same abbreviation but are separate fields, so
        // changing one leaves the other as it is.
        Strings.ITEM_MAX = "Макс.";
        Strings.LOADING = "Загрузка";
        Strings.LOADING_MISSION_SOURCE = "Уничтожьте вражеский источник";
        Strings.LOADING_MISSION_SURVIVAL = "Продержитесь до конца времени";
        Strings.LOADING_MISSION_TIMEATTACK = "Уничтожьте источник, пока не вышло время";
        Strings.LOADING_MISSION_TUTORIAL = "Обучение";
        Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE = "Победите, не потеряв ни одной башни";
        Strings.LOADING_SUBMISSION_DOMINANCE = "Разрушьте все вражеские башни";
        Strings.LOADING_SUBMISSION_INVENCIBILITY = "Победите без гибели героев";
        Strings.LOADING_SUBMISSION_KEEPTOWERS = "Сохраните все свои башни";
        // The KILLHERO1/KILLHERO2 and KILLINGSPREE1/KILLINGSPREE2 pairs are the two halves of one
        // sentence, with a value between them. The first half ends with a space and the second
        // begins with one. With 3 in the middle the spree line reads "Убейте 3 героев, не
        // погибнув".
        Strings.LOADING_SUBMISSION_KILLHERO1 = "Убейте ";
        Strings.LOADING_SUBMISSION_KILLHERO2 = " раз";
        Strings.LOADING_SUBMISSION_KILLINGSPREE1 = "Убейте ";
        Strings.LOADING_SUBMISSION_KILLINGSPREE2 = " героев, не погибнув";
        Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE = "Сохраните одну башню целой";
        Strings.LOADING_SUBMISSION_SOURCENODAMAGE = "Сохраните источник целым";
        Strings.MENU_ABOUT = "Об игре";
        Strings.MENU_ABOUT_THIS_GAME = "Об этой игре";
        Strings.MENU_ACTIVE = "Активен";
        // MENU_ACTIVEVIPPASS and MENU_GETVIPPASS put {0} right before a literal percent sign, so
        // the argument should be a bare number: 20 gives "сундуки открываются на 20% быстрее".
        Strings.MENU_ACTIVEVIPPASS = "VIP-пропуск активен: сундуки открываются на {0}% быстрее";
        Strings.MENU_ANOTHER_UNLOCK = "Открывается другой сундук";
        Strings.MENU_ARENAS = "Арены";
        Strings.MENU_BACK = "Назад";
        Strings.MENU_BUY = "Купить";
        Strings.MENU_BUY_NOW = "Купить сейчас";
        Strings.MENU_CAMPAIGN = "Кампания";
        Strings.MENU_CARD = "карта";
        // The {0} in the card-count lines takes a number of cards; with 5, MENU_CARDS_TO_UPGRADE
        // reads "5 карт до улучшения".
        Strings.MENU_CARDS_TO_UNLOCK = "{0} карт до открытия";
        Strings.MENU_CARDS_TO_UPGRADE = "{0} карт до улучшения";
        Strings.MENU_CARD_INFO = "Инфо";
        Strings.MENU_CHANGE_LANGUAGE = "Сменить язык";
        Strings.MENU_CHRISTIMAS_SPECIAL = "Рождественская акция";
        Strings.MENU_CRYSTALS_DAILY = "кристаллов каждый день";
        Strings.MENU_CRYSTALS_NOW = "кристаллов сразу";
        Strings.MENU_CRYSTALS_TOTAL = "кристаллов всего";
        Strings.MENU_DAYS = "дн.";
        Strings.MENU_DESTROY_ENEMY_SOURCE = "Уничтожьте вражеский источник";
        Strings.MENU_DOWNLOAD_IT = "СКАЧАЙТЕ!";
        Strings.MENU_ENEMIES = "Враги";
        Strings.MENU_EXPIRES_IN = "Истекает через {0}";
        Strings.MENU_FASTER_CHEST = "быстрее сундуки";
        Strings.MENU_FEATURED = "Хит";
        Strings.MENU_FREE_CHEST = "Бесплатный сундук";
        Strings.MENU_FREE_CRYSTALS = "Бесплатные кристаллы";
        Strings.MENU_GETVIPPASS = "VIP-пропуск: сундуки на {0}% быстрее";
        Strings.MENU_GET_MORE = "Получить ещё";
        Strings.MENU_GET_MORE_PREMIUM = "Больше кристаллов";
        Strings.MENU_HERO_UNLOCKED = "Герой открыт!";
        Strings.MENU_HIGHER_SCORE = "Наберите больше очков";
        Strings.MENU_HOW_TO_WIN = "Как победить";
        Strings.MENU_JOYSTICK_POPUP = "Как вы хотите управлять героем?";
        Strings.MENU_JOYSTICK_POPUP_JOYSTICK = "Джойстик";
        Strings.MENU_JOYSTICK_POPUP_TOUCH = "Касание";
        Strings.MENU_LANGUAGE = "Язык";
        Strings.MENU_LEVEL = "Уровень ";
        Strings.MENU_LEVELUP = "Повысить уровень";
        Strings.MENU_MATCHES_LEFT = "матчей осталось";
        Strings.MENU_MENU = "Меню";
        // MENU_MINUTES_LIMIT, MENU_MINUTES_SKIPPED and MENU_SKIP_MINUTES all put the abbreviation
        // "мин." after {0}. A value of 15 gives "Лимит 15 мин." and "Пропущено 15 мин.!".
        Strings.MENU_MINUTES_LIMIT = "Лимит {0} мин.";
        Strings.MENU_MINUTES_SKIPPED = "Пропущено {0} мин.!";
        Strings.MENU_MORE_GAMES = "Другие игры";
        Strings.MENU_MORE_INFO = "Подробнее";
        Strings.MENU_MULTIPLAYER = "Мультиплеер";
        Strings.MENU_MUSIC = "Музыка";
        Strings.MENU_NEW01 = "Новые герои и этапы уже здесь. Удачи!";
        Strings.MENU_NEW_CARDS = "новые карты";
        Strings.MENU_NEW_CARDS_AVAILABLE = "Доступны новые карты!";
        Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION = "В магазине новые карты героев!";
        Strings.MENU_NEXT_AUTO = "Далее";
        Strings.MENU_NOTIFICATION = "Уведомления";
        Strings.MENU_NO_ADS = "Без рекламы";
        // In MENU_OFF the minus sign and the percent sign are literal and only the number is
        // substituted, so 30 gives "-30%".
        Strings.MENU_OFF = "-{0}%";
        // MENU_OFFER_ENDS moves to a second line through the \n escape. Keep the @ sign and {0}
        // that start that line exactly as they are.
        Strings.MENU_OFFER_ENDS = "Акция закончится через\n@{0}";
        Strings.MENU_OPEN = "Открыть";
        Strings.MENU_OPEN_NOW = "Открыть сейчас";
        Strings.MENU_OPTIONS = "Настройки";
        Strings.MENU_OR = "или";
        Strings.MENU_PLAY_NOW = "Играть";
        Strings.MENU_POWERUPS = "Усиления";
        Strings.MENU_QUIT = "Выход";
        Strings.MENU_QUITCONFIRM = "Вы действительно хотите выйти?";
        Strings.MENU_QUITPLAY = "Выйти из Play Games?";
        Strings.MENU_RENT = "Аренда";
        Strings.MENU_RENTED = "Арендован";
        Strings.MENU_RENT_TOOLTIP = "Арендуйте облик на один матч";
        Strings.MENU_RESUME = "Продолжить";
        Strings.MENU_SELECTED = "Выбрано";
        // MENU_SELECT_ITEM_SHORT and MENU_SELECT_MAP share the same word, as MENU_OPEN and
        // MENU_UNLOCK do. Each is its own field, so one can change without the other.
        Strings.MENU_SELECT_ITEM_SHORT = "Выбрать";
        Strings.MENU_SELECT_MAP = "Выбрать";
        Strings.MENU_SKIN_BUFFS = "Облики дают бонусы к характеристикам";
        Strings.MENU_SKIN_UNLOCKED = "Облик открыт!";
        Strings.MENU_SKIP_MINUTES = "Посмотрите видео, чтобы пропустить {0} мин.";
        Strings.MENU_SOUND = "Звук";
        Strings.MENU_SPECIAL_OFFER = "Спецпредложение";
        // MENU_STAGE builds a stage label from a number: 4 gives "Этап 4". POPUP_MAPS_AMOUNT
        // further down has the same one-argument form.
        Strings.MENU_STAGE = "Этап {0}";
        Strings.MENU_SUBMISSIONS = "Доп. задания";
        Strings.MENU_SUBSCRIPTION = "Подписка";
        Strings.MENU_TAP_TO_OPEN = "Нажмите, чтобы открыть";
        Strings.MENU_UNLOCK = "Открыть";
        Strings.MENU_UNLOCKALL_VIDEO = "Посмотрите видео, чтобы открыть все сундуки";
        Strings.MENU_UNLOCKNOW = "Открыть сейчас";
        Strings.MENU_UNLOCK_ALL_HEROES = "Открыть всех героев";
        // The long and short forms of the all-heroes offer both take the crystal amount as {0}.
        // 500 gives "Откройте всех героев и получите 500 кристаллов" and "+500 кристаллов".
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL = "Откройте всех героев и получите {0} кристаллов";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT = "+{0} кристаллов";
        Strings.MENU_UNLOCK_ALL_HEROES_SUB = "Пропуск героев";
        Strings.MENU_UNLOCK_ALL_MAPS = "Открыть все этапы";
        Strings.MENU_UNLOCK_HERO_PILLBUG = "Открыть Pillbug";
        Strings.MENU_UPDATE_3_BADGE = "Собирайте значки и открывайте сундуки значков";
        Strings.MENU_UPDATE_3_CHEST = "Новые сундуки с картами";
        Strings.MENU_UPDATE_3_ENJOY = "Удачной игры!";
        Strings.MENU_UPDATE_3_HEROES = "Улучшайте героев картами";
        Strings.MENU_UPDATE_3_NEWS = "Арены, сундуки и карты героев";
        Strings.MENU_UPDATE_3_NEWS_TITLE = "Что нового";
        Strings.MENU_UPDATE_3_REWARD_TEXT = "Подарок за ваше возвращение";
        Strings.MENU_UPDATE_3_REWARD_TITLE = "Награда";
        Strings.MENU_UPDATE_3_TITLE = "Большое обновление";
        Strings.MENU_UPDATE_3_WELCOME_BACK = "С возвращением";
        Strings.MENU_UPGRADE = "Улучшить";
        Strings.MENU_UPGRADE_AVAILABLE = "Доступно улучшение!";
        Strings.MENU_VIDEOS_AVAILABLE = "Доступно видео";
        Strings.MENU_VIPPASS = "VIP-пропуск";
        Strings.MENU_WATCH_VIDEO_TO_UNLOCK_CHEST = "Посмотрите видео, чтобы открыть быстрее";
        Strings.MULTIPLAYER_ALTAR_TIP = "Покупайте предметы у своего алтаря.";
        Strings.MULTIPLAYER_BLUE_TEAM = "Синяя команда";
        Strings.MULTIPLAYER_CONNECT = "Подключиться";
        Strings.MULTIPLAYER_EXTRA_TIME = "Дополнительное время!";
        Strings.MULTIPLAYER_GAME_STARTING = "Игра начинается...";
        Strings.MULTIPLAYER_HEROES_LIST = "Герои";
        Strings.MULTIPLAYER_HOLD_FOR_INFO = "Удерживайте для инфо";
        Strings.MULTIPLAYER_INVITE = "Пригласить";
        Strings.MULTIPLAYER_MAX = "Макс.";
        Strings.MULTIPLAYER_MSG_CANT_CONNECT = "Не удаётся подключиться к серверу.";
        Strings.MULTIPLAYER_MSG_CONNECTING = "Подключение...";
        Strings.MULTIPLAYER_NEXT_LEVEL = "След. уровень";
        Strings.MULTIPLAYER_NICKNAME = "Никнейм";
        Strings.MULTIPLAYER_NICKNAME_INFO = "Имя, которое увидят другие игроки";
        Strings.MULTIPLAYER_NICKNAME_INVALID = "Недопустимый никнейм.";
        Strings.MULTIPLAYER_PAUSED = "Пауза";
        Strings.MULTIPLAYER_PLAYERNAME_WAITING = "Ожидание...";
        Strings.MULTIPLAYER_PLAYER_LIST = "Игроки";
        Strings.MULTIPLAYER_POST_MATCH_NEXT = "Далее";
        Strings.MULTIPLAYER_READY = "Готово";
        Strings.MULTIPLAYER_RED_TEAM = "Красная команда";
        // MULTIPLAYER_SEARCH_MATCH ends with a space after the dots, and MULTIPLAYER_TAP_CHOOSE
        // ends with ": ". Both leave room for text appended after them, so keep those trailing
        // characters.
        Strings.MULTIPLAYER_SEARCH_MATCH = "Поиск матча... ";
        Strings.MULTIPLAYER_SELECT_SKIN = "Выбрать облик";
        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE = "Для облика нужен этот герой. Купить героя?";
        Strings.MULTIPLAYER_SKIN_LIST = "Облики";
        Strings.MULTIPLAYER_TAP_CHOOSE = "Нажмите, чтобы войти: ";
        Strings.MULTIPLAYER_TIME_BUFF = "Герои стали сильнее!";
        Strings.MULTIPLAYER_TIME_REMAINING = "Осталось времени";
        Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS = "Ожидание других игроков...";
        Strings.MULTIPLAYER_WATCH_VIDEO = "Смотреть видео";
        Strings.NOTIFICATION_BADGE_REMINDER = "Сундук значков готов к открытию!";
        Strings.NOTIFICATION_CHEST_READY = "Ваш сундук готов к открытию!";
        Strings.NOTIFICATION_CHEST_REMINDER = "Не забудьте открыть сундук!";
        Strings.NOTIFICATION_FREECHEST_READY = "Бесплатный сундук готов!";
        Strings.ORBS_NOTENOUGH = "Недостаточно сфер.";
        Strings.PAUSE_CHARACTERS = "Герои";
        Strings.PAUSE_CURRENT_LEVEL = "Текущий уровень";
        Strings.PAUSE_HINT = "Подсказка";
        Strings.PAUSE_NEXT_LEVEL = "След. уровень";
        Strings.PAUSE_STATS = "Характеристики";
        Strings.PAUSE_TUTORIAL_HINT = "Следуйте стрелкам и разрушьте вражеские башни.";
        Strings.PAUSE_USE_SKILL_POINT = "Потратьте очко, чтобы улучшить умение";
        Strings.PAUSE_YOUR_MISSION = "Ваша задача";
        // The PM_ lines start with a space and hold no number, so a count goes in front: 12
        // followed by PM_MINIONS_KILLED reads "12 миньонов убито".
        Strings.PM_HEROES_KILLED = " героев убито";
        Strings.PM_MINIONS_KILLED = " миньонов убито";
        Strings.PM_TOWERS_DESTROYED = " башен разрушено";
        Strings.POPUP_ADSFORCARDS = "Бесплатные карты";
        Strings.POPUP_ADSFORCARDSDESC = "Посмотрите видео и получите карты героев";
        Strings.POPUP_ADSFORITEMS = "Бесплатные предметы";
        Strings.POPUP_ADSFORITEMSDESC = "Посмотрите видео и получите предметы";
        Strings.POPUP_BOOSTHERO = "Усильте героя";
        Strings.POPUP_BUY = "Купить";
        Strings.POPUP_CANCEL = "Отмена";
        Strings.POPUP_CHEST_NEWCHEST = "Новый сундук!";
        Strings.POPUP_CHEST_SLOTS = "Пустой слот";
        Strings.POPUP_CHEST_SLOTS_FULL_TEXT = "Все слоты сундуков заняты. Играть без нового сундука?";
        Strings.POPUP_CHEST_SLOTS_FULL_TITLE = "Слоты заняты";
        Strings.POPUP_CLAIM = "Забрать";
        // POPUP_DOUBLEGOLDREWARDS has no space before {0}, so the argument is joined straight onto
        // the word. Any separator has to be part of the argument itself.
        Strings.POPUP_CRYSTALS_BONUS = "{0} бонусных кристаллов";
        Strings.POPUP_DAILYREWARDS = "Ежедневные награды";
        Strings.POPUP_DAILYREWARDSDESC = "Заходите каждый день за лучшими наградами";
        Strings.POPUP_DOUBLEGOLDREWARDS = "Двойное золото{0}";
        Strings.POPUP_DOUBLEREWARD = "Двойная награда";
        Strings.POPUP_EXTRAREWARDCONFIRMATION = "Посмотреть видео и удвоить награду?";
        Strings.POPUP_FREECHESTVIDEOCONFIRMATION = "Посмотреть видео и открыть {0} сейчас?";
        Strings.POPUP_FREE_CRYSTAL = "Бесплатные кристаллы";
        Strings.POPUP_HELPINDONESIA_DESC = "Покупки до {0} помогут пострадавшим в Индонезии.";
        Strings.POPUP_HELPINDONESIA_SUB = "Итоги: {0}";
        Strings.POPUP_HELPINDONESIA_TITLE = "Помогите Индонезии";
        Strings.POPUP_LEVELUPFASTER = "Качайтесь быстрее";
        Strings.POPUP_MAPS_AMOUNT = "Этапов: {0}";
        Strings.POPUP_OK = "OK";
        // POPUP_RECEIVED puts its argument inside a sentence: "100 кристаллов" passed as {0} gives
        // "Вы получили 100 кристаллов!".
        Strings.POPUP_RECEIVED = "Вы получили {0}!";
        Strings.POPUP_SEND = "Отправить";
        Strings.POPUP_UNLOCK_ALL_MAPS = "Играйте на всех этапах прямо сейчас:";
        Strings.POSTMATCH_ALL_QUESTS = "Все задания";
        Strings.POSTMATCH_DEATHS = "Смерти";
        Strings.POSTMATCH_DEFEAT = "Поражение";
        Strings.POSTMATCH_FEWER_DEATHS = "Меньше смертей";
        Strings.POSTMATCH_HERO_KILLS = "Убито героев";
        Strings.POSTMATCH_MATCH_DURATION = "Длительность матча";
        Strings.POSTMATCH_MINION_KILLS = "Убито миньонов";
        Strings.POSTMATCH_MOST_HERO_KILLS = "Больше всех убийств";
        Strings.POSTMATCH_MOST_STRUCTURES_DESTROYED = "Больше всех разрушений";
        Strings.POSTMATCH_PLAYED_MATCH = "Сыгранный матч";
        Strings.POSTMATCH_REWARD = "Награда";
        Strings.POSTMATCH_REWARDS = "Награды";
        Strings.POSTMATCH_STRUCTURES_DESTROYED = "Разрушено строений";
        Strings.POSTMATCH_TOTAL = "Итого";
        Strings.POSTMATCH_VICTORY = "Победа";
        Strings.POSTMATCH_VICTORYBONUS = "Бонус за победу";
        Strings.POSTMATCH_XP = "Опыт";
        Strings.POSTMATCH_XP_EARNED = "Получено опыта";
        // The SKILL_EFFECT_ fields are single-word labels with no placeholder or spacing around
        // them, so they can be reworded freely.
        Strings.SKILL_EFFECT_ARMOR = "Броня";
        Strings.SKILL_EFFECT_DAMAGE = "Урон";
        Strings.SKILL_EFFECT_HP = "Здоровье";
        Strings.SKILL_EFFECT_MOVEMENT = "Скорость";
        Strings.SKILL_EFFECT_RANGE = "Дальность";
        Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE = "Башни без урона";
        Strings.STAGES_SUBMISSION_DOMINANCE = "Превосходство";
        Strings.STAGES_SUBMISSION_INVENCIBILITY = "Неуязвимость";
        Strings.STAGES_SUBMISSION_KEEPTOWERS = "Сохранить башни";
        // STAGES_SUBMISSION_KILLHERO1 and KILLHERO2 again split one label around a count.
        // KILLINGSPREE here is one prefix ending in ": ", with the count appended after it, as in
        // "Серия убийств: 5".
        Strings.STAGES_SUBMISSION_KILLHERO1 = "Убить героя ";
        Strings.STAGES_SUBMISSION_KILLHERO2 = " раз";
        Strings.STAGES_SUBMISSION_KILLINGSPREE = "Серия убийств: ";
        Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE = "Одна башня без урона";
        Strings.STAGES_SUBMISSION_SOURCENODAMAGE = "Источник без урона";
        Strings.STATS_PERMANENT_EQUIPMENT = "Постоянное снаряжение";
        Strings.TAPJOY_SHOWOFFERWALL = "Бесплатные предложения";
        Strings.TRIAL_HERO_NOT_OWNED = "У вас ещё нет этого героя.";
        Strings.TRIAL_OFFER_DESCRIPTION = "Попробуйте этого героя бесплатно!";
        // TRIAL_TRIAL_OVER_01 ends with a \n escape, so any text joined after it starts on a new
        // line. TRIAL_TRIAL_OVER_02 is written to stand on its own as such a line.
        Strings.TRIAL_TRIAL_OVER_01 = "Пробный период закончился:\n";
        Strings.TRIAL_TRIAL_OVER_02 = "Купите, чтобы продолжить играть!";
        Strings.TUTO_INTERFACE_HERO_RANGED = "Стрелки атакуют издалека. Держите их за союзниками!";
        Strings.TUTO_INTERFACE_ITEMNEW1 = "Выберите усиления на матч.";
        Strings.TUTO_INTERFACE_SKIN1 = "Герои могут носить облики. Нажмите здесь!";
        Strings.TUTO_INTERFACE_SKIN2 = "Выберите облик, чтобы изменить вид героя.";
        Strings.TUTO_LESSON_ATTACK = "Нажмите на врага, чтобы атаковать.";
        Strings.TUTO_LESSON_ATTACK_JOYSTICK = "Нажмите кнопку атаки рядом с врагом.";
        Strings.TUTO_LESSON_CASTSKILL = "Теперь нажмите на цель, чтобы применить умение.";
        Strings.TUTO_LESSON_CASTSKILL_FAILED = "Мимо! Примените умение ещё раз.";
        Strings.TUTO_LESSON_CHANGEHERO_COMPLETED = "Отлично! Героя можно сменить в любой момент.";
        Strings.TUTO_LESSON_SELECTSKILL = "Нажмите на значок умения, чтобы выбрать его.";
        Strings.TUTO_LESSON_TOWER = "Разрушьте вражескую башню!";
        Strings.TUTO_LESSON_TOWER_WARN = "Осторожно! Башни бьют сильно. Пустите миньонов вперёд.";
        Strings.TUTO_LESSON_WALK = "Нажмите на землю, чтобы идти.";
        Strings.TUTO_LESSON_WALK_COMPLETED = "Отлично!";
        Strings.TUTO_LESSON_WALK_JOYSTICK = "Двигайте героя джойстиком.";
        Strings.TUTO_REFUND_POWERUPS = "Старые усиления возвращены:";
        Strings.TUTO_WELCOME = "Добро пожаловать, командир! Изучим основы.";

        // SetArrays gets the list-shaped text as seven positional arguments. The first array has
        // 14 groups of five: a one-line description followed by four ability lines, 70 entries in
        // all. Next come nine stat labels, then item text in triples of name, effect and hint for
        // 13 items. The map array holds two tutorial lines, seven map names and six hints. Then
        // come eight arena names and seven chest names, and the last argument is null. Adding or
        // removing one entry shifts every later entry in its array.
        Strings.SetArrays(new string[]
        {
            "Свирепый воин, силён в ближнем бою.",
            "Мощный удар по всем врагам впереди.", "Прыгает в область, нанося урон и оглушая.", "Быстро лечится несколько секунд.", "Впадает в ярость, получая броню и урон.",
            "Святой рыцарь, защищает и лечит союзников.",
            "Круговой удар мечом по ближайшим врагам.", "Вспышка света оглушает врагов рядом.", "Лечит союзного героя.", "Взлетает и бьёт при приземлении.",
            "Смертоносный охотник, бьёт издалека.",
            "Точный дальний выстрел.", "Рывок вперёд сквозь врагов.", "Бросает гнездо, жалящее врагов.", "Метает кинжал, высасывающий жизнь.",
            "Королева пустыни, повелевающая песками.",
            "Вытягивает жизнь врага, исцеляя себя.", "Проклинает врагов, замедляя их.", "Вызывает бурю, ранящую врагов в области.", "Призывает песчаных воинов.",
            "Существо, питающееся разумом врагов.",
            "Заражает врага, нанося урон со временем.", "Оглушает врага и наносит урон.", "Связывает союзников, повышая их броню.", "Открывает чёрную дыру, сокрушающую врагов.",
            "Огненная птица, которая не умирает навсегда.",
            "Поджигает врага.", "Создаёт стену огня, сжигающую врагов.", "Лечит союзников рядом.", "Возрождается из пепла после смерти.",
            "Изобретатель, обожающий взрывчатку.",
            "Бросает чакрам, отскакивающий между врагами.", "Бросает бомбу, взрывающуюся в области.", "Бомба, ослепляющая и оглушающая врагов.", "Зарывается и появляется под врагами.",
            "Бесстрашный рыцарь с огромным клинком.",
            "Сокрушительный удар, снижающий броню.", "Таранит врагов, отбрасывая их.", "Ускоряется и прорывается сквозь врагов.", "Обрушивает гигантский клинок с неба.",
            "Древний правитель, повелевающий духами.",
            "Выпускает сгусток ци.", "Вдохновляет союзников, повышая их урон.", "Становится духом, неуязвимым к атакам.", "Поднимает армию призрачных воинов.",
            "Быстрая лучница, шагающая сквозь пустоту.",
            "Отравленная стрела.", "Телепортируется на короткое расстояние.", "Обрушивает град стрел на область.", "Открывает портал, замедляющий и ранящий врагов.",
            "Демон бурь и молний.",
            "Обрушивает молнию на врага.", "Заряжает воздух, раня врагов рядом.", "Вызывает вихрь, замедляющий врагов.", "Яростная буря, разрывающая врагов.",
            "Огромный громила, сотрясающий землю.",
            "Шипы вырываются из земли линией.", "Метает камни, оглушающие врагов.", "Земля извергается вокруг него.", "Сотрясает землю, получая броню и урон.",
            "Дикий боец, живущий битвой.",
            "Бьёт по земле, оглушая врагов рядом.", "Рывок к врагу.", "Лечится частью нанесённого урона.", "Впадает в бешенство, бьёт быстрее и сильнее.",
            "Боевая машина, созданная для битвы.",
            "Выпускает энергетический импульс.", "Запускает дронов, стреляющих во врагов.", "Усиливает свою броню.", "Перегружает системы ради скорости и урона.",
        },
        new string[] { "Урон", "Перезарядка", "Длительность", "Радиус", "Лечение", "Замедление", "Оглушение", "Броня", "Скорость" },
        new string[]
        {
            "Зелье здоровья", "Мгновенно восстанавливает здоровье.", "Пейте, когда у героя мало здоровья.",
            "Зелье регенерации", "Восстанавливает здоровье со временем.", "Выпейте перед долгим боем.",
            "Свиток землетрясения", "Трясёт землю, раня и оглушая врагов.", "Лучше всего против толпы миньонов.",
            "Опутывающие корни", "Удерживают врагов на месте.", "Не дайте врагам сбежать.",
            "Свиток телепорта", "Возвращает героя к алтарю.", "Спасайтесь, когда всё плохо.",
            "Боевой рог", "Временно повышает урон героя.", "Используйте перед атакой башни.",
            "Боевое знамя", "Повышает броню союзников рядом.", "Держите команду рядом с ним.",
            "Эликсир мощи", "Лечит и повышает урон.", "Отлично посреди боя.",
            "Тотем святилища", "Лечит союзников и повышает их броню.", "Ставьте рядом с башнями.",
            "Амулет воина", "Постоянно повышает урон и броню.", "Действует весь матч.",
            "Кольцо обновления", "Постоянно восстанавливает здоровье.", "Действует весь матч.",
            "Сапоги странника", "Повышают скорость передвижения.", "Быстрее добирайтесь до линий.",
            "Оглушающая бомба", "Взрывается и оглушает врагов.", "Бросайте в толпу.",
        },
        new string[]
        {
            "Тренировочный лагерь", "Следуйте стрелкам и разрушьте вражеские башни.",
            "Зелёная долина", "Туманный лес", "Пылающая пустыня", "Ледяные пики", "Тёмное болото", "Лавовые поля", "Небесный храм",
            "Чаще улучшайте умения героев.", "Разрушайте башни, чтобы продвигаться.", "Защищайте источник любой ценой.",
            "Используйте предметы вовремя.", "Меняйте героев, чтобы защищать другие линии.", "Миньоны принимают урон башен на себя.",
        },
        new string[] { "Тренировочная арена", "Лесная арена", "Пустынная арена", "Ледяная арена", "Вулканическая арена", "Арена руин", "Небесная арена", "Арена чемпионов" },
        new string[] { "Бесплатный сундук", "Сундук значков", "Деревянный сундук", "Серебряный сундук", "Золотой сундук", "Королевский сундук", "Сундук за видео" },
        null);
    }
}
