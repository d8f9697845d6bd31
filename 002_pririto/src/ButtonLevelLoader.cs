using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One lobby card for one machine. Setup fills the visuals once, and HandleLock recomputes the
/// locked, coming-soon and new state each time it is called. Launch state is shared by all cards
/// through the static levelIsLoading.
/// </summary>
public class ButtonLevelLoader : MonoBehaviour
{
	[Tooltip("Enable Extra Debug info, turn this off for builds")]
	public bool debug;
	private LevelManager levelManager;
	/**
	 * A reference to the Game's Machine and Level Data/Definition
	*/
	[HideInInspector]
	public LevelDefinition levelDef;
	private int machineLevelIndex;
	private int initializedLock;
	private int unlockLevel;
	[HideInInspector]
	public bool locked = true;
	private bool available = true;
	private int lockedTest = 1;
	public Color lockedColor = new Color(1f, 1f, 1f);
	/**
		lockRoot is what contains the "LockTag"
	*/
	public Transform lockRoot;
	/**
		levelNeededRoot is what contains the "Level<br>XX<>Needed"
	*/
	public Transform levelNeededRoot;
	/**
		root gameObject which shows when a machine is coming soon
	*/
	public Transform comingSoonRoot;
	public GameObject comingSoonDateRoot;
	/**
		What is shown when a machine IS "new".
	*/
	public Transform newRoot;
	/**
		placeHolderRoot is activated if the machine is a placeholder, this activates the overall "Coming Soon" and disables things like locks and "x, y was unlocked" messages/etc.
	*/
	public Transform placeHolderRoot;

	public Transform comingSoonNonPlaceHolder;

	public UILabel comingSoonDateLabel;
	/**
		The Level Label (Level<br>XX<>Needed), gets the level from "unlockLevel"
	*/
	public UILabel unlockLevelLabel;
	/**
		The sprite for the machine logo, e.g. "dragon_tale2"
	*/
	public UISprite levelSprite;
	/**
		A alternative to levelSprite, this can instead be filled with a Texture in UITexture, and it will set the logo to said texture.
	*/
	public UITexture levelTexture;
	/**
		An Alternative to the above two, instead of using an NGUI Sprite or UITexture, use a mesh render and project the logo onto a mesh. Changes very little (or nothing at all), ups the memory quite a bit, shouldn't be used unless needed.
	*/
	public MeshRenderer levelMesh;
	/**
		Sets the colors of the reels to the machine's background color.
	*/
	public UISprite reelsBG;
	/**
		Used to change the screen of a machine if its coming soon/etc.
	*/
	public UISprite machineScreenSprite;
	/**
		Used to change the "Background Price" sprite which is displayed above the price.
	*/
	public UISprite priceBG;
	/**
		Used to change the text of the "levelTItle" box at the bottom of the machine card.
	*/
	public UISprite levelTitle;
	public UILabel priceLabel;
	public GameObject jackPot;
	/**
		The gameObject holding the data (totalWinnings) which refreshes which prices should show - e.g. Lets Play! and the price badge, etc.
	*/
	public Transform totalWinningsRoot;
	public UILabel totalWinnings;
	/**
		used for background color, and activates if the machine is "newly" available/is a "Big Win" machine
	*/
	public UISprite highlightGlow;

	/**
		Sprites which will change in their alpha value if the machine is locked.
	*/
	public UISprite[] darkenSpritesOnLock;
	/**
		Sprites which will change colors if the machine is not available.
	*/
	public UISprite[] colorizeSpritesWhenUnavailable;
	public Color unAvailableColor;
	private SlotsLiteMenuCarousel menuCarousel;
	private Vector2 draggedAmountSincePressed;

	public UIPanel logoTransformPanel;
	public GameObject logoTransformTweenFrom;
	public GameObject logoTransformTweenTo;
	public bool hideOriginalLogoOnTransition;

	private bool clicked;
	public bool pushOthersAwayOnClick;




	/**
		The window that appears when the user clicks a locked machine. Gets set when it becomes available.
	*/
	public UnlockLocationDialog unlockLocationDialog;
	public UITweener[] unlockTweens;
	public GameObject unlockedEffect;

	public UILabel machineLevelLabel;
	public Transform machineLevelRoot;
	public UILabel machineExpLabel;
	public UISlider machineExpSlider;
	public GameObject backEffect;
	public AudioClip levelSelectSound;
	public bool makePixelPerfect;

	/**
		by default at 16 pixels, if draggedAmountSincePressed is greater than accidentalDragMagnitude, it will not launch the machinr
	*/
	[SerializeField]
	private float accidentalDragMagnitude = 16f;

	private bool initialized;
	public UISprite[] tileBorder;
	private Vector3 lockOriginalRootPosition;

	[Tooltip("keep the button in a dimmed state until the unlocking has happened")]
	public bool stayDarkUntilUnlockTweensPlay;

