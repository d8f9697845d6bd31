// Stand-in for the native local-notifications plugin (pririto.plugins.LocalNotificationsPlugin): keeps the scheduled notifications in a list the game posts to and kills (Clear, for the delivered ones and the badge, is recorded); on/off switches persist in PlayerPrefs like the device's settings.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pririto.plugins
{
	public enum NotificationType { ALL, BONUS_CREDITS, DAILY_REMINDER, HAPPY_HOUR, NEW_MACHINE }

	public enum NotificationInterval { NO_INTERVAL, DAILY, WEEKLY }

	public enum NotifParameter { GameName, MachineName }

	public static class LocalNotificationsPlugin
	{
		public class Notification
		{
			public NotificationType type;
			public DateTime date;
			public NotificationInterval interval;
			public string message, title;
			public Dictionary<string, object> data;
			public bool randomized;
		}

		const string MasterKey = "local_notifications_on", DisabledKey = "local_notifications_disabled_";

		public static readonly List<Notification> Scheduled = new List<Notification>();
		public static string GameName;

		public static void Initialize(string gameName, bool clearBadge)
		{
			GameName = gameName;
			NativePluginRecord.Record("LocalNotifications", "Initialize(" + gameName + ")");
		}

		// Removes the delivered notifications and the badge; what is scheduled stays.
		public static void Clear() { NativePluginRecord.Record("LocalNotifications", "Clear()"); }

		public static void KillNotification(NotificationType type) { Scheduled.RemoveAll(n => type == NotificationType.ALL || n.type == type); }

		public static void PostNotification(NotificationType type, DateTime date, NotificationInterval interval, string message = null, string title = null)
		{
			Post(new Notification { type = type, date = date, interval = interval, message = message, title = title });
		}

		public static void PostNotification(NotificationType type, DateTime date, string message, string title, Dictionary<string, object> data = null)
		{
			Post(new Notification { type = type, date = date, message = message, title = title, data = data });
		}

		public static void PostNotification(NotificationType type, DateTime date, string message, Dictionary<string, object> data)
		{
			Post(new Notification { type = type, date = date, message = message, data = data });
		}

		public static void PostRandomizedNotification(NotificationType type, DateTime date, string message, Dictionary<string, object> data)
		{
			Post(new Notification { type = type, date = date, message = message, data = data, randomized = true });
		}

		// A notification of a switched-off type is not scheduled.
		static void Post(Notification n)
		{
			if (!IsNotificationEnabled(NotificationType.ALL) || !IsNotificationEnabled(n.type)) return;
			Scheduled.Add(n);
		}

		public static void EnableNotifications() { PlayerPrefs.SetInt(MasterKey, 1); }

		public static void DisableNotifications() { PlayerPrefs.SetInt(MasterKey, 0); Scheduled.Clear(); }

		public static void EnableNotification(NotificationType type) { PlayerPrefs.SetInt(DisabledKey + type, 0); }

		public static void DisableNotification(NotificationType type) { PlayerPrefs.SetInt(DisabledKey + type, 1); KillNotification(type); }

		public static bool IsNotificationEnabled(NotificationType type)
		{
			return type == NotificationType.ALL ? PlayerPrefs.GetInt(MasterKey, 1) == 1 : PlayerPrefs.GetInt(DisabledKey + type, 0) == 0;
		}

		public static bool AllOn()
		{
			foreach (NotificationType t in Enum.GetValues(typeof(NotificationType)))
				if (!IsNotificationEnabled(t)) return false;
			return true;
		}
	}
}
