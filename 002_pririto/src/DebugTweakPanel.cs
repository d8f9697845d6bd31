/*
 * A developer-only tuning panel for slot-game testing, which on other devices is deactivated
 * outside the editor. It moves a draggable window between its captured start position and a
 * centered position, with a full-screen backdrop that returns it when clicked. Its handlers change
 * player coins and level, save through App.Player.SaveState and post "UpdatePlayerStats". Sliders
 * map 0–1 onto reel-speed and time-scale ranges, and Time.timeScale is written directly. Start
 * must run before any window move, since ResetWindowPosition restores the position Start captures.
 */
using UnityEngine;

public class DebugTweakPanel : MonoBehaviour
{
	public UICamera camera;
	public Transform draggableRoot;
	Vector3 draggableDefaultPosition;
	/// <summary>
	/// Local x given to draggableRoot by CenterWindowPosition; y and z keep their captured
	/// defaults.
	/// </summary>
	public float draggableCenterPositionX = 420f;
	public Transform levelSelector;

	public UISlider reelSpeedSlider;
	public UILabel reelSpeedLabel;
	public UISlider timeScaleSlider;
	public UILabel timeScaleLabel;
	public GameObject cancelBG;
	/// <summary>
	/// Min/max pairs define the linear ranges the two sliders map their 0–1 value onto.
	/// </summary>
	float minReelSpinSpeed = 0.5f;
	float maxReelSpinSpeed = 4f;
	float minTimeScale = 0.1f;
	float maxTimeScale = 10f;

