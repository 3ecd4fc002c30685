using UnityEngine;

/// <summary>
/// VIP pass daily crystals: claimable once a day of the synced clock while the VIP pass is active.
/// </summary>
public class VipPassDailyGemPopup : MonoBehaviour
{
    private const string DATE_KEY = "vipPassDailyGemDate";

    public static bool isClaimAvailable
    {
        get
        {
            if (Constants.vipPassConfig == null || !ActivablePassController.hasInstance || !ActivablePassController.instance.IsPassActive(Constants.ActivablePassType.Vip)) return false;

            long binary;
            return !long.TryParse(PlayerPrefs.GetString(DATE_KEY), out binary) || System.DateTime.FromBinary(binary).Date < DateTimeLogic.instance.UtcNow.Date;
        }
    }

    /// <summary>
    /// The popup's claim button.
    /// </summary>
    public void Claim()
    {
        if (!isClaimAvailable) return;

        PlayerPrefs.SetString(DATE_KEY, DateTimeLogic.instance.UtcNow.ToBinary().ToString());
        Profile.instance.AddCrystals(Constants.vipPassConfig.dailyCristals, true);
    }
}
