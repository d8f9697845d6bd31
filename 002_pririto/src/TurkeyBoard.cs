/*
 * Board models for the tournament-style rooms. TourneyBoard keeps a flat row-major grid where a
 * positive value is an unmarked number and 0 is a daubed or free square. ballCalled and freeDaubs
 * clear squares and then call processBoard, which each subclass overrides to decide bingos,
 * completion and score. Loteria and Turkey boards draw down the shared GameRoom.availableBingos
 * count and post "UpdateBingosLeft" when they complete.
 */
using System.Collections.Generic;

public class TourneyBoard
{
	public static int bingoValue = 5;
	public int completionValue = 15;

	public int numBingos { get { return bingoIndexes.Count; } }

	/// <summary>
	/// Index is y * BOARD_WIDTH + x. Subclasses also use -1: water in WaterWellBoard, the turkey
	/// and its walls in TurkeyBoard.
	/// </summary>
	protected int[] boxes = new int[GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT];
	protected BoardBox.Bonus[] bonuses;
	protected int taggedSquares;
	public List<int> bingoIndexes = new List<int>();
	public bool complete;
	public bool playerBoard;

	public TourneyBoard()
	{
		generate();
	}

	/// <summary>
	/// board must hold at least boxes.Length values. If bonuses already exists, the values are
	/// copied into it; otherwise the passed array, which may be null, is kept by reference.
	/// </summary>
	public virtual void setBoard(int[] board, BoardBox.Bonus[] bonusboard = null)
	{
		for (int i = 0; i < boxes.Length; i++)
		{
			boxes[i] = board[i];
		}

		if (bonuses != null)
		{
			for (int i = 0; i < bonuses.Length; i++)
			{
				bonuses[i] = bonusboard[i];
			}
		}
		else
		{
			bonuses = bonusboard;
		}
	}

	public virtual int[] getBoard()
	{
		return boxes;
	}

