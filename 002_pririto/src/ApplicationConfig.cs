using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build settings asset held by App (App.Config). Its values ship in plain form in
/// Resources/ApplicationConfig (key=value lines) and are read on first use. The server URL is the
/// environment variable GAME_SERVER_URL when set, else the "serverUrl" setting.
/// </summary>
public class ApplicationConfig : ScriptableObject
{
	[Serializable]
	public class AppEntry
	{
		public string appName;
	}

	public const string SETTINGS_FILE = "ApplicationConfig";
	private const string DEFAULT_SERVER_URL = "http://127.0.0.1:8080/";

	private Dictionary<string, string> settings;
	private AppEntry freeAndroid;

	private Dictionary<string, string> Settings
	{
		get
		{
			if (settings == null) settings = ReadSettings(SETTINGS_FILE);
			return settings;
		}
	}

	public string gameName { get { return Key("gameName"); } }
	public string gamePathName { get { return Key("gamePathName"); } }
	public string ResourcesDataPath { get { return Key("resourcesDataPath"); } }
	public string amplitudeApiKey { get { return Key("amplitudeApiKey"); } }
	public string recommenderUrl { get { return Key("recommenderUrl"); } }
	public string twitterViralText { get { return Key("twitterViralText"); } }
	public string twitterViralImage { get { return Key("twitterViralImage"); } }
	public string pinterestViralText { get { return Key("pinterestViralText"); } }
	public string pinterestViralImage { get { return Key("pinterestViralImage"); } }

	public AppEntry Free_Android
	{
		get
		{
			if (freeAndroid == null)
			{
				freeAndroid = new AppEntry();
				freeAndroid.appName = Key("Free_Android.appName");
			}
			return freeAndroid;
		}
	}

	/// <summary>
	/// The value of a setting, or null when the settings do not have it.
	/// </summary>
	public string Key(string name)
	{
		string value;
		return Settings.TryGetValue(name, out value) ? value : null;
	}

	/// <summary>
	/// Always ends with '/', as callers append paths to it.
	/// </summary>
	public string GetServerURL()
	{
		string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(url)) url = Key("serverUrl");
		if (string.IsNullOrEmpty(url)) url = DEFAULT_SERVER_URL;
		return url.EndsWith("/") ? url : url + "/";
	}

	/// <summary>
	/// Players whose purchases total at least vipSupportMinPurchase get the VIP support address.
	/// </summary>
	public string GetSupportEmail(int totalPurchase)
	{
		int threshold;
		if (int.TryParse(Key("vipSupportMinPurchase"), out threshold) && totalPurchase >= threshold && !string.IsNullOrEmpty(Key("vipSupportEmail")))
		{
			return Key("vipSupportEmail");
		}
		return Key("supportEmail");
	}

	/// <summary>
	/// Reads a key=value settings text from Resources; blank lines and lines starting with '#' are
	/// skipped. A missing file gives an empty set.
	/// </summary>
	public static Dictionary<string, string> ReadSettings(string resourceName)
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		TextAsset asset = Resources.Load(resourceName, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("Settings file Resources/" + resourceName + " is missing");
			return result;
		}
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		return result;
	}
}
