using System;

/// <summary>
/// Knight: three or more shields open the colosseum, which reveals a prize (paid with the spin)
/// and a win multiplier for 8 free spins; the other chests show the values not won.
/// </summary>
public class KnightSlotMachine : SlotMachine
{
	static readonly int[] PRIZES = { 5, 8, 10, 15, 20, 25, 30, 40 };
	static readonly int[] MULTS = { 2, 3, 4, 5, 6 };

	public decimal freegamePrize;
	public decimal[] freegameOtherPrizes = new decimal[4];
	public decimal colosseumMult = 1;
	public int[] colosseumOtherMults = new int[4];

	public KnightSlotMachine() : base(MachineType.Knight)
	{
		Setup(25,
			new[] { SYMBOL_WILD, "01", "02", "03", "04", "05", "06", "07", "08", "09", SYMBOL_FREESPIN, SYMBOL_SCATTER },
			new[] { 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 1, 1 },
			new[] { 105, 525, 2100 }, new[] { 52, 210, 1050 }, new[] { 42, 158, 630 }, new[] { 32, 105, 420 }, new[] { 25, 84, 262 },
			new[] { 21, 52, 210 }, new[] { 13, 42, 158 }, new[] { 10, 32, 105 }, new[] { 8, 21, 84 }, new[] { 6, 17, 63 });
	}

	protected override void TriggerFreespins()
	{
		int[] prizes = Draw(PRIZES, 5);
		int[] mults = Draw(MULTS, 5);
		freegamePrize = prizes[0] * spinTotalBet;
		colosseumMult = mults[0];
		for (int i = 0; i < 4; i++)
		{
			freegameOtherPrizes[i] = prizes[i + 1] * spinTotalBet;
			colosseumOtherMults[i] = mults[i + 1];
		}
		featureCreditValue += freegamePrize;
		freespinMult = colosseumMult;
		InsertToken(SpinType.FREESPIN, spinBetLevel, 8);
	}
}
