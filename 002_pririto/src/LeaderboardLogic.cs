using UnityEngine;
using System;

/// <summary>
/// The leaderboard clock, in UTC: the position in the current hour, day and week (the week
/// starts on Monday, day 0) and the number of whole hours, days and weeks since the Unix epoch,
/// which seed the simulated rivals. Update posts "OnLeaderboardLogicUpdate" when the minute
/// changes (or when forced).
/// </summary>
public static class LeaderboardLogic
{
	static readonly DateTime DAWN = new DateTime(1970, 1, 5, 0, 0, 0, DateTimeKind.Utc); // a Monday

	public static int currentMinute;
	public static int currentHour;
	public static int currentDay;
	public static int hoursSinceDawn;
	public static int daysSinceDawn;
	public static int weeksSinceDawn;

	static long lastMinute = -1;

	static LeaderboardLogic()
	{
		Update(false);
	}

	public static void Update(bool force)
	{
		DateTime now = DateTime.UtcNow;
		TimeSpan since = now - DAWN;
		long minute = (long)since.TotalMinutes;
		currentMinute = now.Minute;
		currentHour = now.Hour;
		currentDay = ((int)now.DayOfWeek + 6) % 7;
		hoursSinceDawn = (int)since.TotalHours;
		daysSinceDawn = (int)since.TotalDays;
		weeksSinceDawn = daysSinceDawn / 7;
		if (force || (lastMinute >= 0 && minute != lastMinute))
			NotificationCenter.DefaultCenter.PostNotification((Component)null, "OnLeaderboardLogicUpdate");
		lastMinute = minute;
	}
}
