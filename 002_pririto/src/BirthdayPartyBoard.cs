/*
 * Builds a tourney board on which four rectangular gifts of bonus cells are placed and scored. The
 * constructor resets every bonus to NONE. It then stamps one large gift and three 2x2 gifts onto
 * the grid, and empties bingoIndexes. processBoard compares each gift's cells with the box states.
 * When all of a gift's cells are completed, it records the gift's index while GameRoom still has
 * bingos available.
 */
using System;
using System.Linq;
using UnityEngine;

public class BirthdayPartyBoard : TourneyBoard
{
	public BirthdayPartyBoard() : base()
	{
		completionValue = 0;
		generate();
		// One bonus per board cell, indexed as col + row * BOARD_WIDTH, as setGift writes them.
		bonuses = new BoardBox.Bonus[GameRoom.BOARD_WIDTH * GameRoom.BOARD_HEIGHT];
		for (int i = 0; i < bonuses.Length; i++)
		{
			bonuses[i] = BoardBox.Bonus.NONE;
		}
		createBirthdayPartyGifts();
		// Emptied after placement so that gift indexes 0-3 all start unclaimed for processBoard.
		bingoIndexes.Clear();
	}

	public override int score()
	{
		return numBingos;
	}

	protected void createBirthdayPartyGifts()
	{
		// decide gift on top(width, height) to be 2x3 or 3x2
		int gift1W = 2;
		int gift1H = 2;
		// A result of 0 gives a 3-wide, 2-tall gift, and anything else gives a 2-wide, 3-tall one.
		if (RandomSet.singleInRange(0, 1) == 0)
		{
			gift1W = 3;
		}
		else
		{
			gift1H = 3;
		}
		RandomSet topSet = new RandomSet();
		if (gift1W == 2)
		{
			topSet.addIntRange(0, 3);
			topSet.addIntRange(10, 13);
		}
		else
		{
			topSet.add(0, 1);
			topSet.add(2, 1);
			topSet.add(5, 1);
			topSet.add(7, 1);
			topSet.add(10, 1);
			topSet.add(12, 1);
			topSet.add(15, 1);
			topSet.add(17, 1);
		}
		int topPos = topSet.roll();
		setGift(topPos, gift1W, gift1H, BoardBox.Bonus.GIFT_1);

		tryPlace2x2Gift(BoardBox.Bonus.GIFT_2);
		tryPlace2x2Gift(BoardBox.Bonus.GIFT_3);
		tryPlace2x2Gift(BoardBox.Bonus.GIFT_4);
	}

	// set gift of the given size at the topleft position
	protected void setGift(int topleft, int width, int height, BoardBox.Bonus b)
	{
		for (int row = 0; row < height; row++)
		{
			for (int col = 0; col < width; col++)
			{
				// For example, topleft 5 at row 1, col 1 writes cell 6 + BOARD_WIDTH.
				bonuses[topleft + col + row * GameRoom.BOARD_WIDTH] = b;
			}
		}
	}

	// check if a gift of the given size can be placed in topleft position
	protected bool canPlaceGift(int topleft, int width, int height)
	{
		for (int row = 0; row < height; row++)
		{
			for (int col = 0; col < width; col++)
			{
				// Rejects a spot whose cells run past the array end or overlap a gift already
				// placed.
				if (topleft + col + row * GameRoom.BOARD_WIDTH >= bonuses.Length ||
					bonuses[topleft + col + row * GameRoom.BOARD_WIDTH] != BoardBox.Bonus.NONE)
				{
					return false;
				}
			}
		}
		return true;
	}

	// roll positions of a 2x2 gift until a free spot is found or no positions are left
	protected void tryPlace2x2Gift(BoardBox.Bonus b)
	{
		RandomSet secondSet = new RandomSet();
		secondSet.addIntRange(0, 3);
		secondSet.addIntRange(5, 8);
		secondSet.addIntRange(10, 13);
		secondSet.addIntRange(15, 18);
		
		int secondPos = 0;
		// If no candidate fits, secondPos keeps the last rolled value and setGift still uses it.
		while (secondSet.count() > 0)
		{
			secondPos = secondSet.roll();
			if (canPlaceGift(secondPos, 2, 2))
			{
				break;
			}
		}
		
		setGift(secondPos, 2, 2, b);
	}

	protected bool completedGift(BoardBox.Bonus b)
	{
		for (int i = 0; i < boxes.Length; i++)
		{
			// A bonus that marks no cell counts as completed.
			if (bonuses[i] == b && boxes[i] != BoardBox.State.COMPLETED)
			{
				return false;
			}
		}
		return true;
	}

	protected override void processBoard()
	{
		// The Contains check stops a finished gift from being claimed again on later passes.
		if (completedGift(BoardBox.Bonus.GIFT_1) && !bingoIndexes.Contains(0))
		{
			giftDone(0);
		}
		if (completedGift(BoardBox.Bonus.GIFT_2) && !bingoIndexes.Contains(1))
		{
			giftDone(1);
		}
		if (completedGift(BoardBox.Bonus.GIFT_3) && !bingoIndexes.Contains(2))
		{
			giftDone(2);
		}
		if (completedGift(BoardBox.Bonus.GIFT_4) && !bingoIndexes.Contains(3))
		{
			giftDone(3);
		}
	}

	private void giftDone(int bingoIndex)
	{
		// With no bingos left, the index is not recorded, so a later pass tries this gift again.
		if (GameRoom.availableBingos > 0)
		{
			bingoIndexes.Add(bingoIndex);
			GameRoom.availableBingos--;
			NotificationCenter.DefaultCenter.PostNotification((Component)null, "UpdateBingosLeft");
		}
	}
}
