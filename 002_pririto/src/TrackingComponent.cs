/*
 * Sets up analytics on the main thread. It creates five trackers, registers on each the event
 * names or name patterns it should receive, and adds them to App.Tracker. It then identifies the
 * device, sends the launch event, sets device super and people properties, and initializes
 * Helpshift. The static session start time and pause intent are shared by TrackLogin and
 * TrackSession. A start resets the clock, and an end reports the elapsed seconds and the intent
 * and then clears the intent. Subclasses can change the behavior through the virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class TrackingComponent : AppComponent
{
	public TrackingComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "TrackingComponent";
	}

	/// <summary>
	/// ChooseTrigger picks one of these values for each login, and the login event reports it by
	/// name through ToString.
	/// </summary>
	public enum AppLaunchTriggers
	{
		Organic = 1,
		Push_Notification = 2,
		Deeplink = 3,
		MoreGames = 4,
		GameOfTheWeek = 5
	}

	public enum AppPauseIntent
	{
		None = 0,
		HelpShift = 1,
		Transaction = 2,
		Ads = 3,
		Facebook = 4,
		SmsInviter = 5,
		Ratings = 6
	}

	/// <summary>
	/// Static and shared by every instance; it is set when the type is initialized and reset by
	/// TrackLogin and TrackSession(false); End Session measures its duration from it.
	/// </summary>
	private static DateTime started = DateTime.UtcNow;
	
	/// <summary>
	/// All six tracker fields stay null until initializeTrackers runs inside
	/// initializeOnMainThread, so the Amplitude and AppLovin getters return null before that.
	/// </summary>
	protected CurrencyTracker			currencyTracker;
	protected AmplitudePlugin			amplitude;
	protected AppLovinWrapper			applovin;
	protected AmazonAnalytics			amazonAnalytics;
	protected AdjustTracking			adjustTracking;
	protected FacebookTracker			facebookTracker;

	/// <summary>
	/// Other code sets this through CurrentIntent before a pause, and TrackSession reports it with
	/// End Session and then resets it to None.
	/// </summary>
	private static AppPauseIntent		currentIntent = AppPauseIntent.None;

	public override bool RunInMainThread
	{
		get { return true; }
	}

	/// <summary>
	/// Passed to currencyTracker.initEconomyVersion; by default it is the client version.
	/// </summary>
	protected virtual string EconomyVersion
	{
		get { return DeviceIdPlugin.GetClientVersion(); }
	}

	/// <summary>
	/// Each read builds a new list; assignDebugIds hands it to AllowedDevices.Init.
	/// </summary>
	protected List<string> DebugIds
	{
		get	{ return new List<string>(){ "ip-F8B2ED63-F623-49DF-B431-D30B13E4CB9E", "ip-C0DD8C09-1A5F-4B69-A52E-4DC6D4996931",
													 "ip-630C6EEB-12E7-4313-B323-8D5665BD64E0", "ip-89885AC8-A7B8-4ED6-9997-FED09A7126BA", 
													 "ip-145A1BE6-36F4-4C65-A65D-ABEB77F00F20", "ip-45E4680D-2F71-46FC-A7D9-30B36760ADA5" }; }
	}
	/// <summary>
	/// Runs after the trackers are added to App.Tracker and before the interstitial game count is
	/// copied to AdsWrapper.
	/// </summary>
	protected virtual void postTrackerLogic() {}
	protected virtual int GamesToShowAds { get { return 10; } }
	protected virtual bool GameSpecificAdLogic()
	{
		return true;
	}
	
	
	
	public AmplitudePlugin Amplitude
	{
		get { return amplitude; }
	}
	
	public AppLovinWrapper AppLovin
	{
		get { return applovin; }
	}
	
	protected virtual void assignDebugIds()
	{
		AllowedDevices.Init(DebugIds);
	}

	/// <summary>
	/// The order matters. The trackers must exist before any AddEvent call uses the fields, and the
	/// events, both general and subclass-specific, are registered before the trackers are added.
	/// All of this finishes before the first identify and track calls below.
	/// </summary>
	public override void initializeOnMainThread()
	{
		Log("InitTracking!");
		
		assignDebugIds();

		// Fix for Unity Bug on Android after new process started. V3502-1203
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
		{
			UnityEngine.AndroidJNI.AttachCurrentThread();
		}
		
		initializeTrackers();
		
		initializeGeneralEvents();
	
		initializeSpecificEvents();
		
		// Registration happens only after both event passes, so the trackers carry their full
		// event lists when they are added.
		addTrackers();
		
		postTrackerLogic();
		AdsWrapper.GamesToShowInterstitials = GamesToShowAds;
		
		App.Tracker.identify(DeviceIdPlugin.GetDeviceId());
		
		// The launch event carries Count as the string "1" rather than a number.
		Dictionary<string, object> properties = new Dictionary<string, object>();
		properties.Add("Count", "1");
		App.Tracker.track(Events.APP_LAUNCHED, properties, false);
		
		// Child specific version.
		string version = "Free";
		// Every device value below is set twice, once as a super property and once as a people
		// property, under the same key.
		App.Tracker.superProperty(Events.APPLICATION_VERSION, version);
		App.Tracker.peopleProperty(Events.APPLICATION_VERSION, version);
		
		App.Tracker.superProperty(Events.BUCKET, App.Player.playerBucket);
		App.Tracker.peopleProperty(Events.BUCKET, App.Player.playerBucket);
		
		App.Tracker.superProperty(Events.PROCESSOR_TYPE, UnityEngine.SystemInfo.processorType);
		App.Tracker.peopleProperty(Events.PROCESSOR_TYPE, UnityEngine.SystemInfo.processorType);
		// The numeric SystemInfo values are converted to strings before they are sent.
		App.Tracker.superProperty(Events.PROCESSOR_COUNT, UnityEngine.SystemInfo.processorCount.ToString());
		App.Tracker.peopleProperty(Events.PROCESSOR_COUNT, UnityEngine.SystemInfo.processorCount.ToString());
		App.Tracker.superProperty(Events.SYSTEM_MEMORY_SIZE, UnityEngine.SystemInfo.systemMemorySize.ToString());
		App.Tracker.peopleProperty(Events.SYSTEM_MEMORY_SIZE, UnityEngine.SystemInfo.systemMemorySize.ToString());
		App.Tracker.superProperty(Events.GRAPHICS_MEMORY_SIZE, UnityEngine.SystemInfo.graphicsMemorySize.ToString());
		App.Tracker.peopleProperty(Events.GRAPHICS_MEMORY_SIZE, UnityEngine.SystemInfo.graphicsMemorySize.ToString());
		App.Tracker.superProperty(Events.GRAPHICS_DEVICE_NAME, UnityEngine.SystemInfo.graphicsDeviceName);
		App.Tracker.peopleProperty(Events.GRAPHICS_DEVICE_NAME, UnityEngine.SystemInfo.graphicsDeviceName);
		App.Tracker.superProperty(Events.GRAPHICS_DEVICE_VENDOR, UnityEngine.SystemInfo.graphicsDeviceVendor);
		App.Tracker.peopleProperty(Events.GRAPHICS_DEVICE_VENDOR, UnityEngine.SystemInfo.graphicsDeviceVendor);
		
		// The Helpshift credentials come from App.Config, and the delegate lets Helpshift get
		// currency text from getPlayerVirtualCurrencies.
		HelpshiftPlugin.Instance.Init(GAME_OBJECT_NAME, 
									  App.Config.Key("helpshiftApiKey"), 
									  App.Config.Key("helpshiftDomainName"), 
									  App.Config.Key("helpshiftAppId"),
									  new HelpshiftPlugin.CurrencyDelegate(getPlayerVirtualCurrencies));
	}

	/// <summary>
	/// Returns an empty string by default; subclasses override it to give Helpshift the player's
	/// currencies.
	/// </summary>
	public virtual string getPlayerVirtualCurrencies()
	{
		return String.Empty;
	}
	
	/// <summary>
	/// Amplitude is keyed by the configured API key and the device id, and Adjust by the
	/// adjustAppToken config value; the currency tracker then gets EconomyVersion.
	/// </summary>
	private void initializeTrackers()
	{
		currencyTracker = new CurrencyTracker();
		applovin = new AppLovinWrapper();
		amplitude = new AmplitudePlugin(App.Config.amplitudeApiKey, DeviceIdPlugin.GetDeviceId());
		adjustTracking = new AdjustTracking(App.Config.Key("adjustAppToken"));
		facebookTracker = new FacebookTracker();

		currencyTracker.initEconomyVersion(EconomyVersion);
	}
	
	private void addTrackers()
	{
		App.Tracker.addTracker(currencyTracker);
		App.Tracker.addTracker(amplitude);
		App.Tracker.addTracker(applovin);
		App.Tracker.addTracker(adjustTracking);
		App.Tracker.addTracker(facebookTracker);
	}

	/// <summary>
	/// Each call pairs an event name, or a Regex, with a field name string such as Amount,
	/// Quantity, Count or Level, or with null.
	/// </summary>
	private void initializeGeneralEvents()
	{
		//CurrencyTracker
		currencyTracker.AddEvent(Events.PLAY_PORTRAIT,	"Amount");
		currencyTracker.AddEvent(Events.PLAY_LANDSCAPE,	"Amount");
		
		// The pattern is the event name followed by zero or more spaces, with no anchors. As a
		// Regex it therefore matches any text that contains the name anywhere, and any regex
		// characters inside the name act as pattern syntax.
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.LOCATION_PURCHASE_COUNT)),		"Amount");
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.LOCATION_PURCHASE_CASH_SPENT)),	"Amount");
		
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.BOGO)), 					"Amount");
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.BONUS)), 					"Amount");
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.DISCOUNT)), 				"Amount");
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.FIRST_TIME_BUYER)), 		"Amount");
		
		currencyTracker.AddEvent(Events.LEVELUP_CREDITS,   				"Amount");
		currencyTracker.AddEvent(Events.PERIODIC_CREDITS,  				"Amount");
		
		currencyTracker.AddEvent(Events.PURCHASE_CREDITS,  				"Quantity"); 
		currencyTracker.AddEvent(Events.MEGABONUS_CREDITS, 				"Amount");
		currencyTracker.AddEvent(Events.ALT_PAY_CREDITS,   				"Amount");
		
		currencyTracker.AddEvent(pririto.plugins.ContactsPlugin.INVITER_OPENED_EVENT,	 		"Count");
		currencyTracker.AddEvent(pririto.plugins.ContactsPlugin.INVITER_SMS_SENT_EVENT, 		"Count");
		currencyTracker.AddEvent(pririto.plugins.ContactsPlugin.INVITER_EMAIL_SENT_EVENT, 	"Count");
		currencyTracker.AddEvent(pririto.plugins.ContactsPlugin.INVITER_RECEIVE_REWARD_EVENT, "Amount");
		
		currencyTracker.AddEvent(Events.HOURLY_LEADERBOARD_REWARD, "Amount");
		currencyTracker.AddEvent(Events.DAILY_LEADERBOARD_REWARD,  "Amount");
		currencyTracker.AddEvent(Events.WEEKLY_LEADERBOARD_REWARD, "Amount");
		currencyTracker.AddEvent(Events.TOURNAMENT_SPEND,          "Amount");
		currencyTracker.AddEvent(Events.TOURNAMENT_WIN, "Amount");
		
		// TOURNAMENT_SPEND and TOURNAMENT_WIN are registered twice, once as exact names and once
		// as patterns.
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.TOURNAMENT_SPEND)), 		"Amount");
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.TOURNAMENT_WIN)),			"Amount");
		
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.SPIN_SPEND)), 				"Amount");
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.SPIN_WIN)), 				"Amount");
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.FREE_SPIN_WIN)),			"Amount");
		
		currencyTracker.AddEvent(new System.Text.RegularExpressions.Regex(String.Format("{0} *", Events.MINIGAME_WIN)), 			"Amount");

		
		//AdjustTracking
		
		adjustTracking.AddEvent(Events.SIGNUP,				"Count");
		adjustTracking.AddEvent(Events.APP_LAUNCHED,		"Count");
		adjustTracking.AddEvent(Events.GAME_INITIATED_FTUX,	null);
		adjustTracking.AddEvent(Events.PURCHASE_INTENT, 	null);
		
		adjustTracking.AddEvent(Events.CURRENT_LEVEL,	"Level");
		adjustTracking.AddEvent(Events.BUY_BUTTON,		null);
		
		// Runs after every Adjust event is added, so LinkTokens sees the complete list.
		App.AdjustConfig.LinkTokens(adjustTracking);
		
		//AppLovinWrapper
		applovin.AddEvent(Events.TRANSACTION,		null);
		
		//AmplitudePlugin
		amplitude.AddEvent("Start Session",				null);
		amplitude.AddEvent("End Session",				null);
		amplitude.AddEvent(Events.TRANSACTION,			null);
		amplitude.AddEvent("Free Currency",		 		null);
		amplitude.AddEvent(Events.OUT_OF_CREDITS,		null);
		amplitude.AddEvent("DailyGoalsTurnover",		null);
		amplitude.AddEvent(Events.GAME_INITIATED_FTUX,	null);
		amplitude.AddEvent(Events.OUT_OF_CREDITS_FTUX,	null);
		amplitude.AddEvent("Game Completed",			null);
		amplitude.AddEvent("Open Chests",				null);
		amplitude.AddEvent("Mega Card Collection Spin",	null);
		amplitude.AddEvent(Events.GAMEPLAY_LEVEL_UP,	null);
		amplitude.AddEvent(Events.COUPONS_RECEIVE_COUPONS, null);
		amplitude.AddEvent(Events.LEVEL_GIFT, null);


		//FacebookTracker
		facebookTracker.AddEvent(Events.CURRENT_LEVEL,	"Level");
		// The Facebook tracker gets the launch event under the name "FB" followed by APP_LAUNCHED.
		facebookTracker.AddEvent("FB" + Events.APP_LAUNCHED, 	null);
		facebookTracker.AddEvent(Events.PURCHASE_INTENT, null);
		facebookTracker.AddEvent(Events.BUY_BUTTON,		 null);
		facebookTracker.AddEvent(Events.GAME_INITIATED_FTUX, null);
	}
	
	/// <summary>
	/// Runs after the general events are registered and before the trackers are added, so events
	/// added here reach App.Tracker too.
	/// </summary>
	protected virtual void initializeSpecificEvents() { }

	/// <summary>
	/// For a returning player it only clears the tracker cache. For a new player it sends SIGNUP
	/// with Count "1", sets the current level as super and people properties, and flushes.
	/// </summary>
	public override void onInitialServerUpdate()
	{
		if (!App.Player.isNew)
		{
			App.Tracker.clearCache();
			return;
		}

		Dictionary<string, object> properties = new Dictionary<string, object>();
		properties.Add("Auth Method", "Unity");
		
		Dictionary<string, object> signup = new Dictionary<string, object>();
		signup.Add("Count", "1");
		App.Tracker.track(Events.SIGNUP, signup, false);
		
		App.Tracker.superProperty(Events.CURRENT_LEVEL, App.Player.level.ToString());
		App.Tracker.peopleProperty(Events.CURRENT_LEVEL, App.Player.level.ToString());
		
		App.Tracker.flush ();
	}

	public override void onServerUpdate() { }

	/// <summary>
	/// On resume, TrackLogin sends "Start Session" and the data is flushed. On pause,
	/// TrackSession(true) sends "End Session". The resume path does not go through TrackSession.
	/// </summary>
	public override void onApplicationPause(bool pauseStatus)
	{
		base.onApplicationPause(pauseStatus);
		
		if (!pauseStatus)
		{
			TrackLogin(true);

			App.Tracker.flush ();
		}
		
		if (pauseStatus)
		{
			TrackSession(pauseStatus);
		}
	}

	/// <summary>
	/// With sessionEnded false it sends nothing and only resets the start time. With true it sends
	/// End Session, marked Quit Button when forceShutdown is set and Minimize App otherwise.
	/// </summary>
	public static void TrackSession(bool sessionEnded, bool forceShutdown = false)
	{
		string title = sessionEnded ? "End Session" : "Start Session";

		Dictionary<string, object> properties = new Dictionary<string, object>();
		
		//Session ended
		if (title == "End Session") 
		{
			if (!forceShutdown)
			{
				properties.Add("Minimize App", true);
			}
			else
			{
				properties.Add("Quit Button", true);
			}
		
			// The duration is whole seconds since started. For example, 1234.6 seconds becomes
			// "1,235" under a culture that groups with commas, and 90.4 seconds becomes "90".
			properties.Add("Session Duration", (DateTime.UtcNow - TrackingComponent.started).TotalSeconds.ToString("##,##0"));
			properties.Add("Intent", currentIntent.ToString());
		
			App.Tracker.track(title, properties, false);
			
			// Clearing the intent here means a later pause reports None unless someone sets a new
			// intent first.
			currentIntent = AppPauseIntent.None;
		}
		//Session started
		else 
		{
			TrackingComponent.started = DateTime.UtcNow;
		}
	}
	
	/// <summary>
	/// Builds the Start Session event from the local time, the chosen trigger and its value, the
	/// previous start time, the referral and the load time.
	/// </summary>
	protected void TrackLogin(bool fromPause = false)
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		properties.Add("local_time", System.DateTime.Now.ToString());
		
		AppLaunchTriggers trigger = ChooseTrigger();
		properties.Add("login_trigger", trigger.ToString());
		properties.Add("login_trigger_value", ChooseTriggerValue(trigger));
		properties.Add("Time Started", TrackingComponent.started.ToString());
		
		string referal = ChooseReferal();
		properties.Add("login_referal", referal);
		
		float loadingTime;
		
		try
		{
			// This is integer division in milliseconds, so "2500" gives 2 and "800" gives 0, which
			// leaves out Load Time. A null or non-numeric string throws, and the fallback is 10.
			loadingTime = int.Parse(pririto.plugins.GoogleAnalyticsPlugin.GetLoadingTime()) / 1000;
		}
		catch(Exception )
		{
			loadingTime = 10;
		}
		
		if(loadingTime > 0)
		{
			// "##.00" always keeps two decimals, so 2 gives "2.00" and 10 gives "10.00".
			properties.Add("Load Time", loadingTime.ToString("##.00"));
		}
		
		App.Tracker.track("Start Session", properties, false);

		if (trigger == AppLaunchTriggers.Push_Notification)
		{
			// A push launch also sends a per-type counter event named after the notification type.
			App.Tracker.track("Notification Opened " + ChooseTriggerValue(trigger), new Dictionary<string, object>(){{"Count" , 1}}, false);
		}

		if (trigger == AppLaunchTriggers.Deeplink)
		{
			App.Tracker.track("Promo Opened " + DeeplinkComponent.Promo, new Dictionary<string, object>(){{"Count" , 1}}, false);
		}
		
		// This is called only after every deeplink value for this login has been read above.
		DeeplinkComponent.Flush();
		
		// The reset comes after the event, so "Time Started" reports the previous start rather
		// than this login.
		TrackingComponent.started = DateTime.UtcNow;
	}

	/// <summary>
	/// The checks run in priority order: a non-empty notification type, then a non-null reward or
	/// scene, then a more-games referral containing "networkbonus" or "gameoftheweek", and
	/// otherwise Organic. An empty, non-null Scene still counts as a deeplink.
	/// </summary>
	protected AppLaunchTriggers ChooseTrigger()
	{
		if (!string.IsNullOrEmpty(DeeplinkComponent.NotificationType))
		{
			return AppLaunchTriggers.Push_Notification;
		}
		
		if (DeeplinkComponent.CurrentReward != null || DeeplinkComponent.Scene != null)
		{
			return AppLaunchTriggers.Deeplink;
		}
		
		string moreGamesEvent = DeeplinkPlugin.GetMoreGamesReferal();
		if(!string.IsNullOrEmpty(moreGamesEvent))
		{
			if(moreGamesEvent.Contains("networkbonus"))
				return AppLaunchTriggers.MoreGames;
			
			if(moreGamesEvent.Contains("gameoftheweek"))
				return AppLaunchTriggers.GameOfTheWeek;
		}

		return AppLaunchTriggers.Organic;
	}
	
	/// <summary>
	/// For a deeplink it returns the promo name if there is one, otherwise a non-empty scene,
	/// otherwise "Currency_Reward". For example, an empty scene with no promo gives
	/// "Currency_Reward".
	/// </summary>
	protected string ChooseTriggerValue(AppLaunchTriggers trigger)
	{
		switch (trigger)
		{
			case AppLaunchTriggers.Deeplink:
			{
				if (DeeplinkComponent.Promo != DeeplinkComponent.PromoType.NONE)
				{
					return DeeplinkComponent.Promo.ToString();
				}

				if (!string.IsNullOrEmpty(DeeplinkComponent.Scene))
				{
					return DeeplinkComponent.Scene;
				}

			    return "Currency_Reward";
			}

			case AppLaunchTriggers.Push_Notification:
			{
				return DeeplinkComponent.NotificationType;
			}

			case AppLaunchTriggers.MoreGames:
			{
				return "moregames";
			}
			case AppLaunchTriggers.GameOfTheWeek:
			{
				return "gameoftheweek";
			}
			case AppLaunchTriggers.Organic:
			default:
			{
				return string.Empty;
			}
		}
	}
	
	/// <summary>
	/// A null or empty referral becomes string.Empty, so the login_referal property is never null.
	/// </summary>
	protected string ChooseReferal()
	{
		if (string.IsNullOrEmpty(DeeplinkComponent.Referal))
		{
			return string.Empty;
		}
        return DeeplinkComponent.Referal;
    }

	/// <summary>
	/// This is static, so any code can set the intent that the next End Session reports.
	/// </summary>
	public static TrackingComponent.AppPauseIntent CurrentIntent
	{
		get { return currentIntent; }
		set { currentIntent = value; }
	}
}
