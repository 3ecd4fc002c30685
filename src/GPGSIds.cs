/// <summary>
/// Holds named string constants that callers use to refer to achievements, events and leaderboards,
/// grouped only by the achievement_, event_, leaderboard_ prefixes on the field names. The class
/// has no methods or state, and nothing in it reads these values. Field order is unsorted and
/// carries no meaning, because lookups go through the field name. Since these are const fields, C#
/// copies the values into any compiled code that uses them. If you change a value, rebuild every
/// assembly that refers to it, or that assembly keeps the old string. Renaming a field breaks every
/// caller that uses the old name.
/// </summary>
public static class GPGSIds {
    public const string event_crystal_sink = "YOUR_EVENT_CRYSTAL_SINK_ID";
    public const string event_level_08_play = "YOUR_EVENT_LEVEL_08_PLAY_ID";
    public const string achievement_victor_red_dusk = "YOUR_ACHIEVEMENT_VICTOR_RED_DUSK_ID";
    public const string event_use_hero_soultaker = "YOUR_EVENT_USE_HERO_SOULTAKER_ID";
    public const string leaderboard_victories_in_a_row = "YOUR_LEADERBOARD_VICTORIES_IN_A_ROW_ID";
    public const string achievement_the_art_of_war = "YOUR_ACHIEVEMENT_THE_ART_OF_WAR_ID";
    public const string achievement_legionary = "YOUR_ACHIEVEMENT_LEGIONARY_ID";
    public const string event_tutorial_04_level_up_lesson = "YOUR_EVENT_TUTORIAL_04_LEVEL_UP_LESSON_ID";
    public const string event_level_12_play = "YOUR_EVENT_LEVEL_12_PLAY_ID";
    public const string achievement_victor_onslaught = "YOUR_ACHIEVEMENT_VICTOR_ONSLAUGHT_ID";
    public const string achievement_victor_the_countess = "YOUR_ACHIEVEMENT_VICTOR_THE_COUNTESS_ID";
    public const string achievement_blitzkrieg = "YOUR_ACHIEVEMENT_BLITZKRIEG_ID";
    public const string achievement_victor_emperors_challenge = "YOUR_ACHIEVEMENT_VICTOR_EMPERORS_CHALLENGE_ID";
    public const string achievement_general = "YOUR_ACHIEVEMENT_GENERAL_ID";
    public const string achievement_luddite = "YOUR_ACHIEVEMENT_LUDDITE_ID";
    public const string achievement_demolisher = "YOUR_ACHIEVEMENT_DEMOLISHER_ID";
    public const string event_level_15_play = "YOUR_EVENT_LEVEL_15_PLAY_ID";
    public const string achievement_master_revolution = "YOUR_ACHIEVEMENT_MASTER_REVOLUTION_ID";
    public const string event_level_03_play = "YOUR_EVENT_LEVEL_03_PLAY_ID";
    public const string event_level_00_play = "YOUR_EVENT_LEVEL_00_PLAY_ID";
    public const string achievement_master_the_countess = "YOUR_ACHIEVEMENT_MASTER_THE_COUNTESS_ID";
    public const string achievement_death_the_multiverse_and_everything = "YOUR_ACHIEVEMENT_DEATH_THE_MULTIVERSE_AND_EVERYTHING_ID";
    public const string event_level_05_play = "YOUR_EVENT_LEVEL_05_PLAY_ID";
    public const string event_level_2529_play = "YOUR_EVENT_LEVEL_2529_PLAY_ID";
    public const string event_level_06_play = "YOUR_EVENT_LEVEL_06_PLAY_ID";
    public const string event_tutorial_07_color_lesson = "YOUR_EVENT_TUTORIAL_07_COLOR_LESSON_ID";
    public const string event_use_hero_pill_bug = "YOUR_EVENT_USE_HERO_PILL_BUG_ID";
    public const string leaderboard_dominance = "YOUR_LEADERBOARD_DOMINANCE_ID";
    public const string achievement_the_primal_flame = "YOUR_ACHIEVEMENT_THE_PRIMAL_FLAME_ID";
    public const string event_level_10_play = "YOUR_EVENT_LEVEL_10_PLAY_ID";
    public const string achievement_master_red_dusk = "YOUR_ACHIEVEMENT_MASTER_RED_DUSK_ID";
    public const string event_level_09_play = "YOUR_EVENT_LEVEL_09_PLAY_ID";
    public const string achievement_the_master_engineer = "YOUR_ACHIEVEMENT_THE_MASTER_ENGINEER_ID";
    public const string event_tutorial_08_base_lesson = "YOUR_EVENT_TUTORIAL_08_BASE_LESSON_ID";
    public const string achievement_master_lone_huntress = "YOUR_ACHIEVEMENT_MASTER_LONE_HUNTRESS_ID";
    public const string achievement_master_no_defense = "YOUR_ACHIEVEMENT_MASTER_NO_DEFENSE_ID";
    public const string event_use_hero_red_storm = "YOUR_EVENT_USE_HERO_RED_STORM_ID";
    public const string achievement_master_emperors_challenge = "YOUR_ACHIEVEMENT_MASTER_EMPERORS_CHALLENGE_ID";
    public const string event_level_13_play = "YOUR_EVENT_LEVEL_13_PLAY_ID";
    public const string achievement_victor_no_defense = "YOUR_ACHIEVEMENT_VICTOR_NO_DEFENSE_ID";
    public const string achievement_centurion = "YOUR_ACHIEVEMENT_CENTURION_ID";
    public const string event_tutorial_11_map_interface = "YOUR_EVENT_TUTORIAL_11_MAP_INTERFACE_ID";
    public const string achievement_victor_revolution = "YOUR_ACHIEVEMENT_VICTOR_REVOLUTION_ID";
    public const string event_level_01_play = "YOUR_EVENT_LEVEL_01_PLAY_ID";
    public const string event_use_hero_ravager = "YOUR_EVENT_USE_HERO_RAVAGER_ID";
    public const string event_level_17_play = "YOUR_EVENT_LEVEL_17_PLAY_ID";
    public const string event_level_18_play = "YOUR_EVENT_LEVEL_18_PLAY_ID";
    public const string event_level_19_play = "YOUR_EVENT_LEVEL_19_PLAY_ID";
    public const string event_tutorial_12_heroes_interface = "YOUR_EVENT_TUTORIAL_12_HEROES_INTERFACE_ID";
    public const string event_gold_source = "YOUR_EVENT_GOLD_SOURCE_ID";
    public const string achievement_legate = "YOUR_ACHIEVEMENT_LEGATE_ID";
    public const string event_tutorial_10_destroy_enemy_nexus = "YOUR_EVENT_TUTORIAL_10_DESTROY_ENEMY_NEXUS_ID";
    public const string event_level_16_play = "YOUR_EVENT_LEVEL_16_PLAY_ID";
    public const string achievement_victor_lone_huntress = "YOUR_ACHIEVEMENT_VICTOR_LONE_HUNTRESS_ID";
    public const string achievement_perfection = "YOUR_ACHIEVEMENT_PERFECTION_ID";
    public const string event_level_04_play = "YOUR_EVENT_LEVEL_04_PLAY_ID";
    public const string event_use_hero_shade_countess = "YOUR_EVENT_USE_HERO_SHADE_COUNTESS_ID";
    public const string event_gold_sink = "YOUR_EVENT_GOLD_SINK_ID";
    public const string achievement_the_great_leader = "YOUR_ACHIEVEMENT_THE_GREAT_LEADER_ID";
    public const string event_tutorial_05_target_skill_lesson = "YOUR_EVENT_TUTORIAL_05_TARGET_SKILL_LESSON_ID";
    public const string event_use_hero_mindeater = "YOUR_EVENT_USE_HERO_MINDEATER_ID";
    public const string event_new_user = "YOUR_EVENT_NEW_USER_ID";
    public const string achievement_the_corrupt_countess = "YOUR_ACHIEVEMENT_THE_CORRUPT_COUNTESS_ID";
    public const string achievement_the_300 = "YOUR_ACHIEVEMENT_THE_300_ID";
    public const string achievement_millionaire = "YOUR_ACHIEVEMENT_MILLIONAIRE_ID";
    public const string achievement_master_time_trial = "YOUR_ACHIEVEMENT_MASTER_TIME_TRIAL_ID";
    public const string event_tutorial_02_source_lesson = "YOUR_EVENT_TUTORIAL_02_SOURCE_LESSON_ID";
    public const string event_tutorial_01_welcome = "YOUR_EVENT_TUTORIAL_01_WELCOME_ID";
    public const string event_level_11_play = "YOUR_EVENT_LEVEL_11_PLAY_ID";
    public const string achievement_victor_time_trial = "YOUR_ACHIEVEMENT_VICTOR_TIME_TRIAL_ID";
    public const string event_tutorial_06_cooldown_lesson = "YOUR_EVENT_TUTORIAL_06_COOLDOWN_LESSON_ID";
    public const string event_level_3539_play = "YOUR_EVENT_LEVEL_3539_PLAY_ID";
    public const string event_level_3034_play = "YOUR_EVENT_LEVEL_3034_PLAY_ID";
    public const string leaderboard_heroes_killed = "YOUR_LEADERBOARD_HEROES_KILLED_ID";
    public const string achievement_cant_touch_this = "YOUR_ACHIEVEMENT_CANT_TOUCH_THIS_ID";
    public const string achievement_the_barbarian_queen = "YOUR_ACHIEVEMENT_THE_BARBARIAN_QUEEN_ID";
    public const string event_level_07_play = "YOUR_EVENT_LEVEL_07_PLAY_ID";
    public const string event_use_hero_crusader = "YOUR_EVENT_USE_HERO_CRUSADER_ID";
    public const string event_level_2024_play = "YOUR_EVENT_LEVEL_2024_PLAY_ID";
    public const string leaderboard_invencibility = "YOUR_LEADERBOARD_INVENCIBILITY_ID";
    public const string event_tutorial_03_walking_lesson = "YOUR_EVENT_TUTORIAL_03_WALKING_LESSON_ID";
    public const string event_use_hero_electric_demon = "YOUR_EVENT_USE_HERO_ELECTRIC_DEMON_ID";
    public const string event_use_hero_ghost_emperor = "YOUR_EVENT_USE_HERO_GHOST_EMPEROR_ID";
    public const string event_level_14_play = "YOUR_EVENT_LEVEL_14_PLAY_ID";
    public const string achievement_destroyer = "YOUR_ACHIEVEMENT_DESTROYER_ID";
    public const string leaderboard_minions_killed = "YOUR_LEADERBOARD_MINIONS_KILLED_ID";
    public const string event_level_02_play = "YOUR_EVENT_LEVEL_02_PLAY_ID";
    public const string achievement_rich = "YOUR_ACHIEVEMENT_RICH_ID";
    public const string leaderboard_towers_destroyed = "YOUR_LEADERBOARD_TOWERS_DESTROYED_ID";
    public const string event_use_hero_sand_queen = "YOUR_EVENT_USE_HERO_SAND_QUEEN_ID";
    public const string event_crystal_source = "YOUR_EVENT_CRYSTAL_SOURCE_ID";
    public const string achievement_ruiner = "YOUR_ACHIEVEMENT_RUINER_ID";
    public const string achievement_master_onslaught = "YOUR_ACHIEVEMENT_MASTER_ONSLAUGHT_ID";
    public const string achievement_apprentice = "YOUR_ACHIEVEMENT_APPRENTICE_ID";
    public const string achievement_first_blood = "YOUR_ACHIEVEMENT_FIRST_BLOOD_ID";
    public const string leaderboard_total_victories = "YOUR_LEADERBOARD_TOTAL_VICTORIES_ID";
    public const string event_tutorial_09_item_lesson = "YOUR_EVENT_TUTORIAL_09_ITEM_LESSON_ID";
    public const string event_use_hero_sunbird = "YOUR_EVENT_USE_HERO_SUNBIRD_ID";
    public const string event_tutorial_13_items_interface = "YOUR_EVENT_TUTORIAL_13_ITEMS_INTERFACE_ID";
}
