using System;
using UnityEngine;

/// <summary>
/// Debug clock: Now and UtcNow are the real clock moved by a whole number of days, set from the
/// debug panel and kept in PlayerPrefs so a restart keeps it.
/// </summary>
public class DateTimeCheat : MonoBehaviour
{
	private const string PREFS_KEY = "DateTimeCheat_days";
	private static int days;
	private static bool loaded;

	private static int OffsetDays
	{
		get
		{
			if (!loaded)
			{
				days = PlayerPrefs.GetInt(PREFS_KEY, 0);
				loaded = true;
			}
			return days;
		}
	}

	public static DateTime Now
	{
		get { return DateTime.Now.AddDays(OffsetDays); }
	}

	public static DateTime UtcNow
	{
		get { return DateTime.UtcNow.AddDays(OffsetDays); }
	}

	public static string GetSimulatedDate()
	{
		int offset = OffsetDays;
		return Now.ToString("yyyy-MM-dd HH:mm") + (offset == 0 ? string.Empty : " (" + (offset > 0 ? "+" : "") + offset + "d)");
	}

	/// <summary>
	/// Moves the clock; with notify the screens are told at once (OnDataReady), without it the
	/// change shows when the game next refreshes (e.g. after a minimize).
	/// </summary>
	public void AddDays(int count, bool notify)
	{
		SetOffset(OffsetDays + count, notify);
	}

	public void ResetDays(GameObject sender)
	{
		SetOffset(0, true);
	}

	private void SetOffset(int offset, bool notify)
	{
		days = offset;
		loaded = true;
		PlayerPrefs.SetInt(PREFS_KEY, offset);
		PlayerPrefs.Save();
		Debug.Log("DateTimeCheat: simulated date " + GetSimulatedDate());
		if (notify)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, BingoApp.EVENT_DATA_READY);
		}
	}
}
