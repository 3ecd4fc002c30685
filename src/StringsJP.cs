// Japanese text.
public static class StringsJP
{
    /// <summary>
    /// Assigns every display string below onto the static members of Strings, then hands the
    /// grouped texts to Strings.SetArrays as the last step. Each assignment replaces whatever the
    /// member held before, so running this after another language's loader switches those members
    /// to Japanese. A member not assigned here keeps its earlier value. Nothing is read or checked,
    /// so the order of the single-value assignments does not matter.
    /// </summary>
    public static void LoadLanguage()
    {
        // The \n is a C# escape for a line break, so the about text shows as two lines: the
        // summary, then the thanks.
        Strings.ABOUT = "ヒーローを率いてレーンを進み、敵のソースを破壊しよう。\n遊んでくれてありがとう！";
        Strings.ACHIEVEMENT_BLITZKRIEG = "電撃戦";
        Strings.ACHIEVEMENT_BOSSMAP_1 = "第1のボスを撃破";
        Strings.ACHIEVEMENT_BOSSMAP_2 = "第2のボスを撃破";
        Strings.ACHIEVEMENT_BOSSMAP_3 = "第3のボスを撃破";
        Strings.ACHIEVEMENT_BOSSMAP_4 = "第4のボスを撃破";
        Strings.ACHIEVEMENT_BOSSMAP_5 = "第5のボスを撃破";
        Strings.ACHIEVEMENT_BOSSMAP_6 = "第6のボスを撃破";
        Strings.ACHIEVEMENT_BOSSMAP_7 = "第7のボスを撃破";
        Strings.ACHIEVEMENT_BOSSMAP_8 = "第8のボスを撃破";
        // The Roman numeral in each title matches the number in the member name, from II at _ALL_2
        // up to VIII at _ALL_8.
        Strings.ACHIEVEMENT_BOSSMAP_ALL_2 = "ボスハンター II";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_3 = "ボスハンター III";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_4 = "ボスハンター IV";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_5 = "ボスハンター V";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_6 = "ボスハンター VI";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_7 = "ボスハンター VII";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_8 = "ボスハンター VIII";
        Strings.ACHIEVEMENT_DOMINANCE = "制圧";
        Strings.ACHIEVEMENT_GOLD_1 = "トレジャーシーカー";
        Strings.ACHIEVEMENT_GOLD_2 = "ゴールドコレクター";
        Strings.ACHIEVEMENT_HEROES_1 = "ファーストブラッド";
        Strings.ACHIEVEMENT_HEROES_2 = "ヒーロースレイヤー";
        Strings.ACHIEVEMENT_HEROES_3 = "ヒーローハンター";
        Strings.ACHIEVEMENT_HEROES_4 = "レジェンドキラー";
        Strings.ACHIEVEMENT_INVINCIBILITY = "無敵";
        Strings.ACHIEVEMENT_MINIONS_1 = "ミニオンスマッシャー";
        Strings.ACHIEVEMENT_MINIONS_2 = "ミニオンクラッシャー";
        Strings.ACHIEVEMENT_MINIONS_3 = "ミニオンデストロイヤー";
        Strings.ACHIEVEMENT_MINIONS_4 = "ミニオン殲滅者";
        Strings.ACHIEVEMENT_TOWERS_1 = "タワーブレイカー";
        Strings.ACHIEVEMENT_TOWERS_2 = "タワー破壊者";
        Strings.ACHIEVEMENT_TOWERS_3 = "攻城の達人";
        Strings.ACHIEVEMENT_TOWERS_4 = "要塞の災い";
        Strings.ACHIEVEMENT_TUTORIAL = "戦闘準備完了";
        Strings.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR = "ゴースト皇帝を解放";
        // This title and the Red Storm one below keep the hero name in Latin letters inside the
        // Japanese phrase, while the other unlock titles use katakana or kanji names.
        // MENU_UNLOCK_HERO_PILLBUG repeats the same Latin name, so the two must be kept in step by
        // hand.
        Strings.ACHIEVEMENT_UNLOCK_PILLBUG = "Pillbugを解放";
        Strings.ACHIEVEMENT_UNLOCK_REDSTORM = "Red Stormを解放";
        Strings.ACHIEVEMENT_UNLOCK_SHADECOUNTESS = "影の伯爵夫人を解放";
        Strings.ACHIEVEMENT_UNLOCK_SUNBIRD = "サンバードを解放";
        // These four texts go together: a confirmation question, a not-ready message, a button
        // label and a receipt suffix.
        Strings.ADCOLONY_CONFIRMATION = "動画を見て無料クリスタルをもらう？";
        Strings.ADCOLONY_NOTREADY = "現在動画がありません。後でお試しください。";
        Strings.ADCOLONY_PLAYVIDEO = "動画を見る";
        // Starts with a space and holds no number, so it works as a suffix: a count of 50 placed
        // in front gives "50 クリスタルを獲得！".
        Strings.ADCOLONY_RECEIVED = " クリスタルを獲得！";
        // The yes and no labels below pair with this title and message to make up one dialog's
        // text.
        Strings.ANDROID_DATE_TIME_WARN_MESSAGE = "端末の設定で日付と時刻の自動設定をオンにしてください。";
        Strings.ANDROID_DATE_TIME_WARN_NO = "いいえ";
        Strings.ANDROID_DATE_TIME_WARN_TITLE = "日付と時刻";
        Strings.ANDROID_DATE_TIME_WARN_YES = "はい";
        Strings.BACK_TO_MENU = "試合を抜けてメニューに戻る？";
        // The leading space marks this as a suffix, so whatever is placed before it stays
        // separated from the question.
        Strings.BUY_MORE = " 購入しますか？";
        Strings.CANT_SWITCH_ITEM = "今はアイテムを変更できません。";
        // Ends with a colon and a space so a name can follow. COMPLETE_STAGE carries identical
        // text but is a separate member, so either can change without touching the other.
        Strings.COMPLETE_LEVEL = "ステージをクリア: ";
        Strings.COMPLETE_STAGE = "ステージをクリア: ";
        Strings.COMPLETE_TUTORIAL = "チュートリアルをクリア";
        Strings.CRYSTALS = "クリスタル";
        Strings.CRYSTALS_NOTENOUGH = "クリスタルが足りません。";
        // Unlike the texts around it, this is not display text but a standard language-region
        // culture tag for Japanese as used in Japan. If it is passed to a .NET culture lookup, it
        // has to stay in that tag form.
        Strings.CULTURE_NAME = "ja-JP";
        // The trailing colon and space leave room for the hero's name after the text. The level-up
        // value below starts with a space instead, because the name goes in front of it.
        Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED = "味方ヒーローが倒された: ";
        Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP = " がレベルアップ！";
        Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK = "ソースが攻撃されている！";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED = "タワーが破壊された！";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK = "タワーが攻撃されている！";
        Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED = "敵ヒーローを撃破: ";
        Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED = "敵タワーを破壊！";
        // Leading space with no number: a count of 1 placed before it gives "1 スキルポイント".
        Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL = " スキルポイント";
        // Unlike the other suffixes, this one has no leading space, so whatever precedes it joins
        // directly, as a hero name followed by が. The _PLAYER variant below is a complete phrase
        // with no name slot.
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR = "が祭壇に戻ります。";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER = "祭壇に帰還中...";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED = "ヒーローが倒された！";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP = "ヒーローがレベルアップ！";
        Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT = "残り時間わずか！";
        Strings.FEEDBACK_CONNECTION_FAIL = "接続に失敗しました。もう一度お試しください。";
        // {0} is a composite-format placeholder. With string.Format and one argument, it is
        // replaced by that argument; a literal brace in this text would have to be doubled.
        Strings.FEEDBACK_DESC = "{0}を楽しんでる？ご意見を聞かせてください！";
        Strings.FEEDBACK_RATE = "ゲームを評価";
        Strings.FEEDBACK_SUCCESS = "ご意見ありがとうございます！";
        // Japanese word order puts {1} before {0}. Placeholders are positional, so
        // string.Format(text, a, b) yields b first and then a. The argument order a caller passes
        // stays fixed even though the sentence order differs.
        Strings.FEEDBACK_SUCCESS_REVIEW = "ありがとう！{1}で{0}を評価してくれますか？";
        Strings.FEEDBACK_SUGESTION = "ここに提案を書いてください...";
        Strings.FEEDBACK_TITLE = "フィードバック";
        Strings.FREE_HERO = "無料ヒーロー";
        Strings.FREE_HERO_WARN = "無料ヒーローは毎日変わります。";
        Strings.FREE_NEXT_HERO = "次の無料ヒーロー";
        Strings.GOLD = "ゴールド";
        Strings.GOLD_NOTENOUGH = "ゴールドが足りません。";
        Strings.HERO_NEW = "NEW!";
        // Ends with a space so a level number follows: "Lv " plus 5 gives "Lv 5". MENU_LEVEL
        // follows the same pattern.
        Strings.HUD_LV = "Lv ";
        Strings.IAP_ALREADY_OWNED = "このアイテムは購入済みです。";
        Strings.IAP_CONVERSIONERROR = "交換に失敗しました。もう一度お試しください。";
        // The percent sign comes first with no number, so this is a suffix: 30 placed in front
        // gives "30% オフ". MENU_OFF expresses the same idea through a {0} placeholder instead.
        Strings.IAP_DISCOUNT = "% オフ";
        Strings.IAP_FAIL = "購入に失敗しました。";
        Strings.IAP_FREE = "無料";
        Strings.IAP_RESTORE = "購入を復元";
        Strings.IAP_RESTORED = "購入を復元しました。";
        Strings.IAP_SUB_FAIL = "定期購入に失敗しました。";
        Strings.IAP_SUCCESS = "購入しました！";
        Strings.IAP_TRY_FREE = "無料で試す";
        Strings.IAP_WAITING = "お待ちください...";
        Strings.INGAME_STORE = "ショップ";
        Strings.ITEMPACKAGE_ATTACKERS_PACK = "アタッカーパック";
        Strings.ITEMPACKAGE_HEALERS_KIT = "ヒーラーキット";
        Strings.ITEMPACKAGE_LEADER_REGALIA = "リーダーの宝具";
        Strings.ITEM_MAX = "最大";
        Strings.LOADING = "読み込み中";
        Strings.LOADING_MISSION_SOURCE = "敵のソースを破壊せよ";
        Strings.LOADING_MISSION_SURVIVAL = "時間切れまで生き残れ";
        Strings.LOADING_MISSION_TIMEATTACK = "時間内に敵のソースを破壊せよ";
        Strings.LOADING_MISSION_TUTORIAL = "チュートリアル";
        Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE = "タワーを失わずに勝利";
        Strings.LOADING_SUBMISSION_DOMINANCE = "敵タワーをすべて破壊";
        Strings.LOADING_SUBMISSION_INVENCIBILITY = "ヒーローが倒されずに勝利";
        Strings.LOADING_SUBMISSION_KEEPTOWERS = "全タワーを守り抜け";
        // KILLHERO1 and KILLHERO2 are two halves of one phrase, with the number placed between
        // them: "撃破: " + 3 + " 回" gives "撃破: 3 回". Both spaces are part of the values, so trimming
        // either one joins the number to the text.
        Strings.LOADING_SUBMISSION_KILLHERO1 = "撃破: ";
        Strings.LOADING_SUBMISSION_KILLHERO2 = " 回";
        // Same split pattern as above: "倒されずに " + 5 + " 体のヒーローを撃破".
        Strings.LOADING_SUBMISSION_KILLINGSPREE1 = "倒されずに ";
        Strings.LOADING_SUBMISSION_KILLINGSPREE2 = " 体のヒーローを撃破";
        Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE = "タワー1つを無傷で守れ";
        Strings.LOADING_SUBMISSION_SOURCENODAMAGE = "ソースを無傷で守れ";
        Strings.MENU_ABOUT = "情報";
        Strings.MENU_ABOUT_THIS_GAME = "このゲームについて";
        Strings.MENU_ACTIVE = "有効";
        // {0} takes a number and the % sign is literal, so 20 yields "VIPパス有効: 宝箱が20%早く開く".
        // MENU_GETVIPPASS uses the same kind of slot.
        Strings.MENU_ACTIVEVIPPASS = "VIPパス有効: 宝箱が{0}%早く開く";
        Strings.MENU_ANOTHER_UNLOCK = "別の宝箱を解錠中です";
        Strings.MENU_ARENAS = "アリーナ";
        Strings.MENU_BACK = "戻る";
        Strings.MENU_BUY = "購入";
        Strings.MENU_BUY_NOW = "今すぐ購入";
        Strings.MENU_CAMPAIGN = "キャンペーン";
        Strings.MENU_CARD = "カード";
        // {0} is a card count: 10 gives "解放まであと10枚". The upgrade text below works the same way.
        Strings.MENU_CARDS_TO_UNLOCK = "解放まであと{0}枚";
        Strings.MENU_CARDS_TO_UPGRADE = "強化まであと{0}枚";
        Strings.MENU_CARD_INFO = "情報";
        Strings.MENU_CHANGE_LANGUAGE = "言語を変更";
        Strings.MENU_CHRISTIMAS_SPECIAL = "クリスマス特別";
        Strings.MENU_CRYSTALS_DAILY = "クリスタルを毎日";
        Strings.MENU_CRYSTALS_NOW = "クリスタルを今すぐ";
        Strings.MENU_CRYSTALS_TOTAL = "クリスタル合計";
        Strings.MENU_DAYS = "日";
        Strings.MENU_DESTROY_ENEMY_SOURCE = "敵のソースを破壊";
        Strings.MENU_DOWNLOAD_IT = "ダウンロード！";
        Strings.MENU_ENEMIES = "敵";
        // {0} appears after 残り and a space. This string does not fix what kind of value is
        // substituted there.
        Strings.MENU_EXPIRES_IN = "残り {0}";
        Strings.MENU_FASTER_CHEST = "宝箱が早く開く";
        Strings.MENU_FEATURED = "おすすめ";
        Strings.MENU_FREE_CHEST = "無料宝箱";
        Strings.MENU_FREE_CRYSTALS = "無料クリスタル";
        Strings.MENU_GETVIPPASS = "VIPパスで宝箱が{0}%早く開く";
        Strings.MENU_GET_MORE = "もっと入手";
        Strings.MENU_GET_MORE_PREMIUM = "クリスタルを入手";
        Strings.MENU_HERO_UNLOCKED = "ヒーロー解放！";
        Strings.MENU_HIGHER_SCORE = "高得点を取れ";
        Strings.MENU_HOW_TO_WIN = "勝利条件";
        Strings.MENU_JOYSTICK_POPUP = "ヒーローの操作方法を選んでください";
        Strings.MENU_JOYSTICK_POPUP_JOYSTICK = "ジョイスティック";
        Strings.MENU_JOYSTICK_POPUP_TOUCH = "タッチ";
        Strings.MENU_LANGUAGE = "言語";
        Strings.MENU_LEVEL = "レベル ";
        Strings.MENU_LEVELUP = "レベルアップ";
        Strings.MENU_MATCHES_LEFT = "試合残り";
        Strings.MENU_MENU = "メニュー";
        // Here {0} sits right before 分, so 3 gives "制限時間3分"; the placeholder carries only the
        // number, not the unit.
        Strings.MENU_MINUTES_LIMIT = "制限時間{0}分";
        Strings.MENU_MINUTES_SKIPPED = "{0}分スキップしました！";
        Strings.MENU_MORE_GAMES = "他のゲーム";
        Strings.MENU_MORE_INFO = "詳細";
        Strings.MENU_MULTIPLAYER = "マルチプレイ";
        Strings.MENU_MUSIC = "音楽";
        Strings.MENU_NEW01 = "新しいヒーローとステージが登場。楽しんでね！";
        Strings.MENU_NEW_CARDS = "新しいカード";
        Strings.MENU_NEW_CARDS_AVAILABLE = "新しいカードがあります！";
        Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION = "ショップに新しいヒーローカード！";
        Strings.MENU_NEXT_AUTO = "次へ";
        Strings.MENU_NOTIFICATION = "通知";
        Strings.MENU_NO_ADS = "広告なし";
        Strings.MENU_OFF = "{0}%オフ";
        // The \n splits the text so that the part holding {0} appears on a second line.
        Strings.MENU_OFFER_ENDS = "終了まで\n@{0}";
        Strings.MENU_OPEN = "開ける";
        Strings.MENU_OPEN_NOW = "今すぐ開ける";
        Strings.MENU_OPTIONS = "設定";
        Strings.MENU_OR = "または";
        Strings.MENU_PLAY_NOW = "プレイ";
        Strings.MENU_POWERUPS = "パワーアップ";
        Strings.MENU_QUIT = "終了";
        Strings.MENU_QUITCONFIRM = "本当に終了しますか？";
        Strings.MENU_QUITPLAY = "Play Gamesからログアウトしますか？";
        Strings.MENU_RENT = "レンタル";
        Strings.MENU_RENTED = "レンタル中";
        Strings.MENU_RENT_TOOLTIP = "このスキンを1試合レンタル";
        Strings.MENU_RESUME = "再開";
        Strings.MENU_SELECTED = "選択中";
        Strings.MENU_SELECT_ITEM_SHORT = "選択";
        Strings.MENU_SELECT_MAP = "選択";
        Strings.MENU_SKIN_BUFFS = "スキンでステータスボーナス";
        Strings.MENU_SKIN_UNLOCKED = "スキン解放！";
        Strings.MENU_SKIP_MINUTES = "動画を見て{0}分スキップ";
        Strings.MENU_SOUND = "サウンド";
        Strings.MENU_SPECIAL_OFFER = "特別オファー";
        // {0} follows a space, so stage 4 gives "ステージ 4". POPUP_MAPS_AMOUNT instead puts {0}
        // before the word with no space.
        Strings.MENU_STAGE = "ステージ {0}";
        Strings.MENU_SUBMISSIONS = "サブミッション";
        Strings.MENU_SUBSCRIPTION = "定期購入";
        Strings.MENU_TAP_TO_OPEN = "タップで開ける";
        Strings.MENU_UNLOCK = "解錠";
        Strings.MENU_UNLOCKALL_VIDEO = "動画を見てすべての宝箱を開ける";
        Strings.MENU_UNLOCKNOW = "今すぐ解放";
        Strings.MENU_UNLOCK_ALL_HEROES = "全ヒーロー解放";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL = "全ヒーロー解放で{0}クリスタルプレゼント";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT = "+{0}クリスタル";
        Strings.MENU_UNLOCK_ALL_HEROES_SUB = "ヒーローパス";
        Strings.MENU_UNLOCK_ALL_MAPS = "全ステージ解放";
        Strings.MENU_UNLOCK_HERO_PILLBUG = "Pillbugを解放";
        Strings.MENU_UPDATE_3_BADGE = "バッジを集めてバッジ宝箱を開けよう";
        Strings.MENU_UPDATE_3_CHEST = "カードがいっぱいの新しい宝箱";
        Strings.MENU_UPDATE_3_ENJOY = "楽しんでね！";
        Strings.MENU_UPDATE_3_HEROES = "カードでヒーローを強化";
        Strings.MENU_UPDATE_3_NEWS = "アリーナ、宝箱、ヒーローカード";
        Strings.MENU_UPDATE_3_NEWS_TITLE = "新着情報";
        Strings.MENU_UPDATE_3_REWARD_TEXT = "おかえりなさいプレゼント";
        Strings.MENU_UPDATE_3_REWARD_TITLE = "報酬";
        Strings.MENU_UPDATE_3_TITLE = "大型アップデート";
        Strings.MENU_UPDATE_3_WELCOME_BACK = "おかえりなさい";
        Strings.MENU_UPGRADE = "強化";
        Strings.MENU_UPGRADE_AVAILABLE = "強化できます！";
        Strings.MENU_VIDEOS_AVAILABLE = "視聴可能な動画";
        Strings.MENU_VIPPASS = "VIPパス";
        Strings.MENU_WATCH_VIDEO_TO_UNLOCK_CHEST = "動画を見て早く開ける";
        Strings.MULTIPLAYER_ALTAR_TIP = "アイテムは祭壇で購入できます。";
        Strings.MULTIPLAYER_BLUE_TEAM = "青チーム";
        Strings.MULTIPLAYER_CONNECT = "接続";
        Strings.MULTIPLAYER_EXTRA_TIME = "延長戦！";
        Strings.MULTIPLAYER_GAME_STARTING = "まもなく開始...";
        Strings.MULTIPLAYER_HEROES_LIST = "ヒーロー";
        Strings.MULTIPLAYER_HOLD_FOR_INFO = "長押しで情報";
        Strings.MULTIPLAYER_INVITE = "招待";
        Strings.MULTIPLAYER_MAX = "最大";
        Strings.MULTIPLAYER_MSG_CANT_CONNECT = "サーバーに接続できません。";
        Strings.MULTIPLAYER_MSG_CONNECTING = "接続中...";
        Strings.MULTIPLAYER_NEXT_LEVEL = "次のレベル";
        Strings.MULTIPLAYER_NICKNAME = "ニックネーム";
        Strings.MULTIPLAYER_NICKNAME_INFO = "他のプレイヤーに表示される名前";
        Strings.MULTIPLAYER_NICKNAME_INVALID = "無効なニックネームです。";
        Strings.MULTIPLAYER_PAUSED = "一時停止";
        Strings.MULTIPLAYER_PLAYERNAME_WAITING = "待機中...";
        Strings.MULTIPLAYER_PLAYER_LIST = "プレイヤー";
        Strings.MULTIPLAYER_POST_MATCH_NEXT = "次へ";
        Strings.MULTIPLAYER_READY = "準備完了";
        Strings.MULTIPLAYER_RED_TEAM = "赤チーム";
        // A trailing space follows the ellipsis, so anything appended stays separated from it.
        Strings.MULTIPLAYER_SEARCH_MATCH = "対戦相手を検索中... ";
        Strings.MULTIPLAYER_SELECT_SKIN = "スキンを選択";
        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE = "このスキンにはヒーローが必要です。購入しますか？";
        Strings.MULTIPLAYER_SKIN_LIST = "スキン";
        // Ends with a colon and a space, so a name or label appended to it reads as "タップで参加: "
        // followed by that value.
        Strings.MULTIPLAYER_TAP_CHOOSE = "タップで参加: ";
        Strings.MULTIPLAYER_TIME_BUFF = "ヒーローが強化された！";
        Strings.MULTIPLAYER_TIME_REMAINING = "残り時間";
        Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS = "他のプレイヤーを待っています...";
        Strings.MULTIPLAYER_WATCH_VIDEO = "動画を見る";
        Strings.NOTIFICATION_BADGE_REMINDER = "バッジ宝箱が開けられます！";
        Strings.NOTIFICATION_CHEST_READY = "宝箱が開けられます！";
        Strings.NOTIFICATION_CHEST_REMINDER = "宝箱の解錠を忘れずに！";
        Strings.NOTIFICATION_FREECHEST_READY = "無料宝箱の準備ができました！";
        Strings.ORBS_NOTENOUGH = "オーブが足りません。";
        Strings.PAUSE_CHARACTERS = "ヒーロー";
        Strings.PAUSE_CURRENT_LEVEL = "現在のレベル";
        Strings.PAUSE_HINT = "ヒント";
        Strings.PAUSE_NEXT_LEVEL = "次のレベル";
        Strings.PAUSE_STATS = "ステータス";
        Strings.PAUSE_TUTORIAL_HINT = "矢印に従って敵のタワーを破壊しよう。";
        Strings.PAUSE_USE_SKILL_POINT = "ポイントを使ってスキルを強化";
        Strings.PAUSE_YOUR_MISSION = "ミッション";
        // All three post-match texts start with a space and carry no number, so a count goes in
        // front: 7 gives "7 ヒーロー撃破".
        Strings.PM_HEROES_KILLED = " ヒーロー撃破";
        Strings.PM_MINIONS_KILLED = " ミニオン撃破";
        Strings.PM_TOWERS_DESTROYED = " タワー破壊";
        Strings.POPUP_ADSFORCARDS = "無料カード";
        Strings.POPUP_ADSFORCARDSDESC = "動画を見てヒーローカードを入手";
        Strings.POPUP_ADSFORITEMS = "無料アイテム";
        Strings.POPUP_ADSFORITEMSDESC = "動画を見てアイテムを入手";
        Strings.POPUP_BOOSTHERO = "ヒーローを強化";
        Strings.POPUP_BUY = "購入";
        Strings.POPUP_CANCEL = "キャンセル";
        Strings.POPUP_CHEST_NEWCHEST = "新しい宝箱！";
        Strings.POPUP_CHEST_SLOTS = "空きスロット";
        Strings.POPUP_CHEST_SLOTS_FULL_TEXT = "宝箱スロットがいっぱいです。このまま遊ぶと宝箱はもらえません。";
        Strings.POPUP_CHEST_SLOTS_FULL_TITLE = "スロットが満杯";
        Strings.POPUP_CLAIM = "受け取る";
        // {0} sits before クリスタル: 100 gives "ボーナス100クリスタル".
        // MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT puts a literal plus sign in front of the same
        // kind of slot.
        Strings.POPUP_CRYSTALS_BONUS = "ボーナス{0}クリスタル";
        Strings.POPUP_DAILYREWARDS = "デイリー報酬";
        Strings.POPUP_DAILYREWARDSDESC = "毎日ログインして豪華報酬";
        // {0} follows ゴールド2倍 directly with no separator, so whatever is substituted is appended
        // right after 倍.
        Strings.POPUP_DOUBLEGOLDREWARDS = "ゴールド2倍{0}";
        Strings.POPUP_DOUBLEREWARD = "報酬2倍";
        Strings.POPUP_EXTRAREWARDCONFIRMATION = "動画を見て報酬を2倍にする？";
        Strings.POPUP_FREECHESTVIDEOCONFIRMATION = "動画を見て{0}を今すぐ開ける？";
        Strings.POPUP_FREE_CRYSTAL = "無料クリスタル";
        // Here {0} ends a time phrase before までの, while POPUP_HELPINDONESIA_SUB puts its own {0}
        // after a colon. The two are separate strings, each formatted on its own.
        Strings.POPUP_HELPINDONESIA_DESC = "{0}までの購入がインドネシアの被災者支援になります。";
        Strings.POPUP_HELPINDONESIA_SUB = "結果発表: {0}";
        Strings.POPUP_HELPINDONESIA_TITLE = "インドネシア支援";
        Strings.POPUP_LEVELUPFASTER = "もっと早くレベルアップ";
        Strings.POPUP_MAPS_AMOUNT = "{0}ステージ";
        Strings.POPUP_OK = "OK";
        Strings.POPUP_RECEIVED = "{0}を獲得！";
        Strings.POPUP_SEND = "送信";
        Strings.POPUP_UNLOCK_ALL_MAPS = "今すぐ全ステージをプレイ:";
        Strings.POSTMATCH_ALL_QUESTS = "全クエスト";
        Strings.POSTMATCH_DEATHS = "デス";
        Strings.POSTMATCH_DEFEAT = "敗北";
        Strings.POSTMATCH_FEWER_DEATHS = "最少デス";
        Strings.POSTMATCH_HERO_KILLS = "ヒーロー撃破";
        Strings.POSTMATCH_MATCH_DURATION = "試合時間";
        Strings.POSTMATCH_MINION_KILLS = "ミニオン撃破";
        Strings.POSTMATCH_MOST_HERO_KILLS = "最多ヒーロー撃破";
        Strings.POSTMATCH_MOST_STRUCTURES_DESTROYED = "最多建物破壊";
        Strings.POSTMATCH_PLAYED_MATCH = "試合参加";
        Strings.POSTMATCH_REWARD = "報酬";
        // POSTMATCH_REWARD and POSTMATCH_REWARDS hold the same word, since Japanese does not mark
        // the plural here. They remain separate members.
        Strings.POSTMATCH_REWARDS = "報酬";
        Strings.POSTMATCH_STRUCTURES_DESTROYED = "建物破壊";
        Strings.POSTMATCH_TOTAL = "合計";
        Strings.POSTMATCH_VICTORY = "勝利";
        Strings.POSTMATCH_VICTORYBONUS = "勝利ボーナス";
        Strings.POSTMATCH_XP = "XP";
        Strings.POSTMATCH_XP_EARNED = "獲得XP";
        Strings.SKILL_EFFECT_ARMOR = "アーマー";
        Strings.SKILL_EFFECT_DAMAGE = "ダメージ";
        Strings.SKILL_EFFECT_HP = "HP";
        Strings.SKILL_EFFECT_MOVEMENT = "移動速度";
        Strings.SKILL_EFFECT_RANGE = "射程";
        Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE = "タワー無傷";
        Strings.STAGES_SUBMISSION_DOMINANCE = "制圧";
        Strings.STAGES_SUBMISSION_INVENCIBILITY = "無敵";
        Strings.STAGES_SUBMISSION_KEEPTOWERS = "タワー防衛";
        // Stage-list version of the kill-count pair: "ヒーロー撃破 " + 2 + " 回". The killing-spree text
        // below is a single prefix ending in a colon rather than a pair.
        Strings.STAGES_SUBMISSION_KILLHERO1 = "ヒーロー撃破 ";
        Strings.STAGES_SUBMISSION_KILLHERO2 = " 回";
        Strings.STAGES_SUBMISSION_KILLINGSPREE = "連続撃破: ";
        Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE = "タワー1つ無傷";
        Strings.STAGES_SUBMISSION_SOURCENODAMAGE = "ソース無傷";
        Strings.STATS_PERMANENT_EQUIPMENT = "永続装備";
        Strings.TAPJOY_SHOWOFFERWALL = "無料オファー";
        Strings.TRIAL_HERO_NOT_OWNED = "このヒーローはまだ持っていません。";
        Strings.TRIAL_OFFER_DESCRIPTION = "このヒーローを無料で試そう！";
        // Ends with a colon and a line break, so text appended to it begins on a new line.
        // TRIAL_TRIAL_OVER_02 is a separate sentence.
        Strings.TRIAL_TRIAL_OVER_01 = "お試し期間が終了しました:\n";
        Strings.TRIAL_TRIAL_OVER_02 = "購入して引き続き遊ぼう！";
        Strings.TUTO_INTERFACE_HERO_RANGED = "遠距離ヒーローは離れて攻撃します。味方の後ろに置こう！";
        Strings.TUTO_INTERFACE_ITEMNEW1 = "試合に持ち込むパワーアップを選ぼう。";
        Strings.TUTO_INTERFACE_SKIN1 = "ヒーローはスキンを着られます。ここをタップ！";
        Strings.TUTO_INTERFACE_SKIN2 = "スキンを選んで見た目を変えよう。";
        Strings.TUTO_LESSON_ATTACK = "敵をタップして攻撃しよう。";
        Strings.TUTO_LESSON_ATTACK_JOYSTICK = "敵の近くで攻撃ボタンを押そう。";
        Strings.TUTO_LESSON_CASTSKILL = "ターゲットをタップしてスキル発動。";
        Strings.TUTO_LESSON_CASTSKILL_FAILED = "外れた！もう一度スキルを使おう。";
        Strings.TUTO_LESSON_CHANGEHERO_COMPLETED = "いいね！ヒーローはいつでも切り替えられます。";
        Strings.TUTO_LESSON_SELECTSKILL = "スキルアイコンをタップして選択。";
        Strings.TUTO_LESSON_TOWER = "敵のタワーを破壊せよ！";
        Strings.TUTO_LESSON_TOWER_WARN = "注意！タワーの攻撃は強力です。ミニオンを先に行かせよう。";
        Strings.TUTO_LESSON_WALK = "地面をタップしてヒーローを移動。";
        Strings.TUTO_LESSON_WALK_COMPLETED = "よくできました！";
        Strings.TUTO_LESSON_WALK_JOYSTICK = "ジョイスティックでヒーローを移動。";
        Strings.TUTO_REFUND_POWERUPS = "古いパワーアップを返却しました:";
        Strings.TUTO_WELCOME = "ようこそ、指揮官！基本を学ぼう。";

        // SetArrays receives seven positional arguments. The first holds fourteen groups of five:
        // a hero summary, then four skill lines. The second holds nine stat labels. The third
        // holds thirteen triples of item name, effect and usage tip. The fourth holds a
        // training-map name and its hint, then seven map names, then six gameplay hints. The fifth
        // holds eight arena names and the sixth seven chest names; the last argument is null.
        // Nothing is keyed, so inserting or dropping one entry moves every later entry in that
        // array to a different index.
        Strings.SetArrays(new string[]
        {
            "接近戦で真価を発揮する荒々しい戦士。",
            "前方の敵すべてに重い一撃。", "範囲に跳び込みダメージとスタン。", "数秒間で素早く回復。", "激怒してアーマーとダメージが上昇。",
            "味方を守り癒す聖騎士。",
            "剣を振り回し周囲の敵を攻撃。", "閃光で周囲の敵をスタン。", "味方ヒーローを回復。", "飛び立ち着地時に攻撃。",
            "遠くから狙う必殺の狩人。",
            "正確な長距離射撃。", "突進して敵を切り裂く。", "巣を投げて敵を刺し続ける。", "命を吸う短剣を投げる。",
            "砂を操る砂漠の女王。",
            "敵の命を吸って自分を回復。", "敵を呪い減速させる。", "嵐を呼び範囲にダメージ。", "砂の戦士を召喚。",
            "敵の精神を喰らう生物。",
            "敵に寄生し継続ダメージ。", "敵をスタンさせダメージ。", "味方を繋ぎアーマーを上昇。", "敵を押し潰すブラックホールを開く。",
            "決して本当には死なない火の鳥。",
            "敵を炎上させる。", "炎の壁を作る。", "周囲の味方を回復。", "倒れても灰から復活。",
            "爆発物が大好きな発明家。",
            "敵の間を跳ねるチャクラムを投げる。", "範囲で爆発する火炎弾を投げる。", "目をくらませスタンさせる爆弾。", "地中に潜り敵の足元から出現。",
            "巨大な剣を持つ恐れ知らずの騎士。",
            "敵のアーマーを下げる強打。", "突進して敵を吹き飛ばす。", "加速して敵を突破。", "空から巨大な剣を落とす。",
            "霊を従える古の皇帝。",
            "気の波動を放つ。", "味方を鼓舞しダメージを上昇。", "霊体となり攻撃を無効化。", "幽霊戦士の軍団を呼び出す。",
            "虚空を歩く俊敏な弓使い。",
            "ターゲットを毒に侵す矢。", "短い距離をテレポート。", "範囲に矢の雨を降らせる。", "敵を減速させ傷つけるポータルを開く。",
            "嵐と雷の悪魔。",
            "敵に雷を落とす。", "空気を帯電させ周囲にダメージ。", "敵を減速させるつむじ風を呼ぶ。", "敵を引き裂く猛烈な嵐。",
            "大地を揺るがす巨漢。",
            "地面から一列に棘が突き出る。", "敵をスタンさせる岩を投げる。", "周囲の地面を噴火させる。", "大地を揺らしアーマーとダメージが上昇。",
            "戦いに生きる野生の闘士。",
            "地面を叩き周囲の敵をスタン。", "敵に向かって突進。", "与えたダメージの一部で回復。", "狂戦士化し速く強く攻撃。",
            "戦いのために造られた戦闘マシン。",
            "エネルギーパルスを発射。", "敵を撃つドローンを展開。", "自身のアーマーを強化。", "システムを過負荷にし速度とダメージを上昇。",
        },
        new string[] { "ダメージ", "クールダウン", "持続時間", "半径", "回復", "減速", "スタン", "アーマー", "速度" },
        new string[]
        {
            "回復ポーション", "HPを即座に回復。", "HPが少ない時に使おう。",
            "再生ポーション", "HPを徐々に回復。", "長い戦いの前に飲もう。",
            "地震の巻物", "地面を揺らし敵をスタン。", "ミニオンの群れに有効。",
            "絡みつく根", "敵をその場に拘束。", "敵を逃がさない。",
            "テレポートの巻物", "ヒーローを祭壇に戻す。", "ピンチの時に脱出。",
            "戦の角笛", "一定時間ダメージ上昇。", "タワー攻撃の前に使おう。",
            "戦旗", "周囲の味方のアーマー上昇。", "チームを近くに集めよう。",
            "力のエリクサー", "回復してダメージ上昇。", "戦闘中に最適。",
            "聖域のトーテム", "味方を回復しアーマー上昇。", "タワーの近くに置こう。",
            "戦士のアミュレット", "常にダメージとアーマー上昇。", "試合中ずっと有効。",
            "再生の指輪", "常にHPを徐々に回復。", "試合中ずっと有効。",
            "旅人のブーツ", "移動速度上昇。", "レーンに早く着ける。",
            "衝撃爆弾", "爆発して敵をスタン。", "敵の集団に投げよう。",
        },
        new string[]
        {
            "訓練場", "矢印に従って敵のタワーを破壊しよう。",
            "緑の谷", "霧の森", "灼熱の砂漠", "氷の峰", "暗黒の沼", "溶岩の原", "天空の神殿",
            "ヒーローのスキルをこまめに強化しよう。", "タワーを壊してレーンを押し上げよう。", "何としてもソースを守れ。",
            "アイテムは適切なタイミングで使おう。", "ヒーローを切り替えて他のレーンを守ろう。", "ミニオンがタワーの攻撃を引き受ける。",
        },
        new string[] { "訓練アリーナ", "森のアリーナ", "砂漠のアリーナ", "氷のアリーナ", "火山のアリーナ", "遺跡のアリーナ", "天空のアリーナ", "王者のアリーナ" },
        new string[] { "無料宝箱", "バッジ宝箱", "木の宝箱", "銀の宝箱", "金の宝箱", "王家の宝箱", "動画宝箱" },
        null);
    }
}