	static DebugTweakPanel _instance;
	public static DebugTweakPanel Instance 
	{
		get {
			// Looked up lazily once, then cached; stays null if no panel exists in the scene.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(DebugTweakPanel)) as DebugTweakPanel;
				if ( _instance == null )
				{
				}
			}
			
			return _instance;
		}
	}

	bool doubleUpBool;

	public UIPanel DebugLanguageSelector;

	void Awake()
	{
		// Deactivating here also keeps Start from running while the object stays inactive, but the
		// lines below still run.
		if (!AllowedDevices.CompanyDevice() && !Application.isEditor)
		{
			NGUITools.SetActive(gameObject, false);
		}
		
		NGUITools.SetActive(levelSelector.gameObject, false);
		NGUITools.SetActive(cancelBG, false);
		UIEventListener.Get(cancelBG.gameObject).onClick += CancelBGOnClick;
	}

	[Header("Auto Show On Company Devices")]
	public bool autoShowInLobby;
	public bool autoShowInGame;
	void Start()
	{
		// Captured before any move so ResetWindowPosition always restores the scene position.
		draggableDefaultPosition = draggableRoot.localPosition;
		InitReelSlider();
		InitTimeScaleSlider();
		
		if(AllowedDevices.CompanyDevice())
		{
			// Passing false only resets the window position and hides nothing, so a wrong scene
			// leaves visibility unchanged.
			if(autoShowInLobby)
				ShowDebugTweakPanel(SlotsLiteGame.currentScene == SlotsLiteGame.GameScenes.mainMenu);
			if(autoShowInGame)
				ShowDebugTweakPanel(SlotsLiteGame.currentScene == SlotsLiteGame.GameScenes.game);
		}

	}

	public void CancelBGOnClick(GameObject sender)
	{
		ResetWindowPosition();
	}

	public void ShowLevelSelector()
	{
		ShowLevelSelector(true);
	}
	
	public void ShowLevelSelector(bool state)
	{
		// Showing turns the debug camera on, but hiding leaves it active.
		if(state)
			NGUITools.SetActive(camera.gameObject, true);
		
		NGUITools.SetActive(levelSelector.gameObject, state);
	}

	public void ShowDebugTweakPanel(bool state)
	{
		if(state)
		{
			NGUITools.SetActive(draggableRoot.gameObject, state);
			NGUITools.SetActive(camera.gameObject, state);
		}
		// There is no hide path; false only sends the window back and clears the backdrop.
		if(!state)
			ResetWindowPosition();
	}

	public void ShowLanguageSelector(bool state)
	{
		NGUITools.SetActive(DebugLanguageSelector.gameObject, state);
	}

	public void CenterWindowPosition()
	{
		ShowDebugTweakPanel(true);
		// The backdrop catches clicks outside the window; clicking it calls CancelBGOnClick, which
		// undoes this centering.
		NGUITools.SetActive(cancelBG, true);
		draggableRoot.localPosition = new Vector3(draggableCenterPositionX, draggableDefaultPosition.y, draggableDefaultPosition.z);
	}

	void ResetWindowPosition()
	{
		NGUITools.SetActive(cancelBG, false);
		draggableRoot.localPosition = draggableDefaultPosition;
	}

	#region UI Cheat Buttons
	void OnResetPlayerButtonClicked()
	{
		ResetWindowPosition();	
	}
	
	void OnResetFreePurchaseButtonClicked()
	{
		PlayerPrefs.SetInt("player_got_free_item", 0);
		App.Player.TotalPurchase = 0f;
		StoreViewUI.Instance.RefreshTabs();
	}
	
	void OnLevelDownButtonClicked()
	{
		App.Player.level--;
		App.Player.SaveState();
		PlayerScore.Instance.UpdatePlayerLevelText();
	}
	
	void OnLevelUpButtonClicked()
	{
		App.Player.level++;
		App.Player.SaveState();
		PlayerScore.Instance.UpdatePlayerLevelText();
	}
	
	void OnMinus50PercentButtonClicked()
	{
		// Rounds down to a whole multiple of the first bet: 1000 coins with a bet of 30 gives
		// 500/30 = 16.66, truncated to 16, so 480.
		decimal coins = System.Math.Truncate(App.Player.Properties.coins / 2 / (SlotsLiteConstants.getBet(0))) * SlotsLiteConstants.getBet(0);
		PlayerScore.Instance.SetCredits(coins);
		
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
	
	void OnPlus50PercentButtonClicked()
	{
		decimal coins = System.Math.Truncate(App.Player.Properties.coins * 1.5m / (SlotsLiteConstants.getBet(0))) * SlotsLiteConstants.getBet(0);
		PlayerScore.Instance.SetCredits(coins);
		
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
	
	void OnSetInitCreditsButtonClicked()
	{
		PlayerScore.Instance.SetCredits( Economy.initialCoins );
		
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
	
	void OnIncCurrentBetCreditsButtonClicked()
	{
		PlayerScore.Instance.SetCredits(App.Player.Properties.coins + SlotsEngine.Instance.machine.currentPlayPrice);

		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void OnIncCurrentBetX10CreditsButtonClicked()
	{
		PlayerScore.Instance.SetCredits(App.Player.Properties.coins + SlotsEngine.Instance.machine.currentPlayPrice * 10);

		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
	
	void OnDecCurrentBetCreditsButtonClicked()
	{
		// Clamped at zero so the balance never goes negative.
		PlayerScore.Instance.SetCredits(System.Math.Max(App.Player.Properties.coins - SlotsEngine.Instance.machine.currentPlayPrice, 0));

		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
	
	void InitReelSlider()
	{
		float speedDiff = maxReelSpinSpeed - minReelSpinSpeed;
	}
	
	void ReelSpeedSliderChange()
	{
		float speedDiff = maxReelSpinSpeed - minReelSpinSpeed;
		// Linear map: slider 0.5 gives 0.5 × 3.5 + 0.5 = 2.25, shown as "2.25".
		float value = reelSpeedSlider.sliderValue * speedDiff + minReelSpinSpeed;
		reelSpeedLabel.text = value.ToString("0.00");
	}
	
	void OnUseMotionBlurChecked(bool state) {
	}

	public void AdjustCredits(GameObject sender)
	{
		float val = 0f;
		// The clicked button's name is the amount: "-500" removes 500 and "250" adds 250; a name
		// that doesn't parse leaves 0 and does nothing.
		float.TryParse(sender.name, out val);
		if(val > 0)
			PlayerScore.Instance.AddCredits((decimal)val, 0f, false, true);
		else if(val < 0)
			PlayerScore.Instance.RemoveCredits((decimal)Mathf.Abs(val));
	}
	
	public void ShowButtonLevelLoaderDebuggers()
	{ 
	}
	
	public void ResetBonusCollect()
	{
	}

	public void ToggleDoubleUpCheat()
	{
		// The first call only arms the flag; every later call toggles the cheat.
		if(!doubleUpBool)
		{
			doubleUpBool = true;
		}
		else
		{
			SlotsLiteGame.DubZilch.CheatToggle();
		}
		
	}

	public void DebugBackend()
	{
		DebugBackend debug = FindObjectOfType(typeof(DebugBackend)) as DebugBackend;
		// Added to this panel's object when no instance exists anywhere in the scene.
		if(debug == null)
			debug = gameObject.AddComponent<DebugBackend>();
		
		if(debug != null)
			debug.activate = true;
	}

	void DebugEvents()
	{
		AuditTracker debug = FindObjectOfType(typeof(AuditTracker)) as AuditTracker;
		if(debug == null)
		{
			// Unlike DebugBackend, the tracker gets its own new GameObject.
			GameObject debugGO = new GameObject();
			debugGO.AddComponent<AuditTracker>();
			debug = debugGO.GetComponent<AuditTracker>();
		}
		
		if(debug != null)
			debug.activate = true;
	}
	#endregion UI Cheat Buttons

	#region event handlers
	void OnLevelSelectButtonClicked()
	{
		ShowLevelSelector(true);
		ShowDebugTweakPanel(false);
	}
	
	void OnLanguageSelectButtonClicked()
	{
		ShowLanguageSelector(true);
		ShowDebugTweakPanel(false);
	}
	#endregion event handlers

	#region TimeScale

	void InitTimeScaleSlider()
	{
		float timeScaleDiff = maxTimeScale - minTimeScale;
		// Inverse of the slider mapping, so the slider starts at the current Time.timeScale.
		timeScaleSlider.sliderValue = (Time.timeScale - minTimeScale) / timeScaleDiff;
	}

	void TimeScaleSliderChange()
	{
		float timeScaleDiff = maxTimeScale - minTimeScale;
		float value = timeScaleSlider.sliderValue * timeScaleDiff + minTimeScale;

		// Snaps values near normal speed to exactly 1: slider 0.1 gives 1.09, becomes 1, and the
		// slider moves to 0.9/9.9 ≈ 0.091.
		if (value > .9f && value < 1.1f) {
			value = 1;
			timeScaleSlider.sliderValue = (value - minTimeScale) / timeScaleDiff;
		}

		timeScaleLabel.text = value.ToString( "0.00" );
		Time.timeScale = value;
	}
	#endregion

	void OnDebugTweakPanelDontShowClicked()
	{
		DebugTweakPanelInstantiator instantiator = GameObject.FindObjectOfType<DebugTweakPanelInstantiator>();
		// Does nothing when no instantiator is in the scene.
		if (instantiator)
		{
			instantiator.DontShow(true);
		}
	}
}