	[Tooltip("Center the draggable panel on this when it is unlocked")]
	public bool centerOnTargetOnUnlock;

	[Tooltip("Hide the jackpot when locked, to avoid overlapping UI")]
	public bool hideJackpotWhenLocked;

	/**
		A limit where decimals won't be shown on the priceLabel if they're above this.
	*/
	public decimal hideDecimalsInPriceIfAbove = 1;

	private ButtonLevelLoaderDebugger buttonLevelLoaderDebugger;
	private List<string> debugLog = new List<string>();

	public UICarouselItemTiltAngle MCTiltAngle;
	public UICarouselDraggableItem MCDraggable;
	public UICarouselItemAdditiveFade MCAdditiveFade;

	public SetColorToMachine machineColor;

	public GameObject targetButton;


	public void Awake()
	{
		this.levelManager = FindObjectOfType(typeof(LevelManager)) as LevelManager;

		this.menuCarousel = FindObjectOfType(typeof(SlotsLiteMenuCarousel)) as SlotsLiteMenuCarousel;

		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnHighRollerChange");

		if(lockRoot)
		{
			lockOriginalRootPosition = lockRoot.transform.localPosition;
		}

		// This resets the shared static launch guard, so any card waking up reopens clicks on all
		// cards.
		levelIsLoading = false;

		if(targetButton != null) {
			UIEventListener.Get(targetButton).onClick += TargetButtonClicked;
		}
	}

	// Use this for initialization
	void Start()
	{
		if(!this.initialized && this.levelDef != null)
		{
			this.Setup(null, -1);
		}

		HandleLock();

		if(levelTexture && stayDarkUntilUnlockTweensPlay)
		{
			levelTexture.color = lockedColor;
		}

		if(levelDef.downloadOnly)
		{
			DownloadMachine();
		}
	}

	public void OnEnable()
	{
		Initialize();
		if(!this.initialized)
		{
			return;
		}
		HandleLock();
	}

	public void Initialize()
	{
		if(this.levelDef != null && !this.levelDef.downloadOnly)
		{
			this.InitLock();

			HandleLock();

			RefreshLevel();
		}
	}

	/// <summary>
	/// Reruns Setup with the current definition and index. Because initialized is already set,
	/// Setup only stores them, and lock and notification handling follow.
	/// </summary>
	public void RefreshFromDownload()
	{
		DebugLog("RefreshFromDownload()", true);

		this.levelDef.SetupTimeDate();

		if(this.levelDef.mustSendNotification)
		{
			// The notification is sent one second later, not during this refresh.
			Invoke("SendNotification", 1.0f);
		}

		this.Setup(this.levelDef, GetIndex());

		this.InitLock();

		HandleLock();

		RefreshLevel();

		if(!String.IsNullOrEmpty(this.levelDef.releaseDate))
		{
			DebugLog("releaseDate: " + this.levelDef.releaseDate, true);
		}
	}

	private void SendNotification()
	{
		this.levelDef.SendNotification();
	}

	//If the machine comes from a download from LoadRemoteAsset, do things like show a "coming soon" screen.
	private void DownloadMachine()
	{
		DebugLog("DownloadMachine()", true);
		if(!HasDownloaded)
		{
			LoadRemoteAsset.Instance.DownloadBundle(this.levelDef.levelName, this.levelDef.bundleVersion, LoadRemoteAsset.DownloadStyle.SLOTSLITE);
			HandleLock();
		}else
		{
			RefreshFromDownload();
		}
	}

