/// <summary>
/// Where an interstitial is asked for; out-of-credits requests follow their own switch in AdsWrapper.
/// </summary>
public enum InterstitialContext
{
	MAIN_LOOP,
	OOCFLOW,
	EXTERNAL_FEATURE
}
