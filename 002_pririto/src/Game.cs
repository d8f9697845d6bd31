/*
 * Runs one bingo round in a Unity scene and turns what the round earned into player rewards and
 * post-game windows. Game registers itself as a static instance in Awake. startPlaying either
 * resumes a saved round or opens a card-select or events window; startGame then calls init, which
 * resets the per-round tallies, builds the boards and seeds the balls, and readyGoComplete starts
 * ball calling. While the round runs, board and ball code report results through the gain methods,
 * ballCalled and playerMarked. checkGameComplete, endGame and endGamePart2 then settle the rewards
 * and queue popups in the order set by the queue_ constants. suspendGame and ResumeFromSavedGame
 * write and read the same App.SavedGame keys, and nearly every step branches on the static
 * GameRoom.room.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using pririto.bingo;
using pririto.net;
using pririto.storage;



/// <summary>
/// Only one Game is expected at a time: Awake stores it in the static instance and OnDestroy clears
/// that only if it still points here, so getInstance returns null between scenes.
/// </summary>
public class Game : MonoBehaviour
{
	/// <summary>
	/// Standard .NET custom numeric format with group separators and no decimals, so 1234567
	/// renders as 1,234,567 under a culture that uses commas.
	/// </summary>
	public const string numberFormat 					= "#,##0";

	//exact queue number won't matter, but ORDER is important to set up correctly, since windows are shown in the order they are queued
	//and if a popup is queued later in the flow (smaller number), it will break ratings or other startup popups
	private const int queue_JackpotWheel 				= 0;
	private const int queue_MegaCardsWheelsPopup		= 1;
	public	const int queue_MegaCardsCollectionPopup	= 2;
	private const int queue_ChestPopup 					= 3;
	private const int queue_GameSummaryPopup 			= 4;
	private const int queue_ClubScoreNotificationManager = 5;
	private const int queue_CollectionsPopup			= 6;
	public	const int queue_LoteriaCollectionsPopup		= 7;
	private const int queue_PlayerProgressWindow 		= 8;
	private const int queue_LevelUpWindow 				= 9;//if you change queue_LevelUpWindow, you will need to update queue_ClubScoreNotificationManager_Levelup
	private const int queue_ClubScoreNotificationManager_Levelup = 10;//this must always be queue_LevelUpWindow + 1
	private const int queue_IncreaseBonusCollectWindow 	= 11;
	private const int queue_SecretGiftAnimation			= 12;
	private const int queue_RatingsFlow 				= 13;
	private const int queue_DailyGoals					= 14;
	public const int queue_FeaturePopUp					= 15;
	private const int queue_DisplayAdWindow				= 16;
	private const int queue_NewLocationUnlockedWindow	= 17;

	/// <summary>
	/// Two alternative called-balls displays: init shows index 1 only in the PetsRock room and
	/// index 0 everywhere else.
	/// </summary>
	[SerializeField]
	private GameObject[]			ballsCalledUI;
	/// <summary>
	/// Board prefabs per room; generateBoards picks one by GameRoom.room when it first fills a slot
	/// and uses boardPrefabs for every room without its own prefab.
	/// </summary>
	[SerializeField]
	private GameObject				boardPrefabs;
	[SerializeField]
	private GameObject				boardPetsRockPrefabs;
	[SerializeField]
	private GameObject				boardTowerFallPrefabs;
	[SerializeField]
	private GameObject				boardWaterWellPrefabs;
	[SerializeField]
	private GameObject				boardLoteriaPrefabs;
	[SerializeField]
	private GameObject				boardTurkeyPrefabs;
	[SerializeField]
	private GameObject				boardBirthdayPrefabs;

	/// <summary>
	/// Ball caller driven from here: seeded in init, started in readyGoComplete or ResumeGame,
	/// stopped on pause or end, and saved or restored with the rest of the round.
	/// </summary>
	public Balls					balls;
	public GameObject				autoplayButton;
	public CollectionsLevelUpPopup	collectionsLvlUpPopup;

	[SerializeField]
	private GameObject				AdsPrompt;
	[SerializeField]
	private GameObject				RemoveAdsUpsell;

	/// <summary>
	/// Cached from App.Player in Start; applyExperience, quickbuyKey and endGame use this field
	/// while other methods read App.Player directly.
	/// </summary>
	private Player					player;
	/// <summary>
	/// Gate for the round's lifecycle: startGame, ResumeFromSavedGame and ResumeGame set it; init,
	/// endGame and suspendGame clear it. endGame, suspendGame, ShowPause and startPlaying do
	/// nothing when it does not match what they expect.
	/// </summary>
	private bool					playing;
	/// <summary>
	/// The counters from coins through ballCountBonus are per-round tallies: init zeroes most of
	/// them, the gain methods add to them, suspendGame saves them and endGame converts them into
	/// player rewards.
	/// </summary>
	private int						coins;
	private int						chests;
	private int						experience;
	private int						keys;
	private int						powerups;
	private int						powerUpsSpent;
	private int						collections;
	private int						bingos;
	private int						losingBoards;
	private int						hiddenItems;
	/// <summary>
	/// Zeroed in readyGoComplete and added to by addWinnings, but endGame overwrites it in every
	/// room except PetsRock and HighStakes, and then zeroes it again in event rooms.
	/// </summary>
	private int						winnings;
	private bool					doubleXp;
	private bool					doublePayout;
	/// <summary>
	/// Running count of jackpot balls; getJackpotBallAmountIndex maps it onto a package index.
	/// </summary>
	private int						jackpotBalls;
	/// <summary>
	/// Raised once per matching box in jackpotBallActivated; showJackpotWheelScreen passes it to
	/// the wheel when it is above zero.
	/// </summary>
	private int						jackpotSpins;
	/// <summary>
	/// Index into Economy's mega-card arrays; a level at or past the end of those arrays gives a
	/// multiplier and powerup cost of 1.
	/// </summary>
	private int						megaCardsLevel;
	/// <summary>
	/// Set in init from the player's play count at the location; only Standard, non-blackout rooms
	/// get a non-zero value.
	/// </summary>
	private int						ballCountBonus;

	[HideInInspector]
	public int						playerLeveled;
	/// <summary>
	/// Sums of the per-level credit and coin bonuses from applyExperience; they are only recorded
	/// here, not added to the player by this class.
	/// </summary>
	[HideInInspector]
	public int						playerLeveledCredits;
	[HideInInspector]
	public int						playerLeveledCoins;

	/// <summary>
	/// Mirrored into the current BingoGame's HiddenCards in init, and saved separately so resume
	/// can rebuild the same number of hidden boards.
	/// </summary>
	private int						numHiddenBoards;
	/// <summary>
	/// Player level captured before the round starts (startGame or the resume path);
	/// showLevelUpScreen subtracts it to size the club contribution.
	/// </summary>
	private int						oldPlayerLevel;
	/// <summary>
	/// Total collect amount snapshotted in endGame just before applyExperience, so
	/// showStartNewGameScreen can show any increase after a level-up as a delta.
	/// </summary>
	private int						oldBonusCollectAmount;
	/// <summary>
	/// Frame counter that lets Update check the event end time only on every 30th frame.
	/// </summary>
	private int						frameSkipper;
	/// <summary>
	/// Set in startPlaying only for the four event rooms and cleared for all others, so Update's
	/// end-of-event check runs only during events.
	/// </summary>
	private GameEvent				currEvent;
	/// <summary>
	/// Makes the end-of-event handling in Update run once.
	/// </summary>
	private bool					eventEnded;

	public MiniBoardManager			miniBMngr;
	public bool						boardGroupShowing;
	public GameObject				collectionsPopupButton;
	public UILabel					totalNumberOfDaub;
	public UILabel					roomLabel;
	public UITexture				bgLTexture;
	public GameObject[]				UIstoBeToggled;
	public GameObject				arrowBtn;
	public GameObject[]				sideUIs;
	[SerializeField]
	private Vector3[]				calledTablePos;
	public GameObject[]				tournamentInfoUIs;
	public UILabel					tourneyPlayersNumLabel;
	public TournamentUI				tournamentUI;
	public AvailableBingoGameUI		loteriaGameUI;
	public AvailableBingoGameUI		turkeyGameUI;
	public GameObject				bingoHeaderBINGO;
	public GameObject				bingoHeaderGIFTS;
	public MultiBingoUI				multiBingoUI;
	public MegaCardsGameUI			megaCardsGameUI;
	/// <summary>
	/// Daub count shown through the new_daubs_upper format; init resets it and ballCalled refreshes
	/// the label.
	/// </summary>
	public int						daubs;
	/// <summary>
	/// When set, the next showStartNewGameScreen queues the CLUBS feature popup once and clears the
	/// flag.
	/// </summary>
	public bool						isWaitingToShowPurchasedFeature;
	/// <summary>
	/// Set by PauseGame and cleared by ResumeGame; readyGoComplete will not start ball calling
	/// while it is set.
	/// </summary>
	private bool					pauseTheGame;

	public GameObject				defaultScoreBar;
	public GameObject				scoreBar;
	public TweenScale				scoreBarScale;
	public UILabel					scoreLabel;
	public UILabel					winningsLabel;
	public UISprite					creditsSprite;
	public GameObject				autoDaubBtnBar;
	public UILabel					numberOfAutoDaub;
	public GameObject				eventSoftCurrencyBar;
	public UILabel					eventSoftCurrencyLabel;
	public UILabel					eventSoftCurrencyTitleLabel;
	public GameObject				prScoreBar;
	public TweenScale				prScoreBarScale;
	public UILabel					prScoreLabel;
	public UILabel					prWinningsLabel;
	public UISprite					prCreditsSprite;
	public GameObject				houseSprite;
	public GameObject				pauseSprite;

	/// <summary>
	/// Set by applyExperience when the new level reaches Economy.nextSecretGiftLevel and cleared
	/// when showSecretGiftAnimation queues the animation, so it is queued at most once per setting.
	/// </summary>
	private bool					isQueueSecretGiftAnim;
	/// <summary>
	/// Counter for the rewarded-video threshold: isVideoPopupAvailable pre-increments it, while
	/// init and showVideoPopup set it back to zero.
	/// </summary>
	private static int				numberOfGames;
	/// <summary>
	/// True from startGame until readyGoComplete; while it is set, ResumeGame leaves ball calling
	/// to readyGoComplete.
	/// </summary>
	private bool					readyGoRunning;

	/// <summary>
	/// Always four slots, filled lazily by generateBoards; only the first boardCount are shown and
	/// played, but several loops visit all four.
	/// </summary>
	private Board[]					boards					= new Board[4];
	public GameObject[]				boardContainers			= new GameObject[4];
	/// <summary>
	/// Index into LocationsManager; values at or past its location count skip the per-location
	/// tracking in endGame.
	/// </summary>
	private int						locationIndex			= 1;
	private int						cardCost				= 1;
	private int						boardCount				= 4;
	/// <summary>
	/// Distinct powerup type names in the order they were first spent; powerUpSpend keeps
	/// duplicates out.
	/// </summary>
	private List<string>			powerUpsSpentHistory	= new List<string>();
	/// <summary>
	/// Cards played automatically with no visible board; ballCalled feeds every number to each of
	/// them.
	/// </summary>
	private List<HiddenBoard>		hiddenBoards			= new List<HiddenBoard>();
	/// <summary>
	/// 190 is far above every queue_ constant, so the next-round window gets a later queue number
	/// than all the post-game popups.
	/// </summary>
	private int						queue_StartNewGame		= 190;
	/// <summary>
	/// Tournament numbers waiting to be forwarded; ballCalled fills the list and
	/// tourneyBallCalledDelayed empties it.
	/// </summary>
	public List<int>				tourneyBallCalledNumbers = new List<int>();
	/// <summary>
	/// Cleared by suspendGame; ResumeFromSavedGame refuses to run until it is true again.
	/// </summary>
	public bool						requestResponded		= true;

	public static string			GAMES_PLAYED_KEY		= "games_played";
	/// <summary>
	/// Board 0 is scaled to BOARDSIZE_DOUBLE for a one-board game when no saved-layout manager
	/// exists, otherwise to BOARDSIZE_NORMAL.
	/// </summary>
	private static Vector3			BOARDSIZE_NORMAL		= new Vector3(1f, 1f, 1f);
	private static Vector3			BOARDSIZE_DOUBLE		= new Vector3(2f, 2f, 1f);
	private static Game				instance				= null;
	/// <summary>
	/// While set, OnApplicationPause does not pause the round when the app goes to the background;
	/// Start clears it.
	/// </summary>
	public static bool				inPurchase				= false;
	/// <summary>
	/// False from init until endGame runs, marking whether the current round was finished.
	/// </summary>
	public static bool				gameDidComplete			= false;
	/// <summary>
	/// Static, so once showVideoPopup sets it, isVideoPopupAvailable returns false for the rest of
	/// the process; nothing here resets it.
	/// </summary>
	private static bool				hasShownVideoPopup		= false;
	/// <summary>
	/// Checked when the app returns from the background; if set, GiveFreePowerup grants one powerup
	/// and clears it.
	/// </summary>
	public static bool				hasWatchedVideo			= false;

	public int BingosWon
	{
		get
		{
			return this.bingos;
		}
	}

	public int numChests {
		get {
			return this.chests;
		}
	}
	
	/// <summary>
	/// Always 4, the fixed slot count, not the number of boards in play; use getBoardCount for
	/// that.
	/// </summary>
	public int boardsLength { 
		get {
			return this.boards.Length;
		}
	}

	/// <summary>
	/// Runs before any Start, so other components can reach getInstance from their own Start
	/// methods.
	/// </summary>
	private void Awake()
	{
		instance			= this;

		// Lets a global BackToLobby event send the player to the menu scene from anywhere.
		EventExtension.AddGlobalEventListener(this, "BackToLobby", BackToLobby);

		if ( MonoSingletonInstantiateFromResources<Monolith>.Instance == null )
		{
		}

		PlayerProgress.init();
	}

	/// <summary>
	/// Clears a purchase flag that may be left over from a previous scene, then enters the start
	/// flow.
	/// </summary>
	private void Start()
	{
		Game.inPurchase		= false;
		player				= App.Player;

		startPlaying();
	}

	/// <summary>
	/// Clears the static instance only when it still refers to this object, so a newer Game that
	/// registered first is not unset.
	/// </summary>
	void OnDestroy()
	{
		CleanUp();
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// Can be called more than once: it nulls bgLTexture, so later calls return at once, and
	/// updateBackground skips a null texture.
	/// </summary>
	public void CleanUp()
	{
		if(null == bgLTexture)
			return;
		bgLTexture.enabled = false;
		bgLTexture.mainTexture = null;
		bgLTexture = null;
	}

	private void BackToLobby(IEventObject obj = null)
	{
		loadLobby();
	}

	/// <summary>
	/// Valid indices are 0 to 3; a slot is null until generateBoards first fills it.
	/// </summary>
	public Board getBoardAtIndex(int index)
	{
		return boards[index];
	}
	
	// The card price multiplier that the high roller buttons of the card screen choose.
	private int highRollerMode = 1;
	/// <summary>
	/// Stored here only; nothing in this class reads it.
	/// </summary>
	public int getHighRollerMode() { return highRollerMode; }
	public void setHighRollerMode(int mode) { highRollerMode = mode; }

	/// <summary>
	/// Returns the live list, which generateBoards and ResumeFromSavedGame clear and refill, so
	/// callers should not keep it across rounds.
	/// </summary>
	public List<HiddenBoard> getHiddenBoards()
	{
		return hiddenBoards;
	}
	
	public int getNumberOfHiddenBoards()
	{
		return hiddenBoards.Count;
	}
	
	public HiddenBoard returnHiddenBoard(int i)
	{
		return hiddenBoards[i];
	}

	/// <summary>
	/// Re-enters the start flow; it does nothing if a round is already playing.
	/// </summary>
	public void OnFinishTip()
	{
		startPlaying();
	}

	public static Game getInstance()
	{
		return instance;
	}

	public int getBoardCount()
	{
		return boardCount;
	}

	public int getCardCost()
	{
		return cardCost;
	}

	public int getMegaCardsLevel()
	{
		return this.megaCardsLevel;
	}

	public void setMegaCardsLevel(int level)
	{
		this.megaCardsLevel = level;
	}

	/// <summary>
	/// Looks up the multiplier by level with a fallback: at level 2 with a three-entry array it
	/// returns megaCardsMultiplier[2], and at level 3 or higher it returns 1.
	/// </summary>
	public int getMegaCardMultiplier()
	{
		return this.megaCardsLevel < Economy.megaCardsMultiplier.Length ? Economy.megaCardsMultiplier[this.megaCardsLevel] : 1;
	}

	public int getMegaCardPowerupCost()
	{
		return this.megaCardsLevel < Economy.megaCardsPowerupCost.Length ? Economy.megaCardsPowerupCost[this.megaCardsLevel] : 1;
	}

	public int getBallCountBonus()
	{
		return this.ballCountBonus;
	}

	/// <summary>
	/// Resets per-round state and sets up the room's UI, boards and balls. startGame calls it for a
	/// new round, and startPlaying's resume path calls it before restoring. generateBoards must run
	/// before balls.init because the new-player path reads winning lines from the boards.
	/// </summary>
	public void init(int locationIndex, int numBoards, int cost, int numHiddenBoards) {
		numberOfGames = 0;

		houseSprite.SetActive(false);
		pauseSprite.SetActive(true);

		// The four tournament-style rooms show the second side panel and a home button instead of
		// pause. tournamentInfoUIs index 0, 1 and 2 belong to Tournament, TowerFall and WaterWell,
		// and Loteria hides all three and the side panel.
		if ((GameRoom.room == GameRoom.Room.Tournament) || 
			(GameRoom.room == GameRoom.Room.TowerFall) || 
			(GameRoom.room == GameRoom.Room.WaterWell) || 
			(GameRoom.room == GameRoom.Room.Loteria)) {
			this.sideUIs[0].SetActive(false);
			this.sideUIs[1].SetActive(true);
			houseSprite.SetActive(true);
			pauseSprite.SetActive(false);
			if (GameRoom.room == GameRoom.Room.Tournament) {
				this.tournamentInfoUIs[0].SetActive(true);
				this.tournamentInfoUIs[1].SetActive(false);
				this.tournamentInfoUIs[2].SetActive(false);
			}
			else if (GameRoom.room == GameRoom.Room.TowerFall) {
				this.tournamentInfoUIs[0].SetActive(false);
				this.tournamentInfoUIs[1].SetActive(true);
				this.tournamentInfoUIs[2].SetActive(false);
			}
			else if (GameRoom.room == GameRoom.Room.WaterWell) {
				this.tournamentInfoUIs[0].SetActive(false);
				this.tournamentInfoUIs[1].SetActive(false);
				this.tournamentInfoUIs[2].SetActive(true);
			}
			else if (GameRoom.room == GameRoom.Room.Loteria) {
				this.tournamentInfoUIs[0].SetActive(false);
				this.tournamentInfoUIs[1].SetActive(false);
				this.tournamentInfoUIs[2].SetActive(false);
				this.sideUIs[1].SetActive(false);
			}
		} else {
			// Other rooms restore the first side panel; TurkeyEvent and BirthdayPartyEvent also
			// swap pause for home.
			if (this.sideUIs.Length >= 2) {
				this.sideUIs[0].SetActive(true);
				this.sideUIs[1].SetActive(false);

				// turkey and birthday
				if ((GameRoom.room == GameRoom.Room.TurkeyEvent) || 
					(GameRoom.room == GameRoom.Room.BirthdayPartyEvent)) {
					houseSprite.SetActive(true);
					pauseSprite.SetActive(false);
				}
			}
		}

		// The called-balls table takes calledTablePos[0] whenever hidden boards exist or the room
		// is not Standard, and calledTablePos[1] only for a Standard room with no hidden boards.
		this.sideUIs[0].transform.localPosition = (numHiddenBoards > 0 || GameRoom.room != GameRoom.Room.Standard) ?
			this.calledTablePos[0] : this.calledTablePos[1];
		// The PetsRock room uses the alternative called-balls display at index 1.
		if (GameRoom.room == GameRoom.Room.PetsRock) {
			this.ballsCalledUI[0].SetActive(false);
			this.ballsCalledUI[1].SetActive(true);
		} else {
			this.ballsCalledUI[0].SetActive(true);
			this.ballsCalledUI[1].SetActive(false);
		}
		
		playing					= false;
		Game.gameDidComplete	= false;

		doubleXp  				= doublePayout = false;

		coins					= 0;
		chests					= 0;
		experience				= 0;
		keys					= 0;
		powerups				= 0;
		collections				= 0;
		bingos					= 0;
		this.daubs				= 0;
		losingBoards			= 0;
		hiddenItems				= 0;
		jackpotBalls			= 0;
		jackpotSpins			= 0;
		// The chained assignment writes the hidden card count into both the shared current-game
		// record and this field, keeping them equal.
		this.numHiddenBoards = BingoApp.Data.GetCurrentGame().HiddenCards = numHiddenBoards;
		playerLeveled			= playerLeveledCredits = 	playerLeveledCoins = 0;
		this.locationIndex		= locationIndex;
		cardCost				= cost;
		this.boardCount = BingoApp.Data.GetCurrentGame().PlayingCards = numBoards;
		powerUpsSpent			= 0;
		powerUpsSpentHistory	= new List<string>();
		ballCountBonus			= 0;

		// The arrow control for switching boards is shown only for three or four boards.
		arrowBtn.SetActive(numBoards > 2);

		if (GameRoom.room == GameRoom.Room.Standard) {		
			// Each threshold test below overwrites the previous one, so the last table entry whose
			// play count is still above the current count wins. With thresholds 20, 10, 5, 3 and a
			// count of 4, entries 0, 1 and 2 match and 3 does not, so ballCountBonus becomes
			// bonusBallAdded[2].
			if (MonoSingletonSelfGenerating<LocationsManager>.Instance.getLocationDef(locationIndex).isClassicBlackoutRoom == false) {
				// Uses the value returned after IncPlayCount for this location id, so every init
				// in such a room counts as a play.
				int playCount = this.player.Properties.IncPlayCount(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(locationIndex)); 
				if (playCount < Economy.bonusBallPlaycount[0])
					ballCountBonus = Economy.bonusBallAdded[0];
				if (playCount < Economy.bonusBallPlaycount[1])
					ballCountBonus = Economy.bonusBallAdded[1];
				if (playCount < Economy.bonusBallPlaycount[2])
					ballCountBonus = Economy.bonusBallAdded[2];
				if (playCount < Economy.bonusBallPlaycount[3])
					ballCountBonus = Economy.bonusBallAdded[3];
			}

			this.megaCardsGameUI.setInitialMegaCardsUI();
			NGUITools.SetActive(this.megaCardsGameUI.gameObject, true);
		} else {
			NGUITools.SetActive(this.megaCardsGameUI.gameObject, false);
		}

		generateBoards();

		// A fresh round sets up card backgrounds for PetsRock and TowerFall and adds all cards,
		// visible and hidden, to the lifetime aggregate. On a resume, restoring from the save
		// replaces both steps.
		if(!App.SavedGame.MustResume)
		{
			if (GameRoom.room == GameRoom.Room.PetsRock || GameRoom.room == GameRoom.Room.TowerFall) {
				BingoCardBackgroundController.Instance.initBoards(numBoards + numHiddenBoards);
			}

			new AggregateEventCalculator("lifetime_bingo_cards_played").Calculate(((decimal)(numBoards + numHiddenBoards)),true);
		}
		else
		{
			ResumeFromSavedGame();
		}

		Powerup.getInstance().init();

		// Only a brand-new player (level 1, zero experience) in a Standard room seeds the balls
		// with the numbers of one winning line per active board; everyone else gets an empty list.
		List<int> winningNumbers	= new List<int>();

		if(player.level == 1 && player.experience == 0 && GameRoom.room == GameRoom.Room.Standard) { 
			for (int i = 0; i < boardCount; i++)
			{
				winningNumbers.AddRange(boards[i].aWinningLine());
			}
		}
		balls.init(winningNumbers);

		// PlayerPrefs returns -1 when NUM_GAMES is missing, so this runs only when the stored
		// value is exactly 2.
		if (PlayerPrefs.GetInt("NUM_GAMES", -1) == 2) {
			boards[0].findChestBoxAndReplaceBall();
		}

		// The six networked rooms start the tournament system. The multiBingoUI check uses Unity's
		// object truth test, so a destroyed component counts as absent.
		if (GameRoom.room == GameRoom.Room.Tournament || 
			GameRoom.room == GameRoom.Room.TowerFall || 
			GameRoom.room == GameRoom.Room.WaterWell || 
			GameRoom.room == GameRoom.Room.Loteria || 
			GameRoom.room == GameRoom.Room.TurkeyEvent || 
			GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {

			GameRoom.initTournamentSystem();
			if (this.multiBingoUI && GameRoom.room == GameRoom.Room.Tournament)
				this.multiBingoUI.reset();

			// Exactly one of the Loteria or Turkey/Birthday game panels is shown in those rooms;
			// the plain tournament rooms hide both and show the player count instead.
			if (GameRoom.room == GameRoom.Room.Loteria) {
				this.loteriaGameUI.gameObject.SetActive(true);
				this.loteriaGameUI.refreshInitialData();
				this.turkeyGameUI.gameObject.SetActive(false);
			} else if ((GameRoom.room == GameRoom.Room.TurkeyEvent) || 
				(GameRoom.room == GameRoom.Room.BirthdayPartyEvent)) {
				this.turkeyGameUI.gameObject.SetActive(true);
				this.turkeyGameUI.refreshInitialData();
				this.loteriaGameUI.gameObject.SetActive(false);
			} else {
				this.tourneyPlayersNumLabel.text = GameRoom.tournamentTotalPlayers.ToString() + " " + Localization.Localize("tournament_players");
				this.loteriaGameUI.gameObject.SetActive(false);
				this.turkeyGameUI.gameObject.SetActive(false);
			}
		}

		// Only one header is hidden here: Birthday hides the BINGO header and every other room
		// hides GIFTS; neither is re-enabled in this class.
		if (GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {
			NGUITools.SetActive(this.bingoHeaderBINGO, false);
		} else {
			NGUITools.SetActive(this.bingoHeaderGIFTS, false);
		}

		if (GameRoom.room == GameRoom.Room.MultiBingoEvent || 
			GameRoom.room == GameRoom.Room.BlackoutEvent) {

			GameRoom.initEventSystem();
			if (this.multiBingoUI && GameRoom.room == GameRoom.Room.MultiBingoEvent)
				this.multiBingoUI.reset();
		}

		// TurkeyEvent and BirthdayPartyEvent are in both the tournament list above and this one,
		// so they start two systems.
		if(GameRoom.room == GameRoom.Room.TurkeyEvent || 
			GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {
			GameRoom.initEventTourneySystem();
		}

		if (null != this.totalNumberOfDaub) {
			this.totalNumberOfDaub.text = string.Format(Localization.Localize("new_daubs_upper"), this.daubs);
		}
	}

	/// <summary>
	/// Additions survive endGame only in PetsRock and HighStakes, since other rooms overwrite
	/// winnings there.
	/// </summary>
	public void addWinnings(int val)
	{
		winnings	+= val;
	}

	/// <summary>
	/// Entry point for a round. It either restores a saved round or opens the window where the next
	/// round is chosen. The fresh path never sets playing; startGame does that later.
	/// </summary>
	public void startPlaying() {
		if (this.playing == true) {
			return;
		}
		
		// Resume path: the level is captured before init for the level-up difference. init runs
		// with the saved values (defaults 0, 1, 1, 0) and calls ResumeFromSavedGame itself, which
		// sets playing, so the second call below returns at once.
		if (App.SavedGame.MustResume == true) {
			CardSelectNewGame cardSelectWindow = ConnectionlessPopupManager.GetWindow<CardSelectNewGame>();
			cardSelectWindow.firstDisplay = false;

			oldPlayerLevel = App.Player.level;
			ConnectionlessPopupManager.GetWindow<NewLocationUnlockedWindow>().SetPlayerLevel = App.Player.level;

			BingoGame game				= BingoApp.Data.GetCurrentGame();
			init(	App.SavedGame.GetInt("locationIndex", 0), App.SavedGame.GetInt("boardCount", 1), 
			     	App.SavedGame.GetInt("cardCost", 1), App.SavedGame.GetInt("numHiddenBoards", 0));
			ResumeFromSavedGame();
		} else {
				currEvent				= null;

			// Online rooms with no network show the not-connected popup and stop, but the
			// background and room title are still updated first.
			if(GameRoom.requiresInternet == true) {
				if (Application.internetReachability == NetworkReachability.NotReachable || 
				    App.ApiRequester.Reachable() == false) {
					ConnectionlessPopupManager.EnableWindow<NotConnectedPopup>(
						ConnectionlessPopupManager.Modal.WITH_DARKEN,
						true
						);					

					updateBackground();
					return;
				}
			}

			// Event rooms look up their GameEvent so Update can watch its end time, then open the
			// events window instead of card select.
			if (GameRoom.room == GameRoom.Room.MultiBingoEvent || 
				GameRoom.room == GameRoom.Room.BlackoutEvent || 
				GameRoom.room == GameRoom.Room.TurkeyEvent || 
				GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {
				switch (GameRoom.room) {
				case GameRoom.Room.MultiBingoEvent:
					currEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.MultiBingo);
					break;
				case GameRoom.Room.BlackoutEvent:
					currEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.Blackout);
					break;
				case GameRoom.Room.TurkeyEvent:
					currEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.Turkey);
					break;
				case GameRoom.Room.BirthdayPartyEvent:
					currEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.BirthdayParty);
					break;
				default:
					return;
				}
				ConnectionlessPopupManager.EnableWindow<EventsNewGame>(
					ConnectionlessPopupManager.Modal.WITH_DARKEN, 
					false
					);
			} else {
				// Card select is reset to the no-mega-cards state each time it opens for a fresh
				// round.
				CardSelectNewGame.changingScene = false;
				ConnectionlessPopupManager.GetWindow<CardSelectNewGame>().resetToNoMegaCards();
				ConnectionlessPopupManager.EnableWindow<CardSelectNewGame>(
					ConnectionlessPopupManager.Modal.WITH_DARKEN, 
					false
					);
			}
		}

		// Shows the current location's background and title whichever path was taken.
		updateBackground();
	}

	/// <summary>
	/// Called through the VFX readyGoComplete event once the ready-go effect ends; it unsubscribes
	/// first so a later effect does not run it twice for the same round.
	/// </summary>
	public void readyGoComplete()
	{
		VFX_Manager.Instance.readyGoComplete 	-= readyGoComplete;
		readyGoRunning 							= false;

		winnings								= 0;

		bool showTutorialX = false;

		// The switch-cards tutorial is offered only with more than two boards on a non-tablet
		// layout; if it shows, ball calling waits.
		if ((this.getBoardCount() > 2) &&
			(UISavedLayoutsManager.currentLayoutDevice != UISavedLayoutDevice.Tablet)) {
			showTutorialX = TutorialHandler.Instance.ShowSwitchCardsTutor();
		}

		// Calling does not start while paused or while the tutorial is up; ResumeGame or other
		// code has to start it later.
		if (!pauseTheGame && !showTutorialX)
			balls.startCalling();
	}

	/// <summary>
	/// Reports round results to daily goals, but only when DAILY_GOALS is unlocked at the given
	/// level and the manager exists. The same location id goes under both argument keys.
	/// </summary>
	private void checkForBingoGoal(int earnedBingos, int autoDaubBingos)
	{
		if(!FeatureLocker.IsFeatureUnlocked("DAILY_GOALS", 3) || MonoSingletonSelfGenerating<DailyGoalsManager>.Instance == null)
		{
			return;
		}

		string locationId		= MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);

		Dictionary<string, object> args = new Dictionary<string, object>()
		{
			{"room",locationId},
			{"room_autodaud",locationId}
		};

		// TowerFall rounds do not report the first collect goal; the play goals below are sent for
		// every room.
		if(GameRoom.room != GameRoom.Room.TowerFall)
		{
			// bingos + auto daub
			DailyGoalsManager.sendEvent(GoalType.Collect, 3, earnedBingos, parameters: args);
		}

		int playingCards		= BingoApp.Data.GetCurrentGame().PlayingCards + BingoApp.Data.GetCurrentGame().HiddenCards;
		// normal cards + hidden cards
		DailyGoalsManager.sendEvent(GoalType.Play, 5, playingCards, parameters: args);

		// hidden cards
		DailyGoalsManager.sendEvent(GoalType.Play, 7, BingoApp.Data.GetCurrentGame().HiddenCards, parameters: args);

		if(autoDaubBingos > 0)
		{
			// auto daubed
			DailyGoalsManager.sendEvent(GoalType.Collect, 4, autoDaubBingos, parameters: args);
		}
	}

	/// <summary>
	/// Settles the round once: the playing guard makes repeat calls return, so rewards cannot be
	/// granted twice. It multiplies the tallies, applies experience, pays credits and coins, closes
	/// in-game popups, tracks stats and hands over to endGamePart2.
	/// </summary>
	public void endGame() {
		if (this.playing == false) {
			return;
		}

		this.playing = false;
		Game.gameDidComplete = true;
		
		NGUITools.SetActive(Balls.getInstance().ballsLeftGroup, false);
		if (ConnectionlessPopupManager.GetWindow<EndGameCountdown>().gameObject.activeSelf) {
			NGUITools.SetActive(ConnectionlessPopupManager.GetWindow<EndGameCountdown>().gameObject, false);
		}
		
		if (this.boardCount == 4) {
			AchievementsManager.UnlockAchievement(AchievementsManager.BINGO_PLAY_4_CARD_GAME);
		}

		if (this.bingos >= 1) {
			AchievementsManager.UnlockAchievement(AchievementsManager.BINGO_GET_BINGO);
		}
		
		balls.stopCalling();
		
		foreach(Board board in boards)
			board.lockBoard();
		
		// The doublers stack. 50 experience with doubleXp, happy-hour X2_XP and the 2xXP timed
		// sale all active becomes 100, then 200, then 400. Coins can likewise be doubled by
		// doublePayout and again by X2_ALL_WINS, which also doubles bingos.
		if (this.doubleXp)
			this.experience	*= 2;
		
		if (this.doublePayout)
			this.coins	*= 2;
		
		if (HappyHourLogic.CheckActive(HappyHourLogic.X2_XP))
			this.experience *= 2;
		
		if (HappyHourLogic.CheckActive(HappyHourLogic.X2_ALL_WINS))
		{
			this.bingos *= 2;
			this.coins *= 2;
		}
		
		// Taken after the multipliers but before applyExperience, so showStartNewGameScreen can
		// compare the total collect amount after any level-up.
		oldBonusCollectAmount = BingoApp.Data.getTotalCollectAmount();

		if ((TimedSalesHandler.Instance != null) &&
		    (TimedSalesHandler.Instance.IsTimedSaleActive(SaleType.TimedSale2_2xXP)))
			this.experience *= 2;
		
		applyExperience(this.experience);

		// Credits are bingos times card cost times the mega-card multiplier: 3 bingos at cost 10
		// with multiplier 2 pay 60. PetsRock and HighStakes keep their accumulated winnings
		// instead.
		if (GameRoom.room != GameRoom.Room.PetsRock && GameRoom.room != GameRoom.Room.HighStakes)
			winnings = (bingos * cardCost) * this.getMegaCardMultiplier();

		// Event rooms pay no credits. They recount bingos from the event boards, which replaces
		// any happy-hour doubling, and pass the count to the event under a key that depends on the
		// event type.
		if (GameRoom.room == GameRoom.Room.MultiBingoEvent || 
			GameRoom.room == GameRoom.Room.BlackoutEvent ||
			GameRoom.room == GameRoom.Room.TurkeyEvent ||
			GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {
			winnings					= 0;
			this.bingos					= 0;
			for (int i = 0; i < boardCount; i++) {
				bingos += GameRoom.eventBoards[i].bingoIndexes.Count;
			}
			GameEvent theEvent				= null; 
			Dictionary<string, decimal> info	= new Dictionary<string, decimal>();
			if (GameRoom.room == GameRoom.Room.MultiBingoEvent) {
				theEvent			= MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.MultiBingo);
				info.Add("Bingos", this.bingos);
			}

			if (GameRoom.room == GameRoom.Room.BlackoutEvent) {
				theEvent			= MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.Blackout);
				info.Add("Blackouts", this.bingos);
			}

			if (GameRoom.room == GameRoom.Room.TurkeyEvent) {
				theEvent			= MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.Turkey);
				info.Add("Turkeys", this.bingos);
			}

			if (GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {
				theEvent			= MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.BirthdayParty);
				info.Add("Gifts", this.bingos);
			}

			if (theEvent != null) {
				theEvent.playRound(info);
			}

			MonoSingleton<GameEventsManager>.Instance.storeData();
		}

		// Credits and coins reach the player here, before the summary popup is shown.
		player.AddCredits(winnings);
		player.AddCoins(coins);

		ConnectionlessPopupManager.GetWindow<PurchaseFailedWindow>().gameObject.SetActive(false);
		ConnectionlessPopupManager.GetWindow<CollectionsPopup>().gameObject.SetActive(false);
		ConnectionlessPopupManager.GetWindow<BuyMorePowerUpsPopup>().gameObject.SetActive(false);
		ConnectionlessPopupManager.GetWindow<ForfeitPopup>().gameObject.SetActive(false);
		ConnectionlessPopupManager.GetWindow<MiniBoardWindow>().gameObject.SetActive(false);
		NGUITools.SetActive(ConnectionlessPopupManager.GetWindow<BuyMoreBallsWindow>().gameObject, false);
		ConnectionlessPopupManager.GetWindow<JackpotBallInfoPopup>().gameObject.SetActive(false);
		
		// Moves the collections counted by the summary popup into this round's tally and zeroes
		// the popup's counters, so showReportScreen starts from zero.
		collections								= ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCollections;
		ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCollections	= 0;
		ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCredits		= 0;
		int autoDaubBingos = 0;
		
		// Only attempt to log event if this is a location based room
		if (this.locationIndex < MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationsCount()) {
			string location_id		= MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(this.locationIndex);

			if (BingoApp.Data.GetCurrentGame().CurrentMode == BingoGame.GameModes.Bingo)
			{
				// Manual wins count the visible boards that won; the rest of bingos is attributed
				// to hidden cards. With bingos 5 and 3 winning boards, autoDaubBingos is 2.
				int manualCardsWon		= 0;
				foreach(Board board in boards)
				{
					if (board.getGotWin()) {
						manualCardsWon++;
					}
				}
				
				if (manualCardsWon > 0) {
					App.Tracker.track(location_id + BingoEvents.LOCATION_MANUAL_CARDS_WON, "Amount", manualCardsWon);
				}
				
				// Track the auto won
				if (bingos - manualCardsWon > 0) {
					autoDaubBingos	= bingos - manualCardsWon;
					App.Tracker.track(location_id + BingoEvents.LOCATION_HIDDEN_CARDS_WON , "Amount", (bingos - manualCardsWon));
				}

				// Reported as spends times visible boards: 2 spends on 4 boards gives 8.
				App.Tracker.track(BingoEvents.BOARDS_AFFECTED_BY_POWERUPS, "Amount", powerUpsSpent * boardCount);
			}
			else if(bingos > 0 && BingoApp.Data.GetCurrentGame().CurrentMode == BingoGame.GameModes.AutoBingo)
			{
				App.Tracker.track(location_id + BingoEvents.LOCATION_AUTO_CARDS_WON, "Amount", bingos);
			}
	
			App.Tracker.track(location_id + BingoEvents.LOCATION_CREDITS_WON, "Amount", winnings);
			App.Tracker.track(BingoEvents.COINS_WON_FROM_SQUARES, "Amount", coins);
		}

		if (GameRoom.room == GameRoom.Room.Tournament || 
			GameRoom.room == GameRoom.Room.TowerFall || 
			GameRoom.room == GameRoom.Room.WaterWell || 
			GameRoom.room == GameRoom.Room.Loteria) {
			GameRoom.finishTournament();
		}

		// Tournament-style rooms report the tournament's bingo count to daily goals instead of the
		// local tally.
		int totalEarnedBingos	= (GameRoom.room == GameRoom.Room.Tournament || 
		                           GameRoom.room == GameRoom.Room.TowerFall || 
		                           GameRoom.room == GameRoom.Room.WaterWell || 
		                           GameRoom.room == GameRoom.Room.Loteria) ?	GameRoom.getBingosInTournament() : bingos;

		checkForBingoGoal(totalEarnedBingos, autoDaubBingos);

		endGamePart2();
	}

	/// <summary>
	/// Queues the post-game windows in their queue slots and clears the saved round so a finished
	/// round is never resumed. showReportScreen can rewrite bingos (TowerFall, WaterWell,
	/// Tournament), and showStartNewGameScreen and the analytics below read that updated value.
	/// </summary>
	public void endGamePart2()
	{
		toggleUIs(false);

		showJackpotWheelScreen();
		showMegaCardsWheelsScreen();
		showCollectionScreen();
		showChestsScreen();
		showReportScreen();
		showDailyGoalsScreen();
		showStartNewGameScreen();
		// Must run after the round is settled; otherwise the next launch would resume a finished
		// round.
		ClearSavedGame();
		
		// update store
		MonoSingleton<StoreController>.Instance.UpdateStore();

		ClubManager.contribute(0, ContributionCondition.NONE);
		
		// Lifetime cards add visible and hidden cards, matching the "Cards Played" value reported
		// below.
		App.Player.Properties.lifetime_cards_played += getBoardCount() + getNumberOfHiddenBoards();

		string location_id		= MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(this.locationIndex);

		PlayerPrefs.SetString("last_location_played", location_id);
		
		Dictionary<string, object> data		= new Dictionary<string, object>();
		data.Add("Location Name",				location_id);
		data.Add("Cards Played",				getBoardCount() + getNumberOfHiddenBoards());
		data.Add("Credits Spend on Cards",		BingoApp.Data.GetCurrentGame().TotalCost(getBoardCount() + getNumberOfHiddenBoards(), getMegaCardsLevel()));
		data.Add("Total Credits Won",			winnings);
		data.Add("Total Coins Won",				coins);
		data.Add("Total Bingos Won",			bingos);
		data.Add("Total XP Gained",				experience);
		data.Add("Total Powerups Won",			powerups);
		data.Add("Collections Won",				collections);
		data.Add("Powerups Available",			App.Player.Properties.powerups_count);
		data.Add("Lifetime Cards Played",		App.Player.Properties.lifetime_cards_played);
		data.Add("Daubs Before Game Completed",	daubs);
		data.Add("Balls Called",				balls.TotalBallsCalled);
		data.Add("Current Level",				App.Player.level);
		data.Add("High Roller / Mega Card",		getMegaCardMultiplier());

		LocationProgress lp						= PlayerProgress.getLocationProgress(location_id);
		if (lp != null) {
			data.Add("Postcards Complete",		lp.IsComplete);
		}
		
		if (this.powerUpsSpentHistory.Count > 0)
			data.Add("Powerups Used During Game",	string.Join(",", this.powerUpsSpentHistory.ToArray()));
		
		App.Tracker.track("Game Completed", data);
	}

	private void ClearSavedGame()
	{
		App.SavedGame.MustResume = false;
		App.SavedGame.SaveState();
	}

	/// <summary>
	/// Queues the daily goals window only when goals are unlocked and the manager has completed
	/// goals waiting to be shown.
	/// </summary>
	public void showDailyGoalsScreen()
	{
		if(!FeatureLocker.IsFeatureUnlocked("DAILY_GOALS", 1))
		{
			return;
		}

		if(MonoSingletonSelfGenerating<DailyGoalsManager>.Instance != null && MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.PendingShowCompleted)
		{
			AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<DailyGoalsWindow>().gameObject, queue_DailyGoals);
		}
	}

	/// <summary>
	/// Queues the animation only when applyExperience flagged it, and clears the flag so it is
	/// queued once.
	/// </summary>
	public void showSecretGiftAnimation()
	{
		if(!isQueueSecretGiftAnim)
			return;

		AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<SecretGiftAnimation>().gameObject, queue_SecretGiftAnimation);
		isQueueSecretGiftAnim = false;
	}

	/// <summary>
	/// Queues the level-up window, plays its sound and, when clubs are available, adds club points
	/// per level gained. Going from level 5 to 7 contributes 2 × ClubPointsEarned_LevelUp, queued
	/// in the slot just after the level-up window.
	/// </summary>
	public void showLevelUpScreen()
	{
		AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<LevelUpWindow>().gameObject, queue_LevelUpWindow);

		if (MonoSingleton<SoundManagerLocal>.Instance != null) {
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.LEVEL_UP);
		}

		if (FeatureLocker.Instance.HasFeature("CLUBS") && 
			FeatureLocker.IsFeatureUnlocked("CLUBS", 6)){
			int levelDifference		= App.Player.level - oldPlayerLevel;
			ClubManager.contribute(ClubManager.ClubPointsEarned_LevelUp * levelDifference, ContributionCondition.LEVEL_UP, false, true, queue_ClubScoreNotificationManager_Levelup);
		}

		if (RatingsFlow.CanShowInviterPrompt || RatingsFlow.CanShowPlusOnePrompt || RatingsFlow.CanShowRatingPrompt) {
			AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<RatingsFlow>().gameObject, queue_RatingsFlow);
		}
	}

	/// <summary>
	/// Builds the end-of-round report. Tournament-style rooms first turn tournament results into
	/// collections and a room-specific bingos value, HighStakes adds its rewards popup, and every
	/// room then fills and queues the summary popup.
	/// </summary>
	public void showReportScreen()
	{
		if (GameRoom.room == GameRoom.Room.Tournament || 
			GameRoom.room == GameRoom.Room.TowerFall || 
			GameRoom.room == GameRoom.Room.WaterWell || 
			GameRoom.room == GameRoom.Room.Loteria) {
			if (GameRoom.room != GameRoom.Room.Loteria)
			{
				ConnectionlessPopupManager.GetWindow<TournamentResultPopup>().setTournamentResult(this.tournamentUI.getUserRank());
			}

			// TowerFall: each complete tournament board unlocks that board's background and adds
			// one collection, and bingos becomes that count. With 4 boards of which 2 are
			// complete, bingos is 2.
			if (GameRoom.room == GameRoom.Room.TowerFall) {
				for (int i = 0; i < getInstance().getBoardCount(); i++) {
					if (GameRoom.getTourneyBoard(i).complete) {
						BingoCardBackgroundController.Instance.gainBackground(i);
						ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCollections++;
					}
				}

				// earnedCollections was zeroed in endGame, so this is only the count from the loop
				// above.
				bingos	= ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCollections;

				if(bingos > 0)
				{
					ConnectionlessPopupManager.GetWindow<CollectionsNewNormalPopup>().showCollectionItems("towerFall", BingoApp.Data.GetCurrentGame().LocationIndex, true, queue_CollectionsPopup);
				}
			}
			else if (GameRoom.room == GameRoom.Room.WaterWell) {
				// WaterWell: every negative cell on a tournament board grants one collection plus
				// one copy of the first waterWell item, and bingos becomes the sum of the board
				// scores.
				int score	= 0;
				for (int i = 0; i < getInstance().getBoardCount(); i++) {
					for (int j = 0; j < GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT; j++) {
						if (GameRoom.getTourneyBoard(i).getBoard()[j] < 0) {
							ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCollections++;
							App.Player.Properties.PurchasedItem(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation("waterWell")[0], "waterWell", false, true);
						}
					}
					score += GameRoom.getTourneyBoard(i).score();
				}
				bingos	= score;

				if(bingos > 0)
				{
					ConnectionlessPopupManager.GetWindow<CollectionsNewNormalPopup>().showCollectionItems("waterWell", BingoApp.Data.GetCurrentGame().LocationIndex, true, queue_LoteriaCollectionsPopup);
				}
			}
			else if (GameRoom.room == GameRoom.Room.Loteria) {
				// Loteria goes over visible and hidden boards. For each winning pattern on a
				// complete board it grants an l_c item per pattern cell; pattern cells are
				// 1-based, hence the -1.
				for (int i = 0; i < getInstance().getBoardCount() + getInstance().getNumberOfHiddenBoards(); i++) {
					if (GameRoom.getTourneyBoard(i).complete) {
						for (int j = 0; j < GameRoom.getTourneyBoardBingoIndexes(i).Count; j++) {
							for (int k = 0; k < BoardPatterns.WINS[GameRoom.getTourneyBoardBingoIndexes(i)[j]].Length; k++) {
								// Indices 0 to 3 are the visible boards; higher indices map to
								// hidden board i - 4.
								if(i < 4)
								{
									App.Player.Properties.PurchasedItem("l_c" + boards[i].boxes[BoardPatterns.WINS[GameRoom.getTourneyBoardBingoIndexes(i)[j]][k] - 1].getNumber(), "loteria", false, true);
								}
								else
								{
									App.Player.Properties.PurchasedItem("l_c" + hiddenBoards[i - 4].getBoxes()[BoardPatterns.WINS[GameRoom.getTourneyBoardBingoIndexes(i)[j]][k] - 1], "loteria", false, true);
								}
							}
						}
						ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCollections += 4; // All complete boards earn 4 bingos
					}
				}

				if(bingos > 0)
				{
					ConnectionlessPopupManager.GetWindow<CollectionsNewNormalPopup>().showCollectionItems("loteria", BingoApp.Data.GetCurrentGame().LocationIndex, true, queue_LoteriaCollectionsPopup);
				}
			}
			else {
				// Plain tournaments add each board's tournament bingo count to the local bingos.
				for (int i = 0; i < getBoardCount(); i++) {
					bingos += GameRoom.getTourneyBoardBingoIndexes(i).Count;
				}
			}
		} else if (GameRoom.room == GameRoom.Room.HighStakes) {
			// HighStakes with at least one bingo fills the rewards popup and puts it in the
			// game-summary slot.
			if (bingos > 0) {

				ConnectionlessPopupManager.GetWindow<BingosRewardsPopup>().initialize(bingos);
				AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<BingosRewardsPopup>().gameObject, queue_GameSummaryPopup);
			}
		}
		
		GameSummaryPopup summaryPopup	= ConnectionlessPopupManager.GetWindow<GameSummaryPopup>();
		
		// PetsRock and HighStakes report their bingos as collections in the summary.
		if (GameRoom.room == GameRoom.Room.PetsRock || GameRoom.room == GameRoom.Room.HighStakes)
			summaryPopup.earnedCollections	= bingos;
		
		summaryPopup.Initialize(winnings, 
		                        coins, 
		                        keys, 
		                        experience, 
		                        powerups, 
		                        bingos, 
		                        this.doublePayout, 
		                        this.doubleXp, 
		                        this.cardCost);

		AbstractWindowsManager.Instance.AddToQueue(summaryPopup.gameObject, queue_GameSummaryPopup);

			// Club big-win points scale with bingos (3 bingos give 3 × ClubPointsEarned_BigWin);
			// WaterWell is excluded because its bingos holds a score.
			if(bingos > 0 && GameRoom.room != GameRoom.Room.WaterWell) 
			{
				if(FeatureLocker.Instance.HasFeature("CLUBS") && FeatureLocker.IsFeatureUnlocked("CLUBS", 6))
				{
					int clubScoreCount = ClubManager.ClubPointsEarned_BigWin * bingos;
					ClubManager.contribute(clubScoreCount, ContributionCondition.BIG_WIN, false, true, queue_ClubScoreNotificationManager, bingos);
				}
			}
	}

	/// <summary>
	/// Buys one key for a fixed 100 coins. With fewer coins it shows the no-coin effect and changes
	/// nothing; 250 coins become 150 plus one key.
	/// </summary>
	public void quickbuyKey()
	{
		if(this.player.Properties.coins < 100)
		{
			ConnectionlessPopupManager.EnableWindow<NoCoinEffect>(
				ConnectionlessPopupManager.Modal.FLOATING
				);
			return;
		}
		
		this.player.Properties.coins	-= 100;
		this.player.AddKeys(1);
		
		App.Tracker.track(BingoEvents.COINS_SPENT_ON_KEYS, "Amount", 100);
		App.Tracker.track(BingoEvents.KEYS_BOUGHT_WITH_COINS, "Amount", 1);
	}

	/// <summary>
	/// Queues everything that follows the summary: feature popup, level-up windows, bonus increase,
	/// location progress, ads, new-location window and finally the next-round window. Online rooms
	/// with no connection get the not-connected popup in the final slot and return before the
	/// next-round window is queued.
	/// </summary>
	public void showStartNewGameScreen() {
		if (this.isWaitingToShowPurchasedFeature) {
			FeatureLocker.Instance.ShowFeaturePopup("CLUBS", queue_FeaturePopUp);
			this.isWaitingToShowPurchasedFeature	= false;
		}

		if (playerLeveled > 0) {
			showLevelUpScreen();
			showSecretGiftAnimation();
			NotificationCenter.DefaultCenter.PostNotification(this, "OnLevelUp");
		}

		// The increase window shows the difference: if the collect amount went from 500 to 650
		// across the level-up, it shows 150.
		if (playerLeveled > 0 && BingoApp.Data.getTotalCollectAmount() > oldBonusCollectAmount) {
			ConnectionlessPopupManager.GetWindow<IncreaseBonusCollectWindow>().SetPlusAmount(BingoApp.Data.getTotalCollectAmount() - oldBonusCollectAmount);
			AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<IncreaseBonusCollectWindow>().gameObject, queue_IncreaseBonusCollectWindow);
		}

		// Location progress advances only in Standard rooms with at least one bingo, and only if
		// the popup reports more progress is possible.
		if (GameRoom.room == GameRoom.Room.Standard && 
			this.bingos > 0 &&
		    ConnectionlessPopupManager.GetWindow<PlayerProgressPopup>().checkIfAnyMoreProgress()) {
			ConnectionlessPopupManager.GetWindow<PlayerProgressPopup>().addProgress(bingos, queue_PlayerProgressWindow);
		}

		showAds();
		
		if (playerLeveled > 0) {
			NewLocationUnlockedWindow level_up_location_unlocked_window	= ConnectionlessPopupManager.GetWindow<NewLocationUnlockedWindow>();
			if (level_up_location_unlocked_window.InitialCheck()) {
				AbstractWindowsManager.Instance.AddToQueue(level_up_location_unlocked_window.gameObject, queue_NewLocationUnlockedWindow);
			}
		}

		if (GameRoom.room == GameRoom.Room.Tournament || 
			GameRoom.room == GameRoom.Room.TowerFall ||
			GameRoom.room == GameRoom.Room.WaterWell ||
			GameRoom.room == GameRoom.Room.TurkeyEvent ||
			GameRoom.room == GameRoom.Room.BirthdayPartyEvent ||
			GameRoom.room == GameRoom.Room.Loteria) {
			if (!App.ApiRequester.Reachable()){
				AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<NotConnectedPopup>().gameObject, this.queue_StartNewGame);
				return;
			}
		}

		if (GameRoom.room == GameRoom.Room.MultiBingoEvent || 
			GameRoom.room == GameRoom.Room.BlackoutEvent ||
			GameRoom.room == GameRoom.Room.TurkeyEvent ||
			GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {
			AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<EventsNewGame>().gameObject, this.queue_StartNewGame);
		} else {
			AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<CardSelectNewGame>().gameObject, this.queue_StartNewGame);
		}
	}

	/// <summary>
	/// Shows the rewarded-video offer when the ads wrapper reports hacked video ads or an offer is
	/// available; otherwise it queues an interstitial.
	/// </summary>
	private void showAds()
	{
		if (AdsWrapper.VideoAdsHacked() == true || isVideoPopupAvailable() == true) {
			showVideoPopup();
		} else {
			showInterstitial();
		}
	}

	/// <summary>
	/// Because of short-circuit evaluation, the counter is incremented only while no video popup
	/// has been shown yet. The feature must be unlocked, and the result then depends on the ads
	/// wrapper reporting rewards.
	/// </summary>
	private bool isVideoPopupAvailable()
	{
		if (Game.hasShownVideoPopup == false &&
		    (++Game.numberOfGames >= AdsWrapper.GamesToShowInterstitials) &&
		    FeatureLocker.IsFeatureUnlocked("WATCH VIDEOS", 6)) {
			return AdsWrapper.VideoRewardsAvailable();
		}

		return false;
	}
	
	/// <summary>
	/// Shows the jackpot wheel with the number of spins earned, only when there is at least one
	/// spin.
	/// </summary>
	public void showJackpotWheelScreen()
	{
		if(this.jackpotSpins <= 0)
		{
			return;
		}

		ConnectionlessPopupManager.GetWindow<JackpotWheelPopup>().ShowJackpotWheel(this.jackpotSpins, queue_JackpotWheel);
	}
	
	/// <summary>
	/// The mega-cards wheels appear only when a multiplier above 1 was active, and receive the
	/// round's bingo count.
	/// </summary>
	public void showMegaCardsWheelsScreen()
	{
		if (getInstance().getMegaCardMultiplier() > 1) {
			ConnectionlessPopupManager.GetWindow<MegaCardsWheelsController>().ShowPopup(this.bingos, queue_MegaCardsWheelsPopup);
		}
	}

	public void showChestsScreen() {
		if(chests <= 0)
		{
			return;
		}

		AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<ChestPopup>().gameObject, queue_ChestPopup);
	}

	/// <summary>
	/// The collections popup is queued only in HighStakes and PetsRock with at least one bingo;
	/// showReportScreen handles the other collection rooms.
	/// </summary>
	public void showCollectionScreen()
	{
		if(bingos <= 0)
		{
			return;
		}
		
		if (GameRoom.room != GameRoom.Room.HighStakes && 
			GameRoom.room != GameRoom.Room.PetsRock)
		{
			return;
		}
		
		ConnectionlessPopupManager.GetWindow<CollectionsPopup>().setInMenu(false);
		AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<CollectionsPopup>().gameObject, queue_CollectionsPopup);
	}

	public bool isPlaying() {
		return playing;
	}

	public int getLocationPosition() {
		return locationIndex;
	}
	
	// gives double credit
	public void gainDoublePayout() {
		// Sets the flag that makes endGame double the coin tally, and plays the matching effect.
		doublePayout = true;
		VFX_Manager.Instance.DoDoublePayOutEffect();
	}
	
	public bool isDoublePayout() {
		return doublePayout;
	}
	
	public void gainCoins(int count) {
		coins += count;
	}

	public void gainChests(int count) {
		chests += count;
	}

	/// <summary>
	/// Scales by the mega-card multiplier: 5 coins at multiplier 3 add 15. gainCoins and gainChests
	/// add the count unscaled.
	/// </summary>
	public void gainMegaCardsCoins(int count) {
		coins += (count * getMegaCardMultiplier());
	}

	public void gainMegaCardsChests(int count) {
		chests += (count * getMegaCardMultiplier());
	}
		
	/// <summary>
	/// Experience is always scaled by the mega-card multiplier, unlike coins and chests from the
	/// plain gain methods.
	/// </summary>
	public void gainExperience(int count) {
		experience += (count * getMegaCardMultiplier());
	}
	
	public void gainKeys(int count) {
		keys += count;
	}
	
	public void gainPowerups(int count) {
		powerups += count;
	}
	
	/// <summary>
	/// Standard rooms refresh the mega-cards panel after each bingo.
	/// </summary>
	public void gainBingos(int count) {
		this.bingos += count;

		if (GameRoom.room == GameRoom.Room.Standard) {
			this.megaCardsGameUI.refreshMegaCardsUI();
		}
	}

	public void gainLosingBoard(int count) {
		losingBoards += count;
	}
	
	public void gainHiddenItems(int count) {
		hiddenItems += count;
	}
	
	public void gainJackpotBalls(int count) {
		jackpotBalls += count;
	}
	
	public int getJackpotBallsCount()
	{
		return jackpotBalls;
	}
	
	/// <summary>
	/// Walks back and forth over package indices 0 to numPackages - 1. With 4 packages the period
	/// is 3, so jackpotBalls 0, 1, 2 give 0, 1, 2 (even quotient) and 3, 4, 5 give 3, 2, 1 (odd
	/// quotient, counted down from 3), after which 6 gives 0 again.
	/// </summary>
	public int getJackpotBallAmountIndex()
	{
		int numPackages		= PackagesManager.GetJackpotBallPackages().Count;
		int quotient 		= jackpotBalls / (numPackages - 1);

		if((quotient % 2) == 0)	// even
		{
			return jackpotBalls % (numPackages-1);
		}
		else
		{
			return (numPackages - 1) - (jackpotBalls % (numPackages-1));
		}
	}
	
	/// <summary>
	/// Resets all four board slots, including ones not in play.
	/// </summary>
	public void resetBingos() {
		foreach (Board board in boards) {
			board.resetBoards();
		}
	}


	/// <summary>
	/// The "boards" entry is the hidden board count, not the visible one.
	/// </summary>
	public Dictionary<string, int> getBoardInfo() {
		Dictionary<string, int> boardInfo	= new Dictionary<string, int>();
		boardInfo.Add("bingos",		bingos);
		boardInfo.Add("chests",		chests);
		boardInfo.Add("coins", 		coins);
		boardInfo.Add("boards", 	this.hiddenBoards.Count);
		boardInfo.Add("daubs",		this.daubs);
		return boardInfo;
	}

	/// <summary>
	/// Hidden boards receive every called number. In the six networked rooms the number is also
	/// buffered for the tournament, and the daub label is refreshed.
	/// </summary>
	public void ballCalled(int number) {
		foreach (HiddenBoard board in hiddenBoards) {
			board.ballCalled(number);
		}

		if (GameRoom.room == GameRoom.Room.Tournament || 
			GameRoom.room == GameRoom.Room.TowerFall || 
			GameRoom.room == GameRoom.Room.WaterWell || 
			GameRoom.room == GameRoom.Room.Loteria || 
			GameRoom.room == GameRoom.Room.TurkeyEvent || 
			GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {

			// Buffered numbers are forwarded in one batch after a delay of
			// RandomSet.singleInRange(20, 50) / 10 seconds, about 2 to 5 seconds. IsInvoking keeps
			// only one flush pending, so later numbers join the batch already waiting.
			this.tourneyBallCalledNumbers.Add(number);

			if (!base.IsInvoking("tourneyBallCalledDelayed")) {
				base.Invoke("tourneyBallCalledDelayed", RandomSet.singleInRange(20, 50) / 10f);
			}
		}

		if (this.totalNumberOfDaub != null) {
			this.totalNumberOfDaub.text = 
				string.Format(Localization.Localize("new_daubs_upper"), getInstance().daubs);
		}
	}

	/// <summary>
	/// Marks the number on the hidden boards and on every unlocked visible board. Each matching box
	/// gets a jackpot daub and one jackpot spin. The return value counts matching boxes, not
	/// distinct boards.
	/// </summary>
	public int jackpotBallActivated(int number)
	{
		int boardsMatched 		= 0;
		for (int i = 0; i < numHiddenBoards; i++) {
			hiddenBoards[i].ballCalled(number);
		}
		
		for (int i = 0; i < boardCount; i++) {
			if (boards[i].isLocked() == false) {
				foreach(BoardBox box in boards[i].boxes) {
					if (box.getNumber() == number) {
						box.setCheck(false);
						box.setJackpotDaub();
						jackpotSpins++;
						boardsMatched++;
					}
				}
			}
		}
		
		return boardsMatched;
	}

	/// <summary>
	/// Called by name through Invoke from ballCalled, so renaming it stops the flush. It forwards
	/// the numbers in call order, then empties the buffer.
	/// </summary>
	public void tourneyBallCalledDelayed()
	{
		foreach (int i in tourneyBallCalledNumbers) {
			GameRoom.calledTournamentBall(i);
		}
		tourneyBallCalledNumbers.Clear();
	}

	/// <summary>
	/// Maps the marked board to its slot index for the tournament or event systems. Turkey and
	/// Birthday rooms belong to both lists and report to both.
	/// </summary>
	public void playerMarked(Board board, int number) {
		if (GameRoom.room == GameRoom.Room.Tournament || 
			GameRoom.room == GameRoom.Room.TowerFall || 
			GameRoom.room == GameRoom.Room.WaterWell || 
			GameRoom.room == GameRoom.Room.Loteria || 
			GameRoom.room == GameRoom.Room.TurkeyEvent || 
			GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {
			for (int i = 0; i < boardCount; i++) {
				if (boards[i] == board) {
					GameRoom.playerPlayedTournamentBall(i, number);
				}
			}
		}
		if (GameRoom.room == GameRoom.Room.MultiBingoEvent ||
			GameRoom.room == GameRoom.Room.BlackoutEvent ||
			GameRoom.room == GameRoom.Room.TurkeyEvent ||
			GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {
			for (int i = 0; i < boardCount; i++) {
				if (boards[i] == board) {
					GameRoom.eventBoardMarked(i, number);
				}
			}
		}
	}

	/// <summary>
	/// Saves the whole round to App.SavedGame so it can be resumed. It does nothing when not
	/// playing or in tournament mode. Every key written here must match a key read in
	/// ResumeFromSavedGame.
	/// </summary>
	public void suspendGame(bool inTournaments = false) {
		if(this.playing == false || inTournaments == true)
			return;
		
		this.playing = false;
		// Blocks ResumeFromSavedGame until something sets requestResponded back to true.
		this.requestResponded = false;
		
		App.SavedGame.SetInt("locationIndex", this.locationIndex);
		App.SavedGame.SetInt("cardCost", this.cardCost);
		App.SavedGame.SetInt("boardCount", this.boardCount);
		App.SavedGame.SetInt("winnings", this.winnings);
		App.SavedGame.SetInt("coins", this.coins);
		App.SavedGame.SetInt("chests", this.chests);
		App.SavedGame.SetInt("experience", this.experience);
		App.SavedGame.SetInt("megaCardsLevel", this.megaCardsLevel);
		App.SavedGame.SetInt("keys", this.keys);
		App.SavedGame.SetInt("powerups", this.powerups);
		App.SavedGame.SetInt("bingos", this.bingos);
		App.SavedGame.SetInt("losingBoards", this.losingBoards);
		App.SavedGame.SetInt("hiddenItems", this.hiddenItems);
		App.SavedGame.SetBool("doubleXp", this.doubleXp);
		App.SavedGame.SetBool("doublePayout", this.doublePayout);
		App.SavedGame.SetInt("jackpotBalls", this.jackpotBalls);
		App.SavedGame.SetInt("jackpotSpins", this.jackpotSpins);
		App.SavedGame.SetBool("moreBallsPackage", VFX_Manager.Instance.getBuyMoreBalls());
		// Balls, boards and hidden boards save their own state as dictionaries, so the saved round
		// holds the full card layouts.
		App.SavedGame.SetDictionary("balls", this.balls.suspendGame());
		
		List<object> boardJsonList = new List<object>();
		// All four slots are saved, not just the visible ones, so the list always has four entries
		// for ResumeFromSavedGame's loop.
		for (int i = 0; i < this.boards.Length; i++) {
			boardJsonList.Add(this.boards[i].suspendGame());
		}
		App.SavedGame.SetList("boards", boardJsonList);

		List<object> hiddenJsonList = new List<object>();

		for (int i = 0; i < this.hiddenBoards.Count; i++) {
			hiddenJsonList.Add(this.hiddenBoards[i].suspendGame());
		}
		App.SavedGame.SetInt("numHiddenBoards", this.numHiddenBoards);
		App.SavedGame.SetList("hiddenBoards", hiddenJsonList);

		if (GameRoom.room == GameRoom.Room.PetsRock || GameRoom.room == GameRoom.Room.TowerFall) {
			App.SavedGame.SetDictionary("LOMBackgrounds", BingoCardBackgroundController.Instance.suspendGame());
		}

		App.SavedGame.SetInt("powerupType", (int)Powerup.getInstance().currentPowerUp);
		App.SavedGame.SetInt("powerUpState", Powerup.getInstance().getState());
		App.SavedGame.SetInt("powerUpsSpent", this.powerUpsSpent);
		App.SavedGame.SetList("powerUpsSpentHistory", this.powerUpsSpentHistory.Cast<object>().ToList());
		App.SavedGame.SetFloat("powerUpCharge", Powerup.getInstance().GetPowerupValue());
		App.SavedGame.SetFloat("powerupCooldown", Powerup.getInstance().cooldownPercentLeft);
		
		// MustResume is what makes the next startPlaying take the resume path.
		App.SavedGame.MustResume = true;
		App.SavedGame.SaveState();
		
		// Stops pending VFX invokes so no effect fires while the round is suspended.
		VFX_Manager.Instance.CancelInvoke();
	}
	
	/// <summary>
	/// Restores a round written by suspendGame. It returns early if already playing or if the last
	/// suspend is still waiting on requestResponded. The tallies come first, then boards are
	/// rebuilt and loaded, then powerup state. It finally clears MustResume so the save is used
	/// once.
	/// </summary>
	public void ResumeFromSavedGame() {
		if(this.playing == true)
			return;

		if (this.requestResponded == false) {
			return;
		}
		
		playing				= true;
		
		locationIndex		= App.SavedGame.GetInt("locationIndex", 0);
		BingoApp.Data.GetCurrentGame().LocationIndex = this.locationIndex;
		cardCost			= App.SavedGame.GetInt("cardCost", 1);
		boardCount			= App.SavedGame.GetInt("boardCount", 1);
		winnings			= App.SavedGame.GetInt("winnings", 0);
		coins				= App.SavedGame.GetInt("coins", 0);
		chests				= App.SavedGame.GetInt("chests", 0);
		experience			= App.SavedGame.GetInt("experience", 1);
		megaCardsLevel		= App.SavedGame.GetInt("megaCardsLevel", 0);
		keys				= App.SavedGame.GetInt("keys", 0);
		powerups			= App.SavedGame.GetInt("powerups", 0);
		bingos				= App.SavedGame.GetInt("bingos", 0);
		losingBoards		= App.SavedGame.GetInt("losingBoards", 0);
		hiddenItems			= App.SavedGame.GetInt("hiddenItems", 0);
		doubleXp			= App.SavedGame.GetBool("doubleXp", false);
		doublePayout		= App.SavedGame.GetBool("doublePayout", false);
		jackpotBalls		= App.SavedGame.GetInt("jackpotBalls", 0);
		jackpotSpins		= App.SavedGame.GetInt("jackpotSpins", 0);
		VFX_Manager.Instance.setBuyMoreBalls(App.SavedGame.GetBool("moreBallsPackage", false));
		this.powerUpsSpent	= App.SavedGame.GetInt("powerUpsSpent", 0);
		this.powerUpsSpentHistory	
							= App.SavedGame.GetList("powerUpsSpentHistory", new List<string>()).Cast<string>().ToList();
		
		// Boards must exist before their saved state is loaded; generateBoards still uses the
		// current numHiddenBoards, and the hidden list is rebuilt below.
		generateBoards();

		if (GameRoom.room == GameRoom.Room.PetsRock || GameRoom.room == GameRoom.Room.TowerFall) {
			BingoCardBackgroundController.Instance.resumeGame(App.SavedGame.GetJSONDictionary("LOMBackgrounds"));
		}

		balls.resumeGame(App.SavedGame.GetJSONDictionary("balls"));
		
		// Indexed by slot, relying on suspendGame having saved one entry per slot.
		IList boardJsonList = App.SavedGame.GetList("boards", null);

		for(int i = 0; i < boards.Length; i++)
			boards[i].resumeGame(new JsonDictionary(boardJsonList[i] as IDictionary));
		
		// A non-zero count rebuilds each hidden board and loads its saved state; zero leaves the
		// list empty.
		numHiddenBoards	= App.SavedGame.GetInt("numHiddenBoards", 0);
		if (numHiddenBoards != 0) {
			hiddenBoards.Clear();
			IList hiddenJsonList = App.SavedGame.GetList("hiddenBoards", null);
			for (int i = 0; i < numHiddenBoards; i++) {
				hiddenBoards.Add(new HiddenBoard(i));
				hiddenBoards[i].resumeGame(new JsonDictionary(hiddenJsonList[i] as IDictionary));
			}
		}
		else {
			numHiddenBoards = 0;
			hiddenBoards.Clear();
		}
		
		// The restore depends on the saved state: cooling restores the remaining cooldown, while
		// charged or uncharged restores the charge value.
		Powerup.getInstance().setState(App.SavedGame.GetInt("powerUpState", 0));
		Powerup.getInstance().currentPowerUp = (Powerup.Type)App.SavedGame.GetInt("powerupType", 0);
		
		if (Powerup.getInstance().getState() == Powerup.COOLING) {
			Powerup.getInstance().RestoreCooldown(App.SavedGame.GetFloat("powerupCooldown", 0));
		} else if (Powerup.getInstance().getState() == Powerup.CHARGED || 
			Powerup.getInstance().getState() == Powerup.CHARGE_NONE) {
			Powerup.getInstance().setPowerUpTo(Convert.ToSingle(App.SavedGame.GetFloat("powerUpCharge", 0)));
		}
		
		// After loading, each board rechecks its boxes against the restored state.
		for(int i = 0; i < boards.Length; i++)
			boards[i].checkAnyOtherValidBox();
		
		// Clearing the flag and saving means a second restore attempt would start a new round
		// instead.
		App.SavedGame.MustResume	= false;
		App.SavedGame.SaveState();
	}

	// Make boards
	private void generateBoards() {
		// Creates missing boards from the room's prefab under their containers, then
		// re-initializes every slot. A slot that is already filled keeps its instance and prefab;
		// only init(i) runs again.
		for(int i = 0; i < boards.Length; i++) {
			if (boards[i] == null) {
				if (GameRoom.room == GameRoom.Room.PetsRock) {
					boards[i]	= NGUITools.AddChild(this.boardContainers[i], this.boardPetsRockPrefabs).GetComponent<Board>();
				} else if (GameRoom.room == GameRoom.Room.TowerFall) {
					boards[i]	= NGUITools.AddChild(this.boardContainers[i], this.boardTowerFallPrefabs).GetComponent<Board>();
				} else if (GameRoom.room == GameRoom.Room.WaterWell) {
					boards[i]	= NGUITools.AddChild(this.boardContainers[i], this.boardWaterWellPrefabs).GetComponent<Board>();
				} else if (GameRoom.room == GameRoom.Room.Loteria) {
					boards[i]	= NGUITools.AddChild(this.boardContainers[i], this.boardLoteriaPrefabs).GetComponent<Board>();
				} else if (GameRoom.room == GameRoom.Room.TurkeyEvent) {
					boards[i]	= NGUITools.AddChild(this.boardContainers[i], this.boardTurkeyPrefabs).GetComponent<Board>();
				}  else if (GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {
					boards[i]	= NGUITools.AddChild(this.boardContainers[i], this.boardBirthdayPrefabs).GetComponent<Board>();
				} else {
					boards[i]	= NGUITools.AddChild(this.boardContainers[i], this.boardPrefabs).GetComponent<Board>();
				}
			} 

			boards[i].init(i);
		}
		
		// The hidden boards are always recreated empty from numHiddenBoards.
		hiddenBoards.Clear();
		for (int i = 0; i < numHiddenBoards; i++) {
			hiddenBoards.Add(new HiddenBoard(i));
		}

		// Without a saved-layout manager, a one-board game shows board 0 at double size.
		if (UISavedLayoutsManager.Instance == null) {
			boards[0].gameObject.transform.localScale = (boardCount == 1 ? Game.BOARDSIZE_DOUBLE : Game.BOARDSIZE_NORMAL);
		}
		
		boards[0].ChangeInfoBoxDisplay();
		
		// Don't show boards that we're not having
		for(int i = 0; i < boards.Length; i++)
			NGUITools.SetActive(boardContainers[i].gameObject, i < boardCount);
	}
	
	/// <summary>
	/// Passes the number to all four slots, including boards not in play.
	/// </summary>
	public void checkForBall(int num) {
		for(int i = 0; i < boards.Length; i++)
		boards[i].checkForCalledBall(num);
	}
	
	/// <summary>
	/// The round is over once every visible board has either won or been counted as losing. With 4
	/// boards, 2 won and 1 losing gives 3 &lt; 4, so play continues. If the ball package was
	/// bought, all hidden boards must also have bingo.
	/// </summary>
	public bool checkAllBoardsBingo() {
		int bingoAmount		= 0;
		
		for(int i = 0; i < boardCount; i++)
			bingoAmount		= boards[i].getGotWin() ? ++bingoAmount : bingoAmount;
		
		if((losingBoards + bingoAmount) < boardCount)
			return false;
		
		if(VFX_Manager.Instance.ballPackageBought)
		{
			for(int i = 0; i < hiddenBoards.Count; i++)
			{
				if(!hiddenBoards[i].isBingoed())
				{
					return false;
				}
			}
		}
		
		return true;
	}

	/// <summary>
	/// Once all boards are decided, remaining balls are called, the end countdown starts and
	/// calling stops; settling is left to endGame.
	/// </summary>
	public void checkGameComplete() {
		if(!checkAllBoardsBingo())
			return;
		
		balls.callRemainingBalls();
		VFX_Manager.Instance.endGameCountdown();
		
		NGUITools.SetActive(balls.ballsLeftGroup, false);
		balls.stopCalling();
	}
	
	// Cheat: force one bingo daub
	public void forceOneBingo() {
		// Forces a bingo on the first unlocked visible board only.
		if(boardCount < 1)
			return;
		
		for (int i = 0; i < boardCount; i++) {
			if (!boards[i].isLocked()) {
				boards[i].forceBingo();
				break;
			}
		}
	}
	
	// Cheat: force all boards Bingo
	public void forceAllBingo() {
		if (boardCount < 1)
			return;

		for (int i = 0; i < boardCount; i++)
			boards[i].forceBingo();
	}
	
	//cheat: increase collection tier
	public void upgradeCollectionTier() {
		// Grants each of the room's twelve collection entries RoomLevel + 1 (or CollectionLevel +
		// 1) times, then forces bingo on every visible board. It works only in PetsRock and
		// HighStakes during play.
		if (boardCount < 1 || this.playing == false)
			return;

		if (GameRoom.room == GameRoom.Room.PetsRock) {
			for (int i = 0; i <= GameRoom.PetsRock.RoomLevel; i++) {
				GameRoom.PetsRock.gainPicture("Frank Sinatra");
				GameRoom.PetsRock.gainPicture("Elvis Presley");
				GameRoom.PetsRock.gainPicture("The Beatles");
				GameRoom.PetsRock.gainPicture("Bob Dylan");
				GameRoom.PetsRock.gainPicture("Eric Clapton");
				GameRoom.PetsRock.gainPicture("Bruce Springsteen");
				GameRoom.PetsRock.gainPicture("ABBA");
				GameRoom.PetsRock.gainPicture("Ray Charles");
				GameRoom.PetsRock.gainPicture("Louis Armstrong");
				GameRoom.PetsRock.gainPicture("Chuck Berry");
				GameRoom.PetsRock.gainPicture("Michael Jackson");
				GameRoom.PetsRock.gainPicture("Rolling Stones");
			}
		} else if (GameRoom.room == GameRoom.Room.HighStakes) {
			for (int i = 0; i <= GameRoom.HighStakes.CollectionLevel; i++) {
				GameRoom.HighStakes.gainItem(0);
				GameRoom.HighStakes.gainItem(1);
				GameRoom.HighStakes.gainItem(2);
				GameRoom.HighStakes.gainItem(3);
				GameRoom.HighStakes.gainItem(4);
				GameRoom.HighStakes.gainItem(5);
				GameRoom.HighStakes.gainItem(6);
				GameRoom.HighStakes.gainItem(7);
				GameRoom.HighStakes.gainItem(8);
				GameRoom.HighStakes.gainItem(9);
				GameRoom.HighStakes.gainItem(10);
				GameRoom.HighStakes.gainItem(11);
			}
		}
		forceAllBingo();
	}
	
	/// <summary>
	/// The base level bonus is doubled while the reward-on-level happy hour is active;
	/// CalculateLevelUpCoins follows the same rule.
	/// </summary>
	public int CalculateLevelUpCredits() {
		int multiplier = 1;
		
		if (HappyHourLogic.CheckActive(HappyHourLogic.X2_REWARD_ON_LEVEL))
			multiplier	*= 2;
		
		return Economy.levelCreditBonus * multiplier;
	}
	
	public int CalculateLevelUpCoins() {
		int multiplier = 1;
		
		if (HappyHourLogic.CheckActive(HappyHourLogic.X2_REWARD_ON_LEVEL))
			multiplier	*= 2;
		
		return Economy.levelCoinBonus * multiplier;
	}
	
	/// <summary>
	/// Adds experience, levelling up as many times as the total allows, one recursive call per
	/// level. With 80 experience, exp 50 and 100 needed, the player levels up and the call recurses
	/// with 30 at zero experience; if 30 is below the next level's requirement it ends with 30.
	/// </summary>
	private void applyExperience(int exp) {
		int xpNeeded			= Economy.xpNeeded;

		// Below the threshold the experience is simply added and the recursion stops.
		if (this.player.experience + exp < xpNeeded) {
			this.player.experience	+= exp;
			return;
		}
		//getting new level
		
		this.playerLeveled++;
		
		// The overflow carries into the next level; Economy.setLevel runs before the recursive
		// call, so that call reads the new level's requirement.
		exp						= (int)(this.player.experience + exp - xpNeeded);
		this.player.experience	= 0;
		this.player.level++;

		if (this.player.level >= Economy.nextSecretGiftLevel) {
			isQueueSecretGiftAnim = true;
		}

		Economy.setLevel(this.player.level);

		if (this.player.level >= 7) {
			AchievementsManager.UnlockAchievement(AchievementsManager.BINGO_REACH_LEVEL_7);
		}

		MonoSingletonSelfGenerating<SaveGameManager>.Instance.showSaveProgressAdvice();
		
		int creditBonus			= CalculateLevelUpCredits();
		int coinBonus			= CalculateLevelUpCoins();
		this.playerLeveledCredits+= creditBonus;
		this.playerLeveledCoins	+= coinBonus;

		App.Tracker.track(Events.GAMEPLAY_LEVEL_UP,
		                  new Dictionary<string, object>() { 
			{"Current Level", 		this.player.level}, 
			{"Credits Won", 		creditBonus},
			{"Coins Won", 			coinBonus}
		});

		// Recursion ends once the remaining experience no longer reaches a level.
		applyExperience(exp);
	}

	/// <summary>
	/// Going to the background while playing pauses the round unless a purchase is in progress,
	/// with tournament mode for networked rooms. Otherwise, in networked rooms, a finished
	/// waiting-players popup returns to card select. Returning to the foreground after a watched
	/// video grants the reward.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus && this.playing && !(Game.inPurchase == true || ConnectionlessPopupManager.GetWindow<NewPurchasesPopup>().gameObject.activeSelf)) {
			ShowPause(
				GameRoom.room == GameRoom.Room.Tournament || 
				GameRoom.room == GameRoom.Room.TowerFall ||
				GameRoom.room == GameRoom.Room.WaterWell ||
				GameRoom.room == GameRoom.Room.Loteria ||
				GameRoom.room == GameRoom.Room.TurkeyEvent ||
				GameRoom.room == GameRoom.Room.BirthdayPartyEvent 
				);
		}
		else if (GameRoom.room == GameRoom.Room.Tournament || 
			GameRoom.room == GameRoom.Room.TowerFall ||
			GameRoom.room == GameRoom.Room.WaterWell ||
			GameRoom.room == GameRoom.Room.Loteria ||
			GameRoom.room == GameRoom.Room.TurkeyEvent ||
			GameRoom.room == GameRoom.Room.BirthdayPartyEvent) {
			// Reached both on backgrounding (when not playing or purchasing) and on returning, so
			// the waiting popup is handled either way.
			if (ConnectionlessPopupManager.GetWindow<WaitingPlayersPopup>().gameObject.activeSelf && ConnectionlessPopupManager.GetWindow<WaitingPlayersPopup>().waitingEnded()) {
				ConnectionlessPopupManager.GetWindow<WaitingPlayersPopup>().backToCardSelect();	
			}
		}
		
		if (!pauseStatus && Game.hasWatchedVideo) {
			GiveFreePowerup();
		}
	}

	/// <summary>
	/// In tournament mode suspendGame and PauseGame both return at once, so the round keeps running
	/// and only the forfeit popup appears. Otherwise the round is saved, paused and the pause popup
	/// is shown.
	/// </summary>
	public void ShowPause(bool inTournamentMode = false)
	{
		if(!this.playing)
		{
			return;
		}

		suspendGame(inTournamentMode);
		PauseGame(inTournamentMode);
		
		if(!inTournamentMode)
		{
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BEEP_1);
			ConnectionlessPopupManager.EnableWindow<PausePopup>(
				ConnectionlessPopupManager.Modal.WITH_DARKEN
				);
		}
		else
		{
			ConnectionlessPopupManager.EnableWindow<ForfeitPopup>(
				ConnectionlessPopupManager.Modal.WITH_DARKEN
				);
		}
	}

	public void IncentiveCheck()
	{
	}
	
	/// <summary>
	/// Clears the flag before granting so the powerup is given once; it also serves as the
	/// rewarded-video callback set in showVideoPopup.
	/// </summary>
	public void GiveFreePowerup()
	{
		Game.hasWatchedVideo	= false;
		App.Player.AddPowerups(1);

		ItemsGrantedWindow.Show("YOU HAVE EARNED", 0, 0, 0, 1, 0);
	}

	public void Home()
	{
		ShowPause(GameRoom.room == GameRoom.Room.Tournament || 
			GameRoom.room == GameRoom.Room.TowerFall ||
			GameRoom.room == GameRoom.Room.WaterWell ||
			GameRoom.room == GameRoom.Room.Loteria||
			GameRoom.room == GameRoom.Room.TurkeyEvent ||
			GameRoom.room == GameRoom.Room.BirthdayPartyEvent);
	}

	/// <summary>
	/// Restarts ball calling unless the ready-go effect is still running, in which case
	/// readyGoComplete starts it.
	/// </summary>
	public void ResumeGame()
	{
		this.pauseTheGame		= false;
		playing					= true;

		Powerup.getInstance().ResumeCooldownAnimation();
		if(!readyGoRunning)
		{
			Balls.getInstance().startCalling();
		}
		
		ConnectionlessPopupManager.GetWindow<EndGameCountdown>().toggleCountdown(false);
	}

	/// <summary>
	/// Tournament mode never pauses because other players keep going; otherwise it sets the pause
	/// flag, freezes the powerup cooldown, stops balls and shows the countdown pause state.
	/// </summary>
	private void PauseGame(bool inTournaments)
	{
		if(inTournaments)
			return;
		
		pauseTheGame			= true;

		Powerup.getInstance().PauseCooldownAnimation();
		Balls.getInstance().stopCalling();
		ConnectionlessPopupManager.GetWindow<EndGameCountdown>().toggleCountdown(true);
	}

	public void loadLobby()
	{
		SceneTransitionManager.LoadLevel("Menu_Scene");
	}

	/// <summary>
	/// Marks the popup as shown for the rest of the process, routes the reward to GiveFreePowerup
	/// and restarts the game counter.
	/// </summary>
	private void showVideoPopup()
	{
		hasShownVideoPopup					= true;
		AdsWrapper.RewardedVideosCallback	= GiveFreePowerup;
		ConnectionlessPopupManager.EnableWindow<WatchVideosPopupStandalone>(
			ConnectionlessPopupManager.Modal.WITH_DARKEN,
			true);

		numberOfGames						= 0;
	}

	private void showInterstitial()
	{
		ConnectionlessPopupManager.GetWindow<DisplayAdWindow>().contextOfAd = InterstitialContext.MAIN_LOOP;
		AbstractWindowsManager.Instance.AddToQueue(ConnectionlessPopupManager.GetWindow<DisplayAdWindow>().gameObject, queue_DisplayAdWindow);
	}

	/// <summary>
	/// Counts every spend but records each type once. Spending A, B, A gives a count of 3 and a
	/// history of "A,B".
	/// </summary>
	public void powerUpSpend(Powerup.Type powerup)
	{
		this.powerUpsSpent++;
		string powerupString	= powerup.ToString();
		if (this.powerUpsSpentHistory.Contains(powerupString))
			return;
		
		this.powerUpsSpentHistory.Add(powerupString);
	}

	/// <summary>
	/// Shows the current location's background and localized title, timing the work with LoadTimer.
	/// </summary>
	public void updateBackground()
	{
		MonoSingletonSelfGenerating<LoadTimer>.Instance.StartTimer("updateBackground()", true);
		
		// set background to room texture
		string id 	= "bg_"+ MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex)+ ".png";
		Texture t;
		// A locally stored image named bg_<location id>.png is used when present; otherwise the
		// built-in resource texture at the given path is used.
		if(ImageRequest.ImageInLocal(id))
			t						= ImageRequest.LoadLocally(string.Empty, id);
		else
		{
			string path 			= "BGTextures/bg_florida";
			t 						= Resources.Load(path) as Texture;
		}

		if(this.bgLTexture != null)
		{
			bgLTexture.mainTexture	= t;
		}
		
		roomLabel.text				= Localization.Localize(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex) + "_title");
		
		MonoSingletonSelfGenerating<LoadTimer>.Instance.StopTimer("updateBackground()");
	}

	/// <summary>
	/// Null entries are skipped, so unassigned slots in the inspector are harmless.
	/// </summary>
	public void toggleUIs(bool active) {
		for(int i = 0; i < UIstoBeToggled.Length; i++)
			if(UIstoBeToggled[i] != null)
				UIstoBeToggled[i].SetActive(active);
	}

	/// <summary>
	/// Starts a chosen round. It resets balls and existing boards, takes the card count from the
	/// current BingoGame and records the level before init so level-up differences are right. After
	/// init and marking the round as playing, it starts the visible boards, resets the countdown
	/// and runs the ready-go effect.
	/// </summary>
	public void startGame() {
		toggleUIs(true);
		
		BingoGame game = BingoApp.Data.GetCurrentGame();
		Balls.getInstance().Reset();
		
		foreach (Board board in boards)
		{
			if(board != null)
			{
				board.resetBoards();
			}
		}
		
		// Set before init so the board reset and card selector use the new count; init sets it
		// again from the same value.
		boardCount = game.PlayingCards;
		CardSelector.Instance.firstStart();

		ConnectionlessPopupManager.GetWindow<MiniBoardWindow>().init = false;
		if (MonoSingleton<MiniBoardWindow>.Instance != null)
			MonoSingleton<MiniBoardWindow>.Instance.displaySmallBoards = true;
					
		Powerup.getInstance().resetResume();
		oldPlayerLevel = App.Player.level;
		ConnectionlessPopupManager.GetWindow<NewLocationUnlockedWindow>().SetPlayerLevel = App.Player.level;
		init(game.LocationIndex, game.PlayingCards, game.CardCost, game.HiddenCards);
		TutorialHandler.Instance.HideClickToUse();
		
		playing					= true;
		
		for (int i = 0; i < boards.Length; i++) {
			if (i < boardCount) {
				boards[i].startPlaying();
				NGUITools.SetActive(boards[i].gameObject, true);
			} else {
				NGUITools.SetActive(boards[i].gameObject, false);
			}
		}

		ConnectionlessPopupManager.GetWindow<EndGameCountdown>().ResetBuyMoreBalls();
		ConnectionlessPopupManager.GetWindow<EndGameCountdown>().Reset();
		UISavedLayoutsManager.Instance.SetLayout(UISavedLayoutType.Landscape);

		readyGoRunning 			= true;
		// Subscribed before the effect starts so its completion is caught; readyGoComplete removes
		// the subscription.
		VFX_Manager.Instance.readyGoComplete	+= readyGoComplete;

		bool showTutorial = false;

		if (game.HiddenCards > 0) {
			showTutorial = TutorialHandler.Instance.ShowAutoDaubTutor();
		}

		// If the auto-daub tutorial took over, neither the good-luck message nor the ready-go
		// effect starts here, and readyGoRunning stays true, so ResumeGame will not start the
		// balls.
		if (!showTutorial) {
			Balls.getInstance().showGoodLuck(true);		
			StartCoroutine(VFX_Manager.Instance.DoReadyGOEffect());
		}

		UISavedLayoutsManager.Instance.ToggleLayouts(UISavedLayoutType.Landscape);
	}
	
	/// <summary>
	/// For a round tied to an event, every 30th frame compares the event's end time with local
	/// time. Once it has passed, it pauses the round, clears the saved game so the round cannot be
	/// resumed, and shows the events-ended popup, all once.
	/// </summary>
	private void Update() {
		this.frameSkipper++;

		if (this.currEvent != null && 
			!this.eventEnded && 
			(this.frameSkipper % 30 == 0)) {
			// A negative remaining span means the event end time is already past.
			if (this.currEvent.timeEnd - DateTime.Now < TimeSpan.Zero) {
				PauseGame(GameRoom.room == GameRoom.Room.Tournament ||
					GameRoom.room == GameRoom.Room.TowerFall);

				this.eventEnded	= true;
				ClearSavedGame();
				
				ConnectionlessPopupManager.GetWindow<EventsEndedPopup>().gameObject.SetActive(true);
			}
			this.frameSkipper	= 0;
		}
	}
	
	//cheat: simulate board tapping
	public void TapAllBoards()
	{
		// Scene-wide search for active BoardBox components; each one gets a simulated click.
		BoardBox[] all_board_boxes = FindObjectsOfType<BoardBox>();
		
		foreach (BoardBox board_box in all_board_boxes)
		{
			board_box.OnClick();
		}
	}
}