	/**
		Sets up a machine in a given index amount in a row to the given level definition (level definition holds data for a machine, such as "levelName", which will be "angCai", "dragonTale", etc).
	*/
	public void Setup(LevelDefinition levelDefinition, int index)
	{
		if(levelDefinition != null)
		{
			this.levelDef = levelDefinition;
		}else
		{
			return;
		}

		this.machineLevelIndex = index;

		if(this.initialized)
		{
			return;
		}else
		{
			this.initialized = true;
		}

		this.unlockLevel = this.levelDef.unlockLevel;

		if(this.levelSprite)
		{
			this.levelSprite.spriteName = this.levelDef.levelName;
		}

		if(this.levelTexture)
		{
			loadTexture(this.levelTexture ,  SlotsLiteConstants.getGame().ToString(), this.levelDef.levelName);
		}
		if (this.levelMesh != null)
		{
			loadMeshTexture ( SlotsLiteConstants.getGame().ToString() , this.levelDef.levelName);
		}

		if(this.machineScreenSprite)
		{
			this.machineScreenSprite.spriteName = "machine_" + this.levelDef.levelName;
		}

		if(this.levelTitle)
		{
			this.levelTitle.spriteName = this.levelDef.levelName + "_title";
			this.levelTitle.MakePixelPerfect();
		}

		if(this.reelsBG )
		{
			// custom machine background for dragon tale
			if(SlotsLiteConstants.getGame() == SlotsLiteConstants.GameNames.DragonTale)
				this.reelsBG .color = this.levelDef.background;
			else
				this.reelsBG.color = this.levelDef.reelsBG;
		}

		if(this.priceLabel)
		{
			float priceNumber = levelDef.price;
			// Prices below hideDecimalsInPriceIfAbove keep two decimals, and the rest are shown
			// whole with group separators. With the default of 1, a price of 0.5 shows "0.50" and
			// 1500 shows "1,500".
			if((decimal)priceNumber < this.hideDecimalsInPriceIfAbove)
			{
				this.priceLabel.text = priceNumber.ToString("0.00");
			}else
			{
				this.priceLabel.text = priceNumber.ToString("n0");
			}
		}

		if(this.priceBG)
		{
			this.priceBG.color = new Color(this.levelDef.background.r, this.levelDef.background.g, this.levelDef.background.b, this.priceBG.color.a);
		}

		if(this.highlightGlow)
		{
			// A color scaled by 1.25 can go past 1 per channel, brightening the glow above the
			// background color.
			this.highlightGlow.color = levelDef.background*1.25f;
		}

		bool jackpot = levelDef.progressiveJackPot;

		if(this.jackPot != null)
		{
			NGUITools.SetActive(this.jackPot, levelDef.progressiveJackPot);
		}

		if(this.tileBorder.Length > 0)
		{
			for(int i = 0; i < this.tileBorder.Length; i++ )
			{
				// Every tile border uses the same "<levelName>_tile" sprite.
				this.tileBorder[i].spriteName = this.GetLevelName() + "_tile";
			}
		}

		this.InitLock();

		RefreshLevel();
	}

	public void LevelDownloaded(Notification note = null)
	{
		if((note.data["level"] as string) == this.levelDef.levelName)
		{
			DebugLog("Download Complete.", false);
			HandleLock();
		}
	}

	//When the model is set to activate, meaning we've set all the values we want (by calling Setup() basically.)
	/**
		Called when the Model is set to activate/becomes visable, e.g. after the intro.
	*/
	public void InitLock()
	{
		if(!this.lockRoot)
		{
			this.lockRoot = this.transform.FindChild("LockTag");
		}

		this.unlockLevelLabel.text = this.unlockLevel.ToString();
		if(this.totalWinningsRoot)
		{
			HideTotalWinnings();
			NGUITools.SetActive(this.totalWinningsRoot.gameObject, false);
		}
	}

	public bool HasDownloaded{
		get{ return LoadRemoteAsset.Instance.AssetLoaded(this.levelDef.levelName, -1, LoadRemoteAsset.DownloadStyle.SLOTSLITE); }
	}

	/// <summary>
	/// True when LevelManager reports the machine unavailable, or when it is download-only and its
	/// bundle is not loaded yet.
	/// </summary>
	public bool IsComingSoon{
		get{
			bool levelAvailable = LevelManager.isMachineAvailable(this.levelDef);
			if(!levelAvailable){
				return true;
			}

			if(this.levelDef.downloadOnly==true && !this.HasDownloaded){
				return true;
			}
			return false;
		}
	}

