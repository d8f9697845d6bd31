/*
 * Keeps one daily "happy hour" special per calendar day, chosen at random from the list that
 * matches whether the player is a purchaser, and posts a 09:00 local notification for each queued
 * day. Today's entry is cached in a static field and stored under "current_happy_hour". Upcoming
 * entries are a JSON list of id/starting pairs under "happy_hour_queue". IsActive is the entry
 * point: it loads or advances the current entry until one dated today exists, then refills the
 * queue to seven. ProgressQueue pops the queue, and when nothing usable is left,
 * ScheduleNewHappyHours or ScheduleAdvanceHappyHours rebuild it.
 */
using System;
using System.Collections.Generic;
using pririto.plugins;
using UnityEngine;

public class SpecialsManager
{
	/// <summary>
	/// Target length of the upcoming queue in days, and also how many entries each rebuild creates.
	/// </summary>
	public static int happyHoursInAdvance = 7;
	public static string bonus_each_2_hours = "bonus_each_2_hours";
	public static string double_xp = "2x_xp";
	public static string triple_xp = "3x_xp";
	public static string double_bonus_collect = "2x_bonus_collect";
	public static string half_extra_on_purchase = "50percent_extra_on_purchase";
	public static string extra_bonus_spins = "5_extra_spins";
	public static string double_levelup_reward = "2x_levelup_reward";
	public static string half_price_tournament = "half_price_tournament";
	public static string double_xp_tournament = "2x_xp_tournament";
	public static string ten_xp_top_tournament = "10x_xp_tournament_top5";
	public static string double_vip_points_purchase = "2x_vip_points_with_purchase";
	public static string quarter_extra_on_purchase = "25percent_extra_on_purchase";
	/// <summary>
	/// Cache of today's entry. Its "starting" value is a DateTime here, while entries read back
	/// from JSON hold strings that are parsed before use.
	/// </summary>
	private static Dictionary<string, object> currentHappyHour = null;
	/// <summary>
	/// These are the ids offered to non-purchasers. vip_specials is the purchaser set, and it lacks
	/// bonus_each_2_hours.
	/// </summary>
	private static string[] regular_specials = new string[]
	{
		"bonus_each_2_hours",
		"3x_xp",
		"2x_bonus_collect",
		"2x_xp",
		"5_extra_spins",
		"2x_levelup_reward",
		"half_price_tournament",
		"2x_xp_tournament",
		"10x_xp_tournament_top5"
	};
	private static string[] vip_specials = new string[]
	{
		"3x_xp",
		"2x_bonus_collect",
		"2x_xp",
		"5_extra_spins",
		"2x_levelup_reward",
		"half_price_tournament",
		"2x_xp_tournament",
		"10x_xp_tournament_top5"
	};

	public static Dictionary<string, object> GetCurrentHappyHour()
	{
		// IsActive is called only for its side effect of loading or advancing the cache; "none"
		// matches no id.
		if (SpecialsManager.currentHappyHour == null)
		{
			SpecialsManager.IsActive("none");
			return SpecialsManager.currentHappyHour;
		}
		return SpecialsManager.currentHappyHour;
	}

	public static bool IsActive(string hhId)
	{
		if (SpecialsManager.currentHappyHour != null)
		{
			// Only the calendar date is compared, so an entry stays current for the whole local
			// day it starts on.
			if (SpecialsManager.TimesMatch(DateTime.Now, (DateTime)SpecialsManager.currentHappyHour["starting"]))
			{
				// Every check that finds today's entry also re-reads the stored queue and refills
				// it to happyHoursInAdvance.
				SpecialsManager.ProcessExistingList(MiniJSON.Json.Deserialize(PlayerPrefs.GetString("happy_hour_queue", "[]")) as List<object>);
				return hhId == SpecialsManager.currentHappyHour["id"].ToString();
			}
			// The cached entry belongs to another day, so the queue is advanced and the check
			// repeats. The recursion stops once ProgressQueue caches an entry dated today.
			SpecialsManager.ProgressQueue();
			return SpecialsManager.IsActive(hhId);
		}
		else
		{
			Dictionary<string, object> storedHappyHour = MiniJSON.Json.Deserialize(PlayerPrefs.GetString("current_happy_hour", "{}")) as Dictionary<string, object>;
			// An empty object means nothing is stored, for example after ProgressQueue deleted the
			// key, so the queue has to supply today's entry.
			if (storedHappyHour.Keys.Count == 0)
			{
				SpecialsManager.ProgressQueue();
				return SpecialsManager.IsActive(hhId);
			}
			// Stored dates come back as strings and are parsed with the current culture.
			storedHappyHour["starting"] = DateTime.Parse(storedHappyHour["starting"].ToString());
			SpecialsManager.currentHappyHour = storedHappyHour;
			return SpecialsManager.IsActive(hhId);
		}
	}

