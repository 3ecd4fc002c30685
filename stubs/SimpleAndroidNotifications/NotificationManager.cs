// Stand-in for the SimpleAndroidNotifications asset (not the real asset): scheduled notifications are kept in a list, nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon
	{
		Bell,
		Clock,
		Event,
		Heart,
		Message,
		Star
	}

	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public string Ticker;
		public bool Sound;
		public bool Vibrate;
		public bool Light;
		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
		public string LargeIcon;
	}

	public static class NotificationManager
	{
		// the notifications waiting to be shown, for tests
		public static List<NotificationParams> scheduled = new List<NotificationParams>();

		public static void SendCustom(NotificationParams notificationParams)
		{
			scheduled.Add(notificationParams);
			Debug.Log("[Notifications] id " + notificationParams.Id + " in " + TimeSpan.FromSeconds((int)notificationParams.Delay.TotalSeconds) + ": " + (notificationParams.Title + " " + notificationParams.Message).Trim());
		}

		public static void Cancel(int id)
		{
			scheduled.RemoveAll(delegate(NotificationParams n) { return n.Id == id; });
			Debug.Log("[Notifications] cancelled " + id);
		}
	}
}
