/*
 * Runs one bingo card in a Unity scene. It builds and numbers a grid of BoardBox tiles, places
 * bonuses and room-specific features, reacts to daubs and ball notifications, and decides wins,
 * bad calls and losses. init sets things up in a fixed order (boxes, header, numbers, base
 * snapshot, score bar), and the board stays locked until startPlaying is called. Most branches
 * test the static GameRoom.room, so one class serves every room, with coroutines and end* methods
 * handling animated rooms while a saved powerup waits. suspendGame and resumeGame save and restore
 * state, and the nested PotOfGoldBoard searches for a path that decides PotOfGold wins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pririto.bingo;
using pririto.storage;
using System;
using System.Linq;

public class Board : MonoBehaviour
{
	public const string EVENT_AUTO_BINGO_GENERATED_BALL = "AutoBingoOnBallGenerated"; //EVENT GENERATED DURING AUTOBINGO WHEN A BALL IS GENERATED
	public const string EVENT_LOM_BOARDBOX_CLICKED = "LOMOnBoardBoxClicked"; //EVENT GENERATED DURING LOM WHEN YOU CLICK A BOARD BOX, OVERRIDE BINGOONCLICK()
	public const string EVENT_LOM_BALL_GENERATED = "LOMBallGenerated"; //EVENT GENERATED DURING LOM WHEN A BALL IS GENERATED

	public const string EVENT_BOARDBOX_CLICKED = "OnBoardBoxClicked"; //EVENT GENERATED WHEN YOU CLICK ON A BOARD BOX, OVERRIDE BINGOONCLICK()

	public const string EVENT_HIGHSTAKES_BALL_GENERATED = "HighStakesBallGenerated"; //EVENT GENERATED WHEN A BALL IS GENERATED, ONLY FOR HIGH STAKES

	public const string EVENT_BOARDBOX_CLICKED_BINGO_BUTTON = "OnBoardBoxClickedBingoButton"; //EVENT GENERATED WHEN BINGO BUTTON IS ACTIVATED
	
	/// <summary>
	/// Colors given to every box created in createBoxes. The label color goes to
	/// uncheckedNumberColor and the background color to the BG sprite.
	/// </summary>
	public Color bingoCardSquareBGColor = new Color(1,1,1,1);
	public Color bingoCardSquareLabelColor = new Color(0,0,0,1);
	public GameObject bingoCardSquarePrefab;
	public GameObject winDisplay;
	public GameObject winBlackoutDisplay;
	public GameObject badCallDisplay;
	public GameObject loseDisplay;
	public GameObject grid;
	public UIButton bingoButton;
	public GameObject bingoButtonBingoBG;
	public UILabel bingoButtonLabel, boardNumberLabel;
	public GameObject bingoButtonShine;
	public UILabel reviveCountDownLabel;
	public GameObject numberCalledTileLandscape;
	/// <summary>
	/// Read only by checkForCalledBall, which shows the check-mark tutorial just for a board that
	/// is showing.
	/// </summary>
	public bool isShowing = true;
	[SerializeField]private UISprite winDisplayDarkenBG;

	bool instantBingo;
	/// <summary>
	/// When true, checkWin and callBingoLOM award a win whatever patterns are matched.
	/// </summary>
	public bool InstantBingo
	{
		get { return instantBingo; }
		set { instantBingo = value; }
	}

	/// <summary>
	/// Each notification name registered here is also the name of a handler method below. The click
	/// event chosen depends on the room, so a room only reacts to the click event it registers.
	/// Registration happens once per component, here in Awake, and not again on each init.
	/// </summary>
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBallCalled");
		NotificationCenter.DefaultCenter.AddObserver(this, EVENT_AUTO_BINGO_GENERATED_BALL);
		if (GameRoom.room == GameRoom.Room.PetsRock)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, EVENT_LOM_BOARDBOX_CLICKED);
			NotificationCenter.DefaultCenter.AddObserver(this, EVENT_LOM_BALL_GENERATED);
		}
		else if (GameRoom.room == GameRoom.Room.HighStakes)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, EVENT_BOARDBOX_CLICKED);
			NotificationCenter.DefaultCenter.AddObserver(this, EVENT_HIGHSTAKES_BALL_GENERATED);
		}
		else if(GameRoom.room == GameRoom.Room.BlackoutEvent || GameRoom.room == GameRoom.Room.TurkeyEvent)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, EVENT_BOARDBOX_CLICKED);
		}
		else
		{
			NotificationCenter.DefaultCenter.AddObserver(this, EVENT_BOARDBOX_CLICKED_BINGO_BUTTON);
		}
		// Only these three rooms listen for UpdateBingosLeft, and UpdateBingosLeft checks the same
		// room list again before it acts.
		if (GameRoom.room == GameRoom.Room.Loteria || GameRoom.room == GameRoom.Room.TurkeyEvent || GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "UpdateBingosLeft");
		}
	}
	
	public UIGrid boardGrid;
	public UIGrid headerGrid;
	public List<Header> headerSetups;
	/// <summary>
	/// Entry in headerSetups. setupHeader uses the entry whose name equals
	/// GameRoom.room.ToString(), so name must match the enum member exactly. headerTiles needs at
	/// least BOARD_WIDTH prefabs.
	/// </summary>
	[System.Serializable]
	public class Header
	{
		public string name;
		public List<GameObject> headerTiles;
	}
	
	/// <summary>
	/// Flat row-major array of BOARD_WIDTH*BOARD_HEIGHT tiles: index n is row n / BOARD_WIDTH and
	/// column n % BOARD_WIDTH. Win patterns and FREE_MARKS use 1-based positions, which are n + 1.
	/// </summary>
	public BoardBox[] boxes;
	public GameObject eventSoftCurrencyBar;
	public GameObject defaultScoreBar;
	// gameobject that has all the autodaub button
	public GameObject autoDaubBtnBar;
	public GameObject scoreBar;
	public TweenScale scoreBarScale;
	public UILabel scoreLabel;
	public UILabel winningsLabel;
	public UISprite creditsSprite;
	public UILabel numberOfAutoDaub;
	public UISprite boardBackground;
	public UISprite cardBackground;
	public ParticleSystem cloudSmokeEffect;

	/// <summary>
	/// Makes sure boxes holds a full grid. If enough boxes already exist, it only reactivates them
	/// in the listed rooms and repositions the grid. Otherwise it grows the array, keeping existing
	/// entries, and creates prefab instances only for the null slots.
	/// </summary>
	void createBoxes()
	{
		// Early path for a re-init of a board that was built before. No new objects are created,
		// so repeated init calls do not duplicate tiles.
		if(boxes != null && boxes.Length >= GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT)
		{
			for(int i = 0; i < boxes.Length; i ++)
			{
				if (GameRoom.room == GameRoom.Room.TowerFall || GameRoom.room == GameRoom.Room.WaterWell || GameRoom.room == GameRoom.Room.TurkeyEvent || GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
				{
					NGUITools.SetActive(boxes[i].gameObject, true);
				}
			}
			boardGrid.GetComponent<UIGrid>().Reposition();
			return;
		}
		
		if(boxes == null)
		{
			boxes = new BoardBox[GameRoom.BOARD_WIDTH*GameRoom.BOARD_HEIGHT];
		}
		else
		{
			// Copies existing entries into a full-size array. This expects the old array to be
			// shorter than the new one, which is the case here because the early return above
			// handles arrays that are already large enough.
			BoardBox[] temp = new BoardBox[GameRoom.BOARD_WIDTH*GameRoom.BOARD_HEIGHT];
			for(int i = 0; i < boxes.Length; i ++)
			{
				temp[i] = boxes[i];
			}
			boxes = temp;
		}
		
		for(int i = 0; i < boxes.Length; i++)
		{
			if(boxes[i] != null)
				continue;
			
			GameObject obj = NGUITools.AddChild(boardGrid.gameObject, bingoCardSquarePrefab, false);
			// Two-digit zero-padded names (BoardBox00, BoardBox01, …) make the objects sort in
			// index order under the grid.
			obj.name = string.Format("BoardBox{0:00}", i);
			boxes[i] = obj.GetComponentInChildren<BoardBox>();
			boxes[i].setParent(this);
			boxes[i].uncheckedNumberColor = bingoCardSquareLabelColor;
			boxes[i].BG.GetComponent<UISprite>().color = bingoCardSquareBGColor;
			if (GameRoom.room == GameRoom.Room.TowerFall)
			{
				// Alternates tile art by index parity: i = 0 gets tile1, i = 1 gets tile2, i = 2
				// gets tile1 again, giving a checker pattern when the row width is odd.
				boxes[i].BG.GetComponent<UISprite>().spriteName = "towerFall_tile" + ((i % 2) + 1).ToString();
			}
			else if (GameRoom.room == GameRoom.Room.WaterWell)
			{
				boxes[i].BG.GetComponent<UISprite>().spriteName = "waterWell_tile" + ((i % 2) + 1).ToString();
			}
			else
			{
				boxes[i].BG.GetComponent<UISprite>().spriteName = "box_blank";
			}
			// In AutoBingo the player cannot tap tiles. AutoBingoOnBallGenerated daubs them
			// instead.
			if (BingoApp.Data.GetCurrentGame().CurrentMode == BingoGame.GameModes.AutoBingo)
				boxes[i].collider.enabled = false;
		}
		
		boardGrid.GetComponent<UIGrid>().Reposition();
	}

    /// <summary>
    /// Resets the board to a fresh card for slot i. locked is set to true before generate runs,
    /// which is why generate has to force its bonus placement. saveBaseData runs right after
    /// generate so the base snapshot holds the freshly rolled numbers.
    /// </summary>
    public void init(int i) 
	{
		if (boardBackground != null)
		{
			NGUITools.SetActive(boardBackground.gameObject, GameRoom.room == GameRoom.Room.PetsRock);
		}

		headerGrid.gameObject.SetActive(true);
		boardGrid.gameObject.SetActive(true);
		boardIndex = i;
		if (GameRoom.room == GameRoom.Room.WaterWell || GameRoom.room == GameRoom.Room.TurkeyEvent)
		{
			if (cardBackground != null)
			{
				// Alternates the card frame by board slot: boardIndex 0 uses cardFrame_1 and
				// boardIndex 1 uses cardFrame_2. The darken overlay copies the same sprite so it
				// matches the frame.
				cardBackground.spriteName = "cardFrame_" + ((boardIndex % 2) + 1).ToString();
				if ((bool)winDisplayDarkenBG)
				{
					winDisplayDarkenBG.spriteName = cardBackground.spriteName;
				}
			}
		}

		// Must come before generate, setupHeader and saveBaseData, because all of them index into
		// boxes.
		createBoxes();

		locked = true;
		instantWin = false;
		gotWin = false;
		gameEnded = false;
		isAnimating = false;
		powerupPending = false;
		// -1 means no bingo yet. checkWin and forceBingo set it in HighStakes to the ball count at
		// the win.
		bingoInBalls = -1;
		cooldownTime = 0;
		turkeyPosition = 0;
		showWinDisplay(false);
		loseDisplay.SetActive(false);
		badCallDisplay.SetActive(false);
		if (grid != null)
		{
			grid.SetActive(true);
		}
		numberCalledTileLandscape.SetActive(false);
		CardSelector.Instance.FlashDaubIndicator();
		// Board slots are 0-based internally, while the label shows them 1-based.
		boardNumberLabel.text = (boardIndex+1).ToString();
		if (bingoButtonShine != null)
		{
			bingoButtonShine.SetActive(false);
		}

		setupHeader();
		generate();
		saveBaseData();
		resetBallGenerated();
		ChangeInfoBoxDisplay();
		bingoButtonLabel.text = Localization.Localize("bingo");

		// PetsRock takes its score widgets from the pr* set on Game. The other rooms also take the
		// default bar, the auto-daub bar and the event currency bar, which ChangeInfoBoxDisplay
		// toggles later.
		if (GameRoom.room == GameRoom.Room.PetsRock)
		{
			scoreBar = Game.getInstance().prScoreBar;
			scoreBarScale = Game.getInstance().prScoreBarScale;
			scoreLabel = Game.getInstance().prScoreLabel;
			winningsLabel = Game.getInstance().prWinningsLabel;
			creditsSprite = Game.getInstance().prCreditsSprite;
		}
		else
		{
			defaultScoreBar = Game.getInstance().defaultScoreBar;
			scoreBar = Game.getInstance().scoreBar;
			scoreBarScale = Game.getInstance().scoreBarScale;
			scoreLabel = Game.getInstance().scoreLabel;
			winningsLabel = Game.getInstance().winningsLabel;
			creditsSprite = Game.getInstance().creditsSprite;
			autoDaubBtnBar = Game.getInstance().autoDaubBtnBar;
			numberOfAutoDaub = Game.getInstance().numberOfAutoDaub;
			eventSoftCurrencyBar = Game.getInstance().eventSoftCurrencyBar;
		}

		// Writes the label, winnings and icon computed by resetBallGenerated into the score
		// widgets assigned just above.
		onScoreBarTween();
    }

	/// <summary>
	/// Chooses which HUD pieces a room shows. Event and special rooms hide the bingo button and
	/// show either the score bar or the event currency bar. Classic rooms show the button and show
	/// the auto-daub bar only while Game reports hidden boards.
	/// </summary>
	public void ChangeInfoBoxDisplay()
	{
		if(GameRoom.room == GameRoom.Room.HighStakes ||
		   GameRoom.room == GameRoom.Room.PetsRock ||
		   GameRoom.room == GameRoom.Room.Tournament ||
		   GameRoom.room == GameRoom.Room.TowerFall ||
		   GameRoom.room == GameRoom.Room.WaterWell ||
		   GameRoom.room == GameRoom.Room.MultiBingoEvent ||
		   GameRoom.room == GameRoom.Room.BlackoutEvent ||
		   GameRoom.room == GameRoom.Room.TurkeyEvent ||
		   GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
		{
			bingoButton.gameObject.SetActive(false);
			if(bingoButtonBingoBG)
			{
				bingoButtonBingoBG.SetActive(false);
			}

			if (defaultScoreBar != null)
			{
				defaultScoreBar.SetActive(false);
			}
			if(autoDaubBtnBar != null)
				autoDaubBtnBar.SetActive(false);

			// In these event rooms the score bar is hidden. Turkey and BirthdayParty also hide the
			// currency bar, while MultiBingo and Blackout show it.
			if(GameRoom.room == GameRoom.Room.MultiBingoEvent || GameRoom.room == GameRoom.Room.BlackoutEvent || GameRoom.room == GameRoom.Room.TurkeyEvent || GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
			{
				if (scoreBar != null)
				{
					scoreBar.SetActive(false);
				}

				if(eventSoftCurrencyBar != null)
				{
					if(GameRoom.room == GameRoom.Room.TurkeyEvent || GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
					{
						eventSoftCurrencyBar.SetActive(false);
					}
					else
					{
						eventSoftCurrencyBar.SetActive(true);
					}
				}
			}
			else
			{
				if (scoreBar != null)
				{
					scoreBar.SetActive(true);
				}
				if(eventSoftCurrencyBar != null)
				{
					eventSoftCurrencyBar.SetActive(false);
				}
			}
		}
		else
		{
			// make sure bingoButton is enabled
			bingoButton.isEnabled = true;
			bingoButton.gameObject.SetActive(true);
			if(bingoButtonBingoBG)
			{
				bingoButtonBingoBG.SetActive(true);
			}
			
			if(Game.getInstance().getNumberOfHiddenBoards() > 0)
			{
				if(defaultScoreBar != null)
					defaultScoreBar.SetActive(false);
				if(scoreBar != null)
					scoreBar.SetActive(false);
				if(autoDaubBtnBar != null)
					autoDaubBtnBar.SetActive(true);
				if(numberOfAutoDaub != null)
					numberOfAutoDaub.text = string.Format(Localization.Localize("cards_upper"),Game.getInstance().getNumberOfHiddenBoards());
			}
			else
			{
				if (defaultScoreBar != null)
				{
					defaultScoreBar.SetActive(false);
				}
				if (scoreBar != null)
				{
					scoreBar.SetActive(false);
				}
				if(autoDaubBtnBar != null)
					autoDaubBtnBar.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Stores each box's number and checked state so returnToBoard can restore this card after
	/// overwriteBoard has shown other data. It is skipped while another card is displayed, so the
	/// snapshot is never replaced by overwritten values.
	/// </summary>
	public void saveBaseData()
	{
		if(!isBaseCard)
			return;
		
		for(int i = 0; i < boxes.Length; i++)
		{
			baseNumberData[i] = boxes[i].getNumber();
			baseBoolData[i] = boxes[i].Checked;
		}
	}
	
	public void startPlaying()
	{
		locked = false;
	}
	
	public void lockBoard()
	{
		locked = true;
	}
	
	public bool isLocked()
	{
		return locked;
	}
	
	/// <summary>
	/// Places one bonus on a random unchecked box that has no bonus yet. While an animation runs,
	/// the current powerup type is saved instead, and an end* method replays it through doPowerup
	/// later. force lets generate place bonuses while the board is still locked.
	/// </summary>
	public void addBonus(BoardBox.Bonus bonus, bool force = false)
	{
		if (isAnimating)
		{
			savedPowerUpType = Powerup.getInstance().currentPowerUp;
			powerupPending = true;
			return;
		}
		if (locked && !force)
	    {
	        return;
	    }

		RandomSet set = new RandomSet ();

		for (int i = 0; i < boxes.Length; i++) 
		{
			if (!boxes[i].Checked && boxes[i].getBonus() == BoardBox.Bonus.EMPTY)
				set.add (i, 1);
		}

        // A full card, with every box checked or holding a bonus, gets no bonus and nothing is
        // reported.
        if(set.count() == 0) // there no empty spaces :(
            return;
        
		boxes[set.roll()].setBonus(bonus, force);
		
	}

	/// <summary>
	/// Finds the first box whose bonus is TREASURE and hands its number to Balls.replaceBallNum.
	/// When no box has TREASURE, nothing happens.
	/// </summary>
	public void findChestBoxAndReplaceBall()
	{
		for(int i = 0; i < boxes.Length; i ++)
		{
			if(boxes[i].getBonus() == BoardBox.Bonus.TREASURE)
			{
				Balls.getInstance().replaceBallNum(boxes[i].getNumber());
				break;
			}
		}
	}

	/// <summary>
	/// Ignored while locked. Otherwise the flag makes the following checkWin treat the card as a
	/// win whatever its pattern.
	/// </summary>
	public void setInstantWin()
	{
		if(isLocked())
			return;
		
		instantWin = true;
		
		callBingo();
	}
	
	/// <summary>
	/// Entry point for the player's bingo claim. Outside HighStakes, Blackout and Turkey the board
	/// locks first, so a bad call leaves it locked until reviveBoard's countdown unlocks it. In
	/// those three rooms checkWin skips the bad-call branch entirely, so a miss costs nothing.
	/// </summary>
	public void callBingo()
	{
		if(isLocked())
			return;

		if (GameRoom.room != GameRoom.Room.HighStakes && GameRoom.room != GameRoom.Room.BlackoutEvent && GameRoom.room != GameRoom.Room.TurkeyEvent)
		{
			lockBoard();
		}
		checkWin();
	}

	/// <summary>
	/// PetsRock win check, run on each ball and each click. It pays once: gotWin blocks repeats.
	/// The credit payout comes from the ball count, and when that payout is zero the card earns
	/// coins worth 80 times the card cost instead.
	/// </summary>
	public void callBingoLOM()
	{
		int num = BoardPatterns.numPatternsMatched(aggregate());
		if(!gotWin && (instantBingo || (num > 0 && !locked)))
		{
			numberCalledTileLandscape.SetActive(false);
			CardSelector.Instance.FlashDaubIndicator();
			gotWin = true;
			locked = true;
			int reward = GameRoom.getBingoPayout(Balls.getInstance().getCalledCount(), BingoApp.Data.GetCurrentGame().CardCost);
			if(reward > 0)
				Game.getInstance().addWinnings(reward);
			else
				Game.getInstance().gainCoins(80 * BingoApp.Data.GetCurrentGame().CardCost);
			grid.SetActive(false);
			showWinDisplay(true);
			BingoCardBackgroundController.Instance.callBingo(boardIndex);
			Game.getInstance().gainBingos(1);
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.TOWERFALL_HOORAY);
			Game.getInstance().checkGameComplete();
		}
	}

	bool gameEnded;
	/// <summary>
	/// Marks whether the round is over, which makes checkWin record a loss instead of a bad call.
	/// When a bad-call countdown is showing, the pending timer tick is cancelled and one tick runs
	/// at once.
	/// </summary>
	public void setEndGame(bool state)
	{
		gameEnded = state;

		if (GameRoom.room == GameRoom.Room.TurkeyEvent)
		{
			lockBoard();
		}
		if (gameEnded && badCallDisplay.activeSelf)
		{
			CancelInvoke("reviveBoard");
			reviveBoard();
		}
	}

	/// <summary>
	/// Seconds left on the bad-call lockout. checkWin starts it at 5, and reviveBoard counts it
	/// down once per second.
	/// </summary>
	int cooldownTime;

	/// <summary>
	/// One tick of the bad-call countdown, scheduled again every second through Invoke. From
	/// cooldownTime = 5 the label shows 5, 4, 3, 2, 1 and then 0. On the 0 tick the board unlocks
	/// and the overlay hides, and the value ends at -1, which lets checkWin start a new countdown
	/// on the next bad call.
	/// </summary>
	public void reviveBoard()
	{
		if (!badCallDisplay.activeSelf)
		{
			NGUITools.SetActive(badCallDisplay, true);
		}
		reviveCountDownLabel.text = string.Format(Localization.Localize("bad_call_timer"), cooldownTime.ToString());
		badCall = true;
		if (cooldownTime != 0)
		{
			Invoke("reviveBoard", 1);
		}
		else if (badCallDisplay.activeSelf)
		{
			startPlaying();
			NGUITools.SetActive(badCallDisplay, false);
			badCall = false;
		}
		cooldownTime--;
	}

	/// <summary>
	/// Daubs up to count random unchecked boxes, taking first those whose number has not been
	/// called and then those whose number has. Like addBonus, it defers to the pending-powerup path
	/// while an animation runs. Afterwards it refreshes the daub indicator.
	/// </summary>
	public void freeDaubs(int count)
	{
		if (isAnimating)
		{
			savedPowerUpType = Powerup.getInstance().currentPowerUp;
			powerupPending = true;
			return;
		}
		if(isLocked())
			return;

		RandomSet passDaubSet = new RandomSet();
		RandomSet failDaubSet = new RandomSet();
		for(int i = 0; i < boxes.Length; i ++)
		{
			if(!boxes[i].Checked)
			{
				if(!Balls.getInstance().checkIfBallCalled(boxes[i].getNumber()))
					failDaubSet.add(i, 1);
				else
					passDaubSet.add(i, 1);
			}
		}
		
		for(; count > 0; count--)
		{
			int daubIndex = -1;
			if(failDaubSet.count() > 0)
			{
				daubIndex = failDaubSet.roll();
			}
			else if(passDaubSet.count() > 0)
			{
				daubIndex = passDaubSet.roll();
			}
			else
			{
				break;
			}
			// The number label is hidden so the free-daub animation shows on the tile instead.
			boxes[daubIndex].setCheck(true);
			NGUITools.SetActive(boxes[daubIndex].numberLabel.gameObject, false);
			boxes[daubIndex].doFreeDaubAnim();
		}
		checkAnyOtherValidBox();
	}

	/// <summary>
	/// Picks one entry of BoardPatterns.WINS at random and returns the numbers on those squares.
	/// WINS holds 1-based positions, hence i - 1.
	/// </summary>
	public List<int> aWinningLine()
	{
		int winNum = RandomSet.singleInRange(0, BoardPatterns.WINS.Length - 1);
		List<int> numList = new List<int>();
		foreach(int i in BoardPatterns.WINS[winNum])
		{
			numList.Add(boxes[i - 1].getNumber());
		}
		return numList;
	}


	/// <summary>
	/// Saves the board flags, then each box's own saved state under keys box0 to boxN. bingoInBalls
	/// is saved only in HighStakes, and resumeGame reads it back only there.
	/// </summary>
	public IDictionary suspendGame()
	{
		IDictionary any = new Dictionary<string, object>();
		any.Add("locked", locked);
		any.Add("instantWin", instantWin);
		any.Add("gotWin", gotWin);
		any.Add("badCall", badCall);
		any.Add("cooldownTime", cooldownTime);

		if(GameRoom.room == GameRoom.Room.HighStakes)
		{
			any.Add("bingoInBalls", bingoInBalls);
		}

		for(int i = 0; i < boxes.Length; i ++)
		{
			any.Add("box" + i, boxes[i].suspendGame());
		}

		return any;
	}

	/// <summary>
	/// Restores a suspended board. Box effects are closed first. The score bar is rebuilt from the
	/// current ball count, with uiFirstRefresh cleared so it updates at once without the delayed
	/// tween. Then flags and boxes are restored, the matching overlay is shown for a locked board,
	/// and a final OnBoardBoxClickedBingoButton call restores the bingo-button shine.
	/// </summary>
	public void resumeGame(JsonDictionary suspendedObject)
	{
		foreach(BoardBox box in boxes)
			box.closeEffects();
		
		uiFirstRefresh = false;
		if(GameRoom.room == GameRoom.Room.PetsRock)
		{
			LOMBallGenerated();
		}
		else if (GameRoom.room == GameRoom.Room.HighStakes)
		{
			HighStakesBallGenerated();
		}
		
		locked = suspendedObject.getBool("locked");
		instantWin = suspendedObject.getBool("instantWin");
		gotWin = suspendedObject.getBool("gotWin");
		badCall = suspendedObject.getBool("badCall");
		// The defaults cover saves written without these keys: cooldown 0 and bingoInBalls -1.
		cooldownTime = suspendedObject.getInt("cooldownTime", 0);

		if(GameRoom.room == GameRoom.Room.HighStakes)
		{
			bingoInBalls = suspendedObject.getInt("bingoInBalls", -1);
		}

		for(int i = 0; i < boxes.Length; i ++)
		{
			boxes[i].resumeGame(suspendedObject.getJsonDictionary("box"+i));
		}
		
		if(locked)
		{
			if(gotWin)
			{
				showWinDisplay(true);
				numberCalledTileLandscape.SetActive(false);
				CardSelector.Instance.FlashDaubIndicator();
			}
			else if(badCall)
			{
				// Restarts the bad-call countdown from the stored cooldownTime, so the remaining
				// lockout carries over from the saved game.
				reviveBoard();
			}
			else
			{
				loseDisplay.SetActive(true);
			}
		}
		
		OnBoardBoxClickedBingoButton(null);	
	}
	
	/// <summary>
	/// Called when a box is daubed. It counts the daub with Game, then starts the room's follow-up
	/// effect. The coroutines use a 2.3 s delay after a powerup daub and 0.6 s otherwise. Each
	/// start is guarded by activeInHierarchy because Unity cannot start a coroutine on an inactive
	/// object.
	/// </summary>
	public void boxMarked(int number, int position, bool hasPowerUp)
	{
		Game.getInstance().daubs ++;
		Game.getInstance().playerMarked(this, number);
		if(GameRoom.room == GameRoom.Room.PotOfGold)
		{
			// PotOfGold only computes and logs the current path here. checkWin decides the win on
			// the same search.
			PotOfGoldBoard pgb = new global::Board.PotOfGoldBoard();
			pgb.init(this);
			string path = pgb.getPathToGold();
			if(path != null)
				Debug.Log(path);
		}
		else if (GameRoom.room == GameRoom.Room.TowerFall) // if TowerFall
		{
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(checkBoardBoxesFall(position, (hasPowerUp ? 2.3f : 0.6f)));
			}
		}
		else if (GameRoom.room == GameRoom.Room.WaterWell) // if WaterWell
		{
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(checkBoardBoxesWaterFill(position, (hasPowerUp ? 2.3f : 0.6f)));
			}
		}
		else if (GameRoom.room == GameRoom.Room.TurkeyEvent)
		{
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(checkBoardBoxesMakeGate(position, (hasPowerUp ? 2.3f : 0.6f)));
			}
		}
		else if (GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
		{
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(checkBoardBoxesWrapGift(position, 0.6f)); // hasPowerup is unnecessary. the only powerups are daubs, and both produce guaranteed 1 wrapped gift
			}
		}
	}

	/// <summary>
	/// Header tiles are instantiated only once per Board. The TweenPosition array exists only in
	/// TowerFall, where checkBoardBoxesFall drops the header.
	/// </summary>
	bool headersCreated;
	TweenPosition[] headerTilesTP;
	void setupHeader()
	{
		if(headersCreated)
		{
			// On re-init, TowerFall header tweens are turned off so a drop left from the last game
			// does not play again.
			if (GameRoom.room == GameRoom.Room.TowerFall)
			{
				for(int i = 0; i < headerTilesTP.Length; i ++)
				{
					headerTilesTP[i].enabled = false;
				}
			}
			headerGrid.GetComponent<UIGrid>().Reposition();
			return;
		}
		
		headersCreated = true;
		headerGrid.GetComponent<UIGrid>().maxPerLine = GameRoom.BOARD_WIDTH;
		if (GameRoom.room == GameRoom.Room.TowerFall)
		{
			headerTilesTP = new TweenPosition[GameRoom.BOARD_WIDTH];
		}
		for(int i = 0; i < headerSetups.Count; i ++)
		{
			if(GameRoom.room.ToString() == headerSetups[i].name)
			{
				for(int j = 0; j < GameRoom.BOARD_WIDTH; j ++)
				{
					GameObject box = NGUITools.AddChild(headerGrid.gameObject, headerSetups[i].headerTiles[j], false);

					if (GameRoom.room == GameRoom.Room.TowerFall)
					{
						// Animation
						headerTilesTP[j] = box.GetComponent<TweenPosition>();
						// Makes the board the receiver of the tile's tween events.
						headerTilesTP[j].eventReceiver = gameObject;
					}
				}
			}
		}

		headerGrid.GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// Rolls a new card. FREE_MARKS and ItemMarks hold 1-based positions that become free squares.
	/// Every other square draws from its column's own number range. Bonuses or PotOfGold markers
	/// are then placed, with force because init has already locked the board.
	/// </summary>
	void generate()
	{
        if (GameRoom.room == GameRoom.Room.TowerFall)
        {
			// TowerFall gets one free square at a random 1-based position, from 1 to boxes.Length.
			GameRoom.FREE_MARKS.Clear();
			GameRoom.FREE_MARKS.Add(UnityEngine.Random.Range (1, boxes.Length + 1));
		}

        if (GameRoom.room == GameRoom.Room.TurkeyEvent)
        {
			// Turkey puts its single free square, where the turkey sits, at one of the fixed
			// positions listed below. These are 1-based like FREE_MARKS.
			GameRoom.FREE_MARKS.Clear();
			RandomSet set = new RandomSet();
			set.add(7, 1);
			set.add(8, 1);
			set.add(9, 1);
			set.add(12, 1);
			set.add(13, 1);
			set.add(14, 1);
			set.add(17, 1);
			set.add(18, 1);
			set.add(19, 1);
			GameRoom.FREE_MARKS.Add(set.roll());
		}
		List<int> ItemMarks = new List<int>();
		// Coin Power-Up for Blackout applies +3 ONLY if not Classic Blackout, so we're fixing that in FREE_MARKS to allow Cols 4 and 5 to do +3
		if (GameRoom.room == GameRoom.Room.BlackoutEvent && 
		    !LocationsManager.Instance.getLocationDef(BingoApp.Data.GetCurrentGame().LocationIndex).isClassicBlackoutRoom && 
		    TimedSalesHandler.Instance != null && 
		    TimedSalesHandler.Instance.IsTimedSaleActive(SaleType.TimedSale5_3xFreeDaubs))
        {
            ItemMarks.Clear();
            RandomSet set = new RandomSet();
            // Two extra free squares are drawn from positions not already in FREE_MARKS. use takes
            // each existing mark out of the draw.
            set.addIntRange(1, boxes.Length);
            foreach (int mark in GameRoom.FREE_MARKS)
            {
                set.use(mark);
            }
            ItemMarks.Add(set.roll());
            ItemMarks.Add(set.roll());
        }

		// Column x draws from NUMBER_RANGE*x + 1 to NUMBER_RANGE*(x + 1). With NUMBER_RANGE = 15,
		// column 0 gets 1–15 and column 2 gets 31–45. One roller per column is shared by all rows
		// of that column.
		List<RandomSet> boardRollers = new List<RandomSet>();
		for(int x = 0; x < GameRoom.BOARD_WIDTH; x ++)
		{
			boardRollers.Add(new RandomSet());
			boardRollers[x].addIntRange(GameRoom.NUMBER_RANGE*x + 1, GameRoom.NUMBER_RANGE*x + GameRoom.NUMBER_RANGE);
		}
		for(int y = 0; y < GameRoom.BOARD_HEIGHT; y ++)
		{
			for(int x = 0; x < GameRoom.BOARD_WIDTH; x ++)
			{
				int n = y*GameRoom.BOARD_WIDTH + x;
				// n is the 0-based index, and the free-mark lists are 1-based, so n + 1 is
				// compared.
				if (GameRoom.FREE_MARKS.Contains(y * GameRoom.BOARD_WIDTH + x + 1) || ItemMarks.Contains(y * GameRoom.BOARD_WIDTH + x + 1))
				{
					if (GameRoom.room == GameRoom.Room.PotOfGold || GameRoom.room == GameRoom.Room.TurkeyEvent)
					{
						boxes[n].makeFree(n, "x");
					}
					else
					{
						boxes[n].makeFree(n, App.Player.Properties.dauber);
					}
					// The turkey position becomes the 0-based index of the last free square in
					// row-major order. In the Turkey room that is the one rolled above, which
					// checkBoardBoxesMakeGate later measures daubs against.
					turkeyPosition = n;
				}
				else
				{
					boxes[n].init(boardRollers[x].roll(), n, App.Player.Properties.dauber);
				}
			}
		}

		if (GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
		{
			createBirthdayPartyGifts();
		}

		if(GameRoom.room == GameRoom.Room.PotOfGold)
		{
			// PotOfGold replaces bonuses with two free markers. The pot is rolled so it never
			// falls on a free mark, on the leprechaun's square or on a square next to it.
			leprechaunIndex = PotOfGoldBoard.rollLeprechaunIndex();
			potOfGoldIndex = PotOfGoldBoard.rollPotOfGoldIndex(leprechaunIndex);
			boxes[leprechaunIndex].makeFree(leprechaunIndex, "robot");
			boxes[potOfGoldIndex].makeFree(potOfGoldIndex, "clover");
		}
		else
		{
			// COIN_SQUARE_COUNT and CHEST_SQUARE_COUNT are indexed by board slot, so each slot can
			// get a different number of bonuses. A mega-card multiplier above 1 swaps in the MEGA
			// variants.
			for(int i = 0; i < GameRoom.COIN_SQUARE_COUNT[boardIndex]; i ++)
			{
				if(Game.getInstance().getMegaCardMultiplier() > 1)
					addBonus(BoardBox.Bonus.MEGA_CARDS_COIN, true);
				else
					addBonus(BoardBox.Bonus.COIN, true);
			}

			for(int i = 0; i < GameRoom.CHEST_SQUARE_COUNT[boardIndex]; i ++)
			{
				if(Game.getInstance().getMegaCardMultiplier() > 1)
					addBonus(BoardBox.Bonus.MEGA_CARDS_TREASURE, true);
				else
					addBonus(BoardBox.Bonus.TREASURE, true);
			}
		}
	}


	[SerializeField]
	private UISprite[] gifts; // these must be ordered from left to right, top to bottom
	[SerializeField]
	private UIAnchor[] giftAnchors; // these must be ordered the same as the gifts array.
	/// <summary>
	/// Lays out four gifts on a BirthdayParty card: one 2x3 or 3x2 gift at a fixed candidate
	/// corner, then three 2x2 gifts on squares that are still empty. Overlays and tile wrappers
	/// from the last game are cleared first, and the shared 2x2 sprite roller is refilled with
	/// variants 1 to 10.
	/// </summary>
	void createBirthdayPartyGifts()
	{
		for (int i = 0; i < gifts.Length; i++)
		{
			NGUITools.SetActive(gifts[i].gameObject, false);
		}

		ClearGiftWrapper();
		rollerGiftSprite2x2.clear();
		rollerGiftSprite2x2.addIntRange(1, 10);

		// some gifts are 2x3 or 3x2, some are 2x2. they do not overlap. 
		int width = 2;
		int height = 2;
		if (RandomSet.singleInRange(0,1) == 0) // random choice between 2x3 and 3x2.
		{
			width = 3;
		} 
		else
		{
			height = 3;
		}

		// Candidate top-left indices for the large gift differ by orientation. Each list holds
		// only corners where that shape is meant to fit.
		RandomSet rollableTiles = new RandomSet();
		if (width == 2)
		{
			rollableTiles.addIntRange(0, 3);
			rollableTiles.addIntRange(10, 13);
		} 
		else
		{
			rollableTiles.add(0, 1);
			rollableTiles.add(2, 1);
			rollableTiles.add(5, 1);
			rollableTiles.add(7, 1);
			rollableTiles.add(10, 1);
			rollableTiles.add(12, 1);
			rollableTiles.add(15, 1);
			rollableTiles.add(17, 1);
		}
		setGift(rollableTiles.roll(), width, height, BoardBox.Bonus.GIFT_1);
		tryPlace2x2Gift(BoardBox.Bonus.GIFT_2);
		tryPlace2x2Gift(BoardBox.Bonus.GIFT_3);
		tryPlace2x2Gift(BoardBox.Bonus.GIFT_4);
	}

	/// <summary>
	/// Draws the gift's wrappers and overlay through placeGift, then tags every covered box with
	/// the gift bonus. Box (i, j) of the gift is topleft + j + i*BOARD_WIDTH; on a row width W,
	/// topleft 6 in a 2x2 covers 6, 7, 6 + W and 7 + W.
	/// </summary>
	void setGift(int topleft, int width, int height, BoardBox.Bonus b)
	{
		placeGift(topleft, width, height);
		for(int i = 0; i < height; i++)
		{
			for(int j = 0; j < width; j++)
			{
				boxes[topleft + j + (i * GameRoom.BOARD_WIDTH)].setBonus(b, true);
			}
		}
	}
	
	/// <summary>
	/// True only when every covered index is inside the grid and has no bonus, so gifts cannot
	/// overlap one another or coin/chest squares already placed.
	/// </summary>
	bool canPlaceGift(int topleft, int width, int height)
	{
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				if (topleft + j + (i * GameRoom.BOARD_WIDTH) >= boxes.Length || boxes[topleft + j + (i * GameRoom.BOARD_WIDTH)].getBonus() != BoardBox.Bonus.EMPTY)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Tries candidate 2x2 corners in random order and stops at the first that canPlaceGift
	/// accepts. The loop also ends once the roller reports no entries left, and setGift is then
	/// called with the last corner rolled.
	/// </summary>
	void tryPlace2x2Gift(BoardBox.Bonus b)
	{
		RandomSet topLeftRoller = new RandomSet();
		topLeftRoller.addIntRange(0, 3);
		topLeftRoller.addIntRange(5, 8);
		topLeftRoller.addIntRange(10, 13);
		topLeftRoller.addIntRange(15, 18);
		int topleft = 0;
		while (topLeftRoller.count() > 0)
		{
			topleft = topLeftRoller.roll();
			if (canPlaceGift(topleft, 2, 2))
				break;
		}
		setGift(topleft, 2, 2, b);
	}

	/// <summary>
	/// Refilled in createBirthdayPartyGifts and used by every 2x2 gift of the card, while larger
	/// gifts use a local roller.
	/// </summary>
	RandomSet rollerGiftSprite2x2 = new RandomSet();
	/// <summary>
	/// Chooses a sprite variant and skins each covered tile. For width 2, isFlip toggles on every
	/// cell, so in a 2x2 the left column is drawn as is and the right column mirrored, with wrapper
	/// sprite number = row + 1.
	/// </summary>
	void placeGift(int topleft, int width, int height)
	{
		RandomSet rollerGift = new RandomSet();
		if (width == 2)
		{
			if (height == 2)
			{
				rollerGift = rollerGiftSprite2x2;
            }
            else
            {
				rollerGift.addIntRange(1,2);
            }
			bool isFlip = false;
			
			for (int i = 0; i < height; i ++)
			{
				
				for (int j = 0; j < width; j ++)
				{
					setGiftWrapper(width, height, topleft + j + (i * GameRoom.BOARD_WIDTH), i + 1, isFlip); 
					isFlip = !isFlip;
				}
			}
		} 
		else // frame sprites are always 2x3/3x2, but the edges are transposed between the 2 orientations, so they need to be tracked separately for 3x2s
		{
			// Trace of a 3-wide gift. Row 0: j=0 uses sprite 1 unflipped, then isFlip becomes
			// true; j=1 uses sprite 3 flipped; j=2 uses sprite 1 flipped, then isFlip becomes
			// false. Row 1 repeats with sprites 2, 4, 2. The result is an unmirrored left edge and
			// a mirrored right edge.
			rollerGift.addIntRange(1,4);
			bool isFlip = false;
			for (int i = 0; i < height; i ++)
			{
				for (int j = 0; j < width; j ++)
				{
					if (j % 2 > 0) // odd column numbers should not flip the specific spriteName
					{
						setGiftWrapper(width, height, topleft + j + (i * GameRoom.BOARD_WIDTH), i + 3, isFlip);
					}
					else
					{
						setGiftWrapper(width, height, topleft + j + (i * GameRoom.BOARD_WIDTH), i + 1, isFlip);
						isFlip = !isFlip;
					}
				}
			}
		}

		// Uses the first inactive overlay in the gifts array and anchors it to the top-left box's
		// label. createBirthdayPartyGifts deactivates every overlay first, so the four calls fill
		// the first four slots in order.
		for (int i = 0; i < gifts.Length; i++)
		{
			if(!gifts[i].gameObject.activeSelf)
			{
				gifts[i].spriteName = string.Format("present_{0}x{1}_{2}", height, width, rollerGift.roll());
				giftAnchors[i].widgetContainer = boxes[topleft].numberLabel;
				NGUITools.SetActive(gifts[i].gameObject, true);
				gifts[i].MakePixelPerfect();
				break;
			}
		}
	}

	/// <summary>
	/// Sets the wrapper sprite on the box's first back sprite. Mirroring is done through the sign
	/// of the x scale, taken from its absolute value, so repeated calls never add up flips.
	/// </summary>
	void setGiftWrapper(int width, int height, int boxNum, int spriteNum, bool flip)
	{
		UISprite giftSprite = boxes[boxNum].tileBackSprites[0].GetComponent<UISprite>();
		giftSprite.enabled = true;
		giftSprite.spriteName = string.Format("daub_{0}x{1}_{2}", height, width, spriteNum);
		giftSprite.gameObject.transform.localScale = new Vector3((!flip) ? Math.Abs(boxes[boxNum].tileBackSprites[0].gameObject.transform.localScale.x) : -1.0f * Math.Abs(boxes[boxNum].tileBackSprites[0].gameObject.transform.localScale.x),
			boxes[boxNum].tileBackSprites[0].gameObject.transform.localScale.y,
			boxes[boxNum].tileBackSprites[0].gameObject.transform.localScale.z);
	}

	void ClearGiftWrapper()
	{
		for (int i = 0; i < boxes.Length; i++)
		{
			boxes[i].tileBackSprites[0].gameObject.GetComponent<UISprite>().enabled = false;
		}
	}
	
	public bool getGotWin()
	{
		return gotWin;
	}
	
	/// <summary>
	/// Settles a claim. Each room picks its win test: pattern count, pattern presence in
	/// HighStakes, a PotOfGold path, or the Turkey tourney board being complete. A win pays and
	/// records the bingo. A miss in a Bingo-mode game that is still running starts the bad-call
	/// lockout. Otherwise the board is recorded as losing.
	/// </summary>
	public void checkWin()
	{
		int patternMatches = 0;

		// HighStakes only cares if a pattern is match if any pattern is . not how many are matched.
		if (GameRoom.room != GameRoom.Room.HighStakes)
		{
			patternMatches = BoardPatterns.numPatternsMatched(aggregate());
		}
		else
		{
			patternMatches = BoardPatterns.patternMatched(aggregate());
		}

		if(GameRoom.room == GameRoom.Room.PotOfGold)
		{
			PotOfGoldBoard pgb = new global::Board.PotOfGoldBoard();
			pgb.init(this);
			string path = pgb.getPathToGold();
			patternMatches = (path != null) ? 1 : 0;
		}

		if(GameRoom.room == GameRoom.Room.TurkeyEvent)
		{
			// same pattern check as tournament, but assign patternMatches as 0 or 1 based on if the board has bingo'd
			patternMatches = (GameRoom.getTourneyBoard(boardIndex).complete) ? 1 : 0;
		}

		if(instantBingo || instantWin || patternMatches > 0)
		{
			if (bingoButtonShine != null)
			{
				if (bingoButtonShine.activeSelf)
				{
					bingoButtonShine.SetActive(false);
				}
			}
			numberCalledTileLandscape.SetActive(false);
			CardSelector.Instance.FlashDaubIndicator();

			if(GameRoom.room == GameRoom.Room.HighStakes)
			{
				int reward = GameRoom.getBingoPayout(Balls.getInstance().getCalledCount(), BingoApp.Data.GetCurrentGame().CardCost);
				if(reward > 0)
					Game.getInstance().addWinnings(reward);
				else
					Game.getInstance().gainCoins(GameRoom.PAYOUT_COIN * BingoApp.Data.GetCurrentGame().CardCost);

				// Records how many balls the HighStakes bingo took. This is what
				// bingoInBallsNumber reports.
				bingoInBalls = Balls.getInstance().getCalledCount();
			}

			if(GameRoom.room == GameRoom.Room.Loteria)
			{
				// Loteria counts down shared bingos and broadcasts, so every board's
				// UpdateBingosLeft can shut the round down once none are left.
				GameRoom.availableBingos--;
				GameRoom.getTourneyBoard(boardIndex).complete = true;
				NotificationCenter.DefaultCenter.PostNotification(null, "UpdateBingosLeft");
			}
	
			gotWin = true;
			locked = true;
			showWinDisplay(true);
			Game.getInstance().gainBingos(1);

			Game.getInstance().checkGameComplete();
			if(GameRoom.room == GameRoom.Room.TurkeyEvent)
			{
				MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.TURKEY_BINGO);
			} 
			else
			{
				MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BINGO_WIN);
			}
			// Sets the bingo tooltip flag only after at least one finished game, only while the
			// stored value is above -2, and only in rooms that use the bingo button.
			if (PlayerPrefs.GetInt("NUM_GAMES", -1) > 0 && 
			    PlayerPrefs.GetInt("TOOLTIP_BINGO", 0) > -2 && 
			    GameRoom.room != GameRoom.Room.HighStakes && 
			    GameRoom.room != GameRoom.Room.PetsRock &&
			    GameRoom.room != GameRoom.Room.Tournament && 
			    GameRoom.room != GameRoom.Room.TowerFall && 
			    GameRoom.room != GameRoom.Room.WaterWell && 
			    GameRoom.room != GameRoom.Room.MultiBingoEvent && 
			    GameRoom.room != GameRoom.Room.BlackoutEvent && 
			    GameRoom.room != GameRoom.Room.TurkeyEvent)
			{
				PlayerPrefs.SetInt("TOOLTIP_BINGO", 1);
			}
			return;
		}
		if(GameRoom.room != GameRoom.Room.HighStakes && GameRoom.room != GameRoom.Room.BlackoutEvent && GameRoom.room != GameRoom.Room.TurkeyEvent)
		{
			// bad call
			if (!gameEnded && BingoApp.Data.GetCurrentGame().CurrentMode == BingoGame.GameModes.Bingo)
			{
				if (!badCallDisplay.activeSelf)
				{
					badCallDisplay.SetActive(true);
				}
					
				// A countdown already running is not restarted. Only a board whose cooldown has
				// run out, which leaves it at -1, starts a fresh 5-second lockout.
				if (cooldownTime <= 0)
				{
					cooldownTime = 5;
					reviveBoard();
				}
			}
			else
			{
				gotWin = false;
				loseDisplay.SetActive(true);
                Game.getInstance().gainLosingBoard(1);
                Game.getInstance().checkGameComplete();
            }
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BINGO_LOSE);
		}
	}

	/// <summary>
	/// Handler for the UpdateBingosLeft broadcast. When the shared count reaches zero, it disables
	/// the bingo button, starts the end-of-game countdown and stops ball calling.
	/// </summary>
	void UpdateBingosLeft()
	{
		if(GameRoom.room == GameRoom.Room.Loteria || GameRoom.room == GameRoom.Room.TurkeyEvent || GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
		{
			if(GameRoom.availableBingos <= 0)
			{
				bingoButton.isEnabled = false;
				VFX_Manager.Instance.endGameCountdown();
				Balls.getInstance().stopCalling();
			}
		}
	}
	
	/// <summary>
	/// Unlocks and hides the overlays of boards that have not won. Winning boards keep their win
	/// display and stay locked.
	/// </summary>
	public void resetBoards()
	{
		if (!gotWin)
		{
			startPlaying();
			showWinDisplay(false);
			NGUITools.SetActive(badCallDisplay, false);
			NGUITools.SetActive(loseDisplay, false);
		}
	}

	/// <summary>
	/// Shows another card's numbers and daubs on this board, marking boxes as autoDaubCard and
	/// hiding bonuses. The button is hidden, or disabled and relabelled auto_daub. isBaseCard goes
	/// false, so saveBaseData stops and updateBoard starts applying daub updates. Arrays are read
	/// by the length of b, so i must be at least that long.
	/// </summary>
	public void overwriteBoard(int[] i, bool[] b)
	{
		for(int j = 0; j < b.Length; j ++)
		{
			boxes[j].setNumber(i[j]);
			boxes[j].Checked = b[j];
			boxes[j].autoDaubCard = true;
			boxes[j].refreshBoardBox(false);
			if(boxes[j].isFree() && GameRoom.room != GameRoom.Room.PetsRock)
				NGUITools.SetActive(boxes[j].gameObject, true);
		}

		foreach(BoardBox bb in boxes)
			bb.toggleBonus(false);
		
		if(GameRoom.room == GameRoom.Room.HighStakes ||
		   GameRoom.room == GameRoom.Room.PetsRock ||
		   GameRoom.room == GameRoom.Room.Tournament ||
		   GameRoom.room == GameRoom.Room.TowerFall ||
		   GameRoom.room == GameRoom.Room.WaterWell ||
		   GameRoom.room == GameRoom.Room.MultiBingoEvent ||
		   GameRoom.room == GameRoom.Room.BlackoutEvent)
		{
			bingoButton.gameObject.SetActive(false);
		}
		else if(GameRoom.room != GameRoom.Room.PetsRock)
		{
			// disable the button, shows that auto daubing is coming
			bingoButton.isEnabled = false;
			bingoButtonLabel.text = Localization.Localize("auto_daub");
		}
		
		isBaseCard = false;

		toggleWinDisplay(false);
	}
	
	/// <summary>
	/// Applies only while another card is displayed. The base card's own daubs are not overwritten
	/// from outside.
	/// </summary>
	public void updateBoard(bool[] b)
	{
		// if the board is showing dauber card (or any card that isnt base), keep updating it.
		if(!isBaseCard)
		{
			for(int i = 0; i < b.Length; i ++)
			{
				boxes[i].Checked = b[i];
				boxes[i].refreshBoardBox(false);
			}
		}
		return;
	}

	// revert everything back to the BaseObjects of a board. saved on startup.
	public void returnToBoard()
	{
		for(int i = 0; i < boxes.Length; i ++)
		{
			// Restores from the snapshot taken by saveBaseData during init.
			boxes[i].setNumber(baseNumberData[i]);
			boxes[i].Checked = baseBoolData[i];
			boxes[i].autoDaubCard = false;
			boxes[i].refreshBoardBox(false);
		}

		foreach(BoardBox bb in boxes)
			bb.toggleBonus(true);
		
		if(GameRoom.room == GameRoom.Room.HighStakes ||
		   GameRoom.room == GameRoom.Room.PetsRock ||
		   GameRoom.room == GameRoom.Room.Tournament ||
		   GameRoom.room == GameRoom.Room.TowerFall ||
		   GameRoom.room == GameRoom.Room.WaterWell ||
		   GameRoom.room == GameRoom.Room.MultiBingoEvent ||
		   GameRoom.room == GameRoom.Room.BlackoutEvent)
		{
			bingoButton.gameObject.SetActive(false);
		}
		else if(GameRoom.room != GameRoom.Room.PetsRock)
		{
			bingoButton.isEnabled = true;
			bingoButtonLabel.text = Localization.Localize("bingo");
		}
		
		isBaseCard = true;

		toggleWinDisplay(true);
	}
	
	/// <summary>
	/// Builds the set of 1-based positions that are checked and not marked early, which is the form
	/// BoardPatterns and WINS use. For example, checked boxes 0, 6 and 12 give {1, 7, 13}.
	/// </summary>
	HashSet<int> aggregate()
	{
		HashSet<int> matched = new HashSet<int>();
		for(int i = 0; i < boxes.Length; i ++)
		{
			if(boxes[i].Checked && !boxes[i].isEarly())
				matched.Add(i+1);
		}
		return matched;
	}

	/// <summary>
	/// AutoBingo handler. Every box showing the announced ball is daubed. In PetsRock the number is
	/// matched but setCheck(false) is passed, and callBingoLOM runs on every ball. Other rooms
	/// claim bingo only when the remaining count reaches 0.
	/// </summary>
	public void AutoBingoOnBallGenerated(Notification algo)
	{
		int num = (int)algo.data["ball"];
		int remaining = (int)algo.data["remaining"];
		foreach(BoardBox box in boxes)
		{
			if(box.getNumber() == num)
			{
				box.setCheck(!(GameRoom.room == GameRoom.Room.PetsRock));
			}
		}
		if(GameRoom.room == GameRoom.Room.PetsRock)
			callBingoLOM();
		else if(remaining == 0)
			callBingo();
	}

	public void LOMOnBoardBoxClicked(Notification algo)
	{
		callBingoLOM();
	}

	public void OnBoardBoxClicked(Notification algo)
	{
		callBingo();
	}

	/// <summary>
	/// Turns on the bingo button shine as soon as the unlocked card holds a matched pattern, so the
	/// player sees a claim is ready. It never turns the shine off; checkWin and init do that.
	/// </summary>
	public void OnBoardBoxClickedBingoButton(Notification algo)
	{
		// if a tile is clicked to prepped a bingo. then show the shine.
		if (!isLocked() && BoardPatterns.numPatternsMatched(aggregate()) > 0 && bingoButtonShine != null && !bingoButtonShine.activeSelf)
		{
			bingoButtonShine.SetActive(true);
		}
	}

	void OnBallCalled()
	{
		// if the tooltip for bingo has shown on the first board and the shine is active. our user has pressed the bingo button
		// so we can hide and stop further getting bothered by the tooltip.
		if (boardIndex == 0 && bingoButtonShine != null && bingoButtonShine.activeSelf)
		{
			TutorialHandler.Instance.ShowBingoTutor();
		}
	}

	bool instantWin;
	bool gotWin;
	bool badCall;
	/// <summary>
	/// Boards start locked. init relocks them, and only startPlaying unlocks them.
	/// </summary>
	bool locked = true;
	/// <summary>
	/// True while the board shows its own card. overwriteBoard and returnToBoard flip it.
	/// </summary>
	bool isBaseCard = true;
	int[] baseNumberData = new int[GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT];
	bool[] baseBoolData = new bool[GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT];
	int leprechaunIndex;
	int potOfGoldIndex;
	bool isCoin; // true if we need the credit/coin glow
	int scoreBarWinnings;
	/// <summary>
	/// False until the first bracket change after a reset or resume, so that first score-bar update
	/// happens at once without the delayed tween.
	/// </summary>
	bool uiFirstRefresh;
	int boardIndex;
	bool isAnimating;
	/// <summary>
	/// Set when addBonus or freeDaubs arrive during an animation. The end* methods clear it and
	/// replay savedPowerUpType through Powerup.doPowerup.
	/// </summary>
	bool powerupPending;
	Powerup.Type savedPowerUpType = Powerup.Type.COIN_SQUARE;
	/// <summary>
	/// Updates the PetsRock score bar for the current ball count. The first PAYOUT_RANGE bound that
	/// is at least calledCount picks the bracket and label (the last bound is never tested). With
	/// bounds {5, 10, 11, …}: 3 balls gives 1-5, 7 gives 6-10, and 11 gives just 11 because 10 + 1
	/// == 11. A zero payout shows coins worth CardCost*PAYOUT_COIN.
	/// </summary>
	public void LOMBallGenerated()
	{
		int calledCount = Balls.getInstance().getCalledCount();
		isCoin = false;
		//use the loom generated data to make a completely new payout!
		int bracket = 0;
		for (int i = 0; i < GameRoom.PAYOUT_RANGE.Length - 1; i ++)
		{
			if(calledCount <= GameRoom.PAYOUT_RANGE[i])
			{
				bracket = i;
				if(i == 0)
				{
					newLabelText = "1-" + GameRoom.PAYOUT_RANGE[0].ToString() + " " + Localization.Localize("balls_cap");
				}
				else
				{
					if(GameRoom.PAYOUT_RANGE[i-1] + 1 == GameRoom.PAYOUT_RANGE[i])
					{
						newLabelText = GameRoom.PAYOUT_RANGE[i].ToString() + " " + Localization.Localize("balls_cap");
					}
					else
					{
						newLabelText = (GameRoom.PAYOUT_RANGE[i-1]+1).ToString() + "-" + GameRoom.PAYOUT_RANGE[i].ToString() + " " + Localization.Localize("balls_cap");
					}
				}
				if(GameRoom.getBingoPayout(calledCount, BingoApp.Data.GetCurrentGame().CardCost) <= 0)
				{
					scoreBarWinnings = BingoApp.Data.GetCurrentGame().CardCost * GameRoom.PAYOUT_COIN;
					isCoin = true;
				}
				break;
			}
		}
		if(GameRoom.getBingoPayout(calledCount, BingoApp.Data.GetCurrentGame().CardCost) > 0)
		{
			scoreBarWinnings = GameRoom.getBingoPayout(calledCount, BingoApp.Data.GetCurrentGame().CardCost);
		}
		// The bar redraws only when the bracket changes. Later changes wait 0.4 s to match the
		// scale pop tween.
		if(bracket != LOMcurrScoreBracket)
		{
			LOMcurrScoreBracket = bracket;
			if(!uiFirstRefresh)
			{
				onScoreBarTween();
				uiFirstRefresh = true;
			}
			else
			{
				Invoke("onScoreBarTween", 0.4f);
				if(scoreBarScale != null)
				{
					scoreBarScale.Reset();
					scoreBarScale.Play(true);
				}
			}
		}
	}

	/// <summary>
	/// HighStakes version of LOMBallGenerated, with the same bracket, label and payout logic but
	/// its own bracket tracker, so the two rooms' refresh state stays separate.
	/// </summary>
	public void HighStakesBallGenerated()
	{
		int calledCount = Balls.getInstance().getCalledCount();
		isCoin = false;
		//use the loom generated data to make a completely new payout!
		int bracket = 0;
		for (int i = 0; i < GameRoom.PAYOUT_RANGE.Length - 1; i ++)
		{
			if(calledCount <= GameRoom.PAYOUT_RANGE[i])
			{
				bracket = i;
				if(i == 0)
				{
					newLabelText = "1-" + GameRoom.PAYOUT_RANGE[0].ToString() + " " + Localization.Localize("balls_cap");
				}
				else
				{
					if(GameRoom.PAYOUT_RANGE[i-1] + 1 == GameRoom.PAYOUT_RANGE[i])
					{
						newLabelText = GameRoom.PAYOUT_RANGE[i].ToString() + " " + Localization.Localize("balls_cap");
					}
					else
					{
						newLabelText = (GameRoom.PAYOUT_RANGE[i-1]+1).ToString() + "-" + GameRoom.PAYOUT_RANGE[i].ToString() + " " + Localization.Localize("balls_cap");
					}
				}
				if(GameRoom.getBingoPayout(calledCount, BingoApp.Data.GetCurrentGame().CardCost) <= 0)
				{
					scoreBarWinnings = BingoApp.Data.GetCurrentGame().CardCost * GameRoom.PAYOUT_COIN;
					isCoin = true;
				}
				break;
			}
		}
		if(GameRoom.getBingoPayout(calledCount, BingoApp.Data.GetCurrentGame().CardCost) > 0)
		{
			scoreBarWinnings = GameRoom.getBingoPayout(calledCount, BingoApp.Data.GetCurrentGame().CardCost);
		}
		if(bracket != highStakesCurrScoreBracket)
		{
			highStakesCurrScoreBracket = bracket;
			if(!uiFirstRefresh)
			{
				onScoreBarTween();
				uiFirstRefresh = true;
			}
			else
			{
				Invoke("onScoreBarTween", 0.4f);
				if(scoreBarScale != null)
				{
					scoreBarScale.Reset();
					scoreBarScale.Play(true);
				}
			}
		}
	}

	/// <summary>
	/// -1 means no bracket shown yet, so the first computed bracket, 0 or higher, always counts as
	/// a change.
	/// </summary>
	int LOMcurrScoreBracket = -1;
	int highStakesCurrScoreBracket = -1;
	string newLabelText = string.Empty;

	/// <summary>
	/// Resets the score bar for a new card: brackets become -1, the label shows the first range,
	/// and winnings show the payout for 0 balls. It draws at once through onScoreBarTween.
	/// </summary>
	void resetBallGenerated()
	{
		LOMcurrScoreBracket = highStakesCurrScoreBracket = -1;
		newLabelText = "1-" + GameRoom.PAYOUT_RANGE[0].ToString() + " " + Localization.Localize("balls_cap");
		scoreBarWinnings = GameRoom.getBingoPayout(0, BingoApp.Data.GetCurrentGame().CardCost);
		isCoin = false;
		uiFirstRefresh = false;
		onScoreBarTween();
	}

	/// <summary>
	/// Copies the pending label and winnings into the widgets. The icon shows a coin when the
	/// payout fell back to coins and credits otherwise.
	/// </summary>
	void onScoreBarTween()
	{
		scoreLabel.text = newLabelText;
		winningsLabel.text = "+" + scoreBarWinnings.ToString();
		if(isCoin)
		{
			creditsSprite.spriteName = "coin";
		}
		else
		{
			creditsSprite.spriteName = "creditCrisp";
		}
	}

	/// <summary>
	/// Shows the called-number indicator when any unchecked box holds a number that has already
	/// been called. This only applies to unlocked boards with a slot below Game's board count. The
	/// daub indicator is refreshed in every case.
	/// </summary>
	public void checkAnyOtherValidBox()
	{
		if(boardIndex < Game.getInstance().getBoardCount() && !locked)
		{
			bool any = false;
			for(int i = 0; i < boxes.Length; i ++)
			{
				if(!boxes[i].Checked && Balls.getInstance().checkIfBallCalled(boxes[i].getNumber()))
				{
					any = true;
				}
			}
			if(numberCalledTileLandscape != null)
				NGUITools.SetActive(numberCalledTileLandscape, any);
		}
		CardSelector.Instance.FlashDaubIndicator();
	}

	/// <summary>
	/// Run for a newly called ball. If an unchecked box on an active, unlocked board holds it, the
	/// indicator appears, and the check-mark tutorial is offered when at least one ball has been
	/// called and this board is showing.
	/// </summary>
	public void checkForCalledBall(int called)
	{
		for(int i = 0; i < boxes.Length; i ++)
		{
			if(boxes[i].getNumber() == called && !locked && !boxes[i].Checked && boardIndex < Game.getInstance().getBoardCount())
			{
				if(numberCalledTileLandscape != null)
					NGUITools.SetActive(numberCalledTileLandscape, true);
				if(Balls.getInstance().getCalledCount() > 0 && isShowing)
				{
					TutorialHandler.Instance.ShowCheckMarkTutor();
				}
				CardSelector.Instance.FlashDaubIndicator();
			}
		}
	}

	/// <summary>
	/// Flattens the card's numbers into a new array in box order. getTourneyBonuses does the same
	/// for bonuses.
	/// </summary>
	public int[] getTourneyRepresentation()
	{
		int[] board = new int[GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT];
		for(int i = 0; i < board.Length; i ++)
			board[i] = boxes[i].getNumber();
		return board;
	}

	int turkeyPosition;
	public BoardBox.Bonus[] getTourneyBonuses()
	{
		BoardBox.Bonus[] board = new BoardBox.Bonus[GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT];
		for(int i = 0; i < board.Length; i ++)
			board[i] = boxes[i].getBonus();
		return board;
	}


	/// <summary>
	/// TowerFall: once every box in the daubed row is checked, the board locks, waits, and tweens
	/// every box in the rows above, plus the header, down by Y_POSITION_DROP. On a 5-wide row,
	/// position 12 gives row 2, so rows 0 and 1 move. endBoardBoxesFall then unlocks or shows the
	/// win.
	/// </summary>
	IEnumerator checkBoardBoxesFall(int position, float delay)
	{
		int foundRow = position / GameRoom.BOARD_WIDTH;
		bool rowGone = true;

		for (int col = 0; col < GameRoom.BOARD_WIDTH; col ++)
		{
			int square = (foundRow * GameRoom.BOARD_WIDTH) + col;
			if (!boxes[square].Checked)
			{
				rowGone = false;
				break;
			}
		}
		
		if (rowGone)
		{
			locked = true;
			isAnimating = true;

			yield return new WaitForSeconds(delay);

			for (int row = 0; row < foundRow; row ++)
			{
				for (int col = 0; col < GameRoom.BOARD_WIDTH; col ++)
				{
					int square = (row * GameRoom.BOARD_WIDTH) + col;
					boxes[square].tweenBoxPosAnim();
				}
			}
			
			for(int i = 0; i < headerTilesTP.Length; i ++)
			{
				headerTilesTP[i].enabled = false;
				// The tween runs from the tile's current position, so drops add up: each cleared
				// row moves the header one more step down.
				headerTilesTP[i].from = new Vector3(headerTilesTP[i].gameObject.transform.localPosition.x, 
				                                    headerTilesTP[i].gameObject.transform.localPosition.y, 
				                                    headerTilesTP[i].gameObject.transform.localPosition.z);
				headerTilesTP[i].to = new Vector3(headerTilesTP[i].gameObject.transform.localPosition.x, 
				                                  headerTilesTP[i].gameObject.transform.localPosition.y + BoardBox.Y_POSITION_DROP, 
				                                  headerTilesTP[i].gameObject.transform.localPosition.z);
				headerTilesTP[i].Reset();
				headerTilesTP[i].enabled = true;
			}
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.TOWERFALL_BOOM);
			if (cloudSmokeEffect != null)
			{
				cloudSmokeEffect.Play();
			}
		}
	}

	/// <summary>
	/// Finishes a TowerFall drop. A complete tourney board hides the grid and shows the win.
	/// Otherwise play resumes and any powerup held back during the animation is replayed.
	/// </summary>
	public void endBoardBoxesFall()
	{
		if(GameRoom.getTourneyBoard(boardIndex).complete)
		{
			numberCalledTileLandscape.SetActive(false);
			locked = true;
			headerGrid.gameObject.SetActive(false);
			boardGrid.gameObject.SetActive(false);
			showWinDisplay(true);
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.TOWERFALL_HOORAY);
		}
		else
		{
			startPlaying();
			isAnimating = false;
			if (powerupPending)
			{
				powerupPending = false;
				Powerup.getInstance().doPowerup(savedPowerUpType, boardIndex);
			}
		}
	}



	/// <summary>
	/// WaterWell: acts only when the daubed square's tourney-board value is negative. The scan goes
	/// from the bottom square up, passing 1 to updateAfterTile when the square above is also
	/// negative and 0 otherwise. More than one true result from updateAfterTile plays the splash
	/// sound, and otherwise the drop sound plays.
	/// </summary>
	IEnumerator checkBoardBoxesWaterFill(int position, float delay)
	{
		if (GameRoom.getTourneyBoard(boardIndex).getBoard()[position] < 0)
		{
			locked = true;
			isAnimating = true;
			
			yield return new WaitForSeconds(delay);

			int waterDaub = 0;
			for (int i = GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT - 1; i >= 0; i --)
			{
				if (GameRoom.getTourneyBoard(boardIndex).getBoard()[i] < 0)
				{
					if ((i - GameRoom.BOARD_WIDTH >= 0) && (GameRoom.getTourneyBoard(boardIndex).getBoard()[i - GameRoom.BOARD_WIDTH] < 0))
					{
						waterDaub = (boxes[i].updateAfterTile(true, 1, false, string.Empty, false)) ? waterDaub + 1 : waterDaub;
					}
					else
					{
						waterDaub = (boxes[i].updateAfterTile(true, 0, false, string.Empty, false)) ? waterDaub + 1 : waterDaub;
					}
				}
			}
			
			if (waterDaub > 1)
			{
				MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.WATERWELL_SPLASH);
			}
			else
			{
				MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.WATERWELL_DROP);
			}
			endBoardBoxesWaterFill();
		}
	}

	public void endBoardBoxesWaterFill()
	{
		startPlaying();
		isAnimating = false;
		if (powerupPending)
		{
			powerupPending = false;
			Powerup.getInstance().doPowerup(savedPowerUpType, boardIndex);
		}
	}

	/// <summary>
	/// Turkey: after the delay, draws a fence piece chosen by where the daub lies compared with the
	/// turkey square. The same column gives fence_1 and the same row gives fence_2. Other squares
	/// get a corner piece, mirrored for bottom-left and top-right. Random.Range(3, 6) yields 3, 4
	/// or 5. For example, turkey at row 2 col 2 and a daub at row 1 col 1 gives an unmirrored
	/// fence_3 to fence_5.
	/// </summary>
	IEnumerator checkBoardBoxesMakeGate(int position, float delay)
	{
		isAnimating = true;
		yield return new WaitForSeconds(delay);
		int daubCol = position % GameRoom.BOARD_WIDTH;
		int daubRow = position / GameRoom.BOARD_WIDTH;
		int turkeyCol = turkeyPosition % GameRoom.BOARD_WIDTH;
		int turkeyRow = turkeyPosition / GameRoom.BOARD_WIDTH;
		if (daubCol == turkeyCol)
		{
			boxes[position].updateAfterTile(true, -1, false, "fence_1", false);
		}
		else if (daubRow == turkeyRow)
		{
			boxes[position].updateAfterTile(true, -1, false, "fence_2", false);
		}
		else if (daubCol < turkeyCol)
		{
			if (daubRow < turkeyRow)
			{
				boxes[position].updateAfterTile(true, -1, false, "fence_" + UnityEngine.Random.Range(3, 6), false);
			}
			else
			{
				boxes[position].updateAfterTile(true, -1, true, "fence_3", false); // mirror left/right to make bottom left corner
			}
		}
		else
		{
			if (daubRow < turkeyRow)
			{
				boxes[position].updateAfterTile(true, -1, true, "fence_" + UnityEngine.Random.Range(3, 6), false); // mirror left/right to make top right corner
			}
			else
			{
				boxes[position].updateAfterTile(true, -1, false, "fence_3", false);
			}
		}
		endBoardBoxesMakeGate();
	}

	/// <summary>
	/// Ends the Turkey animation. The board was never locked for it, so only the animating flag is
	/// cleared and any held powerup is run.
	/// </summary>
	public void endBoardBoxesMakeGate()
	{
		isAnimating = false;
		if (powerupPending)
		{
			powerupPending = false;
			Powerup.getInstance().doPowerup(savedPowerUpType, boardIndex);
		}
	}

	/// <summary>
	/// BirthdayParty: after the delay, asks the daubed box to update with the gift-wrap flag set.
	/// </summary>
	IEnumerator checkBoardBoxesWrapGift(int position, float delay)
	{
		yield return new WaitForSeconds(delay);
		boxes[position].updateAfterTile(true, -1, false, string.Empty, true);
	}


	/// <summary>
	/// Refreshes the win overlay for the card now shown. The base card shows it only if this board
	/// really won. Another card shows it when its own daubs match a win by the same per-room test
	/// checkWin uses.
	/// </summary>
	void toggleWinDisplay(bool notAutoDaub)
	{
		showWinDisplay(false);

		if(gotWin && notAutoDaub)
		{
			showWinDisplay(true);
		}
		else if(!notAutoDaub) // if on autodaub
		{
			int patternMatches = 0;
			if(GameRoom.room != GameRoom.Room.HighStakes)
			{
				patternMatches = BoardPatterns.numPatternsMatched(aggregate());
			}
			else
			{
				patternMatches = BoardPatterns.patternMatched(aggregate());
			}
			
			if(GameRoom.room == GameRoom.Room.PotOfGold)
			{
				PotOfGoldBoard pgb = new global::Board.PotOfGoldBoard();
				pgb.init(this);
				string path = pgb.getPathToGold();
				patternMatches = (path != null) ? 1 : 0;
			}
			
			if(patternMatches > 0)
				showWinDisplay(true);
			else
				showWinDisplay(false);
		}
	}

	public int checkJackpotPattern()
	{
		int patternMatches = BoardPatterns.patternMatched(aggregate());
		
		return patternMatches - 1; //flag returned is index of casket jackpot to play. so if 1 pattern is matched, its index is 0.
	}

	/// <summary>
	/// Awards a win without a claim. MultiBingo and Blackout only daub a random winning line and
	/// return. Turkey completes its tourney board and spends a bingo, then continues into the
	/// shared block. BirthdayParty daubs every box of each gift, GIFT_1 + i, while bingos remain.
	/// The enum math needs GIFT_2 to GIFT_4 to follow GIFT_1 in order.
	/// </summary>
	public void forceBingo()
	{
		if (GameRoom.room == GameRoom.Room.MultiBingoEvent || GameRoom.room == GameRoom.Room.BlackoutEvent)
		{
			int index = UnityEngine.Random.Range(0, BoardPatterns.WINS.Length);
			for(int i = 0; i < BoardPatterns.WINS[index].Length; i ++)
				boxes[BoardPatterns.WINS[index][i]-1].setCheck(true);
			return;
		}
		if (GameRoom.room == GameRoom.Room.TurkeyEvent)
		{
			GameRoom.getTourneyBoard(boardIndex).bingoIndexes.Add(0); // plays generic bingo anim backdrop.
			GameRoom.getTourneyBoard(boardIndex).complete = true; 
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.TURKEY_BINGO);
			GameRoom.availableBingos--;
			NotificationCenter.DefaultCenter.PostNotification(null, "UpdateBingosLeft");
		}
		if (GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
		{
			for(int i = 0; GameRoom.availableBingos > 0 && i < 4; i++) // there are up to 4 gifts on each card
			{
				// you will win every gift that you pass over as you move across the board.
				for (int j = 0; j < boxes.Length; j++)
				{
					if (boxes[j].getBonus() == BoardBox.Bonus.GIFT_1 + i)
					{
						boxes[j].setCheck(true);
					}
				}
			}
			return;
		}
		
		// Shared win for an unlocked board, with per-room extras: PetsRock background, HighStakes
		// payout plus a daubed line, TowerFall tourney completion, and the Loteria bingo count.
		// Loteria skips checkGameComplete here.
		if(!locked)
		{
			gotWin = true;
			locked = true;
			showWinDisplay(true);
			if(GameRoom.room == GameRoom.Room.PetsRock)
			{
				BingoCardBackgroundController.Instance.callBingo(boardIndex);
			}
			else if(GameRoom.room == GameRoom.Room.HighStakes)
			{
				int reward = GameRoom.getBingoPayout(Balls.getInstance().getCalledCount(), BingoApp.Data.GetCurrentGame().CardCost);
				if(reward > 0)
					Game.getInstance().addWinnings(reward);
				else
					Game.getInstance().gainCoins(GameRoom.PAYOUT_COIN * BingoApp.Data.GetCurrentGame().CardCost);

				bingoInBalls = Balls.getInstance().getCalledCount();
				
				int index = UnityEngine.Random.Range(0, BoardPatterns.WINS.Length);
				for(int i = 0; i < BoardPatterns.WINS[index].Length; i ++)
					boxes[BoardPatterns.WINS[index][i]-1].setCheck(true);
			}
			else if(GameRoom.room == GameRoom.Room.TowerFall)
			{
				GameRoom.getTourneyBoard(boardIndex).complete = true;
			}
			else if(GameRoom.room == GameRoom.Room.Loteria)
			{
				int index = UnityEngine.Random.Range(0, BoardPatterns.WINS.Length);
				for(int i = 0; i < BoardPatterns.WINS[index].Length; i ++)
					boxes[BoardPatterns.WINS[index][i]-1].setCheck(true);

				GameRoom.availableBingos--;
				NotificationCenter.DefaultCenter.PostNotification(null, "UpdateBingosLeft");
			}
			Game.getInstance().gainBingos(1);
			if(GameRoom.room != GameRoom.Room.Loteria)
				Game.getInstance().checkGameComplete();

			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BINGO_WIN);
		}
	}

	int bingoInBalls = -1;
	public int bingoInBallsNumber()
	{
		return bingoInBalls;
	}

	/// <summary>
	/// Classic Blackout locations use the blackout overlay when one is assigned, and others use the
	/// normal one. Hiding always clears both, so switching location type leaves no stale overlay.
	/// </summary>
	void showWinDisplay(bool show)
	{
		if(show)
		{
			if(winBlackoutDisplay != null && LocationsManager.Instance.getLocationDef(BingoApp.Data.GetCurrentGame().LocationIndex).isClassicBlackoutRoom)
				NGUITools.SetActive(winBlackoutDisplay, true);
			else
				NGUITools.SetActive(winDisplay, true);
		}
		else
		{
			if(winBlackoutDisplay != null)
				NGUITools.SetActive(winBlackoutDisplay, false);
			NGUITools.SetActive(winDisplay, false);
		}
	}


	/// <summary>
	/// Grid model for PotOfGold. null cells can be walked, "X" cells are blocked, and the
	/// leprechaun's cell starts as "L". The search writes into board itself, so call init again
	/// before each getPathToGold.
	/// </summary>
	public class PotOfGoldBoard
	{
		public string[] board;
		public int leprechaunIndex;
		public int potOfGoldIndex;

		public void init(Board parent)
		{
			board = new string[GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT];
			for(int i = 0; i < GameRoom.BOARD_HEIGHT; i ++)
			{
				for(int j = 0; j < GameRoom.BOARD_WIDTH; j ++)
				{
					// Daubed, non-free squares are open. Free squares and undaubed ones are walls.
					board[i*GameRoom.BOARD_WIDTH + j] = (parent.boxes[i*GameRoom.BOARD_WIDTH + j].Checked && !parent.boxes[i*GameRoom.BOARD_WIDTH + j].isFree()) ? null : "X";
				}
			}
			// Copies both indices from the parent while marking the cells. The pot's cell is
			// forced open so the search can reach it even though it is a free square.
			board[leprechaunIndex = parent.leprechaunIndex] = "L";
			board[potOfGoldIndex = parent.potOfGoldIndex] = null;
		}

		public bool canMoveRight(int index)
		{
			// (index + 1) % BOARD_WIDTH == 0 means index is in the rightmost column, which stops a
			// move from wrapping to the next row.
			if((index+1) % GameRoom.BOARD_WIDTH == 0)
				return false;
			return board[index + 1] == null;
		}

		public bool canMoveLeft(int index)
		{
			if(index % GameRoom.BOARD_WIDTH == 0)
				return false;
			return board[index - 1] == null;
		}

		public bool canMoveUp(int index)
		{
			if(index - GameRoom.BOARD_WIDTH < 0)
				return false;
			return board[index - GameRoom.BOARD_WIDTH] == null;
		}

		public bool canMoveDown(int index)
		{
			if(index + GameRoom.BOARD_WIDTH >= board.Length)
				return false;
			return board[index + GameRoom.BOARD_WIDTH] == null;
		}

		/// <summary>
		/// Breadth-first search from the leprechaun. Each cell reached stores the path that led to
		/// it, so a cell turns non-null once reached and is never queued twice. Neighbours are
		/// tried up, right, down, left. Example: leprechaun at 0, daubed 1, pot at 2 gives Lr at 1
		/// and then Lrr at 2. An unreachable pot stays null, which checkWin reads as no win.
		/// </summary>
		public string getPathToGold()
		{
			Queue<int> quedElements = new Queue<int>();
			quedElements.Enqueue(leprechaunIndex);
			while(quedElements.Count > 0)
			{
				int dequed = quedElements.Dequeue();
				if(dequed == potOfGoldIndex)
					break;
				if(canMoveUp(dequed))
				{
					board[dequed - GameRoom.BOARD_WIDTH] = board[dequed] + "u";
					quedElements.Enqueue(dequed - GameRoom.BOARD_WIDTH);
				}
				if(canMoveRight(dequed))
				{
					board[dequed + 1] = board[dequed] + "r";
					quedElements.Enqueue(dequed+1);
				}
				if(canMoveDown(dequed))
				{
					board[dequed + GameRoom.BOARD_WIDTH] = board[dequed] + "d";
					quedElements.Enqueue(dequed + GameRoom.BOARD_WIDTH);
				}
				if(canMoveLeft(dequed))
				{
					board[dequed - 1] = board[dequed] + "l";
					quedElements.Enqueue(dequed - 1);
				}
			}
			//board[potOfGoldIndex] is string path.
			return board[potOfGoldIndex];
		}

		/// <summary>
		/// Returns a 0-based index for the leprechaun. The picker works in 1-based positions so
		/// FREE_MARKS can be removed directly, hence the -1.
		/// </summary>
		public static int rollLeprechaunIndex()
		{
			RandomSet picker = new RandomSet();
			picker.addIntRange(1, GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT);
			foreach(int m in GameRoom.FREE_MARKS)
				picker.use(m);
			return picker.roll()-1;
		}

		/// <summary>
		/// Rolls the pot's 0-based index, excluding free marks and every square within Manhattan
		/// distance 1 of the leprechaun, which covers its own square and the four orthogonal
		/// neighbours. Diagonal squares have distance 2, so they stay eligible.
		/// </summary>
		public static int rollPotOfGoldIndex(int lepInd)
		{
			int width = GameRoom.BOARD_WIDTH;
			RandomSet picker = new RandomSet();
			picker.addIntRange(1,  GameRoom.BOARD_HEIGHT * width);
			foreach(int m in GameRoom.FREE_MARKS)
				picker.use(m);
			picker.use(lepInd + 1);
			for(int i = 0; i < GameRoom.BOARD_HEIGHT * width; i ++)
			{
				if(Math.Abs((i % width) - (lepInd % width)) + Math.Abs((i / width) - (lepInd / width)) < 2)
				{
					picker.use(i+1);
				}
			}
			return picker.roll()-1;
		}
	}
}
