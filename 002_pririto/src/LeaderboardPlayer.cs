/*
 * Simulates one leaderboard entry with reproducible credits: the generator is seeded from the
 * current period count and the entry index, so a period always yields the same totals. The
 * constructor adds credits for minutes already elapsed, and update adds later minutes up to the
 * period length.
 */
using UnityEngine;
using System;

public class LeaderboardPlayer
{
	private int _index;
	private int _seed;
	private LeaderboardData _leaderboard;
	private System.Random _rand;
	private int _credits;
	private int _minutes;

	public LeaderboardPlayer(int index, LeaderboardData leaderboard)
	{
		_index = index;
		_leaderboard = leaderboard;

		// Used for any leaderboard name other than hourly, daily or weekly.
		_seed = 54321;
		if (leaderboard.name == "hourly")
		{
			_seed = int.Parse( (LeaderboardLogic.hoursSinceDawn * 20 + index).ToString());
		}
		else if (leaderboard.name == "daily")
		{
			_seed = int.Parse( (LeaderboardLogic.daysSinceDawn * 20 + index).ToString());
		}
		else if (leaderboard.name == "weekly")
		{
			_seed = int.Parse( (LeaderboardLogic.weeksSinceDawn * 20 + index).ToString());
		}

		_rand = new System.Random(_seed);
		_credits = 0;

		if (leaderboard.name == "hourly")
		{
			_minutes = int.Parse( LeaderboardLogic.currentMinute.ToString());
		}
		else if (leaderboard.name == "daily")
		{
			_minutes = int.Parse( (LeaderboardLogic.currentHour * 60 + LeaderboardLogic.currentMinute).ToString());
		}
		else if (leaderboard.name == "weekly")
		{
			int hours = int.Parse( (LeaderboardLogic.currentDay * 24 + LeaderboardLogic.currentHour).ToString());
			_minutes = hours * 60 + int.Parse(LeaderboardLogic.currentMinute.ToString());
		}
		gainCredits(_minutes);
	}

	public int seed
	{
		get { return _seed; }
	}

	public int credits
	{
		get { return _credits; }
	}

	public void gainCredits(int minutes)
	{
		// Scales from 0.5 at index 0 to 1.0 at index 20, e.g. 0.75 at index 10.
		float indexRatingMultiplier = 0.5f + 0.5f * _index/20.0f;
		int lowThreshold = Mathf.FloorToInt(((float)_leaderboard.lowThreshold) / ((float)_leaderboard.minutes));
		int highThreshold = Mathf.FloorToInt(((float)_leaderboard.highThreshold) / ((float)_leaderboard.minutes));

		for (int i = 0; i < minutes; i++)
		{
			// Next excludes its upper bound, hence the +1; with thresholds 600 and 1200 over 60
			// minutes, each minute draws 10 to 20.
			int randCredits = _rand.Next(lowThreshold, highThreshold + 1);
			_credits += Mathf.FloorToInt(randCredits * indexRatingMultiplier);
		}
	}

	public void update(int minutes)
	{
		// Caps the total at the period length so credits stop growing once it ends.
		int maxMinutes = _leaderboard.minutes - _minutes;
		minutes = System.Math.Min(minutes, maxMinutes);

		gainCredits(minutes);
		_minutes += minutes;
	}
}
