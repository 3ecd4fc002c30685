using System;
using UnityEngine;

/// <summary>
/// Daily reward popup content: one claim per day of the synced clock.
/// </summary>
public class NGDailyRewardPopup : MonoBehaviour
{
    private const string LAST_DATE_KEY = "dailyRewardLastDate";
    private const string PROGRESS_KEY = "dailyRewardProgress";

    /// <summary>
    /// True when opened from the menu button rather than because a reward was ready.
    /// </summary>
    public bool forcedOpen;

    /// <summary>
    /// Daily rewards need a trusted clock.
    /// </summary>
    public static bool isValid
    {
        get { return DateTimeLogic.instance.synced; }
    }

    private static DateTime lastClaimDate
    {
        get
        {
            long binary;
            return long.TryParse(PlayerPrefs.GetString(LAST_DATE_KEY), out binary) ? DateTime.FromBinary(binary).Date : DateTime.MinValue;
        }
    }

    public bool isReadyToClaim
    {
        get { return isValid && lastClaimDate < DateTimeLogic.instance.UtcNow.Date; }
    }

    public TimeSpan remainingTimeForNext
    {
        get
        {
            if (isReadyToClaim) return TimeSpan.Zero;
            DateTime now = DateTimeLogic.instance.UtcNow;
            return now.Date.AddDays(1) - now;
        }
    }

    /// <summary>
    /// The popup's claim button: records today's claim and counts the claimed days.
    /// </summary>
    public void Claim()
    {
        if (!isReadyToClaim) return;

        PlayerPrefs.SetString(LAST_DATE_KEY, DateTimeLogic.instance.UtcNow.ToBinary().ToString());
        PlayerPrefs.SetInt(PROGRESS_KEY, PlayerPrefs.GetInt(PROGRESS_KEY) + 1);
        Debug.Log("[DailyReward] claimed day " + PlayerPrefs.GetInt(PROGRESS_KEY));
    }
}