	public virtual bool ballCalled(int number)
	{      
		// A player's Loteria board stops accepting balls once it holds a bingo.
		if (complete || (playerBoard && GameRoom.room == GameRoom.Room.Loteria && bingoIndexes.Count > 0)) return false;
		for(int i = 0; i < boxes.Length; i++)
        {
			// Only the first matching square is daubed. The true result tells the caller that the
			// ball landed.
			if (boxes[i] == number)
            {
				boxes[i] = 0;
				taggedSquares++;
				processBoard();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Candidates are squares that still hold a positive number. The loop stops early once the set
	/// reports no options. processBoard runs even if nothing was daubed.
	/// </summary>
	public virtual void freeDaubs(int count)
    {
        if(complete) return;
		RandomSet daubOptions = new RandomSet();

		for (int i = 0; i < boxes.Length; i++)
        {
			if(boxes[i] > 0)
            {
				daubOptions.add(i);
			}
		}

		for (int i = 0; i < count; i++)
        {
			if (daubOptions.count() <= 0) break;
			boxes[daubOptions.roll()] = 0;
			taggedSquares++;
		}

		processBoard();
	}

	public virtual int score()
    {
		// For example, 10 tagged squares and 2 bingos give 10 + 2 * 5 = 20.
		return taggedSquares + numBingos * bingoValue;
	}

	protected virtual void generate()
    {
		List<RandomSet> columnGens = new List<RandomSet>();

		for (int i = 0; i < GameRoom.BOARD_WIDTH; i++)
		{
			columnGens.Add(new RandomSet());
			// Column i draws from its own band. If NUMBER_RANGE were 15, column 2 would give 31 to
			// 45.
			columnGens[i].addIntRange(GameRoom.NUMBER_RANGE * i + 1, GameRoom.NUMBER_RANGE * i + GameRoom.NUMBER_RANGE);
		}

		for (int y = 0; y < GameRoom.BOARD_HEIGHT; y++)
        {
			for (int x = 0; x < GameRoom.BOARD_WIDTH; x++)
            {
				int index = y * GameRoom.BOARD_WIDTH + x;
				// FREE_MARKS holds 1-based positions, hence the + 1. Free squares start at 0 but
				// are not counted in taggedSquares.
				if (GameRoom.FREE_MARKS.Contains(y * GameRoom.BOARD_WIDTH + x + 1))
                {
					boxes[index] = 0;
				}
                else 
                {
					boxes[index] = columnGens[x].roll();
				}
			}
		}
		taggedSquares = 0;
		bingoIndexes.Clear();
	}

	protected virtual void processBoard()
	{
		countBingos();
	}

	protected virtual void countBingos()
	{
		bingoIndexes.Clear();
		for (int i = 0; i < BoardPatterns.WINS.Length; i++)
		{
			if(checkLine(BoardPatterns.WINS[i]))
			{						
				// In Loteria only the first matching pattern is recorded, so numBingos is at most
				// 1.
				if (GameRoom.room != GameRoom.Room.Loteria || (GameRoom.room == GameRoom.Room.Loteria && bingoIndexes.Count <= 0))
                {
					bingoIndexes.Add(i);
				}
			}
		}
	}

	protected virtual bool checkLine(int[] line)
	{
		foreach (int index in line)
		{
			// Patterns list 1-based positions.
			if (boxes[index - 1] != 0)
			{
				return false;
			}
		}
		return true;
	}
}

public class TowerFallBoard : TourneyBoard
{
	public TowerFallBoard()
    {
		generate();
	}

	public override int score ()
	{
		return taggedSquares + numBingos*bingoValue + (complete?completionValue:0);
	}
	
	protected override void processBoard()
	{
		base.processBoard();       
        // Four or more lines complete the board. This adds completionValue to the score and blocks
        // further daubs.
        if (numBingos >= 4)
        {
            complete = true;
        }
	}
}

public class WaterWellBoard : TourneyBoard
{
	protected int waterSquares;
	protected int waterHeight;
	protected Queue<int> queue = new Queue<int>();
	
	public WaterWellBoard()
    {
		generate();
	}
	
	public override int score()
	{
		// For example, 6 water squares with the top at height 3 score 18.
		return waterSquares * waterHeight;
	}

	protected virtual void waterFill(int index)
    {
		if(boxes[index] == 0)
		{
			boxes[index] = -1;
			waterSquares++;
			queue.Enqueue(index);
			// Height counts rows from the bottom, so the bottom row is 1 and the top row is
			// BOARD_HEIGHT.
			waterHeight = System.Math.Max(GameRoom.BOARD_HEIGHT - index / GameRoom.BOARD_WIDTH, waterHeight);
		}
	}

	protected override void processBoard()
    {
		// Old water is turned back to 0 so the flood is worked out again from scratch.
		queue.Clear();
		waterSquares = 0;
		waterHeight = 0;
		for (int i = 0; i < boxes.Length; i++)
		{
			if (boxes[i] < 0)
			{
				boxes[i] = 0;
			}
		}
		// The flood is seeded from the bottom row. Only daubed cells fill, and each cell fills
		// once because it becomes -1.
		for (int i = boxes.Length - GameRoom.BOARD_WIDTH; i < boxes.Length; i++)
        {
			waterFill(i);
		}
		while(queue.Count > 0)
        {
			int check = queue.Dequeue();
			if (check >= GameRoom.BOARD_WIDTH)                 waterFill(check - GameRoom.BOARD_WIDTH);
			if (check < boxes.Length - GameRoom.BOARD_WIDTH)   waterFill(check + GameRoom.BOARD_WIDTH);
			// The modulo tests keep left and right steps from wrapping onto the next row.
			if (check % GameRoom.BOARD_WIDTH > 0)              waterFill(check - 1);
			if ((check + 1) % GameRoom.BOARD_WIDTH > 0)        waterFill(check + 1);
		}
	}
}

public class LoteriaBoard : TourneyBoard
{
    public LoteriaBoard(bool isPlayerBoard = false)
    {
		playerBoard = isPlayerBoard;
        generate();
    }

    public override int score()
    {
        return complete ? completionValue : 0;
    }

    protected override void processBoard()
    {
        base.processBoard();

        // Only non-player boards complete and use up a shared bingo. Player boards are instead
        // held back by the check in ballCalled.
        if (numBingos > 0 && GameRoom.availableBingos > 0 && !playerBoard)
        {
            complete = true;
            GameRoom.availableBingos--;
            NotificationCenter.DefaultCenter.PostNotification(null, "UpdateBingosLeft");
        }
    }
}

public class TurkeyBoard : TourneyBoard
{
	protected static RandomSet turkeyRoller;

	public TurkeyBoard()
    {
		// The roller is static, built once and shared by every TurkeyBoard. It lists the candidate
		// start squares, each with weight 1.
		if(turkeyRoller == null)
        {
			turkeyRoller = new RandomSet();
			turkeyRoller.replacement = true;
			turkeyRoller.add(6, 1);
			turkeyRoller.add(7, 1);
			turkeyRoller.add(8, 1);
			turkeyRoller.add(11, 1);
			turkeyRoller.add(12, 1);
			turkeyRoller.add(13, 1);
			turkeyRoller.add(16, 1);
			turkeyRoller.add(17, 1);
			turkeyRoller.add(18, 1);
		}
		completionValue = 1;
		generate();
		// -1 marks the turkey's square, which seeds the flood in processBoard.
		boxes[turkeyRoller.roll()] = -1;
	}

	/// <summary>
	/// These collections are shared by all instances. processBoard clears them before each run.
	/// </summary>
	protected static Queue<int> queue = new Queue<int>();
	protected static HashSet<int> reached = new HashSet<int>();

	public override void setBoard(int[] board, BoardBox.Bonus[] bonusboard = null)
    {
		base.setBoard(board,null);
		for (int i = 0; i < board.Length; i++)
        {
			// Every daubed square of the supplied board becomes -1 and therefore a flood seed. No
			// processBoard runs here.
			if (boxes[i] == 0)
				boxes[i] = -1;
		}
	}

	public override int score()
    {
		return complete?completionValue:0;
	}
	
	protected virtual void floodTo(int i)
    {
		// Unmarked squares are queued, so the flood spreads through open squares. Cells that are 0
		// are marked as reached but never expanded, which makes them walls.
		if(!reached.Contains(i))
        {
			if (boxes[i] > 0)
				queue.Enqueue(i);
			reached.Add(i);
		}
	}

	protected override void processBoard()
    {
		queue.Clear();
		reached.Clear();
		bingoIndexes.Clear();
		complete = false;
        for (int i = 0; i < boxes.Length; i++)
        {
			if(boxes[i] == -1)
            {
				queue.Enqueue(i);
				reached.Add(i);
			}
		}

		while(queue.Count > 0)
        {
			int check = queue.Dequeue();
			// Reaching any edge cell means the turkey can escape, so the method returns with
			// complete still false.
			if (check < GameRoom.BOARD_WIDTH ||
			    check >= boxes.Length - GameRoom.BOARD_WIDTH ||
			    check % GameRoom.BOARD_WIDTH == 0 ||
			    (check + 1) % GameRoom.BOARD_WIDTH == 0)
            {
				return;
			}
			floodTo(check - 1);
			floodTo(check + 1);
			floodTo(check - GameRoom.BOARD_WIDTH);
			floodTo(check + GameRoom.BOARD_WIDTH);
		}
		// A trapped turkey counts only while shared bingos remain. Adding 0 makes numBingos equal
		// 1.
		if(GameRoom.availableBingos > 0)
        {
			bingoIndexes.Add(0);
			complete = true;
			GameRoom.availableBingos--;
            NotificationCenter.DefaultCenter.PostNotification(null, "UpdateBingosLeft");
        }
	}
}
