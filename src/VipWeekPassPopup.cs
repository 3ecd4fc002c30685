using System;
using UnityEngine;

/// <summary>
/// VIP week pass popup content. The pass is active for 7 days of the synced clock after its
/// purchase ("lh_vip_week" products).
/// </summary>
public class VipWeekPassPopup : MonoBehaviour
{
    private const string DATE_KEY = "vipWeekPassDate";
    private const int ACTIVE_DAYS = 7;

    public static bool isVipActive
    {
        get
        {
            long binary;
            if (!DateTimeLogic.instance.synced || !long.TryParse(PlayerPrefs.GetString(DATE_KEY), out binary)) return false;
            return DateTimeLogic.instance.UtcNow < DateTime.FromBinary(binary).AddDays(ACTIVE_DAYS);
        }
    }

    public static bool showVipWeek
    {
        get { return !isVipActive; }
    }

    void Start()
    {
        if (IAPManager.instance != null) IAPManager.instance.OnPurchased += OnPurchased;
    }

    void OnDestroy()
    {
        if (IAPManager.instance != null) IAPManager.instance.OnPurchased -= OnPurchased;
    }

    void OnPurchased(string id)
    {
        if (id.Contains("lh_vip_week"))
        {
            PlayerPrefs.SetString(DATE_KEY, DateTimeLogic.instance.UtcNow.ToBinary().ToString());
        }
    }
}
