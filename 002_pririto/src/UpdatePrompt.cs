using System;
using pririto.storage;
using UnityEngine;

/// <summary>
/// Offers the store update when the server's update_prompt knob names a newer client version
/// than this one. Each newer version is offered once (the version offered is kept in PlayerPrefs);
/// a "force" prompt is shown every time and cannot be closed.
/// </summary>
public static class UpdatePrompt
{
	private const string PREFS_KEY = "PlayerStatsVersion";

	public static void Init(JsonDictionary config)
	{
		if (config == null) return;
		string latest = config.getString("version", string.Empty);
		string current = DeviceIdPlugin.GetClientVersion();
		if (string.IsNullOrEmpty(latest) || !IsNewer(latest, current)) return;

		bool force = config.getBool("force");
		if (!force && PlayerPrefs.GetString(PREFS_KEY, string.Empty) == latest) return;
		PlayerPrefs.SetString(PREFS_KEY, latest);
		PlayerPrefs.Save();

		string url = config.getString("url", string.Empty);
		if (string.IsNullOrEmpty(url)) url = App.Config.Key("marketUrl");
		UpdateAppPrompt.Show(config.getString("message", "A new version is available."), config.getString("button", "UPDATE"), url, force);
	}

	/// <summary>
	/// Marks the running version as the last one offered, so the next newer version is offered
	/// again.
	/// </summary>
	public static void DebugResetPlayerStatsVersion()
	{
		PlayerPrefs.SetString(PREFS_KEY, DeviceIdPlugin.GetClientVersion());
		PlayerPrefs.Save();
	}

	// Dotted versions compare part by part ("1.10" > "1.9"); anything else compares as text.
	private static bool IsNewer(string latest, string current)
	{
		Version a, b;
		if (Version.TryParse(latest, out a) && Version.TryParse(current, out b)) return a > b;
		int x, y;
		if (int.TryParse(latest, out x) && int.TryParse(current, out y)) return x > y;
		return string.CompareOrdinal(latest, current ?? string.Empty) > 0;
	}
}
