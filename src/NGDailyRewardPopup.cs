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

    // Gold of each claimed day in turn; the last repeats.
    public int[] goldPerDay;
    public UILabel rewardLabel;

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

    private int reward
    {
        get { return goldPerDay[Mathf.Min(PlayerPrefs.GetInt(PROGRESS_KEY), goldPerDay.Length - 1)]; }
    }

    void OnEnable()
    {
        rewardLabel.text = "+" + reward + " " + Strings.GOLD;
    }

    /// <summary>
    /// The popup's claim button: gives the day's gold, records today's claim and counts the claimed days.
    /// </summary>
    public void Claim()
    {
        if (!isReadyToClaim) return;

        int gold = reward;
        Profile.instance.AddGold(gold);
        SetUpMatch.instance.UpdateGold();
        PlayerPrefs.SetString(LAST_DATE_KEY, DateTimeLogic.instance.UtcNow.ToBinary().ToString());
        PlayerPrefs.SetInt(PROGRESS_KEY, PlayerPrefs.GetInt(PROGRESS_KEY) + 1);
        Debug.Log("[DailyReward] claimed day " + PlayerPrefs.GetInt(PROGRESS_KEY) + ": " + gold + " gold");
    }
}
