/*
 * Sets up the bingo app on top of App. It tells the base class which component types and
 * constructor arguments to use and which data path maps to which model, and initCustomBackend
 * builds the shared BingoDataHandler. After that, lifecycle callbacks broadcast through
 * NotificationCenter. startApp announces that data is ready and, once per process, asks for a
 * player-stats refresh. Each server update posts the data events again, and the first update alone
 * runs the one-time component and data setup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pririto.bingo;
using pririto.plugins;
using pririto.storage;


public class BingoApp : App
{
	public static int gamesPlayed = 0;
	public const string GAME_OBJECT_NAME = "AppMainObject";
	
	public const string EVENT_DATA_READY = "OnDataReady";
	public const string EVENT_SERVER_UPDATE = "OnDataUpdate";
	public const string SPECIALS = "specials";

	public const float WHALE_AMOUNT = 90.0f;
	
	public enum GameNames
	{
		Bingo
	}

    public static string GIGS_SUPPORT_EMAIL = "@velvavia.com";
    public GameNames game;

    public enum BuildEnvironment
    {
        Staging,
        Production,
    }

	// Singleton Pattern
	private static BingoApp mInstance;

	/// <summary>
	/// Finds the scene's BingoApp on first use and caches it. If none exists yet, the getter
	/// returns null and searches again on the next access.
	/// </summary>
	public static BingoApp Instance
	{
		get{
			if(mInstance == null)
			{
				mInstance = (BingoApp) FindObjectOfType(typeof(BingoApp));
			}
			return mInstance;
		}
	}
	
	public BingoApp() : base()
	{
	}

	public static GameNames getGame()
	{
		// Reads the game from the BingoApp component on objectContainer, so that object must carry
		// this component.
		return ((BingoApp)objectContainer.GetComponent (typeof(BingoApp))).game;
	}
	
	static private string NATIVE_CALLBACKS = "NativeCallbacks";

	public static string GameName
	{
		get{
			return GetGameName (((BingoApp)objectContainer.GetComponent(typeof(BingoApp))).game);
		}
	}
	
	public override bool LogServer { get { return true; } }

	static private bool initialServerCall = false;
	static private bool appStarted = false;

	/// <summary>
	/// A new list is built on every read, with the entries in the order written here.
	/// </summary>
	public override List<Type> GameComponents {
		get {
			return new List<Type>()
			{ 
				typeof(FacebookComponent),
				typeof(AdsComponent),
				typeof(ViralComponent),
				typeof(PurchasesComponent),
				typeof(BingoTrackingComponent),
				typeof(UpdatePromptComponent),
				typeof(LocalNotificationsComponent),
				typeof(NativeLeaderboardsComponent),
				typeof(GooglePlayServicesComponent),
				typeof(DeeplinkComponent)
			};
		}
	}
	
	public override object[] GameComponentArguments {
		get {
			// The two arguments come in a fixed order: the display name from GetGameName, then the
			// literal callback name.
			return new object[2] {GameName, NATIVE_CALLBACKS};
		}
	}
	
	public override Dictionary<string, Type> DataPaths {
		get {
			// A fresh dictionary is built on every read, mapping the specials path to
			// SpecialsModel.
			var newDictionary = new Dictionary<string, Type>();
			
			newDictionary.Add(SPECIALS, typeof(SpecialsModel));
			
			return newDictionary;
		}
	}

	static private BingoDataHandler bingoDataHandler;

	public static BingoDataHandler Data { get { return bingoDataHandler; } }

	public override void initCustomBackend()
	{
		// Creates the static handler that Data returns, so Data stays null until this method runs.
		bingoDataHandler = new BingoDataHandler(Storage, null);
		if (MonoSingletonInstantiateFromResources<StoreRoot>.Instance == null)
		{
		}
		
		
		if (MonoSingletonInstantiateFromResources<Monolith>.Instance == null)
		{
		}

		if (MonoSingletonSelfGenerating<BackButtonController>.Instance == null)
		{
		}
	}
	
	/// <summary>
	/// EVENT_DATA_READY is posted on every call. UpdatePlayerStats is posted only on the first
	/// call, because appStarted is static and nothing shown resets it.
	/// </summary>
	public override void startApp()
	{
		onI18n();
		NotificationCenter.DefaultCenter.PostNotification(this, EVENT_DATA_READY);

		if(!appStarted)
		{
			appStarted = true;
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
	}
	
	/// <summary>
	/// UpdateData runs before the branch, so observers get the data events first. The initial
	/// component and data setup happens only on the first server update, and later updates call
	/// UpdateComponents instead.
	/// </summary>
	public override void OnServerUpdatedData()
	{
		// Call Update to get the game data
		UpdateData();

		// Call Update on our components that depend on the data from 
		// the server.
		if(initialServerCallDone)
		{
			UpdateComponents();
		}
		else
		{
			initialServerCallDone = true;
			InitialUpdateComponents();
			InitialUpdateData();
		}
	}
	
	static private void InitialUpdateData()
	{


		// The tracker cache is cleared only for returning players, never for new ones.
		if(!Player.isNew)
		{
			Tracker.clearCache();
		}
	}
	
	static private void UpdateData()
    {
		// Publishes data ready events. The scenes should be observing
		// these events and updateing their views accordingly. They 
		// are only interested if data ready was sent by pertinant data.
		NotificationCenter.DefaultCenter.PostNotification(null, EVENT_SERVER_UPDATE);
		NotificationCenter.DefaultCenter.PostNotification(null, EVENT_DATA_READY);

		LocalNotificationsPlugin.Clear();
	}

	public void onI18n()
	{
	}
	/// <summary>
	/// Only Bingo maps to a name; any other value yields null.
	/// </summary>
	static private string GetGameName(GameNames gameName)
	{
		switch(gameName)
		{
		case GameNames.Bingo: return "Bingo";
		}
		return null;
	}
}
