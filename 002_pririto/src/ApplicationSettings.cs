using System.Collections.Generic;

/// <summary>
/// Static key/value store for store and ad service settings, filled once by init.
/// </summary>
public class ApplicationSettings
{
	
	// Dictionary of the current settings provided at initialzation
	private static BingoApp.GameNames currentGame;
	private static Dictionary<string, string> currentSettings;
	public static bool initialized = false;
	
	// Singleton to initialized the settings at the start of the application
	public static void init(BingoApp.GameNames game)
	{
		// Return if the settings have already been initialized
		if (initialized)
		{
			// Only the first call takes effect, so the game passed to any later call is ignored.
			return;
		}
		
		// Set the current game
		currentGame = game;
		
		// Build the settings dictionary
		Dictionary<string, string> settings = new Dictionary<string, string>();
		// Dictionary.Add throws on a repeated key, which would abort init before initialized is
		// set.
		settings.Add("googlePlayKey", "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		settings.Add("vunglePackageName", "com.pririto.heaven.bingo");
		settings.Add("noAdsUpgrade", "bingo_removeads1");
		settings.Add("tapjoyKey", "YOUR_TAPJOY_KEY");
		settings.Add("tapjoySecret", "YOUR_TAPJOY_SECRET");
		settings.Add("burstlyAppId", "YOUR_BURSTLY_APP_ID");
		settings.Add("burstlyOfferwallZoneId", "YOUR_BURSTLY_OFFERWALL_ZONE_ID");
		settings.Add("marketUrl", "market://details?id=com.pririto.heaven.bingo");
		settings.Add("burstlyCurrency", "credits");
		settings.Add("adColonyAppId", "YOUR_ADCOLONY_APP_ID");
		settings.Add("adColonyZoneId", "YOUR_ADCOLONY_ZONE_ID");
		settings.Add("adColonyV4vcId", "YOUR_ADCOLONY_V4VC_ID");
		settings.Add("chartboostAppId", "YOUR_CHARTBOOST_APP_ID");
		settings.Add("chartboostAppSignature", "YOUR_CHARTBOOST_APP_SIGNATURE");
		settings.Add("adxClientId", "YOUR_ADX_CLIENT_ID");
		settings.Add("applovinSdkKey", "YOUR_APPLOVIN_SDK_KEY");
		settings.Add("helpshiftApiKey", "YOUR_HELPSHIFT_API_KEY");
		settings.Add("helpshiftDomainName", "velvavia.helpshift.com");
		settings.Add("helpshiftAppId", "YOUR_HELPSHIFT_APP_ID");
		
		// Set the static list so it can be accessed
		currentSettings=settings;
		
		// Mark initialized
		initialized=true;
	}
	
	/*
	 *  Returns the value for the provided key
	 */
	public static string Key(string key)
	{
		// Callers get null both before init and for an unknown key, so they must handle null.
		if (currentSettings == null)
		{
			return null;
		}
		
		if (!currentSettings.ContainsKey(key))
		{
			return null;
		}
		
		return currentSettings[key];
	}
}
