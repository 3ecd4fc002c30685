// Korean text.
public static class StringsKR
{
    /// <summary>
    /// Assigns Korean text to the static members of Strings, one literal per member, then passes
    /// six positional tables and a trailing null to Strings.SetArrays. Nothing is read or checked
    /// first, so a repeat call writes the same values again. StringsPT.LoadLanguage sets the same
    /// members and passes tables of the same sizes, so calling it later replaces what this method
    /// wrote. A member left out of one loader would keep the previous language's text after a
    /// switch.
    /// </summary>
    public static void LoadLanguage()
    {
        // The \n escape is a real line break inside the string, so the thanks sentence lands on
        // its own row wherever the value is shown without reformatting. Keep such escapes when
        // editing: removing them, or replacing them with a typed newline, changes the layout of
        // the text and not just its wording.
        Strings.ABOUT = "영웅을 이끌고 라인을 밀어 적의 근원을 파괴하세요.\n플레이해 주셔서 감사합니다!";
        Strings.ACHIEVEMENT_BLITZKRIEG = "전격전";
        Strings.ACHIEVEMENT_BOSSMAP_1 = "첫 번째 보스 격파";
        Strings.ACHIEVEMENT_BOSSMAP_2 = "두 번째 보스 격파";
        Strings.ACHIEVEMENT_BOSSMAP_3 = "세 번째 보스 격파";
        Strings.ACHIEVEMENT_BOSSMAP_4 = "네 번째 보스 격파";
        Strings.ACHIEVEMENT_BOSSMAP_5 = "다섯 번째 보스 격파";
        Strings.ACHIEVEMENT_BOSSMAP_6 = "여섯 번째 보스 격파";
        Strings.ACHIEVEMENT_BOSSMAP_7 = "일곱 번째 보스 격파";
        Strings.ACHIEVEMENT_BOSSMAP_8 = "여덟 번째 보스 격파";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_2 = "보스 사냥꾼 II";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_3 = "보스 사냥꾼 III";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_4 = "보스 사냥꾼 IV";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_5 = "보스 사냥꾼 V";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_6 = "보스 사냥꾼 VI";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_7 = "보스 사냥꾼 VII";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_8 = "보스 사냥꾼 VIII";
        Strings.ACHIEVEMENT_DOMINANCE = "지배";
        Strings.ACHIEVEMENT_GOLD_1 = "보물 탐색가";
        Strings.ACHIEVEMENT_GOLD_2 = "골드 수집가";
        Strings.ACHIEVEMENT_HEROES_1 = "첫 번째 피";
        Strings.ACHIEVEMENT_HEROES_2 = "영웅 학살자";
        Strings.ACHIEVEMENT_HEROES_3 = "영웅 사냥꾼";
        Strings.ACHIEVEMENT_HEROES_4 = "전설 처단자";
        Strings.ACHIEVEMENT_INVINCIBILITY = "무적";
        Strings.ACHIEVEMENT_MINIONS_1 = "미니언 분쇄자";
        Strings.ACHIEVEMENT_MINIONS_2 = "미니언 파쇄자";
        Strings.ACHIEVEMENT_MINIONS_3 = "미니언 파괴자";
        Strings.ACHIEVEMENT_MINIONS_4 = "미니언 섬멸자";
        Strings.ACHIEVEMENT_TOWERS_1 = "타워 브레이커";
        Strings.ACHIEVEMENT_TOWERS_2 = "타워 파괴자";
        Strings.ACHIEVEMENT_TOWERS_3 = "공성의 달인";
        Strings.ACHIEVEMENT_TOWERS_4 = "요새의 재앙";
        Strings.ACHIEVEMENT_TUTORIAL = "전투 준비 완료";
        Strings.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR = "유령 황제 잠금 해제";
        // This name and the next stay in untranslated Latin script, while the hero names around
        // them are rendered in Korean. The Portuguese loader leaves both untranslated too, and the
        // first one also appears untranslated in the unlock-menu text further down, so a text
        // search for either has to use the untranslated form.
        Strings.ACHIEVEMENT_UNLOCK_PILLBUG = "Pillbug 잠금 해제";
        Strings.ACHIEVEMENT_UNLOCK_REDSTORM = "Red Storm 잠금 해제";
        Strings.ACHIEVEMENT_UNLOCK_SHADECOUNTESS = "그림자 백작부인 잠금 해제";
        Strings.ACHIEVEMENT_UNLOCK_SUNBIRD = "태양새 잠금 해제";
        Strings.ADCOLONY_CONFIRMATION = "영상을 보고 무료 크리스탈을 받을까요?";
        Strings.ADCOLONY_NOTREADY = "지금은 영상이 없습니다. 나중에 다시 시도하세요.";
        Strings.ADCOLONY_PLAYVIDEO = "영상 보기";
        // The leading space and the missing number show that this is a tail placed after a count:
        // 50 written just before it gives '50 크리스탈 획득!'. Without the space the digits would touch
        // the word.
        Strings.ADCOLONY_RECEIVED = " 크리스탈 획득!";
        Strings.ANDROID_DATE_TIME_WARN_MESSAGE = "기기 설정에서 날짜 및 시간 자동 설정을 켜 주세요.";
        Strings.ANDROID_DATE_TIME_WARN_NO = "아니요";
        Strings.ANDROID_DATE_TIME_WARN_TITLE = "날짜 및 시간";
        Strings.ANDROID_DATE_TIME_WARN_YES = "예";
        Strings.BACK_TO_MENU = "경기를 나가고 메뉴로 돌아갈까요?";
        // This value also begins with a space, so it sits after some earlier text on the same
        // line. When trimming whitespace in these values, keep leading and trailing spaces like
        // this one, because they are the only separator the value carries.
        Strings.BUY_MORE = " 더 구매할까요?";
        Strings.CANT_SWITCH_ITEM = "지금은 아이템을 바꿀 수 없습니다.";
        // This member and COMPLETE_STAGE on the next line hold the same string, ending in ': ' so
        // that a stage name or number can follow. They are separate members, so editing one leaves
        // the other unchanged.
        Strings.COMPLETE_LEVEL = "스테이지 완료: ";
        Strings.COMPLETE_STAGE = "스테이지 완료: ";
        Strings.COMPLETE_TUTORIAL = "튜토리얼 완료";
        Strings.CRYSTALS = "크리스탈";
        Strings.CRYSTALS_NOTENOUGH = "크리스탈이 부족합니다.";
        // This is an identifier, not display text. ko-KR is the standard culture name for Korean
        // as used in Korea, in the form the .NET CultureInfo constructor accepts. Translating or
        // respelling it would break any lookup done with it, while the text around it can be
        // reworded freely.
        Strings.CULTURE_NAME = "ko-KR";
        Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED = "아군 영웅 처치됨: ";
        // This is a suffix with a leading space: a hero name placed before it reads 'Name 레벨 업!'.
        // The killed-hero messages just above and below take the other approach and end in ': ',
        // so the name comes after them.
        Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP = " 레벨 업!";
        Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK = "근원이 공격받고 있습니다!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED = "아군 타워가 파괴되었습니다!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK = "아군 타워가 공격받고 있습니다!";
        Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED = "적 영웅 처치: ";
        Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED = "적 타워 파괴!";
        // The leading space again means a count goes in front: 2 gives '2 스킬 포인트'.
        Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL = " 스킬 포인트";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR = "제단으로 돌아갑니다.";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER = "제단으로 귀환 중...";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED = "영웅이 처치되었습니다!";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP = "영웅 레벨 업!";
        Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT = "시간이 얼마 남지 않았습니다!";
        Strings.FEEDBACK_CONNECTION_FAIL = "연결에 실패했습니다. 다시 시도하세요.";
        // {0} is a .NET composite-format item: formatting this value with one argument puts that
        // argument where the braces stand. Korean places it at the very start of the sentence and
        // the other loader places it mid-sentence, which works as long as the index stays 0. A
        // literal brace added in an edit would have to be doubled as {{ or }}, or formatting
        // throws a FormatException.
        Strings.FEEDBACK_DESC = "{0} 재미있나요? 의견을 들려주세요!";
        Strings.FEEDBACK_RATE = "게임 평가";
        Strings.FEEDBACK_SUCCESS = "의견 감사합니다!";
        // Korean word order puts {1} ahead of {0}. Format items may appear in any order, so the
        // caller passes its arguments the same way for every language and only the text changes.
        // 을(를) writes both object particles because the filled-in word may end in a consonant,
        // which takes 을, or in a vowel, which takes 를, and a fixed string cannot tell which.
        Strings.FEEDBACK_SUCCESS_REVIEW = "감사합니다! {1}에서 {0}을(를) 평가해 주시겠어요?";
        Strings.FEEDBACK_SUGESTION = "여기에 제안을 적어 주세요...";
        Strings.FEEDBACK_TITLE = "의견";
        Strings.FREE_HERO = "무료 영웅";
        Strings.FREE_HERO_WARN = "무료 영웅은 매일 바뀝니다.";
        Strings.FREE_NEXT_HERO = "다음 무료 영웅";
        Strings.GOLD = "골드";
        Strings.GOLD_NOTENOUGH = "골드가 부족합니다.";
        Strings.HERO_NEW = "신규!";
        // The trailing space separates the abbreviation from a level number after it: 7 gives 'Lv
        // 7'.
        Strings.HUD_LV = "Lv ";
        Strings.IAP_ALREADY_OWNED = "이미 보유한 아이템입니다.";
        Strings.IAP_CONVERSIONERROR = "교환에 실패했습니다. 다시 시도하세요.";
        // The value starts with the percent sign, so a bare number is written before it: 30 gives
        // '30% 할인'. MENU_OFF further down carries the same wording but embeds its number through
        // {0}, so the two are filled in different ways.
        Strings.IAP_DISCOUNT = "% 할인";
        Strings.IAP_FAIL = "구매에 실패했습니다.";
        Strings.IAP_FREE = "무료";
        Strings.IAP_RESTORE = "구매 복원";
        Strings.IAP_RESTORED = "구매가 복원되었습니다.";
        Strings.IAP_SUB_FAIL = "구독에 실패했습니다.";
        Strings.IAP_SUCCESS = "구매 완료!";
        Strings.IAP_TRY_FREE = "무료 체험";
        Strings.IAP_WAITING = "잠시만 기다려 주세요...";
        Strings.INGAME_STORE = "상점";
        Strings.ITEMPACKAGE_ATTACKERS_PACK = "공격자 팩";
        Strings.ITEMPACKAGE_HEALERS_KIT = "치유사 키트";
        Strings.ITEMPACKAGE_LEADER_REGALIA = "지도자의 휘장";
        Strings.ITEM_MAX = "최대";
        Strings.LOADING = "로딩 중";
        Strings.LOADING_MISSION_SOURCE = "적의 근원을 파괴하세요";
        Strings.LOADING_MISSION_SURVIVAL = "시간이 끝날 때까지 버티세요";
        Strings.LOADING_MISSION_TIMEATTACK = "시간 내에 적의 근원을 파괴하세요";
        Strings.LOADING_MISSION_TUTORIAL = "튜토리얼";
        Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE = "타워를 잃지 않고 승리";
        Strings.LOADING_SUBMISSION_DOMINANCE = "적 타워를 모두 파괴";
        Strings.LOADING_SUBMISSION_INVENCIBILITY = "영웅이 죽지 않고 승리";
        Strings.LOADING_SUBMISSION_KEEPTOWERS = "모든 타워를 지키세요";
        // This member and the next wrap a count: '처치: ' + 3 + '회' gives '처치: 3회'. The Korean
        // counter 회 attaches directly to the digit, which is why the second half has no leading
        // space. The killing-spree pair below works the same way, so 5 gives '죽지 않고 영웅 5명 처치'.
        Strings.LOADING_SUBMISSION_KILLHERO1 = "처치: ";
        Strings.LOADING_SUBMISSION_KILLHERO2 = "회";
        Strings.LOADING_SUBMISSION_KILLINGSPREE1 = "죽지 않고 영웅 ";
        Strings.LOADING_SUBMISSION_KILLINGSPREE2 = "명 처치";
        Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE = "타워 하나를 무피해로 지키세요";
        Strings.LOADING_SUBMISSION_SOURCENODAMAGE = "근원을 무피해로 지키세요";
        Strings.MENU_ABOUT = "정보";
        Strings.MENU_ABOUT_THIS_GAME = "게임 정보";
        Strings.MENU_ACTIVE = "활성";
        // The % after {0} is plain text in composite formatting, so 25 gives '...상자가 25% 빨리 열림'.
        // MENU_GETVIPPASS further down follows the same pattern.
        Strings.MENU_ACTIVEVIPPASS = "VIP 패스 활성: 상자가 {0}% 빨리 열림";
        Strings.MENU_ANOTHER_UNLOCK = "다른 상자를 여는 중입니다";
        Strings.MENU_ARENAS = "아레나";
        Strings.MENU_BACK = "뒤로";
        Strings.MENU_BUY = "구매";
        Strings.MENU_BUY_NOW = "지금 구매";
        Strings.MENU_CAMPAIGN = "캠페인";
        Strings.MENU_CARD = "카드";
        // {0} is followed by the counter 장, which attaches to the number just as 회 and 명 do in the
        // mission texts: 10 gives '잠금 해제까지 카드 10장'.
        Strings.MENU_CARDS_TO_UNLOCK = "잠금 해제까지 카드 {0}장";
        Strings.MENU_CARDS_TO_UPGRADE = "강화까지 카드 {0}장";
        Strings.MENU_CARD_INFO = "정보";
        Strings.MENU_CHANGE_LANGUAGE = "언어 변경";
        Strings.MENU_CHRISTIMAS_SPECIAL = "크리스마스 특별";
        Strings.MENU_CRYSTALS_DAILY = "크리스탈 매일";
        Strings.MENU_CRYSTALS_NOW = "크리스탈 즉시";
        Strings.MENU_CRYSTALS_TOTAL = "크리스탈 총합";
        Strings.MENU_DAYS = "일";
        Strings.MENU_DESTROY_ENEMY_SOURCE = "적의 근원 파괴";
        Strings.MENU_DOWNLOAD_IT = "다운로드!";
        Strings.MENU_ENEMIES = "적";
        Strings.MENU_EXPIRES_IN = "{0} 후 만료";
        Strings.MENU_FASTER_CHEST = "상자 가속";
        Strings.MENU_FEATURED = "추천";
        Strings.MENU_FREE_CHEST = "무료 상자";
        Strings.MENU_FREE_CRYSTALS = "무료 크리스탈";
        Strings.MENU_GETVIPPASS = "VIP 패스: 상자 {0}% 가속";
        Strings.MENU_GET_MORE = "더 얻기";
        Strings.MENU_GET_MORE_PREMIUM = "크리스탈 더 얻기";
        Strings.MENU_HERO_UNLOCKED = "영웅 잠금 해제!";
        Strings.MENU_HIGHER_SCORE = "더 높은 점수 획득";
        Strings.MENU_HOW_TO_WIN = "승리 방법";
        Strings.MENU_JOYSTICK_POPUP = "영웅을 어떻게 움직일까요?";
        Strings.MENU_JOYSTICK_POPUP_JOYSTICK = "조이스틱";
        Strings.MENU_JOYSTICK_POPUP_TOUCH = "터치";
        Strings.MENU_LANGUAGE = "언어";
        Strings.MENU_LEVEL = "레벨 ";
        Strings.MENU_LEVELUP = "레벨 업";
        Strings.MENU_MATCHES_LEFT = "경기 남음";
        Strings.MENU_MENU = "메뉴";
        Strings.MENU_MINUTES_LIMIT = "제한 시간 {0}분";
        Strings.MENU_MINUTES_SKIPPED = "{0}분 건너뜀!";
        Strings.MENU_MORE_GAMES = "더 많은 게임";
        Strings.MENU_MORE_INFO = "자세히";
        Strings.MENU_MULTIPLAYER = "멀티플레이";
        Strings.MENU_MUSIC = "음악";
        Strings.MENU_NEW01 = "새 영웅과 스테이지가 왔습니다. 즐기세요!";
        Strings.MENU_NEW_CARDS = "새 카드";
        Strings.MENU_NEW_CARDS_AVAILABLE = "새 카드가 있습니다!";
        Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION = "상점에 새 영웅 카드가 나왔어요!";
        Strings.MENU_NEXT_AUTO = "다음";
        Strings.MENU_NOTIFICATION = "알림";
        Strings.MENU_NO_ADS = "광고 제거";
        Strings.MENU_OFF = "{0}% 할인";
        // The value holds a line break and then a literal @ in front of {0}. Composite formatting
        // keeps the @ as text, so whatever fills {0} appears on the second row right after it.
        Strings.MENU_OFFER_ENDS = "종료까지\n@{0}";
        Strings.MENU_OPEN = "열기";
        Strings.MENU_OPEN_NOW = "지금 열기";
        Strings.MENU_OPTIONS = "설정";
        Strings.MENU_OR = "또는";
        Strings.MENU_PLAY_NOW = "플레이";
        Strings.MENU_POWERUPS = "강화 아이템";
        Strings.MENU_QUIT = "종료";
        Strings.MENU_QUITCONFIRM = "정말 종료할까요?";
        Strings.MENU_QUITPLAY = "Play Games에서 로그아웃할까요?";
        Strings.MENU_RENT = "대여";
        Strings.MENU_RENTED = "대여 중";
        Strings.MENU_RENT_TOOLTIP = "이 스킨을 한 경기 동안 대여";
        Strings.MENU_RESUME = "계속";
        Strings.MENU_SELECTED = "선택됨";
        Strings.MENU_SELECT_ITEM_SHORT = "선택";
        Strings.MENU_SELECT_MAP = "선택";
        Strings.MENU_SKIN_BUFFS = "스킨이 능력치 보너스를 줍니다";
        Strings.MENU_SKIN_UNLOCKED = "스킨 잠금 해제!";
        Strings.MENU_SKIP_MINUTES = "영상을 보고 {0}분 건너뛰기";
        Strings.MENU_SOUND = "효과음";
        Strings.MENU_SPECIAL_OFFER = "특별 제안";
        // Unlike COMPLETE_STAGE, which relies on a trailing space, this member takes its number
        // through {0}: 4 gives '스테이지 4'.
        Strings.MENU_STAGE = "스테이지 {0}";
        Strings.MENU_SUBMISSIONS = "보조 임무";
        Strings.MENU_SUBSCRIPTION = "구독";
        Strings.MENU_TAP_TO_OPEN = "탭하여 열기";
        Strings.MENU_UNLOCK = "잠금 해제";
        Strings.MENU_UNLOCKALL_VIDEO = "영상을 보고 모든 상자 열기";
        Strings.MENU_UNLOCKNOW = "지금 잠금 해제";
        Strings.MENU_UNLOCK_ALL_HEROES = "모든 영웅 잠금 해제";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL = "모든 영웅 잠금 해제 + 크리스탈 {0}개 무료";
        // Korean puts the number after the noun here, so 500 gives '+크리스탈 500'. The long form on
        // the previous line puts the number before the counter 개 instead.
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT = "+크리스탈 {0}";
        Strings.MENU_UNLOCK_ALL_HEROES_SUB = "영웅 패스";
        Strings.MENU_UNLOCK_ALL_MAPS = "모든 스테이지 잠금 해제";
        Strings.MENU_UNLOCK_HERO_PILLBUG = "Pillbug 잠금 해제";
        Strings.MENU_UPDATE_3_BADGE = "배지를 모아 배지 상자를 여세요";
        Strings.MENU_UPDATE_3_CHEST = "카드로 가득한 새 상자";
        Strings.MENU_UPDATE_3_ENJOY = "즐기세요!";
        Strings.MENU_UPDATE_3_HEROES = "카드로 영웅을 강화하세요";
        Strings.MENU_UPDATE_3_NEWS = "아레나, 상자, 영웅 카드";
        Strings.MENU_UPDATE_3_NEWS_TITLE = "새 소식";
        Strings.MENU_UPDATE_3_REWARD_TEXT = "돌아온 것을 환영하는 선물";
        Strings.MENU_UPDATE_3_REWARD_TITLE = "보상";
        Strings.MENU_UPDATE_3_TITLE = "대규모 업데이트";
        Strings.MENU_UPDATE_3_WELCOME_BACK = "다시 오신 것을 환영합니다";
        Strings.MENU_UPGRADE = "강화";
        Strings.MENU_UPGRADE_AVAILABLE = "강화 가능!";
        Strings.MENU_VIDEOS_AVAILABLE = "시청 가능한 영상";
        Strings.MENU_VIPPASS = "VIP 패스";
        Strings.MENU_WATCH_VIDEO_TO_UNLOCK_CHEST = "영상을 보고 더 빨리 열기";
        Strings.MULTIPLAYER_ALTAR_TIP = "제단에서 아이템을 구매하세요.";
        Strings.MULTIPLAYER_BLUE_TEAM = "블루 팀";
        Strings.MULTIPLAYER_CONNECT = "연결";
        Strings.MULTIPLAYER_EXTRA_TIME = "추가 시간!";
        Strings.MULTIPLAYER_GAME_STARTING = "게임 시작 중...";
        Strings.MULTIPLAYER_HEROES_LIST = "영웅";
        Strings.MULTIPLAYER_HOLD_FOR_INFO = "길게 눌러 정보 보기";
        Strings.MULTIPLAYER_INVITE = "초대";
        Strings.MULTIPLAYER_MAX = "최대";
        Strings.MULTIPLAYER_MSG_CANT_CONNECT = "서버에 연결할 수 없습니다.";
        Strings.MULTIPLAYER_MSG_CONNECTING = "연결 중...";
        Strings.MULTIPLAYER_NEXT_LEVEL = "다음 레벨";
        Strings.MULTIPLAYER_NICKNAME = "닉네임";
        Strings.MULTIPLAYER_NICKNAME_INFO = "다른 플레이어에게 보이는 이름";
        Strings.MULTIPLAYER_NICKNAME_INVALID = "잘못된 닉네임입니다.";
        Strings.MULTIPLAYER_PAUSED = "일시 정지";
        Strings.MULTIPLAYER_PLAYERNAME_WAITING = "대기 중...";
        Strings.MULTIPLAYER_PLAYER_LIST = "플레이어";
        Strings.MULTIPLAYER_POST_MATCH_NEXT = "다음";
        Strings.MULTIPLAYER_READY = "준비";
        Strings.MULTIPLAYER_RED_TEAM = "레드 팀";
        Strings.MULTIPLAYER_SEARCH_MATCH = "경기 찾는 중... ";
        Strings.MULTIPLAYER_SELECT_SKIN = "스킨 선택";
        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE = "이 스킨에는 해당 영웅이 필요합니다. 영웅을 구매할까요?";
        Strings.MULTIPLAYER_SKIN_LIST = "스킨";
        // The value ends in ': ' so a name can follow. With the blue-team text from this method
        // placed after it, it reads '탭하여 참가: 블루 팀'.
        Strings.MULTIPLAYER_TAP_CHOOSE = "탭하여 참가: ";
        Strings.MULTIPLAYER_TIME_BUFF = "영웅들이 강해졌습니다!";
        Strings.MULTIPLAYER_TIME_REMAINING = "남은 시간";
        Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS = "다른 플레이어를 기다리는 중...";
        Strings.MULTIPLAYER_WATCH_VIDEO = "영상 보기";
        Strings.NOTIFICATION_BADGE_REMINDER = "배지 상자를 열 수 있습니다!";
        Strings.NOTIFICATION_CHEST_READY = "상자를 열 수 있습니다!";
        Strings.NOTIFICATION_CHEST_REMINDER = "상자 여는 것을 잊지 마세요!";
        Strings.NOTIFICATION_FREECHEST_READY = "무료 상자가 준비되었습니다!";
        Strings.ORBS_NOTENOUGH = "오브가 부족합니다.";
        Strings.PAUSE_CHARACTERS = "영웅";
        Strings.PAUSE_CURRENT_LEVEL = "현재 레벨";
        Strings.PAUSE_HINT = "힌트";
        Strings.PAUSE_NEXT_LEVEL = "다음 레벨";
        Strings.PAUSE_STATS = "능력치";
        Strings.PAUSE_TUTORIAL_HINT = "화살표를 따라가 적 타워를 파괴하세요.";
        Strings.PAUSE_USE_SKILL_POINT = "포인트를 사용해 스킬을 강화하세요";
        Strings.PAUSE_YOUR_MISSION = "임무";
        Strings.PM_HEROES_KILLED = " 영웅 처치";
        Strings.PM_MINIONS_KILLED = " 미니언 처치";
        Strings.PM_TOWERS_DESTROYED = " 타워 파괴";
        Strings.POPUP_ADSFORCARDS = "무료 카드";
        Strings.POPUP_ADSFORCARDSDESC = "영상을 보고 영웅 카드를 받으세요";
        Strings.POPUP_ADSFORITEMS = "무료 아이템";
        Strings.POPUP_ADSFORITEMSDESC = "영상을 보고 아이템을 받으세요";
        Strings.POPUP_BOOSTHERO = "영웅 강화";
        Strings.POPUP_BUY = "구매";
        Strings.POPUP_CANCEL = "취소";
        Strings.POPUP_CHEST_NEWCHEST = "새 상자!";
        Strings.POPUP_CHEST_SLOTS = "빈 슬롯";
        Strings.POPUP_CHEST_SLOTS_FULL_TEXT = "상자 슬롯이 가득 찼습니다. 그래도 플레이할까요? 새 상자를 받을 수 없습니다.";
        Strings.POPUP_CHEST_SLOTS_FULL_TITLE = "슬롯 가득 참";
        Strings.POPUP_CLAIM = "받기";
        Strings.POPUP_CRYSTALS_BONUS = "보너스 크리스탈 {0}개";
        Strings.POPUP_DAILYREWARDS = "일일 보상";
        Strings.POPUP_DAILYREWARDSDESC = "매일 접속하고 더 좋은 보상을 받으세요";
        // {0} is attached to 2배 with no space in between, so any spacing or punctuation has to
        // come from the value that fills it.
        Strings.POPUP_DOUBLEGOLDREWARDS = "골드 2배{0}";
        Strings.POPUP_DOUBLEREWARD = "보상 2배";
        Strings.POPUP_EXTRAREWARDCONFIRMATION = "영상을 보고 보상을 2배로 받을까요?";
        // This uses the same 을(를) device as FEEDBACK_SUCCESS_REVIEW, because the word filling {0}
        // may end in a consonant or a vowel. A chest name from the last SetArrays table, such as
        // '금 상자', ends in a vowel and so reads with 를.
        Strings.POPUP_FREECHESTVIDEOCONFIRMATION = "영상을 보고 {0}을(를) 지금 열까요?";
        Strings.POPUP_FREE_CRYSTAL = "무료 크리스탈";
        Strings.POPUP_HELPINDONESIA_DESC = "{0}까지의 구매가 인도네시아 피해자 지원에 쓰입니다.";
        Strings.POPUP_HELPINDONESIA_SUB = "결과 발표: {0}";
        Strings.POPUP_HELPINDONESIA_TITLE = "인도네시아 돕기";
        Strings.POPUP_LEVELUPFASTER = "더 빠르게 레벨 업";
        Strings.POPUP_MAPS_AMOUNT = "스테이지 {0}개";
        Strings.POPUP_OK = "확인";
        Strings.POPUP_RECEIVED = "{0} 획득!";
        Strings.POPUP_SEND = "보내기";
        Strings.POPUP_UNLOCK_ALL_MAPS = "지금 모든 스테이지를 플레이하세요:";
        Strings.POSTMATCH_ALL_QUESTS = "모든 퀘스트";
        Strings.POSTMATCH_DEATHS = "사망";
        Strings.POSTMATCH_DEFEAT = "패배";
        Strings.POSTMATCH_FEWER_DEATHS = "최소 사망";
        Strings.POSTMATCH_HERO_KILLS = "영웅 처치";
        Strings.POSTMATCH_MATCH_DURATION = "경기 시간";
        Strings.POSTMATCH_MINION_KILLS = "미니언 처치";
        Strings.POSTMATCH_MOST_HERO_KILLS = "최다 영웅 처치";
        Strings.POSTMATCH_MOST_STRUCTURES_DESTROYED = "최다 건물 파괴";
        Strings.POSTMATCH_PLAYED_MATCH = "경기 참여";
        Strings.POSTMATCH_REWARD = "보상";
        Strings.POSTMATCH_REWARDS = "보상";
        Strings.POSTMATCH_STRUCTURES_DESTROYED = "건물 파괴";
        Strings.POSTMATCH_TOTAL = "합계";
        Strings.POSTMATCH_VICTORY = "승리";
        Strings.POSTMATCH_VICTORYBONUS = "승리 보너스";
        Strings.POSTMATCH_XP = "경험치";
        Strings.POSTMATCH_XP_EARNED = "획득 경험치";
        Strings.SKILL_EFFECT_ARMOR = "방어력";
        Strings.SKILL_EFFECT_DAMAGE = "공격력";
        Strings.SKILL_EFFECT_HP = "체력";
        Strings.SKILL_EFFECT_MOVEMENT = "이동 속도";
        Strings.SKILL_EFFECT_RANGE = "사거리";
        Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE = "타워 무피해";
        Strings.STAGES_SUBMISSION_DOMINANCE = "지배";
        Strings.STAGES_SUBMISSION_INVENCIBILITY = "무적";
        Strings.STAGES_SUBMISSION_KEEPTOWERS = "타워 지키기";
        Strings.STAGES_SUBMISSION_KILLHERO1 = "영웅 처치 ";
        Strings.STAGES_SUBMISSION_KILLHERO2 = "회";
        Strings.STAGES_SUBMISSION_KILLINGSPREE = "연속 처치: ";
        Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE = "타워 하나 무피해";
        Strings.STAGES_SUBMISSION_SOURCENODAMAGE = "근원 무피해";
        Strings.STATS_PERMANENT_EQUIPMENT = "영구 장비";
        Strings.TAPJOY_SHOWOFFERWALL = "무료 제안";
        Strings.TRIAL_HERO_NOT_OWNED = "아직 이 영웅을 보유하지 않았습니다.";
        Strings.TRIAL_OFFER_DESCRIPTION = "이 영웅을 무료로 체험해 보세요!";
        // The value ends with \n, so text joined after it starts on a new row. A hero name placed
        // next would sit under the line ending in the colon.
        Strings.TRIAL_TRIAL_OVER_01 = "체험 기간이 끝났습니다:\n";
        Strings.TRIAL_TRIAL_OVER_02 = "구매하고 계속 플레이하세요!";
        Strings.TUTO_INTERFACE_HERO_RANGED = "원거리 영웅은 멀리서 공격합니다. 아군 뒤에 두세요!";
        Strings.TUTO_INTERFACE_ITEMNEW1 = "경기에 가져갈 강화 아이템을 고르세요.";
        Strings.TUTO_INTERFACE_SKIN1 = "영웅은 스킨을 입을 수 있어요. 여기를 탭하세요!";
        Strings.TUTO_INTERFACE_SKIN2 = "스킨을 골라 영웅의 외형을 바꾸세요.";
        Strings.TUTO_LESSON_ATTACK = "적을 탭하여 공격하세요.";
        Strings.TUTO_LESSON_ATTACK_JOYSTICK = "적 근처에서 공격 버튼을 누르세요.";
        Strings.TUTO_LESSON_CASTSKILL = "이제 대상을 탭하여 스킬을 사용하세요.";
        Strings.TUTO_LESSON_CASTSKILL_FAILED = "빗나갔습니다! 다시 스킬을 사용하세요.";
        Strings.TUTO_LESSON_CHANGEHERO_COMPLETED = "좋아요! 언제든지 영웅을 바꿀 수 있습니다.";
        Strings.TUTO_LESSON_SELECTSKILL = "스킬 아이콘을 탭하여 선택하세요.";
        Strings.TUTO_LESSON_TOWER = "적 타워를 파괴하세요!";
        Strings.TUTO_LESSON_TOWER_WARN = "조심하세요! 타워는 강합니다. 미니언을 먼저 보내세요.";
        Strings.TUTO_LESSON_WALK = "바닥을 탭하여 영웅을 이동하세요.";
        Strings.TUTO_LESSON_WALK_COMPLETED = "잘했어요!";
        Strings.TUTO_LESSON_WALK_JOYSTICK = "조이스틱으로 영웅을 이동하세요.";
        Strings.TUTO_REFUND_POWERUPS = "이전 강화 아이템이 환불되었습니다:";
        Strings.TUTO_WELCOME = "환영합니다, 지휘관! 기본을 배워 봅시다.";

        // Six tables go in by position. The first holds hero texts in runs of five, one hero line
        // then four skill lines, for 14 heroes and 70 entries. Then come 9 stat labels, items in
        // name/effect/tip triples (13 items, 39 entries), 15 stage-name and hint lines, 8 arena
        // names, 7 chest names, and finally null. Nothing labels an entry, so inserting or
        // dropping one shifts every later entry in its table. StringsPT passes tables of the same
        // sizes and layout, which keeps the two languages aligned entry for entry.
        Strings.SetArrays(new string[]
        {
            "근접전에 강한 사나운 전사.",
            "앞의 모든 적에게 강력한 일격.", "지역으로 뛰어들어 피해와 기절.", "몇 초간 빠르게 회복.", "분노하여 방어력과 공격력 증가.",
            "아군을 보호하고 치유하는 성기사.",
            "검을 휘둘러 주변 적 공격.", "빛으로 주변 적 기절.", "아군 영웅 치유.", "날아올라 착지하며 공격.",
            "멀리서 노리는 치명적인 사냥꾼.",
            "정확한 장거리 사격.", "돌진하며 적을 베어냄.", "적을 계속 쏘는 벌집을 던짐.", "생명을 흡수하는 단검을 던짐.",
            "모래를 다스리는 사막의 여왕.",
            "적의 생명을 흡수해 회복.", "적을 저주해 둔화.", "폭풍을 불러 지역에 피해.", "모래 전사를 소환.",
            "적의 정신을 먹는 생명체.",
            "적을 감염시켜 지속 피해.", "적을 기절시키고 피해.", "아군을 연결해 방어력 증가.", "적을 짓누르는 블랙홀 생성.",
            "결코 진정으로 죽지 않는 불새.",
            "적에게 불을 붙임.", "불의 벽을 세움.", "주변 아군 치유.", "죽은 뒤 잿더미에서 부활.",
            "폭탄을 사랑하는 발명가.",
            "적 사이를 튕기는 차크람을 던짐.", "지역에서 폭발하는 화염탄.", "눈을 멀게 하고 기절시키는 폭탄.", "땅속으로 숨어 적 아래에서 솟아남.",
            "거대한 검을 든 두려움 없는 기사.",
            "적의 방어력을 낮추는 강타.", "돌진하여 적을 밀어냄.", "가속하여 적을 돌파.", "하늘에서 거대한 검을 떨어뜨림.",
            "영혼을 다스리는 고대의 황제.",
            "기 파동을 발사.", "아군을 고무해 공격력 증가.", "영체가 되어 공격 무효.", "유령 전사 군단을 일으킴.",
            "공허를 걷는 날렵한 궁수.",
            "대상을 중독시키는 화살.", "짧은 거리 순간이동.", "지역에 화살비를 내림.", "적을 둔화시키고 피해를 주는 차원문.",
            "폭풍과 번개의 악마.",
            "적에게 번개를 내리침.", "공기를 대전시켜 주변 적에게 피해.", "적을 둔화시키는 회오리를 소환.", "적을 찢는 맹렬한 폭풍.",
            "대지를 뒤흔드는 거인.",
            "땅에서 가시가 일렬로 솟음.", "적을 기절시키는 바위를 던짐.", "주변 땅을 폭발시킴.", "대지를 흔들어 방어력과 공격력 증가.",
            "전투를 위해 사는 야생의 투사.",
            "땅을 내리쳐 주변 적 기절.", "적에게 돌진.", "입힌 피해 일부만큼 회복.", "광전사가 되어 더 빠르고 강하게 공격.",
            "전투를 위해 만들어진 전쟁 기계.",
            "에너지 파동 발사.", "적을 쏘는 드론 배치.", "자신의 방어력 강화.", "시스템 과부하로 속도와 공격력 증가.",
        },
        new string[] { "피해", "재사용 대기시간", "지속시간", "반경", "치유", "둔화", "기절", "방어력", "속도" },
        new string[]
        {
            "체력 물약", "체력을 즉시 회복.", "체력이 낮을 때 사용하세요.",
            "재생 물약", "체력을 서서히 회복.", "긴 전투 전에 마시세요.",
            "지진 두루마리", "땅을 흔들어 적을 기절.", "미니언 무리에 효과적.",
            "휘감는 뿌리", "적을 제자리에 묶음.", "적이 도망치지 못하게 하세요.",
            "순간이동 두루마리", "영웅을 제단으로 귀환.", "위험할 때 탈출하세요.",
            "전쟁 뿔피리", "잠시 공격력 증가.", "타워 공격 전에 사용하세요.",
            "전투 깃발", "주변 아군 방어력 증가.", "팀을 가까이 두세요.",
            "힘의 영약", "치유하고 공격력 증가.", "전투 중에 최고.",
            "성역의 토템", "아군 치유 및 방어력 증가.", "타워 근처에 두세요.",
            "전사의 부적", "항상 공격력과 방어력 증가.", "경기 내내 유지.",
            "재생의 반지", "항상 체력을 서서히 회복.", "경기 내내 유지.",
            "여행자의 장화", "이동 속도 증가.", "라인에 더 빨리 도착하세요.",
            "충격 폭탄", "폭발하여 적을 기절.", "적 무리에 던지세요.",
        },
        new string[]
        {
            "훈련장", "화살표를 따라가 적 타워를 파괴하세요.",
            "푸른 계곡", "안개 숲", "불타는 사막", "얼음 봉우리", "어둠의 늪", "용암 평원", "하늘 신전",
            "영웅의 스킬을 자주 강화하세요.", "타워를 파괴해 라인을 밀어내세요.", "무슨 일이 있어도 근원을 지키세요.",
            "적절한 때에 아이템을 사용하세요.", "영웅을 바꿔 다른 라인을 지키세요.", "미니언이 타워 피해를 대신 받아요.",
        },
        new string[] { "훈련 아레나", "숲 아레나", "사막 아레나", "얼음 아레나", "화산 아레나", "유적 아레나", "하늘 아레나", "챔피언 아레나" },
        new string[] { "무료 상자", "배지 상자", "나무 상자", "은 상자", "금 상자", "왕실 상자", "영상 상자" },
        null);
    }
}
