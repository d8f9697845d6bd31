using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Winning pattern tables. Each pattern is a list of 1-based square numbers, counted row by row
/// from the top left (a 5x5 card is 1-25, with the free centre square 13). GameRoom points WINS
/// at the set of the current room.
/// </summary>
public static class BoardPatterns
{
	/// <summary>Pattern modes for the pattern room; each value indexes PATTERN_MODE_LIST.</summary>
	public enum Pattern
	{
		LINE,
		FOUR_CORNERS,
		X,
		PLUS,
		FRAME,
		COVER_ALL
	}

	// Rows, columns and diagonals of a 5x5 card. Lines through the free centre leave it out, so
	// they have 4 squares.
	public static int[][] STANDARD_BINGO_SET = new int[][] {
		new int[] {1, 2, 3, 4, 5},
		new int[] {6, 7, 8, 9, 10},
		new int[] {11, 12, 14, 15},
		new int[] {16, 17, 18, 19, 20},
		new int[] {21, 22, 23, 24, 25},
		new int[] {1, 6, 11, 16, 21},
		new int[] {2, 7, 12, 17, 22},
		new int[] {3, 8, 18, 23},
		new int[] {4, 9, 14, 19, 24},
		new int[] {5, 10, 15, 20, 25},
		new int[] {1, 7, 19, 25},
		new int[] {5, 9, 17, 21}
	};

	public static int[][] COVER_ALL = new int[][] { range(1, 25) };

	public static int[][] SMALL_BOARD_COVER_ALL = new int[][] { range(1, 16) };

	// Gift room: a 5 wide, 4 high card without a free square; rows and columns.
	public static int[][] GIFT_SET = new int[][] {
		new int[] {1, 2, 3, 4, 5},
		new int[] {6, 7, 8, 9, 10},
		new int[] {11, 12, 13, 14, 15},
		new int[] {16, 17, 18, 19, 20},
		new int[] {1, 6, 11, 16},
		new int[] {2, 7, 12, 17},
		new int[] {3, 8, 13, 18},
		new int[] {4, 9, 14, 19},
		new int[] {5, 10, 15, 20}
	};

	// Valentine room: full lines (there is no free square) and the heart.
	public static int[][] VALENTINE_SET = new int[][] {
		new int[] {1, 2, 3, 4, 5},
		new int[] {6, 7, 8, 9, 10},
		new int[] {11, 12, 13, 14, 15},
		new int[] {16, 17, 18, 19, 20},
		new int[] {21, 22, 23, 24, 25},
		new int[] {1, 6, 11, 16, 21},
		new int[] {2, 7, 12, 17, 22},
		new int[] {3, 8, 13, 18, 23},
		new int[] {4, 9, 14, 19, 24},
		new int[] {5, 10, 15, 20, 25},
		new int[] {1, 7, 13, 19, 25},
		new int[] {5, 9, 13, 17, 21},
		new int[] {2, 4, 6, 7, 8, 9, 10, 12, 13, 14, 18}
	};

	// High Stakes jackpot patterns. The index of the first matched pattern picks the collection
	// item (GameRoom.HighStakes.ITEMS), so there is one pattern per item, 12 in all.
	public static int[][] HIGH_STAKES_SET = new int[][] {
		new int[] {1, 5, 21, 25},                                   // corners
		new int[] {7, 8, 9, 12, 13, 14, 17, 18, 19},                // centre block
		new int[] {3, 8, 11, 12, 13, 14, 15, 18, 23},               // plus
		new int[] {1, 5, 7, 9, 13, 17, 19, 21, 25},                 // X
		new int[] {3, 7, 9, 11, 15, 17, 19, 23},                    // diamond
		new int[] {1, 2, 3, 4, 5, 8, 13, 18, 23},                   // T
		new int[] {1, 6, 11, 16, 21, 22, 23, 24, 25},               // L
		new int[] {1, 2, 3, 4, 5, 21, 22, 23, 24, 25},              // top and bottom
		new int[] {1, 6, 11, 16, 21, 5, 10, 15, 20, 25},            // sides
		new int[] {1, 2, 3, 4, 5, 9, 13, 17, 21, 22, 23, 24, 25},   // Z
		new int[] {1, 2, 3, 4, 5, 6, 10, 11, 15, 16, 20, 21, 22, 23, 24, 25}, // frame
		range(1, 25)                                                // cover all
	};

	// Tower Fall: a 5 wide, 6 high card; each full row is a line.
	public static int[][] TOWER_FALL_SET = new int[][] {
		new int[] {1, 2, 3, 4, 5},
		new int[] {6, 7, 8, 9, 10},
		new int[] {11, 12, 13, 14, 15},
		new int[] {16, 17, 18, 19, 20},
		new int[] {21, 22, 23, 24, 25},
		new int[] {26, 27, 28, 29, 30}
	};

	// Loteria: 16 cards shown as a 4x4 grid; rows, columns, diagonals, corners and centre.
	public static int[][] LOTERIA_SET = new int[][] {
		new int[] {1, 2, 3, 4},
		new int[] {5, 6, 7, 8},
		new int[] {9, 10, 11, 12},
		new int[] {13, 14, 15, 16},
		new int[] {1, 5, 9, 13},
		new int[] {2, 6, 10, 14},
		new int[] {3, 7, 11, 15},
		new int[] {4, 8, 12, 16},
		new int[] {1, 6, 11, 16},
		new int[] {4, 7, 10, 13},
		new int[] {1, 4, 13, 16},
		new int[] {6, 7, 10, 11}
	};

	// One set per Pattern value, in the same order.
	public static int[][][] PATTERN_MODE_LIST = new int[][][] {
		STANDARD_BINGO_SET,
		new int[][] { new int[] {1, 5, 21, 25} },
		new int[][] { new int[] {1, 5, 7, 9, 13, 17, 19, 21, 25} },
		new int[][] { new int[] {3, 8, 11, 12, 13, 14, 15, 18, 23} },
		new int[][] { new int[] {1, 2, 3, 4, 5, 6, 10, 11, 15, 16, 20, 21, 22, 23, 24, 25} },
		COVER_ALL
	};

	// The patterns of the current room.
	public static int[][] WINS = STANDARD_BINGO_SET;

	static int[] range(int from, int to)
	{
		int[] r = new int[to - from + 1];
		for (int i = 0; i < r.Length; i++)
			r[i] = from + i;
		return r;
	}

	static bool matches(int[] pattern, HashSet<int> marked)
	{
		foreach (int square in pattern)
		{
			if (!marked.Contains(square))
				return false;
		}
		return true;
	}

	/// <summary>Number of WINS patterns whose squares are all in marked.</summary>
	public static int numPatternsMatched(HashSet<int> marked)
	{
		int n = 0;
		for (int i = 0; i < WINS.Length; i++)
		{
			if (matches(WINS[i], marked))
				n++;
		}
		return n;
	}

	/// <summary>1-based index of the first matched WINS pattern, or 0 when none matches.</summary>
	public static int patternMatched(HashSet<int> marked)
	{
		for (int i = 0; i < WINS.Length; i++)
		{
			if (matches(WINS[i], marked))
				return i + 1;
		}
		return 0;
	}
}
