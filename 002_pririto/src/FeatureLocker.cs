/*
 * Holds the list of features gated by level and purchase, and drives every FeatureCreeper through
 * two static events. NotificationCenter messages keep a cached player level. OnDataReady raises
 * the check event with init true, then raises the launch event with the pending featureToLaunch.
 * Level-ups and purchases rerun the checks and queue feature popups through
 * AbstractWindowsManager. LaunchingFeature records a launch request and either hands it to a
 * registered creeper or loads the menu scene. TimelineFeatures builds the list of upcoming
 * unlocks, padded with milestone entries.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class FeatureLocker : MonoBehaviour
{
	public delegate void CheckFeatures( bool init );
	/// <summary>
	/// Raised with init true only from OnDataReady. Creepers then reload their feature data before
	/// checking their locks.
	/// </summary>
	public static event CheckFeatures CheckFeatureCreepers;

	public delegate void LaunchFeatures( string name );
	public static event LaunchFeatures LaunchFeatureCreepers;

	/// <summary>
	/// Filled on the first access of Instance by searching the scene. It stays null when no
	/// FeatureLocker exists.
	/// </summary>
	static FeatureLocker mInstance;

	public string milestoneSpriteName = "gift2";
	public int milestoneLevelGap = 10;
	public bool continuousTimeLine;
	public List<LockedFeature> featureList = new List<LockedFeature>();
	
	public GameObject milestonePrefab;
	public GameObject featurePopUpPrefab;
	Transform rootNode;
	
	decimal milestoneReward = 2000M;
	/// <summary>
	/// Pending launch name shared with FeatureCreeper. It is static, so it survives the Menu_Scene
	/// load, and the creeper that launches clears it.
	/// </summary>
	public static string featureToLaunch = string.Empty;
	
	/// <summary>
	/// Cached copy of App.Player.level, refreshed in Awake, Start, OnDataReady and OnLevelUp.
	/// PlayerLevel and TimelineFeatures read it.
	/// </summary>
	int playerLevel;
	bool justLaunchedFeature;
	bool wasPurchaserBefore;
	List<FeatureCreeper> registeredLaunchCreeps = new List<FeatureCreeper>();
	
	FeatureTimeLine _featureTimeLine;
	
	public static FeatureLocker Instance
	{
		get
		{
			if( mInstance == null )
			{
				mInstance = ( FeatureLocker )FindObjectOfType( typeof( FeatureLocker ) );
			}
			return mInstance;
		}
	}
	
	private FeatureTimeLine featureTimeLine 
	{
		get
		{
			if (null == _featureTimeLine)
			{
				_featureTimeLine = ConnectionlessPopupManager.GetWindow<FeatureTimeLine>();
			}
			
			return _featureTimeLine;
		}
	}
	
	/// <summary>
	/// With no locker or an unknown name, it falls back to defaultUnlockLevel with no purchase
	/// gate. It compares against App.Player.level directly, not the cached level.
	/// </summary>
	public static bool IsFeatureUnlocked( string featureName , int defaultUnlockLevel )
	{
		int unlockLevel = defaultUnlockLevel;
		bool isPurchase = false;
		if (null != FeatureLocker.Instance)
		{
			FeatureLocker.LockedFeature feature = FeatureLocker.Instance.GetFeatureFromName(featureName);
			if (null != feature)
			{
				unlockLevel = feature.unlockLevel;
				isPurchase  = feature.purchaseRequired;
			}
		}
		
		if( isPurchase && !PlayerIsPurchaser )
			return false;
		
		return App.Player.level >= unlockLevel;
	}

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver( this, "OnDataReady" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnLevelUp" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnPurchaseCompleted" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnNoAdsPurchaseCompleted" );
		if( App.Storage != null )
			playerLevel = App.Player.level;
	}

	void Start()
	{
		rootNode = AbstractWindowsManager.Instance.transform;
		if( App.Player != null )
			playerLevel = App.Player.level;
		wasPurchaserBefore = PlayerIsPurchaser;
	}

	void OnDataReady()
	{
		playerLevel = App.Player.level;
		if( CheckFeatureCreepers != null )
			CheckFeatureCreepers( true );
		if( LaunchFeatureCreepers != null )
			LaunchFeatureCreepers( featureToLaunch );
	}

	void OnLevelUp()
	{
		playerLevel = App.Player.level;

		if( CheckFeatureCreepers != null )
			CheckFeatureCreepers( false );

		CheckForPopUps();
	}

	void OnPurchaseCompleted()
	{
		if( CheckFeatureCreepers != null )
			CheckFeatureCreepers( false );

		// Popups for purchase-only features are queued only on the first purchase seen since
		// Start.
		if( !wasPurchaserBefore )
		{
			CheckForPopUps( true );
			wasPurchaserBefore = true;
		}
	}

	void OnNoAdsPurchaseCompleted()
	{
		OnPurchaseCompleted();
	}

	//
	// Utility Functions
	//

	public bool HasFeature( string feature )
	{
		bool hasIt = false;
		foreach( LockedFeature LF in featureList )
		{
			if( LF.featureName == feature )
			{
				hasIt = true;
			}
		}

		return hasIt;
	}

	public LockedFeature GetFeatureFromName( string featureName )
	{
		LockedFeature LF = null;
		for( int i = 0; i < featureList.Count; i++ )
		{
			if( featureList[ i ].featureName == featureName )
			{
				LF = featureList[ i ];
				break;
			}
		}

		return LF;
	}

	//Popup functions
	void CheckForPopUps( bool onPurchase = false )
	{
		// Covers every purchase-gated popup feature the player's level already reaches. If a Game
		// instance exists, only its waiting flag is set instead of showing the popup now.
		if( onPurchase )
		{
			foreach( LockedFeature LF in featureList )
			{
				int playerLevel = App.Player.level;
				if( LF.purchaseRequired && LF.displaysPopUp && playerLevel >= LF.unlockLevel )
				{
					if( Game.getInstance() != null )
					{
						Game.getInstance().isWaitingToShowPurchasedFeature = true;
					}
					else
					{
						showFeaturePopup( LF, 15 );
					}
				}
			}
		}
		else
		{
			// Level-up path: shows popups only for features whose unlock level equals the cached
			// level exactly and whose purchase gate, if any, is met.
			int lastLevel = 0;
			for( int i = 0; i < featureList.Count; i++ )
			{
				LockedFeature LF = featureList[ i ];
				if( LF.unlockLevel == playerLevel && LF.displaysPopUp )
					if( !LF.purchaseRequired || PlayerIsPurchaser )
					{
						showFeaturePopup( LF, 15 );
					}

				if( LF.displaysPopUp && LF.unlockLevel > lastLevel )
					lastLevel = LF.unlockLevel;
			}
		}
	}

	public void ShowFeaturePopup( string featureName, int priority = 15 )
	{
		LockedFeature LF = GetFeatureFromName( featureName );
		showFeaturePopup( LF, priority );
	}

	void showFeaturePopup( LockedFeature LF, int priority = 15 )
	{
		// Created inactive under the windows manager root and moved to z -600. It is then handed
		// to the window queue at the given priority.
		GameObject featurePU = NGUITools.AddChild( rootNode.gameObject, featurePopUpPrefab );
		NGUITools.SetActive(featurePU, false);
		featurePU.transform.localPosition = new Vector3(0f, 0f, -600f);
		FeaturePopUp FP = featurePU.GetComponent<FeaturePopUp>();
		FP.SetUp( LF.featureName, LF.spriteName, LF.spriteAtlas, LF.launchOptions , LF.GetLocalizedInfoFromKey );

		if( !LF.launchOptions )
			AbstractWindowsManager.Instance.AddToQueue( featurePU, priority );
		else
			AbstractWindowsManager.Instance.AddToQueue( featurePU, priority );
	}

	void Update()
	{
		// Editor-only shortcut: releasing B shows the CLUBS popup.
		if( Application.isEditor && Input.GetKeyUp( KeyCode.B ) )
		{
			LockedFeature feature = GetFeatureFromName( "CLUBS" );
			showFeaturePopup( feature, 15 );
		}
	}

	public void LaunchingFeature( string launchName )
	{
		featureToLaunch = launchName;
		justLaunchedFeature = true;
		// When no registered creeper matches, the menu scene is loaded, and creepers there act on
		// featureToLaunch in their Start.
		if( registeredLaunchCreeps.Count > 0 )
		{
			FeatureCreeper launchFeature = FindLaunchFeature( launchName );
			if( launchFeature != null )
				launchFeature.LaunchFeature( launchName );
			else
				BackToMainMenu();
		}
		else
		{
			BackToMainMenu();
		}
	}

	void BackToMainMenu()
	{
		SceneTransitionManager.LoadLevel( "Menu_Scene" );
	}

	FeatureCreeper FindLaunchFeature( string launchName )
	{
		FeatureCreeper creeper = null;
		if( registeredLaunchCreeps.Count > 0 )
			for( int i = 0; i < registeredLaunchCreeps.Count; i++ )
				if( registeredLaunchCreeps[ i ].featureName == launchName )
				{
					creeper = registeredLaunchCreeps[ i ];
					break;
				}

		return creeper;
	}

	public List<FeatureCreeper> RegisteredLaunchCreeps
	{
		get
		{
			return registeredLaunchCreeps;
		}
		set
		{
			registeredLaunchCreeps = value;
		}
	}

	public List<LockedFeature> TimelineFeatures
	{
		get
		{
			List<LockedFeature> list = new List<LockedFeature>();
			for( int i = 0; i < featureList.Count; i++ )
			{
				if( featureList[ i ].unlockLevel > playerLevel && featureList[ i ].onTimeLine )
				{
					list.Add( featureList[ i ] );
				}
			}

			// Padding with milestones up to four entries happens only when continuousTimeLine is
			// set.
			if( list.Count < 4 && continuousTimeLine )
			{
				int favFeatureNeed = 4 - list.Count;
				// Example with a gap of 10: a last listed feature at level 23 gives a threshold of
				// 30, so milestones are added at 30, 40 and so on until the list holds four
				// entries.
				int thresHold = list.Count > 0 ? LevelThresholdFromLevel( list[ list.Count - 1 ].unlockLevel ) : LevelThresholdFromLevel( playerLevel );

				for( int i = 0; i < favFeatureNeed; i++ )
				{
					list.Add( CreateMileStone( thresHold ) );
					thresHold += ( milestoneLevelGap );
				}
			}

			if( list != null )
                list.Sort( delegate ( LockedFeature x, LockedFeature y ) { return x.unlockLevel.CompareTo( y.unlockLevel ); } );

			return list;
		}
	}

	LockedFeature CreateMileStone( int hitLevel )
	{
		// Milestones carry an empty featureName and none of the gating flags, only a level and the
		// milestone sprite.
		return new LockedFeature() 
		{ 
			unlockLevel = hitLevel, spriteName = milestoneSpriteName, featureName = string.Empty 
		};
	}

	int LevelThresholdFromLevel( int lvl )
	{
		// Rounds up to the next multiple of milestoneLevelGap, always strictly above the input: 23
		// gives 30, and 30 gives 40. The gap is the modulus, so it must be nonzero.
		return lvl + ( milestoneLevelGap - ( lvl % milestoneLevelGap ) );
	}

	//
	// Player Utilities
	//
	public static bool PlayerIsPurchaser
	{
		get
		{
			// Any positive TotalPurchase counts as a purchaser.
			return ( App.Player.TotalPurchase > 0f );
		}
	}

	public int PlayerLevel
	{
		get
		{
			return playerLevel;
		}
	}

	public bool JustLaunchedFeature
	{
		get
		{
			return justLaunchedFeature;
		}
	}
	
	//
	// Locked Feature
	//
	[Serializable]
	public class LockedFeature
	{
		public enum InfoKey
		{
			NONE,
			COUPONS,
			DAILYGOALS,
			HAPPYHOUR,
			LEADERBOARDS,
			SCRAPBOOKS,
			TOURNAMENTS,
			HIGHROLLER,
			CLUBS,
		}

		public UIAtlas spriteAtlas;
		public int unlockLevel;
		public bool purchaseRequired;
		public bool displaysPopUp;
		public bool launchOptions;
		public string featureName = string.Empty;
		public string spriteName = string.Empty;
		public InfoKey localizeInfoKey;

		public bool onTimeLine; // Whether feature will be showed on timeline

		string couponsInfo = "[00f6ff]Coupons:[-] Save money on Credits by using Coupons.";
		string dailyGoalsInfo = "[00f6ff]Daily Goals:[-] Complete the Daily Goals for a big Credit prize. New Daily Goals every day!";
		string happyHourInfo = "[00f6ff]Happy Hour:[-] Play during Happy Hour to get special benefits.";
		string leaderboardInfo = "[00f6ff]Leaderboards:[-] Earn the most winnings and compete against players all over the world.";
		string scapbookInfo = "[00f6ff]Scrapbooks:[-] Complete Scrapbooks to earn Credit rewards. Use Keys to unlock scapbooks pieces.";
		string tournamentInfo = "[00f6ff]Tournaments:[-] Compete for huge prize pools by playing in Tournaments.";
		string highRollerInfo = "[00f6ff]High Roller:[-] Bet up to 300,000! Min bet for each slot is 100!";
		string clubInfo = "[00f6ff]Clubs:[-] Work together with your Club to earn free credits.";

		/// <summary>
		/// Returns the fixed text for each key except CLUBS, which goes through Localization with
		/// that text as the fallback. NONE yields an empty string.
		/// </summary>
		public string GetLocalizedInfoFromKey
		{
			get
			{
				string str = string.Empty;
				switch( localizeInfoKey )
				{
				case InfoKey.COUPONS:
					str = couponsInfo;
					break;
				case InfoKey.DAILYGOALS:
					str = dailyGoalsInfo;
					break;
				case InfoKey.HAPPYHOUR:
					str = happyHourInfo;
					break;
				case InfoKey.LEADERBOARDS:
					str = leaderboardInfo;
					break;
				case InfoKey.SCRAPBOOKS:
					str = scapbookInfo;
					break;
				case InfoKey.TOURNAMENTS:
					str = tournamentInfo;
					break;
				case InfoKey.HIGHROLLER:
					str = highRollerInfo;
					break;
				case InfoKey.CLUBS:
					str = Localization.Localize( "feature_locker_clubs" , "[00f6ff]Clubs:[-] Work together with your Club to earn free credits.");
					break;
				}
			
				return str;
			}
		}
	}
}
