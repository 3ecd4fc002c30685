/// <summary>
/// Chest timer multiplier: the VIP pass timerMultiplier (1 when that pass is inactive or has no
/// config), times 0.5 while the VIP week is active and times 1 otherwise.
/// </summary>
public class ChestTimerMultiplier {
    public static float value
    {
        get
        {
            float timerMultiplier = Melmera.Singleton<ActivablePassController>.instance.IsPassActive(Constants.ActivablePassType.VipPass) && Constants.vipPassConfig != null ? Constants.vipPassConfig.timerMultiplier : 1f;
            float vipWeekPopup = VipWeekPassPopup.isVipActive ? 0.5f : 1f;
            return timerMultiplier * vipWeekPopup;
        }
    }
}
