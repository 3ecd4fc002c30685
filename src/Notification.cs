/*
 * Schedules and cancels local Android notifications by integer id, through the
 * SimpleAndroidNotifications library. The IDs enum and the Identifiers and Type classes give names
 * to the same id values.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class Notification : MonoBehaviour {

    // Reminder ids; ChestUI also uses 1, 4 and 5 for the chest slots and 9 to 12 for new cards.
    public enum IDs : byte { AD_FREECHEST = 0, CHEST = 2, BADGE = 3 }
    public static class Identifiers { public const IDs BADGE = IDs.BADGE; }
    public static class Type { public const int CHEST = (int)IDs.CHEST, CHEST_BADGE = (int)IDs.BADGE; }

    public static void CancelNotification(int id)
    {
        NotificationManager.Cancel(id);
    }

    public static void SetNotification(int id, System.TimeSpan span, string title, string message = "")
    {
                // Nothing is scheduled unless the saved notification setting equals 1.
                if (Profile.instance.RestoreInt(SaveKey.CONFIG_NOTIFICATION_ON) != 1)
                        return;
                // Any pending notification with this id is cancelled first, so scheduling the same
                // id again replaces it.
                CancelNotification(id);

                var notificationParams = new NotificationParams
		{
			Id = id,
			Delay = span,
			Title = title,
 			Message = message,
			Ticker = "Ticker",
			Sound = true,
			Vibrate = true,
			Light = true,
			SmallIcon = NotificationIcon.Message,
			SmallIconColor = Color.white,
			LargeIcon = "app_icon"
		};

		NotificationManager.SendCustom(notificationParams);
    }
}
