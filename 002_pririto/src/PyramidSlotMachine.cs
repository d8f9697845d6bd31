using System;

/// <summary>
/// Pyramid: three or more ankhs start the free game, whose chests reveal a prize (paid with the
/// spin), the number of free spins and their win multiplier; the other chests show the rest.
/// </summary>
public class PyramidSlotMachine : SlotMachine
{
	static readonly int[] PRIZES = { 5, 8, 10, 15, 20, 25, 30 };
	static readonly int[] MULTS = { 2, 3, 4, 5, 6 };
	static readonly int[] SPINS = { 5, 7, 10, 12, 15 };

	public decimal freegamePrize;
	public decimal[] freegameOtherPrizes = new decimal[4];
	public decimal freegameMult = 1;
	public int[] freegameOtherMults = new int[4];
	public int freegameSpins;
	public int[] freegameOtherSpins = new int[3];

	public PyramidSlotMachine() : base(MachineType.Pyramid)
	{
		Setup(20,
			new[] { SYMBOL_WILD, "01", "02", "03", "04", "05", "06", "07", "08", SYMBOL_FREESPIN, SYMBOL_MINIGAME },
			new[] { 2, 2, 3, 3, 4, 4, 5, 6, 6, 1, 1 },
			new[] { 74, 308, 1230 }, new[] { 31, 123, 615 }, new[] { 25, 98, 369 }, new[] { 18, 62, 246 }, new[] { 12, 49, 154 },
			new[] { 10, 31, 123 }, new[] { 7, 25, 92 }, new[] { 6, 15, 62 }, new[] { 5, 12, 49 });
	}

	protected override void TriggerFreespins()
	{
		int[] prizes = Draw(PRIZES, 5);
		int[] mults = Draw(MULTS, 5);
		int[] spins = Draw(SPINS, 4);
		freegamePrize = prizes[0] * spinTotalBet;
		freegameMult = mults[0];
		freegameSpins = spins[0];
		for (int i = 0; i < 4; i++)
		{
			freegameOtherPrizes[i] = prizes[i + 1] * spinTotalBet;
			freegameOtherMults[i] = mults[i + 1];
		}
		for (int i = 0; i < 3; i++)
		{
			freegameOtherSpins[i] = spins[i + 1];
		}
		featureCreditValue += freegamePrize;
		freespinMult = freegameMult;
		InsertToken(SpinType.FREESPIN, spinBetLevel, freegameSpins);
	}
}
