/*
 * Holds the active room's rules as shared static fields, such as board size, number range, headers
 * and colors, ball-call counts, power-up limits, payout tables and win patterns, and maps a called
 * number to its column letter, color and ball sprite. SetCurrentGame is the entry point: it picks
 * a room setter from the location's room type, and each setter overwrites the shared fields; many
 * setters first call setStandardGame and then change a few values. The same class also runs a
 * simulated tournament of computer opponents, ranks them against the player after each call, and
 * computes place and winnings. An event layer keeps its own board list and bingo totals. Nested
 * PetsRock and HighStakes classes track collection progress in PlayerPrefs. Fields that a setter
 * does not assign keep whatever value the previous room left in them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameRoom
{
    /// <summary>
    /// SetCurrentGame switches on this value, and eventBoardMarked compares against it.
    /// </summary>
    public enum Room
    {
        Standard,
        Pattern,
        PetsRock,
        Draw5,
        Gift,
        Valentine,
        PotOfGold,
        Tournament,
        HighStakes,
        TowerFall,
        WaterWell,
        Loteria,
        MultiBingoEvent,
        BlackoutEvent,
        TurkeyEvent,
        BirthdayPartyEvent,

        // Please Add new types here.
    }

    /// <summary>
    /// The room chosen by the last setter that ran; each setter assigns it, setStandardGame as part
    /// of its work and the tournament-style setters again near their end.
    /// </summary>
    public static Room room = GameRoom.Room.Standard;

    // Arrow indices of the left/right paging arrows.
    public enum Dir { WEST, EAST }
    // LocationsManager.GetLocationType of the special-room list, where the tournament rooms are.
    public const int TOURNAMENT = 1;

	/// <summary>
	/// These are only start values; every room setter reassigns the board size, so read them only
	/// after SetCurrentGame has run.
	/// </summary>
	public static int BOARD_WIDTH = 5;
	public static int BOARD_HEIGHT = 5;
	public static int NUMBER_RANGE = 15;
    /// <summary>
    /// The setters empty and refill this same list instance with Clear and Add instead of replacing
    /// it, so any code holding a reference to the list sees the change.
    /// </summary>
    public static List<int> FREE_MARKS = new List<int>() { 13 };
    public static int EXTRA_FREE_HIDDEN_MARKS = 3;
    /// <summary>
    /// Both arrays have four entries in every setter, and some rooms set them to new int[4], which
    /// makes every entry zero.
    /// </summary>
    public static int[] COIN_SQUARE_COUNT = new int[] { 2, 1, 1, 1 };
    public static int[] CHEST_SQUARE_COUNT = new int[] {1, 2, 1, 2};
	/// <summary>
	/// The total count of callable numbers, for example 15 * 5 = 75 on a standard board, 12 * 5 =
	/// 60 in Gift and 54 * 1 = 54 in Loteria.
	/// </summary>
	public static int NUMBERS {
		get {
			return NUMBER_RANGE * BOARD_WIDTH; 
		}
	}
    public static string[] HEADERS = new string[] { "B", "I", "N", "G", "O" };
	/// <summary>
	/// Indexed in the same way as HEADERS through indexFor. Setters replace HEADER_COLORS, but none
	/// of them assigns HEADER_COLORS_BG.
	/// </summary>
	public static Color[] HEADER_COLORS = new Color[]{ new Color(156f/255, 27f/255, 13f/255), new Color(141f/255, 97f/255, 15f/255), new Color(0f, 140f/255, 71f/255), new Color(5f/255, 29f/255, 128f/255), new Color(78f/255, 15f/255, 112f/255) };
	public static Color[] HEADER_COLORS_BG = new Color[]{ new Color(1f, 42f/255, 6f/255), new Color(1f, 194f/255, 36f / 255), new Color(0, 251 / 255f, 114 / 255f), new Color(18f / 255, 67f / 255, 248 / 255f), new Color(141 / 255f, 32 / 255f, 192 / 255f) };
	public static Color colorFor(int number){
		return HEADER_COLORS[indexFor(number)];
	}
	public static Color colorForBG(int number){
		return HEADER_COLORS_BG[indexFor(number)];
	}
	
	public static string[] BALL_COLOR = new string[] { "Ball-B", "Ball-I", "Ball-N", "Ball-G", "Ball-O" };
	
	
	/// <summary>
	/// Maps a number to its column by integer division, for example 31 gives (31 - 1) / 15 = 2,
	/// which is "N". Any result past the end of HEADERS falls back to 0, so in Loteria (range 54,
	/// four headers) every number from 1 to 54 maps to column 0. Because C# division truncates
	/// toward zero, the number 0 also maps to column 0.
	/// </summary>
	public static int indexFor(int number){
		int ret = (number-1)/NUMBER_RANGE;
		if(ret >= HEADERS.Length)
			return 0;
		else
			return ret;
	}
	public static string letterFor(int number){
		return HEADERS[indexFor(number)];
	}
	public static string ballColorFor(int number){
		return BALL_COLOR[indexFor(number)];
	}

    /// <summary>
    /// The ball-call settings used by every room setter. A setter that makes MIN equal to MAX gives
    /// a fixed call count.
    /// </summary>
    public static int BALLS_CALLED_AT_ONCE = 1;
    public static bool BALLS_PACKAGE_AVAILABLE = true;
    public static int BALLS_PACKAGE_SIZE = 5;
    public static int BALLS_CALL_COUNT_MIN = 29;
    public static int BALLS_CALL_COUNT_MAX = 33;
    public static bool JACKPOT_BALLS_AVAILABLE = true;
    public static bool requiresInternet = false;

    /// <summary>
    /// Seven per-type use limits. Tournament-style setters set the last three entries to zero, and
    /// the blackout setter also zeroes the fifth.
    /// </summary>
    public static int[] POWERUP_USE_LIMITS = new int[] { 2, 2, 2, 2, 1, 0, 1 };
    public static float POWERUP_COOLDOWN = 6f;
    public static bool[] POWERUP_HIDDEN_USE = new bool[2];

    public static int PLAYERS_COUNT = 30;
    public static float SEARCH_PLAYERS_INTERVAL_MAX = 2.5f;

    /// <summary>
    /// Two parallel tables read by getBingoPayout, where each PAYOUT_RANGE entry is the highest
    /// ball count that still earns the multiplier at the same index. The room setters reassign them
    /// only in PetsRock and HighStakes, so other rooms keep whichever tables are current.
    /// </summary>
    public static int PAYOUT_COIN = 100;
    public static int[] PAYOUT_RANGE = new int[] { 10, 15, 20, 25, 30, 40, 45, 50, 55, 1000 };
    public static decimal[] PAYOUT_MULTS = new decimal[] { 50, 35, 25, 15, 10, 5, 2, 1, 0.5m, 0 };

    public static int ROOM_COLLECTION_ITEM_COUNT = 0;



	/// <summary>
	/// Sets the location's asset atlas and the internet flag, then applies one room's rules. The
	/// setter has to run before any tournament or event initialisation, because the tournament
	/// setters assign tournamentType, which the TourneyPlayer constructor reads.
	/// </summary>
	public static void SetCurrentGame(LocationDefinition locDef){
        LocationAssetManager.SetCurrentLocationAtlas(locDef.roomId);

        PrepareLocation(locDef);
		switch (locDef.roomType) {

            case GameRoom.Room.PetsRock:
                setPetsRockGame();
                break;

            case GameRoom.Room.HighStakes:
                setHighStakesGame();
                break;

            case GameRoom.Room.Tournament:
                setTournamentGame();
                break;

            case GameRoom.Room.TowerFall:
                setTowerFallGame();
                break;
            case GameRoom.Room.WaterWell:
                setWaterWellGame();
                break;
            case GameRoom.Room.Loteria:
                setLoteriaGame();
                break;

            case GameRoom.Room.MultiBingoEvent:
                setMultiBingoEventGame();
                break;
            case GameRoom.Room.BlackoutEvent:
                setBlackoutEventGame();
                break;
            case GameRoom.Room.TurkeyEvent:
                setTurkeyGame();
                break;
            case GameRoom.Room.BirthdayPartyEvent:
                setBirthdayPartyGame();
                break;

            default:
                // Room values with no case of their own, which include Standard, Pattern, Draw5,
                // Gift, Valentine and PotOfGold, all end up here. The classic blackout flag is the
                // only thing that selects between the two standard setups.
                if(locDef.isClassicBlackoutRoom)
                    setStandardBlackoutGame();
                else
                    setStandardGame();
                break;
            }
		}


    /// <summary>
    /// Copies the one location-level flag that does not depend on the room type.
    /// </summary>
    private static void PrepareLocation(LocationDefinition locDef)
    {
        requiresInternet = locDef.requiresInternet;
    }


    /// <summary>
    /// The baseline configuration. Many other setters call it first and then override only the
    /// values they change, so a change here affects every room built on top of it.
    /// </summary>
    private static void setStandardGame()
    {
        room = Room.Standard;

        BOARD_WIDTH = 5;
        BOARD_HEIGHT = 5;
        NUMBER_RANGE = 15;
        FREE_MARKS.Clear();
        FREE_MARKS.Add(13);
        EXTRA_FREE_HIDDEN_MARKS = 0;
        COIN_SQUARE_COUNT = new int[] { 1, 1, 1, 1 };
        CHEST_SQUARE_COUNT = new int[] { 2, 2, 2, 2 };
        HEADERS = new string[] { "B", "I", "N", "G", "O" };
        HEADER_COLORS = new Color[] { new Color(219f / 255, 33f / 255, 43f / 255), new Color(222f / 255, 138f / 255, 48f / 255), new Color(35f / 255, 204f / 255, 21f / 255), new Color(64f / 255, 79f / 255, 227f / 255), new Color(146f / 255, 0, 218f / 255) };

		BALLS_CALLED_AT_ONCE = 1;
        BALLS_PACKAGE_AVAILABLE = true;
		BALLS_PACKAGE_SIZE = 5;
		BALLS_CALL_COUNT_MIN = 30;
		BALLS_CALL_COUNT_MAX = 34;
		JACKPOT_BALLS_AVAILABLE = true;

        POWERUP_USE_LIMITS = new int[] { 25, 2, 2, 10, 1, 0, 1 };
        POWERUP_HIDDEN_USE = new bool[2];
        POWERUP_COOLDOWN = 7f;

		BoardPatterns.WINS = BoardPatterns.STANDARD_BINGO_SET;
        ROOM_COLLECTION_ITEM_COUNT = 0;
		Economy.chestDistItemsRate = 15;
	}

    /// <summary>
    /// Calling setStandardGame first matters: the values below override its board, power-up and
    /// pattern settings for a cover-all game, which needs more calls (65 to 67).
    /// </summary>
    private static void setStandardBlackoutGame()
    {
        setStandardGame();
        EXTRA_FREE_HIDDEN_MARKS = 0;
        COIN_SQUARE_COUNT = new int[4];
        CHEST_SQUARE_COUNT = new int[]{1,1,1,1};
        BoardPatterns.WINS = BoardPatterns.COVER_ALL;
        BALLS_PACKAGE_SIZE = 3;
        BALLS_CALL_COUNT_MIN = 65;
        BALLS_CALL_COUNT_MAX = 67;
        POWERUP_USE_LIMITS = new int[] { 10, 1, 5, 15, 0, 0, 0 };
        POWERUP_HIDDEN_USE = new bool[] { true, true };
        POWERUP_COOLDOWN = 12f;
    }

	/// <summary>
	/// Picks the win set by casting the pattern enum to an index into PATTERN_MODE_LIST. This
	/// setter does not assign the power-up limits, cooldown or chest rate, so those keep their
	/// previous values.
	/// </summary>
	private static void setPatternGame(BoardPatterns.Pattern pattern){
        room = Room.Pattern;

		BOARD_WIDTH = 5;
		BOARD_HEIGHT = 5;
		NUMBER_RANGE = 15;
		FREE_MARKS.Clear();
        FREE_MARKS.Add(13);
        EXTRA_FREE_HIDDEN_MARKS = 0;
        COIN_SQUARE_COUNT = new int[4];
        CHEST_SQUARE_COUNT = new int[4];
		HEADERS = new string[]{"B", "I", "N", "G", "O"};
		HEADER_COLORS = new Color[]{ new Color(219f/255, 33f/255, 43f/255), new Color(222f/255, 138f/255, 48f/255), new Color(35f/255, 204f/255, 21f/255), new Color(64f/255, 79f/255, 227f/255), new Color(146f/255, 0, 218f/255) };

		BALLS_CALLED_AT_ONCE = 1;
        BALLS_PACKAGE_AVAILABLE = false;
		BALLS_PACKAGE_SIZE = 5;
		BALLS_CALL_COUNT_MIN = 55;
		BALLS_CALL_COUNT_MAX = 55;
		JACKPOT_BALLS_AVAILABLE = false;

		BoardPatterns.WINS = BoardPatterns.PATTERN_MODE_LIST[(int)pattern];
        ROOM_COLLECTION_ITEM_COUNT = 0;
        POWERUP_HIDDEN_USE = new bool[2];
	}

	/// <summary>
	/// A 4x4 board with no free mark and four headers. HEADER_COLORS is given four entries to match
	/// the four headers that indexFor can return. The collection count comes from the nested
	/// PetsRock picture list.
	/// </summary>
	private static void setPetsRockGame(){
        room = Room.PetsRock;

		BOARD_WIDTH = 4;
		BOARD_HEIGHT = 4;
		NUMBER_RANGE = 15;
		FREE_MARKS.Clear();
        EXTRA_FREE_HIDDEN_MARKS = 0;
        COIN_SQUARE_COUNT = new int[]{2,2,2,2};
        CHEST_SQUARE_COUNT = new int[] { 1, 1, 1, 1 };
		HEADERS = new string[]{"R", "O", "C", "K"};
		HEADER_COLORS = new Color[]{ new Color(64f/255, 79f/255, 227f/255), new Color(219f/255, 33f/255, 43f/255), new Color(64f/255, 79f/255, 227f/255), new Color(219f/255, 33f/255, 43f/255) };

		BALLS_CALLED_AT_ONCE = 1;
        BALLS_PACKAGE_AVAILABLE = true;
		BALLS_PACKAGE_SIZE = 5;
		BALLS_CALL_COUNT_MIN = 47;
		BALLS_CALL_COUNT_MAX = 47;
		JACKPOT_BALLS_AVAILABLE = true;

		setPetsRockPayout();

        POWERUP_USE_LIMITS = new int[] { 2, 2, 2, 2, 1, 0, 0 };
        POWERUP_HIDDEN_USE = new bool[2];
        POWERUP_COOLDOWN = 7f;

		BoardPatterns.WINS = BoardPatterns.SMALL_BOARD_COVER_ALL;
        ROOM_COLLECTION_ITEM_COUNT = GameRoom.PetsRock.PICTURES.Length;
		Economy.chestDistItemsRate = 0;
	}

	/// <summary>
	/// For example, a bingo at 18 balls walks past 15, 16 and 17, stops at index 3 (18) and pays 10
	/// times the card cost. Any count from 45 to 1000 lands on a zero multiplier.
	/// </summary>
	private static void setPetsRockPayout(){
		PAYOUT_COIN = 60;
		PAYOUT_RANGE = new int[]{15, 16, 17, 18, 19, 24, 29, 34, 44, 47, 1000};
		PAYOUT_MULTS = new decimal[]{50, 25, 15, 10, 5, 4, 3, 2, 1, 0, 0};
	}

	/// <summary>
	/// Calls five balls at once for a fixed 35 balls, and has no ball packages or jackpot balls.
	/// </summary>
	private static void setDraw5Game(){
        room = Room.Draw5;

        BOARD_WIDTH = 5;
        BOARD_HEIGHT = 5;
        NUMBER_RANGE = 15;
        FREE_MARKS.Clear();
        EXTRA_FREE_HIDDEN_MARKS = 0;
        COIN_SQUARE_COUNT = new int[] { 2, 1, 1, 1 };
        CHEST_SQUARE_COUNT = new int[] { 1, 2, 1, 2 };
        HEADERS = new string[]{"B", "I", "N", "G", "O"};
        HEADER_COLORS = new Color[]{ new Color(219f / 255, 33f / 255, 43f / 255), new Color(222f / 255, 138f / 255, 48f / 255), new Color(35f / 255, 204f / 255, 21f / 255), new Color(64f / 255, 79f / 255, 227f / 255), new Color(146f / 255, 0, 218f / 255) };

		BALLS_CALLED_AT_ONCE = 5;
        BALLS_PACKAGE_AVAILABLE = false;
		BALLS_PACKAGE_SIZE = 5;
		BALLS_CALL_COUNT_MIN = 35;
		BALLS_CALL_COUNT_MAX = 35;
		JACKPOT_BALLS_AVAILABLE = false;

        BoardPatterns.WINS = BoardPatterns.STANDARD_BINGO_SET;
        ROOM_COLLECTION_ITEM_COUNT = 0;
	}

	/// <summary>
	/// A 5x4 board with a 12-number range per column, which gives 60 numbers in total.
	/// </summary>
	private static void setGiftGame(){
        room = Room.Gift;

		BOARD_WIDTH = 5;
		BOARD_HEIGHT = 4;
		NUMBER_RANGE = 12;
		FREE_MARKS.Clear();
        EXTRA_FREE_HIDDEN_MARKS = 0;
        COIN_SQUARE_COUNT = new int[4];
        CHEST_SQUARE_COUNT = new int[4];
		HEADERS = new string[]{"G", "I", "F", "T", "S"};
		HEADER_COLORS = new Color[]{ new Color(219f/255, 33f/255, 43f/255), new Color(222f/255, 138f/255, 48f/255), new Color(35f/255, 204f/255, 21f/255), new Color(64f/255, 79f/255, 227f/255), new Color(146f/255, 0, 218f/255) };

		BALLS_CALLED_AT_ONCE = 1;
        BALLS_PACKAGE_AVAILABLE = false;
		BALLS_PACKAGE_SIZE = 5;
		BALLS_CALL_COUNT_MIN = 30;
		BALLS_CALL_COUNT_MAX = 34;
		JACKPOT_BALLS_AVAILABLE = false;

		BoardPatterns.WINS = BoardPatterns.GIFT_SET;
        ROOM_COLLECTION_ITEM_COUNT = 0;
	}

	private static void setValentineGame(){
        room = Room.Valentine;

		BOARD_WIDTH = 5;
		BOARD_HEIGHT = 5;
		NUMBER_RANGE = 15;
		FREE_MARKS.Clear();
        EXTRA_FREE_HIDDEN_MARKS = 0;
        COIN_SQUARE_COUNT = new int[4];
        CHEST_SQUARE_COUNT = new int[4];
		HEADERS = new string[]{"H", "E", "A", "R", "T"};
		HEADER_COLORS = new Color[]{ new Color(219f/255, 33f/255, 43f/255), new Color(222f/255, 138f/255, 48f/255), new Color(35f/255, 204f/255, 21f/255), new Color(64f/255, 79f/255, 227f/255), new Color(146f/255, 0, 218f/255) };

		BALLS_CALLED_AT_ONCE = 1;
        BALLS_PACKAGE_AVAILABLE = false;
		BALLS_PACKAGE_SIZE = 5;
		BALLS_CALL_COUNT_MIN = 28;
		BALLS_CALL_COUNT_MAX = 32;
		JACKPOT_BALLS_AVAILABLE = false;

		BoardPatterns.WINS = BoardPatterns.VALENTINE_SET;
        ROOM_COLLECTION_ITEM_COUNT = 0;
	}

	private static void setPotOfGoldGame(){
        room = Room.PotOfGold;

		BOARD_WIDTH = 5;
		BOARD_HEIGHT = 5;
		NUMBER_RANGE = 15;
		FREE_MARKS.Clear();
        FREE_MARKS.Add(13);
        EXTRA_FREE_HIDDEN_MARKS = 0;
        COIN_SQUARE_COUNT = new int[4];
        CHEST_SQUARE_COUNT = new int[4];
		HEADERS = new string[]{"L", "U", "C", "K", "Y"};
		HEADER_COLORS = new Color[]{ new Color(219f/255, 33f/255, 43f/255), new Color(222f/255, 138f/255, 48f/255), new Color(35f/255, 204f/255, 21f/255), new Color(64f/255, 79f/255, 227f/255), new Color(146f/255, 0, 218f/255) };

		BALLS_CALLED_AT_ONCE = 1;
        BALLS_PACKAGE_AVAILABLE = false;
		BALLS_PACKAGE_SIZE = 5;
		BALLS_CALL_COUNT_MIN = 33;
		BALLS_CALL_COUNT_MAX = 38;
		JACKPOT_BALLS_AVAILABLE = false;

		BoardPatterns.WINS = BoardPatterns.STANDARD_BINGO_SET;
        ROOM_COLLECTION_ITEM_COUNT = 0;
	}

	/// <summary>
	/// Uses a fixed 32 calls and a second power-up limit of zero. The collection count comes from
	/// the nested HighStakes item list.
	/// </summary>
	private static void setHighStakesGame(){
        room = Room.HighStakes;

		BOARD_WIDTH = 5;
		BOARD_HEIGHT = 5;
		NUMBER_RANGE = 15;
		FREE_MARKS.Clear();
        FREE_MARKS.Add(13);
        EXTRA_FREE_HIDDEN_MARKS = 0;
        COIN_SQUARE_COUNT = new int[] { 1, 1, 1, 1 };
        CHEST_SQUARE_COUNT = new int[] { 2, 2, 2, 2 };
        HEADERS = new string[] { "B", "I", "N", "G", "O" };
        HEADER_COLORS = new Color[] { new Color(219f / 255, 33f / 255, 43f / 255), new Color(222f / 255, 138f / 255, 48f / 255), new Color(35f / 255, 204f / 255, 21f / 255), new Color(64f / 255, 79f / 255, 227f / 255), new Color(146f / 255, 0, 218f / 255) };

		BALLS_CALLED_AT_ONCE = 1;
        BALLS_PACKAGE_AVAILABLE = true;
		BALLS_PACKAGE_SIZE = 5;
		BALLS_CALL_COUNT_MIN = 32;
		BALLS_CALL_COUNT_MAX = 32;
		JACKPOT_BALLS_AVAILABLE = true;

		setHighStakesPayout();

        POWERUP_USE_LIMITS = new int[] { 2, 0, 2, 2, 1, 0, 0 };
        POWERUP_HIDDEN_USE = new bool[2];
        POWERUP_COOLDOWN = 7f;

		BoardPatterns.WINS = BoardPatterns.HIGH_STAKES_SET;
        ROOM_COLLECTION_ITEM_COUNT = GameRoom.HighStakes.ITEMS.Length;
		Economy.chestDistItemsRate = 0;
	}

	/// <summary>
	/// For example, a bingo on the 6th ball walks past 4 and 5 and stops at index 2, which pays 100
	/// times the card cost. From 33 balls on, the multiplier is zero.
	/// </summary>
	private static void setHighStakesPayout(){
		PAYOUT_COIN = 80;
		PAYOUT_RANGE = new int[]{4, 5, 6, 7, 8, 9, 10, 11, 13, 16, 19, 24, 28, 32, 37, 1000};
		PAYOUT_MULTS = new decimal[]{500, 250, 100, 75, 50, 25, 15, 10, 5, 4, 3, 2, 1, 0,0,0};
	}

	/// <summary>
	/// One simulated tournament participant. The real player is also wrapped in one, with id -1.
	/// Its score and bingos are totals summed over its boards and rebuilt from scratch on every
	/// update.
	/// </summary>
	private class TourneyPlayer : IComparable{
		public int id;
		public int score;
		public int bingos;
		public int charges;
		public List<TourneyBoard> boards = new List<TourneyBoard>();
		/// <summary>
		/// Remaining uses per power-up type, indexed by the Powerup.Type value. The last three
		/// entries start at zero, so opponents cannot roll those types.
		/// </summary>
		public int[] powerupsLeft = new int[]{2, 2, 2, 2, 0, 0, 0};
		public DateTime lastUsed = DateTime.MinValue;

		/// <summary>
		/// The board subclass depends on the static tournamentType, so that value must already be
		/// set when players are built. isPlayerBoard is passed only to LoteriaBoard. Any type
		/// without a special board gets a plain TourneyBoard.
		/// </summary>
		public TourneyPlayer(int i, int numBoards, bool isPlayerBoard = false){
			id = i;
			score = 0;
			bingos = 0;
			for(int j = 0; j < numBoards; j++){
				TourneyBoard board = null;
				if(GameRoom.tournamentType == TournamentType.TowerFall)
					board = new TowerFallBoard();
                if (GameRoom.tournamentType == TournamentType.WaterWell)
                    board = new WaterWellBoard();
				if(GameRoom.tournamentType == TournamentType.Loteria)
					board = new LoteriaBoard(isPlayerBoard);
				if(GameRoom.tournamentType == TournamentType.Turkey)
					board = new TurkeyBoard();
				if(GameRoom.tournamentType == TournamentType.BirthdayParty)
					board = new BirthdayPartyBoard();
				
				if(board == null)
					board = new TourneyBoard();
				boards.Add(board);
			}
		}

		/// <summary>
		/// Sorts by higher score first. For equal scores it sorts by lower id, so the player (id
		/// -1) ranks ahead of any opponent with the same score. For example, with this.score = 10
		/// and the other's score = 12, the result is 12 - 10 = 2, which puts this player after the
		/// other.
		/// </summary>
		public int CompareTo(object obj) {
			if(((TourneyPlayer)obj).score == score)
				return id - ((TourneyPlayer)obj).id;

			return ((TourneyPlayer)obj).score - score;
		}

		/// <summary>
		/// Only the first four boards can earn a power-up charge. Hidden boards are stored from
		/// index 4 onward by initTournamentSystem. Once three charges have built up, a power-up
		/// fires right away.
		/// </summary>
		public void ballCalled(int number){
			score = 0;
			bingos = 0;
			for(int i = 0; i < boards.Count; i++){
				if(boards[i].ballCalled(number) && i < 4)
					chargePowerup();
				score += boards[i].score();
				bingos += boards[i].numBingos;
			}
			
			if(charges >= 3)
				usePowerup();
		}

	    /// <summary>
	    /// The player's path: marks a single board and then rebuilds the totals. It does not charge
	    /// any power-ups.
	    /// </summary>
	    public void boardMarked(int boardNum, int number)
	    {
	        score = 0;
	        bingos = 0;
	        boards[boardNum].ballCalled(number);
            foreach (TourneyBoard board in boards)
            {
                score += board.score();
                bingos += board.numBingos;
            }
	    }

	    /// <summary>
	    /// A charge counts only if the current tournament type's cooldown has passed since the last
	    /// use. lastUsed starts at DateTime.MinValue, so the first charge always counts. For
	    /// example, in Loteria a charge 5 seconds after a use is dropped because the cooldown is 8
	    /// seconds.
	    /// </summary>
	    private void chargePowerup(){
			double elapsedSeconds = DateTime.Now.Subtract(lastUsed).TotalSeconds;
			if(elapsedSeconds < tournamentOpponentPowerupCooldowns[(int)tournamentType])
				return;
			
			charges++;
		}

		/// <summary>
		/// Only the two daub types change boards and totals; any other rolled type just uses up a
		/// count. In every case the charges reset to zero and the cooldown clock restarts.
		/// </summary>
		private void usePowerup(){
			Powerup.Type type = rollNextPowerup();
			
			int daubcount = 0;
			
			if(type == Powerup.Type.FREE_DAUB)
				daubcount = 1;
			if(type == Powerup.Type.FREE_DAUB_X2)
				daubcount = 2;
			
			if(daubcount > 0){
				score = 0;
				bingos = 0;
				for(int a = 0; a < boards.Count; a++){
					if(a < 4)
						boards[a].freeDaubs(daubcount);
					score += boards[a].score();
					bingos += boards[a].numBingos;
				}
			}
			
			// Uses the enum value as the index, the same indexing that rollNextPowerup uses when
			// it checks counts.
			powerupsLeft[(int)type]--;
			charges = 0;
			lastUsed = DateTime.Now;
		}

		/// <summary>
		/// Builds a RandomSet from only the types that still have uses left, each added with its
		/// Economy rate. If every count is used up, it returns FREE_DAUB instead of rolling an
		/// empty set.
		/// </summary>
		private Powerup.Type rollNextPowerup(){
			RandomSet rs = new RandomSet();
			
			if(powerupsLeft[0] > 0)
				rs.add((int)Powerup.Type.FREE_DAUB, Economy.powerPackDaubRate);

			if(powerupsLeft[1] > 0)
				rs.add((int)Powerup.Type.FREE_DAUB_X2, Economy.powerPackDoubleDaubRate);

			if(powerupsLeft[2] > 0)
				rs.add((int)Powerup.Type.COIN_SQUARE, Economy.powerPackCoinSquareRate);

			if(powerupsLeft[3] > 0)
				rs.add((int)Powerup.Type.TREASURE_CHEST, Economy.powerPackChestSquareRate);

			if(powerupsLeft[4] > 0)
				rs.add((int)Powerup.Type.PAYOUT_X2, Economy.powerPackDoublePayoutRate);

			if(powerupsLeft[6] > 0)
				rs.add((int)Powerup.Type.INSTANT_WIN, Economy.powerPackInstantWinRate);

			if(rs.count() > 0)
				return (Powerup.Type)rs.roll();
			else
				return Powerup.Type.FREE_DAUB;
		}

		/// <summary>
		/// initTournamentSystem calls this for TowerFall opponents, so each of them starts with one
		/// free daub on its first four boards.
		/// </summary>
		public void freeDaubAllBoards(int daubcount){
			for(int a = 0; a < boards.Count; a++){
				if(a < 4)
					boards[a].freeDaubs(daubcount); // assuming first 4 boards are not hidden
			}
		}
	}

    /// <summary>
    /// Tracks the Pets Rock collection. The room level is stored in PlayerPrefs under the
    /// collection name, and item counts are read from the player's properties.
    /// </summary>
    public class PetsRock
    {
		private static Player player;
        public static string COLLECTION_NAME = "Pets Rock";
		public static string[] PICTURES = { "Frank Sinatra", "Elvis Presley", "The Beatles", "Bob Dylan", "Eric Clapton", "Bruce Springsteen", "ABBA", "Ray Charles", "Louis Armstrong", "Chuck Berry", "Michael Jackson", "Rolling Stones" };
		private static bool initialized = false;
		
		/// <summary>
		/// Starts at 1 but is replaced by the stored value in init, and that stored value is 0 when
		/// no key exists yet.
		/// </summary>
		private static int roomLevel = 1;
		public static int RoomLevel { get { return roomLevel; } }
		
		/// <summary>
		/// Loads lazily and only once. Every public method calls it first, so player and roomLevel
		/// are set before they are used.
		/// </summary>
		public static void init(){
			if(initialized)
				return;
			
			player = App.Player;
			
			if(!PlayerPrefs.HasKey(COLLECTION_NAME))
				PlayerPrefs.SetInt(COLLECTION_NAME, 0);
			roomLevel = PlayerPrefs.GetInt(COLLECTION_NAME);
			
			initialized = true;
		}

		/// <summary>
		/// When boardCount is no larger than the 12 pictures, each chosen picture is removed from
		/// the pool, so all names are distinct; for example, 4 boards get 4 different pictures.
		/// When boardCount is larger, the pool is never reduced and repeats are allowed.
		/// </summary>
		public static List<string> rollPictures(int boardCount){
			init();
			
			List<string> pictures = new List<string>();
			List<string> locations = new List<string>();
			foreach(string loc in PICTURES)
				locations.Add(loc);
			
			for(int i = 0; i < boardCount; i++){
				int index = UnityEngine.Random.Range(0, locations.Count);
				if(boardCount <= PICTURES.Length){
					while(pictures.Contains(locations[index]))
						index = UnityEngine.Random.Range(0, locations.Count);
					
				}
				pictures.Add(locations[index]);
				
				if(boardCount <= PICTURES.Length)
					locations.RemoveAt(index);
			}
			
			return pictures;
		}
		
		public static void gainPicture(string name){
			init();
			player.Properties.PurchasedLOMHSItem(name, COLLECTION_NAME);
		}
		
		/// <summary>
		/// Levels up only if every picture's count is at least roomLevel + 1; for example, at level
		/// 0 every picture must be owned at least once. Progress is reset only below level 2. Once
		/// roomLevel is past 2, this returns false.
		/// </summary>
		public static bool checkRoomLevel(){
			init();
			
			if(roomLevel > 2)
				return false;
			
			foreach(string name in PICTURES){
				if(player.Properties.HasCollectionItem(name) < roomLevel + 1)
					return false;
			}
			
			//reset progress
			if(roomLevel < 2){
				player.Properties.ResetItemsByLocation(COLLECTION_NAME);
			}
			
			roomLevel ++;
			
			// Level 3 is kept in memory only and is never written back, so the stored value stays
			// at 2.
			if(roomLevel < 3)
				PlayerPrefs.SetInt(COLLECTION_NAME, roomLevel);
			
			return true;
		}
		
		/// <summary>
		/// Reads the current called count, not a value passed in, and steps down through bands; for
		/// example, 18 balls is below 21 but not below 17, so it returns 5. From 41 balls on, the
		/// result is negative.
		/// </summary>
		public static int getPayoutMultiplier(){
			int calledBalls = Balls.getInstance().getCalledCount();
			
			if(calledBalls < 11)
				return 10;
			else if(calledBalls < 17)
				return 7;
			else if(calledBalls < 21)
				return 5;
			else if(calledBalls < 25)
				return 3;
			else if(calledBalls < 31)
				return 2;
			else if(calledBalls < 36)
				return 1;
			else if(calledBalls < 41)
				return 0;
			else // 41 - 47 balls called
				return -1;
		}
    }

    /// <summary>
    /// Works like PetsRock, but its level starts at 0, there are 12 items, and the level is saved
    /// to disk right away.
    /// </summary>
    public class HighStakes
    {
		private static Player player;
        public static string COLLECTION_NAME = "High Stakes";
		public static string[] ITEMS = { "Ace", "Martini Glass", "Poker Chip", "Slot Machine", "Magician", "Showgirl", "Dice", "Roulette Wheel", "Fountain", "Dollar Sign", "Silver Case", "Jackpot Sign" };
		private static bool initialized = false;
		
		private static int collectionLevel = 0;
		public static int CollectionLevel { get { return collectionLevel; } }
		
		public static void init(){
            if (initialized)
                return;
			
			player = App.Player;
			
			if(!PlayerPrefs.HasKey(COLLECTION_NAME))
				PlayerPrefs.SetInt(COLLECTION_NAME, 0);
			
			collectionLevel = PlayerPrefs.GetInt(COLLECTION_NAME);

            initialized = true;
		}
		
		/// <summary>
		/// patternNum indexes ITEMS directly, so it must be between 0 and 11. The result is always
		/// true.
		/// </summary>
		public static bool gainItem(int patternNum){
			string name = ITEMS[patternNum];
			init();

			player.Properties.PurchasedLOMHSItem(name, COLLECTION_NAME);
			
			return true;
		}
		
		/// <summary>
		/// Each item's count must be at least collectionLevel + 1. Progress is reset only below
		/// level 2. At level 3 or higher it returns false, and level 3 itself is never persisted.
		/// </summary>
		public static bool checkCollectionLevel(){
			init();
			
			if(collectionLevel >= 3)
				return false;
			
			foreach(string name in ITEMS){
				if(player.Properties.HasCollectionItem(name) < collectionLevel + 1)
					return false;
			}
			
			//reset progress
			if(collectionLevel < 2){
				player.Properties.ResetItemsByLocation(COLLECTION_NAME);
			}
			
			collectionLevel ++;
			
			if(collectionLevel < 3){
				PlayerPrefs.SetInt(COLLECTION_NAME, collectionLevel);
				PlayerPrefs.Save();
			}
			
			return true;
		}
    }

	
	/// <summary>
	/// The order matters: tournamentMinPlayers and tournamentOpponentPowerupCooldowns are indexed
	/// by the cast of this enum.
	/// </summary>
	public enum TournamentType{
		MultiBingo,    TowerFall,    WaterWell,    Loteria, Turkey, BirthdayParty
		
	}
	public static TournamentType tournamentType = TournamentType.MultiBingo;

	/// <summary>
	/// For example, Loteria (index 3) gives 35 minimum players and an 8-second opponent cooldown.
	/// </summary>
	public static int[] tournamentMinPlayers = {30, 30, 30, 35, 40, 40};
	public static float[] tournamentOpponentPowerupCooldowns = {8, 9, 9, 8, 8, 8};

	/// <summary>
	/// The list always holds exactly this many entries after initTournamentSystem, and
	/// updateTourneyTable loops to this count.
	/// </summary>
	public static int tournamentTotalPlayers = 35;
	private static List<TourneyPlayer> tournamentPlayers = new List<TourneyPlayer>();
	private static TourneyPlayer tournamentPlayer;
	/// <summary>
	/// The payout multipliers by finishing place, for places 1 to 6. Any lower place pays nothing.
	/// </summary>
	public static int[] tournamentPayoutMults = { 10, 6, 4, 3, 2, 1 };

	public static int playerPlace = 1;
	public static int playerWinnings = 0;

	public static int totalBoards = 0;
	/// <summary>
	/// Derived from the total board count across all players in initTournamentSystem.
	/// </summary>
	public static int availableBingos = 0;

	public static string[] tournamentItems = {"towerFall_dragon1", "towerFall_dragon2", "towerFall_dragon3", "towerFall_dragon4", "towerFall_dragon5"};


	/// <summary>
	/// Event state: eventBoardMarked rebuilds eventScore and eventBingos, and eventBingoPrev keeps
	/// the previous total so a new bingo can be detected.
	/// </summary>
	public static List<TourneyBoard> eventBoards = new List<TourneyBoard>();
	public static int eventScore = 0;
	public static int eventBingos = 0;
	public static int eventBingoPrev = 0;
	
	private static System.Random rand = new System.Random();
	
    /// <summary>
    /// Finds the first range entry that is greater than or equal to the ball count. For example,
    /// with the default tables, 23 balls passes 10, 15 and 20, stops at 25 (index 3), and pays 15
    /// times the card cost.
    /// </summary>
    public static int getBingoPayout(int ballscalled, int cardcost) {
        int index = 0;
        while(ballscalled > PAYOUT_RANGE[index])
            ++index;
        return (int)(PAYOUT_MULTS[index] * cardcost);
    }

	
/*******
 * Tournament Functions
 *******/

	public static void initTournamentSystem()
	{
        // Rebuilds the whole field: the player first, then tournamentTotalPlayers - 1 opponents.
        // The player's boards are filled from the game's real boards, everything is sorted, the
        // bingo budget is computed, and the first table refresh runs without the multi-bingo UI.
        tournamentPlayers.Clear();

		RandomSet boardCountRand = new RandomSet();
		boardCountRand.replacement = true;
		// One RandomSet is rolled once per opponent. Each add pairs a board count with a number,
		// and both event tables add up to 100. Other tournament types get a single entry equal to
		// the player's board count.
		if(tournamentType == TournamentType.Loteria){
			boardCountRand.add(1, 10);
			boardCountRand.add(2, 20);
			boardCountRand.add(3, 25);
			boardCountRand.add(4, 30);
			
			boardCountRand.add(10, 8);
			boardCountRand.add(25, 4);
			boardCountRand.add(50, 2);
			boardCountRand.add(100, 1);
		} else if(tournamentType == TournamentType.Turkey || tournamentType == TournamentType.BirthdayParty){
			boardCountRand.add(1, 5);
			boardCountRand.add(2, 10);
			boardCountRand.add(3, 15);
			boardCountRand.add(4, 70);
			
		} else {
			// normal boardcount, no random
			boardCountRand.add(Game.getInstance().getBoardCount(), 1);
		}

		// add player


        tournamentPlayers.Add(new TourneyPlayer(-1, Game.getInstance().getBoardCount() + Game.getInstance().getNumberOfHiddenBoards(), true));

		
		
		// Opponents get ids from 0 upward. Before sorting, opponent i sits at list index i + 1
		// behind the player, which is why TowerFall daubs tournamentPlayers[i + 1].
		for(int i = 0; i < tournamentTotalPlayers-1; i++){
			tournamentPlayers.Add(new TourneyPlayer(i, boardCountRand.roll()));
			
			if(tournamentType == TournamentType.TowerFall)
				tournamentPlayers[i + 1].freeDaubAllBoards(1);
		}
		
		// Index 0 is still the player here because sorting happens only later.
		tournamentPlayer = tournamentPlayers[0];
	    for (int i = 0; i < Game.getInstance().getBoardCount(); i++)
	    {
	        Board b = Game.getInstance().getBoardAtIndex(i);
	        tournamentPlayer.boards[i].setBoard(b.getTourneyRepresentation(), b.getTourneyBonuses());
	    }
        // Hidden boards are copied into slots from index 4 onward, after the visible ones. This
        // matches the i < 4 checks that keep hidden boards out of charging and free daubs.
        for (int i = 0; i < Game.getInstance().getNumberOfHiddenBoards(); i++)
        {
            HiddenBoard b = Game.getInstance().getHiddenBoards()[i];
            tournamentPlayer.boards[i+4].setBoard(b.getTourneyRepresentation());
        }


		tournamentPlayers.Sort();

		// For example, 140 boards in total gives 35 available bingos, or 49 in Turkey (35%) and
		// 175 in BirthdayParty (125%).
		totalBoards = 0;
		foreach(TourneyPlayer tp in tournamentPlayers)
			totalBoards += tp.boards.Count;
		availableBingos = totalBoards / 4;
		if(tournamentType == TournamentType.Turkey)
			availableBingos = (int)(totalBoards * (0.35f));
		if(tournamentType == TournamentType.BirthdayParty)
			availableBingos = (int)(totalBoards * (1.25f));

		playerPlace = 1;
		playerWinnings = 0;

		updateTourneyTable(false);
	}

	public static void calledTournamentBall(int number)
	{
		// Returns with no update when a ball package has been bought.
		if (VFX_Manager.Instance.ballPackageBought)
			return;
		
		// Updates opponents only. The player's own boards change through
		// playerPlayedTournamentBall when a number is marked.
		foreach(TourneyPlayer tp in tournamentPlayers){
			if(tp != tournamentPlayer)
				tp.ballCalled(number);
		}
		
		tournamentPlayers.Sort();

		updateTourneyTable();
	}

    /// <summary>
    /// Each mark changes the player's total, so the field is sorted again before the table is
    /// redrawn.
    /// </summary>
    public static void playerPlayedTournamentBall(int boardNum, int number)
    {
        // make the gameroom change
        tournamentPlayer.boardMarked(boardNum, number);

        tournamentPlayers.Sort();

        // make the UI change
        updateTourneyTable();
    }

	/// <summary>
	/// The place comes from the current sort order, so the last ball and mark must already have
	/// been processed.
	/// </summary>
	public static void finishTournament()
	{
		int index = tournamentPlayers.IndexOf(tournamentPlayer);
		playerPlace = index+1;
		playerWinnings = getTournamentPayout(index);
	}

	public static int getBingosInTournament()
	{
		return tournamentPlayer.bingos;
	}

	/// <summary>
	/// For example, first place (index 0) with a card cost of 10 and 4 boards pays 10 * 10 * 4 =
	/// 400.
	/// </summary>
	public static int getTournamentPayout(int index)
	{
		if(index < tournamentPayoutMults.Length)
			return tournamentPayoutMults[index] * Game.getInstance().getCardCost() * Game.getInstance().getBoardCount();
		else
			return 0;
	}

	/// <summary>
	/// The list returned is the board's own list, not a copy.
	/// </summary>
	public static List<int> getTourneyBoardBingoIndexes(int boardNum)
	{
		return tournamentPlayer.boards[boardNum].bingoIndexes;
	}
	
	
	public static TourneyBoard getTourneyBoard(int boardNum){
		return tournamentPlayer.boards[boardNum];
	}
	
	

    /// <summary>
    /// Shows three consecutive ranks around the player. At the top that is ranks 1 to 3, and at the
    /// bottom it is the last three. Otherwise it is the ranks just above and below; for example, a
    /// player at index 10 shows ranks 10, 11 and 12, with rank 11 highlighted.
    /// </summary>
    private static void updateTourneyTable(bool updateMultiBingoUI = true)
    {
        int playerIndex = 0;
        for (int i = 0; i < tournamentTotalPlayers; i++)
        {
            TourneyPlayer tp = tournamentPlayers[i];
            if (tp == tournamentPlayer)
            {
                playerIndex = i;
                break;
            }
        }

        int[] ranks = new int[3];
        int center = 1;

        if (playerIndex <= 0)
        {
            ranks[0] = playerIndex;
            ranks[1] = 1;
            ranks[2] = 2;
        }
        else if (playerIndex >= tournamentTotalPlayers - 1)
        {
            ranks[0] = playerIndex - 2;
            ranks[1] = playerIndex - 1;
            ranks[2] = playerIndex;
        }
        else
        {
            ranks[0] = playerIndex - 1;
            ranks[1] = playerIndex;
            ranks[2] = playerIndex + 1;
        }

        Game.getInstance().tournamentUI.updateTournamentPlayersUI(
            ranks[0] + 1, tournamentPlayers[ranks[0]].score, ranks[0] == playerIndex,
            ranks[1] + 1, tournamentPlayers[ranks[1]].score, ranks[1] == playerIndex,
            ranks[2] + 1, tournamentPlayers[ranks[2]].score, ranks[2] == playerIndex
        );

        // The multi-bingo panel is refreshed only for MultiBingo tournaments when the panel
        // exists, and never during initialisation.
        if (updateMultiBingoUI && Game.getInstance().multiBingoUI && tournamentType == TournamentType.MultiBingo)
        {
            Game.getInstance().multiBingoUI.updateMultiBingoUI();
        }
    }

    private static void updateTourneyTableOld()
    {
        int playerCount = 10;
        int[] playerId = new int[playerCount];
        int[] playerScores = new int[playerCount];

        string outputString = ">>>  ";

        bool playerOnList = false;
        for (int i = 0; i < playerCount; i++)
        {
            TourneyPlayer tp = tournamentPlayers[i];
            playerId[i] = tp.id + 1;
            playerScores[i] = tp.score;

            if (tp == tournamentPlayer)
            {
                outputString += "--> " + playerScores[i] + "-" + tp.bingos + " <--     ";
                playerOnList = true;
            }
            else
                outputString += "p" + playerId[i] + ": " + playerScores[i] + "-" + tp.bingos + "     ";
        }
        if (!playerOnList)
            outputString += "   (( " + tournamentPlayer.score + "-" + tournamentPlayer.bingos + " ))";
    }

    /// <summary>
    /// Works the same way as PetsRock.rollPictures over the five tournament items: the items are
    /// distinct when boardCount is at most 5, and repeats are allowed above that.
    /// </summary>
    public static List<string> rollTournamentItems(int boardCount)
    {
        List<string> items = new List<string>();

        List<string> priceItems = new List<string>();
        foreach (string item in tournamentItems)
            priceItems.Add(item);

        for (int i = 0; i < boardCount; i++)
        {

            int index = UnityEngine.Random.Range(0, priceItems.Count);
            if (boardCount <= tournamentItems.Length)
            {
                while (items.Contains(priceItems[index]))
                    index = UnityEngine.Random.Range(0, priceItems.Count);

            }
            items.Add(priceItems[index]);

            if (boardCount <= tournamentItems.Length)
                priceItems.RemoveAt(index);
        }

        return items;
    }

    /// <summary>
    /// Builds on setStandardGame and turns off ball packages and jackpot balls. tournamentType has
    /// to be set here, before initTournamentSystem builds players.
    /// </summary>
    private static void setTournamentGame()
    {
        setStandardGame();

        BALLS_CALL_COUNT_MIN = 31;
        BALLS_CALL_COUNT_MAX = 35;

        POWERUP_USE_LIMITS = new int[] { 2, 2, 2, 2, 0, 0, 0 };
        POWERUP_HIDDEN_USE = new bool[2];
        POWERUP_COOLDOWN = 13f;

        PLAYERS_COUNT = 30;
        SEARCH_PLAYERS_INTERVAL_MAX = 2.5f;

        BALLS_PACKAGE_AVAILABLE = false;
        JACKPOT_BALLS_AVAILABLE = false;

        room = Room.Tournament;

	    tournamentType = TournamentType.MultiBingo;
    }

    /// <summary>
    /// A 5x6 board with no free marks and 48 to 51 calls, and its own win set. The standard colors
    /// and counts are kept.
    /// </summary>
    public static void setTowerFallGame()
	{
		setStandardGame();

		BOARD_HEIGHT = 6;
		FREE_MARKS.Clear();
        EXTRA_FREE_HIDDEN_MARKS = 0;
		HEADERS = new string[]{"T", "O", "W", "E", "R"};
		
		BALLS_CALL_COUNT_MIN = 48;
		BALLS_CALL_COUNT_MAX = 51;

		PLAYERS_COUNT = 30;
		SEARCH_PLAYERS_INTERVAL_MAX = 2.5f;
		
		BoardPatterns.WINS = BoardPatterns.TOWER_FALL_SET;

		POWERUP_USE_LIMITS = new int[]{2,2,2,2,0,0,0};
        POWERUP_HIDDEN_USE = new bool[2];
		POWERUP_COOLDOWN = 9f;

		BALLS_PACKAGE_AVAILABLE = false;
		JACKPOT_BALLS_AVAILABLE = false;

		room = Room.TowerFall;

		tournamentType = TournamentType.TowerFall;
	}

    /// <summary>
    /// Keeps the standard 5x5 size and win set, but removes the free mark and uses 30 to 33 calls.
    /// </summary>
    public static void setWaterWellGame()
    {
        setStandardGame();

        FREE_MARKS.Clear();
        EXTRA_FREE_HIDDEN_MARKS = 0;
        HEADERS = new string[] { "W", "A", "T", "E", "R" };

        BALLS_CALL_COUNT_MIN = 30;
        BALLS_CALL_COUNT_MAX = 33;

        PLAYERS_COUNT = 30;
        SEARCH_PLAYERS_INTERVAL_MAX = 2.5f;

        POWERUP_USE_LIMITS = new int[] { 2, 2, 2, 2, 0, 0, 0 };
        POWERUP_HIDDEN_USE = new bool[2];
        POWERUP_COOLDOWN = 9f;

        BALLS_PACKAGE_AVAILABLE = false;
        JACKPOT_BALLS_AVAILABLE = false;

        room = Room.WaterWell;

        tournamentType = TournamentType.WaterWell;
    }

	/// <summary>
	/// A single column of 16 with a range of 54, so NUMBERS is 54 and a fixed 54 calls covers every
	/// number. Four headers are enough because indexFor maps all of them to column 0.
	/// </summary>
	public static void setLoteriaGame()
	{
		setStandardGame();
		
		BOARD_WIDTH = 1;
		BOARD_HEIGHT = 16;
		NUMBER_RANGE = 54;
		FREE_MARKS.Clear();
        EXTRA_FREE_HIDDEN_MARKS = 0;
		HEADERS = new string[]{"L", "O", "T", "E"};
		
		BALLS_CALL_COUNT_MIN = 54;
		BALLS_CALL_COUNT_MAX = 54;
		
		PLAYERS_COUNT = 35;
		SEARCH_PLAYERS_INTERVAL_MAX = 2.5f;
		
		BoardPatterns.WINS = BoardPatterns.LOTERIA_SET;

		POWERUP_USE_LIMITS = new int[]{2,2,2,2,0,0,0};
        POWERUP_HIDDEN_USE = new bool[2];
		POWERUP_COOLDOWN = 9f;

		BALLS_PACKAGE_AVAILABLE = false;
		JACKPOT_BALLS_AVAILABLE = false;

		room = Room.Loteria;
		
		tournamentType = TournamentType.Loteria;
	}

	/// <summary>
	/// A call count of 75 equals NUMBERS (15 * 5), so every number is called in a cover-all game.
	/// The player-search interval is shorter than in the other rooms.
	/// </summary>
	public static void setTurkeyGame()
	{
		setStandardGame();

		FREE_MARKS.Clear();
        EXTRA_FREE_HIDDEN_MARKS = 0;
		HEADERS = new string[]{"B", "I", "N", "G", "O"};
		
		BALLS_CALL_COUNT_MIN = 75;
		BALLS_CALL_COUNT_MAX = 75;

		PLAYERS_COUNT = 40;
		SEARCH_PLAYERS_INTERVAL_MAX = 1.75f;
		
		BoardPatterns.WINS = BoardPatterns.COVER_ALL;
		
		ROOM_COLLECTION_ITEM_COUNT = 0;
		
		POWERUP_USE_LIMITS = new int[]{2,2,2,2,0,0,0};
        POWERUP_HIDDEN_USE = new bool[2];
		POWERUP_COOLDOWN = 10;
		
		BALLS_PACKAGE_AVAILABLE = false;
		JACKPOT_BALLS_AVAILABLE = false;

		room = Room.TurkeyEvent;
		tournamentType = TournamentType.Turkey;
	}

	/// <summary>
	/// Also calls all 75 numbers, but uses the standard bingo set instead of cover-all.
	/// </summary>
	public static void setBirthdayPartyGame()
	{
		setStandardGame();

		FREE_MARKS.Clear();
        EXTRA_FREE_HIDDEN_MARKS = 0;
		HEADERS = new string[]{"G", "I", "F", "T", "S"};
		
		BALLS_CALL_COUNT_MIN = 75;
		BALLS_CALL_COUNT_MAX = 75;

		PLAYERS_COUNT = 40;
		SEARCH_PLAYERS_INTERVAL_MAX = 2.5f;
		
		BoardPatterns.WINS = BoardPatterns.STANDARD_BINGO_SET;
		
		ROOM_COLLECTION_ITEM_COUNT = 0;
		
		POWERUP_USE_LIMITS = new int[]{2,2,2,2,0,0,0};
        POWERUP_HIDDEN_USE = new bool[2];
		POWERUP_COOLDOWN = 10;
		
		BALLS_PACKAGE_AVAILABLE = false;
		JACKPOT_BALLS_AVAILABLE = false;

		room = Room.BirthdayPartyEvent;
		tournamentType = TournamentType.BirthdayParty;
	}

