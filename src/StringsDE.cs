// German text.
public static class StringsDE
{
    /// <summary>
    /// Fills the shared Strings fields with German text by plain assignment. Nothing is read or
    /// checked, so a call overwrites whatever text those fields held before. Any field not assigned
    /// here keeps its earlier value. The single-value fields are set first, and SetArrays then
    /// receives all the grouped lists in one call at the end.
    /// </summary>
    public static void LoadLanguage()
    {
        // The \n escape puts a line break into the text, so the thanks start on a second line
        // wherever the string is shown unchanged.
        Strings.ABOUT = "Führe deine Helden, erobere die Pfade und zerstöre die feindliche Quelle.\nDanke fürs Spielen!";
        // Achievement titles follow. Each field gets its own literal, so changing one title never
        // changes another, even where the German words overlap.
        Strings.ACHIEVEMENT_BLITZKRIEG = "Blitzangriff";
        Strings.ACHIEVEMENT_BOSSMAP_1 = "Erster Boss besiegt";
        Strings.ACHIEVEMENT_BOSSMAP_2 = "Zweiter Boss besiegt";
        Strings.ACHIEVEMENT_BOSSMAP_3 = "Dritter Boss besiegt";
        Strings.ACHIEVEMENT_BOSSMAP_4 = "Vierter Boss besiegt";
        Strings.ACHIEVEMENT_BOSSMAP_5 = "Fünfter Boss besiegt";
        Strings.ACHIEVEMENT_BOSSMAP_6 = "Sechster Boss besiegt";
        Strings.ACHIEVEMENT_BOSSMAP_7 = "Siebter Boss besiegt";
        Strings.ACHIEVEMENT_BOSSMAP_8 = "Achter Boss besiegt";
        // This numbered series writes the field's number suffix as a Roman numeral in the text.
        // For example, ALL_4 gives Bossjäger IV and ALL_8 gives Bossjäger VIII.
        Strings.ACHIEVEMENT_BOSSMAP_ALL_2 = "Bossjäger II";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_3 = "Bossjäger III";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_4 = "Bossjäger IV";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_5 = "Bossjäger V";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_6 = "Bossjäger VI";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_7 = "Bossjäger VII";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_8 = "Bossjäger VIII";
        // Vorherrschaft also appears as STAGES_SUBMISSION_DOMINANCE further down. Both are
        // separate literals, so keeping the two in step means editing both.
        Strings.ACHIEVEMENT_DOMINANCE = "Vorherrschaft";
        Strings.ACHIEVEMENT_GOLD_1 = "Schatzsucher";
        Strings.ACHIEVEMENT_GOLD_2 = "Goldhamster";
        Strings.ACHIEVEMENT_HEROES_1 = "Erstes Blut";
        Strings.ACHIEVEMENT_HEROES_2 = "Heldentöter";
        Strings.ACHIEVEMENT_HEROES_3 = "Heldenjäger";
        Strings.ACHIEVEMENT_HEROES_4 = "Legendentöter";
        Strings.ACHIEVEMENT_INVINCIBILITY = "Unbesiegbar";
        Strings.ACHIEVEMENT_MINIONS_1 = "Schergenschläger";
        Strings.ACHIEVEMENT_MINIONS_2 = "Schergenbrecher";
        Strings.ACHIEVEMENT_MINIONS_3 = "Schergenvernichter";
        Strings.ACHIEVEMENT_MINIONS_4 = "Schergenauslöscher";
        Strings.ACHIEVEMENT_TOWERS_1 = "Turmbrecher";
        Strings.ACHIEVEMENT_TOWERS_2 = "Turmzerstörer";
        Strings.ACHIEVEMENT_TOWERS_3 = "Belagerungsmeister";
        Strings.ACHIEVEMENT_TOWERS_4 = "Festungsfluch";
        Strings.ACHIEVEMENT_TUTORIAL = "Bereit zum Kampf";
        Strings.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR = "Geisterkaiser freigeschaltet";
        Strings.ACHIEVEMENT_UNLOCK_PILLBUG = "Pillbug freigeschaltet";
        Strings.ACHIEVEMENT_UNLOCK_REDSTORM = "Red Storm freigeschaltet";
        Strings.ACHIEVEMENT_UNLOCK_SHADECOUNTESS = "Schattengräfin freigeschaltet";
        Strings.ACHIEVEMENT_UNLOCK_SUNBIRD = "Sonnenvogel freigeschaltet";
        // The ADCOLONY fields hold the text around a rewarded video offer: a question, a not-ready
        // notice, a button label and a receipt line.
        Strings.ADCOLONY_CONFIRMATION = "Ein Video für Gratis-Kristalle ansehen?";
        Strings.ADCOLONY_NOTREADY = "Gerade kein Video verfügbar. Versuch es später.";
        Strings.ADCOLONY_PLAYVIDEO = "Video ansehen";
        // The leading space makes this a suffix. A count placed in front, such as 50, reads as 50
        // Kristalle erhalten! Without the space, the number and the first word would run together.
        Strings.ADCOLONY_RECEIVED = " Kristalle erhalten!";
        // These four texts form one prompt: a message, a title, and the Ja and Nein answers. They
        // are kept as separate fields, so each can go on its own label.
        Strings.ANDROID_DATE_TIME_WARN_MESSAGE = "Bitte aktiviere automatisches Datum und Uhrzeit in den Einstellungen.";
        Strings.ANDROID_DATE_TIME_WARN_NO = "Nein";
        Strings.ANDROID_DATE_TIME_WARN_TITLE = "Datum und Uhrzeit";
        Strings.ANDROID_DATE_TIME_WARN_YES = "Ja";
        Strings.BACK_TO_MENU = "Match verlassen und zum Menü zurück?";
        // This also starts with a space, so it reads correctly only when appended to an earlier
        // sentence. For example, Nicht genug Gold. followed by this text gives Nicht genug Gold.
        // Mehr kaufen?
        Strings.BUY_MORE = " Mehr kaufen?";
        Strings.CANT_SWITCH_ITEM = "Du kannst den Gegenstand jetzt nicht wechseln.";
        // Ends with a colon and a space, so a name or number can follow directly. COMPLETE_STAGE
        // holds the same German text, but the two fields are independent, so editing one leaves
        // the other unchanged.
        Strings.COMPLETE_LEVEL = "Schließe Stufe ab: ";
        Strings.COMPLETE_STAGE = "Schließe Stufe ab: ";
        Strings.COMPLETE_TUTORIAL = "Schließe das Tutorial ab";
        Strings.CRYSTALS = "Kristalle";
        Strings.CRYSTALS_NOTENOUGH = "Nicht genug Kristalle.";
        // This is not prose but the standard .NET culture name for German as used in Germany. A
        // CultureInfo built from it writes the decimal 1.5 as 1,5, with a comma as the decimal
        // separator.
        Strings.CULTURE_NAME = "de-DE";
        // Trailing colon and space: a hero name appended here yields Verbündeter Held getötet:
        // followed by that name. EVENT_FEEDBACK_ENEMY_HERO_KILLED uses the same pattern.
        Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED = "Verbündeter Held getötet: ";
        // Leading space: the hero name goes in front, so a name followed by this text reads as
        // that name plus ist aufgestiegen!
        Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP = " ist aufgestiegen!";
        Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK = "Deine Quelle wird angegriffen!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED = "Dein Turm wurde zerstört!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK = "Dein Turm wird angegriffen!";
        Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED = "Feindlicher Held getötet: ";
        Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED = "Feindlicher Turm zerstört!";
        // Another suffix with a leading space. A number in front, such as 2, gives 2
        // Fertigkeitspunkte.
        Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL = " Fertigkeitspunkte";
        // Unlike the level-up suffix, this text starts with no space. Whatever goes before it must
        // end with its own space for the result to read as Name kehrt zum Altar zurück. The
        // _PLAYER variant is a complete phrase with nothing joined to it.
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR = "kehrt zum Altar zurück.";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER = "Rückkehr zum Altar...";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED = "Dein Held wurde getötet!";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP = "Dein Held ist aufgestiegen!";
        Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT = "Die Zeit läuft ab!";
        Strings.FEEDBACK_CONNECTION_FAIL = "Verbindung fehlgeschlagen. Bitte erneut versuchen.";
        // {0} is a composite format slot. string.Format(FEEDBACK_DESC, value) puts the value in
        // place of {0}. Any literal brace added to such a string must be doubled, or formatting
        // fails.
        Strings.FEEDBACK_DESC = "Gefällt dir {0}? Sag uns deine Meinung!";
        Strings.FEEDBACK_RATE = "Spiel bewerten";
        Strings.FEEDBACK_SUCCESS = "Danke für dein Feedback!";
        // This string has two slots, {0} and {1}. Formatting it with fewer than two arguments
        // makes string.Format throw a FormatException, so a changed text must keep both slots,
        // though their order in the sentence may change.
        Strings.FEEDBACK_SUCCESS_REVIEW = "Danke! Bewertest du {0} im {1}?";
        Strings.FEEDBACK_SUGESTION = "Schreib hier deinen Vorschlag...";
        Strings.FEEDBACK_TITLE = "Feedback";
        Strings.FREE_HERO = "Gratis-Held";
        Strings.FREE_HERO_WARN = "Gratis-Helden wechseln jeden Tag.";
        Strings.FREE_NEXT_HERO = "Nächster Gratis-Held";
        Strings.GOLD = "Gold";
        Strings.GOLD_NOTENOUGH = "Nicht genug Gold.";
        Strings.HERO_NEW = "Neu!";
        // The trailing space separates the abbreviation from the level value appended after it.
        // For example, level 5 reads St. 5.
        Strings.HUD_LV = "St. ";
        Strings.IAP_ALREADY_OWNED = "Du besitzt diesen Gegenstand bereits.";
        Strings.IAP_CONVERSIONERROR = "Umtausch fehlgeschlagen. Bitte erneut versuchen.";
        // Starts with the percent sign, so only the number goes in front: 30 followed by this text
        // gives 30% Rabatt. MENU_OFF, by contrast, carries its own {0} slot and must go through
        // string.Format.
        Strings.IAP_DISCOUNT = "% Rabatt";
        Strings.IAP_FAIL = "Kauf fehlgeschlagen.";
        Strings.IAP_FREE = "Gratis";
        Strings.IAP_RESTORE = "Käufe wiederherstellen";
        Strings.IAP_RESTORED = "Käufe wiederhergestellt.";
        Strings.IAP_SUB_FAIL = "Abo fehlgeschlagen.";
        Strings.IAP_SUCCESS = "Kauf erfolgreich!";
        Strings.IAP_TRY_FREE = "Gratis testen";
        Strings.IAP_WAITING = "Bitte warten...";
        Strings.INGAME_STORE = "Shop";
        Strings.ITEMPACKAGE_ATTACKERS_PACK = "Angreiferpaket";
        Strings.ITEMPACKAGE_HEALERS_KIT = "Heilerset";
        Strings.ITEMPACKAGE_LEADER_REGALIA = "Insignien des Anführers";
        // ITEM_MAX and MULTIPLAYER_MAX hold the same word in separate fields, so each must be
        // edited on its own.
        Strings.ITEM_MAX = "Max";
        Strings.LOADING = "Lädt";
        // The LOADING_MISSION texts state the goal of each match type, and the LOADING_SUBMISSION
        // texts state side goals. All are complete phrases except the split kill pairs below.
        Strings.LOADING_MISSION_SOURCE = "Zerstöre die feindliche Quelle";
        Strings.LOADING_MISSION_SURVIVAL = "Überlebe, bis die Zeit abläuft";
        Strings.LOADING_MISSION_TIMEATTACK = "Zerstöre die feindliche Quelle, bevor die Zeit abläuft";
        Strings.LOADING_MISSION_TUTORIAL = "Tutorial";
        Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE = "Gewinne, ohne einen Turm zu verlieren";
        Strings.LOADING_SUBMISSION_DOMINANCE = "Zerstöre alle feindlichen Türme";
        Strings.LOADING_SUBMISSION_INVENCIBILITY = "Gewinne, ohne dass deine Helden sterben";
        Strings.LOADING_SUBMISSION_KEEPTOWERS = "Halte alle deine Türme";
        // KILLHERO1 and KILLHERO2 are two halves that wrap a value placed between them. Each half
        // carries its own space at the join, so the inserted value must bring no spaces of its
        // own.
        Strings.LOADING_SUBMISSION_KILLHERO1 = "Töte ";
        Strings.LOADING_SUBMISSION_KILLHERO2 = " Mal";
        // This pair is split the same way as the kill pair above. With 5 between the halves, the
        // result is Töte 5 Helden, ohne zu sterben.
        Strings.LOADING_SUBMISSION_KILLINGSPREE1 = "Töte ";
        Strings.LOADING_SUBMISSION_KILLINGSPREE2 = " Helden, ohne zu sterben";
        Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE = "Halte einen Turm unbeschädigt";
        Strings.LOADING_SUBMISSION_SOURCENODAMAGE = "Halte deine Quelle unbeschädigt";
        Strings.MENU_ABOUT = "Info";
        Strings.MENU_ABOUT_THIS_GAME = "Über dieses Spiel";
        Strings.MENU_ACTIVE = "Aktiv";
        // {0} takes the percentage. With 20, the text reads VIP-Pass aktiv: Truhen öffnen 20%
        // schneller. The % after the slot is plain text under composite formatting.
        // MENU_GETVIPPASS follows the same pattern.
        Strings.MENU_ACTIVEVIPPASS = "VIP-Pass aktiv: Truhen öffnen {0}% schneller";
        Strings.MENU_ANOTHER_UNLOCK = "Eine andere Truhe wird geöffnet";
        Strings.MENU_ARENAS = "Arenen";
        Strings.MENU_BACK = "Zurück";
        Strings.MENU_BUY = "Kaufen";
        Strings.MENU_BUY_NOW = "Jetzt kaufen";
        Strings.MENU_CAMPAIGN = "Kampagne";
        Strings.MENU_CARD = "Karte";
        // The count goes in front of Karten. With 10, this reads 10 Karten zum Freischalten, and
        // MENU_CARDS_TO_UPGRADE gives 10 Karten zum Verbessern.
        Strings.MENU_CARDS_TO_UNLOCK = "{0} Karten zum Freischalten";
        Strings.MENU_CARDS_TO_UPGRADE = "{0} Karten zum Verbessern";
        Strings.MENU_CARD_INFO = "Info";
        Strings.MENU_CHANGE_LANGUAGE = "Sprache ändern";
        Strings.MENU_CHRISTIMAS_SPECIAL = "Weihnachtsangebot";
        Strings.MENU_CRYSTALS_DAILY = "Kristalle pro Tag";
        Strings.MENU_CRYSTALS_NOW = "Kristalle sofort";
        Strings.MENU_CRYSTALS_TOTAL = "Kristalle insgesamt";
        Strings.MENU_DAYS = "Tage";
        Strings.MENU_DESTROY_ENEMY_SOURCE = "Zerstöre die feindliche Quelle";
        Strings.MENU_DOWNLOAD_IT = "JETZT LADEN!";
        Strings.MENU_ENEMIES = "Gegner";
        Strings.MENU_EXPIRES_IN = "Läuft ab in {0}";
        Strings.MENU_FASTER_CHEST = "schnellere Truhen";
        Strings.MENU_FEATURED = "Empfohlen";
        Strings.MENU_FREE_CHEST = "Gratis-Truhe";
        Strings.MENU_FREE_CRYSTALS = "Gratis-Kristalle";
        Strings.MENU_GETVIPPASS = "Hol dir den VIP-Pass: Truhen {0}% schneller";
        Strings.MENU_GET_MORE = "Mehr holen";
        Strings.MENU_GET_MORE_PREMIUM = "Mehr Kristalle";
        Strings.MENU_HERO_UNLOCKED = "Held freigeschaltet!";
        Strings.MENU_HIGHER_SCORE = "Hol die höhere Punktzahl";
        Strings.MENU_HOW_TO_WIN = "So gewinnst du";
        Strings.MENU_JOYSTICK_POPUP = "Wie willst du deinen Helden steuern?";
        Strings.MENU_JOYSTICK_POPUP_JOYSTICK = "Joystick";
        Strings.MENU_JOYSTICK_POPUP_TOUCH = "Tippen";
        Strings.MENU_LANGUAGE = "Sprache";
        // MENU_LEVEL ends with a space for a number appended after it, while MENU_STAGE uses a {0}
        // slot. Both give Stufe 3 for the value 3, but they need different calls: concatenation
        // for this one, and string.Format for MENU_STAGE.
        Strings.MENU_LEVEL = "Stufe ";
        Strings.MENU_LEVELUP = "Aufsteigen";
        Strings.MENU_MATCHES_LEFT = "Matches übrig";
        Strings.MENU_MENU = "Menü";
        // With 5, MENU_MINUTES_LIMIT gives 5 Minuten Limit and MENU_MINUTES_SKIPPED gives 5
        // Minuten übersprungen!
        Strings.MENU_MINUTES_LIMIT = "{0} Minuten Limit";
        Strings.MENU_MINUTES_SKIPPED = "{0} Minuten übersprungen!";
        Strings.MENU_MORE_GAMES = "Mehr Spiele";
        Strings.MENU_MORE_INFO = "Mehr Infos";
        Strings.MENU_MULTIPLAYER = "Mehrspieler";
        Strings.MENU_MUSIC = "Musik";
        Strings.MENU_NEW01 = "Neue Helden und Stufen sind da. Viel Spaß!";
        Strings.MENU_NEW_CARDS = "neue Karten";
        Strings.MENU_NEW_CARDS_AVAILABLE = "Neue Karten verfügbar!";
        Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION = "Neue Heldenkarten im Shop!";
        Strings.MENU_NEXT_AUTO = "Weiter";
        Strings.MENU_NOTIFICATION = "Benachrichtigungen";
        Strings.MENU_NO_ADS = "Keine Werbung";
        // Carries its own slot before the percent sign, so 25 formats to 25% RABATT. IAP_DISCOUNT
        // is instead a plain suffix that takes the number by concatenation.
        Strings.MENU_OFF = "{0}% RABATT";
        // The \n splits the text into two lines. The value that replaces {0} shows on the second
        // line after the @ character, which string.Format leaves as literal text.
        Strings.MENU_OFFER_ENDS = "Angebot endet in\n@{0}";
        Strings.MENU_OPEN = "Öffnen";
        Strings.MENU_OPEN_NOW = "Jetzt öffnen";
        Strings.MENU_OPTIONS = "Optionen";
        Strings.MENU_OR = "oder";
        Strings.MENU_PLAY_NOW = "Jetzt spielen";
        Strings.MENU_POWERUPS = "Power-ups";
        Strings.MENU_QUIT = "Beenden";
        Strings.MENU_QUITCONFIRM = "Willst du wirklich beenden?";
        Strings.MENU_QUITPLAY = "Von Play Games abmelden?";
        Strings.MENU_RENT = "Mieten";
        Strings.MENU_RENTED = "Gemietet";
        Strings.MENU_RENT_TOOLTIP = "Miete dieses Outfit für ein Match";
        Strings.MENU_RESUME = "Fortsetzen";
        Strings.MENU_SELECTED = "Ausgewählt";
        Strings.MENU_SELECT_ITEM_SHORT = "Wählen";
        // MENU_SELECT_ITEM_SHORT and MENU_SELECT_MAP share the word Wählen in German but remain
        // separate fields.
        Strings.MENU_SELECT_MAP = "Wählen";
        Strings.MENU_SKIN_BUFFS = "Outfits geben Werteboni";
        Strings.MENU_SKIN_UNLOCKED = "Outfit freigeschaltet!";
        // With 15, the text becomes Sieh ein Video, um 15 Minuten zu überspringen. The slot sits
        // mid-sentence, so it reads correctly only with a bare number.
        Strings.MENU_SKIP_MINUTES = "Sieh ein Video, um {0} Minuten zu überspringen";
        Strings.MENU_SOUND = "Ton";
        Strings.MENU_SPECIAL_OFFER = "Sonderangebot";
        Strings.MENU_STAGE = "Stufe {0}";
        Strings.MENU_SUBMISSIONS = "Nebenaufgaben";
        Strings.MENU_SUBSCRIPTION = "Abo";
        Strings.MENU_TAP_TO_OPEN = "Tippen zum Öffnen";
        Strings.MENU_UNLOCK = "Freischalten";
        Strings.MENU_UNLOCKALL_VIDEO = "Sieh ein Video, um alle Truhen zu öffnen";
        Strings.MENU_UNLOCKNOW = "Jetzt freischalten";
        Strings.MENU_UNLOCK_ALL_HEROES = "Alle Helden freischalten";
        // The short form keeps only the count with a plus sign, so 500 gives +500 Kristalle. The
        // long form gives the full sentence ending in 500 Kristalle.
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL = "Schalte alle Helden frei und erhalte {0} Kristalle";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT = "+{0} Kristalle";
        Strings.MENU_UNLOCK_ALL_HEROES_SUB = "Heldenpass";
        Strings.MENU_UNLOCK_ALL_MAPS = "Alle Stufen freischalten";
        Strings.MENU_UNLOCK_HERO_PILLBUG = "Pillbug freischalten";
        // The MENU_UPDATE_3 texts together make one announcement: a title, news lines, a
        // welcome-back line, and a reward title and text. None of them has a slot.
        Strings.MENU_UPDATE_3_BADGE = "Sammle Abzeichen für Abzeichentruhen";
        Strings.MENU_UPDATE_3_CHEST = "Neue Truhen voller Karten";
        Strings.MENU_UPDATE_3_ENJOY = "Viel Spaß!";
        Strings.MENU_UPDATE_3_HEROES = "Verbessere deine Helden mit Karten";
        Strings.MENU_UPDATE_3_NEWS = "Arenen, Truhen und Heldenkarten";
        Strings.MENU_UPDATE_3_NEWS_TITLE = "Neuigkeiten";
        Strings.MENU_UPDATE_3_REWARD_TEXT = "Ein Geschenk zu deiner Rückkehr";
        Strings.MENU_UPDATE_3_REWARD_TITLE = "Belohnung";
        Strings.MENU_UPDATE_3_TITLE = "Großes Update";
        Strings.MENU_UPDATE_3_WELCOME_BACK = "Willkommen zurück";
        Strings.MENU_UPGRADE = "Verbessern";
        Strings.MENU_UPGRADE_AVAILABLE = "Verbesserung verfügbar!";
        Strings.MENU_VIDEOS_AVAILABLE = "Verfügbare Videos";
        Strings.MENU_VIPPASS = "VIP-Pass";
        Strings.MENU_WATCH_VIDEO_TO_UNLOCK_CHEST = "Sieh ein Video, um schneller zu öffnen";
        Strings.MULTIPLAYER_ALTAR_TIP = "Kaufe Gegenstände an deinem Altar.";
        Strings.MULTIPLAYER_BLUE_TEAM = "Blaues Team";
        Strings.MULTIPLAYER_CONNECT = "Verbinden";
        Strings.MULTIPLAYER_EXTRA_TIME = "Verlängerung!";
        Strings.MULTIPLAYER_GAME_STARTING = "Spiel startet...";
        Strings.MULTIPLAYER_HEROES_LIST = "Helden";
        Strings.MULTIPLAYER_HOLD_FOR_INFO = "Halten für Infos";
        Strings.MULTIPLAYER_INVITE = "Einladen";
        Strings.MULTIPLAYER_MAX = "Max";
        Strings.MULTIPLAYER_MSG_CANT_CONNECT = "Keine Verbindung zum Server.";
        Strings.MULTIPLAYER_MSG_CONNECTING = "Verbinde...";
        Strings.MULTIPLAYER_NEXT_LEVEL = "Nächste Stufe";
        Strings.MULTIPLAYER_NICKNAME = "Spitzname";
        Strings.MULTIPLAYER_NICKNAME_INFO = "Der Name, den andere Spieler sehen";
        Strings.MULTIPLAYER_NICKNAME_INVALID = "Ungültiger Spitzname.";
        Strings.MULTIPLAYER_PAUSED = "Pausiert";
        Strings.MULTIPLAYER_PLAYERNAME_WAITING = "Warte...";
        Strings.MULTIPLAYER_PLAYER_LIST = "Spieler";
        Strings.MULTIPLAYER_POST_MATCH_NEXT = "Weiter";
        Strings.MULTIPLAYER_READY = "Bereit";
        Strings.MULTIPLAYER_RED_TEAM = "Rotes Team";
        Strings.MULTIPLAYER_SEARCH_MATCH = "Suche Match... ";
        Strings.MULTIPLAYER_SELECT_SKIN = "Outfit wählen";
        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE = "Für dieses Outfit brauchst du den Helden. Helden kaufen?";
        Strings.MULTIPLAYER_SKIN_LIST = "Outfits";
        Strings.MULTIPLAYER_TAP_CHOOSE = "Tippen zum Beitreten: ";
        Strings.MULTIPLAYER_TIME_BUFF = "Die Helden sind jetzt stärker!";
        Strings.MULTIPLAYER_TIME_REMAINING = "Restzeit";
        Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS = "Warte auf andere Spieler...";
        Strings.MULTIPLAYER_WATCH_VIDEO = "Video ansehen";
        // The NOTIFICATION texts are complete sentences with no slots or leading spaces, so each
        // can be shown unchanged.
        Strings.NOTIFICATION_BADGE_REMINDER = "Deine Abzeichentruhe ist bereit!";
        Strings.NOTIFICATION_CHEST_READY = "Deine Truhe kann geöffnet werden!";
        Strings.NOTIFICATION_CHEST_REMINDER = "Vergiss nicht, deine Truhe zu öffnen!";
        Strings.NOTIFICATION_FREECHEST_READY = "Deine Gratis-Truhe ist bereit!";
        Strings.ORBS_NOTENOUGH = "Nicht genug Kugeln.";
        Strings.PAUSE_CHARACTERS = "Helden";
        Strings.PAUSE_CURRENT_LEVEL = "Aktuelle Stufe";
        Strings.PAUSE_HINT = "Tipp";
        Strings.PAUSE_NEXT_LEVEL = "Nächste Stufe";
        Strings.PAUSE_STATS = "Werte";
        Strings.PAUSE_TUTORIAL_HINT = "Folge den Pfeilen und zerstöre die feindlichen Türme.";
        Strings.PAUSE_USE_SKILL_POINT = "Nutze einen Punkt, um diese Fertigkeit zu verbessern";
        Strings.PAUSE_YOUR_MISSION = "Deine Mission";
        // The PM_ fields begin with a space and take a count in front. For example, 12 followed by
        // PM_HEROES_KILLED reads 12 Helden getötet.
        Strings.PM_HEROES_KILLED = " Helden getötet";
        Strings.PM_MINIONS_KILLED = " Schergen getötet";
        Strings.PM_TOWERS_DESTROYED = " Türme zerstört";
        Strings.POPUP_ADSFORCARDS = "Gratis-Karten";
        Strings.POPUP_ADSFORCARDSDESC = "Sieh ein Video für Heldenkarten";
        Strings.POPUP_ADSFORITEMS = "Gratis-Gegenstände";
        Strings.POPUP_ADSFORITEMSDESC = "Sieh ein Video für Gegenstände";
        Strings.POPUP_BOOSTHERO = "Stärke deinen Helden";
        Strings.POPUP_BUY = "Kaufen";
        Strings.POPUP_CANCEL = "Abbrechen";
        Strings.POPUP_CHEST_NEWCHEST = "Neue Truhe!";
        Strings.POPUP_CHEST_SLOTS = "Freier Platz";
        // The text itself spells out the consequence: the player may still play but gets no chest.
        // POPUP_CHEST_SLOTS_FULL_TITLE is its heading.
        Strings.POPUP_CHEST_SLOTS_FULL_TEXT = "Deine Truhenplätze sind voll. Trotzdem spielen? Du bekommst keine Truhe.";
        Strings.POPUP_CHEST_SLOTS_FULL_TITLE = "Truhenplätze voll";
        Strings.POPUP_CLAIM = "Abholen";
        Strings.POPUP_CRYSTALS_BONUS = "{0} Bonus-Kristalle";
        Strings.POPUP_DAILYREWARDS = "Tägliche Belohnungen";
        Strings.POPUP_DAILYREWARDSDESC = "Komm jeden Tag für bessere Belohnungen";
        // The slot sits right after Gold with no space, so whatever replaces {0} appears directly
        // attached. Any spacing must be part of the inserted value.
        Strings.POPUP_DOUBLEGOLDREWARDS = "Doppeltes Gold{0}";
        Strings.POPUP_DOUBLEREWARD = "Doppelte Belohnung";
        Strings.POPUP_EXTRAREWARDCONFIRMATION = "Ein Video ansehen, um die Belohnung zu verdoppeln?";
        // The article die is fixed before {0}, so the inserted text must fit after that article as
        // a German noun phrase.
        Strings.POPUP_FREECHESTVIDEOCONFIRMATION = "Ein Video ansehen, um die {0} jetzt zu öffnen?";
        Strings.POPUP_FREE_CRYSTAL = "Gratis-Kristalle";
        // POPUP_HELPINDONESIA_DESC and POPUP_HELPINDONESIA_SUB each have one slot and are
        // formatted separately. POPUP_HELPINDONESIA_TITLE has none.
        Strings.POPUP_HELPINDONESIA_DESC = "Käufe bis {0} helfen den Betroffenen in Indonesien.";
        Strings.POPUP_HELPINDONESIA_SUB = "Ergebnis im {0}";
        Strings.POPUP_HELPINDONESIA_TITLE = "Hilf Indonesien";
        Strings.POPUP_LEVELUPFASTER = "Schneller aufsteigen";
        Strings.POPUP_MAPS_AMOUNT = "{0} Stufen";
        Strings.POPUP_OK = "OK";
        // {0} holds what was received as text. With 3 Truhen inserted, the sentence reads Du hast
        // 3 Truhen erhalten!
        Strings.POPUP_RECEIVED = "Du hast {0} erhalten!";
        Strings.POPUP_SEND = "Senden";
        Strings.POPUP_UNLOCK_ALL_MAPS = "Spiele jetzt alle Stufen:";
        Strings.POSTMATCH_ALL_QUESTS = "Alle Aufgaben";
        Strings.POSTMATCH_DEATHS = "Tode";
        Strings.POSTMATCH_DEFEAT = "Niederlage";
        Strings.POSTMATCH_FEWER_DEATHS = "Weniger Tode";
        Strings.POSTMATCH_HERO_KILLS = "Heldenkills";
        Strings.POSTMATCH_MATCH_DURATION = "Matchdauer";
        Strings.POSTMATCH_MINION_KILLS = "Schergenkills";
        Strings.POSTMATCH_MOST_HERO_KILLS = "Meiste Heldenkills";
        Strings.POSTMATCH_MOST_STRUCTURES_DESTROYED = "Meiste zerstörte Gebäude";
        Strings.POSTMATCH_PLAYED_MATCH = "Gespieltes Match";
        Strings.POSTMATCH_REWARD = "Belohnung";
        Strings.POSTMATCH_REWARDS = "Belohnungen";
        Strings.POSTMATCH_STRUCTURES_DESTROYED = "Zerstörte Gebäude";
        Strings.POSTMATCH_TOTAL = "Gesamt";
        Strings.POSTMATCH_VICTORY = "Sieg";
        Strings.POSTMATCH_VICTORYBONUS = "Siegesbonus";
        // EP and LP are the usual German short forms for experience and life points, matching XP
        // and HP in the field names.
        Strings.POSTMATCH_XP = "EP";
        Strings.POSTMATCH_XP_EARNED = "Erhaltene EP";
        Strings.SKILL_EFFECT_ARMOR = "Rüstung";
        Strings.SKILL_EFFECT_DAMAGE = "Schaden";
        Strings.SKILL_EFFECT_HP = "LP";
        Strings.SKILL_EFFECT_MOVEMENT = "Bewegung";
        Strings.SKILL_EFFECT_RANGE = "Reichweite";
        Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE = "Kein Turm beschädigt";
        Strings.STAGES_SUBMISSION_DOMINANCE = "Vorherrschaft";
        Strings.STAGES_SUBMISSION_INVENCIBILITY = "Unbesiegbarkeit";
        Strings.STAGES_SUBMISSION_KEEPTOWERS = "Türme halten";
        // These shorter stage labels mirror the LOADING_SUBMISSION texts. The kill pair wraps a
        // value between Töte Held and Mal, and STAGES_SUBMISSION_KILLINGSPREE ends in a colon and
        // a space, with no closing half, so its count is appended directly.
        Strings.STAGES_SUBMISSION_KILLHERO1 = "Töte Held ";
        Strings.STAGES_SUBMISSION_KILLHERO2 = " Mal";
        Strings.STAGES_SUBMISSION_KILLINGSPREE = "Killserie: ";
        Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE = "Ein Turm unbeschädigt";
        Strings.STAGES_SUBMISSION_SOURCENODAMAGE = "Quelle unbeschädigt";
        Strings.STATS_PERMANENT_EQUIPMENT = "Dauerhafte Ausrüstung";
        Strings.TAPJOY_SHOWOFFERWALL = "Gratis-Angebote";
        Strings.TRIAL_HERO_NOT_OWNED = "Du besitzt diesen Helden noch nicht.";
        Strings.TRIAL_OFFER_DESCRIPTION = "Teste diesen Helden gratis!";
        // Ends in \n, so text joined after it starts on a new line. TRIAL_TRIAL_OVER_02 is the
        // closing line that follows.
        Strings.TRIAL_TRIAL_OVER_01 = "Dein Test ist vorbei für:\n";
        Strings.TRIAL_TRIAL_OVER_02 = "Kaufe sie, um weiterzuspielen!";
        Strings.TUTO_INTERFACE_HERO_RANGED = "Fernkampfhelden greifen aus der Distanz an. Halte sie hinter deinen Verbündeten!";
        Strings.TUTO_INTERFACE_ITEMNEW1 = "Wähle Power-ups für das Match.";
        Strings.TUTO_INTERFACE_SKIN1 = "Helden haben Outfits. Tippe hier, um sie zu sehen!";
        Strings.TUTO_INTERFACE_SKIN2 = "Wähle ein Outfit für einen neuen Look.";
        // The tutorial texts come in pairs: a tap wording, and a _JOYSTICK wording for the same
        // lesson. These match the two choices offered by the MENU_JOYSTICK_POPUP texts, so a
        // lesson change usually needs both edited.
        Strings.TUTO_LESSON_ATTACK = "Tippe auf einen Gegner, um ihn anzugreifen.";
        Strings.TUTO_LESSON_ATTACK_JOYSTICK = "Drücke die Angriffstaste nahe einem Gegner.";
        Strings.TUTO_LESSON_CASTSKILL = "Tippe jetzt aufs Ziel, um die Fertigkeit zu wirken.";
        Strings.TUTO_LESSON_CASTSKILL_FAILED = "Daneben! Wirke die Fertigkeit erneut.";
        Strings.TUTO_LESSON_CHANGEHERO_COMPLETED = "Super! Du kannst jederzeit den Helden wechseln.";
        Strings.TUTO_LESSON_SELECTSKILL = "Tippe auf ein Fertigkeitssymbol, um es zu wählen.";
        Strings.TUTO_LESSON_TOWER = "Zerstöre den feindlichen Turm!";
        Strings.TUTO_LESSON_TOWER_WARN = "Vorsicht! Türme treffen hart. Lass deine Schergen vorgehen.";
        Strings.TUTO_LESSON_WALK = "Tippe auf den Boden, um deinen Helden zu bewegen.";
        Strings.TUTO_LESSON_WALK_COMPLETED = "Gut gemacht!";
        Strings.TUTO_LESSON_WALK_JOYSTICK = "Bewege deinen Helden mit dem Joystick.";
        // Ends with a colon and no trailing space, so any text that follows needs its own leading
        // space or line break.
        Strings.TUTO_REFUND_POWERUPS = "Alte Power-ups wurden erstattet:";
        Strings.TUTO_WELCOME = "Willkommen, Kommandant! Lernen wir die Grundlagen.";

        // Passes seven arguments in one call after all single fields are set. The first six are
        // German string arrays laid out in fixed groups. First come 70 hero entries in runs of
        // five: one hero line, then four skill lines. Next are nine stat labels, then 13 items as
        // name, effect and tip triples. Then come 15 map entries: a first name and hint pair,
        // seven names, then six hints. Last are eight arena names and seven chest names, and the
        // seventh argument is null. Adding or removing one entry shifts every later index, so
        // groups must stay whole and in order.
        Strings.SetArrays(new string[]
        {
            "Ein wilder Krieger, stark im Nahkampf.",
            "Ein schwerer Hieb gegen alle Gegner vorne.", "Springt in ein Gebiet, verletzt und betäubt.", "Heilt sich schnell für einige Sekunden.", "Gerät in Raserei und erhält Rüstung und Schaden.",
            "Ein heiliger Ritter, der schützt und heilt.",
            "Schwingt das Schwert gegen nahe Gegner.", "Ein Lichtblitz betäubt nahe Gegner.", "Heilt einen verbündeten Helden.", "Fliegt zu einem Punkt und schlägt bei der Landung zu.",
            "Ein tödlicher Jäger, der aus der Ferne trifft.",
            "Ein präziser Fernschuss.", "Stürmt vor und schneidet durch Gegner.", "Wirft ein Nest, das Gegner sticht.", "Wirft einen Dolch, der Leben entzieht.",
            "Eine Wüstenkönigin, die den Sand beherrscht.",
            "Entzieht einem Gegner Leben und heilt sich.", "Verflucht Gegner und verlangsamt sie.", "Ruft einen Sturm, der ein Gebiet trifft.", "Beschwört Sandkrieger.",
            "Ein Wesen, das sich von Gedanken nährt.",
            "Infiziert einen Gegner mit Schaden über Zeit.", "Betäubt einen Gegner und verletzt ihn.", "Verbindet Verbündete und erhöht ihre Rüstung.", "Öffnet ein schwarzes Loch, das Gegner zermalmt.",
            "Ein Feuervogel, der nie wirklich stirbt.",
            "Setzt einen Gegner in Brand.", "Errichtet eine Feuerwand.", "Heilt nahe Verbündete.", "Steigt nach dem Tod aus der Asche auf.",
            "Ein Tüftler, der Sprengstoff liebt.",
            "Wirft ein Chakram, das zwischen Gegnern springt.", "Wirft eine Feuerbombe auf ein Gebiet.", "Eine Bombe, die blendet und betäubt.", "Gräbt sich ein und taucht unter Gegnern auf.",
            "Ein furchtloser Ritter mit riesiger Klinge.",
            "Ein zermalmender Schlag, der Rüstung senkt.", "Stürmt vor und stößt Gegner zurück.", "Wird schneller und bricht durch Gegner.", "Lässt eine riesige Klinge vom Himmel fallen.",
            "Ein uralter Herrscher über Geister.",
            "Feuert einen Chi-Stoß.", "Inspiriert Verbündete und erhöht ihren Schaden.", "Wird zum Geist, immun gegen Angriffe.", "Erweckt eine Armee von Geisterkriegern.",
            "Eine flinke Bogenschützin aus der Leere.",
            "Ein Bolzen, der das Ziel vergiftet.", "Teleportiert sich ein kurzes Stück.", "Lässt Pfeile auf ein Gebiet regnen.", "Öffnet ein Portal, das verlangsamt und verletzt.",
            "Ein Dämon der Stürme und Blitze.",
            "Ruft einen Blitz auf einen Gegner.", "Lädt die Luft auf und trifft nahe Gegner.", "Beschwört einen Wirbel, der verlangsamt.", "Ein tobender Sturm, der Gegner zerreißt.",
            "Ein riesiger Koloss, der die Erde bebt.",
            "Stacheln brechen in einer Linie aus dem Boden.", "Wirft Felsen, die betäuben.", "Lässt den Boden um sich ausbrechen.", "Erschüttert das Land und erhält Rüstung und Schaden.",
            "Ein wilder Kämpfer, der für die Schlacht lebt.",
            "Schlägt auf den Boden und betäubt nahe Gegner.", "Sprintet zu einem Gegner.", "Heilt sich durch einen Teil des Schadens.", "Wird zum Berserker, schlägt schneller und härter.",
            "Eine Kriegsmaschine, gebaut für die Schlacht.",
            "Feuert einen Energieimpuls.", "Setzt Drohnen ein, die auf Gegner schießen.", "Verstärkt die eigene Rüstung.", "Überlastet die Systeme für Tempo und Schaden.",
        },
        new string[] { "Schaden", "Abklingzeit", "Dauer", "Radius", "Heilung", "Verlangsamung", "Betäubung", "Rüstung", "Tempo" },
        new string[]
        {
            "Heiltrank", "Stellt sofort Leben her.", "Nutze ihn, wenn dein Held wenig Leben hat.",
            "Regenerationstrank", "Stellt Leben über Zeit her.", "Trink ihn vor einem langen Kampf.",
            "Erdbebenrolle", "Erschüttert den Boden und betäubt Gegner.", "Am besten gegen Schergengruppen.",
            "Fesselnde Wurzeln", "Hält Gegner fest.", "Lass Gegner nicht entkommen.",
            "Teleportrolle", "Bringt deinen Helden zum Altar zurück.", "Flieh, wenn es schlecht läuft.",
            "Kriegshorn", "Erhöht eine Zeit lang den Schaden.", "Nutze es vor einem Turmangriff.",
            "Kampfbanner", "Erhöht die Rüstung naher Verbündeter.", "Halte dein Team in der Nähe.",
            "Elixier der Macht", "Heilt und erhöht den Schaden.", "Ideal mitten im Kampf.",
            "Totem des Heiligtums", "Heilt Verbündete und erhöht ihre Rüstung.", "Stell es nahe deine Türme.",
            "Kriegeramulett", "Erhöht stets Schaden und Rüstung.", "Wirkt das ganze Match.",
            "Ring der Erneuerung", "Stellt stets Leben über Zeit her.", "Wirkt das ganze Match.",
            "Stiefel des Reisenden", "Erhöht das Bewegungstempo.", "Erreiche die Pfade schneller.",
            "Erschütterungsbombe", "Explodiert und betäubt Gegner.", "Wirf sie in die Menge.",
        },
        new string[]
        {
            "Übungsplatz", "Folge den Pfeilen und zerstöre die feindlichen Türme.",
            "Grünes Tal", "Nebelwald", "Glühende Wüste", "Frostgipfel", "Dunkler Sumpf", "Lavafelder", "Himmelstempel",
            "Verbessere oft die Fertigkeiten deiner Helden.", "Zerstöre Türme, um vorzurücken.", "Schütze deine Quelle um jeden Preis.",
            "Setze Gegenstände zur richtigen Zeit ein.", "Wechsle Helden, um andere Pfade zu verteidigen.", "Schergen fangen den Turmschaden ab.",
        },
        new string[] { "Übungsarena", "Waldarena", "Wüstenarena", "Frostarena", "Vulkanarena", "Ruinenarena", "Himmelsarena", "Arena der Champions" },
        new string[] { "Gratis-Truhe", "Abzeichentruhe", "Holztruhe", "Silbertruhe", "Goldtruhe", "Königstruhe", "Videotruhe" },
        null);
    }
}