	#region Machine Locking
	/**
		Handles locking, level requirements, assets, if the machine is coming soon, all this jazz.
	*/
	public void HandleLock()
	{
		if(!this.initialized) { return; }
		DebugLog("HandleLock()", true);

		bool isLocked = true;
		bool hasEnoughLevel = App.Player.level >= this.levelDef.unlockLevel;
		if(hasEnoughLevel)
		{
			isLocked = false;
		}

		// A non-empty release date marks the machine as a timed release. Only timed releases can
		// show the "new" badge below.
		if(!String.IsNullOrEmpty(this.levelDef.releaseDate))
		{
			this.levelDef.isTimedRelease = true;
		}

		if(IsComingSoon)
		{
			DebugLog("Coming Soon...", false);
			isLocked = true;

			HideTotalWinnings();

			NGUITools.SetActive(this.lockRoot.gameObject, true);
			if(this.levelNeededRoot != null)
			{
				NGUITools.SetActive(this.levelNeededRoot.gameObject, false);
			}
			NGUITools.SetActive(this.comingSoonRoot.gameObject, true);

			if(this.newRoot != null)
			{
				NGUITools.SetActive(this.newRoot.gameObject, false);
			}

			foreach(UISprite spriteToColorize in this.colorizeSpritesWhenUnavailable)
			{
				spriteToColorize.color = this.unAvailableColor;
			}

			if(this.levelTexture)
			{
				this.levelTexture.color =  this.unAvailableColor*0.5f;
				this.levelTexture.alpha = 1;
			}

			//If the machine is timed (it has a release date, etc.), show the hunt date. Should turn itself off once the date reaches this point (see - !this.levelDef.IsAvailableRightNow)
			if(!String.IsNullOrEmpty(this.levelDef.releaseDate))
			{
				if(this.comingSoonDateLabel)
				{
					if(!this.levelDef.IsAvailableRightNow)
					{
						// "d" is the short date pattern of the current culture.
						this.comingSoonDateLabel.text = levelDef.releaseDateTime.Date.ToString("d");
						NGUITools.SetActive(comingSoonDateRoot, true);
					}else
					{
						NGUITools.SetActive(comingSoonDateRoot, false);
					}
				}
			}else if(this.comingSoonDateRoot)
			{
				NGUITools.SetActive(comingSoonDateRoot, false);
			}
		}else
		{
			DebugLog("Not Coming Soon", false);
			this.available = true;

			NGUITools.SetActive(this.comingSoonRoot.gameObject, false);
			if(this.levelNeededRoot != null)
			{
				NGUITools.SetActive(this.levelNeededRoot.gameObject, true);
			}

			if(!this.levelDef.isTimedRelease && this.newRoot != null)
			{
				NGUITools.SetActive(this.newRoot.gameObject, false);
			}
			else if(LevelManager.isMachineNew(this.levelDef) && this.newRoot != null)
			{
				DebugLog("Machine is [ffff66]new![-]", false);
				NGUITools.SetActive(this.newRoot.gameObject, true);
			}
			else if(this.newRoot != null)
			{
				NGUITools.SetActive(this.newRoot.gameObject, false);
			}

			if(this.levelTexture)
			{
				this.levelTexture.color = Color.white;
				this.levelTexture.alpha = 1;
			}
		}

		if(!hasEnoughLevel)
		{
			DebugLog("hasEnoughLevel:  " + hasEnoughLevel, false);
		}

		DebugLog("isLocked: " + isLocked, false);

		if(isLocked)
		{
			this.locked = true;

			// Editor-only escape hatch: after enough taps on a locked card, lockedTest passes 6
			// and the card stays unlocked in the editor.
			if(lockedTest > 6 && Application.isEditor)
			{
				this.locked = false;
			}

			if(!this.lockRoot)
			{
				this.lockRoot = this.transform.FindChild("LockTag");
			}
			this.unlockLevelLabel.text = this.unlockLevel.ToString();

			// A coming-soon card already turned the lock tag on in the branch above.
			if(!IsComingSoon)
			{
				NGUITools.SetActive(this.lockRoot.gameObject, true);
			}
			if(this.totalWinningsRoot)
			{
				HideTotalWinnings();
				NGUITools.SetActive(this.totalWinningsRoot.gameObject, false);
			}

			if(this.levelTexture)
			{
				this.levelTexture.color = this.lockedColor;
			}

			DarkenSprite(true);

			if(this.locked)
			{
				if(this.levelTitle){ NGUITools.SetActive(this.levelTitle.gameObject, false); }
			}
		}else
		{
			this.locked = false;
			this.available = true;

			NGUITools.SetActive(this.lockRoot.gameObject, false);
			ShowTotalWinnings();

			DarkenSprite(false);

			if(this.levelTitle){ NGUITools.SetActive(this.levelTitle.gameObject, true); }

			if(this.jackPot != null)
			{
				NGUITools.SetActive(this.jackPot, levelDef.progressiveJackPot && this.hideJackpotWhenLocked && this.locked );
			}
		}

		if(this.levelTexture && this.stayDarkUntilUnlockTweensPlay)
		{
			this.levelTexture.color = this.lockedColor;
		}

		if(this.jackPot != null)
		{
			NGUITools.SetActive(this.jackPot, levelDef.progressiveJackPot);
		}
	}

	public void UnlockNow(){ UnlockNow(0.0f); }
	/// <summary>
	/// Coroutines cannot start on an inactive object, so an inactive card is unlocked at once,
	/// without tweens or the winnings fade-in.
	/// </summary>
	public void UnlockNow(float delay)
	{
		if(gameObject.activeSelf && gameObject.activeInHierarchy)
		{
			StartCoroutine(UnlockDelayed(delay));
		}else
		{
			DebugLog("Inactive, Skipping coroutine...", false);
			this.locked = false;
			NGUITools.SetActive(this.lockRoot.gameObject, false);
		}
	}

	public void UnlockNowWithoutAnim()
	{
		this.stayDarkUntilUnlockTweensPlay = false;
		if(this.unlockedEffect)
		{
			NGUITools.SetActive(this.unlockedEffect, true);
		}
		this.locked = false;
		ShowTotalWinnings();
	}

	/**
		 * To be ran when the level in which this machine exists is exited - resets the level to the unlocked but not yet revealed state - e.g. re-locks the machine, etc.
	*/
	public void ResetRevealAnimation()
	{
		if(this.levelTexture != null)
		{
			this.levelTexture.color = this.lockedColor;
		}
	}

