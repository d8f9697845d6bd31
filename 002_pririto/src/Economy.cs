using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's tuning values: starting balances, level-up rewards, bonus timers, chest and
/// power-pack weights, collection tiers, mega cards and the jackpot wheel. Level-based values
/// follow the player's level through setLevel.
/// </summary>
public static class Economy
{
	// Starting balances of a new player.
	public static int initialCredits = 500;
	public static int initialCoins = 100;
	public static int initialKeys = 3;
	public static int initialPowerups = 10;

	// Periodic (bonus collect) credits: every periodicIntervalSeconds the player collects
	// periodicCreditBonus, or periodicCollectionCreditBonus per completed location after the first.
	public static double periodicIntervalSeconds = 3 * 60 * 60;
	public static int periodicCreditBonus = 100;
	public static int periodicCollectionCreditBonus = 25;
	// The daily reminder notification fires this long after a collect.
	public static double bonusCollectReminderIntervalSeconds = 24 * 60 * 60;

	// Ball speed in milliseconds: base delay between balls plus a delay per card played.
	public static int delayPerBall = 5000;
	public static int delayExtraPerCard = 250;

	// Extra balls for new players: below bonusBallPlaycount[i] plays the game adds
	// bonusBallAdded[i] balls; later entries are lower play counts and override earlier ones.
	public static int[] bonusBallPlaycount = { 20, 10, 5, 2 };
	public static int[] bonusBallAdded = { 1, 2, 3, 4 };

	// Bets (credits per card), lowest first; index 0 is the minimum bet.
	static decimal[] bets = { 1, 2, 5, 10, 25, 50, 100 };

	// Below this many power-ups the low power-ups popup is offered before a game.
	public static int minimalLowPowerups = 3;

	// Chest reward weights: which kind of reward a chest gives. GameRoom sets the item weight per room.
	public static int chestDistCoinsRate = 30;
	public static int chestDistCreditsRate = 30;
	public static int chestDistKeysRate = 15;
	public static int chestDistPowerupsRate = 10;
	public static int chestDistItemsRate = 15;

	// Power pack weights: each power-up is weighted by its rate.
	public static int powerPackDaubRate = 40;
	public static int powerPackDoubleDaubRate = 20;
	public static int powerPackCoinSquareRate = 15;
	public static int powerPackChestSquareRate = 12;
	public static int powerPackDoublePayoutRate = 8;
	public static int powerPackInstantWinRate = 5;

	// Items needed per collection tier (index = the player's rank in that room) and the credits
	// paid when a tier is turned in.
	public static int[] collectionTowerFall = { 1, 2, 3 };
	public static int[] collectionWaterWell = { 1, 2, 3 };
	public static int[] collectionLoteria = { 1, 2, 3 };
	public static int[] collectionTierRewards = { 1000, 2500, 5000 };
	public static int[] collectionTierRewardsPRnJ = { 1000, 2500, 5000 };
	public static int[] collectionTierRewardsTowerFall = { 1500, 3000, 6000 };
	public static int[] collectionTierRewardsWaterWell = { 1500, 3000, 6000 };
	public static int[] collectionTierRewardsLoteria = { 2000, 4000, 8000 };

	// Mega cards: per level the card cost multiplier, power-up cost, collection items per wheel;
	// the bingos needed for each wheel and the wheel rewards (credits, coins, keys, power-ups).
	public static int[] megaCardsMultiplier = { 1, 2, 3, 5 };
	public static int[] megaCardsPowerupCost = { 1, 2, 3, 5 };
	public static int[] megaCardsItemsWheel = { 0, 1, 2, 3 };
	public static int[] megaCardsWheelBingos = { 1, 3, 5 };
	public static int[] megaCardsWheelRewards = { 500, 50, 2, 5 };
	public static int[] megaCardsTierRewards = { 3000, 6000, 12000 };

	// Level values, set by setLevel.
	public static int xpNeeded = 100;
	public static int levelCreditBonus = 100;
	public static int levelCoinBonus = 10;
	public static int levelKeyBonus = 1;

	// Secret gifts: every SECRET_GIFT_STEP levels the player receives a gift. The totals are
	// paid and cleared by the secret gift animation.
	const int SECRET_GIFT_STEP = 5;
	public static int nextSecretGiftLevel = SECRET_GIFT_STEP;
	public static int receivedSecretGiftLevel;
	public static int totalSecretGiftCredit;
	public static int totalSecretGiftPowerUp;
	static int currentLevel;

