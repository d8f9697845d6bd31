/// <summary>
/// Where an interstitial is asked for; the name is the ad location.
/// </summary>
public enum InterstitialContext
{
	MAIN_LOOP,
	OOCFLOW,
	EXTERNAL_FEATURE
}
