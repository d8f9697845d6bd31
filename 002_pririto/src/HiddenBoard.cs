/*
 * Holds one off-screen bingo card as three parallel arrays (numbers, daub flags and square
 * bonuses), filled when the card is constructed. ballCalled daubs the squares that match a number,
 * pays rewards, then checks for a win: callBingoLOM in the PetsRock room, checkWin in every other
 * room. freeDaubs sends its chosen squares back through ballCalled, so free daubs earn the same
 * rewards as called balls. suspendGame and resumeGame save and rebuild the card; daub flags are
 * not saved but recomputed from the called balls and the free marks. Once bingoed is set, daubs
 * and win checks return at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class HiddenBoard {
	private bool bingoed;
	private int boardIndex;
	/// <summary>
	/// Squares are stored row by row: column x, row y is at y * BOARD_WIDTH + x, and checkedBoxes
	/// and bonuses use the same indexing.
	/// </summary>
	private int[] boxes = new int[GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT];
	private bool[] checkedBoxes = new bool[GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT];
	private BoardBox.Bonus[] bonuses = new BoardBox.Bonus[GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT];
	/// <summary>
	/// Free squares as 1-based positions (array index + 1), the same numbering aggregate gives the
	/// pattern checks; the fixed FREE_MARKS come first, then the rolled extras.
	/// </summary>
	private List<int> hiddenFreeMarks = new List<int>();
	
	public HiddenBoard( int i ) {
		generate();
		boardIndex = i;
	}
	
	/// <summary>
	/// The getters return the live arrays rather than copies, so callers see later daubs, and any
	/// write they make changes this card.
	/// </summary>
	public int[] getBoxes() {
		return boxes;
	}
	
	public BoardBox.Bonus[] getBonuses() {
		return bonuses;
	}
	
	public bool[] getChecks() {
		return checkedBoxes;
	}
	
	/// <summary>
	/// Daubs every square holding number. Each match posts OnBoxChecked with the square and board
	/// index, adds experience equal to the card cost, and pays the square's bonus: a random coin
	/// amount between CoinSquareLow and CoinSquareHigh, or one chest. The win check runs even when
	/// nothing matched.
	/// </summary>
	public void ballCalled( int number ) {
		if ( bingoed ) {
			return;
		}
		
		
		for ( int i=0; i<boxes.Length; ++i ) {
			if ( boxes[i] == number ) {
				if( GameRoom.room == GameRoom.Room.Loteria ) {
					GameRoom.playerPlayedTournamentBall( boardIndex+4, number );
				}
				checkedBoxes[i] = true;
				NotificationCenter.DefaultCenter.PostNotification( null, "OnBoxChecked", new Hashtable() { { "index", i }, { "boardIndex", boardIndex } } );
				Game.getInstance().daubs++;
				
				Game.getInstance().gainExperience( Game.getInstance().getCardCost() );
				if ( bonuses[i] == BoardBox.Bonus.COIN ) {
					Game.getInstance().gainCoins( RandomSet.singleInRange( BingoApp.Data.GetCurrentGame().CoinSquareLow, BingoApp.Data.GetCurrentGame().CoinSquareHigh ) );
				}
				if ( bonuses[i] == BoardBox.Bonus.MEGA_CARDS_COIN ) {
					Game.getInstance().gainMegaCardsCoins( RandomSet.singleInRange( BingoApp.Data.GetCurrentGame().CoinSquareLow, BingoApp.Data.GetCurrentGame().CoinSquareHigh ) );
				}
				if ( bonuses[i] == BoardBox.Bonus.TREASURE ) {
					Game.getInstance().gainChests( 1 );
				}
				if ( bonuses[i] == BoardBox.Bonus.MEGA_CARDS_TREASURE ) {
					Game.getInstance().gainMegaCardsChests( 1 );
				}
			}
		}
		
		if( GameRoom.room == GameRoom.Room.PetsRock ) {
			callBingoLOM();
		}
		else{
			checkWin();
		}
	}
	
	
	/// <summary>
	/// Writes the keys box0.., bonus0.., bingoed and freemark0..; daub flags are left out because
	/// resumeGame rebuilds them.
	/// </summary>
	public IDictionary suspendGame() {
		IDictionary suspendedObject = new Dictionary<string, object>();
		for ( int i=0; i<boxes.Length; ++i ) {
			suspendedObject.Add( "box" + i, boxes[i] );
			suspendedObject.Add( "bonus" + i, bonuses[i] );
		}
		suspendedObject.Add( "bingoed", bingoed );
		
		for( int i = 0; i < hiddenFreeMarks.Count; ++i ) {
			suspendedObject.Add( "freemark"+i, hiddenFreeMarks[i] );
		}
		return suspendedObject;
	}
	
	public void resumeGame( pririto.storage.JsonDictionary suspendedObject ) {
		for ( int i=0; i<boxes.Length; ++i ) {
			boxes[i] = suspendedObject.getInt( "box" + i, 0 );
			bonuses[i] = (BoardBox.Bonus) Enum.Parse( typeof(BoardBox.Bonus ), suspendedObject.getString( "bonus" + i, "NONE" ) );
		}
		
		hiddenFreeMarks.Clear();
		// Reads back as many free marks as generate makes, FREE_MARKS.Count plus
		// EXTRA_FREE_HIDDEN_MARKS, and uses 13 for a missing key.
		for ( int i = 0; i < GameRoom.FREE_MARKS.Count + GameRoom.EXTRA_FREE_HIDDEN_MARKS; ++i ) {
			hiddenFreeMarks.Add( suspendedObject.getInt( "freemark" + i, 13 ) );
		}
		
		for ( int i=0; i<boxes.Length; ++i ) {
			// Check whether Ball was called
			checkedBoxes[i] = Balls.getInstance().checkIfBallCalled( boxes[i] );
			
			// Also check whether box is free
			if ( hiddenFreeMarks.Contains( i+1 ) ) {
				checkedBoxes[i] = true;
			}
		}
		
		bingoed = suspendedObject.getBool( "bingoed" );
		if ( bingoed ) {
			Game.getInstance().miniBMngr.increaseHiddenBoardBingos( 1 );
		}
	}
	
	/// <summary>
	/// Picks the free marks and gives every other square a number from its column's range; free
	/// squares hold 0.
	/// </summary>
	private void generate( ) {
		RandomSet freeIndixes = new RandomSet( );
		freeIndixes.addIntRange( 0, GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT - 1 );
		List<RandomSet> intsPerColumn = new List<RandomSet>( );
		for ( int i = 0; i < GameRoom.BOARD_WIDTH; ++i ) {
			intsPerColumn.Add( new RandomSet( ) );
			// Column x draws from NUMBER_RANGE * x + 1 to NUMBER_RANGE * (x + 1); with a range of
			// 15, column 2 gets 31 to 45.
			intsPerColumn[i].addIntRange( GameRoom.NUMBER_RANGE * i + 1, GameRoom.NUMBER_RANGE * i + GameRoom.NUMBER_RANGE );
		}
		
		
		hiddenFreeMarks.Clear();
		
		RandomSet freemarkchoices = new RandomSet();
		// Candidate positions are 1..N in the 1-based numbering. Each fixed mark is passed to use
		// before the extras are rolled.
		freemarkchoices.addIntRange( 1, boxes.Length );
		
		for ( int i = 0; i < GameRoom.FREE_MARKS.Count; ++i ) {
			hiddenFreeMarks.Add( GameRoom.FREE_MARKS[i] );
			freemarkchoices.use( GameRoom.FREE_MARKS[i] );
		}
		
		for ( int i = 0; i < GameRoom.EXTRA_FREE_HIDDEN_MARKS; ++i ) {
			hiddenFreeMarks.Add( freemarkchoices.roll() );
		}
		
		for ( int y = 0; y < GameRoom.BOARD_HEIGHT; ++y ) {
			for ( int x = 0; x < GameRoom.BOARD_WIDTH; ++x ) {
				int index = y * GameRoom.BOARD_WIDTH + x;
				
				// Marks are 1-based, so index 0 matches mark 1.
				if ( hiddenFreeMarks.Contains( y * GameRoom.BOARD_WIDTH + x + 1 ) ) {
					boxes[index] = 0;
					freeIndixes.use( index );
				} else {
					boxes[index] = intsPerColumn[x].roll();
					bonuses[index] = BoardBox.Bonus.NONE;
				}
			}
		}
		
		// Only the standard room pre-daubs free boxes and places bonuses. Free boxes are daubed first
		// so addBonus skips them.
		if ( GameRoom.room == GameRoom.Room.Standard ) {
			for ( int i = 0; i < hiddenFreeMarks.Count; ++i ) {
				if ( hiddenFreeMarks[i] - 1 >= 0 && hiddenFreeMarks[i] - 1 < checkedBoxes.Length ) {
					checkedBoxes[hiddenFreeMarks[i] - 1] = true;
				}
			}
			for ( int i = 0; i < GameRoom.COIN_SQUARE_COUNT[0]; ++i ) {
				if (Game.getInstance().getMegaCardMultiplier() > 1 ) {
					addBonus( BoardBox.Bonus.MEGA_CARDS_COIN );
				} else {
				addBonus( BoardBox.Bonus.COIN );
				}
			}
			for ( int i = 0; i < GameRoom.CHEST_SQUARE_COUNT[0]; ++i ) {
				if (Game.getInstance().getMegaCardMultiplier() > 1 ) {
					addBonus( BoardBox.Bonus.MEGA_CARDS_TREASURE );
				} else {
				addBonus( BoardBox.Bonus.TREASURE );
				}
			}
		}
		bingoed = false;
	}
	
	/// <summary>
	/// Puts bonus on one random square that is neither daubed nor already carrying a bonus, and
	/// does nothing if there is no such square. Free squares are daubed first, so they never get a
	/// bonus.
	/// </summary>
	private void addBonus( BoardBox.Bonus bonus ) {
		RandomSet choices = new RandomSet();
		for ( int i = 0; i < boxes.Length; ++i ) {
			if ( !checkedBoxes[i] && bonuses[i] == BoardBox.Bonus.NONE ) {
				choices.add( i, 1 );
			}
		}
		if ( choices.count() == 0 ) {
			return;
		}
		
		bonuses[choices.roll()] = bonus;
	}
	
	/// <summary>
	/// Spends up to count daubs. It prefers undaubed squares whose number has not been called, then
	/// undaubed squares whose number was called, and it stops when both pools are empty.
	/// </summary>
	public void freeDaubs( int count ) {
		if ( bingoed ) {
			return;
		}

		RandomSet madeChoices = new RandomSet();
		RandomSet notCalledChoices = new RandomSet();
		
		for ( int i = 0; i < boxes.Length; ++i ) {
			if ( !checkedBoxes[i] ) {
				if ( !Balls.getInstance().checkIfBallCalled( boxes[i] ) ) {
					notCalledChoices.add( i, 1 );
				} else {
					madeChoices.add( i, 1 );
				}
			}
		}
		
		for ( ; count > 0; --count ) {
			int randomIndex = -1;
			if ( notCalledChoices.count() > 0 ) {
				randomIndex = notCalledChoices.roll();
			} else if ( madeChoices.count() > 0 ) {
				randomIndex = madeChoices.roll();
			} else {
				break;
			}
			ballCalled( boxes[randomIndex] );
		}
	}
	
	/// <summary>
	/// PetsRock win: any matched pattern is a bingo. If the payout table returns zero or less, 80
	/// times the card cost is paid as coins instead.
	/// </summary>
	public void callBingoLOM() {
		if ( bingoed ) {
			return;
		}
		
		int patternIndex = BoardPatterns.numPatternsMatched( aggregate() );
		
		if( patternIndex > 0 ) {
			bingoed = true;

			int winnings = GameRoom.getBingoPayout( Balls.getInstance().getCalledCount(), BingoApp.Data.GetCurrentGame().CardCost );
			if ( winnings > 0 ) {
				Game.getInstance().addWinnings( winnings );
			} else {
				Game.getInstance().gainCoins( 80 * BingoApp.Data.GetCurrentGame().CardCost );
			}
			
			Game.getInstance().gainBingos( 1 );
			NotificationCenter.DefaultCenter.PostNotification (null, "OnHiddenBoardBingo", new Hashtable() { { "index", boardIndex } } );
			BingoCardBackgroundController.Instance.callBingo( boardIndex );
		}
	}
	
	private void checkWin() {
		
		// Loteria and TurkeyEvent only allow a win while room bingos remain.
		if ( bingoed ||
			( ( GameRoom.room == GameRoom.Room.Loteria || GameRoom.room == GameRoom.Room.TurkeyEvent) && GameRoom.availableBingos <= 0 ) ) {
			return;
		}

		if( null == Game.getInstance() ) {
			return;
		}
		
		if( null == Balls.getInstance() ) {
			return;
		}
		
		
		int patternIndex = 0;

		// HighStakes gets the 1-based index of the matched pattern and uses it to pick the
		// collection item. Other rooms only need a nonzero match count.
		if( GameRoom.room != GameRoom.Room.HighStakes ) {
			patternIndex = BoardPatterns.numPatternsMatched( aggregate() );
		}
		else{
			patternIndex = BoardPatterns.patternMatched( aggregate() );
		}
		
		if ( patternIndex > 0 ) {
			if ( GameRoom.room == GameRoom.Room.HighStakes ) {
				int winnings = GameRoom.getBingoPayout( Balls.getInstance().getCalledCount(), BingoApp.Data.GetCurrentGame().CardCost );
				if ( winnings > 0 ) {
					Game.getInstance().addWinnings( winnings );
				} else {
					Game.getInstance().gainCoins( 500 * BingoApp.Data.GetCurrentGame().CardCost );
				}
				GameRoom.HighStakes.gainItem( patternIndex - 1 );
				bool pop = GameRoom.HighStakes.checkCollectionLevel();
				if (pop) {
					Game.getInstance().collectionsLvlUpPopup.showPopup (GameRoom.HighStakes.CollectionLevel, true);
				}
			} else if ( GameRoom.room == GameRoom.Room.Loteria ) {
				// A Loteria win uses up one shared room bingo and marks the linked tournament
				// board, at boardIndex + 4, as complete.
				GameRoom.availableBingos--;
				GameRoom.getTourneyBoard( boardIndex + 4).complete = true;
				NotificationCenter.DefaultCenter.PostNotification(null, "UpdateBingosLeft");
			}
			
			Game.getInstance().gainBingos( 1 );
			bingoed = true;
			NotificationCenter.DefaultCenter.PostNotification (null, "OnHiddenBoardBingo", new Hashtable() { { "index", boardIndex } } );
		}
	}
	
	/// <summary>
	/// 1-based positions of the daubed squares; for example, daubs at indexes 0 and 12 give {1,
	/// 13}.
	/// </summary>
	private HashSet<int> aggregate() {
		HashSet<int> madeSquares = new HashSet<int>();
		for ( int i = 0; i < boxes.Length; ++i ) {
			if ( checkedBoxes[i] ) {
				madeSquares.Add( i + 1 );
			}
		}
		return madeSquares;
	}
	
	public int[] getTourneyRepresentation() {
		int[] numbers = new int[GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT];
		for ( int i = 0; i < numbers.Length; ++i ) {
			numbers[i] = boxes[i];
		}
		return numbers;
	}
	
	public bool isBingoed() {
		return bingoed;
	}
}