	public static void setLevel(int level)
	{
		if (level < 1)
			level = 1;
		xpNeeded = 100 + (level - 1) * 50;
		levelCreditBonus = 100 + (level - 1) * 10;
		levelCoinBonus = 10 + (level - 1) * 2;
		levelKeyBonus = 1 + level / 10;

		// A gift is earned only by levelling up (not by loading or resetting the level).
		if (currentLevel > 0 && level > currentLevel && level >= nextSecretGiftLevel)
		{
			receivedSecretGiftLevel = nextSecretGiftLevel;
			totalSecretGiftCredit += 250 * receivedSecretGiftLevel;
			totalSecretGiftPowerUp += 2 + receivedSecretGiftLevel / SECRET_GIFT_STEP;
		}
		currentLevel = level;
		nextSecretGiftLevel = (level / SECRET_GIFT_STEP + 1) * SECRET_GIFT_STEP;
	}

	public static decimal getBet(int index)
	{
		return bets[Mathf.Clamp(index, 0, bets.Length - 1)];
	}

	// Chest rewards.
	public static int chestCoinReward()
	{
		return RandomSet.singleInRange(5, 20);
	}

	public static int chestCreditReward(int creditChest)
	{
		// The room's chest value, give or take half.
		return RandomSet.singleInRange(creditChest / 2, creditChest + creditChest / 2);
	}

	public static int chestKeyReward()
	{
		return RandomSet.singleInRange(1, 2);
	}

	public static int chestPowerupReward()
	{
		return RandomSet.singleInRange(1, 3);
	}

	// Jackpot wheel. A slice kind is a row of JACKPOT_SLICES: credits, coins, keys, power-ups,
	// weight. Kind 0 is the jackpot, whose credits are multiplied by the cards played.
	static int[][] JACKPOT_SLICES = new int[][] {
		new int[] { 500, 0, 0, 0, 2 },
		new int[] { 100, 0, 0, 0, 30 },
		new int[] { 250, 0, 0, 0, 20 },
		new int[] { 0, 25, 0, 0, 25 },
		new int[] { 0, 50, 0, 0, 15 },
		new int[] { 0, 0, 1, 0, 20 },
		new int[] { 0, 0, 0, 2, 20 },
		new int[] { 0, 0, 0, 5, 8 }
	};
	const int JACKPOT_WHEEL_SIZE = 20;

	// The slice kind on each wedge; wedge 0 is always the jackpot.
	public static int[] jackpotWheel = new int[JACKPOT_WHEEL_SIZE];
	public static int jackpotWheelResultIndex;
	public static int jackpotWheelResultCredits;
	public static int jackpotWheelResultCoins;
	public static int jackpotWheelResultKeys;
	public static int jackpotWheelResultPowerups;

	public static void constructJackpotWheel()
	{
		RandomSet kinds = new RandomSet();
		kinds.replacement = true;
		for (int k = 1; k < JACKPOT_SLICES.Length; k++)
			kinds.add(k, 1);
		jackpotWheel[0] = 0;
		for (int i = 1; i < jackpotWheel.Length; i++)
			jackpotWheel[i] = kinds.roll();
	}

	/// <summary>Picks the winning wedge by the slice weights; alwaysJackpot forces wedge 0.</summary>
	public static void spinJackpotWheel(bool alwaysJackpot)
	{
		int index = 0;
		if (!alwaysJackpot)
		{
			RandomSet wedges = new RandomSet();
			for (int i = 0; i < jackpotWheel.Length; i++)
				wedges.add(i, JACKPOT_SLICES[jackpotWheel[i]][4]);
			index = wedges.roll();
		}
		jackpotWheelResultIndex = index;
		jackpotWheelResultCredits = jackpotWheelSliceCredits(jackpotWheel[index]);
		jackpotWheelResultCoins = jackpotWheelSliceCoins(jackpotWheel[index]);
		jackpotWheelResultKeys = jackpotWheelSliceKeys(jackpotWheel[index]);
		jackpotWheelResultPowerups = jackpotWheelSlicePowerups(jackpotWheel[index]);
	}

	public static int jackpotWheelSliceCredits(int kind)
	{
		return JACKPOT_SLICES[kind][0];
	}

	public static int jackpotWheelSliceCoins(int kind)
	{
		return JACKPOT_SLICES[kind][1];
	}

	public static int jackpotWheelSliceKeys(int kind)
	{
		return JACKPOT_SLICES[kind][2];
	}

	public static int jackpotWheelSlicePowerups(int kind)
	{
		return JACKPOT_SLICES[kind][3];
	}
}