	public static List<string> GetAllHappyHours()
	{
		List<string> happyHourIds = new List<string>();
		SpecialsManager.IsActive("none");
		// The current entry's id comes first, followed by the queued ids in stored order.
		happyHourIds.Add(SpecialsManager.currentHappyHour["id"].ToString());
		List<object> queue = MiniJSON.Json.Deserialize(PlayerPrefs.GetString("happy_hour_queue", "[]")) as List<object>;
		using (List<object>.Enumerator enumerator = queue.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Dictionary<string, object> happyHour = (Dictionary<string, object>)enumerator.Current;
				happyHourIds.Add(happyHour["id"].ToString());
			}
		}
		return happyHourIds;
	}

	private static void ProgressQueue()
	{
		// The stored current entry is removed first and is written back only if a queue entry for
		// today is found.
		PlayerPrefs.DeleteKey("current_happy_hour");
		Dictionary<string, object> todaysHappyHour = null;
		List<object> queue = MiniJSON.Json.Deserialize(PlayerPrefs.GetString("happy_hour_queue", "[]")) as List<object>;
		if (queue.Count == 0)
		{
			SpecialsManager.ScheduleNewHappyHours();
		}
		else
		{
			// Entries are consumed from the front. Any entry not dated today or not in the
			// player's tier is dropped for good, which is how past days leave the queue.
			while (todaysHappyHour == null && queue.Count > 0)
			{
				Dictionary<string, object> entry = queue[0] as Dictionary<string, object>;
				queue.RemoveAt(0);
				if (SpecialsManager.TimesMatch(DateTime.Parse(entry["starting"].ToString()), DateTime.Now) && SpecialsManager.BelongsToQueue(entry["id"].ToString()))
				{
					todaysHappyHour = entry;
					todaysHappyHour["starting"] = DateTime.Parse(todaysHappyHour["starting"].ToString());
				}
			}
			if (todaysHappyHour == null)
			{
				// Nothing usable for today remained, so a fresh queue starting today is built;
				// that path calls back into ProgressQueue.
				SpecialsManager.ScheduleNewHappyHours();
			}
			else
			{
				SpecialsManager.currentHappyHour = todaysHappyHour;
				PlayerPrefs.SetString("current_happy_hour", MiniJSON.Json.Serialize(SpecialsManager.currentHappyHour));
				if (queue.Count == 0)
				{
					// Today's entry was the last one, so seven new entries starting tomorrow are
					// created.
					SpecialsManager.ScheduleAdvanceHappyHours();
				}
				else
				{
					SpecialsManager.ProcessExistingList(queue);
				}
				PlayerPrefs.Save();
			}
		}
	}

	private static bool ListBelongsToUser(List<object> happyHours)
	{
		using (List<object>.Enumerator enumerator = happyHours.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Dictionary<string, object> happyHour = (Dictionary<string, object>)enumerator.Current;
				if (!SpecialsManager.BelongsToQueue(happyHour["id"].ToString()))
				{
					return false;
				}
			}
		}
		return true;
	}

	private static bool BelongsToQueue(string id)
	{
		// Membership depends on the purchaser flag at call time. An id counts only if it is in
		// regular_specials for a non-purchaser or in vip_specials for a purchaser, so an id in
		// both lists, such as 2x_xp, belongs either way.
		bool isPurchaser = AdsWrapper.IsPurchaser();
		for (int i = 0; i < SpecialsManager.regular_specials.Length; i++)
		{
			if (id == SpecialsManager.regular_specials[i] && isPurchaser == false)
			{
				return true;
			}
		}
		for (int j = 0; j < SpecialsManager.vip_specials.Length; j++)
		{
			if (id == SpecialsManager.vip_specials[j] && isPurchaser)
			{
				return true;
			}
		}
		return false;
	}

	private static void ProcessExistingList(List<object> happyHours)
	{
		// The queue is only refilled when every entry fits the player's current tier. A single
		// mismatch, such as after the player becomes a purchaser, rebuilds the queue from tomorrow
		// instead.
		if (SpecialsManager.ListBelongsToUser(happyHours))
		{
			// New entries follow the last entry's date. With 4 entries and the last on day D,
			// three are added for D+1, D+2 and D+3, while a list of seven or more adds nothing.
			int missingCount = SpecialsManager.happyHoursInAdvance - happyHours.Count;
			Dictionary<string, object> lastHappyHour = happyHours[happyHours.Count - 1] as Dictionary<string, object>;
			for (int i = 0; i < missingCount; i++)
			{
				Dictionary<string, object> entry = new Dictionary<string, object>();
				entry.Add("id", SpecialsManager.GetRandomHH());
				entry.Add("starting", DateTime.Parse(lastHappyHour["starting"].ToString()).AddDays(i + 1));
				Dictionary<string, object> hhDefinition = entry;
				happyHours.Add(hhDefinition);
				SpecialsManager.PostNotification(hhDefinition);
			}
		}
		else
		{
			SpecialsManager.ScheduleAdvanceHappyHours();
		}
		// This only sets the key; PlayerPrefs.Save is left to the caller.
		PlayerPrefs.SetString("happy_hour_queue", MiniJSON.Json.Serialize(happyHours));
	}

	private static void ScheduleAdvanceHappyHours()
	{
		// The queue starts at tomorrow (i + 1) because today's entry is already current. Pending
		// HAPPY_HOUR notifications are killed before the new ones are posted.
		LocalNotificationsPlugin.KillNotification(NotificationType.HAPPY_HOUR);
		List<object> queue = new List<object>();
		for (int i = 0; i < SpecialsManager.happyHoursInAdvance; i++)
		{
			Dictionary<string, object> entry = new Dictionary<string, object>();
			entry.Add("id", SpecialsManager.GetRandomHH());
			entry.Add("starting", DateTime.Now.AddDays(i + 1));
			Dictionary<string, object> hhDefinition = entry;
			queue.Add(hhDefinition);
			SpecialsManager.PostNotification(hhDefinition);
		}
		PlayerPrefs.SetString("happy_hour_queue", MiniJSON.Json.Serialize(queue));
		PlayerPrefs.Save();
	}

	private static void ScheduleNewHappyHours()
	{
		LocalNotificationsPlugin.KillNotification(NotificationType.HAPPY_HOUR);
		List<object> queue = new List<object>();
		for (int i = 0; i < SpecialsManager.happyHoursInAdvance; i++)
		{
			Dictionary<string, object> entry = new Dictionary<string, object>();
			entry.Add("id", SpecialsManager.GetRandomHH());
			// Unlike ScheduleAdvanceHappyHours, this starts at today (offset 0), so the
			// ProgressQueue call below can take the first entry as current.
			entry.Add("starting", DateTime.Now.AddDays(i));
			Dictionary<string, object> hhDefinition = entry;
			queue.Add(hhDefinition);
			SpecialsManager.PostNotification(hhDefinition);
		}
		PlayerPrefs.SetString("happy_hour_queue", MiniJSON.Json.Serialize(queue));
		PlayerPrefs.Save();
		SpecialsManager.ProgressQueue();
	}

	private static void PostNotification(Dictionary<string, object> hhDefinition)
	{
		string message = Localization.Localize(hhDefinition["id"].ToString(), string.Empty);
		string title = string.Format(Localization.Localize("New Happy Hour!", string.Empty), new object[0]);
		DateTime starting = (DateTime)hhDefinition["starting"];
		// The fire time is 09:00 local on the entry's calendar date, converted to UTC for the
		// plugin. The time of day in "starting" is ignored.
		DateTime localFireTime = new DateTime(starting.Year, starting.Month, starting.Day, 9, 0, 0, DateTimeKind.Local);
		DateTime time = TimeZoneInfo.ConvertTimeToUtc(localFireTime);
		LocalNotificationsPlugin.PostNotification(NotificationType.HAPPY_HOUR, time, title, message, null);
	}

	private static bool TimesMatch(DateTime previous, DateTime next)
	{
		// This tests calendar-date equality only; hours, minutes and DateTimeKind are not
		// compared.
		return previous.Year == next.Year && previous.Day == next.Day && previous.Month == next.Month;
	}

	private static string GetRandomHH()
	{
		// The index range comes from the length of vip_specials (8) and is applied to whichever
		// list is chosen, so it yields 0 to 7 in both cases.
		int max = SpecialsManager.vip_specials.Length;
		int index = UnityEngine.Random.Range(0, max);
		if (AdsWrapper.IsPurchaser())
		{
			return SpecialsManager.vip_specials[index];
		}
		return SpecialsManager.regular_specials[index];
	}
}
