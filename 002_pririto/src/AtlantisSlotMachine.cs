using System;

/// <summary>
/// Atlantis City: three or more pearls reveal a prize (paid with the spin) and start 10 free
/// games, in which two extra wilds rise on the reels every spin.
/// </summary>
public class AtlantisSlotMachine : SlotMachine
{
	static readonly int[] PRIZES = { 5, 10, 15, 20, 25, 30, 50 };
	const int FREEGAME_SPINS = 10;
	const int FREEGAME_WILDS = 2;

	public decimal freegamePrize;
	public decimal[] freegameOtherPrizes = new decimal[4];

	public AtlantisSlotMachine() : base(MachineType.AtlantisCity)
	{
		Setup(25,
			new[] { SYMBOL_WILD, "01", "02", "03", "04", "05", "06", "07", "08", "09", SYMBOL_FREESPIN, SYMBOL_MINIGAME },
			new[] { 1, 2, 3, 3, 4, 4, 5, 5, 6, 6, 1, 1 },
			new[] { 225, 900, 4500 }, new[] { 75, 300, 1500 }, new[] { 60, 225, 900 }, new[] { 45, 150, 600 }, new[] { 36, 120, 375 },
			new[] { 30, 75, 300 }, new[] { 18, 60, 225 }, new[] { 15, 45, 150 }, new[] { 12, 30, 120 }, new[] { 9, 24, 90 });
	}

	protected override void PrepareReels()
	{
		if (spinType == SpinType.FREESPIN)
		{
			SetWildCount(CountSymbol(SYMBOL_WILD) + FREEGAME_WILDS);
		}
	}

	protected override void TriggerFreespins()
	{
		int[] prizes = Draw(PRIZES, 5);
		freegamePrize = prizes[0] * spinTotalBet;
		for (int i = 0; i < 4; i++)
		{
			freegameOtherPrizes[i] = prizes[i + 1] * spinTotalBet;
		}
		featureCreditValue += freegamePrize;
		freespinMult = 1;
		InsertToken(SpinType.FREESPIN, spinBetLevel, FREEGAME_SPINS);
	}
}
