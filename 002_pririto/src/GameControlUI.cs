/*
 * Drives the slot game's on-screen controls from the state held by the SlotsEngine singleton. It
 * covers bet stepping and labels, the power-up slider and activation choice, bonus-spin mode,
 * minigame launch, low-credit prompts and showing or hiding the control groups. Awake subscribes
 * this object to NotificationCenter messages by name, so spin, minigame, data and power-up events
 * arrive at the matching handler methods here. Start caches the engine and collects the scene's
 * HideSpinControlsTween and HideDuringBonusSpins objects, and the show/hide methods later iterate
 * those arrays. Bet labels are filled one frame after Start so that data loading can finish first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GameControlUI : MonoSingleton<GameControlUI>
{
    /// <summary>
    /// Colour applied to lastWinLabel the moment a win is shown, before UpdateLastWin tweens it
    /// back to winFontNormalColor.
    /// </summary>
    public Color winFontHighlightColor = new Color(1f, 0.8f, 0.3f);
    /// <summary>
    /// This default is replaced in Start by the label's own colour when lastWinLabel is assigned,
    /// so the fade returns to whatever the scene designer set.
    /// </summary>
    Color winFontNormalColor = new Color(0.5f, 0.6f, 1f);
    /// <summary>
    /// Resting colour of the power-up slider sprite, and the start colour of the ping-pong tween
    /// while a power-up is active.
    /// </summary>
    public Color chargingColor = new Color(0.4f, 1f, 0.7f);
    public Color powerUpColor = new Color(1f, 0.6f, 0.3f); // Active bar color while powerup is being used
    /// <summary>
    /// Cached in Start; methods that read this field instead of the Instance call need Start to
    /// have run first.
    /// </summary>
    SlotsEngine slotsEngine;
    [HideInInspector] public BLLCreator buttonLevelLoaderCreator; // this is for any dynamically creatable object levels
    [HideInInspector] public MenuCarousel menuCarousel;
    [HideInInspector] public MenuGrid menuGrid;
    /// <summary>
    /// Filled once in Start by a scene search; HideSpinControls, ShowSpinControls, HideTopBar and
    /// ShowTopBar all loop over it, so they need Start to have run.
    /// </summary>
    private HideSpinControlsTween[] hideSpinControlsTweens;

    public UIButton    powerSpinButton;
    public BetPopupList betPopupList;
    public UIPanel     betChangedPanelActivate;
    public UILabel     linesLabel;
    public UILabel     betTotal;
    public UILabel     lastWinLabel;
    public UIButton    maxBetButton;
    /// <summary>
    /// Set by PlayMiniGame; when true, OnMiniGameComplete pays out the machine's
    /// minigameCreditValue and clears it again.
    /// </summary>
    public bool        playingMinigameOutsideSpin = false;

    /// <summary>
    /// Scene name that PlayMiniGameDelayed loads additively and that PlayMiniGameMusic uses to pick
    /// music; PlayMiniGame(string) replaces it.
    /// </summary>
    string miniGameLevelName = "MiniGame_Stairway";
    decimal minigameCachedBet = 1;
    /// <summary>
    /// Last creditWinningsMult seen by ShowMultiplier. HideMultiplier sets it to 0, so the next
    /// ShowMultiplier counts as a change even for the same multiplier.
    /// </summary>
    decimal lastMultiplier = 1;
    [SerializeField]
    decimal lowCreditsNormalThreshold = 0;
    /// <summary>
    /// Returns 0 when no bets are configured, so CheckLowCredits then fires only at zero or
    /// negative coins. Otherwise the getter caches the smaller of betBaseMult × 10 and half the
    /// highest bet. For example, betBaseMult 50 and a top bet of 1000 give min(500, 500) = 500.
    /// Because 0 marks "uncomputed", a result of exactly 0 is recalculated on every read.
    /// </summary>
    public decimal lowCreditsThreshold
    {
        get
        {
            if (SlotsLiteConstants.getBetCount() < 1)
            {
                return 0;
            }

            if (lowCreditsNormalThreshold == 0)
            {
                lowCreditsNormalThreshold = System.Math.Min(
                        MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.betBaseMult * 10,
                        SlotsLiteConstants.getBet(SlotsLiteConstants.getBetCount() - 1) * (decimal) 0.5);
            }

            return lowCreditsNormalThreshold;
        }
    }

    public GameObject lowCreditsSlideDownPrompt = null;
    public GameObject notCreditsMaxBetPrompt = null;
    /// <summary>
    /// Once true, ShowNotCreditsMaxBetPrompt never shows the prompt again for this instance; it can
    /// only hide it.
    /// </summary>
    public bool notCreditsMaxBetPromptAppeared = false;
    
    public GeneralCoinStackManager coinStacks = null;
    public InGameCoinStacksOption showCoinStacks = InGameCoinStacksOption.AllWins;

    public enum InGameCoinStacksOption
    {
        AllWins, BigWinsOnly
    }

    public enum TimeSpeed
    {
        normal, fast, slow
    }

    public UISlider    powerUpSlider;
    TweenColor         chargingTweener;
    public UISprite    powerUpSliderSprite;
    public UILabel     powerUpSliderLabel;
    public UILabel powerUpChargingLabel;
    public UILabel powerUpChargingLabel2;
    /// <summary>
    /// Set only by ShowPowerUpButton; UpdatePowerUp offers activation only while this is false.
    /// </summary>
    bool showingPowerUpButton = false;

    public PowerSpinActivateChoice powerUpActivate;

    public GameObject[] powerUpReelGlowEffect = null;
    /// <summary>
    /// Tracks the glow state so that PlayReelGlowEffect does nothing when asked for the state it is
    /// already in.
    /// </summary>
    bool playingReelGlowEffect = false;
    public ParticleSystem[] powerUpActivateEffect = null;
    public ParticleSystem[] powerUpSpinEffect = null;
    public PowerupPurchaseSucceededWindow powerupPurchaseSucceededWindow = null;
    public ParticleSystem scoreParticle;

    public HideDuringBonusSpins[] hideDuringBonusSpins;

    public UILabel levelLabel;
    public UILabel expLabel;
    public UISlider expSlider;
    public SliderParticleEffect expSliderEffect;
    public UILabel nextLevelLabel;

    public UITweener betHighlight1;
    public UITweener betHighlight2;
    public ParticleSystem particleBetExp; // Landscape
    public ParticleSystem particleBetExpPortrait;
    public GameObject effectObjectBetExp;

    public UILabel         freeKeysLabel;
    public ParticleSystem freeKeysParticle;
    public UITweener       freeKeysHighlight;
    public UIPanel freeKeyEarnedWindow;

    public UIPanel[] mainMenuUIPanels;
    
    public   UITweener ReelsFrameFreeSpin;

    //bParty Bonus
    public GameObject bPartyBonusScreenPrefab;
    GameObject bPartyBonusScreenGO = null;

    public ParticleSystem stairwayStartPos;
    public GameObject[] deactivateDuringMiniGame;
    /// <summary>
    /// Holds the success result of PlayByName; OnMiniGameComplete stops music only when this is
    /// true.
    /// </summary>
    private bool playingMinigameMusic = false;
    public Camera cameraBackground;

    public GameObject bonusSpinCount;
    public UILabel    bonusSpinsRemainingLabel;

    [HideInInspector] public FiveStarFillBar fiveStarsFillBar;

    public WinMessage freeSpin2XMM;
    public WinMessage freeSpin3XMM;

    public GameObject freeSpin2XLabel;
    public GameObject freeSpin3XLabel;

    public UILabel multiplierLabel;

    bool showingMultiplier = false;
    public Transform multiplierIcon;
    UILabel multiplierIconLabel;

    /// <summary>
    /// True for 0.6 seconds after OnReelsInitialized, then cleared by the invoked
    /// disableEntryToGame.
    /// </summary>
    bool firstEntryToGame;
    /// <summary>
    /// Makes the MAX_BET_FTUX event fire at most once per instance, and only for a new player; for
    /// any other player the first max-bet press simply clears it.
    /// </summary>
    bool firstMaxBetEver = true;

    bool betInit;

    bool firstBetChangeEver = true;
    bool firstStairwayEver = true;
    bool previous = false;
    public bool isPreviousStage
    {
        get { return previous; }
        set { previous = value; }
    }
    
    /// <summary>
    /// True only for the AllWins option; BigWinsOnly and any other value give false.
    /// </summary>
    public bool WaitForCoinsToUpdateStats
    {
        get
        {
            switch (showCoinStacks)
            {
                case InGameCoinStacksOption.AllWins:
                    return true;
            }
            return false;
        }
    }
    
    /// <summary>
    /// Counts spins at or below the reference bet from bettingTipSpinTracker. bettingTipCheck
    /// resets it when a higher bet is selected, and showBettingTip acts once it reaches 10.
    /// </summary>
    int lowBetCount = 0;

    /// <summary>
    /// Static, so it persists across instances of this component for the whole run; once it is set,
    /// no later instance queues the tip again.
    /// </summary>
    public static bool bettingTipShownThisSession = false;

    public WinMessage winMessageUI;
    public WinMessageStack winMessageStack;
    public GameObject errorWindow;

    public GameObject doubleUpButton;

    /// <summary>
    /// Editor-only record of the current time-scale mode, so Update writes Time.timeScale only when
    /// the mode changes.
    /// </summary>
    TimeSpeed timeSpeed;

    #region MonoBehaviour methods
    /// <summary>
    /// Runs before Start. It subscribes to notifications and looks up the optional menu builders
    /// that Start chooses between. It also mutes the global AudioListener when the saved preference
    /// says so.
    /// </summary>
    public void Awake ()
    {
        // We Listen to the Object Notification Center for incoming notifications
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnMiniGameComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnReelsInitialized");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPowerupPurchaseSucceeded");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPowerUpCharge");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerCreditsCountingUp");

        NotificationCenter.DefaultCenter.AddObserver(this, "OnServerSync");

        NotificationCenter.DefaultCenter.AddObserver(this, "ShowOutOfCredits");

        // The setup check runs only inside the editor, never in a player build.
        if (Application.isEditor)
        {
            CheckGameUISetup();
        }

        // This is only used in the 'flexible' layout
        buttonLevelLoaderCreator = FindObjectOfType(typeof(BLLCreator)) as BLLCreator;

        // These are used for the 'menu' levels
        menuCarousel = FindObjectOfType(typeof(MenuCarousel)) as MenuCarousel;
        menuGrid = FindObjectOfType(typeof(MenuGrid)) as MenuGrid;

        // Only an explicitly stored 0 mutes audio; a missing key leaves the volume untouched.
        if (PlayerPrefs.HasKey("AudioPlaybackEnabled") && PlayerPrefs.GetInt("AudioPlaybackEnabled") == 0)
        {
            AudioListener.volume = 0f;
        }
    }

    public void Start()
    {
        slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;

        // The label's designer colour must be captured before UpdateLastWin(0) below, otherwise
        // the first fade would target the field default.
        if (lastWinLabel)
        {
            winFontNormalColor = lastWinLabel.color;
        }

        // At most one builder runs, in priority order: BLLCreator first, then MenuCarousel, then
        // MenuGrid.
        if (buttonLevelLoaderCreator)
        {
            buttonLevelLoaderCreator.CreateItems();
        }
        else if (menuCarousel)
        {
            menuCarousel.CreateItems();
        }
        else if (menuGrid)
        {
            menuGrid.CreateItems();
        }

        if (lastWinLabel)
        {
            UpdateLastWin(0);
        }

        // Clear powerup labels
        if (powerUpSliderLabel)
        {
            powerUpSliderLabel.text = string.Empty;
        }

		if( cameraBackground )
		{
			cameraBackground.backgroundColor = LevelManager.CurrentLevel.background * 0.33f; // darken backgrounds in menus
		}

        // Re-enters bonus-spin mode when the machine still holds bonus tokens as the scene loads.
        if (slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS) > 0)
        {
            BonusSpinMode(true); // enter bonus spins mode if needed
        }

        UpdateBonusSpinsText();
        HideSpinXLabels(false);

        // The arrays are gathered only once, here; objects of these types created later are not
        // shown or hidden by this class.
        hideSpinControlsTweens = FindObjectsOfType<HideSpinControlsTween>();
        hideDuringBonusSpins = FindObjectsOfType<HideDuringBonusSpins>() as HideDuringBonusSpins[];

        // Make sure glow is off!
        foreach (GameObject fx in powerUpReelGlowEffect)
        {
            NGUITools.SetActive(fx, false);
        }

        UpdatePowerUp();

        // Falls back to the object tagged "MaxBet", but only in the game scene and only when no
        // button was assigned in the inspector.
        if (!maxBetButton && SlotsLiteGame.currentScene == SlotsLiteGame.GameScenes.game)
        {
            GameObject maxBetButtonGO = GameObject.FindGameObjectWithTag("MaxBet");
            if (maxBetButtonGO)
            {
                maxBetButton = maxBetButtonGO.GetComponent<UIButton>();
            }
        }

        betInit = false;
        ToggleDoubleUpButton(false);
        // LateStart lets one frame pass before filling the bet labels, so they read loaded machine
        // data.
        StartCoroutine(LateStart());
    }

    IEnumerator LateStart()
    {
        //wait for the next frame and let data get loaded
        yield return null;

        UpdateBetInfoLabels();
    }

    public void OnEnable()
    {
        if (App.Player != null)
        {
            PlayerScore.Instance.UpdateCreditsTextNow();
        }
    }

    /// <summary>
    /// Opens a 0.6-second "just entered the game" window; the Invoke uses the method name as a
    /// string, so renaming disableEntryToGame breaks it silently.
    /// </summary>
    public void OnReelsInitialized()
    {
        firstEntryToGame = true;
        Invoke("disableEntryToGame", 0.6f);
    }

    void disableEntryToGame()
    {
        firstEntryToGame = false;
    }

    void InitializeJackPot()
    {
    }

    /// <summary>
    /// Editor-only debug keys. F12 saves a screenshot at twice the resolution. LeftShift with
    /// LeftControl runs time at 8×, and LeftShift with LeftAlt runs it at 0.33×. Releasing the keys
    /// restores 1×, and the Control combination wins if both are held.
    /// </summary>
    void Update()
    {
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.F12))
            {
                string fileName = "screenshot-" + string.Format("text-{0:yyyy-MM-dd_hh-mm-ss-tt}.png", System.DateTime.Now);
                Application.CaptureScreenshot(fileName, 2);
            }

            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftControl))
            {
                if (timeSpeed != TimeSpeed.fast)
                {
                    timeSpeed = TimeSpeed.fast;
                    Time.timeScale = 8f;
                }
            }
            else if (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftAlt))
            {
                if (timeSpeed != TimeSpeed.slow)
                {
                    timeSpeed = TimeSpeed.slow;
                    Time.timeScale = 0.33f;
                }
            }
            else if (timeSpeed != TimeSpeed.normal)
            {
                timeSpeed = TimeSpeed.normal;
                Time.timeScale = 1f;
            }
        }
    }

    /// <summary>
    /// Steps the bet up and wraps from the highest configured bet back to the lowest. With bets [1,
    /// 2, 5], a selection of 5 becomes 1, while 2 is incremented normally. It then announces the
    /// change and cancels autospin.
    /// </summary>
    public void BetPlusButton()
    {
        // Uses >= so that a selection somehow above the top bet also wraps to the first bet.
        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.betLevelSelection >= SlotsLiteConstants.getBet(SlotsLiteConstants.getBetCount() - 1))
        {
            slotsEngine.SetBetLevel(SlotsLiteConstants.getBet(0));
        }
        else
        {
            slotsEngine.IncrementBet();
        }

        OnBetSelectionChange(slotsEngine.machine.currentPlayPrice.ToString());

        if (ButtonAutoSpin.Instance)
        {
            ButtonAutoSpin.Instance.CancelAutoSpin();
        }
    }

    /// <summary>
    /// Mirror of BetPlusButton: steps down and wraps from the lowest bet to the highest.
    /// </summary>
    public void BetMinusButton()
    {
        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.betLevelSelection <= SlotsLiteConstants.getBet(0))
        {
            slotsEngine.SetBetLevel(SlotsLiteConstants.getBet(SlotsLiteConstants.getBetCount() - 1));
        }
        else
        {
            slotsEngine.DecrementBet();
        }

        OnBetSelectionChange(slotsEngine.machine.currentPlayPrice.ToString());

        if (ButtonAutoSpin.Instance)
        {
            ButtonAutoSpin.Instance.CancelAutoSpin();
        }
    }

    /// <summary>
    /// Broadcasts OnBetSelectionChange and reveals the bet-changed panel if it is hidden; it does
    /// not refresh the labels itself.
    /// </summary>
    public void OnBetSelectionChange(string selected)
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "OnBetSelectionChange");

        if (betChangedPanelActivate && !betChangedPanelActivate.gameObject.activeSelf)
        {
            NGUITools.SetActive(betChangedPanelActivate.gameObject, true);
        }
    }

    public void disableJackpotMultiplierPopup()
    {
        // jackpot disabled
    }

    public void updateJackpotMultiplierPopup()
    {
    }


    /// <summary>
    /// Every label is optional; each is written only when it is assigned.
    /// </summary>
    public void UpdateBetInfoLabels()
    {
        if (betTotal)
        {
            betTotal.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice.ToString(SlotsLiteGame.numberFormat);
            // some regular labels have a size limiter, so make sure we check that on refresh
            if (betTotal.GetComponent<LimitIntLabelTextSize>()) 
            {
                betTotal.GetComponent<LimitIntLabelTextSize>().checkLabelDigits();
            }
		}


        // Popup list and stuff
        if (betPopupList)
        {
            betPopupList.SetText();
        }


        if (linesLabel)
        {
            linesLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection.ToString();
        }
    }

    /// <summary>
    /// Reset before Play restarts each highlight from the beginning, even if it is still playing
    /// from an earlier change.
    /// </summary>
    public void PlayBetChangedEffect()
    {
        if (betHighlight1)
        {
            betHighlight1.Reset();
            betHighlight1.Play(forward: true);
        }
        if (betHighlight2)
        {
            betHighlight2.Reset();
            betHighlight2.Play(forward: true);
        }
    }

    /// <summary>
    /// Shows the amount in the highlight colour, then starts a 5-second ease-out back to the normal
    /// colour. The 2.5-second delay goes to the first UITweener component on the label. This needs
    /// lastWinLabel to be assigned, which Start checks before its call.
    /// </summary>
    public void UpdateLastWin(decimal val)
    {
        string text = val.ToString(SlotsLiteGame.numberFormat);
        lastWinLabel.text = text;
        lastWinLabel.color = winFontHighlightColor;
        TweenColor tween = TweenColor.Begin(lastWinLabel.gameObject, 5.0f, winFontNormalColor);
        tween.method = UITweener.Method.EaseOut;
        UITweener tween2 = lastWinLabel.GetComponent(typeof(UITweener)) as UITweener;
        tween2.delay = 2.5f;
    }
    #endregion

    #region powerup methods
    /// <summary>
    /// The slider shows charge as a fraction, so 50 gives 0.5. Activation is offered only when the
    /// charge is exactly 100, the button is not already showing, no free spins are running, the
    /// game is not FairyTale and no power-up is active.
    /// </summary>
    public void UpdatePowerUp()
    {
        if( powerUpSlider )
        {
            powerUpSlider.sliderValue = 1.0f * MonoSingletonSelfGenerating<SlotsEngine>.Instance.power_up_charge / 100f;
        }

        if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.power_up_charge == 100 && showingPowerUpButton == false && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType != SlotMachine.SpinType.FREESPIN )
        {
            if (SlotsLiteConstants.getGame() == SlotsLiteConstants.GameNames.FairyTale)
                return;

            if( !MonoSingletonSelfGenerating<SlotsEngine>.Instance.power_up_active )
            {
                ShowPowerUpActivate();
            }
        }
    }

    /// <summary>
    /// Editor-only: sets the charge to 99, one below the exact 100 that UpdatePowerUp needs to
    /// offer activation.
    /// </summary>
    public void PowerUpChargeCheat()
    {
        if( Application.isEditor )
        {
            MonoSingletonSelfGenerating<SlotsEngine>.Instance.power_up_charge = 99;
            
            UpdatePowerUp();
        }
    }

    /// <summary>
    /// Cancels autospin so that spins do not continue while the activation choice is open.
    /// </summary>
    public void ShowPowerUpActivate()
    {
        if ( powerUpActivate )
        {
            NGUITools.SetActive(powerUpActivate.gameObject, true);
        }    

        if (ButtonAutoSpin.Instance)
        {
            ButtonAutoSpin.Instance.CancelAutoSpin();
        }
    }
    
    /// <summary>
    /// Swaps between the charging slider and the power-spin button. Nothing happens, and
    /// showingPowerUpButton stays unchanged, unless both are assigned. While a power-up is active,
    /// the sprite ping-pongs every 0.25 s between chargingColor and powerUpColor. Otherwise the
    /// tween is reset and the CHARGING labels come back.
    /// </summary>
    public void ShowPowerUpButton( bool state )
    {
        if( powerUpSlider && powerSpinButton )
        {
            showingPowerUpButton = state;
            NGUITools.SetActive(powerUpSlider.gameObject, !state );
            NGUITools.SetActive(powerSpinButton.gameObject, state );
            
            if( MonoSingletonSelfGenerating<SlotsEngine>.Instance.power_up_active )
            {
                powerUpSliderSprite.color = chargingColor;
                chargingTweener = TweenColor.Begin( powerUpSliderSprite.gameObject, 0.25f, powerUpColor );
                chargingTweener.style = UITweener.Style.PingPong;
            }
else
            {
                if( chargingTweener )
                {
                    chargingTweener.Reset();
                }

                powerUpSliderSprite.color = chargingColor;
                powerUpSliderLabel.text = string.Empty;

                powerUpChargingLabel.text = "CHARGING";
                powerUpChargingLabel2.text = "CHARGING";
            }
        }
    }

    public void OnPowerUpStart()
    {
        SoundManager.Play(SlotsSounds.Instance.reels.powerSpinBackgroundLoop, true, null);        
    }

    /// <summary>
    /// Ends a power-up in this order: stop the music, refresh the slider, return to the slider
    /// view, reset the multiplier state and frames, then turn the glow off.
    /// </summary>
    public void StopPowerUp()
    {
        SoundManager.StopMusic();
        UpdatePowerUp();
        ShowPowerUpButton( false );
        HideMultiplier();
        PlayReelGlowEffect( false );
    }

    /// <summary>
    /// Toggles the glow objects and the spin particle systems together, and only when the requested
    /// state differs from the current one.
    /// </summary>
    public void PlayReelGlowEffect( bool state )
    {
        if( state != playingReelGlowEffect )
        {
            playingReelGlowEffect = state;

            foreach( GameObject fx in powerUpReelGlowEffect )
            {
                NGUITools.SetActive(fx, state );
            }

            foreach (ParticleSystem sysPart in powerUpSpinEffect)
            {
                if (state)
                {
                    sysPart.Play();
                }
                else
                {
                    sysPart.Stop();
                }
            }
        }
    }

    /// <summary>
    /// The club contribution is made whether or not the window is shown, but only when the CLUBS
    /// feature exists and passes its unlock check.
    /// </summary>
    public void ShowLevelUpWindow(bool showActualWindow = true)
    {
        if (showActualWindow)
        {
            ShowLevelUpNow();
        }

        if (FeatureLocker.Instance.HasFeature("CLUBS")
            && FeatureLocker.IsFeatureUnlocked("CLUBS", 12)
            )
        {
            ClubManager.contribute(ClubManager.ClubPointsEarned_LevelUp, ContributionCondition.LEVEL_UP, true, true, 145, 1);
        }
    }

    void ShowLevelUpNow()
    {
    }
    #endregion

    #region FreekeyEpic Methods

    public void ShowFreeKeyEarnedWindow()
    {
    }

    #endregion

    public void FinishSpinResults()
    {
        ShowSpinControls();
        TweenReelFrames( true );
    }

    /// <summary>
    /// Both free-spin labels are turned off whatever isActive holds, and only when a FreeSpinUI
    /// instance exists.
    /// </summary>
    public void HideSpinXLabels(bool isActive)
    {
        if (FreeSpinUI.Instance != null)
        {
            FreeSpinUI.Instance.Spin2xLabelSetActive(false);
            FreeSpinUI.Instance.Spin3xLabelSetActive(false);
        }
    }
    /// <summary>
    /// true plays the frame tween forward, and false plays it in reverse. ShowMultiplier passes
    /// false, while HideMultiplier and FinishSpinResults pass true.
    /// </summary>
    public void TweenReelFrames(bool playDirection)
    {
        if(ReelsFrameFreeSpin != null)
        {
            ReelsFrameFreeSpin.Play(playDirection);
        }
    }

    public void HideAllControls()
    {
        HideSpinControls();
        HideTopBar();
    }

    public void ShowAllControls()
    {
        ShowSpinControls();
        ShowTopBar();
    }

    // Toggles on/off the buttons at the bottom
    public void HideSpinControls()
    {
        // Sends the same request to every cached tween; an empty array does nothing.
        foreach (HideSpinControlsTween h in hideSpinControlsTweens)
        {
            h.Show(false, HideSpinControlsTween.ControlsType.SpinControls);
        }
    }

    // Toggles on/off the buttons at the bottom
    public void ShowSpinControls()
    {
        foreach (HideSpinControlsTween h in hideSpinControlsTweens)
        {
            h.Show(true, HideSpinControlsTween.ControlsType.SpinControls);
        }
    }

    // Toggles on/off the statusbar at the top
    public void HideTopBar()
    {
        foreach (HideSpinControlsTween h in hideSpinControlsTweens)
        {
            h.Show(false, HideSpinControlsTween.ControlsType.TopStatusBar);
        }
    }

    // Toggles on/off the statusbar at the top
    public void ShowTopBar()
    {
        foreach (HideSpinControlsTween h in hideSpinControlsTweens)
        {
            h.Show(true, HideSpinControlsTween.ControlsType.TopStatusBar);
        }
    }

    #region spinmode modifiers & bonus spins initiating methods
    /// <summary>
    /// Does nothing at all when bonusSpinCount is unassigned. Otherwise the double-up button hides
    /// at once and the rest of the switch happens after the delay.
    /// </summary>
    public void BonusSpinMode(bool state, float delay = 0)
    {
        if (bonusSpinCount)
        {
            ToggleDoubleUpButton(false);
            StartCoroutine(bonusSpinModeStart(state, delay));
        }
    }

    /// <summary>
    /// Objects marked HideDuringBonusSpins are set to the opposite of state. Spin controls are
    /// shown in both directions, and the counter object follows state before its text is refreshed.
    /// </summary>
    IEnumerator bonusSpinModeStart(bool state, float delay = 0)
    {
        yield return new WaitForSeconds(delay);

        foreach (HideDuringBonusSpins h in hideDuringBonusSpins)
        {
            NGUITools.SetActive(h.gameObject, !state);
        }

        ShowSpinControls();

        NGUITools.SetActive(bonusSpinCount, state);
    
        UpdateBonusSpinsText();
    }

    /// <summary>
    /// Shows the number of remaining bonus tokens taken from the machine.
    /// </summary>
    public void UpdateBonusSpinsText()
    {
        if (bonusSpinsRemainingLabel)
        {
            bonusSpinsRemainingLabel.text = slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS).ToString();
        }
    }
    #endregion
    #region button press methods
    public void OnSpinPress()
    {
        slotsEngine.PlayerPressSpinButton();
    }

    public void OnDoubleBetPress()
    {
        slotsEngine.DoubleBetLevel();
    }

    /// <summary>
    /// Plays all lines at the maximum bet and clears winning-line highlights. It tracks the first
    /// max bet for new players, then may show the prompt about not having enough credits for max
    /// bet.
    /// </summary>
    public void OnMaxBetPress()
    {
        slotsEngine.machine.SetLineLevel(slotsEngine.machine.numberOfLines);

        slotsEngine.SetMaxBetLevel();

        MonoSingleton<LinesManager>.Instance.HideWinningLines();

        if (App.Player.isNew)
        {
            if (firstMaxBetEver)
            {
                Dictionary<string, object> eventData = new Dictionary<string, object>();
                eventData.Add("Count", "1");
                App.Tracker.track(Events.MAX_BET_FTUX, eventData, false);

                firstMaxBetEver = false;
            }
        }
        else
        {
            firstMaxBetEver = false;
        }

        //SHOW BANK ROLL INCREASE PROMPT UNDER CERTAIN CIRCUMSTANCES
        ShowNotCreditsMaxBetPrompt();
    }
    #endregion

    #region multiplier force feedback
    /// <summary>
    /// Starts the glow only when the machine's multiplier differs from the last one seen and the
    /// machine type supports glow. With lastMultiplier 1, a first call at 2× glows, and a second
    /// call at 2× does not restart it. The frames are reversed on every call.
    /// </summary>
    public void ShowMultiplier()
    {
        if( slotsEngine.machine.creditWinningsMult != lastMultiplier )
        {
            if ( useReelGlow )
            {
                PlayReelGlowEffect( true );
            }

            lastMultiplier = slotsEngine.machine.creditWinningsMult;
        }

        TweenReelFrames( false );
    }

    /// <summary>
    /// Only ReelsOne and Tumble machines use the reel glow; every other type returns false.
    /// </summary>
    bool useReelGlow
    {
        get
        {
            switch( slotsEngine.machine.type )
            {
            case SlotMachine.MachineType.ReelsOne:
            case SlotMachine.MachineType.Tumble:
                return true;
            }

            return false;
        }
    }

    public void HideMultiplier()
    {
        lastMultiplier = 0;

        TweenReelFrames( true );
    }
    #endregion

    public void OnButtonGetMorePressed()
    {
    }

    #region powerup press method
    /// <summary>
    /// Hides lines, darkens the reels for 0.8 s and switches the engine into power-up mode, then
    /// updates the visuals. The slider label shows, for example, "3X" for a multiplier of 3, and
    /// the charging labels are cleared.
    /// </summary>
    public void OnPowerUpMultiplierPressed( int multiplier )
    {
        MonoSingleton<LinesManager>.Instance.HideWinningLines();

        MonoSingleton<WinBoxes>.Instance.DarkenReelsTimed(0.8f);

        slotsEngine.ActivatePowerupMode( multiplier );
        ShowMultiplier();
        ShowPowerUpButton( false );
        powerUpSliderLabel.text = multiplier.ToString() + "X";
        powerUpChargingLabel.text = string.Empty;
        powerUpChargingLabel2.text = string.Empty;
        foreach (ParticleSystem sysPart in powerUpActivateEffect)
        {
            sysPart.Play();
        }
    }

    #endregion

    #region data callback methods
    /// <summary>
    /// Refreshes the slider during active power-ups. It also plays the experience particle only on
    /// normal spins, preferring the portrait version when one is assigned and the layout is
    /// portrait.
    /// </summary>
    public void OnSpinStarted(Notification notification)
    {
        if (slotsEngine.power_up_active)
        {
            UpdatePowerUp();
        }

        if (slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL)
        {
            if (particleBetExpPortrait != null && UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait)
            {
                particleBetExpPortrait.Play();
            }
            else if (particleBetExp)
            {
                particleBetExp.Play();
            }
        }

        UpdateBonusSpinsText();
        ToggleDoubleUpButton(false);
    }

    /// <summary>
    /// Runs after each spin. It leaves bonus mode once the last bonus token is spent and checks for
    /// low credits only when no further spin is queued. The glow rule is chosen in priority order:
    /// off when a free-spin feature just triggered, matching power_up_active on the last free spin,
    /// and on when a multiplier above 1 applies to a glow-capable machine. A finished power-up is
    /// then stopped.
    /// </summary>
    public IEnumerator OnSpinEnded(Notification notification)
    {
        if (slotsEngine.machine.spinType == SlotMachine.SpinType.BONUS && slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS) <= 0)
        {
            BonusSpinMode(false); // we just finished the last bonus spin so exit this mode
        }

        if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.NOTHING)
        {
            CheckLowCredits();
        }

        if (slotsEngine.machine.freespinFeatureTriggered)
        {
            PlayReelGlowEffect(false);
        }
        else if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN && slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN)
        {
            PlayReelGlowEffect(slotsEngine.power_up_active);
        }
        else if (slotsEngine.machine.creditWinningsMult > 1 && useReelGlow)
        {
            PlayReelGlowEffect(true);
        }

        if (slotsEngine.power_up_finished)
        {
            StopPowerUp();
        }

        // Double-up is offered only after a positive award and when the next queued spin is a
        // normal one.
        if (SlotsLiteGame.DubZilch.last_awarded_amount > 0 && slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL)
        {
            ToggleDoubleUpButton(true);
        }

        return null;
    }

	/// <summary>
	/// Pays out a minigame that was played outside a spin, clears the playing flag and stops
	/// minigame music if it started. It either resumes free-spin music or shows the spin controls,
	/// and in both cases re-enables the objects suspended for the minigame.
	/// </summary>
	public void OnMiniGameComplete( Notification notification )
	{
		if ( true == playingMinigameOutsideSpin )
		{
			PlayerScore.Instance.AddCredits( MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.minigameCreditValue, 1.3f, false, true );
			playingMinigameOutsideSpin = false;
		}

		SlotsLiteGame.playing_miniGame = false;

        if (playingMinigameMusic)
        {
            SlotsSounds.Instance.music.Stop();
        }
        
        if( slotsEngine.machine.NextToken() == SlotMachine.SpinType.FREESPIN )
		{
            if (LevelManager.CurrentLevel != null && LevelManager.CurrentLevel.soundSet != null)
            {
                SoundManager.Play(LevelManager.CurrentLevel.soundSet.freeSpinsMusic, true, null);
            }
		}
		else
		{
			ShowSpinControls();
		}

		ResumeMainGame();
	}
    #endregion
    #region minigame code
    /// <summary>
    /// Sets the scene to load, then uses the general overload with a bet of 0.
    /// </summary>
    public void PlayMiniGame( string specificMiniGameName )
	{
		miniGameLevelName = specificMiniGameName;
		PlayMiniGame( 0 );
	}

	/// <summary>
	/// Records whether the minigame is played outside a spin, tracks the event under the current
	/// level name and opens the waiting window. It does not load the minigame scene itself.
	/// </summary>
	public void PlayMiniGame( decimal minigamebet = 0, bool playingWithoutSpin = false )
	{
        playingMinigameOutsideSpin = playingWithoutSpin;
		Dictionary<string, object> eventDict = new Dictionary<string, object>();
		eventDict.Add( "Amount", 1 );
		App.Tracker.track( Events.LOCATION_MINIGAME + " " + LevelManager.CurrentLevel.levelName, eventDict, false );

        ConnectionlessPopupManager.EnableWindow<WaitForMiniGameComplete>(128, true);
	}

	/// <summary>
	/// playing_miniGame guards against a second trigger. Pending invokes are cancelled before
	/// rescheduling, so only one sequence runs. The sound plays at 0.33 s, the music at 1.33 s and
	/// the scene loads at 2 s; the music is skipped when free spins come next, so their music keeps
	/// playing.
	/// </summary>
	public void OnMiniGameWasTriggered()
	{
		if( false == SlotsLiteGame.playing_miniGame )
		{
			SlotsLiteGame.playing_miniGame = true;
			HideSpinControls();
		
			CancelInvoke("PlayMiniGameDelayed");
			CancelInvoke("PlayMiniGameSound");
            CancelInvoke("PlayMiniGameMusic");

			Invoke( "PlayMiniGameDelayed", 2.0f );
			Invoke( "PlayMiniGameSound", 0.33f );
            if (slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN)
            {
                Invoke("PlayMiniGameMusic", 1.33f);
            }
		}
	}

	void PlayMiniGameSound()
	{
        SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.rewards.stairwayStartSound, "UI");
	}

	void PlayMiniGameMusic()
	{
        playingMinigameMusic = SlotsSounds.Instance.music.PlayByName(miniGameLevelName);
    }

	/// <summary>
	/// Additive loading keeps the main game scene loaded alongside the minigame.
	/// </summary>
	public void PlayMiniGameDelayed()
	{
		Application.LoadLevelAdditive( miniGameLevelName );
	}

    public string GetMiniGame()
    {
        return miniGameLevelName;
    }
    #endregion

    #region Meters callback
    /// <summary>
    /// Pushes the player's experience and level to the meters when data arrives; levelLabel must be
    /// assigned.
    /// </summary>
    public void OnDataReady(Notification notification)
    {
        PlayerScore.Instance.SetExp(App.Player.experience);
        StartCoroutine(PlayerScore.Instance.UpdateExperienceUI(0f));

        var level = App.Player.level;
        levelLabel.text = level.ToString();

        InitializeJackPot();
    }
    #endregion

    #region ui methods
    /// <summary>
    /// Coins at or below the threshold show the low-credits prompt, whether or not an OOCFlow
    /// instance exists.
    /// </summary>
    void CheckLowCredits()
    {
        if (App.Player.Properties.coins <= lowCreditsThreshold)
        {
            if (null != OOCFlow.Instance)
            {
                ShowLowCreditsPrompt();
                return;
            }

            ShowLowCreditsPrompt();
        }
    }
    #endregion

    /// <summary>
    /// The optional parameter lets this run both as a notification handler and from a direct call.
    /// </summary>
    public void ShowOutOfCredits(Notification notification = null)
    {
        ConnectionlessPopupManager.EnableWindow<OutOfCreditsMessage>(128, true);
        ConnectionlessPopupManager.GetWindow<OutOfCreditsMessage>().Setup("OUT OF COINS");
    }

    /// <summary>
    /// Fades the menu panels to transparent over 0.5 s after a 1-second delay. It hides winnings on
    /// every ButtonLevelLoader present right now, then fires full-screen mode.
    /// </summary>
    public void HideMainMenuUI()
    {
        for (int i = 0; i < mainMenuUIPanels.Length; ++i)
        {
            TweenAlpha.Begin(mainMenuUIPanels[i].gameObject, 0.5f, 0f).delay = 1f;
        }

        ButtonLevelLoader[] buttonLevelLoaders = FindObjectsOfType(typeof(ButtonLevelLoader)) as ButtonLevelLoader[];
        foreach (ButtonLevelLoader button in buttonLevelLoaders)
        {
            button.HideTotalWinnings();
        }
        FullScreenManager.FireFullScreen();
    }

    /// <summary>
    /// Fades the panels back to opaque with no delay and shows winnings on every ButtonLevelLoader
    /// currently in the scene.
    /// </summary>
    public void ShowMainMenuUI()
    {
        for (int i = 0; i < mainMenuUIPanels.Length; ++i)
        {
            TweenAlpha.Begin(mainMenuUIPanels[i].gameObject, 0.5f, 1f).delay = 0f;
        }

        ButtonLevelLoader[] buttonLevelLoaders = FindObjectsOfType(typeof(ButtonLevelLoader)) as ButtonLevelLoader[];
        foreach (ButtonLevelLoader button in buttonLevelLoaders)
        {
            button.ShowTotalWinnings();
        }
    }

    #region bigstacks & betting tips
    /// <summary>
    /// The reference bet is the third configured bet when more than two exist, otherwise the first.
    /// With bets [1, 2, 5, 10] the reference is 5, so selecting 10 resets the low-bet count.
    /// </summary>
    public void bettingTipCheck(decimal selection)
    {
        decimal betCheck = SlotsLiteConstants.getBetCount() > 2 ? SlotsLiteConstants.getBet(2) : SlotsLiteConstants.getBet(0);

        if (selection > betCheck )
        {
            lowBetCount = 0;
        }
    }

    /// <summary>
    /// Counts a spin as low when its bet is at or below the same reference bet used by
    /// bettingTipCheck.
    /// </summary>
    public void bettingTipSpinTracker(decimal betValue)
    {
        decimal betCheck = SlotsLiteConstants.getBetCount() > 2 ? SlotsLiteConstants.getBet(2) : SlotsLiteConstants.getBet(0);

        if (betValue <= betCheck)
        {
            lowBetCount++;
        }
    }

    /// <summary>
    /// Queues the max-bet tutorial once per run, after at least 10 low-bet spins.
    /// </summary>
    public void showBettingTip()
    {
        if (!bettingTipShownThisSession && lowBetCount >= 10)
        {
            MonoSingleton<UITutorialManager>.Instance.QueWindow(UITutorialManager.E_TYPE.MAXBET);

            bettingTipShownThisSession = true;
        }
    }

    #endregion

    #region quit game
    public void OnQuitGamePressed()
    {
        Application.Quit();
    }
    #endregion

    #region Miscillaneous methods
    /// <summary>
    /// SetActiveSelf toggles only each listed object's own flag; ResumeMainGame reverses it for the
    /// same list.
    /// </summary>
    public void SuspendMainGame()
	{
		foreach(GameObject g in deactivateDuringMiniGame)
		{
			NGUITools.SetActiveSelf( g, false );
		}
	}

	public void ResumeMainGame()
	{
		foreach(GameObject g in deactivateDuringMiniGame)
		{
			NGUITools.SetActiveSelf( g, true );
		}
	}

	/// <summary>
	/// Cancelling first means only the most recent wait time decides when the prompt closes.
	/// </summary>
	public void InvokeCloseCreditsPrompt(float waitSeconds)
	{
		CancelInvoke("CloseLowCreditsPrompt");
		Invoke("CloseLowCreditsPrompt", waitSeconds);
	}

	void CloseLowCreditsPrompt()
	{
		ShowLowCreditsPrompt( false );
	}

	/// <summary>
	/// Applies only to players above level 7; for lower levels both showing and closing are
	/// skipped.
	/// </summary>
	public void ShowLowCreditsPrompt( bool show = true )
	{
        if (lowCreditsSlideDownPrompt != null && App.Player.level > 7)
        {
            NGUITools.SetActive(lowCreditsSlideDownPrompt, show);
        }
        
    }

	/// <summary>
	/// Returns true only on the call that actually shows the prompt: the first one where coins are
	/// below the play price at the highest bet. Every other call hides the prompt if it is visible.
	/// </summary>
	public bool ShowNotCreditsMaxBetPrompt()
	{
		if(notCreditsMaxBetPrompt != null)
		{
			if(notCreditsMaxBetPromptAppeared == false && App.Player.Properties.coins < slotsEngine.machine.PlayPriceForBetLevel(SlotsLiteConstants.getBet(SlotsLiteConstants.getBetCount() - 1)))
			{
                notCreditsMaxBetPromptAppeared = true;
				NGUITools.SetActive(notCreditsMaxBetPrompt, true);
				return true;
			}
			else if(notCreditsMaxBetPrompt.activeSelf)
			{
				NGUITools.SetActive(notCreditsMaxBetPrompt, false);
			}
		}
		return false;
	}
	#endregion

	#region powerup purchase notification
	/// <summary>
	/// The "multiplier" value must be a boxed int for the unboxing cast to work. Without a purchase
	/// window, the power-up activates immediately through the singleton.
	/// </summary>
	public void OnPowerupPurchaseSucceeded( Notification n )
	{
		int multiplier = (int)n.data["multiplier"];
		if( powerupPurchaseSucceededWindow != null )
		{
			NGUITools.SetActive( powerupPurchaseSucceededWindow.gameObject, true );
			powerupPurchaseSucceededWindow.SetPowerup( multiplier );
		}
		else
		{
			MonoSingleton<GameControlUI>.Instance.OnPowerUpMultiplierPressed( multiplier );
		}
	}
	#endregion

    /// <summary>
    /// Plays the charge sound and refreshes the slider, which may offer activation when the charge
    /// reaches 100.
    /// </summary>
    void OnPowerUpCharge()
    {
        SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.rewards.powerupChargeEarned, "UI");
        UpdatePowerUp();
    }

    #region errorwindow
    public void ShowErrorWindow()
    {
        if(errorWindow != null)
        {
            NGUITools.SetActive(errorWindow, true);
        }
    }
    #endregion

    public void OnPlayerCreditsCountingUp()
    {
    }

    /// <summary>
    /// Shows or hides the double-up button, and does nothing when none is assigned.
    /// </summary>
    public void ToggleDoubleUpButton(bool show)
    {
        if (doubleUpButton)
        {
            NGUITools.SetActive(doubleUpButton, show);
        }
    }
    private void OnServerSync(Notification notification)
    {
        
    }

    void CheckGameUISetup()
    {
        GameObject[] creditDisplays = GameObject.FindGameObjectsWithTag("PlayerCreditsStatView");
    }
}
