using UnityEngine;

/// <summary>
/// Persistent singleton across scenes. A second instance destroys itself, so observers are
/// registered only once.
/// </summary>
public class EventsController : MonoBehaviour
{
	bool eventAvailable = true;
	int eventsShownCount = 0;
	private static bool check=false;
	private static bool created=false;
	private static bool dataLoaded=false;
	void Awake()
	{		
		if(!created){
			DontDestroyOnLoad(gameObject);
			NotificationCenter.DefaultCenter.AddObserver( this, "OnEventsDataLoaded" );
			NotificationCenter.DefaultCenter.AddObserver( this, "OnEventsAssetLoaded" );
			NotificationCenter.DefaultCenter.AddObserver( this, "CheckUnshownEventsLogicAndShow" );
			NotificationCenter.DefaultCenter.AddObserver( this, "AnEventHasEnded" );
			NotificationCenter.DefaultCenter.AddObserver( this, "OnDataReady" );
			created = true;
		}else{
			Destroy(gameObject);
		}
	}
	
	void Start()
	{
	}
	
	//called when player goes from game to firstscene
	//used to reset dataLoaded so events popup appears during transition back to menu scene
	void OnLevelWasLoaded ()
	{
		// Clearing this makes tryShowEvents wait for fresh event data after each scene load before
		// showing event popups again.
		dataLoaded = false;
	}
	
	void OnDataReady( )
	{
		tryShowEvents( );
	}
	
	void OnEventsDataLoaded( )
	{
		dataLoaded = true;
		tryShowEvents( );
	}
	
	void OnEventsAssetLoaded( )
	{
		if ( CurrentEventsAreLoaded( ) )
		{
			tryShowEvents( );
		}
	}
	
	//check assetbundles for all current events
	bool CurrentEventsAreLoaded()
	{
		for (int i = 0; i < MonoSingleton<GameEventsManager>.Instance.getActiveEvents().Count; i++)
		{
			if (MonoSingleton<GameEventsManager>.Instance.getActiveEvents()[i].type == GameEvent.Type.MultiBingo &&
				!LocationAssetManager.IsDownloaded("multiBingoEvent"))
			
			{
				return false;
			}
			if (MonoSingleton<GameEventsManager>.Instance.getActiveEvents()[i].type == GameEvent.Type.Blackout &&
			    !LocationAssetManager.IsDownloaded("blackoutEvent"))
			{
				return false;
			}
			if (MonoSingleton<GameEventsManager>.Instance.getActiveEvents()[i].type == GameEvent.Type.Turkey &&
			    !LocationAssetManager.IsDownloaded("turkeyEvent"))
			{
				return false;
			}
			if (MonoSingleton<GameEventsManager>.Instance.getActiveEvents()[i].type == GameEvent.Type.BirthdayParty &&
			    !LocationAssetManager.IsDownloaded("birthdayEvent"))
			{
				return false;
			}
		}
		return true;
	}
	
	void tryShowEvents( )
	{
		// Shows events only in the menu scene, after the data and every active event's asset
		// bundle are ready, and once: check is set as they start, so the next shows only when a
		// popup closes.
		if ( CurrentEventsAreLoaded( ) && dataLoaded && !check && SceneTransitionManager.transitTo != SceneTransitionManager.Scene.NONE && Application.loadedLevelName == "Menu_Scene" )
		{
			check = true;
			CheckUnshownEventsLogicAndShow();
		}
	}
	
	void CheckUnshownEventsLogicAndShow()
	{
		// Each call shows the next event not yet shown and advances the count.
		if (MonoSingleton<GameEventsManager>.Instance.getActiveEvents().Count > 0 && eventsShownCount < MonoSingleton<GameEventsManager>.Instance.getActiveEvents().Count && eventsShownCount >= 0)
		{
			ConnectionlessPopupManager.GetWindow<EventsStartPopup>( ).ShowPopup( MonoSingleton<GameEventsManager>.Instance.getActiveEvents()[ eventsShownCount ], 128 );			
			eventsShownCount++;
			eventAvailable = true;
		}
		else
		{
			endCheckUnshownEvents();
		}
	}
	
	void endCheckUnshownEvents()
	{
		if (eventAvailable)
		{
			LocationsController.Instance.TryUpdatingSpecialRoomCarousel();
		}
	}
			
	/// <summary>
	/// Keeps the count in line with the shrinking active list, so the index stays valid.
	/// </summary>
	void AnEventHasEnded()
	{		
		eventsShownCount--;
	}

	//Events ==========================================================================================================
	//rewards are named after each item, not rank
	public static string localizedRewardName(GameEvent gameEvent, int index)
	{
		switch (gameEvent.type)
		{
			case GameEvent.Type.MultiBingo:
			case GameEvent.Type.Blackout:
			case GameEvent.Type.Turkey:
				switch(index)
				{
					case 0:
						return Localization.Localize("bronze", "BRONZE");
					case 1:
						return Localization.Localize("silver", "SILVER");
					case 2:
						return Localization.Localize("gold", "GOLD");
					case 3:
						return Localization.Localize("platinum", "PLATINUM");
					default:
						break;
				}
				break;
			case GameEvent.Type.BirthdayParty:
				return string.Format(Localization.Localize("party_upper", "PARTY {0}"), index + 1);
			default:
				break;
		}
		return string.Empty;
	}

	/// <summary>
	/// Gives the unlocalized key for the same tiers; indices outside 0 to 3 return an empty string.
	/// </summary>
	public static string getRewardName(int index)
	{
		switch(index)
		{
			case 0:
				return "bronze";
			case 1:
				return "silver";
			case 2:
				return "gold";
			case 3:
				return "platinum";
			default:
				break;
		}
		return string.Empty;
	}
}
