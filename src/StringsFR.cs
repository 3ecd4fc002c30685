// French text.
public static class StringsFR
{
    /// <summary>
    /// Writes French text into the static Strings fields that the Spanish loader also fills, then
    /// passes the list-style texts to Strings.SetArrays in the same positional layout. The method
    /// only assigns: a field it sets ends up holding French text whatever was there before, and a
    /// field it does not set keeps its previous value. Switching language therefore means running
    /// another loader afterwards. French typography shows in the data as a space before !, ? and :,
    /// so concatenated fragments keep that space.
    /// </summary>
    public static void LoadLanguage()
    {
        // The \n escape splits the summary and the thanks into two lines; a translation without it
        // shows a single line.
        Strings.ABOUT = "Menez vos héros, avancez sur les voies et détruisez la source ennemie.\nMerci d'avoir joué !";
        Strings.ACHIEVEMENT_BLITZKRIEG = "Guerre éclair";
        // Each BOSSMAP digit matches the French ordinal in its title, so BOSSMAP_5 reads
        // Cinquième. Only Premier is not built on the -ième ending.
        Strings.ACHIEVEMENT_BOSSMAP_1 = "Premier boss vaincu";
        Strings.ACHIEVEMENT_BOSSMAP_2 = "Deuxième boss vaincu";
        Strings.ACHIEVEMENT_BOSSMAP_3 = "Troisième boss vaincu";
        Strings.ACHIEVEMENT_BOSSMAP_4 = "Quatrième boss vaincu";
        Strings.ACHIEVEMENT_BOSSMAP_5 = "Cinquième boss vaincu";
        Strings.ACHIEVEMENT_BOSSMAP_6 = "Sixième boss vaincu";
        Strings.ACHIEVEMENT_BOSSMAP_7 = "Septième boss vaincu";
        Strings.ACHIEVEMENT_BOSSMAP_8 = "Huitième boss vaincu";
        // The BOSSMAP_ALL keys run from 2 to 8, and each suffix is repeated as a Roman numeral, so
        // ALL_7 ends in VII. Keep the digit and the numeral in step when a tier changes.
        Strings.ACHIEVEMENT_BOSSMAP_ALL_2 = "Chasseur de boss II";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_3 = "Chasseur de boss III";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_4 = "Chasseur de boss IV";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_5 = "Chasseur de boss V";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_6 = "Chasseur de boss VI";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_7 = "Chasseur de boss VII";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_8 = "Chasseur de boss VIII";
        Strings.ACHIEVEMENT_DOMINANCE = "Domination";
        Strings.ACHIEVEMENT_GOLD_1 = "Chercheur de trésors";
        // Apostrophes, as in d'or, need no escaping inside C# double-quoted literals. Only a
        // double quote or a backslash would need escaping.
        Strings.ACHIEVEMENT_GOLD_2 = "Amasseur d'or";
        Strings.ACHIEVEMENT_HEROES_1 = "Premier sang";
        Strings.ACHIEVEMENT_HEROES_2 = "Tueur de héros";
        Strings.ACHIEVEMENT_HEROES_3 = "Chasseur de héros";
        Strings.ACHIEVEMENT_HEROES_4 = "Tueur de légendes";
        Strings.ACHIEVEMENT_INVINCIBILITY = "Invincible";
        Strings.ACHIEVEMENT_MINIONS_1 = "Cogneur de sbires";
        Strings.ACHIEVEMENT_MINIONS_2 = "Broyeur de sbires";
        Strings.ACHIEVEMENT_MINIONS_3 = "Destructeur de sbires";
        Strings.ACHIEVEMENT_MINIONS_4 = "Annihilateur de sbires";
        Strings.ACHIEVEMENT_TOWERS_1 = "Brise-tours";
        Strings.ACHIEVEMENT_TOWERS_2 = "Démolisseur de tours";
        Strings.ACHIEVEMENT_TOWERS_3 = "Maître du siège";
        Strings.ACHIEVEMENT_TOWERS_4 = "Fléau des forteresses";
        Strings.ACHIEVEMENT_TUTORIAL = "Prêt au combat";
        // Unlock titles agree with the hero name: débloqué after a masculine name, and débloquée
        // after Comtesse. Pillbug and Red Storm stay untranslated, as in the Spanish loader.
        Strings.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR = "Empereur Fantôme débloqué";
        Strings.ACHIEVEMENT_UNLOCK_PILLBUG = "Pillbug débloqué";
        Strings.ACHIEVEMENT_UNLOCK_REDSTORM = "Red Storm débloqué";
        Strings.ACHIEVEMENT_UNLOCK_SHADECOUNTESS = "Comtesse de l'Ombre débloquée";
        Strings.ACHIEVEMENT_UNLOCK_SUNBIRD = "Oiseau Solaire débloqué";
        // The French questions keep a space before the question mark. ADCOLONY_RECEIVED starts
        // with a space and expects a count before it: 50 gives "50 cristaux reçus !".
        Strings.ADCOLONY_CONFIRMATION = "Regarder une vidéo pour des cristaux gratuits ?";
        Strings.ADCOLONY_NOTREADY = "Aucune vidéo disponible. Réessayez plus tard.";
        Strings.ADCOLONY_PLAYVIDEO = "Voir la vidéo";
        Strings.ADCOLONY_RECEIVED = " cristaux reçus !";
        // The four ANDROID_DATE_TIME texts make up one dialog: a title, a message about automatic
        // date and time, and the Oui and Non buttons.
        Strings.ANDROID_DATE_TIME_WARN_MESSAGE = "Activez la date et l'heure automatiques dans les réglages.";
        Strings.ANDROID_DATE_TIME_WARN_NO = "Non";
        Strings.ANDROID_DATE_TIME_WARN_TITLE = "Date et heure";
        Strings.ANDROID_DATE_TIME_WARN_YES = "Oui";
        Strings.BACK_TO_MENU = "Quitter la partie et revenir au menu ?";
        // BUY_MORE starts with a space and only reads correctly after another sentence. For
        // example, CRYSTALS_NOTENOUGH followed by it gives "Pas assez de cristaux. En acheter ?".
        Strings.BUY_MORE = " En acheter ?";
        Strings.CANT_SWITCH_ITEM = "Impossible de changer d'objet maintenant.";
        // COMPLETE_LEVEL and COMPLETE_STAGE hold the same text, each ending in a space for an
        // appended number: 4 gives "Terminez le niveau 4". The Spanish loader uses fase for both
        // keys, while French uses niveau for both.
        Strings.COMPLETE_LEVEL = "Terminez le niveau ";
        Strings.COMPLETE_STAGE = "Terminez le niveau ";
        Strings.COMPLETE_TUTORIAL = "Terminez le tutoriel";
        Strings.CRYSTALS = "Cristaux";
        Strings.CRYSTALS_NOTENOUGH = "Pas assez de cristaux.";
        // CULTURE_NAME is a .NET-style language-region tag. Here fr-FR means French as written in
        // France.
        Strings.CULTURE_NAME = "fr-FR";
        // The KILLED texts end in a space, a colon and a space, so a name appended after the colon
        // reads "Héros allié tué : X". ALLY_HERO_LEVEL_UP starts with a space so the name comes
        // first: "X monte de niveau !".
        Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED = "Héros allié tué : ";
        Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP = " monte de niveau !";
        Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK = "Votre source est attaquée !";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED = "Votre tour a été détruite !";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK = "Votre tour est attaquée !";
        Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED = "Héros ennemi tué : ";
        Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED = "Tour ennemie détruite !";
        // INCREASE_SKILL_LEVEL starts with a space and follows a count: 2 gives "2 points de
        // compétence".
        Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL = " points de compétence";
        // RETURN_TO_ALTAR has no leading space, so a name placed before it must supply its own
        // separator. The _PLAYER variant stands alone.
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR = "retourne à l'autel.";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER = "Retour à l'autel...";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED = "Votre héros a été tué !";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP = "Votre héros monte de niveau !";
        Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT = "Le temps presse !";
        Strings.FEEDBACK_CONNECTION_FAIL = "Échec de connexion. Réessayez.";
        // FEEDBACK_DESC has one slot: a title T gives "Vous aimez T ? Donnez-nous votre avis !".
        // Keep {0} intact when rewording, because slots are matched by number.
        Strings.FEEDBACK_DESC = "Vous aimez {0} ? Donnez-nous votre avis !";
        Strings.FEEDBACK_RATE = "Noter le jeu";
        Strings.FEEDBACK_SUCCESS = "Merci pour votre avis !";
        // This thank-you text has two ordered slots: with A and B it reads "Merci ! Voulez-vous
        // noter A sur B ?". Swapping {0} and {1} swaps where the two values appear.
        Strings.FEEDBACK_SUCCESS_REVIEW = "Merci ! Voulez-vous noter {0} sur {1} ?";
        Strings.FEEDBACK_SUGESTION = "Écrivez votre suggestion ici...";
        Strings.FEEDBACK_TITLE = "Avis";
        Strings.FREE_HERO = "Héros gratuit";
        Strings.FREE_HERO_WARN = "Les héros gratuits changent chaque jour.";
        Strings.FREE_NEXT_HERO = "Prochain héros gratuit";
        Strings.GOLD = "Or";
        Strings.GOLD_NOTENOUGH = "Pas assez d'or.";
        Strings.HERO_NEW = "Nouveau !";
        // HUD_LV ends in a space, and a level number is appended directly: 7 gives "Niv 7".
        Strings.HUD_LV = "Niv ";
        Strings.IAP_ALREADY_OWNED = "Vous possédez déjà cet objet.";
        Strings.IAP_CONVERSIONERROR = "Échec de la conversion. Réessayez.";
        // IAP_DISCOUNT begins with the percent sign and no space, so the number goes immediately
        // before it: 25 gives "25% de remise".
        Strings.IAP_DISCOUNT = "% de remise";
        Strings.IAP_FAIL = "L'achat a échoué.";
        Strings.IAP_FREE = "Gratuit";
        Strings.IAP_RESTORE = "Restaurer les achats";
        Strings.IAP_RESTORED = "Achats restaurés.";
        Strings.IAP_SUB_FAIL = "L'abonnement a échoué.";
        Strings.IAP_SUCCESS = "Achat réussi !";
        Strings.IAP_TRY_FREE = "Essai gratuit";
        Strings.IAP_WAITING = "Veuillez patienter...";
        Strings.INGAME_STORE = "Boutique";
        Strings.ITEMPACKAGE_ATTACKERS_PACK = "Pack de l'attaquant";
        Strings.ITEMPACKAGE_HEALERS_KIT = "Trousse du soigneur";
        Strings.ITEMPACKAGE_LEADER_REGALIA = "Insignes du chef";
        Strings.ITEM_MAX = "Max";
        Strings.LOADING = "Chargement";
        // The LOADING_MISSION texts are complete imperative sentences, one for each mission kind,
        // with no values inserted.
        Strings.LOADING_MISSION_SOURCE = "Détruisez la source ennemie";
        Strings.LOADING_MISSION_SURVIVAL = "Survivez jusqu'à la fin du temps";
        Strings.LOADING_MISSION_TIMEATTACK = "Détruisez la source ennemie avant la fin du temps";
        Strings.LOADING_MISSION_TUTORIAL = "Tutoriel";
        // The LOADING_SUBMISSION texts are full instructions, and the STAGES_SUBMISSION keys below
        // are short labels for the same goals under matching suffixes. Rewording one goal usually
        // means checking its twin.
        Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE = "Gagnez sans perdre de tour";
        Strings.LOADING_SUBMISSION_DOMINANCE = "Détruisez toutes les tours ennemies";
        Strings.LOADING_SUBMISSION_INVENCIBILITY = "Gagnez sans qu'aucun héros ne meure";
        Strings.LOADING_SUBMISSION_KEEPTOWERS = "Gardez toutes vos tours debout";
        // KILLHERO1 ends with a space and KILLHERO2 starts with one, so a value v between them
        // gives "Tuez v fois". The KILLINGSPREE pair gives "Tuez v héros sans mourir". Héros is
        // the same in the singular and the plural.
        Strings.LOADING_SUBMISSION_KILLHERO1 = "Tuez ";
        Strings.LOADING_SUBMISSION_KILLHERO2 = " fois";
        Strings.LOADING_SUBMISSION_KILLINGSPREE1 = "Tuez ";
        Strings.LOADING_SUBMISSION_KILLINGSPREE2 = " héros sans mourir";
        Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE = "Gardez une tour intacte";
        Strings.LOADING_SUBMISSION_SOURCENODAMAGE = "Gardez votre source intacte";
        Strings.MENU_ABOUT = "À propos";
        Strings.MENU_ABOUT_THIS_GAME = "À propos du jeu";
        Strings.MENU_ACTIVE = "Actif";
        // MENU_ACTIVEVIPPASS has no space between {0} and the percent sign, so the caller passes
        // the bare number: 20 gives "coffres 20% plus rapides". A value already ending in % would
        // show the sign twice.
        Strings.MENU_ACTIVEVIPPASS = "Pass VIP actif : coffres {0}% plus rapides";
        Strings.MENU_ANOTHER_UNLOCK = "Un autre coffre est en cours d'ouverture";
        Strings.MENU_ARENAS = "Arènes";
        Strings.MENU_BACK = "Retour";
        Strings.MENU_BUY = "Acheter";
        // MENU_BUY and MENU_BUY_NOW both hold Acheter here, while the Spanish loader distinguishes
        // them. They remain separate fields.
        Strings.MENU_BUY_NOW = "Acheter";
        Strings.MENU_CAMPAIGN = "Campagne";
        Strings.MENU_CARD = "carte";
        // The card-count texts open with {0}: 10 gives "10 cartes pour débloquer". The noun stays
        // plural for any count.
        Strings.MENU_CARDS_TO_UNLOCK = "{0} cartes pour débloquer";
        Strings.MENU_CARDS_TO_UPGRADE = "{0} cartes pour améliorer";
        Strings.MENU_CARD_INFO = "Infos";
        Strings.MENU_CHANGE_LANGUAGE = "Changer de langue";
        Strings.MENU_CHRISTIMAS_SPECIAL = "Spécial Noël";
        // The MENU_CRYSTALS texts start in lowercase and have no slot or edge space, so the number
        // and the spacing before them come from other text. MENU_DAYS follows the same pattern.
        Strings.MENU_CRYSTALS_DAILY = "cristaux par jour";
        Strings.MENU_CRYSTALS_NOW = "cristaux tout de suite";
        Strings.MENU_CRYSTALS_TOTAL = "cristaux au total";
        Strings.MENU_DAYS = "jours";
        Strings.MENU_DESTROY_ENEMY_SOURCE = "Détruisez la source ennemie";
        Strings.MENU_DOWNLOAD_IT = "TÉLÉCHARGEZ-LE !";
        Strings.MENU_ENEMIES = "Ennemis";
        // MENU_EXPIRES_IN adds only "Expire dans" before {0}. The caller decides how the remaining
        // time is formatted.
        Strings.MENU_EXPIRES_IN = "Expire dans {0}";
        Strings.MENU_FASTER_CHEST = "coffres plus rapides";
        Strings.MENU_FEATURED = "À la une";
        Strings.MENU_FREE_CHEST = "Coffre gratuit";
        Strings.MENU_FREE_CRYSTALS = "Cristaux gratuits";
        // MENU_GETVIPPASS takes the same bare number as MENU_ACTIVEVIPPASS: 20 gives "Pass VIP :
        // coffres 20% plus rapides".
        Strings.MENU_GETVIPPASS = "Pass VIP : coffres {0}% plus rapides";
        Strings.MENU_GET_MORE = "Obtenir plus";
        Strings.MENU_GET_MORE_PREMIUM = "Plus de cristaux";
        Strings.MENU_HERO_UNLOCKED = "Héros débloqué !";
        Strings.MENU_HIGHER_SCORE = "Faites le meilleur score";
        Strings.MENU_HOW_TO_WIN = "Comment gagner";
        Strings.MENU_JOYSTICK_POPUP = "Comment voulez-vous déplacer votre héros ?";
        Strings.MENU_JOYSTICK_POPUP_JOYSTICK = "Joystick";
        Strings.MENU_JOYSTICK_POPUP_TOUCH = "Tactile";
        Strings.MENU_LANGUAGE = "Langue";
        // MENU_LEVEL ends in a space for concatenation, while MENU_STAGE uses {0}. Both produce
        // "Niveau 3" for 3, but each needs its own filling style.
        Strings.MENU_LEVEL = "Niveau ";
        Strings.MENU_LEVELUP = "Monter de niveau";
        Strings.MENU_MATCHES_LEFT = "parties restantes";
        Strings.MENU_MENU = "Menu";
        // The two minute texts take a count in {0}: 15 gives "Limite de 15 minutes" and "15
        // minutes passées !".
        Strings.MENU_MINUTES_LIMIT = "Limite de {0} minutes";
        Strings.MENU_MINUTES_SKIPPED = "{0} minutes passées !";
        Strings.MENU_MORE_GAMES = "Plus de jeux";
        Strings.MENU_MORE_INFO = "Plus d'infos";
        Strings.MENU_MULTIPLAYER = "Multijoueur";
        Strings.MENU_MUSIC = "Musique";
        Strings.MENU_NEW01 = "De nouveaux héros et niveaux sont arrivés. Amusez-vous !";
        Strings.MENU_NEW_CARDS = "nouvelles cartes";
        Strings.MENU_NEW_CARDS_AVAILABLE = "Nouvelles cartes disponibles !";
        Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION = "Nouvelles cartes de héros en boutique !";
        Strings.MENU_NEXT_AUTO = "Suivant";
        Strings.MENU_NOTIFICATION = "Notifications";
        Strings.MENU_NO_ADS = "Sans pub";
        // MENU_OFF writes the minus sign and the percent sign around the slot, so the caller
        // passes a bare positive number: 30 gives "-30%". The Spanish text puts the same number
        // first, as "30% DTO.".
        Strings.MENU_OFF = "-{0}%";
        // A \n before @{0} moves the time value to a second line. The @ character is kept exactly
        // as in the Spanish loader.
        Strings.MENU_OFFER_ENDS = "L'offre se termine dans\n@{0}";
        Strings.MENU_OPEN = "Ouvrir";
        Strings.MENU_OPEN_NOW = "Ouvrir maintenant";
        Strings.MENU_OPTIONS = "Options";
        Strings.MENU_OR = "ou";
        Strings.MENU_PLAY_NOW = "Jouer";
        Strings.MENU_POWERUPS = "Bonus";
        Strings.MENU_QUIT = "Quitter";
        Strings.MENU_QUITCONFIRM = "Voulez-vous vraiment quitter ?";
        Strings.MENU_QUITPLAY = "Se déconnecter de Play Games ?";
        Strings.MENU_RENT = "Louer";
        Strings.MENU_RENTED = "Loué";
        // This file translates skin as costume throughout, in the rent tooltip, the skin keys and
        // the skin list, so new skin texts should use the same word.
        Strings.MENU_RENT_TOOLTIP = "Louez ce costume pour une partie";
        Strings.MENU_RESUME = "Reprendre";
        Strings.MENU_SELECTED = "Sélectionné";
        Strings.MENU_SELECT_ITEM_SHORT = "Choisir";
        // MENU_SELECT_MAP and MENU_SELECT_ITEM_SHORT both hold Choisir as separate fields, so
        // either can change without affecting the other.
        Strings.MENU_SELECT_MAP = "Choisir";
        Strings.MENU_SKIN_BUFFS = "Les costumes donnent des bonus";
        Strings.MENU_SKIN_UNLOCKED = "Costume débloqué !";
        // MENU_SKIP_MINUTES takes the minute count in {0}: 10 gives "Regardez une vidéo pour
        // passer 10 minutes".
        Strings.MENU_SKIP_MINUTES = "Regardez une vidéo pour passer {0} minutes";
        Strings.MENU_SOUND = "Son";
        Strings.MENU_SPECIAL_OFFER = "Offre spéciale";
        Strings.MENU_STAGE = "Niveau {0}";
        // MENU_SUBMISSIONS is much longer here than the Spanish label, so any fixed-width place
        // that shows it has to fit the longer text.
        Strings.MENU_SUBMISSIONS = "Objectifs secondaires";
        Strings.MENU_SUBSCRIPTION = "Abonnement";
        Strings.MENU_TAP_TO_OPEN = "Touchez pour ouvrir";
        Strings.MENU_UNLOCK = "Débloquer";
        Strings.MENU_UNLOCKALL_VIDEO = "Regardez une vidéo pour ouvrir tous les coffres";
        Strings.MENU_UNLOCKNOW = "Débloquer maintenant";
        Strings.MENU_UNLOCK_ALL_HEROES = "Débloquer tous les héros";
        // Both FREE_CRYSTAL texts take the same count: 100 gives "Débloquez tous les héros et
        // gagnez 100 cristaux" and "+100 cristaux". The plus sign is part of the text.
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL = "Débloquez tous les héros et gagnez {0} cristaux";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT = "+{0} cristaux";
        Strings.MENU_UNLOCK_ALL_HEROES_SUB = "Pass héros";
        Strings.MENU_UNLOCK_ALL_MAPS = "Débloquer tous les niveaux";
        Strings.MENU_UNLOCK_HERO_PILLBUG = "Débloquer Pillbug";
        // The MENU_UPDATE_3 texts are one fixed announcement set (title, news, reward, welcome,
        // closing) with no slots.
        Strings.MENU_UPDATE_3_BADGE = "Gagnez des badges pour ouvrir des coffres";
        Strings.MENU_UPDATE_3_CHEST = "De nouveaux coffres pleins de cartes";
        Strings.MENU_UPDATE_3_ENJOY = "Amusez-vous !";
        Strings.MENU_UPDATE_3_HEROES = "Améliorez vos héros avec des cartes";
        Strings.MENU_UPDATE_3_NEWS = "Arènes, coffres et cartes de héros";
        Strings.MENU_UPDATE_3_NEWS_TITLE = "Nouveautés";
        Strings.MENU_UPDATE_3_REWARD_TEXT = "Un cadeau pour votre retour";
        Strings.MENU_UPDATE_3_REWARD_TITLE = "Récompense";
        Strings.MENU_UPDATE_3_TITLE = "Grande mise à jour";
        Strings.MENU_UPDATE_3_WELCOME_BACK = "Bon retour";
        Strings.MENU_UPGRADE = "Améliorer";
        Strings.MENU_UPGRADE_AVAILABLE = "Amélioration disponible !";
        Strings.MENU_VIDEOS_AVAILABLE = "Vidéos disponibles";
        Strings.MENU_VIPPASS = "Pass VIP";
        Strings.MENU_WATCH_VIDEO_TO_UNLOCK_CHEST = "Regardez une vidéo pour ouvrir plus vite";
        Strings.MULTIPLAYER_ALTAR_TIP = "Achetez des objets à votre autel.";
        Strings.MULTIPLAYER_BLUE_TEAM = "Équipe bleue";
        Strings.MULTIPLAYER_CONNECT = "Connexion";
        Strings.MULTIPLAYER_EXTRA_TIME = "Prolongations !";
        Strings.MULTIPLAYER_GAME_STARTING = "La partie commence...";
        Strings.MULTIPLAYER_HEROES_LIST = "Héros";
        Strings.MULTIPLAYER_HOLD_FOR_INFO = "Maintenez pour les infos";
        Strings.MULTIPLAYER_INVITE = "Inviter";
        Strings.MULTIPLAYER_MAX = "Max";
        Strings.MULTIPLAYER_MSG_CANT_CONNECT = "Impossible de se connecter au serveur.";
        Strings.MULTIPLAYER_MSG_CONNECTING = "Connexion...";
        Strings.MULTIPLAYER_NEXT_LEVEL = "Niveau suivant";
        Strings.MULTIPLAYER_NICKNAME = "Pseudo";
        Strings.MULTIPLAYER_NICKNAME_INFO = "Le nom que verront les autres joueurs";
        Strings.MULTIPLAYER_NICKNAME_INVALID = "Pseudo invalide.";
        Strings.MULTIPLAYER_PAUSED = "En pause";
        Strings.MULTIPLAYER_PLAYERNAME_WAITING = "En attente...";
        Strings.MULTIPLAYER_PLAYER_LIST = "Joueurs";
        Strings.MULTIPLAYER_POST_MATCH_NEXT = "Suivant";
        Strings.MULTIPLAYER_READY = "Prêt";
        Strings.MULTIPLAYER_RED_TEAM = "Équipe rouge";
        // MULTIPLAYER_SEARCH_MATCH keeps a trailing space after the ellipsis, which leaves a gap
        // for any appended text.
        Strings.MULTIPLAYER_SEARCH_MATCH = "Recherche d'une partie... ";
        Strings.MULTIPLAYER_SELECT_SKIN = "Choisir un costume";
        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE = "Il vous faut ce héros pour ce costume. Acheter le héros ?";
        Strings.MULTIPLAYER_SKIN_LIST = "Costumes";
        // MULTIPLAYER_TAP_CHOOSE ends with a spaced colon and a trailing space, so a team name
        // appended after it reads "Touchez pour rejoindre : Équipe bleue". The Spanish text ends
        // in the article al instead.
        Strings.MULTIPLAYER_TAP_CHOOSE = "Touchez pour rejoindre : ";
        Strings.MULTIPLAYER_TIME_BUFF = "Les héros sont plus forts !";
        Strings.MULTIPLAYER_TIME_REMAINING = "Temps restant";
        Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS = "En attente des autres joueurs...";
        Strings.MULTIPLAYER_WATCH_VIDEO = "Voir la vidéo";
        // The NOTIFICATION texts are complete sentences with no slots.
        Strings.NOTIFICATION_BADGE_REMINDER = "Votre coffre à badges est prêt !";
        Strings.NOTIFICATION_CHEST_READY = "Votre coffre est prêt à être ouvert !";
        Strings.NOTIFICATION_CHEST_REMINDER = "N'oubliez pas d'ouvrir votre coffre !";
        Strings.NOTIFICATION_FREECHEST_READY = "Votre coffre gratuit est prêt !";
        Strings.ORBS_NOTENOUGH = "Pas assez d'orbes.";
        Strings.PAUSE_CHARACTERS = "Héros";
        Strings.PAUSE_CURRENT_LEVEL = "Niveau actuel";
        Strings.PAUSE_HINT = "Astuce";
        Strings.PAUSE_NEXT_LEVEL = "Niveau suivant";
        Strings.PAUSE_STATS = "Stats";
        Strings.PAUSE_TUTORIAL_HINT = "Suivez les flèches et détruisez les tours ennemies.";
        Strings.PAUSE_USE_SKILL_POINT = "Utilisez un point pour améliorer cette compétence";
        Strings.PAUSE_YOUR_MISSION = "Votre mission";
        // The PM texts start with a space and follow a count: 12 gives "12 héros tués" and 3 gives
        // "3 tours détruites". The participles stay plural for any count.
        Strings.PM_HEROES_KILLED = " héros tués";
        Strings.PM_MINIONS_KILLED = " sbires tués";
        Strings.PM_TOWERS_DESTROYED = " tours détruites";
        Strings.POPUP_ADSFORCARDS = "Cartes gratuites";
        Strings.POPUP_ADSFORCARDSDESC = "Regardez une vidéo pour des cartes de héros";
        Strings.POPUP_ADSFORITEMS = "Objets gratuits";
        Strings.POPUP_ADSFORITEMSDESC = "Regardez une vidéo pour des objets";
        Strings.POPUP_BOOSTHERO = "Boostez votre héros";
        Strings.POPUP_BUY = "Acheter";
        Strings.POPUP_CANCEL = "Annuler";
        Strings.POPUP_CHEST_NEWCHEST = "Nouveau coffre !";
        Strings.POPUP_CHEST_SLOTS = "Emplacement libre";
        Strings.POPUP_CHEST_SLOTS_FULL_TEXT = "Vos emplacements de coffres sont pleins. Jouer quand même ? Vous n'aurez pas de coffre.";
        Strings.POPUP_CHEST_SLOTS_FULL_TITLE = "Emplacements pleins";
        Strings.POPUP_CLAIM = "Récupérer";
        Strings.POPUP_CRYSTALS_BONUS = "{0} cristaux bonus";
        Strings.POPUP_DAILYREWARDS = "Récompenses quotidiennes";
        Strings.POPUP_DAILYREWARDSDESC = "Revenez chaque jour pour de meilleures récompenses";
        // POPUP_DOUBLEGOLDREWARDS puts {0} directly after "doublé" with no space, so any inserted
        // value must carry its own leading space or punctuation.
        Strings.POPUP_DOUBLEGOLDREWARDS = "Or doublé{0}";
        Strings.POPUP_DOUBLEREWARD = "Récompense doublée";
        Strings.POPUP_EXTRAREWARDCONFIRMATION = "Regarder une vidéo pour doubler la récompense ?";
        // The {0} follows the masculine article le, so a chest name fits: "Coffre d'argent" gives
        // "Regarder une vidéo pour ouvrir le Coffre d'argent maintenant ?".
        Strings.POPUP_FREECHESTVIDEOCONFIRMATION = "Regarder une vidéo pour ouvrir le {0} maintenant ?";
        Strings.POPUP_FREE_CRYSTAL = "Cristaux gratuits";
        Strings.POPUP_HELPINDONESIA_DESC = "Les achats jusqu'au {0} aident les sinistrés en Indonésie.";
        Strings.POPUP_HELPINDONESIA_SUB = "Résultats en {0}";
        Strings.POPUP_HELPINDONESIA_TITLE = "Aidez l'Indonésie";
        Strings.POPUP_LEVELUPFASTER = "Montez de niveau plus vite";
        // POPUP_MAPS_AMOUNT: 5 gives "5 niveaux".
        Strings.POPUP_MAPS_AMOUNT = "{0} niveaux";
        Strings.POPUP_OK = "OK";
        // POPUP_RECEIVED ends with a spaced exclamation mark after the slot, so "Coffre d'or"
        // gives "Vous avez reçu Coffre d'or !".
        Strings.POPUP_RECEIVED = "Vous avez reçu {0} !";
        Strings.POPUP_SEND = "Envoyer";
        Strings.POPUP_UNLOCK_ALL_MAPS = "Jouez tous les niveaux dès maintenant :";
        Strings.POSTMATCH_ALL_QUESTS = "Toutes les quêtes";
        Strings.POSTMATCH_DEATHS = "Morts";
        Strings.POSTMATCH_DEFEAT = "Défaite";
        Strings.POSTMATCH_FEWER_DEATHS = "Moins de morts";
        Strings.POSTMATCH_HERO_KILLS = "Héros tués";
        Strings.POSTMATCH_MATCH_DURATION = "Durée de la partie";
        Strings.POSTMATCH_MINION_KILLS = "Sbires tués";
        Strings.POSTMATCH_MOST_HERO_KILLS = "Plus de héros tués";
        Strings.POSTMATCH_MOST_STRUCTURES_DESTROYED = "Plus de structures détruites";
        Strings.POSTMATCH_PLAYED_MATCH = "Partie jouée";
        Strings.POSTMATCH_REWARD = "Récompense";
        Strings.POSTMATCH_REWARDS = "Récompenses";
        Strings.POSTMATCH_STRUCTURES_DESTROYED = "Structures détruites";
        Strings.POSTMATCH_TOTAL = "Total";
        Strings.POSTMATCH_VICTORY = "Victoire";
        Strings.POSTMATCH_VICTORYBONUS = "Bonus de victoire";
        Strings.POSTMATCH_XP = "XP";
        Strings.POSTMATCH_XP_EARNED = "XP gagnée";
        // The SKILL_EFFECT labels are short words. HP becomes PV, the same abbreviation used in
        // the item texts passed to SetArrays, but the two are separate copies.
        Strings.SKILL_EFFECT_ARMOR = "Armure";
        Strings.SKILL_EFFECT_DAMAGE = "Dégâts";
        Strings.SKILL_EFFECT_HP = "PV";
        Strings.SKILL_EFFECT_MOVEMENT = "Déplacement";
        Strings.SKILL_EFFECT_RANGE = "Portée";
        Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE = "Aucune tour touchée";
        Strings.STAGES_SUBMISSION_DOMINANCE = "Domination";
        Strings.STAGES_SUBMISSION_INVENCIBILITY = "Invincibilité";
        Strings.STAGES_SUBMISSION_KEEPTOWERS = "Garder les tours";
        // The stage-label KILLHERO pair brackets a value v with spaces and gives "Tuer le héros v
        // fois".
        Strings.STAGES_SUBMISSION_KILLHERO1 = "Tuer le héros ";
        Strings.STAGES_SUBMISSION_KILLHERO2 = " fois";
        // KILLINGSPREE ends in a spaced colon and a trailing space, so an appended value reads
        // "Série d'éliminations : 5".
        Strings.STAGES_SUBMISSION_KILLINGSPREE = "Série d'éliminations : ";
        Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE = "Une tour intacte";
        Strings.STAGES_SUBMISSION_SOURCENODAMAGE = "Source intacte";
        Strings.STATS_PERMANENT_EQUIPMENT = "Équipement permanent";
        Strings.TAPJOY_SHOWOFFERWALL = "Offres gratuites";
        Strings.TRIAL_HERO_NOT_OWNED = "Vous n'avez pas encore ce héros.";
        Strings.TRIAL_OFFER_DESCRIPTION = "Essayez ce héros gratuitement !";
        // TRIAL_TRIAL_OVER_01 ends in \n, so appended text starts on a new line.
        // TRIAL_TRIAL_OVER_02 is the separate closing sentence.
        Strings.TRIAL_TRIAL_OVER_01 = "Votre essai est terminé pour :\n";
        Strings.TRIAL_TRIAL_OVER_02 = "Achetez-les pour continuer à jouer !";
        // The TUTO_LESSON walk and attack texts come in a touch form and a _JOYSTICK form,
        // matching the two choices offered by the MENU_JOYSTICK_POPUP texts.
        Strings.TUTO_INTERFACE_HERO_RANGED = "Les héros à distance attaquent de loin. Gardez-les derrière vos alliés !";
        Strings.TUTO_INTERFACE_ITEMNEW1 = "Choisissez des bonus pour la partie.";
        Strings.TUTO_INTERFACE_SKIN1 = "Les héros ont des costumes. Touchez ici pour les voir !";
        Strings.TUTO_INTERFACE_SKIN2 = "Choisissez un costume pour changer le look de votre héros.";
        Strings.TUTO_LESSON_ATTACK = "Touchez un ennemi pour l'attaquer.";
        Strings.TUTO_LESSON_ATTACK_JOYSTICK = "Appuyez sur le bouton d'attaque près d'un ennemi.";
        Strings.TUTO_LESSON_CASTSKILL = "Touchez la cible pour lancer la compétence.";
        Strings.TUTO_LESSON_CASTSKILL_FAILED = "Raté ! Relancez la compétence.";
        Strings.TUTO_LESSON_CHANGEHERO_COMPLETED = "Bravo ! Vous pouvez changer de héros à tout moment.";
        Strings.TUTO_LESSON_SELECTSKILL = "Touchez l'icône d'une compétence pour la choisir.";
        Strings.TUTO_LESSON_TOWER = "Détruisez la tour ennemie !";
        Strings.TUTO_LESSON_TOWER_WARN = "Attention ! Les tours frappent fort. Laissez passer vos sbires d'abord.";
        Strings.TUTO_LESSON_WALK = "Touchez le sol pour déplacer votre héros.";
        Strings.TUTO_LESSON_WALK_COMPLETED = "Bien joué !";
        Strings.TUTO_LESSON_WALK_JOYSTICK = "Utilisez le joystick pour déplacer votre héros.";
        // TUTO_REFUND_POWERUPS ends in a spaced colon with no trailing space, so a list appended
        // after it must supply its own separator or line break.
        Strings.TUTO_REFUND_POWERUPS = "Les anciens bonus ont été remboursés :";
        Strings.TUTO_WELCOME = "Bienvenue, commandant ! Apprenons les bases.";

        // SetArrays receives the arrays in the same order and sizes as the Spanish loader: 14 hero
        // groups of a summary plus four skill lines (70 entries), 9 stat labels, 13 items as name,
        // effect and tip (39), 2 tutorial entries plus 7 map names plus 6 hints (15), 8 arenas, 7
        // chests, and a final null. Only position links the entries, so entries must stay aligned
        // with the Spanish file.
        Strings.SetArrays(new string[]
        {
            "Un guerrier sauvage qui excelle au corps à corps.",
            "Un coup puissant sur tous les ennemis devant.", "Bondit sur une zone, blesse et étourdit.", "Se soigne vite pendant quelques secondes.", "Entre en rage, gagne armure et dégâts.",
            "Un chevalier sacré qui protège et soigne.",
            "Balaye les ennemis proches avec son épée.", "Un éclair de lumière qui étourdit.", "Soigne un héros allié.", "S'envole et frappe à l'atterrissage.",
            "Un chasseur mortel qui frappe de loin.",
            "Un tir précis à longue portée.", "Fonce en tranchant les ennemis.", "Lance un nid qui pique les ennemis.", "Lance une dague qui draine la vie.",
            "Une reine du désert qui commande le sable.",
            "Draine la vie d'un ennemi pour se soigner.", "Maudit les ennemis et les ralentit.", "Invoque une tempête qui blesse dans une zone.", "Invoque des guerriers de sable.",
            "Une créature qui se nourrit des esprits.",
            "Infecte un ennemi avec des dégâts continus.", "Étourdit un ennemi et le blesse.", "Relie les alliés et augmente leur armure.", "Ouvre un trou noir qui écrase les ennemis.",
            "Un oiseau de feu qui ne meurt jamais vraiment.",
            "Enflamme un ennemi.", "Dresse un mur de feu.", "Soigne les alliés proches.", "Renaît de ses cendres après la mort.",
            "Un bricoleur qui adore les explosifs.",
            "Lance un chakram qui rebondit entre ennemis.", "Lance une bombe qui explose sur une zone.", "Une bombe qui aveugle et étourdit.", "S'enterre et surgit sous les ennemis.",
            "Un chevalier intrépide à l'épée géante.",
            "Un coup écrasant qui réduit l'armure.", "Charge et repousse les ennemis.", "Accélère et traverse les ennemis.", "Fait tomber une épée géante du ciel.",
            "Un ancien souverain qui commande aux esprits.",
            "Tire une décharge de chi.", "Inspire les alliés et augmente leurs dégâts.", "Devient un esprit insensible aux attaques.", "Lève une armée de guerriers fantômes.",
            "Une archère agile qui marche dans le vide.",
            "Un trait qui empoisonne la cible.", "Se téléporte sur une courte distance.", "Fait pleuvoir des flèches sur une zone.", "Ouvre un portail qui ralentit et blesse.",
            "Un démon des tempêtes et de la foudre.",
            "Fait tomber la foudre sur un ennemi.", "Charge l'air et blesse les ennemis proches.", "Invoque un tourbillon qui ralentit.", "Une tempête furieuse qui déchire les ennemis.",
            "Une brute énorme qui fait trembler la terre.",
            "Des pics jaillissent du sol en ligne.", "Lance des rochers qui étourdissent.", "Fait entrer le sol en éruption autour de lui.", "Secoue la terre, gagne armure et dégâts.",
            "Un combattant sauvage qui vit pour la bataille.",
            "Frappe le sol et étourdit les ennemis proches.", "Fonce sur un ennemi.", "Se soigne d'une partie des dégâts infligés.", "Devient fou furieux, frappe plus vite et plus fort.",
            "Une machine de guerre conçue pour le combat.",
            "Tire une impulsion d'énergie.", "Déploie des drones qui tirent sur les ennemis.", "Renforce sa propre armure.", "Surcharge ses systèmes pour la vitesse et les dégâts.",
        },
        new string[] { "Dégâts", "Recharge", "Durée", "Rayon", "Soin", "Ralentissement", "Étourdissement", "Armure", "Vitesse" },
        new string[]
        {
            "Potion de vie", "Rend des PV instantanément.", "Utilisez-la quand votre héros est faible.",
            "Potion de régénération", "Rend des PV au fil du temps.", "Buvez-la avant un long combat.",
            "Parchemin de séisme", "Fait trembler le sol et étourdit les ennemis.", "Idéal contre les groupes de sbires.",
            "Racines entravantes", "Immobilise les ennemis.", "Empêchez l'ennemi de fuir.",
            "Parchemin de téléportation", "Renvoie votre héros à l'autel.", "Fuyez quand ça tourne mal.",
            "Cor de guerre", "Augmente les dégâts du héros un moment.", "Utilisez-le avant d'attaquer une tour.",
            "Bannière de combat", "Augmente l'armure des alliés proches.", "Gardez votre équipe près d'elle.",
            "Élixir de puissance", "Soigne et augmente les dégâts.", "Parfait en plein combat.",
            "Totem du sanctuaire", "Soigne les alliés et augmente leur armure.", "Placez-le près de vos tours.",
            "Amulette du guerrier", "Augmente toujours dégâts et armure.", "Actif toute la partie.",
            "Anneau de renouveau", "Rend toujours des PV au fil du temps.", "Actif toute la partie.",
            "Bottes du voyageur", "Augmente la vitesse de déplacement.", "Rejoignez les voies plus vite.",
            "Bombe assommante", "Explose et étourdit les ennemis.", "Lancez-la dans la foule.",
        },
        new string[]
        {
            "Terrain d'entraînement", "Suivez les flèches et détruisez les tours ennemies.",
            "Vallée verte", "Forêt brumeuse", "Désert brûlant", "Pics gelés", "Marais sombre", "Champs de lave", "Temple céleste",
            "Améliorez souvent les compétences de vos héros.", "Détruisez les tours pour avancer.", "Protégez votre source à tout prix.",
            "Utilisez les objets au bon moment.", "Changez de héros pour défendre les autres voies.", "Les sbires encaissent les tirs des tours.",
        },
        new string[] { "Arène d'entraînement", "Arène de la forêt", "Arène du désert", "Arène gelée", "Arène du volcan", "Arène des ruines", "Arène céleste", "Arène des champions" },
        new string[] { "Coffre gratuit", "Coffre à badges", "Coffre en bois", "Coffre d'argent", "Coffre d'or", "Coffre royal", "Coffre vidéo" },
        null);
    }
}
