// Chinese (simplified) text.
public static class StringsCN
{
    /// <summary>
    /// Writes a Simplified Chinese value into each named static field of Strings, then passes the
    /// list-style texts to Strings.SetArrays in a single call. Each statement is a plain
    /// assignment, so running the method again writes the same values. Any Strings field not named
    /// here keeps whatever value it already held. Nothing is read back or checked. A misspelled
    /// field name fails to compile, but a text whose placeholders or spacing differ from what a
    /// caller expects only shows up at run time.
    /// </summary>
    public static void LoadLanguage()
    {
        // The \n is an escape inside a regular, non-verbatim literal, so the stored text holds a
        // real line break between the two sentences. Inside an @"" literal it would instead appear
        // as two visible characters.
        Strings.ABOUT = "率领你的英雄，推进兵线，摧毁敌方源泉。\n感谢游玩！";
        Strings.ACHIEVEMENT_BLITZKRIEG = "闪电战";
        Strings.ACHIEVEMENT_BOSSMAP_1 = "击败第一个首领";
        Strings.ACHIEVEMENT_BOSSMAP_2 = "击败第二个首领";
        Strings.ACHIEVEMENT_BOSSMAP_3 = "击败第三个首领";
        Strings.ACHIEVEMENT_BOSSMAP_4 = "击败第四个首领";
        Strings.ACHIEVEMENT_BOSSMAP_5 = "击败第五个首领";
        Strings.ACHIEVEMENT_BOSSMAP_6 = "击败第六个首领";
        Strings.ACHIEVEMENT_BOSSMAP_7 = "击败第七个首领";
        Strings.ACHIEVEMENT_BOSSMAP_8 = "击败第八个首领";
        // These titles differ only in the Roman numeral, written in Latin letters after a space.
        // When editing, keep each numeral matched to the number in its field name, for example II
        // for ALL_2.
        Strings.ACHIEVEMENT_BOSSMAP_ALL_2 = "首领猎人 II";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_3 = "首领猎人 III";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_4 = "首领猎人 IV";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_5 = "首领猎人 V";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_6 = "首领猎人 VI";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_7 = "首领猎人 VII";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_8 = "首领猎人 VIII";
        Strings.ACHIEVEMENT_DOMINANCE = "统治";
        Strings.ACHIEVEMENT_GOLD_1 = "寻宝者";
        Strings.ACHIEVEMENT_GOLD_2 = "黄金囤积者";
        Strings.ACHIEVEMENT_HEROES_1 = "第一滴血";
        Strings.ACHIEVEMENT_HEROES_2 = "英雄杀手";
        Strings.ACHIEVEMENT_HEROES_3 = "英雄猎人";
        Strings.ACHIEVEMENT_HEROES_4 = "传奇终结者";
        Strings.ACHIEVEMENT_INVINCIBILITY = "无敌";
        Strings.ACHIEVEMENT_MINIONS_1 = "小兵粉碎者";
        Strings.ACHIEVEMENT_MINIONS_2 = "小兵碾压者";
        Strings.ACHIEVEMENT_MINIONS_3 = "小兵毁灭者";
        Strings.ACHIEVEMENT_MINIONS_4 = "小兵歼灭者";
        Strings.ACHIEVEMENT_TOWERS_1 = "破塔者";
        Strings.ACHIEVEMENT_TOWERS_2 = "拆塔者";
        Strings.ACHIEVEMENT_TOWERS_3 = "攻城大师";
        Strings.ACHIEVEMENT_TOWERS_4 = "要塞克星";
        Strings.ACHIEVEMENT_TUTORIAL = "准备战斗";
        Strings.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR = "已解锁幽灵皇帝";
        // Pillbug and Red Storm stay in Latin script, while the neighbouring unlock names are
        // translated. MENU_UNLOCK_HERO_PILLBUG repeats the name in a separate field, so changing
        // the spelling here does not change it there.
        Strings.ACHIEVEMENT_UNLOCK_PILLBUG = "已解锁 Pillbug";
        Strings.ACHIEVEMENT_UNLOCK_REDSTORM = "已解锁 Red Storm";
        Strings.ACHIEVEMENT_UNLOCK_SHADECOUNTESS = "已解锁暗影伯爵夫人";
        Strings.ACHIEVEMENT_UNLOCK_SUNBIRD = "已解锁太阳鸟";
        Strings.ADCOLONY_CONFIRMATION = "观看视频获得免费水晶？";
        Strings.ADCOLONY_NOTREADY = "暂时没有视频，请稍后再试。";
        Strings.ADCOLONY_PLAYVIDEO = "观看视频";
        // The value opens with a space, so if a count such as 50 is joined in front, the result
        // reads "50 水晶已到账！" without the caller adding a separator.
        Strings.ADCOLONY_RECEIVED = " 水晶已到账！";
        Strings.ANDROID_DATE_TIME_WARN_MESSAGE = "请在设备设置中开启自动日期和时间。";
        Strings.ANDROID_DATE_TIME_WARN_NO = "否";
        Strings.ANDROID_DATE_TIME_WARN_TITLE = "日期和时间";
        Strings.ANDROID_DATE_TIME_WARN_YES = "是";
        Strings.BACK_TO_MENU = "离开比赛并返回菜单？";
        // This value also starts with a space, so text joined in front of it stays separated from
        // the question.
        Strings.BUY_MORE = " 购买更多？";
        Strings.CANT_SWITCH_ITEM = "现在无法更换道具。";
        // This field and COMPLETE_STAGE both end in a space and hold identical text. They are
        // still separate fields, so editing one leaves the other unchanged. With 3 appended,
        // either one gives "完成关卡 3".
        Strings.COMPLETE_LEVEL = "完成关卡 ";
        Strings.COMPLETE_STAGE = "完成关卡 ";
        Strings.COMPLETE_TUTORIAL = "完成教程";
        Strings.CRYSTALS = "水晶";
        Strings.CRYSTALS_NOTENOUGH = "水晶不足。";
        // "zh-CN" is a standard culture name recognised by .NET's CultureInfo. Unlike the fields
        // around it, it is an identifier rather than display text, so it must not be translated or
        // reworded.
        Strings.CULTURE_NAME = "zh-CN";
        Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED = "友方英雄阵亡：";
        // The leading space means that a hero name joined in front reads "<name> 升级了！" with the
        // gap already supplied.
        Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP = " 升级了！";
        Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK = "你的源泉正在遭受攻击！";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED = "你的防御塔被摧毁了！";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK = "你的防御塔正在遭受攻击！";
        Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED = "击杀敌方英雄：";
        Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED = "敌方防御塔已摧毁！";
        Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL = " 技能点";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR = "正在返回祭坛。";
        // This differs from RETURN_TO_ALTAR above only in its ending: an ellipsis (……) instead of
        // a full stop. The two fields therefore cannot be merged without changing what one of them
        // shows.
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER = "正在返回祭坛……";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED = "你的英雄阵亡了！";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP = "你的英雄升级了！";
        Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT = "时间快到了！";
        Strings.FEEDBACK_CONNECTION_FAIL = "连接失败，请重试。";
        // {0} is a composite-format placeholder. If this value goes through string.Format, {0} is
        // replaced by the first argument. Any literal brace added to the text would then have to
        // be doubled as {{ or }}, or the call throws a FormatException.
        Strings.FEEDBACK_DESC = "喜欢{0}吗？告诉我们你的想法！";
        Strings.FEEDBACK_RATE = "为游戏评分";
        Strings.FEEDBACK_SUCCESS = "感谢你的反馈！";
        // Here {1} comes before {0} in the sentence. Placeholders bind by index, not by order of
        // appearance, so the arguments ("A", "B") produce "谢谢！愿意在B为A评分吗？". Rewording the Chinese
        // must keep each index tied to the same meaning.
        Strings.FEEDBACK_SUCCESS_REVIEW = "谢谢！愿意在{1}为{0}评分吗？";
        Strings.FEEDBACK_SUGESTION = "在这里写下你的建议……";
        Strings.FEEDBACK_TITLE = "反馈";
        Strings.FREE_HERO = "免费英雄";
        Strings.FREE_HERO_WARN = "免费英雄每天更换。";
        Strings.FREE_NEXT_HERO = "下一个免费英雄";
        Strings.GOLD = "金币";
        Strings.GOLD_NOTENOUGH = "金币不足。";
        Strings.HERO_NEW = "新！";
        // HUD_LV, like MENU_LEVEL below, ends in a space, so appending a number such as 5 gives
        // "等级 5".
        Strings.HUD_LV = "等级 ";
        Strings.IAP_ALREADY_OWNED = "你已拥有此物品。";
        Strings.IAP_CONVERSIONERROR = "兑换失败，请重试。";
        // The value starts with the percent sign, so a number placed directly before it, such as
        // 30, yields "30% 折扣". MENU_OFF below carries its own {0} instead and needs a format call.
        Strings.IAP_DISCOUNT = "% 折扣";
        Strings.IAP_FAIL = "购买失败。";
        Strings.IAP_FREE = "免费";
        Strings.IAP_RESTORE = "恢复购买";
        Strings.IAP_RESTORED = "购买已恢复。";
        Strings.IAP_SUB_FAIL = "订阅失败。";
        Strings.IAP_SUCCESS = "购买成功！";
        Strings.IAP_TRY_FREE = "免费试用";
        Strings.IAP_WAITING = "请稍候……";
        Strings.INGAME_STORE = "商店";
        Strings.ITEMPACKAGE_ATTACKERS_PACK = "进攻者礼包";
        Strings.ITEMPACKAGE_HEALERS_KIT = "治疗者套装";
        Strings.ITEMPACKAGE_LEADER_REGALIA = "领袖徽章";
        Strings.ITEM_MAX = "满级";
        Strings.LOADING = "加载中";
        Strings.LOADING_MISSION_SOURCE = "摧毁敌方源泉";
        Strings.LOADING_MISSION_SURVIVAL = "坚持到时间结束";
        Strings.LOADING_MISSION_TIMEATTACK = "在时间结束前摧毁敌方源泉";
        Strings.LOADING_MISSION_TUTORIAL = "教程";
        Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE = "不失去任何防御塔获胜";
        Strings.LOADING_SUBMISSION_DOMINANCE = "摧毁所有敌方防御塔";
        Strings.LOADING_SUBMISSION_INVENCIBILITY = "英雄无阵亡获胜";
        Strings.LOADING_SUBMISSION_KEEPTOWERS = "保住你所有的防御塔";
        // KILLHERO1 ends with a space and KILLHERO2 begins with one, so a count placed between
        // them gives "击杀 3 次". KILLINGSPREE1 and KILLINGSPREE2 follow the same split, giving "不死击杀
        // 3 名英雄". Dropping either space runs the number into the Chinese text.
        Strings.LOADING_SUBMISSION_KILLHERO1 = "击杀 ";
        Strings.LOADING_SUBMISSION_KILLHERO2 = " 次";
        Strings.LOADING_SUBMISSION_KILLINGSPREE1 = "不死击杀 ";
        Strings.LOADING_SUBMISSION_KILLINGSPREE2 = " 名英雄";
        Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE = "保持一座防御塔无损";
        Strings.LOADING_SUBMISSION_SOURCENODAMAGE = "保持你的源泉无损";
        Strings.MENU_ABOUT = "关于";
        Strings.MENU_ABOUT_THIS_GAME = "关于本游戏";
        Strings.MENU_ACTIVE = "已激活";
        // {0} is followed directly by %, so an argument of 20 gives "宝箱开启快 20%". The percent sign
        // belongs to this text, not to the argument, and the same holds for MENU_GETVIPPASS.
        Strings.MENU_ACTIVEVIPPASS = "VIP 通行证已激活：宝箱开启快 {0}%";
        Strings.MENU_ANOTHER_UNLOCK = "另一个宝箱正在解锁";
        Strings.MENU_ARENAS = "竞技场";
        Strings.MENU_BACK = "返回";
        Strings.MENU_BUY = "购买";
        Strings.MENU_BUY_NOW = "立即购买";
        Strings.MENU_CAMPAIGN = "战役";
        Strings.MENU_CARD = "卡牌";
        // In this field and the next, the count sits in the middle of the sentence. An argument of
        // 10 gives "还需 10 张卡牌解锁".
        Strings.MENU_CARDS_TO_UNLOCK = "还需 {0} 张卡牌解锁";
        Strings.MENU_CARDS_TO_UPGRADE = "还需 {0} 张卡牌升级";
        Strings.MENU_CARD_INFO = "信息";
        Strings.MENU_CHANGE_LANGUAGE = "更改语言";
        Strings.MENU_CHRISTIMAS_SPECIAL = "圣诞特惠";
        Strings.MENU_CRYSTALS_DAILY = "水晶每日";
        Strings.MENU_CRYSTALS_NOW = "水晶立即获得";
        Strings.MENU_CRYSTALS_TOTAL = "水晶总计";
        Strings.MENU_DAYS = "天";
        Strings.MENU_DESTROY_ENEMY_SOURCE = "摧毁敌方源泉";
        Strings.MENU_DOWNLOAD_IT = "立即下载！";
        Strings.MENU_ENEMIES = "敌人";
        // {0} comes first because Chinese puts the time span before "后到期". An argument such as
        // "3天" reads "3天后到期".
        Strings.MENU_EXPIRES_IN = "{0}后到期";
        Strings.MENU_FASTER_CHEST = "宝箱加速";
        Strings.MENU_FEATURED = "推荐";
        Strings.MENU_FREE_CHEST = "免费宝箱";
        Strings.MENU_FREE_CRYSTALS = "免费水晶";
        Strings.MENU_GETVIPPASS = "获取 VIP 通行证：宝箱快 {0}%";
        Strings.MENU_GET_MORE = "获取更多";
        Strings.MENU_GET_MORE_PREMIUM = "获取更多水晶";
        Strings.MENU_HERO_UNLOCKED = "英雄已解锁！";
        Strings.MENU_HIGHER_SCORE = "获得更高分数";
        Strings.MENU_HOW_TO_WIN = "获胜方式";
        Strings.MENU_JOYSTICK_POPUP = "你想如何移动英雄？";
        Strings.MENU_JOYSTICK_POPUP_JOYSTICK = "摇杆";
        Strings.MENU_JOYSTICK_POPUP_TOUCH = "点击";
        Strings.MENU_LANGUAGE = "语言";
        Strings.MENU_LEVEL = "等级 ";
        Strings.MENU_LEVELUP = "升级";
        Strings.MENU_MATCHES_LEFT = "场比赛剩余";
        Strings.MENU_MENU = "菜单";
        // This field and MENU_MINUTES_SKIPPED both wrap {0} in spaces. With 15 they give "限时 15
        // 分钟" and "已跳过 15 分钟！".
        Strings.MENU_MINUTES_LIMIT = "限时 {0} 分钟";
        Strings.MENU_MINUTES_SKIPPED = "已跳过 {0} 分钟！";
        Strings.MENU_MORE_GAMES = "更多游戏";
        Strings.MENU_MORE_INFO = "更多信息";
        Strings.MENU_MULTIPLAYER = "多人对战";
        Strings.MENU_MUSIC = "音乐";
        Strings.MENU_NEW01 = "新英雄和新关卡来了，祝你玩得开心！";
        Strings.MENU_NEW_CARDS = "新卡牌";
        Strings.MENU_NEW_CARDS_AVAILABLE = "有新卡牌！";
        Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION = "商店上架了新的英雄卡牌！";
        Strings.MENU_NEXT_AUTO = "下一步";
        Strings.MENU_NOTIFICATION = "通知";
        Strings.MENU_NO_ADS = "去除广告";
        Strings.MENU_OFF = "{0}% 折扣";
        // The text holds a line break (\n) and an @ before {0}. The @ here is an ordinary
        // character inside a regular literal, not a verbatim-string marker, so it is printed just
        // ahead of the substituted value.
        Strings.MENU_OFFER_ENDS = "优惠结束于\n@{0}";
        Strings.MENU_OPEN = "打开";
        Strings.MENU_OPEN_NOW = "立即打开";
        Strings.MENU_OPTIONS = "选项";
        Strings.MENU_OR = "或";
        Strings.MENU_PLAY_NOW = "开始游戏";
        Strings.MENU_POWERUPS = "强化道具";
        Strings.MENU_QUIT = "退出";
        Strings.MENU_QUITCONFIRM = "确定要退出吗？";
        // "Play Games" is kept in Latin script as the name of the sign-in service.
        Strings.MENU_QUITPLAY = "退出 Play Games 登录？";
        Strings.MENU_RENT = "租用";
        Strings.MENU_RENTED = "已租用";
        Strings.MENU_RENT_TOOLTIP = "租用此皮肤一场比赛";
        Strings.MENU_RESUME = "继续";
        Strings.MENU_SELECTED = "已选择";
        Strings.MENU_SELECT_ITEM_SHORT = "选择";
        // This holds the same text as MENU_SELECT_ITEM_SHORT, but the two are separate fields and
        // can be edited independently.
        Strings.MENU_SELECT_MAP = "选择";
        Strings.MENU_SKIN_BUFFS = "皮肤提供属性加成";
        Strings.MENU_SKIN_UNLOCKED = "皮肤已解锁！";
        Strings.MENU_SKIP_MINUTES = "观看视频跳过 {0} 分钟";
        Strings.MENU_SOUND = "音效";
        Strings.MENU_SPECIAL_OFFER = "特别优惠";
        // The spaces around {0} are part of the stored text, so an argument of 4 yields "第 4 关".
        Strings.MENU_STAGE = "第 {0} 关";
        Strings.MENU_SUBMISSIONS = "附加任务";
        Strings.MENU_SUBSCRIPTION = "订阅";
        Strings.MENU_TAP_TO_OPEN = "点击打开";
        Strings.MENU_UNLOCK = "解锁";
        Strings.MENU_UNLOCKALL_VIDEO = "观看视频解锁所有宝箱";
        Strings.MENU_UNLOCKNOW = "立即解锁";
        Strings.MENU_UNLOCK_ALL_HEROES = "解锁所有英雄";
        // The _SHORT variant below keeps only "+{0} 水晶". With 100, the two give "解锁所有英雄并免费获得 100
        // 水晶" and "+100 水晶". Both must keep the single placeholder at index 0.
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL = "解锁所有英雄并免费获得 {0} 水晶";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT = "+{0} 水晶";
        Strings.MENU_UNLOCK_ALL_HEROES_SUB = "英雄通行证";
        Strings.MENU_UNLOCK_ALL_MAPS = "解锁所有关卡";
        Strings.MENU_UNLOCK_HERO_PILLBUG = "解锁 Pillbug";
        Strings.MENU_UPDATE_3_BADGE = "赢取徽章，打开徽章宝箱";
        Strings.MENU_UPDATE_3_CHEST = "装满卡牌的新宝箱";
        Strings.MENU_UPDATE_3_ENJOY = "尽情享受！";
        Strings.MENU_UPDATE_3_HEROES = "用卡牌升级你的英雄";
        Strings.MENU_UPDATE_3_NEWS = "竞技场、宝箱和英雄卡牌";
        Strings.MENU_UPDATE_3_NEWS_TITLE = "新内容";
        Strings.MENU_UPDATE_3_REWARD_TEXT = "欢迎回归的礼物";
        Strings.MENU_UPDATE_3_REWARD_TITLE = "奖励";
        Strings.MENU_UPDATE_3_TITLE = "重大更新";
        Strings.MENU_UPDATE_3_WELCOME_BACK = "欢迎回来";
        Strings.MENU_UPGRADE = "升级";
        Strings.MENU_UPGRADE_AVAILABLE = "可以升级！";
        Strings.MENU_VIDEOS_AVAILABLE = "可用视频";
        Strings.MENU_VIPPASS = "VIP 通行证";
        Strings.MENU_WATCH_VIDEO_TO_UNLOCK_CHEST = "观看视频加速解锁";
        Strings.MULTIPLAYER_ALTAR_TIP = "在你的祭坛购买道具。";
        Strings.MULTIPLAYER_BLUE_TEAM = "蓝队";
        Strings.MULTIPLAYER_CONNECT = "连接";
        Strings.MULTIPLAYER_EXTRA_TIME = "加时！";
        Strings.MULTIPLAYER_GAME_STARTING = "游戏即将开始……";
        Strings.MULTIPLAYER_HEROES_LIST = "英雄";
        Strings.MULTIPLAYER_HOLD_FOR_INFO = "长按查看信息";
        Strings.MULTIPLAYER_INVITE = "邀请";
        Strings.MULTIPLAYER_MAX = "满级";
        Strings.MULTIPLAYER_MSG_CANT_CONNECT = "无法连接服务器。";
        Strings.MULTIPLAYER_MSG_CONNECTING = "正在连接……";
        Strings.MULTIPLAYER_NEXT_LEVEL = "下一级";
        Strings.MULTIPLAYER_NICKNAME = "昵称";
        Strings.MULTIPLAYER_NICKNAME_INFO = "其他玩家看到的名字";
        Strings.MULTIPLAYER_NICKNAME_INVALID = "昵称无效。";
        Strings.MULTIPLAYER_PAUSED = "已暂停";
        Strings.MULTIPLAYER_PLAYERNAME_WAITING = "等待中……";
        Strings.MULTIPLAYER_PLAYER_LIST = "玩家";
        Strings.MULTIPLAYER_POST_MATCH_NEXT = "下一步";
        Strings.MULTIPLAYER_READY = "就绪";
        Strings.MULTIPLAYER_RED_TEAM = "红队";
        Strings.MULTIPLAYER_SEARCH_MATCH = "正在寻找比赛…… ";
        Strings.MULTIPLAYER_SELECT_SKIN = "选择皮肤";
        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE = "使用此皮肤需要该英雄。购买英雄？";
        Strings.MULTIPLAYER_SKIN_LIST = "皮肤";
        Strings.MULTIPLAYER_TAP_CHOOSE = "点击加入";
        Strings.MULTIPLAYER_TIME_BUFF = "英雄变得更强了！";
        Strings.MULTIPLAYER_TIME_REMAINING = "剩余时间";
        Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS = "等待其他玩家……";
        Strings.MULTIPLAYER_WATCH_VIDEO = "观看视频";
        Strings.NOTIFICATION_BADGE_REMINDER = "你的徽章宝箱可以打开了！";
        Strings.NOTIFICATION_CHEST_READY = "你的宝箱可以打开了！";
        Strings.NOTIFICATION_CHEST_REMINDER = "别忘了解锁你的宝箱！";
        Strings.NOTIFICATION_FREECHEST_READY = "你的免费宝箱准备好了！";
        Strings.ORBS_NOTENOUGH = "宝珠不足。";
        Strings.PAUSE_CHARACTERS = "英雄";
        Strings.PAUSE_CURRENT_LEVEL = "当前等级";
        Strings.PAUSE_HINT = "提示";
        Strings.PAUSE_NEXT_LEVEL = "下一级";
        Strings.PAUSE_STATS = "属性";
        Strings.PAUSE_TUTORIAL_HINT = "跟随箭头，摧毁敌方防御塔。";
        Strings.PAUSE_USE_SKILL_POINT = "使用技能点升级此技能";
        Strings.PAUSE_YOUR_MISSION = "你的任务";
        Strings.PM_HEROES_KILLED = " 名英雄被击杀";
        Strings.PM_MINIONS_KILLED = " 个小兵被击杀";
        Strings.PM_TOWERS_DESTROYED = " 座防御塔被摧毁";
        Strings.POPUP_ADSFORCARDS = "免费卡牌";
        Strings.POPUP_ADSFORCARDSDESC = "观看视频获得英雄卡牌";
        Strings.POPUP_ADSFORITEMS = "免费道具";
        Strings.POPUP_ADSFORITEMSDESC = "观看视频获得道具";
        Strings.POPUP_BOOSTHERO = "强化你的英雄";
        Strings.POPUP_BUY = "购买";
        Strings.POPUP_CANCEL = "取消";
        Strings.POPUP_CHEST_NEWCHEST = "新宝箱！";
        Strings.POPUP_CHEST_SLOTS = "空槽位";
        Strings.POPUP_CHEST_SLOTS_FULL_TEXT = "宝箱槽位已满。仍要开始？你将不会获得新宝箱。";
        Strings.POPUP_CHEST_SLOTS_FULL_TITLE = "宝箱槽位已满";
        Strings.POPUP_CLAIM = "领取";
        Strings.POPUP_CRYSTALS_BONUS = "{0} 额外水晶";
        Strings.POPUP_DAILYREWARDS = "每日奖励";
        Strings.POPUP_DAILYREWARDSDESC = "每天回来领取更好的奖励";
        // {0} sits directly against 双倍金币 with no space, so whatever is substituted is printed
        // touching the Chinese text.
        Strings.POPUP_DOUBLEGOLDREWARDS = "双倍金币{0}";
        Strings.POPUP_DOUBLEREWARD = "双倍奖励";
        Strings.POPUP_EXTRAREWARDCONFIRMATION = "观看视频获得双倍奖励？";
        Strings.POPUP_FREECHESTVIDEOCONFIRMATION = "观看视频立即打开{0}？";
        Strings.POPUP_FREE_CRYSTAL = "免费水晶";
        // This field and HELPINDONESIA_SUB each take one {0}. Whatever is passed as the argument
        // appears where the placeholder stands, with no formatting added by these texts.
        Strings.POPUP_HELPINDONESIA_DESC = "{0}前的购买将帮助印度尼西亚的受灾民众。";
        Strings.POPUP_HELPINDONESIA_SUB = "结果公布：{0}";
        Strings.POPUP_HELPINDONESIA_TITLE = "援助印度尼西亚";
        Strings.POPUP_LEVELUPFASTER = "更快升级";
        Strings.POPUP_MAPS_AMOUNT = "{0} 个关卡";
        Strings.POPUP_OK = "确定";
        // With the argument "100 水晶" the result reads "你获得了 100 水晶！". The spaces around {0} are
        // already in the text.
        Strings.POPUP_RECEIVED = "你获得了 {0}！";
        Strings.POPUP_SEND = "发送";
        Strings.POPUP_UNLOCK_ALL_MAPS = "立即畅玩所有关卡：";
        Strings.POSTMATCH_ALL_QUESTS = "所有任务";
        Strings.POSTMATCH_DEATHS = "死亡";
        Strings.POSTMATCH_DEFEAT = "失败";
        Strings.POSTMATCH_FEWER_DEATHS = "最少死亡";
        Strings.POSTMATCH_HERO_KILLS = "击杀英雄";
        Strings.POSTMATCH_MATCH_DURATION = "比赛时长";
        Strings.POSTMATCH_MINION_KILLS = "击杀小兵";
        Strings.POSTMATCH_MOST_HERO_KILLS = "最多英雄击杀";
        Strings.POSTMATCH_MOST_STRUCTURES_DESTROYED = "最多建筑摧毁";
        Strings.POSTMATCH_PLAYED_MATCH = "完成比赛";
        // REWARD and REWARDS hold identical text because Chinese does not mark the plural. They
        // remain distinct fields.
        Strings.POSTMATCH_REWARD = "奖励";
        Strings.POSTMATCH_REWARDS = "奖励";
        Strings.POSTMATCH_STRUCTURES_DESTROYED = "摧毁建筑";
        Strings.POSTMATCH_TOTAL = "总计";
        Strings.POSTMATCH_VICTORY = "胜利";
        Strings.POSTMATCH_VICTORYBONUS = "胜利奖励";
        Strings.POSTMATCH_XP = "经验";
        Strings.POSTMATCH_XP_EARNED = "获得经验";
        Strings.SKILL_EFFECT_ARMOR = "护甲";
        Strings.SKILL_EFFECT_DAMAGE = "伤害";
        Strings.SKILL_EFFECT_HP = "生命";
        Strings.SKILL_EFFECT_MOVEMENT = "移速";
        Strings.SKILL_EFFECT_RANGE = "射程";
        Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE = "防御塔无损";
        Strings.STAGES_SUBMISSION_DOMINANCE = "统治";
        Strings.STAGES_SUBMISSION_INVENCIBILITY = "无敌";
        Strings.STAGES_SUBMISSION_KEEPTOWERS = "守住防御塔";
        Strings.STAGES_SUBMISSION_KILLHERO1 = "击杀英雄 ";
        Strings.STAGES_SUBMISSION_KILLHERO2 = " 次";
        // Only one field covers the killing spree here, ending in a full-width colon. A value
        // joined after it needs no space. The loading-screen version above instead uses a pair of
        // fields around the count.
        Strings.STAGES_SUBMISSION_KILLINGSPREE = "连杀：";
        Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE = "一座塔无损";
        Strings.STAGES_SUBMISSION_SOURCENODAMAGE = "源泉无损";
        Strings.STATS_PERMANENT_EQUIPMENT = "永久装备";
        Strings.TAPJOY_SHOWOFFERWALL = "免费优惠";
        Strings.TRIAL_HERO_NOT_OWNED = "你还没有这个英雄。";
        Strings.TRIAL_OFFER_DESCRIPTION = "免费试用这个英雄！";
        // The trailing \n makes text appended after it, such as a list of hero names, start on a
        // new line. TRIAL_TRIAL_OVER_02 carries no line break of its own.
        Strings.TRIAL_TRIAL_OVER_01 = "以下英雄试用已结束：\n";
        Strings.TRIAL_TRIAL_OVER_02 = "购买后继续使用！";
        Strings.TUTO_INTERFACE_HERO_RANGED = "远程英雄从远处攻击，让他们待在队友身后！";
        Strings.TUTO_INTERFACE_ITEMNEW1 = "选择带入比赛的强化道具。";
        Strings.TUTO_INTERFACE_SKIN1 = "英雄可以穿戴皮肤，点击这里查看！";
        Strings.TUTO_INTERFACE_SKIN2 = "选择皮肤来改变英雄外观。";
        Strings.TUTO_LESSON_ATTACK = "点击敌人进行攻击。";
        Strings.TUTO_LESSON_ATTACK_JOYSTICK = "靠近敌人时按下攻击键。";
        Strings.TUTO_LESSON_CASTSKILL = "现在点击目标释放技能。";
        Strings.TUTO_LESSON_CASTSKILL_FAILED = "没打中！再试一次技能。";
        Strings.TUTO_LESSON_CHANGEHERO_COMPLETED = "很好！你可以随时切换英雄。";
        Strings.TUTO_LESSON_SELECTSKILL = "点击技能图标进行选择。";
        Strings.TUTO_LESSON_TOWER = "摧毁敌方防御塔！";
        Strings.TUTO_LESSON_TOWER_WARN = "小心！防御塔伤害很高，让小兵先上。";
        Strings.TUTO_LESSON_WALK = "点击地面移动英雄。";
        Strings.TUTO_LESSON_WALK_COMPLETED = "干得好！";
        Strings.TUTO_LESSON_WALK_JOYSTICK = "使用摇杆移动英雄。";
        Strings.TUTO_REFUND_POWERUPS = "旧的强化道具已退还：";
        Strings.TUTO_WELCOME = "欢迎，指挥官！来学习基础操作吧。";

        // Called only after every single field above has been assigned. The seven arguments are,
        // in order: hero texts in groups of five (a description followed by four skill lines,
        // fourteen groups making 70 entries); nine stat labels; items in groups of three (name,
        // effect, tip; thirteen groups making 39); fifteen map entries; eight arena names; seven
        // chest names; and a null. Only position links an entry to what it describes, so inserting
        // or removing one string shifts every later entry in that array. The trailing commas
        // inside the initializers are legal C#.
        Strings.SetArrays(new string[]
        {
            "擅长近战的凶猛战士。",
            "重击前方所有敌人。", "跃向区域，造成伤害并眩晕。", "数秒内快速恢复生命。", "进入狂暴，获得护甲和伤害。",
            "保护并治疗队友的神圣骑士。",
            "挥剑横扫附近敌人。", "一道闪光眩晕附近敌人。", "治疗一名友方英雄。", "飞向目标点，落地时攻击。",
            "从远处出手的致命猎手。",
            "精准的远程射击。", "向前冲刺，斩过敌人。", "投出蜂巢，持续蛰刺敌人。", "掷出吸取生命的匕首。",
            "掌控黄沙的沙漠女王。",
            "吸取敌人生命治疗自己。", "诅咒敌人并使其减速。", "召唤风暴伤害区域内敌人。", "召唤沙之战士为她作战。",
            "以敌人心智为食的生物。",
            "感染敌人，造成持续伤害。", "眩晕敌人并造成伤害。", "连接队友，提升其护甲。", "打开黑洞碾碎敌人。",
            "永不真正死去的火鸟。",
            "点燃一名敌人。", "升起一道火墙灼烧敌人。", "治疗附近队友。", "死后从灰烬中重生。",
            "热爱炸药的发明家。",
            "投出在敌人间弹射的飞轮。", "投出在区域内爆炸的燃烧弹。", "致盲并眩晕敌人的炸弹。", "钻入地下，从敌人脚下钻出。",
            "手持巨剑的无畏骑士。",
            "降低敌人护甲的重击。", "向前冲锋，击退敌人。", "加速并冲破敌阵。", "从天而降的巨剑。",
            "统御灵魂的古代君王。",
            "发射一道气功波。", "鼓舞队友，提升其伤害。", "化为灵体，免疫攻击。", "唤起幽灵战士大军。",
            "穿行虚空的敏捷弓手。",
            "使目标中毒的箭矢。", "短距离传送。", "向区域降下箭雨。", "打开减速并伤害敌人的传送门。",
            "风暴与雷电的恶魔。",
            "召唤闪电劈向敌人。", "使空气带电，伤害附近敌人。", "召唤减速敌人的旋风。", "撕裂敌人的狂暴风暴。",
            "撼动大地的巨大蛮人。",
            "地刺成排破土而出。", "投掷眩晕敌人的巨石。", "让周围地面喷发。", "震撼大地，获得护甲和伤害。",
            "为战斗而生的狂野斗士。",
            "猛击地面，眩晕附近敌人。", "冲向一名敌人。", "将部分伤害转化为生命。", "进入狂战状态，攻击更快更猛。",
            "为战争打造的机器。",
            "发射能量脉冲。", "部署射击敌人的无人机。", "强化自身护甲。", "系统超载，提升速度和伤害。",
        },
        new string[] { "伤害", "冷却", "持续", "半径", "治疗", "减速", "眩晕", "护甲", "速度" },
        new string[]
        {
            "生命药水", "立即恢复生命。", "英雄生命低时使用。",
            "再生药水", "持续恢复生命。", "长时间战斗前饮用。",
            "地震卷轴", "震动地面，伤害并眩晕敌人。", "对付成群小兵最有效。",
            "缠绕之根", "将敌人定在原地。", "阻止敌人逃跑。",
            "传送卷轴", "将英雄传送回祭坛。", "情况不妙时撤退。",
            "战争号角", "短时间提升英雄伤害。", "攻击防御塔前使用。",
            "战斗旗帜", "提升附近队友护甲。", "让队伍靠近旗帜。",
            "力量药剂", "治疗并提升伤害。", "战斗中使用效果极佳。",
            "圣所图腾", "治疗队友并提升护甲。", "放在防御塔附近。",
            "战士护符", "永久提升伤害和护甲。", "整场比赛有效。",
            "复苏之戒", "持续恢复生命。", "整场比赛有效。",
            "旅行者之靴", "提升移动速度。", "更快抵达兵线。",
            "震荡炸弹", "爆炸并眩晕敌人。", "扔进人群中。",
        },
        new string[]
        {
            "训练场", "跟随箭头，摧毁敌方防御塔。",
            "翠绿山谷", "迷雾森林", "炽热沙漠", "冰霜山峰", "幽暗沼泽", "熔岩平原", "天空神殿",
            "经常升级英雄技能。", "摧毁防御塔来推进兵线。", "不惜一切保护你的源泉。",
            "在正确时机使用道具。", "切换英雄防守其他兵线。", "小兵会替你承受防御塔伤害。",
        },
        new string[] { "训练竞技场", "森林竞技场", "沙漠竞技场", "冰封竞技场", "火山竞技场", "遗迹竞技场", "天空竞技场", "冠军竞技场" },
        new string[] { "免费宝箱", "徽章宝箱", "木宝箱", "银宝箱", "金宝箱", "皇家宝箱", "视频宝箱" },
        null);
    }
}
