/*
 * Acts as the persistent root MonoBehaviour. The first instance to wake survives scene loads,
 * builds the shared managers and player data, and creates components from the types and
 * constructor arguments a subclass supplies. Components whose RunInMainThread is false run
 * initAsynchronous on a thread that is joined at once. The rest are queued and receive
 * initializeOnMainThread from a coroutine, spaced several frames apart. Static methods then pass
 * server updates, start and pause events to every component in list order, and static properties
 * lazily fetch the serialized configs from the first App found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using PathologicalGames;
using pririto.net;
using pririto.storage;
using UnityEngine;

public class App : MonoBehaviour {

    // Json Resources keys
    public const string KNOBS = "knobs";
    public const string VERSIONS = "versions";
    public const string USERS = "users";
    public const string CURRENCIES = "currencies";
    
    // State booleans
    protected static bool initialServerCallDone;
    protected static bool appStarted;

    // AppComponents references
    protected static List<AppComponent> components;
    
    // Monoton memory storage for references
	public static bool created;
    protected static GameObject objectContainer;	

    // Program instances 
    private static StorageManager storageManager;
    private static JsonApiRequester networkManager;
    private static TrackerManager trackerManager;
    private static InAppPurchasesManager inAppPurchasesManager;
    private static DefaultDataHandler dataHandler;

    // Instances for custom game sub-classing
    [SerializeField] Player playerData;
    private static Player player;

    [SerializeField] ApplicationConfig appConfig;
    private static ApplicationConfig config;

    // Return codes of PlayerProperties.BuyItem.
    public static class Data { public enum Responses { NotEnoughFunds = 0, DaubBought = 1 } }

    [SerializeField] AdjustConfig adjustConfig;
    private static AdjustConfig currentAdjustConfig;

    [SerializeField] StoreConfig storeConfig;
    private static StoreConfig currentStoreConfig;

    [SerializeField] SavedGameProxy savedGame;
    private static SavedGameProxy currentSavedGame;

	public SpawnPool nguiPool;
	[SerializeField] private GUIStyle theStyle = new GUIStyle();

    private static string iOSLoadingTime = "0";

	/// <summary>
	/// Returns the first component in list order whose type equals tipo or derives from it, and
	/// null when the list is missing or empty. Interfaces never match, because IsSubclassOf only
	/// walks base classes.
	/// </summary>
	public static AppComponent GetComponent(Type tipo) {
		if(components == null || components.Count == 0)
			return null;
		foreach(AppComponent comp in components) {		    
			if(comp.GetType() == tipo || comp.GetType().IsSubclassOf(tipo))
				return comp;
		}
		return null;
	}

    /// <summary>
    /// Reads the field set in Awake, not the lazy ObjectContainer property, so this throws if
    /// called before any App has woken.
    /// </summary>
    public static App GetMainGameComponent () {
        return objectContainer.GetComponent<App>();
    }
	
	public virtual bool LogServer { get {return true; } }

    // Abstract getter to return the array of classes that will be initialized
    public virtual List<Type> GameComponents { get { return new List<Type>(); } }

    // Abstract getter to return the arguments passed to each component constructor
    public virtual object[] GameComponentArguments { get { return new object[0]; } }    

    // Abstract getter to return the dictionary of data paths and required localization
    public virtual Dictionary<string, Type> DataPaths { get {return new Dictionary<string, Type>(); } }

    // Default data paths to be initialized in any case
    private Dictionary<string, Type> DefaultDataPaths { get {
        
        // Only knobs is registered here; initMainModules passes this together with the subclass's
        // DataPaths to the storage manager.
        Dictionary<string, Type> newObject = new Dictionary<string, Type>();
        newObject.Add(KNOBS, typeof(KnobsModel));
        return newObject;
    } }

    void Start () {
        startApp ();
        ServerHandler.Instance.RequestDataFlush(false);
        sendTimer ();
    }

    private void sendTimer () {
        AndroidJavaClass pluginClass = new AndroidJavaClass("com.pririto.plugins.GoogleAnalyticsPlugin");
        AndroidJavaObject plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
        plugin.Call("sendTimeToGA");
    }

    public static string IOSLoadingTime {
        get { return iOSLoadingTime; }
    }

    /// <summary>
    /// The first App sets created and becomes objectContainer. It is detached from its parent
    /// because DontDestroyOnLoad only keeps root objects. Any later App on a different object
    /// destroys itself, which leaves a single root across scene loads.
    /// </summary>
    void Awake () {
        if (!created) {
			DontDestroyOnLoad (base.gameObject);
			base.transform.parent = null;
            objectContainer = base.gameObject;
			NotificationCenter.DefaultCenter.AddObserver(this, "OnServerResponded");
			created = true;

            // The order matters: player data, then managers, then components. This way Storage,
            // ApiRequester and the other managers exist before any component constructor or
            // initAsynchronous runs.
            playerData.Initialize();
            initMainModules();
			awakeApp();
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

		} else if (base.gameObject != objectContainer) {
            Destroy(base.gameObject);
		}
	}

    public void OnServerResponded (Notification notif) {
        OnServerUpdatedData();
    }

    private void awakeApp () {
        // components is static, so the list is built only once per process.
        if(components != null) return;
        components = new List<AppComponent>();
        List<AppComponent> InitMT = new List<AppComponent>();
		foreach (Type tipo in GameComponents) {			
			// Every type receives the same GameComponentArguments, so each listed type needs a
			// constructor that accepts them, such as (gameName, gameObjectName) here. A type that
			// is not an AppComponent comes back null and throws at RunInMainThread.
			AppComponent component = Activator.CreateInstance(tipo, GameComponentArguments) as AppComponent;
            // Join blocks Awake until initAsynchronous returns, so these components initialize one
            // at a time in list order.
            if (!component.RunInMainThread) {
                Thread initAsync = new Thread(component.initAsynchronous);
                initAsync.Start();
                initAsync.Join();
            }
            else
            {
                InitMT.Add(component);
            }
        }

        this.StartCoroutine(LoadComponentsInMT(InitMT));
    }

    /// <summary>
    /// Waits for one frame end before the first component and three frame ends after each one,
    /// which spreads the main-thread inits across frames.
    /// </summary>
    IEnumerator LoadComponentsInMT(List<AppComponent> componentsInMT)
    {
        yield return new WaitForEndOfFrame();
        foreach (AppComponent component in componentsInMT)
        {
            component.initializeOnMainThread();
            yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
        }
    }
    
    /// <summary>
    /// components stays null until awakeApp runs, so calling this earlier throws.
    /// </summary>
    public static void AddComponent(AppComponent component)
    {
        components.Add(component);
    }
	
	/// <summary>
	/// Each broadcast walks components with foreach, so a callback that adds a component through
	/// AddComponent makes the loop throw.
	/// </summary>
	public static void UpdateComponents() {
		foreach (AppComponent component in components) {
			component.onServerUpdate();
		}
	}
	
	public static void InitialUpdateComponents() {
		foreach (AppComponent component in components) {
			component.onInitialServerUpdate();
		}
	}
	
	public static void startComponents() {
		foreach (AppComponent component in components) {
			component.onStartUpdate();
		}
	}
	
	public static void pauseComponents(bool pauseStatus) {
		foreach (AppComponent component in components) {
			component.onApplicationPause(pauseStatus);
		}
	}	

    /// <summary>
    /// Requests a data flush on every scene load. A duplicate App destroys itself, while the root
    /// runs startApp again.
    /// </summary>
    void OnLevelWasLoaded(){
        ServerHandler.Instance.RequestDataFlush(false);

        if (objectContainer != this.gameObject) {
            Destroy (this.gameObject);
        } else {            
            startApp ();
        }
    }

    // Abstract method to be initialized in Start
    public virtual void startApp() { }

    public virtual void initCustomBackend() { }

    // Abstract callback to be triggered after all server updates
    public virtual void OnServerUpdatedData () { }

    /// <summary>
    /// On pause, the flush is requested with true before components are told. On resume, components
    /// are told first, the player is marked not new, and purchases are set up again. The key comes
    /// from androidPlatform: "google" picks googlePlayKey, and any other value picks bluestacksKey.
    /// </summary>
    void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus) ServerHandler.Instance.RequestDataFlush(true);
        pauseComponents(pauseStatus);
		if(!pauseStatus) {
			if(Player != null) Player.isNew = false;
            string googleKey = Config.Key("androidPlatform") == "google" ? Config.Key("googlePlayKey") : Config.Key("bluestacksKey");
            Purchases.Init(googleKey);
        }
    }


    /// <summary>
    /// Each manager is built only while its static field is still null, so a second call keeps the
    /// existing instances; initCustomBackend still runs on every call.
    /// </summary>
    protected void initMainModules () {
        if (networkManager == null) {
			networkManager = new JsonApiRequester(Config.GetServerURL(), LogServer);
        }

        if (storageManager == null) {
            storageManager = new StorageManager(Config.ResourcesDataPath);
            storageManager.initialize(DefaultDataPaths, DataPaths);            
        }

        if (trackerManager == null) {
            trackerManager = TrackerManager.Instance;
        }

        if(inAppPurchasesManager == null) {
            inAppPurchasesManager = InAppPurchasesManager.Instance;
        }

        if (dataHandler == null) {
            dataHandler = new DefaultDataHandler(storageManager, null);
        }
        
        initCustomBackend();
    }

    /// <summary>
    /// Falls back to the first App in the scene when Awake has not set the field yet.
    /// </summary>
    protected static GameObject ObjectContainer {
        get {
            if(objectContainer == null) {
                objectContainer = FindObjectOfType<App>().gameObject;
            }
            return objectContainer;
        }
    }

    public static StorageManager Storage {
        get { return storageManager;  }
    }

    public static JsonApiRequester ApiRequester {
        get { return networkManager; }
    }

    public static TrackerManager Tracker {
        get{ return trackerManager; }
    }

    public static InAppPurchasesManager Purchases {
        get { return inAppPurchasesManager; }
    }
    
    public static DefaultDataHandler DataHandler {
        get { return dataHandler; }
    }

    /// <summary>
    /// This getter and the config getters below take a serialized field from the first App found
    /// and cache it. FindObjectOfType returns null when no App is active, which makes them throw.
    /// </summary>
    public static Player Player {
        get {
            if(player == null) {
                player =  FindObjectOfType<App>().playerData;
            }
            return player;
        }
    }

    public static ApplicationConfig Config {        
        get {
            if(config == null) {
                config = FindObjectOfType<App>().appConfig;
            }
            return config;
        }
    }

    public static AdjustConfig AdjustConfig {
        get {
            if(currentAdjustConfig == null) {
                currentAdjustConfig = FindObjectOfType<App>().adjustConfig;
            }
            return currentAdjustConfig;
        }
    }

    public static StoreConfig StoreConfig {        
        get {
            if(currentStoreConfig == null) {
                currentStoreConfig = FindObjectOfType<App>().storeConfig;
            }
            return currentStoreConfig;
        }
    }

    /// <summary>
    /// Unlike the other getters, this one fetches a SavedGameProxy component on the App's object
    /// rather than a serialized field.
    /// </summary>
    public static SavedGameProxy SavedGame {
        get {
            if(currentSavedGame == null) {
                currentSavedGame = FindObjectOfType<App>().gameObject.GetComponent<SavedGameProxy>();
            }
            return currentSavedGame;
        }
    }
	
	void OnGUI() {
    }
}
