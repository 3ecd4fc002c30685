// Portuguese (Brazil) text.
public static class StringsPT
{
    /// <summary>
    /// This is the Brazilian Portuguese counterpart of StringsKR.LoadLanguage: it assigns the same
    /// Strings members in the same order, then hands SetArrays tables of the same sizes. Whichever
    /// of the two loaders ran last decides the text of every member they both set. It holds no
    /// state of its own, makes no check and returns nothing; each call only overwrites.
    /// </summary>
    public static void LoadLanguage()
    {
        // The \n breaks the value into two rows. Besides wording, the literals here carry three
        // kinds of structure that edits must keep: {n} format items, \n escapes, and leading or
        // trailing spaces that separate a value from text joined to it.
        Strings.ABOUT = "Lidere seus heróis, avance pelas rotas e destrua a fonte inimiga.\nObrigado por jogar!";
        Strings.ACHIEVEMENT_BLITZKRIEG = "Blitzkrieg";
        Strings.ACHIEVEMENT_BOSSMAP_1 = "Primeiro Chefe Derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_2 = "Segundo Chefe Derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_3 = "Terceiro Chefe Derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_4 = "Quarto Chefe Derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_5 = "Quinto Chefe Derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_6 = "Sexto Chefe Derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_7 = "Sétimo Chefe Derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_8 = "Oitavo Chefe Derrotado";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_2 = "Caçador de Chefes II";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_3 = "Caçador de Chefes III";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_4 = "Caçador de Chefes IV";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_5 = "Caçador de Chefes V";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_6 = "Caçador de Chefes VI";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_7 = "Caçador de Chefes VII";
        Strings.ACHIEVEMENT_BOSSMAP_ALL_8 = "Caçador de Chefes VIII";
        Strings.ACHIEVEMENT_DOMINANCE = "Domínio";
        Strings.ACHIEVEMENT_GOLD_1 = "Caçador de Tesouros";
        Strings.ACHIEVEMENT_GOLD_2 = "Acumulador de Ouro";
        Strings.ACHIEVEMENT_HEROES_1 = "Primeiro Sangue";
        Strings.ACHIEVEMENT_HEROES_2 = "Matador de Heróis";
        Strings.ACHIEVEMENT_HEROES_3 = "Caçador de Heróis";
        Strings.ACHIEVEMENT_HEROES_4 = "Matador de Lendas";
        Strings.ACHIEVEMENT_INVINCIBILITY = "Invencível";
        Strings.ACHIEVEMENT_MINIONS_1 = "Esmagador de Lacaios";
        Strings.ACHIEVEMENT_MINIONS_2 = "Triturador de Lacaios";
        Strings.ACHIEVEMENT_MINIONS_3 = "Destruidor de Lacaios";
        Strings.ACHIEVEMENT_MINIONS_4 = "Aniquilador de Lacaios";
        Strings.ACHIEVEMENT_TOWERS_1 = "Quebra-Torres";
        Strings.ACHIEVEMENT_TOWERS_2 = "Demolidor de Torres";
        Strings.ACHIEVEMENT_TOWERS_3 = "Mestre do Cerco";
        Strings.ACHIEVEMENT_TOWERS_4 = "Flagelo das Fortalezas";
        Strings.ACHIEVEMENT_TUTORIAL = "Pronto para a Batalha";
        Strings.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR = "Imperador Fantasma Desbloqueado";
        // This hero name and the next are left untranslated, matching the Korean loader, while the
        // other unlocked heroes get Portuguese names. The first also reappears untranslated in
        // MENU_UNLOCK_HERO_PILLBUG.
        Strings.ACHIEVEMENT_UNLOCK_PILLBUG = "Pillbug Desbloqueado";
        Strings.ACHIEVEMENT_UNLOCK_REDSTORM = "Red Storm Desbloqueado";
        // Desbloqueada takes the feminine ending to agree with Condessa. The participle has to
        // follow the grammatical gender of each hero name, so renaming a hero may also mean
        // changing this ending.
        Strings.ACHIEVEMENT_UNLOCK_SHADECOUNTESS = "Condessa Sombria Desbloqueada";
        Strings.ACHIEVEMENT_UNLOCK_SUNBIRD = "Pássaro do Sol Desbloqueado";
        Strings.ADCOLONY_CONFIRMATION = "Assistir a um vídeo para ganhar cristais grátis?";
        Strings.ADCOLONY_NOTREADY = "Nenhum vídeo disponível agora. Tente mais tarde.";
        Strings.ADCOLONY_PLAYVIDEO = "Assistir vídeo";
        // The leading space and the missing number mean the count is written in front: 50 gives
        // '50 cristais recebidos!'. Without the space the digits would run into the word.
        Strings.ADCOLONY_RECEIVED = " cristais recebidos!";
        Strings.ANDROID_DATE_TIME_WARN_MESSAGE = "Ative a data e hora automáticas nas configurações do aparelho.";
        Strings.ANDROID_DATE_TIME_WARN_NO = "Não";
        Strings.ANDROID_DATE_TIME_WARN_TITLE = "Data e hora";
        Strings.ANDROID_DATE_TIME_WARN_YES = "Sim";
        Strings.BACK_TO_MENU = "Sair da partida e voltar ao menu?";
        Strings.BUY_MORE = " Comprar mais?";
        Strings.CANT_SWITCH_ITEM = "Você não pode trocar de item agora.";
        // This text is identical to COMPLETE_STAGE on the next line. The trailing space lets a
        // stage number follow, so 3 gives 'Complete a fase 3'. The Korean loader ends the same
        // members in ': ' instead, so each language chooses its own separator inside the value.
        Strings.COMPLETE_LEVEL = "Complete a fase ";
        Strings.COMPLETE_STAGE = "Complete a fase ";
        Strings.COMPLETE_TUTORIAL = "Complete o tutorial";
        Strings.CRYSTALS = "Cristais";
        Strings.CRYSTALS_NOTENOUGH = "Cristais insuficientes.";
        // This is the counterpart of ko-KR: pt-BR is the standard culture name for Portuguese as
        // used in Brazil. If it is handed to CultureInfo, numbers follow Brazilian conventions, so
        // 1234.5 with format N1 becomes '1.234,5', with the period and comma swapped compared with
        // invariant formatting.
        Strings.CULTURE_NAME = "pt-BR";
        Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED = "Herói aliado morto: ";
        // This is a suffix after a hero name, so it opens with a space: 'Name subiu de nível!'.
        Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP = " subiu de nível!";
        Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK = "Sua fonte está sob ataque!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED = "Sua torre foi destruída!";
        Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK = "Sua torre está sob ataque!";
        Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED = "Herói inimigo morto: ";
        Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED = "Torre inimiga destruída!";
        // The leading space is for a count placed before it: 2 gives '2 pontos de habilidade'.
        Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL = " pontos de habilidade";
        // The value begins in lowercase because it continues a sentence whose subject, such as a
        // hero name, comes before it. It has no leading space, unlike the level-up suffix above,
        // so any gap between the two must come from the joining side.
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR = "está voltando ao altar.";
        // The player's own version is a complete sentence ending in an ellipsis rather than a
        // fragment, so it needs no subject in front.
        Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER = "Voltando ao altar...";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED = "Seu herói foi morto!";
        Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP = "Seu herói subiu de nível!";
        Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT = "O tempo está acabando!";
        Strings.FEEDBACK_CONNECTION_FAIL = "Falha na conexão. Tente novamente.";
        // {0} sits mid-question here, after 'curtindo', while the Korean text puts it first;
        // composite formatting allows this as long as the index stays 0. A literal brace added in
        // an edit would need to be doubled as {{ or }}, otherwise formatting raises a
        // FormatException.
        Strings.FEEDBACK_DESC = "Está curtindo {0}? Diga o que você acha!";
        Strings.FEEDBACK_RATE = "Avaliar o jogo";
        Strings.FEEDBACK_SUCCESS = "Obrigado pela sua opinião!";
        // The arguments keep the same order as in Korean, {0} then {1}, even though Korean writes
        // {1} first. 'na' is em plus the feminine article a, so the value that fills {1} is
        // assumed to be a feminine noun; a masculine one would need 'no'.
        Strings.FEEDBACK_SUCCESS_REVIEW = "Obrigado! Você avaliaria {0} na {1}?";
        Strings.FEEDBACK_SUGESTION = "Escreva sua sugestão aqui...";
        Strings.FEEDBACK_TITLE = "Opinião";
        Strings.FREE_HERO = "Herói grátis";
        Strings.FREE_HERO_WARN = "Os heróis grátis mudam todo dia.";
        Strings.FREE_NEXT_HERO = "Próximo herói grátis";
        Strings.GOLD = "Ouro";
        Strings.GOLD_NOTENOUGH = "Ouro insuficiente.";
        Strings.HERO_NEW = "Novo!";
        // This abbreviates Nível and has a trailing space before the number: 7 gives 'Nv 7'.
        // MENU_LEVEL further down spells out the full word.
        Strings.HUD_LV = "Nv ";
        Strings.IAP_ALREADY_OWNED = "Você já possui este item.";
        Strings.IAP_CONVERSIONERROR = "Falha na conversão. Tente novamente.";
        // The value opens with the percent sign, so a bare number goes in front: 30 gives '30% de
        // desconto'.
        Strings.IAP_DISCOUNT = "% de desconto";
        Strings.IAP_FAIL = "A compra falhou.";
        Strings.IAP_FREE = "Grátis";
        Strings.IAP_RESTORE = "Restaurar compras";
        Strings.IAP_RESTORED = "Compras restauradas.";
        Strings.IAP_SUB_FAIL = "A assinatura falhou.";
        Strings.IAP_SUCCESS = "Compra realizada!";
        Strings.IAP_TRY_FREE = "Experimente grátis";
        Strings.IAP_WAITING = "Aguarde...";
        Strings.INGAME_STORE = "Loja";
        Strings.ITEMPACKAGE_ATTACKERS_PACK = "Pacote do Atacante";
        Strings.ITEMPACKAGE_HEALERS_KIT = "Kit do Curandeiro";
        Strings.ITEMPACKAGE_LEADER_REGALIA = "Insígnias do Líder";
        Strings.ITEM_MAX = "Máx";
        Strings.LOADING = "Carregando";
        Strings.LOADING_MISSION_SOURCE = "Destrua a fonte inimiga";
        Strings.LOADING_MISSION_SURVIVAL = "Sobreviva até o tempo acabar";
        Strings.LOADING_MISSION_TIMEATTACK = "Destrua a fonte inimiga antes do tempo acabar";
        Strings.LOADING_MISSION_TUTORIAL = "Tutorial";
        Strings.LOADING_SUBMISSION_ALLTOWERSNODAMAGE = "Vença sem perder nenhuma torre";
        Strings.LOADING_SUBMISSION_DOMINANCE = "Destrua todas as torres inimigas";
        Strings.LOADING_SUBMISSION_INVENCIBILITY = "Vença sem que seus heróis morram";
        Strings.LOADING_SUBMISSION_KEEPTOWERS = "Mantenha todas as suas torres de pé";
        // KILLHERO1 and KILLINGSPREE1 share the same opening, 'Mate ', and only the second halves
        // differ: 3 gives 'Mate 3 vezes', while 5 gives 'Mate 5 heróis sem morrer'. Portuguese
        // needs a space between number and noun, so both second halves start with one, unlike the
        // Korean counters that attach directly.
        Strings.LOADING_SUBMISSION_KILLHERO1 = "Mate ";
        Strings.LOADING_SUBMISSION_KILLHERO2 = " vezes";
        Strings.LOADING_SUBMISSION_KILLINGSPREE1 = "Mate ";
        Strings.LOADING_SUBMISSION_KILLINGSPREE2 = " heróis sem morrer";
        Strings.LOADING_SUBMISSION_ONETOWERNODAMAGE = "Mantenha uma torre sem dano";
        Strings.LOADING_SUBMISSION_SOURCENODAMAGE = "Mantenha sua fonte sem dano";
        Strings.MENU_ABOUT = "Sobre";
        Strings.MENU_ABOUT_THIS_GAME = "Sobre este jogo";
        Strings.MENU_ACTIVE = "Ativo";
        // The literal % after {0} is ordinary text, so 25 gives 'baús abrem 25% mais rápido'.
        // MENU_GETVIPPASS reuses the same clause.
        Strings.MENU_ACTIVEVIPPASS = "Passe VIP ativo: baús abrem {0}% mais rápido";
        Strings.MENU_ANOTHER_UNLOCK = "Outro baú está sendo aberto";
        Strings.MENU_ARENAS = "Arenas";
        Strings.MENU_BACK = "Voltar";
        Strings.MENU_BUY = "Comprar";
        Strings.MENU_BUY_NOW = "Comprar agora";
        Strings.MENU_CAMPAIGN = "Campanha";
        // The value is lowercase because it reads as a fragment after a number or inside a phrase,
        // not as a title. MENU_CRYSTALS_DAILY, MENU_FASTER_CHEST, MENU_MATCHES_LEFT and
        // MENU_NEW_CARDS below follow the same convention.
        Strings.MENU_CARD = "carta";
        // {0} opens both card texts, so 10 gives '10 cartas para desbloquear' and '10 cartas para
        // evoluir'. The Korean versions place the count after the noun, before the counter 장.
        Strings.MENU_CARDS_TO_UNLOCK = "{0} cartas para desbloquear";
        Strings.MENU_CARDS_TO_UPGRADE = "{0} cartas para evoluir";
        Strings.MENU_CARD_INFO = "Info";
        Strings.MENU_CHANGE_LANGUAGE = "Mudar idioma";
        Strings.MENU_CHRISTIMAS_SPECIAL = "Especial de Natal";
        // These three and MENU_DAYS read after a count: 20 gives '20 cristais por dia', and 7
        // gives '7 dias'.
        Strings.MENU_CRYSTALS_DAILY = "cristais por dia";
        Strings.MENU_CRYSTALS_NOW = "cristais agora";
        Strings.MENU_CRYSTALS_TOTAL = "cristais no total";
        Strings.MENU_DAYS = "dias";
        Strings.MENU_DESTROY_ENEMY_SOURCE = "Destrua a fonte inimiga";
        Strings.MENU_DOWNLOAD_IT = "BAIXE AGORA!";
        Strings.MENU_ENEMIES = "Inimigos";
        Strings.MENU_EXPIRES_IN = "Expira em {0}";
        Strings.MENU_FASTER_CHEST = "baús mais rápidos";
        Strings.MENU_FEATURED = "Destaque";
        Strings.MENU_FREE_CHEST = "Baú grátis";
        Strings.MENU_FREE_CRYSTALS = "Cristais grátis";
        Strings.MENU_GETVIPPASS = "Pegue o Passe VIP: baús abrem {0}% mais rápido";
        Strings.MENU_GET_MORE = "Obter mais";
        Strings.MENU_GET_MORE_PREMIUM = "Obter mais cristais";
        Strings.MENU_HERO_UNLOCKED = "Herói desbloqueado!";
        Strings.MENU_HIGHER_SCORE = "Faça a maior pontuação";
        Strings.MENU_HOW_TO_WIN = "Como vencer";
        Strings.MENU_JOYSTICK_POPUP = "Como você quer mover seu herói?";
        Strings.MENU_JOYSTICK_POPUP_JOYSTICK = "Joystick";
        Strings.MENU_JOYSTICK_POPUP_TOUCH = "Toque";
        Strings.MENU_LANGUAGE = "Idioma";
        // This is the full word with a trailing space: 7 gives 'Nível 7'.
        Strings.MENU_LEVEL = "Nível ";
        Strings.MENU_LEVELUP = "Subir de nível";
        Strings.MENU_MATCHES_LEFT = "partidas restantes";
        Strings.MENU_MENU = "Menu";
        // Both minute texts embed the count through {0} and keep the noun in the literal: 10 gives
        // 'Limite de 10 minutos' and '10 minutos pulados!'.
        Strings.MENU_MINUTES_LIMIT = "Limite de {0} minutos";
        Strings.MENU_MINUTES_SKIPPED = "{0} minutos pulados!";
        Strings.MENU_MORE_GAMES = "Mais jogos";
        Strings.MENU_MORE_INFO = "Mais info";
        Strings.MENU_MULTIPLAYER = "Multijogador";
        Strings.MENU_MUSIC = "Música";
        Strings.MENU_NEW01 = "Novos heróis e fases chegaram. Divirta-se!";
        Strings.MENU_NEW_CARDS = "novas cartas";
        Strings.MENU_NEW_CARDS_AVAILABLE = "Novas cartas disponíveis!";
        Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION = "Novas cartas de heróis na loja!";
        Strings.MENU_NEXT_AUTO = "Próximo";
        Strings.MENU_NOTIFICATION = "Notificações";
        Strings.MENU_NO_ADS = "Sem anúncios";
        // The English shop word OFF is kept next to {0}%, so 40 gives '40% OFF'. IAP_DISCOUNT says
        // the same in Portuguese but takes its number by position instead of through a format
        // item.
        Strings.MENU_OFF = "{0}% OFF";
        // The \n splits the label into two rows. The @ after it is literal text that composite
        // formatting leaves in place, so the value for {0} follows it directly on the second row.
        Strings.MENU_OFFER_ENDS = "A oferta termina em\n@{0}";
        Strings.MENU_OPEN = "Abrir";
        Strings.MENU_OPEN_NOW = "Abrir agora";
        Strings.MENU_OPTIONS = "Opções";
        Strings.MENU_OR = "ou";
        Strings.MENU_PLAY_NOW = "Jogar agora";
        Strings.MENU_POWERUPS = "Itens";
        Strings.MENU_QUIT = "Sair";
        Strings.MENU_QUITCONFIRM = "Deseja mesmo sair?";
        Strings.MENU_QUITPLAY = "Desconectar do Play Games?";
        Strings.MENU_RENT = "Alugar";
        Strings.MENU_RENTED = "Alugado";
        Strings.MENU_RENT_TOOLTIP = "Alugue este visual por uma partida";
        Strings.MENU_RESUME = "Continuar";
        Strings.MENU_SELECTED = "Selecionado";
        // This member and MENU_SELECT_MAP hold the same word but remain independent; changing one
        // does not change the other.
        Strings.MENU_SELECT_ITEM_SHORT = "Escolher";
        Strings.MENU_SELECT_MAP = "Escolher";
        Strings.MENU_SKIN_BUFFS = "Visuais dão bônus de atributos";
        Strings.MENU_SKIN_UNLOCKED = "Visual desbloqueado!";
        Strings.MENU_SKIP_MINUTES = "Assista a um vídeo para pular {0} minutos";
        Strings.MENU_SOUND = "Som";
        Strings.MENU_SPECIAL_OFFER = "Oferta especial";
        // This member takes its number through {0}, so 4 gives 'Fase 4', whereas COMPLETE_STAGE
        // gets its number from a trailing space and joining. Keep the two kinds apart when
        // editing: a {0} in a value that is only joined, never formatted, stays as literal braces.
        Strings.MENU_STAGE = "Fase {0}";
        Strings.MENU_SUBMISSIONS = "Submissões";
        Strings.MENU_SUBSCRIPTION = "Assinatura";
        Strings.MENU_TAP_TO_OPEN = "Toque para abrir";
        Strings.MENU_UNLOCK = "Desbloquear";
        Strings.MENU_UNLOCKALL_VIDEO = "Assista a um vídeo para abrir todos os baús";
        Strings.MENU_UNLOCKNOW = "Desbloquear agora";
        Strings.MENU_UNLOCK_ALL_HEROES = "Desbloquear todos os heróis";
        // Portuguese puts the number before the noun, so 500 gives '+500 cristais', the reverse of
        // the Korean short form. The {0} index stays the same; only its place in the sentence
        // changes.
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL = "Desbloqueie todos os heróis e ganhe {0} cristais";
        Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT = "+{0} cristais";
        Strings.MENU_UNLOCK_ALL_HEROES_SUB = "Passe de heróis";
        Strings.MENU_UNLOCK_ALL_MAPS = "Desbloquear todas as fases";
        Strings.MENU_UNLOCK_HERO_PILLBUG = "Desbloquear Pillbug";
        Strings.MENU_UPDATE_3_BADGE = "Ganhe medalhas para abrir baús de medalhas";
        Strings.MENU_UPDATE_3_CHEST = "Novos baús cheios de cartas";
        Strings.MENU_UPDATE_3_ENJOY = "Divirta-se!";
        Strings.MENU_UPDATE_3_HEROES = "Evolua seus heróis com cartas";
        Strings.MENU_UPDATE_3_NEWS = "Arenas, baús e cartas de heróis";
        Strings.MENU_UPDATE_3_NEWS_TITLE = "Novidades";
        Strings.MENU_UPDATE_3_REWARD_TEXT = "Um presente pela sua volta";
        Strings.MENU_UPDATE_3_REWARD_TITLE = "Recompensa";
        Strings.MENU_UPDATE_3_TITLE = "Grande atualização";
        Strings.MENU_UPDATE_3_WELCOME_BACK = "Bem-vindo de volta";
        Strings.MENU_UPGRADE = "Evoluir";
        Strings.MENU_UPGRADE_AVAILABLE = "Evolução disponível!";
        Strings.MENU_VIDEOS_AVAILABLE = "Vídeos disponíveis";
        Strings.MENU_VIPPASS = "Passe VIP";
        Strings.MENU_WATCH_VIDEO_TO_UNLOCK_CHEST = "Assista a um vídeo para abrir mais rápido";
        Strings.MULTIPLAYER_ALTAR_TIP = "Compre itens no seu altar.";
        Strings.MULTIPLAYER_BLUE_TEAM = "Time azul";
        Strings.MULTIPLAYER_CONNECT = "Conectar";
        Strings.MULTIPLAYER_EXTRA_TIME = "Tempo extra!";
        Strings.MULTIPLAYER_GAME_STARTING = "A partida vai começar...";
        Strings.MULTIPLAYER_HEROES_LIST = "Heróis";
        Strings.MULTIPLAYER_HOLD_FOR_INFO = "Segure para info";
        Strings.MULTIPLAYER_INVITE = "Convidar";
        Strings.MULTIPLAYER_MAX = "Máx";
        Strings.MULTIPLAYER_MSG_CANT_CONNECT = "Não foi possível conectar ao servidor.";
        Strings.MULTIPLAYER_MSG_CONNECTING = "Conectando...";
        Strings.MULTIPLAYER_NEXT_LEVEL = "Próximo nível";
        Strings.MULTIPLAYER_NICKNAME = "Apelido";
        Strings.MULTIPLAYER_NICKNAME_INFO = "Escolha o nome que os outros jogadores verão";
        Strings.MULTIPLAYER_NICKNAME_INVALID = "Apelido inválido.";
        Strings.MULTIPLAYER_PAUSED = "Pausado";
        Strings.MULTIPLAYER_PLAYERNAME_WAITING = "Aguardando...";
        Strings.MULTIPLAYER_PLAYER_LIST = "Jogadores";
        Strings.MULTIPLAYER_POST_MATCH_NEXT = "Próximo";
        Strings.MULTIPLAYER_READY = "Pronto";
        Strings.MULTIPLAYER_RED_TEAM = "Time vermelho";
        Strings.MULTIPLAYER_SEARCH_MATCH = "Procurando partida... ";
        Strings.MULTIPLAYER_SELECT_SKIN = "Escolher visual";
        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE = "Você precisa deste herói para usar o visual. Comprar o herói?";
        Strings.MULTIPLAYER_SKIN_LIST = "Visuais";
        // The value ends with 'no', the contraction of em and the masculine article o, so it reads
        // correctly only before a masculine noun. With MULTIPLAYER_BLUE_TEAM after it, it reads
        // 'Toque para entrar no Time azul'.
        Strings.MULTIPLAYER_TAP_CHOOSE = "Toque para entrar no ";
        Strings.MULTIPLAYER_TIME_BUFF = "Os heróis estão mais fortes agora!";
        Strings.MULTIPLAYER_TIME_REMAINING = "Tempo restante";
        Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS = "Aguardando outros jogadores...";
        Strings.MULTIPLAYER_WATCH_VIDEO = "Assistir vídeo";
        Strings.NOTIFICATION_BADGE_REMINDER = "Seu baú de medalhas está pronto!";
        Strings.NOTIFICATION_CHEST_READY = "Seu baú está pronto para abrir!";
        Strings.NOTIFICATION_CHEST_REMINDER = "Não esqueça de desbloquear seu baú!";
        Strings.NOTIFICATION_FREECHEST_READY = "Seu baú grátis está pronto!";
        Strings.ORBS_NOTENOUGH = "Orbes insuficientes.";
        Strings.PAUSE_CHARACTERS = "Heróis";
        Strings.PAUSE_CURRENT_LEVEL = "Nível atual";
        Strings.PAUSE_HINT = "Dica";
        Strings.PAUSE_NEXT_LEVEL = "Próximo nível";
        Strings.PAUSE_STATS = "Atributos";
        Strings.PAUSE_TUTORIAL_HINT = "Siga as setas e destrua as torres inimigas.";
        Strings.PAUSE_USE_SKILL_POINT = "Use um ponto para evoluir esta habilidade";
        Strings.PAUSE_YOUR_MISSION = "Sua missão";
        // The three post-match texts are suffixes with a leading space: 12 gives '12 heróis
        // mortos', and 4 gives '4 torres destruídas'. Each participle agrees in gender with its
        // noun: mortos for heróis and lacaios, destruídas for torres.
        Strings.PM_HEROES_KILLED = " heróis mortos";
        Strings.PM_MINIONS_KILLED = " lacaios mortos";
        Strings.PM_TOWERS_DESTROYED = " torres destruídas";
        Strings.POPUP_ADSFORCARDS = "Cartas grátis";
        Strings.POPUP_ADSFORCARDSDESC = "Assista a um vídeo para ganhar cartas";
        Strings.POPUP_ADSFORITEMS = "Itens grátis";
        Strings.POPUP_ADSFORITEMSDESC = "Assista a um vídeo para ganhar itens";
        Strings.POPUP_BOOSTHERO = "Fortaleça seu herói";
        Strings.POPUP_BUY = "Comprar";
        Strings.POPUP_CANCEL = "Cancelar";
        Strings.POPUP_CHEST_NEWCHEST = "Novo baú!";
        Strings.POPUP_CHEST_SLOTS = "Espaço vazio";
        Strings.POPUP_CHEST_SLOTS_FULL_TEXT = "Seus espaços de baú estão cheios. Jogar mesmo assim? Você não ganhará um baú.";
        Strings.POPUP_CHEST_SLOTS_FULL_TITLE = "Espaços cheios";
        Strings.POPUP_CLAIM = "Pegar";
        // The number leads here too: 100 gives '100 cristais de bônus'. POPUP_MAPS_AMOUNT below
        // reads '8 fases' for 8.
        Strings.POPUP_CRYSTALS_BONUS = "{0} cristais de bônus";
        Strings.POPUP_DAILYREWARDS = "Recompensas diárias";
        Strings.POPUP_DAILYREWARDSDESC = "Volte todo dia para prêmios melhores";
        // {0} joins 'dobro' with no space, so the value filling it has to bring its own spacing or
        // punctuation.
        Strings.POPUP_DOUBLEGOLDREWARDS = "Ouro em dobro{0}";
        Strings.POPUP_DOUBLEREWARD = "Prêmio em dobro";
        Strings.POPUP_EXTRAREWARDCONFIRMATION = "Assistir a um vídeo para dobrar o prêmio?";
        // 'o {0}' uses the masculine article. This fits the chest names in the last SetArrays
        // table, because each begins with Baú, a masculine noun: 'Baú de Ouro' gives 'abrir o Baú
        // de Ouro agora?'.
        Strings.POPUP_FREECHESTVIDEOCONFIRMATION = "Assistir a um vídeo para abrir o {0} agora?";
        Strings.POPUP_FREE_CRYSTAL = "Cristais grátis";
        // Both campaign texts insert {0} right after a preposition, 'até' and 'em', so the filling
        // value has to read naturally in that position. The Korean texts attach particles such as
        // 까지 after {0} instead.
        Strings.POPUP_HELPINDONESIA_DESC = "Compras até {0} ajudam as vítimas na Indonésia.";
        Strings.POPUP_HELPINDONESIA_SUB = "Resultado em {0}";
        Strings.POPUP_HELPINDONESIA_TITLE = "Ajude a Indonésia";
        Strings.POPUP_LEVELUPFASTER = "Suba de nível mais rápido";
        Strings.POPUP_MAPS_AMOUNT = "{0} fases";
        Strings.POPUP_OK = "OK";
        Strings.POPUP_RECEIVED = "Você recebeu {0}!";
        Strings.POPUP_SEND = "Enviar";
        Strings.POPUP_UNLOCK_ALL_MAPS = "Jogue todas as fases agora:";
        Strings.POSTMATCH_ALL_QUESTS = "Todas as missões";
        Strings.POSTMATCH_DEATHS = "Mortes";
        Strings.POSTMATCH_DEFEAT = "Derrota";
        Strings.POSTMATCH_FEWER_DEATHS = "Menos mortes";
        Strings.POSTMATCH_HERO_KILLS = "Heróis abatidos";
        Strings.POSTMATCH_MATCH_DURATION = "Duração da partida";
        Strings.POSTMATCH_MINION_KILLS = "Lacaios abatidos";
        Strings.POSTMATCH_MOST_HERO_KILLS = "Mais heróis abatidos";
        Strings.POSTMATCH_MOST_STRUCTURES_DESTROYED = "Mais estruturas destruídas";
        Strings.POSTMATCH_PLAYED_MATCH = "Partida jogada";
        // Post-match labels are plain nouns with no separators. Singular and plural, Prêmio and
        // Prêmios, are separate members here, while in Korean both hold 보상.
        Strings.POSTMATCH_REWARD = "Prêmio";
        Strings.POSTMATCH_REWARDS = "Prêmios";
        Strings.POSTMATCH_STRUCTURES_DESTROYED = "Estruturas destruídas";
        Strings.POSTMATCH_TOTAL = "Total";
        Strings.POSTMATCH_VICTORY = "Vitória";
        Strings.POSTMATCH_VICTORYBONUS = "Bônus de vitória";
        Strings.POSTMATCH_XP = "XP";
        Strings.POSTMATCH_XP_EARNED = "XP ganho";
        // These five short stat nouns are capitalised as standalone labels, unlike the lowercase
        // fragments above that read after a number.
        Strings.SKILL_EFFECT_ARMOR = "Armadura";
        Strings.SKILL_EFFECT_DAMAGE = "Dano";
        Strings.SKILL_EFFECT_HP = "Vida";
        Strings.SKILL_EFFECT_MOVEMENT = "Movimento";
        Strings.SKILL_EFFECT_RANGE = "Alcance";
        Strings.STAGES_SUBMISSION_ALLTOWERSNODAMAGE = "Nenhuma torre danificada";
        Strings.STAGES_SUBMISSION_DOMINANCE = "Domínio";
        Strings.STAGES_SUBMISSION_INVENCIBILITY = "Invencibilidade";
        Strings.STAGES_SUBMISSION_KEEPTOWERS = "Manter torres";
        // This is another opening half before a count, with the next member supplying the ending:
        // 2 gives 'Mate o herói 2 vezes'. The Korean stage text puts its count before 회 in the
        // same way.
        Strings.STAGES_SUBMISSION_KILLHERO1 = "Mate o herói ";
        Strings.STAGES_SUBMISSION_KILLHERO2 = " vezes";
        // The value ends in ': ' so the count reads after the colon: 3 gives 'Série de abates: 3'.
        Strings.STAGES_SUBMISSION_KILLINGSPREE = "Série de abates: ";
        Strings.STAGES_SUBMISSION_ONETOWERNODAMAGE = "Uma torre sem dano";
        Strings.STAGES_SUBMISSION_SOURCENODAMAGE = "Fonte sem dano";
        Strings.STATS_PERMANENT_EQUIPMENT = "Equipamento permanente";
        Strings.TAPJOY_SHOWOFFERWALL = "Ofertas grátis";
        Strings.TRIAL_HERO_NOT_OWNED = "Você ainda não tem este herói.";
        Strings.TRIAL_OFFER_DESCRIPTION = "Experimente este herói de graça!";
        // The trailing \n pushes whatever comes next onto its own row, leaving the colon at the
        // end of the first one.
        Strings.TRIAL_TRIAL_OVER_01 = "Seu teste acabou para:\n";
        Strings.TRIAL_TRIAL_OVER_02 = "Compre para continuar jogando!";
        // The tutorial sentences in this block carry no format items or edge spaces, so they can
        // be reworded freely.
        Strings.TUTO_INTERFACE_HERO_RANGED = "Heróis à distância atacam de longe. Mantenha-os atrás dos aliados!";
        Strings.TUTO_INTERFACE_ITEMNEW1 = "Escolha itens para levar à partida.";
        Strings.TUTO_INTERFACE_SKIN1 = "Heróis podem usar visuais. Toque aqui para vê-los!";
        Strings.TUTO_INTERFACE_SKIN2 = "Escolha um visual para mudar a aparência do herói.";
        Strings.TUTO_LESSON_ATTACK = "Toque em um inimigo para atacá-lo.";
        Strings.TUTO_LESSON_ATTACK_JOYSTICK = "Aperte o botão de ataque perto de um inimigo.";
        Strings.TUTO_LESSON_CASTSKILL = "Agora toque no alvo para usar a habilidade.";
        Strings.TUTO_LESSON_CASTSKILL_FAILED = "Errou! Tente usar a habilidade de novo.";
        Strings.TUTO_LESSON_CHANGEHERO_COMPLETED = "Ótimo! Você pode trocar de herói a qualquer momento.";
        Strings.TUTO_LESSON_SELECTSKILL = "Toque no ícone de uma habilidade para escolhê-la.";
        Strings.TUTO_LESSON_TOWER = "Destrua a torre inimiga!";
        Strings.TUTO_LESSON_TOWER_WARN = "Cuidado! Torres batem forte. Deixe seus lacaios irem na frente.";
        Strings.TUTO_LESSON_WALK = "Toque no chão para mover seu herói.";
        Strings.TUTO_LESSON_WALK_COMPLETED = "Muito bem!";
        Strings.TUTO_LESSON_WALK_JOYSTICK = "Use o joystick para mover seu herói.";
        Strings.TUTO_REFUND_POWERUPS = "Itens antigos foram reembolsados:";
        Strings.TUTO_WELCOME = "Bem-vindo, comandante! Vamos aprender o básico.";

        // These are the same six positional tables as in the Korean loader, with identical sizes.
        // The first holds 70 hero entries in runs of one hero line and four skill lines; then come
        // 9 stat labels, 39 item entries in name/effect/tip triples, 15 stage and hint lines, 8
        // arenas and 7 chests, followed by null. Entries are matched only by position, so a
        // translated hero line must stay in the same slot as its Korean twin. Rewording is free,
        // but reordering entries or splitting a sentence into two would misalign every later one.
        Strings.SetArrays(new string[]
        {
            "Um guerreiro selvagem que adora o combate corpo a corpo.",
            "Um golpe pesado que atinge todos os inimigos à frente.", "Salta numa área, causando dano e atordoando.", "Cura rapidamente por alguns segundos.", "Entra em fúria, ganhando armadura e dano.",
            "Um cavaleiro sagrado que protege e cura aliados.",
            "Gira a espada, atingindo inimigos próximos.", "Um clarão que atordoa inimigos próximos.", "Cura um herói aliado.", "Voa até um ponto e ataca ao pousar.",
            "Um caçador mortal que ataca de longe.",
            "Um tiro preciso de longo alcance.", "Avança cortando os inimigos.", "Lança um ninho que ferroa inimigos com o tempo.", "Arremessa uma adaga que drena a vida do alvo.",
            "Uma rainha do deserto que comanda as areias.",
            "Drena a vida de um inimigo para se curar.", "Amaldiçoa inimigos, deixando-os lentos.", "Invoca uma tempestade que fere inimigos na área.", "Invoca guerreiros de areia para lutar por ela.",
            "Uma criatura que se alimenta da mente dos inimigos.",
            "Infecta um inimigo, causando dano com o tempo.", "Atordoa um inimigo e causa dano.", "Conecta aliados, aumentando a armadura deles.", "Abre um buraco negro que esmaga inimigos.",
            "Uma ave de fogo que nunca morre de verdade.",
            "Incendeia um inimigo.", "Ergue uma parede de fogo que queima inimigos.", "Cura aliados próximos.", "Renasce das cinzas após morrer.",
            "Um inventor apaixonado por explosivos.",
            "Lança um chakram que quica entre inimigos.", "Lança uma bomba que explode numa área.", "Uma bomba que cega e atordoa inimigos.", "Se enterra e surge sob os inimigos.",
            "Um cavaleiro destemido com uma espada gigante.",
            "Um golpe esmagador que reduz a armadura inimiga.", "Avança empurrando os inimigos.", "Ganha velocidade e atravessa os inimigos.", "Faz uma espada gigante cair do céu.",
            "Um antigo governante que comanda espíritos.",
            "Dispara uma rajada de chi.", "Inspira aliados, aumentando o dano deles.", "Vira um espírito imune a ataques.", "Ergue um exército de guerreiros fantasmas.",
            "Uma arqueira ágil que caminha pelo vazio.",
            "Uma flecha que envenena o alvo.", "Teleporta-se a uma curta distância.", "Faz chover flechas numa área.", "Abre um portal que desacelera e fere inimigos.",
            "Um demônio de tempestades e raios.",
            "Invoca um raio sobre um inimigo.", "Carrega o ar, ferindo inimigos próximos.", "Invoca um redemoinho que desacelera inimigos.", "Uma tempestade furiosa que dilacera inimigos.",
            "Um brutamontes enorme que faz a terra tremer.",
            "Espinhos brotam do chão em linha.", "Arremessa pedras que atordoam inimigos.", "Faz o chão entrar em erupção ao seu redor.", "Faz a terra tremer, ganhando armadura e dano.",
            "Um lutador selvagem que vive para a batalha.",
            "Golpeia o chão, atordoando inimigos próximos.", "Avança até um inimigo.", "Cura parte do dano causado.", "Entra em frenesi, batendo mais rápido e mais forte.",
            "Uma máquina de guerra feita para a batalha.",
            "Dispara um pulso de energia.", "Lança drones que atiram nos inimigos.", "Aumenta a própria armadura.", "Sobrecarrega seus sistemas para ganhar velocidade e dano.",
        },
        new string[] { "Dano", "Recarga", "Duração", "Raio", "Cura", "Lentidão", "Atordoamento", "Armadura", "Velocidade" },
        new string[]
        {
            "Poção de Vida", "Recupera vida na hora.", "Use quando seu herói estiver com pouca vida.",
            "Poção de Regeneração", "Recupera vida com o tempo.", "Beba antes de uma luta longa.",
            "Pergaminho do Terremoto", "Sacode o chão, ferindo e atordoando inimigos.", "Ótimo contra grupos de lacaios.",
            "Raízes Enredantes", "Prende os inimigos no lugar.", "Impeça os inimigos de fugir.",
            "Pergaminho de Teleporte", "Leva seu herói de volta ao altar.", "Fuja quando algo der errado.",
            "Corneta de Guerra", "Aumenta o dano do herói por um tempo.", "Use antes de atacar uma torre.",
            "Estandarte de Batalha", "Aumenta a armadura de aliados próximos.", "Mantenha o time perto dele.",
            "Elixir do Poder", "Cura e aumenta o dano.", "Ótimo no meio da luta.",
            "Totem do Santuário", "Cura aliados e aumenta a armadura deles.", "Coloque perto das suas torres.",
            "Amuleto do Guerreiro", "Aumenta sempre o dano e a armadura.", "Funciona a partida inteira.",
            "Anel da Renovação", "Recupera vida sempre com o tempo.", "Funciona a partida inteira.",
            "Botas do Viajante", "Aumenta a velocidade de movimento.", "Chegue às rotas mais rápido.",
            "Bomba de Concussão", "Explode e atordoa inimigos.", "Jogue no meio da multidão.",
        },
        new string[]
        {
            "Campo de Treino", "Siga as setas e destrua as torres inimigas.",
            "Vale Verde", "Floresta Nebulosa", "Deserto Ardente", "Picos Gelados", "Pântano Sombrio", "Campos de Lava", "Templo do Céu",
            "Evolua as habilidades dos heróis sempre.", "Destrua torres para avançar na rota.", "Proteja sua fonte a todo custo.",
            "Use os itens na hora certa.", "Troque de herói para defender outras rotas.", "Os lacaios seguram o dano das torres.",
        },
        new string[] { "Arena de Treino", "Arena da Floresta", "Arena do Deserto", "Arena Congelada", "Arena do Vulcão", "Arena das Ruínas", "Arena do Céu", "Arena dos Campeões" },
        new string[] { "Baú Grátis", "Baú de Medalhas", "Baú de Madeira", "Baú de Prata", "Baú de Ouro", "Baú Real", "Baú de Vídeo" },
        null);
    }
}
