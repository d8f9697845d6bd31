using System;
using System.Collections.Generic;
using System.Globalization;
using pririto.plugins;
using UnityEngine;

/// <summary>
/// Schedules daily bonus reminders, picking random texts from a fixed table filtered by club
/// access.
/// </summary>
public class ScheduleNotificationManager
{
	public const string UnixTimeString = "01/01/1970 00:00:00";
	private static Dictionary<string, object>[] schedule_notifications;
	private static int initAtDay;
	private static int cycles;

	static ScheduleNotificationManager()
	{
		ScheduleNotificationManager.schedule_notifications = new Dictionary<string, object>[]
		{
			new Dictionary<string, object>
			{
				{ "messageKey", "NM_DAILY_1" },
				{ "default", "Bonus Credits Available! Collect Now!" },
				{ "onlyClubMember", false }
			},
			new Dictionary<string, object>
			{
				{ "messageKey", "NM_DAILY_2" },
				{ "default", "Bonus Credits Waiting for YOU! Collect Now!" },
				{ "onlyClubMember", false }
			},
			new Dictionary<string, object>
			{
				{ "messageKey", "NM_DAILY_3" },
				{ "default", "Don’t waste your FREE CREDITS! Play NOW!" },
				{ "onlyClubMember", false }
			},
			new Dictionary<string, object>
			{
				{ "messageKey", "NM_DAILY_4" },
				{ "default", "HELP YOUR CLUB! Collect your bonus now!" },
				{ "onlyClubMember", true }
			},
			new Dictionary<string, object>
			{
				{ "messageKey", "NM_DAILY_10" },
				{ "params", new object[] { NotifParameter.MachineName } },
				{ "default", "NEW: {0} Bingo! Try it!" },
				{ "onlyClubMember", false }
			},
			new Dictionary<string, object>
			{
				{ "messageKey", "NM_DAILY_11" },
				{ "default", "Play SLOTS to earn More Coins! Try now!" },
				{ "onlyClubMember", false }
			},
			new Dictionary<string, object>
			{
				{ "messageKey", "NM_DAILY_12" },
				{ "default", "NEW Tournament starts soon! Play NOW!" },
				{ "onlyClubMember", false }
			}
		};
		ScheduleNotificationManager.initAtDay = 2;
		ScheduleNotificationManager.cycles = 2;
	}

	public static void scheduleLocalNotifications(NotificationType type)
	{
		int[] allowedIndexes = ScheduleNotificationManager.GetAllowedIndexes();
		if (allowedIndexes.Length == 0)
		{
			return;
		}
		// Parsed with the device's culture, as written below, then the invariant culture; the
		// default is the epoch, so the first call always schedules.
		string lastSchedule = PlayerPrefs.GetString("notifications_lastschedule", "01/01/1970 00:00:00");
		DateTime d;
		if (!DateTime.TryParse(lastSchedule, out d) && !DateTime.TryParse(lastSchedule, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
		{
			d = DateTime.Parse(ScheduleNotificationManager.UnixTimeString, CultureInfo.InvariantCulture);
		}
		// Reschedules at most once per full day since the last run.
		if ((DateTime.UtcNow - d).Days < 1)
		{
			return;
		}
		LocalNotificationsPlugin.KillNotification(type);
		int num = ScheduleNotificationManager.initAtDay;
		// cycles times 10 gives 20 notifications, one per day starting initAtDay days out, i.e.
		// days 2 to 21.
		for (int i = 0; i < ScheduleNotificationManager.cycles * 10; i++)
		{
			int num2 = ScheduleNotificationManager.ChooseRandomIndex(allowedIndexes);
			Dictionary<string, object> scheduleNotification = ScheduleNotificationManager.schedule_notifications[num2];
			string message = ScheduleNotificationManager.GetMessageForNotification(scheduleNotification);
			DateTime d2 = DateTime.UtcNow.AddSeconds((double)(num * 86400));
			LocalNotificationsPlugin.PostRandomizedNotification(type, d2, message, null);
			num++;
		}
		PlayerPrefs.SetString("notifications_lastschedule", DateTime.UtcNow.ToString());
		PlayerPrefs.Save();
	}

	private static int[] GetAllowedIndexes()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < ScheduleNotificationManager.schedule_notifications.Length; i++)
		{
			Dictionary<string, object> dictionary = ScheduleNotificationManager.schedule_notifications[i];
			// Club-only messages are allowed only when the CLUBS feature exists and is unlocked;
			// all others always pass.
			if ((Convert.ToBoolean(dictionary["onlyClubMember"]) && FeatureLocker.Instance.HasFeature("CLUBS") && FeatureLocker.IsFeatureUnlocked("CLUBS", 7)) || !Convert.ToBoolean(dictionary["onlyClubMember"]))
			{
				list.Add(i);
			}
		}
		return list.ToArray();
	}

	private static int ChooseRandomIndex(int[] indexes)
	{
		// Unity's int Range excludes the maximum, so every index can be chosen.
		return indexes[UnityEngine.Random.Range(0, indexes.Length)];
	}

	private static string GetMessageForNotification(Dictionary<string, object> scheduleNotification)
	{
		Dictionary<string, object> dictionary = scheduleNotification;
		string text = Localization.Localize(dictionary["messageKey"].ToString(), dictionary["default"].ToString());
		if (!dictionary.ContainsKey("params"))
		{
			return text;
		}
		object[] array = dictionary["params"] as object[];
		string[] array2 = new string[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			NotifParameter notifParameter = (NotifParameter)((int)array[i]);
			string text2 = string.Empty;
			switch (notifParameter)
			{
			case NotifParameter.GameName:
				text2 = App.Config.gameName;
				break;
			case NotifParameter.MachineName:
			{
				// Range excludes its maximum and the count is reduced by one, so the last location
				// is never picked.
				LocationDefinition locationDef = LocationsManager.Instance.getLocationDef(UnityEngine.Random.Range(0, LocationsManager.Instance.GetLocationsCount() - 1));
				text2 = locationDef.roomId;
				break;
			}
			}
			// Each parameter is run through localization, with its own text as fallback.
			array2[i] = Localization.Localize(text2, text2);
		}
		return string.Format(text, array2);
	}

	public static void ForceNotifications()
	{
		LocalNotificationsPlugin.KillNotification(NotificationType.DAILY_REMINDER);
		int[] allowedIndexes = ScheduleNotificationManager.GetAllowedIndexes();
		for (int i = 0; i < allowedIndexes.Length; i++)
		{
			int num = allowedIndexes[i];
			Dictionary<string, object> scheduleNotification = ScheduleNotificationManager.schedule_notifications[num];
			string message = ScheduleNotificationManager.GetMessageForNotification(scheduleNotification);
			// Posts every allowed message two seconds apart, starting two seconds from now, to
			// show them all at once.
			DateTime time = DateTime.UtcNow.AddSeconds((double)(2 + i * 2));
			LocalNotificationsPlugin.PostNotification(NotificationType.DAILY_REMINDER, time, message, new Dictionary<string, object>());
		}
	}
}
