// Spanish text.
public static class StringsES
{
    /// <summary>
    /// Fills the shared static fields of Strings with Spanish text by plain assignment, then hands
    /// the list-style texts to Strings.SetArrays as positional arrays. The method keeps no state of
    /// its own. Each call overwrites whatever an earlier call, from this or another language
    /// loader, stored in the same fields, so the last loader run decides the text for every field
    /// it sets. Nothing here formats or checks values: placeholders and edge spaces are left for
    /// the code that reads the fields.
    /// </summary>
    public static void LoadLanguage()
    {
        // The \n escape splits the game summary and the thanks into two lines; a translation
        // without it yields a single line.
        Strings.ABOUT = "Dirige a tus héroes, avanza por los carriles y destruye la fuente enemiga.\n¡Gracias por jugar!";
        Strings.ACHIEVEMENT_BLITZKRIEG = "Guerra relámpago";
        // The digit in each BOSSMAP key matches the Spanish ordinal in its text, so BOSSMAP_3
        // reads Tercer. Spanish shortens primero and tercero to primer and tercer before a noun,
        // which is why those two forms differ from the others.
        Strings.ACHIEVEMENT_BOSSMAP_1 = "Primer jefe derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_2 = "Segundo jefe derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_3 = "Tercer jefe derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_4 = "Cuarto jefe derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_5 = "Quinto jefe derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_6 = "Sexto jefe derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_7 = "Séptimo jefe derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_8 = "Octavo jefe derrotado";
        // The BOSSMAP_ALL keys run from 2 to 8, and each suffix is repeated as a Roman numeral in
        // the title, so ALL_6 ends in VI. Keep the digit and the numeral in step when adding or
        // renaming a tier.
        Strings.ACHIEVEMENT_BOSSMAP_ALL_2 = "Cazajefes II";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_3 = "Cazajefes III";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_4 = "Cazajefes IV";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_5 = "Cazajefes V";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_6 = "Cazajefes VI";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_7 = "Cazajefes VII";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_8 = "Cazajefes VIII";
        Strings.ACHIEVEMENT_DOMINANCE = "Dominio";
        // The GOLD, HEROES, MINIONS and TOWERS titles are fixed phrases with no slots or edge
        // spaces, so they can be reworded without affecting any concatenation. The numeric suffix
        // only tells the tiers of one family apart.
        Strings.ACHIEVEMENT_GOLD_1 = "Buscatesoros";
        Strings.ACHIEVEMENT_GOLD_2 = "Acaparador de oro";
        Strings.ACHIEVEMENT_HEROES_1 = "Primera sangre";
        Strings.ACHIEVEMENT_HEROES_2 = "Matahéroes";
        Strings.ACHIEVEMENT_HEROES_3 = "Cazahéroes";
        Strings.ACHIEVEMENT_HEROES_4 = "Asesino de leyendas";
        Strings.ACHIEVEMENT_INVINCIBILITY = "Invencible";
        Strings.ACHIEVEMENT_MINIONS_1 = "Aplastasecuaces";
        Strings.ACHIEVEMENT_MINIONS_2 = "Trituradora de secuaces";
        Strings.ACHIEVEMENT_MINIONS_3 = "Destructor de secuaces";
        Strings.ACHIEVEMENT_MINIONS_4 = "Aniquilador de secuaces";
        Strings.ACHIEVEMENT_TOWERS_1 = "Rompetorres";
        Strings.ACHIEVEMENT_TOWERS_2 = "Demoledor de torres";
        Strings.ACHIEVEMENT_TOWERS_3 = "Maestro del asedio";
        Strings.ACHIEVEMENT_TOWERS_4 = "Azote de fortalezas";
        Strings.ACHIEVEMENT_TUTORIAL = "Listo para la batalla";
        // Unlock titles agree in gender with the hero name they contain: desbloqueado follows a
        // masculine name, and desbloqueada follows Condesa and Ave. The names Pillbug and Red
        // Storm are left untranslated here.
        Strings.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR = "Emperador Fantasma desbloqueado";
        Strings.ACHIEVEMENT_UNLOCK_PILLBUG = "Pillbug desbloqueado";
        Strings.ACHIEVEMENT_UNLOCK_REDSTORM = "Red Storm desbloqueado";
        Strings.ACHIEVEMENT_UNLOCK_SHADECOUNTESS = "Condesa Sombría desbloqueada";
        Strings.ACHIEVEMENT_UNLOCK_SUNBIRD = "Ave Solar desbloqueada";
        // ADCOLONY_RECEIVED begins with a space and holds no number, so a count is prepended: 50
        // followed by this text reads "50 cristales recibidos!". Without the leading space the
        // digits would run into the word.
        Strings.ADCOLONY_CONFIRMATION = "¿Ver un vídeo para conseguir cristales gratis?";
        Strings.ADCOLONY_NOTREADY = "No hay vídeos ahora. Inténtalo más tarde.";
        Strings.ADCOLONY_PLAYVIDEO = "Ver vídeo";
        Strings.ADCOLONY_RECEIVED = " cristales recibidos!";
        // The four ANDROID_DATE_TIME strings make up one dialog: a title, a message asking to turn
        // on automatic date and time, and the two button captions Sí and No.
        Strings.ANDROID_DATE_TIME_WARN_MESSAGE = "Activa la fecha y hora automáticas en los ajustes del dispositivo.";
        Strings.ANDROID_DATE_TIME_WARN_NO = "No";
        Strings.ANDROID_DATE_TIME_WARN_TITLE = "Fecha y hora";
        Strings.ANDROID_DATE_TIME_WARN_YES = "Sí";
        Strings.BACK_TO_MENU = "¿Salir de la partida y volver al menú?";
        // BUY_MORE starts with a space and is a question fragment, so it reads correctly only
        // after another sentence. For example, CRYSTALS_NOTENOUGH followed by it gives "No tienes
        // suficientes cristales. ¿Comprar más?".
        Strings.BUY_MORE = " ¿Comprar más?";
        Strings.CANT_SWITCH_ITEM = "No puedes cambiar de objeto ahora.";
        // COMPLETE_LEVEL and COMPLETE_STAGE hold identical text as separate fields, each ending in
        // a space so that a number can follow: appending 4 gives "Completa la fase 4". Editing one
        // leaves the other unchanged.
        Strings.COMPLETE_LEVEL = "Completa la fase ";
        Strings.COMPLETE_STAGE = "Completa la fase ";
        Strings.COMPLETE_TUTORIAL = "Completa el tutorial";
        Strings.CRYSTALS = "Cristales";
        Strings.CRYSTALS_NOTENOUGH = "No tienes suficientes cristales.";
        // CULTURE_NAME is a language-region tag in the form used by .NET CultureInfo names. Here
        // es-ES means Spanish as written in Spain.
        Strings.CULTURE_NAME = "es-ES";
        // The event feedback texts are either prefixes or suffixes around a name. The KILLED texts
        // end in a colon and a space, so the name follows and the result reads "Héroe aliado
        // caído: X". ALLY_HERO_LEVEL_UP starts with a space, so the name comes first: "X ha subido
        // de nivel!".
        Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED = "Héroe aliado caído: ";
        Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP = " ha subido de nivel!";
        Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK = "¡Tu fuente está bajo ataque!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED = "¡Tu torre ha sido destruida!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK = "¡Tu torre está bajo ataque!";
        Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED = "Héroe enemigo eliminado: ";
        Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED = "¡Torre enemiga destruida!";
        // INCREASE_SKILL_LEVEL starts with a space and takes a count placed before it: 2 followed
        // by this text reads "2 puntos de habilidad".
        Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL = " puntos de habilidad";
        // Unlike the other suffix texts, RETURN_TO_ALTAR has no leading space, so a name placed
        // before it must supply its own separator. The _PLAYER variant is a complete sentence that
        // needs no name.
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR = "vuelve al altar.";
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER = "Volviendo al altar...";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED = "¡Tu héroe ha caído!";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP = "¡Tu héroe ha subido de nivel!";
        Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT = "¡Se acaba el tiempo!";
        Strings.FEEDBACK_CONNECTION_FAIL = "Error de conexión. Inténtalo de nuevo.";
        // FEEDBACK_DESC has one composite-format slot, {0}. Filled with a title T, it reads "¿Te
        // gusta T? ¡Dinos qué opinas!". A translation must keep the braces and the index exactly
        // as they are, because the slots are matched by number.
        Strings.FEEDBACK_DESC = "¿Te gusta {0}? ¡Dinos qué opinas!";
        Strings.FEEDBACK_RATE = "Valorar el juego";
        Strings.FEEDBACK_SUCCESS = "¡Gracias por tu opinión!";
        // This thank-you text carries two slots, {0} and {1}. With A and B it reads "¡Gracias!
        // ¿Valorarías A en B?". Swapping the indices in a translation swaps where the two values
        // appear, with no change to the calling code.
        Strings.FEEDBACK_SUCCESS_REVIEW = "¡Gracias! ¿Valorarías {0} en {1}?";
        Strings.FEEDBACK_SUGESTION = "Escribe tu sugerencia aquí...";
        Strings.FEEDBACK_TITLE = "Opinión";
        Strings.FREE_HERO = "Héroe gratis";
        Strings.FREE_HERO_WARN = "Los héroes gratis cambian cada día.";
        Strings.FREE_NEXT_HERO = "Próximo héroe gratis";
        Strings.GOLD = "Oro";
        Strings.GOLD_NOTENOUGH = "No tienes suficiente oro.";
        Strings.HERO_NEW = "¡Nuevo!";
        // HUD_LV is an abbreviation followed by a space, and a level number is appended directly:
        // 7 gives "Nv 7".
        Strings.HUD_LV = "Nv ";
        Strings.IAP_ALREADY_OWNED = "Ya tienes este objeto.";
        Strings.IAP_CONVERSIONERROR = "Error en el cambio. Inténtalo de nuevo.";
        // IAP_DISCOUNT begins with the percent sign and has no leading space, so the number sits
        // right before it: 25 gives "25% de descuento".
        Strings.IAP_DISCOUNT = "% de descuento";
        Strings.IAP_FAIL = "La compra ha fallado.";
        Strings.IAP_FREE = "Gratis";
        Strings.IAP_RESTORE = "Restaurar compras";
        Strings.IAP_RESTORED = "Compras restauradas.";
        Strings.IAP_SUB_FAIL = "La suscripción ha fallado.";
        Strings.IAP_SUCCESS = "¡Compra realizada!";
        Strings.IAP_TRY_FREE = "Pruébalo gratis";
        Strings.IAP_WAITING = "Espera...";
        Strings.INGAME_STORE = "Tienda";
        Strings.ITEMPACKAGE_ATTACKERS_PACK = "Pack del atacante";
        Strings.ITEMPACKAGE_HEALERS_KIT = "Kit del sanador";
        Strings.ITEMPACKAGE_LEADER_REGALIA = "Insignias del líder";
        Strings.ITEM_MAX = "Máx";
        Strings.LOADING = "Cargando";
        // The LOADING_MISSION texts are complete sentences, one for each mission kind named in the
        // keys (source, survival, time attack, tutorial). None of them takes a value.
        Strings.LOADING_MISSION_SOURCE = "Destruye la fuente enemiga";
        Strings.LOADING_MISSION_SURVIVAL = "Sobrevive hasta que acabe el tiempo";
        Strings.LOADING_MISSION_TIMEATTACK = "Destruye la fuente enemiga antes de que acabe el tiempo";
        Strings.LOADING_MISSION_TUTORIAL = "Tutorial";
        // The LOADING_SUBMISSION texts are full instructions, and the STAGES_SUBMISSION keys
        // further down hold short labels for the same goals. Both sets use the same key suffixes,
        // such as DOMINANCE, so a change to one goal's wording usually means checking its twin.
        Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE = "Gana sin perder ninguna torre";
        Strings.LOADING_SUBMISSION_DOMINANCE = "Destruye todas las torres enemigas";
        Strings.LOADING_SUBMISSION_INVENCIBILITY = "Gana sin que mueran tus héroes";
        Strings.LOADING_SUBMISSION_KEEPTOWERS = "Mantén en pie todas tus torres";
        // KILLHERO1 and KILLHERO2 bracket a value: the first ends with a space and the second
        // starts with one, so inserting v gives "Elimina a v veces". KILLINGSPREE1 and
        // KILLINGSPREE2 work the same way and give "Elimina a v héroes sin morir".
        Strings.LOADING_SUBMISSION_KILLHERO1 = "Elimina a ";
        Strings.LOADING_SUBMISSION_KILLHERO2 = " veces";
        Strings.LOADING_SUBMISSION_KILLINGSPREE1 = "Elimina a ";
        Strings.LOADING_SUBMISSION_KILLINGSPREE2 = " héroes sin morir";
        Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE = "Mantén una torre sin daño";
        Strings.LOADING_SUBMISSION_SOURCENODAMAGE = "Mantén tu fuente sin daño";
        Strings.MENU_ABOUT = "Acerca de";
        Strings.MENU_ABOUT_THIS_GAME = "Sobre este juego";
        Strings.MENU_ACTIVE = "Activo";
        // MENU_ACTIVEVIPPASS puts {0} directly before a literal percent sign, so the caller passes
        // the bare number: 20 gives "cofres 20% más rápidos". A value that already ends in % would
        // show the sign twice.
        Strings.MENU_ACTIVEVIPPASS = "Pase VIP activo: cofres {0}% más rápidos";
        Strings.MENU_ANOTHER_UNLOCK = "Ya se está abriendo otro cofre";
        Strings.MENU_ARENAS = "Arenas";
        Strings.MENU_BACK = "Atrás";
        Strings.MENU_BUY = "Comprar";
        Strings.MENU_BUY_NOW = "Comprar ya";
        Strings.MENU_CAMPAIGN = "Campaña";
        Strings.MENU_CARD = "carta";
        // The card-count texts open with {0}: 10 gives "10 cartas para desbloquear". The noun is
        // written in the plural, including for a count of 1. MENU_CARD above is the singular word
        // on its own.
        Strings.MENU_CARDS_TO_UNLOCK = "{0} cartas para desbloquear";
        Strings.MENU_CARDS_TO_UPGRADE = "{0} cartas para mejorar";
        Strings.MENU_CARD_INFO = "Info";
        Strings.MENU_CHANGE_LANGUAGE = "Cambiar idioma";
        Strings.MENU_CHRISTIMAS_SPECIAL = "Especial de Navidad";
        // The three MENU_CRYSTALS texts start in lowercase and have no slot and no edge space, so
        // the number and any spacing before them must come from other text. MENU_DAYS below
        // follows the same pattern.
        Strings.MENU_CRYSTALS_DAILY = "cristales cada día";
        Strings.MENU_CRYSTALS_NOW = "cristales ya";
        Strings.MENU_CRYSTALS_TOTAL = "cristales en total";
        Strings.MENU_DAYS = "días";
        Strings.MENU_DESTROY_ENEMY_SOURCE = "Destruye la fuente enemiga";
        Strings.MENU_DOWNLOAD_IT = "¡DESCÁRGALO!";
        Strings.MENU_ENEMIES = "Enemigos";
        // MENU_EXPIRES_IN adds only "Caduca en" before {0}. The remaining time appears in whatever
        // form the caller formats it.
        Strings.MENU_EXPIRES_IN = "Caduca en {0}";
        Strings.MENU_FASTER_CHEST = "cofres más rápidos";
        Strings.MENU_FEATURED = "Destacado";
        Strings.MENU_FREE_CHEST = "Cofre gratis";
        Strings.MENU_FREE_CRYSTALS = "Cristales gratis";
        // MENU_GETVIPPASS uses the same bare-number-before-% slot as MENU_ACTIVEVIPPASS, so both
        // take the same argument: 20 gives "cofres 20% más rápidos".
        Strings.MENU_GETVIPPASS = "Consigue el Pase VIP: cofres {0}% más rápidos";
        Strings.MENU_GET_MORE = "Conseguir más";
        Strings.MENU_GET_MORE_PREMIUM = "Más cristales";
        Strings.MENU_HERO_UNLOCKED = "¡Héroe desbloqueado!";
        Strings.MENU_HIGHER_SCORE = "Consigue más puntos";
        Strings.MENU_HOW_TO_WIN = "Cómo ganar";
        // The JOYSTICK_POPUP texts are one question and its two choice captions, Joystick and
        // Táctil.
        Strings.MENU_JOYSTICK_POPUP = "¿Cómo quieres mover a tu héroe?";
        Strings.MENU_JOYSTICK_POPUP_JOYSTICK = "Joystick";
        Strings.MENU_JOYSTICK_POPUP_TOUCH = "Táctil";
        Strings.MENU_LANGUAGE = "Idioma";
        // MENU_LEVEL ends in a space so that a number can be appended, while MENU_STAGE further
        // down uses a {0} slot. Each one needs its own filling style: concatenation for MENU_LEVEL
        // and formatting for MENU_STAGE.
        Strings.MENU_LEVEL = "Nivel ";
        Strings.MENU_LEVELUP = "Subir nivel";
        Strings.MENU_MATCHES_LEFT = "partidas restantes";
        Strings.MENU_MENU = "Menú";
        // MENU_MINUTES_LIMIT and MENU_MINUTES_SKIPPED each take a minute count in {0}: 15 gives
        // "Límite de 15 minutos" and "¡15 minutos saltados!".
        Strings.MENU_MINUTES_LIMIT = "Límite de {0} minutos";
        Strings.MENU_MINUTES_SKIPPED = "¡{0} minutos saltados!";
        Strings.MENU_MORE_GAMES = "Más juegos";
        Strings.MENU_MORE_INFO = "Más info";
        Strings.MENU_MULTIPLAYER = "Multijugador";
        Strings.MENU_MUSIC = "Música";
        Strings.MENU_NEW01 = "Llegan nuevos héroes y fases. ¡Diviértete!";
        Strings.MENU_NEW_CARDS = "cartas nuevas";
        Strings.MENU_NEW_CARDS_AVAILABLE = "¡Cartas nuevas disponibles!";
        Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION = "¡Nuevas cartas de héroe en la tienda!";
        Strings.MENU_NEXT_AUTO = "Siguiente";
        Strings.MENU_NOTIFICATION = "Notificaciones";
        Strings.MENU_NO_ADS = "Sin anuncios";
        // MENU_OFF puts the number before "% DTO.", so 30 gives "30% DTO.". The French loader puts
        // the same slot after a minus sign, so the number's position is set by each translation
        // and not by the caller.
        Strings.MENU_OFF = "{0}% DTO.";
        // A \n before @{0} puts the time value on a second line. The @ character is kept exactly
        // as the French loader has it.
        Strings.MENU_OFFER_ENDS = "La oferta acaba en\n@{0}";
        Strings.MENU_OPEN = "Abrir";
        Strings.MENU_OPEN_NOW = "Abrir ya";
        Strings.MENU_OPTIONS = "Opciones";
        Strings.MENU_OR = "o";
        Strings.MENU_PLAY_NOW = "Jugar ya";
        Strings.MENU_POWERUPS = "Potenciadores";
        Strings.MENU_QUIT = "Salir";
        Strings.MENU_QUITCONFIRM = "¿Seguro que quieres salir?";
        Strings.MENU_QUITPLAY = "¿Cerrar sesión en Play Games?";
        // MENU_RENT, MENU_RENTED and MENU_RENT_TOOLTIP are fixed captions that use the word
        // aspecto, as the other skin texts in this file do.
        Strings.MENU_RENT = "Alquilar";
        Strings.MENU_RENTED = "Alquilado";
        Strings.MENU_RENT_TOOLTIP = "Alquila este aspecto para una partida";
        Strings.MENU_RESUME = "Continuar";
        Strings.MENU_SELECTED = "Seleccionado";
        Strings.MENU_SELECT_ITEM_SHORT = "Elegir";
        // MENU_SELECT_MAP and MENU_SELECT_ITEM_SHORT hold the same word, Elegir, in separate
        // fields, so either can be changed without affecting the other.
        Strings.MENU_SELECT_MAP = "Elegir";
        Strings.MENU_SKIN_BUFFS = "Los aspectos dan bonificaciones";
        Strings.MENU_SKIN_UNLOCKED = "¡Aspecto desbloqueado!";
        Strings.MENU_SKIP_MINUTES = "Mira un vídeo para saltar {0} minutos";
        Strings.MENU_SOUND = "Sonido";
        Strings.MENU_SPECIAL_OFFER = "Oferta especial";
        // MENU_STAGE fills its number through a format slot: 3 gives "Fase 3".
        Strings.MENU_STAGE = "Fase {0}";
        Strings.MENU_SUBMISSIONS = "Submisiones";
        Strings.MENU_SUBSCRIPTION = "Suscripción";
        Strings.MENU_TAP_TO_OPEN = "Toca para abrir";
        Strings.MENU_UNLOCK = "Desbloquear";
        Strings.MENU_UNLOCKALL_VIDEO = "Mira un vídeo para abrir todos los cofres";
        Strings.MENU_UNLOCKNOW = "Desbloquear ya";
        Strings.MENU_UNLOCK_ALL_HEROES = "Desbloquear todos los héroes";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL = "Desbloquea todos los héroes y llévate {0} cristales";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT = "+{0} cristales";
        Strings.MENU_UNLOCK_ALL_HEROES_SUB = "Pase de héroes";
        Strings.MENU_UNLOCK_ALL_MAPS = "Desbloquear todas las fases";
        Strings.MENU_UNLOCK_HERO_PILLBUG = "Desbloquear a Pillbug";
        // The MENU_UPDATE_3 texts form one announcement set: title, news title and lines, reward
        // title and text, welcome and closing line. All of them are fixed sentences with no slots.
        Strings.MENU_UPDATE_3_BADGE = "Gana insignias para abrir cofres de insignias";
        Strings.MENU_UPDATE_3_CHEST = "Nuevos cofres llenos de cartas";
        Strings.MENU_UPDATE_3_ENJOY = "¡Disfruta!";
        Strings.MENU_UPDATE_3_HEROES = "Mejora a tus héroes con cartas";
        Strings.MENU_UPDATE_3_NEWS = "Arenas, cofres y cartas de héroe";
        Strings.MENU_UPDATE_3_NEWS_TITLE = "Novedades";
        Strings.MENU_UPDATE_3_REWARD_TEXT = "Un regalo por volver";
        Strings.MENU_UPDATE_3_REWARD_TITLE = "Recompensa";
        Strings.MENU_UPDATE_3_TITLE = "Gran actualización";
        Strings.MENU_UPDATE_3_WELCOME_BACK = "Bienvenido de nuevo";
        Strings.MENU_UPGRADE = "Mejorar";
        Strings.MENU_UPGRADE_AVAILABLE = "¡Mejora disponible!";
        Strings.MENU_VIDEOS_AVAILABLE = "Vídeos disponibles";
        Strings.MENU_VIPPASS = "Pase VIP";
        Strings.MENU_WATCH_VIDEO_TO_UNLOCK_CHEST = "Mira un vídeo para abrir antes";
        Strings.MULTIPLAYER_ALTAR_TIP = "Compra objetos en tu altar.";
        Strings.MULTIPLAYER_BLUE_TEAM = "Equipo azul";
        Strings.MULTIPLAYER_CONNECT = "Conectar";
        Strings.MULTIPLAYER_EXTRA_TIME = "¡Tiempo extra!";
        Strings.MULTIPLAYER_GAME_STARTING = "La partida va a empezar...";
        Strings.MULTIPLAYER_HEROES_LIST = "Héroes";
        Strings.MULTIPLAYER_HOLD_FOR_INFO = "Mantén para info";
        Strings.MULTIPLAYER_INVITE = "Invitar";
        Strings.MULTIPLAYER_MAX = "Máx";
        Strings.MULTIPLAYER_MSG_CANT_CONNECT = "No se puede conectar al servidor.";
        Strings.MULTIPLAYER_MSG_CONNECTING = "Conectando...";
        Strings.MULTIPLAYER_NEXT_LEVEL = "Siguiente nivel";
        Strings.MULTIPLAYER_NICKNAME = "Apodo";
        Strings.MULTIPLAYER_NICKNAME_INFO = "Elige el nombre que verán los demás";
        Strings.MULTIPLAYER_NICKNAME_INVALID = "Apodo no válido.";
        Strings.MULTIPLAYER_PAUSED = "En pausa";
        Strings.MULTIPLAYER_PLAYERNAME_WAITING = "Esperando...";
        Strings.MULTIPLAYER_PLAYER_LIST = "Jugadores";
        Strings.MULTIPLAYER_POST_MATCH_NEXT = "Siguiente";
        Strings.MULTIPLAYER_READY = "Listo";
        Strings.MULTIPLAYER_RED_TEAM = "Equipo rojo";
        // MULTIPLAYER_SEARCH_MATCH keeps a space after the ellipsis, which leaves a gap before any
        // text appended to it.
        Strings.MULTIPLAYER_SEARCH_MATCH = "Buscando partida... ";
        Strings.MULTIPLAYER_SELECT_SKIN = "Elegir aspecto";
        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE = "Necesitas este héroe para usar el aspecto. ¿Comprar el héroe?";
        Strings.MULTIPLAYER_SKIN_LIST = "Aspectos";
        // MULTIPLAYER_TAP_CHOOSE ends with "al" and a trailing space, so a masculine noun reads
        // naturally after it. Appending MULTIPLAYER_BLUE_TEAM gives "Toca para unirte al Equipo
        // azul".
        Strings.MULTIPLAYER_TAP_CHOOSE = "Toca para unirte al ";
        Strings.MULTIPLAYER_TIME_BUFF = "¡Los héroes son más fuertes!";
        Strings.MULTIPLAYER_TIME_REMAINING = "Tiempo restante";
        Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS = "Esperando a otros jugadores...";
        Strings.MULTIPLAYER_WATCH_VIDEO = "Ver vídeo";
        // The NOTIFICATION texts are complete sentences with no slots, so they can be shown on
        // their own.
        Strings.NOTIFICATION_BADGE_REMINDER = "¡Tu cofre de insignias está listo!";
        Strings.NOTIFICATION_CHEST_READY = "¡Tu cofre está listo para abrir!";
        Strings.NOTIFICATION_CHEST_REMINDER = "¡No olvides desbloquear tu cofre!";
        Strings.NOTIFICATION_FREECHEST_READY = "¡Tu cofre gratis está listo!";
        Strings.ORBS_NOTENOUGH = "No tienes suficientes orbes.";
        Strings.PAUSE_CHARACTERS = "Héroes";
        Strings.PAUSE_CURRENT_LEVEL = "Nivel actual";
        Strings.PAUSE_HINT = "Pista";
        Strings.PAUSE_NEXT_LEVEL = "Siguiente nivel";
        Strings.PAUSE_STATS = "Estadísticas";
        Strings.PAUSE_TUTORIAL_HINT = "Sigue las flechas y destruye las torres enemigas.";
        Strings.PAUSE_USE_SKILL_POINT = "Usa un punto para mejorar esta habilidad";
        Strings.PAUSE_YOUR_MISSION = "Tu misión";
        // The PM texts start with a space and contain no number, so a count goes first: 12 gives
        // "12 héroes eliminados" and 3 gives "3 torres destruidas". The nouns stay plural for a
        // count of 1.
        Strings.PM_HEROES_KILLED = " héroes eliminados";
        Strings.PM_MINIONS_KILLED = " secuaces eliminados";
        Strings.PM_TOWERS_DESTROYED = " torres destruidas";
        Strings.POPUP_ADSFORCARDS = "Cartas gratis";
        Strings.POPUP_ADSFORCARDSDESC = "Mira un vídeo y consigue cartas de héroe";
        Strings.POPUP_ADSFORITEMS = "Objetos gratis";
        Strings.POPUP_ADSFORITEMSDESC = "Mira un vídeo y consigue objetos";
        Strings.POPUP_BOOSTHERO = "Potencia a tu héroe";
        Strings.POPUP_BUY = "Comprar";
        Strings.POPUP_CANCEL = "Cancelar";
        Strings.POPUP_CHEST_NEWCHEST = "¡Nuevo cofre!";
        Strings.POPUP_CHEST_SLOTS = "Hueco libre";
        Strings.POPUP_CHEST_SLOTS_FULL_TEXT = "Tus huecos de cofres están llenos. ¿Jugar igualmente? No recibirás cofre.";
        Strings.POPUP_CHEST_SLOTS_FULL_TITLE = "Huecos llenos";
        Strings.POPUP_CLAIM = "Reclamar";
        Strings.POPUP_CRYSTALS_BONUS = "{0} cristales extra";
        Strings.POPUP_DAILYREWARDS = "Recompensas diarias";
        Strings.POPUP_DAILYREWARDSDESC = "Vuelve cada día para mejores premios";
        // POPUP_DOUBLEGOLDREWARDS places {0} directly after "doble" with no space, so any inserted
        // value must bring its own leading space or punctuation.
        Strings.POPUP_DOUBLEGOLDREWARDS = "Oro doble{0}";
        Strings.POPUP_DOUBLEREWARD = "Premio doble";
        Strings.POPUP_EXTRAREWARDCONFIRMATION = "¿Ver un vídeo para doblar el premio?";
        // The {0} here follows the masculine article el, so a chest name from the chest array
        // fits: "Cofre de plata" gives "¿Ver un vídeo para abrir el Cofre de plata ya?".
        Strings.POPUP_FREECHESTVIDEOCONFIRMATION = "¿Ver un vídeo para abrir el {0} ya?";
        Strings.POPUP_FREE_CRYSTAL = "Cristales gratis";
        Strings.POPUP_HELPINDONESIA_DESC = "Las compras hasta el {0} ayudan a los afectados en Indonesia.";
        Strings.POPUP_HELPINDONESIA_SUB = "Resultados en {0}";
        Strings.POPUP_HELPINDONESIA_TITLE = "Ayuda a Indonesia";
        Strings.POPUP_LEVELUPFASTER = "Sube de nivel más rápido";
        // POPUP_MAPS_AMOUNT takes a count: 5 gives "5 fases".
        Strings.POPUP_MAPS_AMOUNT = "{0} fases";
        Strings.POPUP_OK = "OK";
        // POPUP_RECEIVED wraps {0} between the opening and closing exclamation marks, so "Cofre de
        // oro" gives "¡Has recibido Cofre de oro!".
        Strings.POPUP_RECEIVED = "¡Has recibido {0}!";
        Strings.POPUP_SEND = "Enviar";
        Strings.POPUP_UNLOCK_ALL_MAPS = "Juega todas las fases ahora:";
        Strings.POSTMATCH_ALL_QUESTS = "Todas las misiones";
        Strings.POSTMATCH_DEATHS = "Muertes";
        Strings.POSTMATCH_DEFEAT = "Derrota";
        Strings.POSTMATCH_FEWER_DEATHS = "Menos muertes";
        Strings.POSTMATCH_HERO_KILLS = "Héroes eliminados";
        Strings.POSTMATCH_MATCH_DURATION = "Duración de la partida";
        Strings.POSTMATCH_MINION_KILLS = "Secuaces eliminados";
        Strings.POSTMATCH_MOST_HERO_KILLS = "Más héroes eliminados";
        Strings.POSTMATCH_MOST_STRUCTURES_DESTROYED = "Más estructuras destruidas";
        Strings.POSTMATCH_PLAYED_MATCH = "Partida jugada";
        Strings.POSTMATCH_REWARD = "Premio";
        Strings.POSTMATCH_REWARDS = "Premios";
        Strings.POSTMATCH_STRUCTURES_DESTROYED = "Estructuras destruidas";
        Strings.POSTMATCH_TOTAL = "Total";
        Strings.POSTMATCH_VICTORY = "Victoria";
        Strings.POSTMATCH_VICTORYBONUS = "Bonus de victoria";
        Strings.POSTMATCH_XP = "XP";
        Strings.POSTMATCH_XP_EARNED = "XP ganada";
        // The SKILL_EFFECT labels are single words. Some of them (Daño, Armadura) also appear in
        // the stat-label array passed to SetArrays, but the two are separate copies, so editing
        // one does not change the other.
        Strings.SKILL_EFFECT_ARMOR = "Armadura";
        Strings.SKILL_EFFECT_DAMAGE = "Daño";
        Strings.SKILL_EFFECT_HP = "Vida";
        Strings.SKILL_EFFECT_MOVEMENT = "Movimiento";
        Strings.SKILL_EFFECT_RANGE = "Alcance";
        Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE = "Ninguna torre dañada";
        Strings.STAGES_SUBMISSION_DOMINANCE = "Dominio";
        Strings.STAGES_SUBMISSION_INVENCIBILITY = "Invencibilidad";
        Strings.STAGES_SUBMISSION_KEEPTOWERS = "Conservar torres";
        // The stage-label KILLHERO1 ends with a space and KILLHERO2 starts with one, so a value v
        // between them reads "Elimina al héroe v veces".
        Strings.STAGES_SUBMISSION_KILLHERO1 = "Elimina al héroe ";
        Strings.STAGES_SUBMISSION_KILLHERO2 = " veces";
        // KILLINGSPREE is a single prefix ending in a colon and a space, so a value is appended
        // after it, for example "Racha de bajas: 5".
        Strings.STAGES_SUBMISSION_KILLINGSPREE = "Racha de bajas: ";
        Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE = "Una torre sin daño";
        Strings.STAGES_SUBMISSION_SOURCENODAMAGE = "Fuente sin daño";
        Strings.STATS_PERMANENT_EQUIPMENT = "Equipo permanente";
        Strings.TAPJOY_SHOWOFFERWALL = "Ofertas gratis";
        Strings.TRIAL_HERO_NOT_OWNED = "Aún no tienes este héroe.";
        Strings.TRIAL_OFFER_DESCRIPTION = "¡Prueba este héroe gratis!";
        // TRIAL_TRIAL_OVER_01 ends in \n, so whatever is appended to it starts on a new line. The
        // text suggests hero names go there. TRIAL_TRIAL_OVER_02 is a separate closing sentence.
        Strings.TRIAL_TRIAL_OVER_01 = "Tu prueba ha terminado para:\n";
        Strings.TRIAL_TRIAL_OVER_02 = "¡Cómpralos para seguir jugando!";
        // The TUTO_LESSON keys come in a touch form and a _JOYSTICK form for the walk and attack
        // lessons, matching the two movement choices offered by the MENU_JOYSTICK_POPUP texts.
        Strings.TUTO_INTERFACE_HERO_RANGED = "Los héroes a distancia atacan desde lejos. ¡Mantenlos detrás de tus aliados!";
        Strings.TUTO_INTERFACE_ITEMNEW1 = "Elige potenciadores para la partida.";
        Strings.TUTO_INTERFACE_SKIN1 = "Los héroes tienen aspectos. ¡Toca aquí para verlos!";
        Strings.TUTO_INTERFACE_SKIN2 = "Elige un aspecto para cambiar el look de tu héroe.";
        Strings.TUTO_LESSON_ATTACK = "Toca a un enemigo para atacarlo.";
        Strings.TUTO_LESSON_ATTACK_JOYSTICK = "Pulsa el botón de ataque cerca de un enemigo.";
        Strings.TUTO_LESSON_CASTSKILL = "Ahora toca el objetivo para lanzar la habilidad.";
        Strings.TUTO_LESSON_CASTSKILL_FAILED = "¡Fallaste! Lanza la habilidad otra vez.";
        Strings.TUTO_LESSON_CHANGEHERO_COMPLETED = "¡Genial! Puedes cambiar de héroe cuando quieras.";
        Strings.TUTO_LESSON_SELECTSKILL = "Toca el icono de una habilidad para elegirla.";
        Strings.TUTO_LESSON_TOWER = "¡Destruye la torre enemiga!";
        Strings.TUTO_LESSON_TOWER_WARN = "¡Cuidado! Las torres pegan fuerte. Deja que tus secuaces vayan primero.";
        Strings.TUTO_LESSON_WALK = "Toca el suelo para mover a tu héroe.";
        Strings.TUTO_LESSON_WALK_COMPLETED = "¡Bien hecho!";
        Strings.TUTO_LESSON_WALK_JOYSTICK = "Usa el joystick para mover a tu héroe.";
        // TUTO_REFUND_POWERUPS ends in a colon with no trailing space, so a list appended after it
        // must supply its own separator or line break.
        Strings.TUTO_REFUND_POWERUPS = "Se han reembolsado potenciadores antiguos:";
        Strings.TUTO_WELCOME = "¡Bienvenido, comandante! Aprendamos lo básico.";

        // SetArrays receives six string arrays and a final null, and only order ties an entry to
        // its hero, stat, item, map, arena or chest. The arrays hold: 14 groups of five (a hero
        // summary, then four skill lines); 9 stat labels; 13 items as name, effect and tip (39
        // entries); 2 tutorial entries, 7 map names and 6 hints (15); 8 arena names; and 7 chest
        // names. The French loader uses the same layout, so an insertion in one file must be
        // mirrored in the other.
        Strings.SetArrays(new string[]
        {
            "Un guerrero salvaje que brilla en el cuerpo a cuerpo.",
            "Un golpe pesado a todos los enemigos de delante.", "Salta a una zona, dañando y aturdiendo.", "Se cura rápido durante unos segundos.", "Entra en furia y gana armadura y daño.",
            "Un caballero sagrado que protege y cura.",
            "Gira la espada y golpea a los enemigos cercanos.", "Un destello que aturde a los enemigos cercanos.", "Cura a un héroe aliado.", "Vuela a un punto y golpea al aterrizar.",
            "Un cazador letal que ataca de lejos.",
            "Un disparo preciso de largo alcance.", "Avanza cortando a los enemigos.", "Lanza un nido que pica a los enemigos.", "Lanza una daga que absorbe la vida del objetivo.",
            "Una reina del desierto que domina la arena.",
            "Absorbe la vida de un enemigo para curarse.", "Maldice a los enemigos y los ralentiza.", "Invoca una tormenta que daña en un área.", "Invoca guerreros de arena.",
            "Una criatura que se alimenta de mentes.",
            "Infecta a un enemigo con daño continuo.", "Aturde a un enemigo y le hace daño.", "Une a los aliados y sube su armadura.", "Abre un agujero negro que aplasta enemigos.",
            "Un ave de fuego que nunca muere del todo.",
            "Prende fuego a un enemigo.", "Levanta un muro de fuego.", "Cura a los aliados cercanos.", "Renace de sus cenizas al morir.",
            "Un inventor amante de los explosivos.",
            "Lanza un chakram que rebota entre enemigos.", "Lanza una bomba que explota en un área.", "Una bomba que ciega y aturde.", "Se entierra y sale bajo los enemigos.",
            "Un caballero valiente con una espada gigante.",
            "Un golpe demoledor que baja la armadura.", "Carga y empuja a los enemigos.", "Gana velocidad y atraviesa a los enemigos.", "Hace caer una espada gigante del cielo.",
            "Un antiguo soberano que manda sobre espíritus.",
            "Dispara una ráfaga de chi.", "Inspira a los aliados y sube su daño.", "Se vuelve espíritu, inmune a ataques.", "Alza un ejército de guerreros fantasma.",
            "Una arquera ágil que camina por el vacío.",
            "Una saeta que envenena al objetivo.", "Se teletransporta una corta distancia.", "Hace llover flechas en un área.", "Abre un portal que ralentiza y daña.",
            "Un demonio de tormentas y rayos.",
            "Invoca un rayo sobre un enemigo.", "Carga el aire y daña a los cercanos.", "Invoca un remolino que ralentiza.", "Una tormenta furiosa que arrasa a los enemigos.",
            "Un bruto enorme que hace temblar la tierra.",
            "Brotan pinchos del suelo en línea.", "Lanza rocas que aturden.", "Hace entrar en erupción el suelo a su alrededor.", "Sacude la tierra y gana armadura y daño.",
            "Un luchador salvaje que vive para luchar.",
            "Golpea el suelo y aturde a los cercanos.", "Se lanza hacia un enemigo.", "Se cura con parte del daño causado.", "Entra en frenesí y golpea más rápido y fuerte.",
            "Una máquina de guerra hecha para la batalla.",
            "Dispara un pulso de energía.", "Despliega drones que disparan a los enemigos.", "Refuerza su propia armadura.", "Sobrecarga sus sistemas para ganar velocidad y daño.",
        },
        new string[] { "Daño", "Recarga", "Duración", "Radio", "Curación", "Ralentización", "Aturdimiento", "Armadura", "Velocidad" },
        new string[]
        {
            "Poción de vida", "Recupera vida al instante.", "Úsala cuando tu héroe tenga poca vida.",
            "Poción de regeneración", "Recupera vida con el tiempo.", "Bébela antes de un combate largo.",
            "Pergamino de terremoto", "Sacude el suelo y aturde a los enemigos.", "Ideal contra grupos de secuaces.",
            "Raíces enredadoras", "Inmoviliza a los enemigos.", "Evita que el enemigo huya.",
            "Pergamino de teletransporte", "Devuelve a tu héroe al altar.", "Huye cuando todo va mal.",
            "Cuerno de guerra", "Sube el daño del héroe un tiempo.", "Úsalo antes de atacar una torre.",
            "Estandarte de batalla", "Sube la armadura de los aliados cercanos.", "Mantén a tu equipo cerca.",
            "Elixir de poder", "Cura y sube el daño.", "Genial en mitad del combate.",
            "Tótem del santuario", "Cura a los aliados y sube su armadura.", "Ponlo cerca de tus torres.",
            "Amuleto del guerrero", "Siempre sube el daño y la armadura.", "Funciona toda la partida.",
            "Anillo de renovación", "Siempre recupera vida con el tiempo.", "Funciona toda la partida.",
            "Botas del viajero", "Sube la velocidad de movimiento.", "Llega antes a los carriles.",
            "Bomba de conmoción", "Explota y aturde a los enemigos.", "Lánzala a un grupo.",
        },
        new string[]
        {
            "Campo de entrenamiento", "Sigue las flechas y destruye las torres enemigas.",
            "Valle Verde", "Bosque Brumoso", "Desierto Ardiente", "Picos Helados", "Pantano Oscuro", "Campos de Lava", "Templo Celeste",
            "Mejora a menudo las habilidades de tus héroes.", "Destruye torres para avanzar.", "Protege tu fuente a toda costa.",
            "Usa los objetos en el momento justo.", "Cambia de héroe para defender otros carriles.", "Los secuaces absorben el daño de las torres.",
        },
        new string[] { "Arena de entrenamiento", "Arena del bosque", "Arena del desierto", "Arena helada", "Arena del volcán", "Arena de las ruinas", "Arena celeste", "Arena de campeones" },
        new string[] { "Cofre gratis", "Cofre de insignias", "Cofre de madera", "Cofre de plata", "Cofre de oro", "Cofre real", "Cofre de vídeo" },
        null);
    }
}
