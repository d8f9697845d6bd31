using System.Globalization;
using UnityEngine;

/// <summary>
/// Device facts sent to the server with the player's data. Values that only the device knows are
/// asked from the native device plugin.
/// </summary>
public static class DeviceProperties
{
	public static string MacAddress
	{
		get { return DeviceIdPlugin.GetMacAddress(); }
	}

	public static string DeviceModel
	{
		get { return SystemInfo.deviceModel; }
	}

	public static string OSVersion
	{
		get { return CallPlugin("getOSVersion"); }
	}

	/// <summary>
	/// Two-letter ISO code of the system language (e.g. "en"), empty when unknown.
	/// </summary>
	public static string LanguageCode
	{
		get
		{
			string language = Application.systemLanguage.ToString();
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
			{
				if (culture.EnglishName == language) return culture.TwoLetterISOLanguageName;
			}
			return language == "Unknown" ? string.Empty : language.Substring(0, 2).ToLowerInvariant();
		}
	}

	public static string Platform
	{
		get { return Application.platform == RuntimePlatform.Android ? "android" : Application.platform.ToString().ToLowerInvariant(); }
	}

	/// <summary>
	/// The advertising id: Google's on Android.
	/// </summary>
	public static string Idfa
	{
		get { return DeviceIdPlugin.GetGoogleAdId(); }
	}

	/// <summary>
	/// The push registration token; empty until the device has registered.
	/// </summary>
	public static string notificationToken
	{
		get { return CallPlugin("getPushToken"); }
	}

	private static string CallPlugin(string method)
	{
		return new AndroidJavaClass("com.pririto.plugins.DevicePropertiesPlugin").CallStatic<string>(method);
	}
}
