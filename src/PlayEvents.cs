using UnityEngine;

/// <summary>
/// Play-services event counters. Sign-in is answered signed out, so the events are only counted
/// in PlayerPrefs (key "PlayEvent_" + event name) and logged.
/// </summary>
public static class PlayEvents
{
    private const string PREFIX = "PlayEvent_";

    public static void IncrementTutorialEvent(int tutorial)
    {
        Increment("tutorial_" + tutorial.ToString("D2"));
    }

    public static void IncrementLevelPlayEvent(int level)
    {
        Increment("level_" + level.ToString("D2") + "_play");
    }

    public static void IncrementHeroUseEvent(string heroName)
    {
        Increment("use_hero_" + heroName);
    }

    public static void IncrementNewUserEvent()
    {
        Increment("new_user");
    }

    private static void Increment(string eventName)
    {
        int count = PlayerPrefs.GetInt(PREFIX + eventName, 0) + 1;
        PlayerPrefs.SetInt(PREFIX + eventName, count);
        Debug.Log("[PlayEvents] " + eventName + " = " + count);
    }
}
