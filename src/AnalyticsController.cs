/*
 * Each public helper maps one game event to a fixed event name and passes its arguments, in order,
 * to Record, which writes them as a single Unity log line. Arena-versus-campaign flags are turned
 * into the words "arena" or "campaign" before logging, and enum statuses print by their member
 * names. The store query returns the constant "none".
 */
using UnityEngine;

/// <summary>
/// Analytics facade. Nothing is sent anywhere: each event is recorded in the log as
/// "[Analytics] name args".
/// </summary>
public static class AnalyticsController
{
    public enum LevelFinishStatus
    {
        STARTED,
        Won,
        Lost,
        Incomplete
    }

    /// <summary>
    /// Arguments are joined with ", " after one separating space, and with no arguments only the
    /// name is written. Example: Record("LevelPlayed", "arena", 3) logs "[Analytics] LevelPlayed
    /// arena, 3".
    /// </summary>
    private static void Record(string name, params object[] args)
    {
        Debug.Log("[Analytics] " + name + (args.Length > 0 ? " " + string.Join(", ", args) : string.Empty));
    }

    /// <summary>
    /// The store the app was installed from; none here.
    /// </summary>
    public static string Android_getMarketPlace()
    {
        return "none";
    }

    public static void EnableFirebaseAnalytics()
    {
        Record("EnableFirebaseAnalytics", FirebaseController.isAvailable);
    }

    public static void SendVersionUpdate()
    {
        Record("VersionUpdate", Application.version);
    }

    public static void SendEvent(string name)
    {
        Record("Event", name);
    }

    public static void SendCriticalForm(string message)
    {
        Record("CriticalForm", message);
    }

    public static void SendLevelPlayed(bool isArena, int level)
    {
        Record("LevelPlayed", isArena ? "arena" : "campaign", level);
    }

    /// <summary>
    /// The optional parameters always reach the log, so a call that passes only three arguments
    /// still records nexusDestroyed as False and both trophy counts as 0.
    /// </summary>
    public static void SendLevelFinished(bool isArena, int level, LevelFinishStatus status, bool nexusDestroyed = false, int blueTrophies = 0, int redTrophies = 0)
    {
        Record("LevelFinished", isArena ? "arena" : "campaign", level, status, nexusDestroyed, blueTrophies, redTrophies);
    }

    public static void SendArenaProgression(sbyte arena, LevelFinishStatus status)
    {
        Record("ArenaProgression", arena, status);
    }

    public static void SendCampainingProgression(sbyte stage, LevelFinishStatus status)
    {
        Record("CampainingProgression", stage, status);
    }

    public static void SendHeroUnlocked(string hero, bool withCrystals = false)
    {
        Record("HeroUnlocked", hero, withCrystals);
    }

    /// <summary>
    /// A null flag is logged as "none". Otherwise it is logged as True or False, so the three cases
    /// stay apart in the log.
    /// </summary>
    public static void SendFirstFreeChest(bool? watchedVideo)
    {
        Record("FirstFreeChest", watchedVideo.HasValue ? watchedVideo.Value.ToString() : "none");
    }

    public static void SendFreeChestByVideo()
    {
        Record("FreeChestByVideo");
    }

    public static void SendUsedChestAdSkip(int skipsLeft, string chest)
    {
        Record("UsedChestAdSkip", skipsLeft, chest);
    }

    public static void SendFirstFlowDefaultHero(int heroId)
    {
        Record("FirstFlowDefaultHero", heroId);
    }
}
