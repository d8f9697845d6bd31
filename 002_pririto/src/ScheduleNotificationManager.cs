/*
 * Schedules a run of daily local reminder notifications, with the text of each drawn at random
 * from a fixed table of message templates. scheduleLocalNotifications reads the last scheduling
 * time from PlayerPrefs and, at most once per full day, clears notifications of the given type and
 * posts one for each of the following days. GetAllowedIndexes filters the table by club access,
 * and GetMessageForNotification localizes a template and fills its placeholders.
 * ForceNotifications posts every allowed template a few seconds apart and does not touch the
 * stored timestamp.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using pririto.plugins;
using UnityEngine;

public class ScheduleNotificationManager
{
	public const string UnixTimeString = "01/01/1970 00:00:00";
	/// <summary>
	/// Each entry holds a localization key, the fallback text and a club-only flag. It may also
	/// hold a params array of NotifParameter values, which fill the {0}-style placeholders in
	/// order.
	/// </summary>
	private static Dictionary<string, object>[] schedule_notifications;
	/// <summary>
	/// initAtDay is the day offset of the first posted notification, and cycles times 10 is how
	/// many are posted. With 2 and 2, notifications land on days 2 through 21.
	/// </summary>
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
		// When no template passes the club filter, nothing is cleared or posted and the stored
		// timestamp is left as it was.
		if (allowedIndexes.Length == 0)
		{
			return;
		}
		// Parsed with the device's culture, as written below, then the invariant culture; the
		// default is the epoch, so the first call always schedules.
		string lastSchedule = PlayerPrefs.GetString("notifications_lastschedule", "01/01/1970 00:00:00");
		DateTime lastScheduleTime;
		if (!DateTime.TryParse(lastSchedule, out lastScheduleTime) && !DateTime.TryParse(lastSchedule, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastScheduleTime))
		{
			lastScheduleTime = DateTime.Parse(ScheduleNotificationManager.UnixTimeString, CultureInfo.InvariantCulture);
		}
		// Only whole days count. A gap of 23 hours gives Days 0 and returns here, so rescheduling
		// waits for a later call after a full day has passed.
		if ((DateTime.UtcNow - lastScheduleTime).Days < 1)
		{
			return;
		}
		LocalNotificationsPlugin.KillNotification(type);
		int dayOffset = ScheduleNotificationManager.initAtDay;
		for (int i = 0; i < ScheduleNotificationManager.cycles * 10; i++)
		{
			// Templates are drawn independently with replacement, so the same message can appear
			// on consecutive days.
			int index = ScheduleNotificationManager.ChooseRandomIndex(allowedIndexes);
			Dictionary<string, object> scheduleNotification = ScheduleNotificationManager.schedule_notifications[index];
			string message = ScheduleNotificationManager.GetMessageForNotification(scheduleNotification);
			// The fire time is dayOffset whole days from now in UTC. The first pass uses 2 × 86400
			// = 172800 seconds.
			DateTime fireTime = DateTime.UtcNow.AddSeconds(dayOffset * 86400);
			LocalNotificationsPlugin.PostRandomizedNotification(type, fireTime, message, null);
			dayOffset++;
		}
		// The timestamp is stored only after every post, so if a post throws partway, the old
		// timestamp stays and the next call tries again.
		PlayerPrefs.SetString("notifications_lastschedule", DateTime.UtcNow.ToString());
		PlayerPrefs.Save();
	}

	private static int[] GetAllowedIndexes()
	{
		List<int> allowedIndexes = new List<int>();
		for (int i = 0; i < ScheduleNotificationManager.schedule_notifications.Length; i++)
		{
			Dictionary<string, object> notification = ScheduleNotificationManager.schedule_notifications[i];
			// A club-only template is allowed only when the CLUBS feature exists and
			// IsFeatureUnlocked("CLUBS", 7) holds; every other template is always allowed.
			if ((Convert.ToBoolean(notification["onlyClubMember"]) && FeatureLocker.Instance.HasFeature("CLUBS") && FeatureLocker.IsFeatureUnlocked("CLUBS", 7)) || !Convert.ToBoolean(notification["onlyClubMember"]))
			{
				allowedIndexes.Add(i);
			}
		}
		return allowedIndexes.ToArray();
	}

	private static int ChooseRandomIndex(int[] indexes)
	{
		// Unity's integer Random.Range excludes the upper bound, so any position from 0 to
		// Length−1 can be picked. Length must be above zero.
		return indexes[UnityEngine.Random.Range(0, indexes.Length)];
	}

	private static string GetMessageForNotification(Dictionary<string, object> scheduleNotification)
	{
		Dictionary<string, object> notification = scheduleNotification;
		// The key and the fallback text both go to Localize, and its result is the format string
		// for string.Format below.
		string messageFormat = Localization.Localize(notification["messageKey"].ToString(), notification["default"].ToString());
		if (!notification.ContainsKey("params"))
		{
			return messageFormat;
		}
		object[] parameters = notification["params"] as object[];
		string[] parameterTexts = new string[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			// Each params entry is a boxed NotifParameter unboxed through int. A value that
			// matches neither case below leaves an empty string.
			NotifParameter notifParameter = (NotifParameter)((int)parameters[i]);
			string parameterText = string.Empty;
			switch (notifParameter)
			{
			case NotifParameter.GameName:
				parameterText = App.Config.gameName;
				break;
			case NotifParameter.MachineName:
			{
				// MachineName takes the roomId of a randomly chosen location, so the text can
				// differ between notifications built in the same run.
				LocationDefinition locationDef = LocationsManager.Instance.getLocationDef(UnityEngine.Random.Range(0, LocationsManager.Instance.GetLocationsCount() - 1));
				parameterText = locationDef.roomId;
				break;
			}
			}
			// The chosen text is passed to Localize as both the key and the fallback.
			parameterTexts[i] = Localization.Localize(parameterText, parameterText);
		}
		// The parameter texts fill the placeholders by position. For NM_DAILY_10, the room id
		// replaces {0} in "NEW: {0} Bingo! Try it!".
		return string.Format(messageFormat, parameterTexts);
	}

	public static void ForceNotifications()
	{
		// Only DAILY_REMINDER is cleared and used here, whatever type a scheduled run used.
		LocalNotificationsPlugin.KillNotification(NotificationType.DAILY_REMINDER);
		int[] allowedIndexes = ScheduleNotificationManager.GetAllowedIndexes();
		for (int i = 0; i < allowedIndexes.Length; i++)
		{
			int index = allowedIndexes[i];
			Dictionary<string, object> scheduleNotification = ScheduleNotificationManager.schedule_notifications[index];
			string message = ScheduleNotificationManager.GetMessageForNotification(scheduleNotification);
			// Posts are staggered by position: the first allowed template fires 2 s from now and
			// the second 4 s, so with all seven allowed the last fires at 14 s.
			DateTime time = DateTime.UtcNow.AddSeconds(2 + i * 2);
			LocalNotificationsPlugin.PostNotification(NotificationType.DAILY_REMINDER, time, message, new Dictionary<string, object>());
		}
	}
}
