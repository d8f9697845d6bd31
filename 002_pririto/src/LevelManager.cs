/*
 * Owns the list of slot machine levels and which level is current, and drives the transition into
 * the game scene. Awake snapshots the inspector list into builtInLevels, then RebuildLevelsList
 * parses each level's dates and filters out levels that cannot be shown. SetCurrentLevel pushes
 * the chosen level's price, machine type and jackpot settings into SlotsEngine and SlotsLiteGame,
 * then has LevelAtlasLoader swap in its art. StartTransitionToLevel fades the screen to the level
 * colour and schedules the scene load. The static helpers answer availability, expiry, novelty and
 * colour questions by level name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof(LoadLastLevelInEditor))]
public class LevelManager : MonoBehaviour {
	
	/// <summary>
	/// Shared by every LevelManager because it is static, so the selected level survives a scene
	/// reload.
	/// </summary>
	private static LevelDefinition _currentLevel;
	private static LevelDefinition _lastLevel;
	
	public bool lockLevelsFromServerData;
	
	public bool manualLoad = false;
	public LevelDefinition[] levels;
	
	[HideInInspector]
	public LevelDefinition[] builtInLevels;
	
	public UITexture loadScreen;
	public UISprite fullScreenFade;
	private LevelAtlasLoader levelAtlasLoader;
	
	public UIPanel gameTitlePanel;
	public UILabel gameTitleLabel;
	public UITweener[] tweensToReverseOnLevelLoad;
	public Transform[] activateOnLevelLaunch;
	public WinMessage lockedMessage;
	public GameObject machineInfoPanel;
	public UILabel machineInfoPriceLabel;
	public UILabel machineInfoLinesLabel;
	
	private LoadLastLevelInEditor loadLastLevelInEditor;
	
	[Tooltip("The filename of game scene")]
	public string sceneToLoad = "SlotsGame";
	
	/// <summary>
	/// Stays at -1 until RemoveUnavailableMachinesFromLevelsList records the pre-filter count.
	/// </summary>
	private int _allLevelsCount = -1;
	
	/// <summary>
	/// 	The minimum number of levels to allow on the main menu,
	/// 	if there are less than this it will backfill with placeholders
	/// 	until downloadable machines fill finish and fill in the array.
	/// </summary>
	[Tooltip("The minimum number of levels to allow on the main menu, if there are less than this it will backfill with placeholders until downloadable machines fill finish and fill in the array")]
	[SerializeField]
	private int minimumLevels = 7;
	
	[Tooltip("A List of names that game will download, so we can display the gamelogos that are built into the client. New download machines don't need to be on this, they will use a generic placeholder if they are not on this list")]
	public string[] predictedDownloadNames;
	/// <summary>
	/// Advances on each GetNextPredictedDownloadName call and is never reset, so each predicted
	/// name is handed out once.
	/// </summary>
	private int predictedDownloadNameIndex = 0;
	
	public bool fadeFromLastLevelColor = true;
	public float loadLevelDelay = 0.33f;

	public static string previousLevelPlayed = string.Empty;
	
	/// <summary>
	///   The current level player is playing or about to play.
	/// </summary>
	/// <value>The current level.</value>
	public static LevelDefinition CurrentLevel
	{
		// On first read this falls back to the editor's last-played level or levels[0]. It stores
		// that level before calling SetCurrentLevel, so the field is set even when SetCurrentLevel
		// returns early for a missing player.
		get
		{
			if(_currentLevel == null)
			{
				_currentLevel = GetDefaultLevel();
				Instance.SetCurrentLevel(_currentLevel, false);
			}
			return _currentLevel;
		}
		set
		{
		  _currentLevel = value;
		}
	}
	
	/// <summary>
	///   The previous level player was playing before the current level loaded.
	/// </summary>
	/// <value>The last level.</value>
	public static LevelDefinition LastLevel
	{
		get { return _lastLevel; }
	}
	
	/// <summary>
	///   The current level name
	/// </summary>
	/// <value>The name of the current level name.</value>
	public static string currentLevelName
	{
		get { return CurrentLevel.levelName; }
	}
	
	/// <summary>
	/// Gets the total count of all available levels, regardless if those levels may be remotely 
	/// hidden because of version[upgrade] or date / time.
	/// 
	///  Useful for displaying things like total available stats / wins per machine or for 
	///  overall acievements.
	/// </summary>
	/// <value>The all levels count.</value>
	public int allLevelsCount
	{
		get
		{
			// Before filtering this reports the current array length; after filtering it keeps
			// reporting the original, larger count.
			if (_allLevelsCount == -1)
			{
				// then it hasnt been set, 
				return levels.Length;
			}
			else 
			{
				return _allLevelsCount;
			}
			
		}
	}
	
	private static LevelManager _instance;
	
	public static LevelManager Instance
	{
		// Runs FindObjectOfType on every access. If no manager exists it instantiates the per-game
		// prefab from Resources, so reading Instance can create a new manager.
		get
		{
			_instance = FindObjectOfType(typeof(LevelManager)) as LevelManager;
			
			if(_instance == null)
			{
				GameObject go = LevelManager.GetLevelManagerPrefab();
				if( go != null )
				{
					GameObject levelManagerGameObject = Instantiate(go) as GameObject;
					
					if(levelManagerGameObject != null )
					{
						_instance = levelManagerGameObject.GetComponent<LevelManager>();
					}
				}
			}
			
			return _instance;
		}
	}

	private SlotsEngine slotsEngine;

	public static GameObject GetLevelManagerPrefab()
	{
		return Resources.Load("game/"+SlotsLiteConstants.getGame()+"/LevelManager_"+SlotsLiteConstants.getGame(), typeof(GameObject)) as GameObject;
	}

	public void Awake()
	{
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance; 

		// This copy is taken before RebuildLevelsList shrinks levels, so ResetLevelsListToBuiltIn
		// can restore the full inspector list later.
		builtInLevels = new LevelDefinition[levels.Length];
		System.Array.Copy(levels, builtInLevels, levels.Length);

		RebuildLevelsList();
	}


	public void RebuildLevelsList()
	{
		// SetupTimeDate must run before filtering because it sets enabled, which turns off levels
		// released 21 or more days ahead. The filter below reads that flag.
		foreach (LevelDefinition level in levels)
		{
			level.SetupTimeDate();
		}

		// The filter is skipped only in the editor with showHiddenLevelsInEditor set; builds
		// always filter.
		if(Application.isEditor == false || showHiddenLevelsInEditor == false)	//false = makes sure EDITOR can show all hidden levels
		{
			LevelManager.Instance.RemoveUnavailableMachinesFromLevelsList();
		}


	}
	
	public void Start()
	{		
		if(loadScreen != null)
		{  NGUITools.SetActive(loadScreen.gameObject, false); }
		
		if(fullScreenFade != null)
		{  
			NGUITools.SetActive(fullScreenFade.gameObject, true); 
		
			// The fade starts fully opaque in the current level's reel colour. It then fades to
			// transparent over loadLevelDelay after a quarter of it, e.g. 0.33 s starting 0.0825 s
			// in.
			if(fadeFromLastLevelColor && CurrentLevel != null)
			{
				fullScreenFade.color = CurrentLevel.reelsBG;
			}
			
			fullScreenFade.color = new Color(fullScreenFade.color.r, fullScreenFade.color.g, fullScreenFade.color.b, 1);
			
			TweenAlpha tal = TweenAlpha.Begin(fullScreenFade.gameObject, loadLevelDelay, 0) as TweenAlpha;
			tal.delay = loadLevelDelay/4;
		} 
		
		if(gameTitlePanel != null)
		{
			NGUITools.SetActive(gameTitlePanel.gameObject, false); 
		}
		
		if(Application.isEditor && SlotsLiteGame.currentScene == SlotsLiteGame.GameScenes.game)
		{
			SaveLastLevel();
		}
	}
	
	public void SaveLastLevel()
	{
		if(loadLastLevelInEditor != null && CurrentLevel != null)
		{
			loadLastLevelInEditor.SaveLastLevel(CurrentLevel.levelName);
		}
	}
	
	public void SetCurrentLevel(LevelDefinition level, bool setLastLevel = true)
	{
		int levelNum = GetLevelIndex(level.levelName);
		SetCurrentLevel(levelNum, setLastLevel);
	}
	
	public void SetCurrentLevel(string level, bool setLastLevel = true)
	{
		int levelNum = GetLevelIndex(level);
		SetCurrentLevel(levelNum, setLastLevel);
	}
	
	/// <summary>
	/// The index is not range-checked. Unknown names arrive here as 0 because GetLevelIndex falls
	/// back to the first level.
	/// </summary>
	public void SetCurrentLevel(int level, bool setLastLevel = true)
	{
		if(App.Player == null)
		{ return; }

		if(setLastLevel == true)
		{
		  _lastLevel = levels[level];
		}
		
		// CurrentLevel must be assigned before the engine setup and LoadAtlases, because both read
		// LevelManager.CurrentLevel rather than the index.
		CurrentLevel = levels[level];	
		
		Dictionary<string, object> attributes = new Dictionary<string, object>();
		attributes.Add("Slot",currentLevelName);
		if (App.Player.isNew == true)
		{
			Dictionary<string, object> attrsNew = new Dictionary<string, object>();
			attrsNew.Add("Count","1");

			App.Tracker.track(Events.SLOT_SELECTED_FTUX + " "+currentLevelName, attrsNew, false);
			App.Tracker.track(Events.SLOT_SELECTED_FTUX, attributes, false);
		}		
		SlotsLiteGame.progressiveJackPot = levels[level].progressiveJackPot;
		SlotsLiteGame.jackpotSeed = levels[level].jackpotSeed;
		
		
		if(slotsEngine == null)
		{
			slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance; 
		}

		// High roller mode overrides every level's price with a fixed base of 100.
		decimal baseprice = (HighRollerManager.isEnabled) ? 100 : (decimal)CurrentLevel.price;
		
		slotsEngine.SetMachine(CurrentLevel.machineType, baseprice);
		
		slotsEngine.hasPowerSpins = CurrentLevel.hasPowerSpins;
		
		slotsEngine.hasKeys = SlotsLiteConstants.getGame() == SlotsLiteConstants.GameNames.SlotsHeaven;
		slotsEngine.hasBibleJackpot = SlotsLiteConstants.getGame() == SlotsLiteConstants.GameNames.BibleSlots;
		
		SlotsLiteGame.levelNo = level;
		SlotsLiteGame.levelName = currentLevelName;
		
		LevelAtlasLoader.Instance.LoadAtlases();
	}

	public void StartTransitionToLevel()
	{
		// Cancelling first keeps repeated taps from queueing several scene loads or subtitle pops.
		base.CancelInvoke();
		base.Invoke("LoadLevelDelayed", loadLevelDelay+0.1f);
		LevelAtlasLoader.loadedFromMenu = true;

		if(loadScreen != null)
		{ NGUITools.SetActive(loadScreen.gameObject, true); }
		
		if(fullScreenFade != null)
		{
			NGUITools.SetActive(fullScreenFade.gameObject, true); 
			fullScreenFade.color = CurrentLevel.reelsBG;
			fullScreenFade.color = new Color(fullScreenFade.color.r, fullScreenFade.color.g, fullScreenFade.color.b, 0);
			
			// With the default 0.33 s delay, the fade to opaque starts at 0.11 s and ends at 0.275
			// s, before the scene load fires at 0.43 s.
			TweenAlpha tal = TweenAlpha.Begin(fullScreenFade.gameObject, loadLevelDelay/2, 1) as TweenAlpha;
			tal.delay = loadLevelDelay/3;
			
			tal.ignoreTimeScale = false;
		}
		
		if(machineInfoPanel != null && machineInfoPriceLabel != null)
		{
			NGUITools.SetActive(machineInfoPanel, true);
		
			decimal baseprice = slotsEngine.machinePrice;  
			machineInfoPriceLabel.text = baseprice.ToString(SlotsLiteGame.numberFormat);
			
			if(machineInfoLinesLabel != null)
			{
				machineInfoLinesLabel.text = slotsEngine.machine.numberOfLines.ToString();
			}
		}
		
		// The localized title subtitle is only shown for languages other than English.
		if(gameTitlePanel != null && Localization.instance.currentLanguage != "en")
		{
			base.Invoke("ShowGameTitleSubtitle", loadLevelDelay/2);
		}
		
		foreach(UITweener tween in tweensToReverseOnLevelLoad)
		{
			if(tween != null)
			{
				tween.delay = 0f;
				tween.duration = loadLevelDelay/2;
				// Playing with false runs each tween backwards to its start state over half the
				// load delay.
				tween.Play(false);
			}
		}
		
		foreach(Transform t in activateOnLevelLaunch)
		{
			if(t != null)
			{
				NGUITools.SetActive(t.gameObject, true);
			}
		}
	}
	
	public int GetLevelIndex(string levelName)
	{
		for(int i = 0; i < levels.Length; i++)
		{
			if(levels[i].levelName == levelName)
			{
				return i;
			}
		}
		// An unmatched name returns 0, which callers cannot tell apart from a real match on the
		// first level.
		return 0;
	}
	
	public LevelDefinition GetLevelDefinition(string levelName)
	{
		for(int i = 0; i < levels.Length; i++)
		{
			if(levels[i].levelName == levelName)
			{
				return levels[i];
			}
		}
		// Never returns null for an unknown name; it returns the first level instead.
		return levels[0];
	}
	
	public static LevelDefinition GetDefaultLevel()
	{
		LevelDefinition levelDefinition = Instance.GetLastLevelInEditor();

		return levelDefinition;
	}
	
	public LevelDefinition GetLastLevelInEditor()
	{
       // LoadLastLevelInEditor is attached through RequireComponent, so this lookup normally finds
       // it.
       if (loadLastLevelInEditor == null)
		  loadLastLevelInEditor = GetComponent<LoadLastLevelInEditor>() as LoadLastLevelInEditor;
		
		if(loadLastLevelInEditor != null)
		{
			string s = loadLastLevelInEditor.GetLastLevel();
			LevelDefinition temp = null;
			// An empty saved name skips the lookup, and an unknown name resolves to levels[0]
			// through GetLevelDefinition.
			if(s != string.Empty)
			{
				temp = GetLevelDefinition(s);
			}
			
			if(temp != null)
				return temp;
		}
		
		return levels[0];
	}
	
	public void ShowGameTitleSubtitle()
	{
		NGUITools.SetActive(gameTitlePanel.gameObject, true);
		
		gameTitleLabel.text = Localization.Localize(currentLevelName, string.Empty);
		gameTitlePanel.alpha = 0;
		
		TweenAlpha.Begin(gameTitlePanel.gameObject, 0.15f, 1);
	}
	
	public void LoadLevelDelayed()
	{
		transform.parent = null;
		
		SLCWrapper.LoadLevel(sceneToLoad);
	}
	#region STATIC MACHINE SLOT INFORMATION
	
	/// <summary>
	/// Same lookup as GetLevelDefinition, but it goes through Instance on each iteration, so it may
	/// locate or create the manager.
	/// </summary>
	public static LevelDefinition getLevelDefinition(string levelName)
	{
		for(int i = 0; i < LevelManager.Instance.levels.Length; i++)
		{
			if(levelName == Instance.levels[i].levelName)
			{
				return Instance.levels[i];
			}
		}
		return Instance.levels[0];
	}

	public static bool isMachineAvailable(string levelName)
	{
		return isMachineAvailable(getLevelDefinition(levelName));	

	}

	public static bool isMachineAvailable(LevelDefinition level)
	{
		// Compares against local time, and only a timed release still in the future counts as
		// unavailable.
		if (level.isTimedRelease && DateTime.Now <= level.releaseDateTime)
		{
			return false;
		}
		else 
			return true;
	}
	
	public static bool isMachineExpired(string levelName)
	{
		return isMachineExpired(getLevelDefinition(levelName));	
	}
	public static bool isMachineExpired(LevelDefinition level)
	{
		if (level.isLimitedTime && DateTime.Now >= level.expirationDateTime)
		{
			return true;
		}
		return false;
	}
	
	public static int getDaysRemaining(string levelName)
	{
		return getDaysRemaining(getLevelDefinition(levelName));	
	}
	
	public static int getDaysRemaining(LevelDefinition level)
	{
		// TimeSpan.Days truncates, so adding 1 counts a partial day, e.g. 2.5 days left gives 2 +
		// 1 = 3.
		return 1 + level.expirationDateTime.Subtract(System.DateTime.UtcNow).Days;
	}
	
	//some machines that are available but marked as new for awhile, can show them as new badged
	public static bool isMachineNew(string levelName)
	{
		return isMachineNew(getLevelDefinition(levelName));	
	}
	
	public static bool isMachineNew(LevelDefinition level)
	{
		var dd = level.releaseDateTime.Subtract(System.DateTime.UtcNow).Days;
		// A level counts as new from its release until just under 14 whole days later, e.g. 13.9
		// days ago gives -13 and is new, while 14.2 days ago gives -14 and is not.
		if(dd > -14 && dd <= 0)
		{
			return true;
		}
		else 
		{
			return false;
		}
		
		
	}
	
	static public string getNewlyUnlockedMachine(int playerLevel)
	{
		for(int i = 0; i < LevelManager.Instance.levels.Length; i++)
		{
			if(LevelManager.Instance.levels[i] == null)
			{ 
				continue; 
			}

			// Needs an exact match on unlockLevel, so it only names a machine on the exact level
			// it unlocks; otherwise it returns null.
			if(LevelManager.Instance.levels[i].unlockLevel == playerLevel)
			{
				return LevelManager.Instance.levels[i].levelName;
			}
		}
		return null;
	}
	
	
	public static Color getMachineColor (string machineName)
	{
		for(int i = 0; i < LevelManager.Instance.levels.Length; i++)
		{
			if(machineName == Instance.levels[i].levelName)
			{
				return Instance.levels[i].reelsBG;
			}
		}
		return Color.white;
	}
	
	public static Color getMachineColor(int machineNumber)
	{
		return Instance.levels[machineNumber].machineLevelColor;	
	}
	
	public enum MiniGame
	{
		None,
		Stairway,
		Catch,
		Hunt,
		Match,
		Wheel,
		Scratch,
		Tap,
		Luck,
	}
	
	#endregion
	
	[Tooltip("Show hidden levels in editor, levels that are hidden by date or outdated client version will be shown")]
	public bool showHiddenLevelsInEditor = true;

	public void RemoveUnavailableMachinesFromLevelsList()
	{
		// Date and unlock-level checks are left out here; those are applied per request by
		// IsAvailableRightNow.
		BetterList<LevelDefinition> lvlsList = new BetterList<LevelDefinition>();

		int initLength = levels.Length;
		_allLevelsCount = initLength;
		
		for(int i = 0; i < levels.Length; ++i)
		{		
			if(levels[i] == null)
				continue;

			if(levels[i].showInLobby == false)
			{
				continue;
			}

			if(levels[i].enabled == false)
			{
				continue;
			}
			
			if(levels[i].isVersionOK == false)
			{
				continue;
			}

			lvlsList.Add(levels[i]);
		}
		
		// The array is rebuilt at the filtered size, so indices taken before filtering may point
		// at different levels afterwards.
		levels = new LevelDefinition[lvlsList.size];
		
		for(int i = 0; i < levels.Length; ++i)
		{
			levels[i] = lvlsList[i];
		}
	}

	private void PrintOutAllLevels()
	{
		for(int i = 0; i < levels.Length; ++i)
		{
			if(levels[i] == null)
				continue;
		}
	}

	private LevelDefinition FindLevelDefInArray(string levelName, List<LevelDefinition> localLevels)
	{
		foreach(LevelDefinition temp in localLevels)
		{
		   if(temp.levelName == levelName)
			{ return temp; }
		}

		return null;
	}

	private void AddPlaceholders()
	{
		// Does nothing once the list already meets minimumLevels. Otherwise it appends enough
		// placeholders to reach it, e.g. 4 levels and a minimum of 7 adds 3.
		if(levels.Length >= minimumLevels)
		{ return; }

		List<LevelDefinition> lvlsList = new List<LevelDefinition>();

		int initLength = levels.Length;
		for(int i = 0; i < levels.Length; ++i)
		{		
			lvlsList.Add( levels[i] );
		}

		int placeholdersToAdd = minimumLevels - levels.Length;
		
		for(int i = 0; i < placeholdersToAdd; i++)
		{
			LevelDefinition temp = ScriptableObject.CreateInstance<LevelDefinition>();
			temp.isPlaceHolder = true;
			temp.levelName = GetNextPredictedDownloadName();
			
			if(SlotsLiteConstants.getGame() == SlotsLiteConstants.GameNames.SlotsHeaven && temp.levelName == "Resurrection")
			{
				// This single placeholder is placed at position 12, or at the end when the list is
				// shorter, instead of being appended.
				lvlsList.Insert( Mathf.Min(12, lvlsList.Count), temp );
			}
			else
			{
				lvlsList.Add(temp);
			}
		}
		if(lvlsList.Count > 0)
		{
			levels = new LevelDefinition[lvlsList.Count];
			lvlsList.CopyTo(levels, 0);
		}
	}
	
	private void ResetLevelsListToBuiltIn()
	{
		System.Array.Copy(builtInLevels, levels, builtInLevels.Length);
	}
	
	/// <summary>
	/// An unknown name is added at the end of the list.
	/// </summary>
	public void SetLevelDefinition(LevelDefinition levelDefinition)
	{
		if(levelDefinition != null)
		{
			int newLevelIndex = GetLevelIndex(levelDefinition.levelName);
			// The name check is needed because GetLevelIndex returns 0 for unknown names. Without
			// it a new level would overwrite the first entry instead of being appended.
			if(levels.Length > 0 && levels[newLevelIndex].levelName == levelDefinition.levelName)
			{
				levels[newLevelIndex] = levelDefinition;
			}
			else
			{
				System.Array.Resize(ref levels, levels.Length + 1);
				levels[levels.Length - 1] = levelDefinition;
			}
		}
	}	
	
	public string GetNextPredictedDownloadName()
	{
		// Hands out the predicted names in order, then returns "Placeholder" for every later call.
		if(predictedDownloadNameIndex < predictedDownloadNames.Length)
		{
			return predictedDownloadNames[ predictedDownloadNameIndex++ ];
		}
		else
		{
			return "Placeholder";
		}
	}
	
	private void DebugLevelPriceList()
	{
		string prices = string.Empty;
		for(int i=0; i < levels.Length; i++)
		{
			prices += i +") "+ levels[i].levelName +" $"+ levels[i].price+"\n";
		}
	}
}