	//Coroutine required due to time delay ...
	private IEnumerator UnlockDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);

		foreach(UITweener tween in unlockTweens)
		{
			if(!tween.gameObject.activeSelf)
			{
				NGUITools.SetActive(tween.gameObject, true);
			}
			tween.Play(true);
		}

		if(this.levelTexture && this.stayDarkUntilUnlockTweensPlay)
		{
			DebugLog("Undarkening", false);
			if(levelTexture.gameObject.activeInHierarchy)
			{
				TweenColor tc = TweenColor.Begin(this.levelTexture.gameObject, 0.6f, Color.white);
				tc.delay = 0.25f;
				tc.ignoreTimeScale = false;
			}else
			{
				this.levelTexture.color = Color.white;
			}

			// Cleared so that later HandleLock calls stop forcing the logo back to lockedColor.
			this.stayDarkUntilUnlockTweensPlay = false;
		}

		this.locked = false;
		ShowTotalWinnings();
	}

	#endregion

	void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			this.draggedAmountSincePressed = Vector2.zero;
		}
	}

	void TargetButtonClicked(GameObject sender)
	{
		if(targetButton != null) {
			OnClick();
		}
	}

	/**
		 * Called when the level is clicked - mouse down and back up, drag isnt far enough to be a drag, level isnt already loading, the menu carousel isnt spinning,   - tries to launch the machine if all is well (level selecting, etc.).
	*/
	void OnClick()
	{
		if(App.Player == null)
		{
			MonoSingleton<GameControlUI>.Instance.ShowErrorWindow();
			return;
		}

		// Checks run in this order, and any one of them drops the tap: no player (shows the error
		// window), a launch already running, the carousel spinning, an accidental drag, or a
		// high-roller transition.
		if(levelIsLoading){ return; }

		if(this.menuCarousel && this.menuCarousel.spinning){ return; }

		// A press that dragged further than accidentalDragMagnitude (16 by default) counts as a
		// carousel swipe, not a tap. OnPress zeroes the total and OnDrag adds to it.
		if(this.draggedAmountSincePressed.magnitude > this.accidentalDragMagnitude){ return; }

		if(HighRollerManager.isTransitioning) { return; }

		if(!this.locked)
		{
			if(this.collider != null) {
			this.collider.enabled = false;
			}

			if(targetButton != null) {
				targetButton.collider.enabled = false;
			}

			// Every card's collider is turned off, not just this one, so a second tap elsewhere
			// cannot start another launch during the transition.
			ButtonLevelLoader[] all = FindObjectsOfType(typeof(ButtonLevelLoader)) as ButtonLevelLoader[];
			foreach(ButtonLevelLoader button in all)
			{
				if(button.collider != null) {
					button.collider.enabled = false;
				}
				if(button.targetButton != null) {
					button.targetButton.collider.enabled = false;
				}
			}

			if(levelSelectSound != null)
			{
				SoundManager.PlayCappedSFX(levelSelectSound, "UI");
			}

			if(this.backEffect)
			{
				this.backEffect.SetActive(true);
			}

			levelIsLoading = true;
			LaunchLevel();
		}else
		{
			// The position is restored before shaking, so a tap during a running shake does not
			// drift the lock tag away from its resting spot.
			this.lockRoot.transform.localPosition = lockOriginalRootPosition;

			// The shake grows with each tap. At lockedTest 1 the amplitude is about 7.0 per axis,
			// at 6 it is about 32.0, and at 7 it is about 37.0.
			var amplitude = new Vector3(2 + 5.00265f*this.lockedTest, 2 + 5.00265f*this.lockedTest, 0);
			GoTweenConfig config = new GoTweenConfig().shake(amplitude, GoShakeType.Position, 1, true);
			Go.to(this.lockRoot.transform, 0.5f, config);


			if(unlockLocationDialog && this.levelDef.IsAvailableRightNow)
			{
				AbstractWindowsManager.Instance.AddToQueue(unlockLocationDialog.gameObject);

				unlockLocationDialog.SetUnlockWindow(this.levelDef.levelName, this.levelDef.unlockLevel);
			}

			if(this.levelManager.lockedMessage && SlotsLiteConstants.getGame() != SlotsLiteConstants.GameNames.DragonTale)
			{
				this.levelManager.lockedMessage.ShowMessage(String.Format(Localization.Localize("locked_until_level_6", string.Empty), this.unlockLevel));
			}

			// lockedTest starts at 1 and stops counting at 7. In the editor, the tap that lifts it
			// past 6 drops unlockLevel to 0 and reruns HandleLock, so the seventh tap on a locked
			// card unlocks it.
			if(this.lockedTest <= 6)
			{
				lockedTest ++;
				if(lockedTest > 6 && Application.isEditor)
				{
					this.unlockLevel = 0;
					this.locked = false;
					this.HandleLock();
				}
			}
		}
	}

	void OnDrag(Vector2 delta)
	{
		this.draggedAmountSincePressed += delta;
	}

	/**
	 * Called by OnClick if the machine is not locked, etc. - Loads the machine for playing.
	*/
	private void LaunchLevel()
	{
		clicked = true;

		this.levelManager.SetCurrentLevel(levelDef.levelName, true);
		LevelAtlasLoader.Instance.LoadAtlases(null);
		this.levelManager.StartTransitionToLevel();
		if(this.pushOthersAwayOnClick)
		{
			this.pushOthersAway();
		}

		GameObject container = null;
		Transform logoSpriteTweenTo = null;
		Transform logoSpriteTweenContainer = null;

		if(levelSprite)
		{
			if(menuCarousel && menuCarousel.logoTweenTo)
			{
				logoSpriteTweenTo = menuCarousel.logoTweenTo.transform;
				logoSpriteTweenContainer = menuCarousel.fullScreenFadePanel.transform;
			}else if(logoTransformTweenTo && logoTransformPanel)
			{
				logoSpriteTweenTo = logoTransformTweenTo.transform;
				logoSpriteTweenContainer = logoTransformPanel.transform;
			}

			if(logoSpriteTweenTo != null)
			{
				container = NGUITools.AddChild(logoSpriteTweenContainer.gameObject, levelSprite.gameObject, false);
				TweenTransform logoTransform = TweenTransform.Begin(container.gameObject, this.levelManager.loadLevelDelay, levelSprite.transform, logoSpriteTweenTo);
				logoTransform.method = UITweener.Method.EaseInOut;

				UISprite sprite = container.gameObject.GetComponent(typeof(UISprite)) as UISprite;
				// Depth 256 draws the flying copy above the lobby widgets on its panel.
				sprite.depth = 256;
				if(this.hideOriginalLogoOnTransition)
				{
					this.levelSprite.enabled = false;
				}
			}
		}

		if(this.levelTexture)
		{
			if(menuCarousel)
			{
				container = NGUITools.AddChild(menuCarousel.fullScreenFadePanel.gameObject, levelTexture.gameObject, false);

				if(this.menuCarousel.logoTweenTo != null)
				{
					TweenTransform textureTransform = TweenTransform.Begin(container.gameObject, this.levelManager.loadLevelDelay, this.logoTransformTweenFrom.transform, this.menuCarousel.logoTweenTo.transform);
					textureTransform.method = UITweener.Method.EaseInOut;
				}
			}else if(logoTransformTweenTo != null && this.logoTransformPanel)
			{
				logoSpriteTweenTo = logoTransformTweenTo.transform;
				logoSpriteTweenContainer = this.logoTransformPanel.transform;

				container = NGUITools.AddChild(logoSpriteTweenContainer.gameObject, levelTexture.gameObject, false);

				TweenTransform logoTransform = TweenTransform.Begin(container.gameObject, this.levelManager.loadLevelDelay, levelTexture.transform, logoSpriteTweenTo);
				logoTransform.method = UITweener.Method.EaseInOut;


				if(this.hideOriginalLogoOnTransition)
				{
					this.levelTexture.enabled = false;
				}
			}
		}

		if(this.highlightGlow)
		{
			// The glow grows 5.4 times and fades to 0 over the same loadLevelDelay as the logo.
			TweenScale scaleBigger = TweenScale.Begin(this.highlightGlow.gameObject, this.levelManager.loadLevelDelay, this.highlightGlow.transform.localScale*5.4f);
			scaleBigger.method = UITweener.Method.EaseOut;
			this.highlightGlow.alpha = 1;
			TweenAlpha removeHighlightGlow = TweenAlpha.Begin(this.highlightGlow.gameObject, this.levelManager.loadLevelDelay, 0);
			removeHighlightGlow.method = UITweener.Method.EaseOut;
		}

		// Tells listeners the level will load soon, after all transition tweens have been started.
		NotificationCenter.DefaultCenter.PostNotification(null, "OnLevelLoadingSoon");
	}

	private void RefreshLevel()
	{
	}

	public void HideTotalWinnings()
	{
		if(this.totalWinningsRoot)
		{
			SlotsLiteMenuCarousel.HideTotalWinnings();
			TweenAlpha tween = TweenAlpha.Begin(this.totalWinningsRoot.gameObject, .25f, 0);
			tween.delay = 0;
		}
	}

	public void ShowTotalWinnings()
	{
		if(levelDef == null) { return; }
		if(this.totalWinningsRoot)
		{
			NGUITools.SetActive(this.totalWinningsRoot.gameObject, true);
			TweenAlpha tween = TweenAlpha.Begin(this.totalWinningsRoot.gameObject, .25f, 1);
			tween.delay = 0;
		}
	}

	/**
		Loads the machine logo into a UITexture, from Resources, then the asset bundle, then a placeholder.
	*/
	private void loadTexture(UITexture gameTexture , string gameName, string machineName)
	{
		string resourcePath = "atlas/"+gameName+"/GameLogos/" + machineName;
		Texture stateLogo  = null ;
		stateLogo = Resources.Load(resourcePath) as Texture;
		if(stateLogo != null)
		{
			gameTexture.mainTexture = stateLogo;
		}
		else
		{
			stateLogo= (Texture)LevelAtlasLoader.Instance.LoadTextureFromBundle(machineName, machineName, this.levelDef.downloadOnly);
			if(stateLogo)
			{
				gameTexture.mainTexture = stateLogo;
			}
			else
			{
				stateLogo = Resources.Load("download/"+SlotsLiteConstants.getGame().ToString() +"/Placeholder") as Texture;
				if(stateLogo != null)
				{
					gameTexture.mainTexture = stateLogo;
				}
			}
		}
		if(this.makePixelPerfect)
		{
			gameTexture.MakePixelPerfect();
		}
	}

	/**
		Loads a Texture to the mesh (an alternative way to display the machine logo, it renders them upon an already existing mesh of the appropriate size, takes up lots of memory, avoid if possible.)
	*/
	private void loadMeshTexture ( string gameName , string machineName )
	{
		string resourcePath = "atlas/"+gameName+"/GameLogos/" + machineName;
		Texture stateLogo = Resources.Load(resourcePath) as Texture;
		levelMesh.material.mainTexture = stateLogo;
	}

	/**
	 * Disables/pushes the others away (transform.localPosition.x +- arbitrary value (if the machine is in the middle, the machine is pushed (tweened) left or right off screen, and the two machines opposite it moved towards the middle.)
	*/
	public void pushOthersAway()
	{
		GameObject thisElementsMouldy = null;
		UIDraggablePanel thisDraggable = null;
		if(this.levelTexture)
		{
			thisElementsMouldy = this.levelTexture.gameObject;
			thisDraggable = this.levelTexture.panel.gameObject.GetComponent(typeof(UIDraggablePanel)) as UIDraggablePanel;
		}
		else if(this.levelSprite)
		{
			thisElementsMouldy = this.levelSprite.gameObject;
			thisDraggable = this.levelSprite.panel.gameObject.GetComponent(typeof(UIDraggablePanel)) as UIDraggablePanel;
		}

		if(thisDraggable)
		{
			thisDraggable.enabled = false;
		}

		if(thisElementsMouldy != null)
		{
			TweenScale scaleBigger = TweenScale.Begin(thisElementsMouldy, 0.25f, thisElementsMouldy.transform.localScale*1.33f);
		}

		if(this.collider != null) {
			this.gameObject.collider.enabled = false;
		}

		if(targetButton != null) {
			targetButton.collider.enabled = false;
		}

		ButtonLevelLoader[] all = FindObjectsOfType(typeof(ButtonLevelLoader)) as ButtonLevelLoader[];
		if(all.Length > 0)
		{
			for(int i = 0; i < all.Length; i++ )
			{
				if(all[i] == null){ continue; }
				if(null == all[i].gameObject){ continue; }
				
				// The tapped card sets clicked in LaunchLevel, so it is left in place while every
				// other card is pushed away.
				if(!all[i].clicked)
				{
					if(all[i].levelTexture != null)
					{
						if(all[i].levelTexture.gameObject == null)
						{
							continue;
						}
					}else if(all[i].levelSprite != null)
					{
						if(all[i].levelSprite.gameObject == null)
						{
							continue;
						}
					}

					if(all[i].gameObject.collider == null && all[i].targetButton.collider == null)
					{
						continue;
					}

					// diff is this card's offset from the tapped card. Adding it to the card's own
					// position sends each card further out in the same direction, doubling its
					// distance. A card 300 units away ends 600 away.
					Vector3 diff = all[i].transform.localPosition - this.transform.localPosition;



					if(all[i].lockRoot)
					{
						NGUITools.SetActive(all[i].lockRoot.gameObject, false);
					}

					// The move takes 85% of loadLevelDelay and starts after diff.magnitude/1000
					// seconds. A card 300 units away waits 0.3 s, so nearer cards leave first.
					TweenPosition tp = TweenPosition.Begin(all[i].gameObject, levelManager.loadLevelDelay*(0.85f), diff+all[i].transform.localPosition);
					tp.method = UITweener.Method.EaseOut;
					(all[i].gameObject.GetComponent(typeof(TweenPosition)) as TweenPosition).delay = (diff.magnitude/1000);

					if(all[i].levelTexture)
					{
						// The logo fades over 70% of loadLevelDelay with the same distance-based
						// delay. If no TweenAlpha component is found, the rest of this card's
						// handling is skipped, including its collider.
						TweenAlpha.Begin(all[i].levelTexture.gameObject, levelManager.loadLevelDelay*0.7f, 0);
						if((all[i].levelTexture.gameObject.GetComponent(typeof(TweenAlpha)) as TweenAlpha) == null) { continue; }
						(all[i].levelTexture.gameObject.GetComponent(typeof(TweenAlpha)) as TweenAlpha).delay = (diff.magnitude/1000);
					}else if(all[i].levelSprite)
					{
						TweenAlpha.Begin(all[i].levelSprite.gameObject, levelManager.loadLevelDelay*0.7f, 0);
						if((all[i].levelSprite.gameObject.GetComponent(typeof(TweenAlpha)) as TweenAlpha) == null) { continue; }
						(all[i].levelSprite.gameObject.GetComponent(typeof(TweenAlpha)) as TweenAlpha).delay = (diff.magnitude/1000);
					}

					if(all[i].gameObject.collider != null) {
					all[i].gameObject.collider.enabled = false;
					}

					if(targetButton != null) {
						targetButton.collider.enabled = false;
					}

				}
			}
		}
	}

	/**
		Called through the notification center when the data is ready.
	*/
	public void OnDataReady(Notification notification)
	{
		this.RefreshLevel();
		this.InitLock();

		this.HandleLock();
	}

	public string GetLevelName()
	{
		return this.levelDef.levelName;
	}

	public void OnHighRollerChange()
	{
	}

	public int GetIndex()
	{
		return this.machineLevelIndex;
	}

	/**
		Makes the sprites/textures etc in the darkenSpritesOnLock array darker/less visable when the machine is locked.
	*/
	public void DarkenSprite(bool darken)
	{
		foreach(UISprite sprite in this.darkenSpritesOnLock)
		{
			if(darken)
			{
				float original = sprite.alpha;
				sprite.color = this.unAvailableColor;
				sprite.alpha = original;
			}else
			{
				sprite.color = Color.white;
			}
		}
	}

	public void AttachToButtonDebugger(ButtonLevelLoaderDebugger b)
	{
		this.buttonLevelLoaderDebugger = b;
		buttonLevelLoaderDebugger.refreshLog();
		HandleLock();
	}

	public string GetDebugLog()
	{
		string returnString = string.Empty;
		for(int i = 0; i < debugLog.Count; i++ )
		{
			returnString += (debugLog[i] + "\n");
		}
		return returnString;
	}

	/// <summary>
	/// The log keeps only the newest 30 lines. Bold lines are wrapped in NGUI color tags.
	/// </summary>
	public void DebugLog(string message, bool bold = false)
	{
		if(bold)
		{
			debugLog.Add("[ffffff]" + message + "[-]");
		}else
		{
			debugLog.Add(message);
		}

		while(debugLog.Count > 30)
		{
			debugLog.RemoveAt(0);
		}

		if(this.buttonLevelLoaderDebugger)
		{
			buttonLevelLoaderDebugger.refreshLog();
		}
	}

	/// <summary>
	/// Returns the first card whose level name matches, or null when none does.
	/// </summary>
	private static ButtonLevelLoader GetTournamentSlot(string levelName)
	{
		ButtonLevelLoader[] all = FindObjectsOfType(typeof(ButtonLevelLoader)) as ButtonLevelLoader[];
		ButtonLevelLoader level = null;
		if(all != null)
		{
			for(int i = 0; i < all.Length; i++ )
			{
				if(all[i].GetLevelName() == levelName)
				{
					level = all[i];
					break;
				}
			}
		}

		return level;
	}
	
	/// <summary>
	/// Launches a machine for tournament play by its level name. If no card in the scene has that
	/// name, it returns before anything is spent.
	/// </summary>
	public static void LaunchTournamentSlot(string levelName, decimal price, bool isFree)
	{
		ButtonLevelLoader level = GetTournamentSlot(levelName);

		if(level == null)
		{
			return;
		}

		// Spend credits on machine
		if(!isFree)
		{
			PlayerScore.Instance.RemoveCredits(price);
			App.Tracker.track(Events.TOURNAMENT_SPEND + " " + Math.Truncate(price), "Amount", price);
		}

		// Enable any BG camera's
		CameraManager.Instance.EnableCamerasExcept(CameraManager.Instance.CurrentlyActiveCamera, 0.3f, CameraManager.Instance.CurrentlyActiveGameObject);

		// Mark machine launch type for future use if needed
		SlotsLiteGame.tournamentMode = true;
		SlotsLiteGame.wasPlayingTournamentMode = SlotsLiteGame.tournamentMode;

		level.LaunchLevel();
	}

	/// <summary>
	/// Static, so one launch blocks clicks on every card until Awake on any card resets it to
	/// false.
	/// </summary>
	private static bool levelIsLoading = false;
}
