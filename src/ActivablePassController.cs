/*
 * Grants and tracks a time-limited VIP pass bought through in-app purchase. OnIAPPurchased,
 * subscribed in Start, matches the purchased product id, stores the purchase time, grants starting
 * crystals, shortens running chest timers, shows a popup and fires onVipStatusChanged.
 * IsPassActive and GetActivePassLeftTime read that stored time back and add the configured active
 * days. Every persisted value goes through the PlayerPref helpers, which turn a pass type plus a
 * suffix into a digits-only key, cache it in a static dictionary and read or write it through
 * Profile.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Melmera;
using Melmera.Game;
using System.Text;

/// <summary>
/// Controller for VIP & Starter pass
/// </summary>
public class ActivablePassController : Singleton<ActivablePassController>
{
    /// <summary>
    /// Combined with the pass type name and a suffix to form the raw key text before
    /// GetPlayerPrefKey encodes it.
    /// </summary>
    const string PREFIX = "LHPASS";
    /// <summary>
    /// Suffix for the stored purchase time, written as DateTime.ToBinary text and parsed back with
    /// DateTime.FromBinary.
    /// </summary>
    const string SULFIX_DATE = "DATE";

    /// <summary>
    /// Raised with the VIP type and true once a VIP purchase has been applied.
    /// </summary>
    public System.Action<Constants.ActivablePassType, bool> onVipStatusChanged;

    /// <summary>
    /// Used as cache for prefixs per pass type
    /// </summary>
    static Dictionary<string, string> m_cachedPrefKeys = new Dictionary<string, string>();

	//=========================================================================
	// MonoBehaviour
	//=========================================================================
    void Start()
    {
        IAPManager.instance.OnPurchased += OnIAPPurchased;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Removes the handler Start added, so purchases stop reaching this instance once it is
        // destroyed.
        IAPManager.instance.OnPurchased -= OnIAPPurchased;
    }

    //=========================================================================
	// Logic methods (IAP callbacks)
	//========================================================================= 
    /// <summary>
    /// Check the IAP received
    /// </summary>
    void OnIAPPurchased(string id)
    {
        // Without a VIP config, no purchase is handled at all.
        if (Constants.vipPassConfig == null) return;

        // && binds tighter than ||, so the id matches when it equals the configured iapID, or when
        // it contains "lh_vip" but not "lh_vip_week". For example, "lh_vip_month" matches and
        // "lh_vip_week1" does not.
        if (id.Equals(Constants.vipPassConfig.iapID) == true || id.Contains("lh_vip") == true && id.Contains("lh_vip_week") == false)
        {
            // Stores the current network UTC time. GetActivePassLeftTime counts the pass duration
            // from this value, so a repeat purchase restarts the period rather than extending it.
            SetPlayerPrefString(Constants.ActivablePassType.Vip, SULFIX_DATE, DateTimeLogic.instance.UtcNow.ToBinary().ToString());
            Profile.instance.AddCrystals(Constants.vipPassConfig.startingCrystals, true);

            string title = Strings.faConvert(Constants.vipPassConfig.startingCrystals.ToString()) + " [00FF00]" + Strings.CRYSTALS + "[FFFFFF] ";

            // The claimed-day count starts over at zero with each purchase.
            SetPlayerPrefInt(Constants.ActivablePassType.Vip, "CLAIMED_DAYS", 0);

            ///Update timers

            GameTimerManager timerManager = GameTimerManager.instance;
            // Checks the three chest slot timers, named "chestOpenSlot", "chestOpenSlot2" and
            // "chestOpenSlot3".
            for (int i = 0, max = 3; i < max; i++)
            {
                GameTimer gameTimer = timerManager.GetTimer("chestOpenSlot" + (i == 0 ? string.Empty : (i + 1).ToString()));

                if (gameTimer != null && gameTimer.value < 1)
                {
                    // Adds a negative span equal to the remaining time times (1 -
                    // timerMultiplier). For example, 600 s left with a multiplier of 0.25 adds
                    // -450 s, leaving 150 s. Only timers whose value is below 1 are changed, and
                    // the int cast drops fractional seconds.
                    gameTimer.AddSpan(new System.TimeSpan(0, 0, (int)(gameTimer.remainingSpan.TotalSeconds * (1f - Constants.vipPassConfig.timerMultiplier) * -1)));
                }
            }

            // The free chest timer is shortened only when free chests have a positive span
            // configured. It uses the same formula as the slot timers.
            if(Constants.FREE_CHEST_SPAN > 0)
            {
                GameTimer gameTimer = timerManager.GetTimer("freeChest");
                if (gameTimer != null && gameTimer.value < 1)
                {
                    gameTimer.AddSpan(new System.TimeSpan(0, 0, (int)(gameTimer.remainingSpan.TotalSeconds * (1f - Constants.vipPassConfig.timerMultiplier) * -1)));
                }
            }
            
            // The OK button's callback opens the daily gem popup.
            UIPopup.instance.Message(string.Format(Strings.POPUP_RECEIVED, title), Strings.POPUP_OK, VipPassDailyGet, string.Empty);

            onVipStatusChanged.Fire(Constants.ActivablePassType.Vip, true);
        }
    }

    void VipPassDailyGet()
    {
        UIPopup.instance.VipPassDailyGem();
    }
    //=========================================================================
	// Logic methods (PUBLIC)
	//=========================================================================    
    /// <summary>
    /// Return true if the left time > 0
    /// </summary>    
    public bool IsPassActive(Constants.ActivablePassType type)
    {
        if (type == Constants.ActivablePassType.Vip)
        {
            TimeSpan? leftTime = GetActivePassLeftTime(type);
            // A null result (unsynced time or no stored purchase) counts as inactive. So does a
            // remaining time of zero or less.
            return leftTime.HasValue == true && leftTime.HasValue == true && leftTime.Value.TotalSeconds > 0;
        }

        // Non-VIP pass types are never reported active here.
        return false;
    }

    /// <summary>
    /// The left time for the pass to expire [ONLY if network time sync'd]
    /// </summary>    
    public TimeSpan? GetActivePassLeftTime(Constants.ActivablePassType type)
    {
        // Returns null until network time has synced and a purchase time is stored. long.Parse
        // throws if the stored text is not a number.
        if (DateTimeLogic.instance.synced == true && HasPlayerPref(type, SULFIX_DATE) == true)
        {
            DateTime buyDate = DateTime.FromBinary(long.Parse(GetPlayerPrefString(type, SULFIX_DATE)));
            if(type == Constants.ActivablePassType.Vip)
            {
                // Only the VIP type gets its active days added. For other types the expiry equals
                // the purchase time, so the result is zero or negative.
                buyDate = buyDate.AddDays(Constants.vipPassConfig.activeDays);
            }

            // This value goes negative once the pass has expired.
            TimeSpan leftTime = buyDate.ToUniversalTime() - DateTimeLogic.instance.UtcNow;
            return leftTime;
        }

        return null;
    }
    
    /// <summary>
    /// Gets an encoded prefix string for this pass type
    /// </summary>    
    string GetPlayerPrefKey(Constants.ActivablePassType type, string sulfix)
    {
        string key = string.Empty;
        // For example, the Vip type with "DATE" gives PREFIX + "Vip" + "DATE" before encoding.
        string fullKey = PREFIX + type.ToString() + sulfix;

        // Each raw key is encoded once and then served from the static cache, which all instances
        // share for the life of the app.
        if (m_cachedPrefKeys.ContainsKey(fullKey) == false)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(fullKey);

            for (int i = 0; i < bytes.Length; i++)
            {
                // Appends each UTF-8 byte's decimal value with no separator. A byte of 65 adds
                // "65", so the stored key is digits only.
                key += bytes[i];
            }

            m_cachedPrefKeys.Add(fullKey, key);
        }
        else
        {
            key = m_cachedPrefKeys[fullKey];
        }

        return key;
    }

    public void DeletePlayerPrefKey(Constants.ActivablePassType type, string sulfix)
    {
        Profile.instance.DeleteKey(GetPlayerPrefKey(type, sulfix));
    }

    public int GetPlayerPrefInt(Constants.ActivablePassType type, string sulfix)
    {
        return Profile.instance.RestoreInt(GetPlayerPrefKey(type, sulfix));
    }

    public void SetPlayerPrefInt(Constants.ActivablePassType type, string sulfix, int value)
    {
        Profile.instance.Save(GetPlayerPrefKey(type, sulfix), value, true);
    }

    public string GetPlayerPrefString(Constants.ActivablePassType type, string sulfix)
    {
        return Profile.instance.RestoreString(GetPlayerPrefKey(type, sulfix));
    }

    public void SetPlayerPrefString(Constants.ActivablePassType type, string sulfix, string value)
    {
        Profile.instance.Save(GetPlayerPrefKey(type, sulfix), value, true);
    }

    public bool HasPlayerPref(Constants.ActivablePassType type, string sulfix)
    {
        return Profile.instance.HasKey(GetPlayerPrefKey(type, sulfix));
    }
}