/********
 * Event Functions
 ********/

    public static void initEventSystem()
    {
        // Makes a fresh TourneyBoard copy of each visible board, so event marks stay separate from
        // any tournament boards.
        eventBoards.Clear();

        eventScore = 0;
        eventBingos = 0;
        eventBingoPrev = 0;

        for (int j = 0; j < Game.getInstance().getBoardCount(); j++)
        {
            TourneyBoard eb = new TourneyBoard();
            eventBoards.Add(eb);
            eb.setBoard(Game.getInstance().getBoardAtIndex(j).getTourneyRepresentation());
        }
    }

    public static void initEventTourneySystem()
    {
        // Reuses the tournament player's own board objects, so initTournamentSystem must run
        // first, and a mark here also marks the tournament boards. Hidden boards are included.
        eventBoards.Clear();

        eventScore = 0;
        eventBingos = 0;
        eventBingoPrev = 0;

        foreach (TourneyBoard board in tournamentPlayer.boards)
            eventBoards.Add(board);
    }

    public static void eventBoardMarked(int boardNum, int number)
    {
        
        eventScore = 0;
        // The old total is saved before the recount so that a new bingo can be detected below.
        eventBingoPrev = eventBingos;
        eventBingos = 0;
        
        eventBoards[boardNum].ballCalled(number);

        foreach (TourneyBoard board in eventBoards)
        {
            eventScore += board.score();
            eventBingos += board.numBingos;
        }

        Game.getInstance().eventSoftCurrencyLabel.text = eventBingos.ToString();

        // The sound plays only when the total rose with this mark.
        if(eventBingos > eventBingoPrev) {
            MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.EVENTS_BONK);
        }

        if (Game.getInstance().multiBingoUI && room == Room.MultiBingoEvent)
            Game.getInstance().multiBingoUI.updateMultiBingoUI();
    }

    public static List<int> getEventBoardBingoIndexes(int boardNum)
    {
        return eventBoards[boardNum].bingoIndexes;
    }

	 	


    /// <summary>
    /// The same settings as standard with these ball counts, but set directly here instead of
    /// through setStandardGame, with its own cooldown and limits. It does not set a tournamentType.
    /// </summary>
    public static void setMultiBingoEventGame()
    {
        room = Room.MultiBingoEvent;

        BOARD_WIDTH = 5;
        BOARD_HEIGHT = 5;
        NUMBER_RANGE = 15;
        FREE_MARKS.Clear();
        FREE_MARKS.Add(13);
        EXTRA_FREE_HIDDEN_MARKS = 0;
        COIN_SQUARE_COUNT = new int[] { 1, 1, 1, 1 };
        CHEST_SQUARE_COUNT = new int[] { 2, 2, 2, 2 };
        HEADERS = new string[] { "B", "I", "N", "G", "O" };
        HEADER_COLORS = new Color[] { new Color(219f / 255, 33f / 255, 43f / 255), new Color(222f / 255, 138f / 255, 48f / 255), new Color(35f / 255, 204f / 255, 21f / 255), new Color(64f / 255, 79f / 255, 227f / 255), new Color(146f / 255, 0, 218f / 255) };

        BALLS_CALLED_AT_ONCE = 1;
        BALLS_PACKAGE_AVAILABLE = true;
        BALLS_PACKAGE_SIZE = 5;
        BALLS_CALL_COUNT_MIN = 32;
        BALLS_CALL_COUNT_MAX = 35;
        JACKPOT_BALLS_AVAILABLE = true;

        POWERUP_USE_LIMITS = new int[] { 25, 2, 2, 10, 1, 0, 0 };
        POWERUP_HIDDEN_USE = new bool[2];
        POWERUP_COOLDOWN = 6f;

        BoardPatterns.WINS = BoardPatterns.STANDARD_BINGO_SET;
        ROOM_COLLECTION_ITEM_COUNT = 0;
        Economy.chestDistItemsRate = 15;
    }

    /// <summary>
    /// A cover-all event with 63 to 66 calls and the standard coin and chest counts. This differs
    /// from setStandardBlackoutGame, which zeroes the coin squares.
    /// </summary>
    public static void setBlackoutEventGame()
    {
        room = Room.BlackoutEvent;

        BOARD_WIDTH = 5;
        BOARD_HEIGHT = 5;
        NUMBER_RANGE = 15;
        FREE_MARKS.Clear();
        FREE_MARKS.Add(13);
        EXTRA_FREE_HIDDEN_MARKS = 0;
        COIN_SQUARE_COUNT = new int[] { 1, 1, 1, 1 };
        CHEST_SQUARE_COUNT = new int[] { 2, 2, 2, 2 };
        HEADERS = new string[] { "B", "I", "N", "G", "O" };
        HEADER_COLORS = new Color[] { new Color(219f / 255, 33f / 255, 43f / 255), new Color(222f / 255, 138f / 255, 48f / 255), new Color(35f / 255, 204f / 255, 21f / 255), new Color(64f / 255, 79f / 255, 227f / 255), new Color(146f / 255, 0, 218f / 255) };

        BALLS_CALLED_AT_ONCE = 1;
        BALLS_PACKAGE_AVAILABLE = true;
        BALLS_PACKAGE_SIZE = 5;
        BALLS_CALL_COUNT_MIN = 63;
        BALLS_CALL_COUNT_MAX = 66;
        JACKPOT_BALLS_AVAILABLE = true;

        POWERUP_USE_LIMITS = new int[] { 25, 2, 2, 10, 1, 0, 0 };
        POWERUP_HIDDEN_USE = new bool[2];
        POWERUP_COOLDOWN = 6f;

        BoardPatterns.WINS = BoardPatterns.COVER_ALL;
        ROOM_COLLECTION_ITEM_COUNT = 0;
        Economy.chestDistItemsRate = 15;
    }
}
