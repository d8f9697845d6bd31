/*
 * Sets up ads as an app component that runs on the main thread. It creates the Chartboost plugin
 * from two config keys, registers the AppLovin wrapper with the component's game object name, and
 * then asks AdsWrapper for a prestitial. Another prestitial is requested whenever the app resumes,
 * and every server update is passed on to AdsWrapper.Update.
 */
using UnityEngine;
using pririto.storage;


public class AdsComponent:AppComponent {
    
	private bool initializedChartboost;    
	private ChartboostPlugin chartboost;
	private bool amazonAdsInitialized;
	private bool applovinInitialized;

    public AdsComponent (string gameName, string gameObjectName): base(gameName, gameObjectName) {
		componentName = "AdsComponent";
	}
    
    /// <summary>
    /// True makes App queue this component for the main-thread coroutine, which calls
    /// initializeOnMainThread; no background thread is used.
    /// </summary>
    public override bool RunInMainThread {
        get{ return true; }
	}
	public bool ChartboostInitialized {
		get { return initializedChartboost; }
	}
	public void InitializeChartboost() {
		chartboost = new ChartboostPlugin (App.Config.Key("chartboostAppId"), App.Config.Key("chartboostAppSignature"));
		initializedChartboost = true;
	}
	public bool AmazonAdsInitialized {
        get { return false; }
    }
	public void InitializeAmazonAds() {
	}
	public bool AppLovinInitialized {
		get { return applovinInitialized; }
	}
	public void InitializeAppLovin() {
        AppLovinWrapper.Init (GAME_OBJECT_NAME);
		applovinInitialized = true;
	}
	
	/// <summary>
	/// AdsWrapper.Init runs first, and the prestitial is requested only after both ad networks have
	/// been set up.
	/// </summary>
	public override void initializeOnMainThread () {
        AdsWrapper.Init ();

		InitializeChartboost();
		InitializeAppLovin ();
		AdsWrapper.ShowPrestitial ();
	}
	
	/// <summary>
	/// A false pauseStatus means the app is resuming, so a prestitial is shown only on resume and
	/// never on pause.
	/// </summary>
	public override void onApplicationPause (bool pauseStatus) {
		if (!pauseStatus) AdsWrapper.ShowPrestitial ();
	}
	
	public override void onInitialServerUpdate () {
		AdsWrapper.Update ();
	}
	
	public override void onServerUpdate () {
        AdsWrapper.Update ();
	}

}
