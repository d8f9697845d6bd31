using System;

/// <summary>
/// Chicken: no free spins; three or more eggs hatch a bonus prize of 10 to 100 total bets (more
/// for more eggs), paid with the spin. The other chests show prizes not won.
/// </summary>
public class ChickenSlotMachine : SlotMachine
{
	static readonly int[] PRIZES = { 10, 15, 20, 25, 30, 40, 50, 75, 100 };

	public decimal bonusPrize;
	public decimal[] bonusOtherPrizes = new decimal[4];

	public ChickenSlotMachine() : base(MachineType.Chicken)
	{
		Setup(20,
			new[] { SYMBOL_WILD, "01", "02", "03", "04", "05", "06", "07", "08", SYMBOL_FREESPIN, SYMBOL_SCATTER, SYMBOL_MINIGAME },
			new[] { 2, 2, 3, 3, 4, 5, 5, 6, 6, 1, 1, 1 },
			new[] { 86, 344, 1376 }, new[] { 43, 172, 688 }, new[] { 34, 129, 430 }, new[] { 26, 86, 258 }, new[] { 17, 52, 172 },
			new[] { 14, 34, 138 }, new[] { 9, 26, 103 }, new[] { 7, 17, 69 }, new[] { 5, 14, 43 });
	}

	protected override bool FreespinsTriggered()
	{
		return false;
	}

	protected override void FeatureStopped()
	{
		if (freespinSymbolCount < 3)
		{
			return;
		}
		int[] prizes = Draw(PRIZES, 5);
		// Each egg past the third doubles the prize.
		decimal eggs = freespinSymbolCount >= 5 ? 4 : freespinSymbolCount == 4 ? 2 : 1;
		bonusPrize = prizes[0] * spinTotalBet * eggs;
		for (int i = 0; i < 4; i++)
		{
			bonusOtherPrizes[i] = prizes[i + 1] * spinTotalBet * eggs;
		}
		featureCreditValue += bonusPrize;
	}
}
