using System;
using System.Collections.Generic;

/// <summary>
/// Which slots game this build is and its bet table: the fixed bet levels, plus levels worth a
/// share of the player's credits (rebuilt by recalcPercentageBets) once those pass the fixed ones.
/// </summary>
public static class SlotsLiteConstants
{
	public enum GameNames
	{
		Bingo,
		BibleSlots,
		FairyTale,
		Shakespeare,
		SlotsHeaven,
		DragonTale
	}

	public static GameNames game = GameNames.Bingo;

	static readonly decimal[] FIXED_BETS = { 1, 2, 3, 5, 10, 20, 50 };
	static readonly decimal[] CREDIT_PERCENTAGES = { 0.01m, 0.02m, 0.05m, 0.1m };
	const decimal MIN_CREDITS = 0;
	const decimal MAX_CREDITS = 100000000;

	static List<decimal> bets = new List<decimal>(FIXED_BETS);

	public static GameNames getGame()
	{
		return game;
	}

	public static decimal getBet(int index)
	{
		return bets[index];
	}

	public static int getBetCount()
	{
		return bets.Count;
	}

	/// <summary>
	/// Fixed bets, then each credit share (see PlayerScore.GetBetFromPercentage) that is above the
	/// highest bet so far. Without a player only the fixed bets are offered.
	/// </summary>
	public static void recalcPercentageBets()
	{
		bets.Clear();
		bets.AddRange(FIXED_BETS);
		PlayerScore score = PlayerScore.Instance;
		if (score == null || App.Player == null)
		{
			return;
		}
		foreach (decimal percent in CREDIT_PERCENTAGES)
		{
			decimal bet = score.GetBetFromPercentage(percent, MIN_CREDITS, MAX_CREDITS);
			if (bet > bets[bets.Count - 1])
			{
				bets.Add(bet);
			}
		}
	}
}
