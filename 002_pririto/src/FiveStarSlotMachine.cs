using System;

/// <summary>
/// Five Star: three or more stars start 8 free spins. In free spins a star is wild, and every star
/// that lands stays locked as a wild for the rest of the run. When the run ends a bonus multiplier
/// (1 to 5, picked in ChooseABonus) is drawn for the total the free spins won.
/// </summary>
public class FiveStarSlotMachine : SlotMachine
{
	static readonly int[] TOTAL_MULTS = { 1, 2, 2, 2, 3, 3, 3, 4, 4, 5 };

	/// <summary>[reel][row] cells whose star is locked as a wild.</summary>
	public bool[][] freespinStarsLocked;
	public int freespinTotalMult = 1;
	public decimal totalFreespinPayout;

	public FiveStarSlotMachine() : base(MachineType.FiveStar)
	{
		Setup(25,
			new[] { SYMBOL_WILD, "01", "02", "03", "04", "05", "06", "07", "08", SYMBOL_FREESPIN, SYMBOL_MINIGAME },
			new[] { 2, 2, 3, 3, 4, 5, 5, 6, 6, 1, 1 },
			new[] { 63, 238, 1190 }, new[] { 39, 159, 634 }, new[] { 32, 95, 396 }, new[] { 24, 63, 238 }, new[] { 16, 48, 159 },
			new[] { 12, 32, 127 }, new[] { 7, 24, 95 }, new[] { 6, 16, 63 }, new[] { 5, 12, 39 });
		UnlockStars();
	}

	void UnlockStars()
	{
		freespinStarsLocked = new bool[numberOfReels][];
		for (int r = 0; r < numberOfReels; r++)
		{
			freespinStarsLocked[r] = new bool[numberOfRows];
		}
	}

	protected override bool IsWild(string symbol)
	{
		return base.IsWild(symbol) || (spinType == SpinType.FREESPIN && symbol == SYMBOL_FREESPIN);
	}

	protected override bool FreespinsTriggered()
	{
		return spinType != SpinType.FREESPIN && base.FreespinsTriggered();
	}

	protected override void PrepareReels()
	{
		if (spinType != SpinType.FREESPIN)
		{
			return;
		}
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				if (freespinStarsLocked[r][row])
				{
					SetSymbol(r, row, SYMBOL_WILD);
				}
			}
		}
	}

	protected override void TriggerFreespins()
	{
		UnlockStars();
		totalFreespinPayout = 0;
		freespinTotalMult = 1;
		freespinMult = 1;
		InsertToken(SpinType.FREESPIN, spinBetLevel, 8);
	}

	protected override void FeatureStopped()
	{
		if (spinType != SpinType.FREESPIN)
		{
			return;
		}
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				if (GetSymbol(r, row) == SYMBOL_FREESPIN)
				{
					freespinStarsLocked[r][row] = true;
				}
			}
		}
		if (GetTokenCount(SpinType.FREESPIN) == 0)
		{
			freespinTotalMult = TOTAL_MULTS[SlotsRNGGod.rand.Next(TOTAL_MULTS.Length)];
		}
	}

	protected override void MachinePayout()
	{
		if (spinType == SpinType.FREESPIN)
		{
			totalFreespinPayout += finalCreditPayout;
		}
	}
}
