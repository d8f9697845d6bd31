/*
 * Draws and calls bingo balls for one game on a wall-clock timer. init resets the scene and runs
 * generate, which puts every number into generatedNumbers in call order: first the regular draw of
 * totalBalls numbers, then the rest of the pool as extras, with jackpot flags in the parallel
 * jackpotBalls list. While running, Update fires timerElapsed every delay milliseconds.
 * timerElapsed advances counter, the 1-based position of the newest ball, and nextBall shows that
 * ball. A regular ball is revealed at once, but a jackpot ball waits for jackpotBallClicked.
 * suspendGame and resumeGame save and restore this state, and buying the package raises totalBalls
 * into the extras.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pririto.bingo;
using pririto.storage;
using UnityEngine;

public class Balls : MonoBehaviour
{
	public GameObject bingoBallsObj;

	/// <summary>
	/// changeBallsDelay applies this scale to every shown ball outside Loteria, together with the x
	/// and y shift in ballShrinkShift.
	/// </summary>
	public Vector3 ballShrink = new Vector3(0.75f, 0.75f, 0.75f);

	public Vector2 ballShrinkShift = new Vector2(-25f, -35f);

	/// <summary>
	/// Seconds between starting the ball animations and applying the shrink.
	/// </summary>
	public float ballsShrinkDelay = 0.1f;

	public UILabel ballsLeftLabel;

	/// <summary>
	/// Indexed by calledTable: 1 for PetsRock, 2 for BirthdayPartyEvent, 0 for any other room, so
	/// the array must be long enough for the rooms in use.
	/// </summary>
	[SerializeField]
	private Called[] sceneCalledTable;

	/// <summary>
	/// Loteria counterparts of ballShrink and ballShrinkShift, used for called cards.
	/// </summary>
	public Vector3 cardShrink = new Vector3(0.8f, 0.8f, 0.8f);

	public Vector2 cardShrinkShift = new Vector2(0f, 135f);

	public GameObject calledBallPrefab;

	public GameObject calledCardPrefab;

	public GameObject addFiveBallsPrefab;

	public GameObject ballsLeftGroup;

	public GameObject goodLuckGroup;

	public GameObject luckGroup;

	public GameObject goodLuckLabel;

	/// <summary>
	/// When set, newBall animates only the new ball, skips the shrink and clears the flag.
	/// </summary>
	[HideInInspector]
	public bool pauseAniOnce;

	/// <summary>
	/// 1-based position in generatedNumbers of the last ball drawn; 0 before the first ball.
	/// </summary>
	private int counter;

	/// <summary>
	/// Milliseconds between balls, compared against wall-clock time in Update.
	/// </summary>
	private int delay = 5000;

	/// <summary>
	/// The first totalBalls entries are the game's callable budget; the rest are extras.
	/// </summary>
	private List<int> generatedNumbers = new List<int>();

	/// <summary>
	/// How many positions of generatedNumbers may be called; a balls package or a jackpot click
	/// raises it.
	/// </summary>
	private int totalBalls;

	/// <summary>
	/// Counts regular reveals only; jackpot reveals don't add to it.
	/// </summary>
	private int totalBallsCalled;

	/// <summary>
	/// Set by resumeGame so that the next init keeps the restored state instead of resetting it.
	/// </summary>
	private bool isResumedData;

	private bool running;

	/// <summary>
	/// Wall-clock start of the current interval; startCalling backdates it by lastTimeDiff.
	/// </summary>
	private DateTime timestamp;

	/// <summary>
	/// Milliseconds of the interval that had passed when calling last stopped.
	/// </summary>
	private double lastTimeDiff;

	/// <summary>
	/// Parallel to generatedNumbers; true marks a jackpot ball that has not been revealed yet.
	/// </summary>
	private List<bool> jackpotBalls = new List<bool>();

	/// <summary>
	/// True while a free jackpot ball is pending; jackpotBallClicked clears it once it is used.
	/// </summary>
	private bool freeJackpotBallGiven;

	private bool ballsPackageAvailable = true;

	/// <summary>
	/// Static, so the first fetch is shared by every instance for the life of the process.
	/// </summary>
	private static JsonDictionary playKnobs;

	private bool gameEnded;

	/// <summary>
	/// Once true, Update stops calling timerElapsed; setGameEnded sets it together with gameEnded.
	/// </summary>
	private bool callGameEnded;

	/// <summary>
	/// True while the newest ball is an unrevealed jackpot ball; played leaves that ball out.
	/// </summary>
	private bool jackpotBallShowing;

	private static Balls instance = null;

	private Called calledTable
	{
		get
		{
			if (GameRoom.room == GameRoom.Room.PetsRock)
			{
				return sceneCalledTable[1];
			}
			if (GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
			{
				return sceneCalledTable[2];
			}
			return sceneCalledTable[0];
		}
	}

	public int TotalBallsCalled
	{
		get
		{
			return totalBallsCalled;
		}
	}

	public int Delay
	{
		get
		{
			return delay;
		}
		set
		{
			delay = value;
		}
	}

	private JsonDictionary getPlayKnobs()
	{
		if (playKnobs != null)
		{
			return playKnobs;
		}
		return playKnobs = BingoApp.Data.getKnobs().getData().getJsonDictionary("play");
	}

	private void Update()
	{
		// Polled every frame. timestamp is reset before timerElapsed so the next interval is
		// measured from this tick.
		if (running && DateTime.Now.Subtract(timestamp).TotalMilliseconds > delay && !callGameEnded)
		{
			timestamp = DateTime.Now;
			timerElapsed();
		}
	}

	public void setGameEnded(bool b)
	{
		gameEnded = b;
		callGameEnded = b;
	}

	private void timerElapsed()
	{
		// When the game has ended, this tick only sets callGameEnded, which stops further ticks,
		// and starts the end countdown.
		if (gameEnded)
		{
			callGameEnded = true;
			VFX_Manager.Instance.endGameCountdown();
			return;
		}
		counter++;
		// Past the budget, the default mode steps counter back so it stays at totalBalls: with 30
		// balls it stays at 30, not 31.
		if (counter > totalBalls)
		{
			if (BingoApp.Data.GetCurrentGame().CurrentMode == default(BingoGame.GameModes))
			{
				counter--;
			}
			stopCalling();
			VFX_Manager.Instance.endGameCountdown();
		}
		else
		{
			nextBall();
		}
	}

	/// <summary>
	/// Scans only the first counter entries, so extras and balls not yet drawn don't count.
	/// </summary>
	public bool checkIfBallCalled(int number)
	{
		if (generatedNumbers.Count > 0)
		{
			for (int i = 0; i < counter; i++)
			{
				if (generatedNumbers[i] == number)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Found in the scene on first use and cached for later calls.
	/// </summary>
	public static Balls getInstance()
	{
		if (instance == null)
		{
			instance = (Balls)UnityEngine.Object.FindObjectOfType(typeof(Balls));
		}
		return instance;
	}

	public void init(List<int> guaranteed)
	{
		// If resumeGame ran just before, the whole reset is skipped and only the flag is cleared.
		if (!isResumedData)
		{
			foreach (Transform item in bingoBallsObj.transform)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
			bingoBallsObj.SetActive(true);
			setGameEnded(false);
			callGameEnded = false;
			stopCalling();
			showBallsLeft(false);
			counter = 0;
			totalBalls = 0;
			totalBallsCalled = 0;
			clear();
			// Every branch below overwrites this value. A non-default game mode uses 350 ms. The
			// other branches add delayExtraPerCard for each playing card to a base, e.g. 4 cards
			// give the base plus 4 × delayExtraPerCard.
			delay = ((BingoApp.Data.GetCurrentGame().PlayingCards > 1) ? 6000 : 5000);
			if (BingoApp.Data.GetCurrentGame().CurrentMode != default(BingoGame.GameModes))
			{
				delay = 350;
			}
			else if (GameRoom.room == GameRoom.Room.PetsRock)
			{
				int petsRockDelay = delay = Economy.delayPerBall + Economy.delayExtraPerCard * BingoApp.Data.GetCurrentGame().PlayingCards;
			}
			else if (GameRoom.room == GameRoom.Room.Tournament || GameRoom.room == GameRoom.Room.TowerFall || GameRoom.room == GameRoom.Room.WaterWell || GameRoom.room == GameRoom.Room.Loteria)
			{
				delay = PausePopup.advancedSpeed + Economy.delayExtraPerCard * BingoApp.Data.GetCurrentGame().PlayingCards;
			}
			else
			{
				delay = Economy.delayPerBall + Economy.delayExtraPerCard * BingoApp.Data.GetCurrentGame().PlayingCards;
			}
			ballsPackageAvailable = GameRoom.BALLS_PACKAGE_AVAILABLE;
			generate(guaranteed);
		}
		isResumedData = false;
	}

	public void Reset()
	{
		isResumedData = false;
	}

	public void startCalling()
	{
		// Does nothing while already running or while the current ball is a free jackpot ball
		// waiting for its click.
		if (!running && !isCurrentBallFreeJackpot())
		{
			BuyMorePowerUpsPopup window = ConnectionlessPopupManager.GetWindow<BuyMorePowerUpsPopup>();
			// Starts only when the power-up popup is absent, inactive or closing.
			if (!(window != null) || !(window.gameObject != null) || !window.gameObject.activeSelf || window.isClosing)
			{
				// Backdating by lastTimeDiff keeps the part of the interval already waited:
				// stopped 2000 ms into a 5000 ms delay, the next ball comes 3000 ms after the
				// restart.
				timestamp = DateTime.Now.Subtract(TimeSpan.FromMilliseconds(lastTimeDiff));
				running = true;
			}
		}
	}

	public void stopCalling()
	{
		running = false;
		// Saved so that startCalling can resume mid-interval. Cancelling the pending Invoke stops
		// a scheduled restart from undoing this stop.
		lastTimeDiff = DateTime.Now.Subtract(timestamp).TotalMilliseconds;
		CancelInvoke("startCalling");
	}

	public bool played(int num)
	{
		// True when num is among the first counter draws, unless it is the newest ball and that
		// ball is a jackpot ball still on show.
		int drawIndex = generatedNumbers.IndexOf(num);
		return drawIndex >= 0 && drawIndex < counter && (counter - 1 >= 0 && counter - 1 < generatedNumbers.Count && !(num == generatedNumbers[counter - 1] && jackpotBallShowing));
	}

	public bool generated(int num)
	{
		// Tests whether num lies within the callable budget, not whether it has been called.
		int drawIndex = generatedNumbers.IndexOf(num);
		return drawIndex >= 0 && drawIndex < totalBalls;
	}

	public IDictionary suspendGame()
	{
		running = false;
		VFX_Manager.Instance.CancelInvoke();
		Dictionary<string, object> state = new Dictionary<string, object>();
		// A counter of 0 is saved as 1, so a resumed game has a current ball to index.
		state.Add("counter", (counter == 0) ? 1 : counter);
		state.Add("totalBalls", totalBalls);
		state.Add("totalBallsCalled", totalBallsCalled);
		state.Add("delay", delay);
		state.Add("generatedNumbers", generatedNumbers);
		state.Add("jackpotBalls", jackpotBalls);
		state.Add("freeJackpotBall", freeJackpotBallGiven);
		state.Add("ballsPackageAvailable", ballsPackageAvailable);
		state.Add("gameEnded", gameEnded);
		return state;
	}

	public void resumeGame(JsonDictionary suspendedObject)
	{
		// Ignored while calling is running or when there is no saved state.
		if (running || suspendedObject == null)
		{
			return;
		}
		counter = suspendedObject.getInt("counter", 0);
		delay = suspendedObject.getInt("delay", 5000);
		generatedNumbers.Clear();
		jackpotBalls.Clear();
		gameEnded = suspendedObject.getBool("gameEnded");
		ballsPackageAvailable = suspendedObject.getBool("ballsPackageAvailable");
		foreach (object number in suspendedObject.getList("generatedNumbers"))
		{
			generatedNumbers.Add((int)number);
		}
		// Without a saved totalBalls, the budget is the list length, less the package size when
		// the package is available: 75 numbers and a package of 5 give 70.
		totalBalls = suspendedObject.getInt("totalBalls", GameRoom.BALLS_PACKAGE_AVAILABLE ? (generatedNumbers.Count - GameRoom.BALLS_PACKAGE_SIZE) : generatedNumbers.Count);
		totalBallsCalled = suspendedObject.getInt("totalBallsCalled", 0);
		// A save without jackpot flags gets GameRoom.NUMBERS false entries.
		if (suspendedObject.getList("jackpotBalls") == null)
		{
			for (int i = 0; i < GameRoom.NUMBERS; i++)
			{
				jackpotBalls.Add(item: false);
			}
		}
		else
		{
			foreach (object isJackpot in suspendedObject.getList("jackpotBalls"))
			{
				jackpotBalls.Add((bool)isJackpot);
			}
		}
		freeJackpotBallGiven = suspendedObject.getBool("freeJackpotBall");
		// These four rooms have no called-numbers table, so only the other rooms re-mark the balls
		// already called.
		if (GameRoom.room != GameRoom.Room.Tournament && GameRoom.room != GameRoom.Room.TowerFall && GameRoom.room != GameRoom.Room.WaterWell && GameRoom.room != GameRoom.Room.Loteria)
		{
			for (int j = 0; j < counter; j++)
			{
				int number = generatedNumbers[j];
				calledTable.checkBox(number);
			}
		}
		if (ballsLeftLabel != null && getRemainingNumberCount() > 0)
		{
			ballsLeftLabel.text = ((getRemainingNumberCount() > 1) ? string.Format(Localization.Localize("balls_left_countdown"), getRemainingNumberCount()) : string.Format(Localization.Localize("no_ball_left"), getRemainingNumberCount()));
		}
		// The balls-left banner is hidden when no balls remain or no package can be bought, and
		// shown when 10 or fewer remain.
		if (getRemainingNumberCount() <= 0 || !ballsPackageAvailable)
		{
			showBallsLeft(show: false);
		}
		else if (getRemainingNumberCount() <= 10)
		{
			showBallsLeft(show: true);
		}
		hideGoodLuck();
		// Setting lastTimeDiff to a full delay makes the first ball arrive on the first Update
		// after the restart.
		isResumedData = true;
		lastTimeDiff = delay;
		// A jackpot ball that was showing is rebuilt with nextBall, which leaves it unrevealed; a
		// free one waits for its click instead of a restart. An ended game goes straight to
		// timerElapsed, which starts the end countdown.
		if (isCurrentBallJackpot())
		{
			nextBall();
			if (!isCurrentBallFreeJackpot())
			{
				Invoke("startCalling", 2f);
			}
		}
		else if (!gameEnded)
		{
			Invoke("startCalling", 1f);
		}
		else
		{
			timerElapsed();
		}
	}

	/// <summary>
	/// Calls every remaining regular ball at once without animation, starting after the last ball
	/// shown; counter ends on the last regular ball.
	/// </summary>
	public void callRemainingBalls()
	{
		// Jackpot flags are ignored here; every position up to totalBalls counts as a regular
		// call.
		while (counter < totalBalls)
		{
			counter++;
			if (counter <= generatedNumbers.Count)
			{
				int number = generatedNumbers[counter - 1];
				if (GameRoom.room != GameRoom.Room.Tournament && GameRoom.room != GameRoom.Room.TowerFall && GameRoom.room != GameRoom.Room.WaterWell && GameRoom.room != GameRoom.Room.Loteria)
				{
					calledTable.checkBox(number);
				}
				totalBallsCalled++;
				Game.getInstance().ballCalled(number);
			}
		}
	}

	private void generate(List<int> guaranteed)
	{
		// pool starts with the numbers from 1 to GameRoom.NUMBERS and loses each number drawn;
		// regularDraw collects the budget.
		RandomSet pool = new RandomSet();
		RandomSet regularDraw = new RandomSet();
		pool.addIntRange(1, GameRoom.NUMBERS);
		int minBalls = GameRoom.BALLS_CALL_COUNT_MIN + Game.getInstance().getBallCountBonus();
		int maxBalls = GameRoom.BALLS_CALL_COUNT_MAX + Game.getInstance().getBallCountBonus();
		// The ball count bonus shifts both bounds of the random budget.
		totalBalls = RandomSet.singleInRange(minBalls, maxBalls);
		// Guaranteed numbers go into the regular draw first, so they are always called; the loop
		// only tops it up to totalBalls.
		foreach (int item in guaranteed)
		{
			pool.use(item);
			regularDraw.add(item);
		}
		while (regularDraw.count() < totalBalls)
		{
			regularDraw.add(pool.roll());
		}
		freeJackpotBallGiven = false;
		// A free jackpot ball is given to players with no recorded balls purchase, or by random
		// chance, and never when the room has no jackpot balls.
		bool giveFreeJackpot = PlayerPrefs.GetInt("boughtballs", 0) == 0;
		giveFreeJackpot |= RandomSet.singleInRange(0, 3) == 0;
		giveFreeJackpot &= GameRoom.JACKPOT_BALLS_AVAILABLE;
		// With no free jackpot the countdown starts at 0, so its first decrement gives -1 and it
		// never reaches 0.
		int freeJackpotCountdown = 0;
		if (giveFreeJackpot)
		{
			freeJackpotCountdown = RandomSet.singleInRange(2, 5);
			freeJackpotBallGiven = true;
		}
		int packageBallsLeft = GameRoom.BALLS_PACKAGE_SIZE;
		generatedNumbers.Clear();
		jackpotBalls.Clear();
		// A new player in the Standard room gets the first guaranteed number as the first ball;
		// this reads guaranteed[0], so the list must not be empty.
		if (App.Player.isReallyNew && GameRoom.room == GameRoom.Room.Standard)
		{
			generatedNumbers.Add(guaranteed[0]);
			regularDraw.use(guaranteed[0]);
			jackpotBalls.Add(item: false);
		}
		// Draining regularDraw with roll sets the call order of the regular balls, none of which
		// is a jackpot ball.
		while (regularDraw.count() > 0)
		{
			generatedNumbers.Add(regularDraw.roll());
			jackpotBalls.Add(item: false);
		}
		// Every number left in the pool becomes an extra, reached only when totalBalls grows.
		while (pool.count() > 0)
		{
			generatedNumbers.Add(pool.roll());
			// The first BALLS_PACKAGE_SIZE extras are package balls. With a size of 5 and
			// freeJackpotCountdown = 3, the third extra is a jackpot and every extra from the sixth on
			// is a jackpot. The pre-decrement of packageBallsLeft means freeJackpotCountdown stops
			// counting after the package.
			bool isJackpot = --packageBallsLeft < 0 || --freeJackpotCountdown == 0;
			jackpotBalls.Add(isJackpot);
		}
	}

	private void nextBall()
	{
		// counter is 1-based, so counter - 1 indexes the newest ball.
		newBall(generatedNumbers[counter - 1], jackpotBalls[counter - 1]);
		if (!jackpotBalls[counter - 1])
		{
			nextBallReveal();
		}
	}

	private void nextBallReveal()
	{
		int number = generatedNumbers[counter - 1];
		if (jackpotBalls[counter - 1])
		{
			// The last Ball child is taken as the newest and re-initialised to show the spins the
			// jackpot added.
			int spinsAdded = Game.getInstance().jackpotBallActivated(number);
			Ball[] balls = bingoBallsObj.gameObject.GetComponentsInChildren<Ball>();
			balls[balls.Length - 1].init(number, GameRoom.room == GameRoom.Room.Loteria, false, false, true, spinsAdded);
			if (counter - 1 < jackpotBalls.Count)
			{
				// Clearing the flag makes this position count as a normal call from now on, both
				// for isCurrentBallJackpot and for a later suspend.
				jackpotBalls[counter - 1] = false;
			}
		}
		else
		{
			totalBallsCalled++;
			Game.getInstance().ballCalled(number);
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnBallCalled");
		if (GameRoom.room != GameRoom.Room.Tournament && GameRoom.room != GameRoom.Room.TowerFall && GameRoom.room != GameRoom.Room.WaterWell && GameRoom.room != GameRoom.Room.Loteria)
		{
			calledTable.checkBox(number);
		}
		if (ballsLeftLabel != null)
		{
			ballsLeftLabel.text = ((getRemainingNumberCount() > 1) ? string.Format(Localization.Localize("balls_left_countdown"), getRemainingNumberCount()) : string.Format(Localization.Localize("no_ball_left"), getRemainingNumberCount()));
		}
		if (BingoApp.Data.GetCurrentGame().CurrentMode != BingoGame.GameModes.AutoBingo)
		{
			// Outside AutoBingo the balls-left banner appears when exactly 10 balls remain and
			// hides at 0. AutoBingo reports each ball by notification instead.
			if (getRemainingNumberCount() == 10)
			{
				yieldShowBallsRemaining();
			}
			else if (getRemainingNumberCount() == 0)
			{
				showBallsLeft(show: false);
			}
		}
		else
		{
			NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "AutoBingoOnBallGenerated", new Hashtable
			{
				{ "ball", number },
				{
					"remaining",
					getRemainingNumberCount()
				}
			}));
		}
		if (GameRoom.room == GameRoom.Room.PetsRock)
		{
			NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "LOMBallGenerated"));
		}
		else if (GameRoom.room == GameRoom.Room.HighStakes)
		{
			NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "HighStakesBallGenerated"));
		}
		Game.getInstance().checkForBall(number);
	}

	public int getRemainingNumberCount()
	{
		// totalBalls 30 with counter 20 gives 10, which is the count that shows the balls-left
		// banner.
		return totalBalls - counter;
	}

	public int getCalledCount()
	{
		return counter;
	}

	public bool getAllGeneratedNumbersCalled()
	{
		// True only when no extras remain beyond the budget; counter plays no part.
		return generatedNumbers.Count == totalBalls;
	}

	public bool isJackpotBall(int ballNumber)
	{
		// Takes a 1-based position, not a ball number. Positions outside the list give false, so a
		// counter of 0 reads as no jackpot.
		if (ballNumber < 1 || ballNumber > generatedNumbers.Count)
		{
			return false;
		}
		return jackpotBalls[ballNumber - 1];
	}

	public bool isNextBallJackpot()
	{
		return isJackpotBall(counter + 1);
	}

	public bool isCurrentBallJackpot()
	{
		return isJackpotBall(counter);
	}

	public bool isCurrentBallFreeJackpot()
	{
		if (isJackpotBall(counter) && freeJackpotBallGiven)
		{
			return true;
		}
		return false;
	}

	public void jackpotBallClicked()
	{
		Game.inPurchase = false;
		jackpotBallShowing = false;
		// Calling restarts 2.75 seconds later.
		Invoke("startCalling", 2.75f);
		NGUITools.SetActive(ConnectionlessPopupManager.GetWindow<EndGameCountdown>().gameObject, state: false);
		if (!isCurrentBallFreeJackpot())
		{
			Game.getInstance().gainJackpotBalls(1);
			// On the first paid jackpot ever, this searches forward from the current position for
			// a drawn number that is on an unlocked board and swaps it into the current position.
			// Example: counter 31, a miss at 31 and a hit at 32 swap positions 31 and 32. With no
			// hit the search stops at the last entry and swaps that one in. Jackpot flags are not
			// swapped.
			if (PlayerPrefs.GetInt("boughtjackpot", 0) == 0)
			{
				int swapPosition = counter;
				bool found = false;
				do
				{
					for (int i = 0; i < Game.getInstance().getBoardCount(); i++)
					{
						Board board = Game.getInstance().getBoardAtIndex(i);
						if (board.isLocked())
						{
							continue;
						}
						foreach (BoardBox box in board.boxes)
						{
							if (generatedNumbers[swapPosition - 1] == box.getNumber())
							{
								found = true;
								break;
							}
						}
						if (found)
						{
							break;
						}
					}
					if (!found && swapPosition < generatedNumbers.Count)
					{
						swapPosition++;
					}
				}
				while (!found && swapPosition < generatedNumbers.Count);
				int currentNumber = generatedNumbers[counter - 1];
				generatedNumbers[counter - 1] = generatedNumbers[swapPosition - 1];
				generatedNumbers[swapPosition - 1] = currentNumber;
				PlayerPrefs.SetInt("boughtjackpot", 1);
			}
		}
		else
		{
			// A free jackpot ball is used once; after it, jackpot balls need a purchase.
			freeJackpotBallGiven = false;
		}
		setGameEnded(false);
		ConnectionlessPopupManager.GetWindow<EndGameCountdown>().Reset();
		// When the jackpot ball took the last budget slot, one more ball is allowed, capped at the
		// list length.
		if (counter == totalBalls)
		{
			totalBalls = Math.Min(totalBalls + 1, generatedNumbers.Count);
		}
		nextBallReveal();
	}

	public void boughtBallsPackage()
	{
		// Can be bought once per game. It adds BALLS_PACKAGE_SIZE, plus one when jackpot balls
		// exist: 30 balls with a size of 5 become 36, covering the five package extras and the
		// sixth extra, which generate always flags as a jackpot.
		if (ballsPackageAvailable)
		{
			ballsPackageAvailable = false;
			totalBalls += GameRoom.BALLS_PACKAGE_SIZE;
			if (GameRoom.JACKPOT_BALLS_AVAILABLE)
			{
				totalBalls++;
			}
			// generate reads this count when deciding on a free jackpot ball.
			PlayerPrefs.SetInt("boughtballs", PlayerPrefs.GetInt("boughtballs", 0) + 1);
		}
	}

	private void newBall(int number, bool isJackpot = false)
	{
		GameObject ballObject;
		if (GameRoom.room == GameRoom.Room.Loteria)
		{
			ballObject = NGUITools.AddChild(bingoBallsObj, calledCardPrefab);
		}
		else
		{
			ballObject = NGUITools.AddChild(bingoBallsObj, calledBallPrefab);
		}
		// Named by its 1-based position in two digits, e.g. CalledBall07.
		ballObject.name = $"CalledBall{counter:00}";
		ballObject.GetComponent<Ball>().init(number, GameRoom.room == GameRoom.Room.Loteria, isJackpot, isCurrentBallFreeJackpot());
		jackpotBallShowing = isJackpot;
		// A free jackpot ball stops calling and opens the countdown until it is clicked.
		if (isCurrentBallFreeJackpot())
		{
			ConnectionlessPopupManager.EnableWindow<EndGameCountdown>();
			stopCalling();
		}
		// Normally every ball steps its animation, and all of them shrink after ballsShrinkDelay
		// seconds.
		if (!pauseAniOnce)
		{
			Ball[] balls = bingoBallsObj.gameObject.GetComponentsInChildren<Ball>();
			foreach (Ball ball in balls)
			{
				ball.performNextAnimation();
			}
			Invoke("changeBallsDelay", ballsShrinkDelay);
		}
		else
		{
			ballObject.GetComponent<Ball>().performNextAnimation();
			pauseAniOnce = false;
		}
	}

	public void presentBallsPackage()
	{
		if (ballsPackageAvailable)
		{
			// Opens the package window and shifts the shown balls the same way a new ball does.
			ConnectionlessPopupManager.EnableWindow<BuyMoreBallsWindow>(128, false);
			Ball[] balls = bingoBallsObj.gameObject.GetComponentsInChildren<Ball>();
			foreach (Ball ball in balls)
			{
				ball.performNextAnimation();
			}
			Invoke("changeBallsDelay", ballsShrinkDelay);
		}
	}

	private void changeBallsDelay()
	{
		Ball[] balls = bingoBallsObj.gameObject.GetComponentsInChildren<Ball>();
		foreach (Ball ball in balls)
		{
			if (GameRoom.room == GameRoom.Room.Loteria)
			{
				ball.changeBall(cardShrink.x, cardShrink.y, cardShrink.z, cardShrinkShift.x, cardShrinkShift.y);
				continue;
			}
			ball.changeBall(ballShrink.x, ballShrink.y, ballShrink.z, ballShrinkShift.x, ballShrinkShift.y);
		}
	}

	private void clear()
	{
		Ball[] balls = bingoBallsObj.gameObject.GetComponentsInChildren<Ball>();
		foreach (Ball ball in balls)
		{
			UnityEngine.Object.Destroy(ball.gameObject);
		}
		// Only rooms that have a called-numbers table clear it.
		if (GameRoom.room != GameRoom.Room.Tournament && GameRoom.room != GameRoom.Room.TowerFall && GameRoom.room != GameRoom.Room.WaterWell && GameRoom.room != GameRoom.Room.Loteria)
		{
			calledTable.clearBoxes();
		}
	}

	private void showBallsLeft(bool show)
	{
		ballsLeftGroup.SetActive(show);
		if (show)
		{
			// Showing the banner also hides the good luck groups.
			hideGoodLuck();
		}
	}

	public void closeBallsLeft()
	{
		NGUITools.SetActive(ballsLeftGroup, state: false);
	}

	public void showGoodLuck(bool show)
	{
		goodLuckLabel.SetActive(show);
		if (goodLuckGroup != null)
		{
			NGUITools.SetActive(goodLuckGroup, show);
		}
	}

	public void hideGoodLuck()
	{
		NGUITools.SetActive(goodLuckGroup, state: false);
		if (luckGroup != null)
		{
			NGUITools.SetActive(luckGroup, state: false);
		}
	}

	private void yieldShowBallsRemaining()
	{
		// Replaces the good luck display with the balls-left banner.
		goodLuckLabel.SetActive(value: false);
		if (luckGroup != null)
		{
			NGUITools.SetActive(luckGroup, state: false);
		}
		showBallsLeft(show: true);
	}

	public void replaceBallNum(int num)
	{
		bool alreadyDrawn = false;
		for (int i = 0; i < generatedNumbers.Count; i++)
		{
			if (num == generatedNumbers[i])
			{
				alreadyDrawn = true;
				break;
			}
		}
		// Only a number not already in the list is used. It overwrites a random position, which
		// may already be called or be an extra, and the jackpot flags stay as they were.
		if (!alreadyDrawn)
		{
			generatedNumbers[UnityEngine.Random.Range(0, generatedNumbers.Count)] = num;
		}
	}

	public void purchaseJackpotBall()
	{
		// Works only while a game is playing. A paid ball pauses the countdown, marks a purchase
		// in progress and buys the package chosen by the jackpot amount index; a free ball is
		// granted at once.
		if (!Game.getInstance().isPlaying())
		{
			return;
		}
		if (!isCurrentBallFreeJackpot())
		{
			ConnectionlessPopupManager.GetWindow<EndGameCountdown>().toggleCountdown(true);
			Game.inPurchase = true;
			List<Dictionary<string, object>> jackpotBallPackages = PackagesManager.GetJackpotBallPackages();
			PurchaseProxy.Purchase(jackpotBallPackages[Game.getInstance().getJackpotBallAmountIndex()]["id"].ToString());
		}
		else
		{
			jackpotBallClicked();
		}
	}
}
