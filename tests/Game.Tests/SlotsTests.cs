// Covers the SlotsLite section's spin: SlotsEngine's paid spin, the SlotMachine line/wild/scatter/free-spin rules, the token queue and the bet price.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("game")]
public class SlotsTests : IDisposable
{
	static readonly FieldInfo currentLevelField = typeof(LevelManager).GetField("_currentLevel", BindingFlags.NonPublic | BindingFlags.Static);

	readonly LevelDefinition previousLevel;
	readonly LevelDefinition level;
	readonly GameObject layouts;
	readonly GameObject ui;
	readonly decimal previousCoins;
	readonly SlotsEngine engine;
	/// <summary>
	/// This is true only when this test made the engine, so Dispose destroys the engine object only
	/// in that case.
	/// </summary>
	readonly bool engineCreated;

	/// <summary>The pieces of the slots scene SlotsEngine talks to, on a ReelsOne machine of price 1.</summary>
	public SlotsTests(BootedGame game)
	{
		previousLevel = (LevelDefinition)currentLevelField.GetValue(null);
		level = ScriptableObject.CreateInstance<LevelDefinition>();
		level.levelName = "SlotsTestMachine";
		LevelManager.CurrentLevel = level;
		layouts = new GameObject("SlotsTestLayouts");
		layouts.AddComponent<UISavedLayoutsManager>();
		ui = new GameObject("SlotsTestUI");
		ui.AddComponent<PlayerScore>();
		GameControlUI controls = ui.AddComponent<GameControlUI>();
		controls.expSlider = ui.AddComponent<UISlider>();
		previousCoins = App.Player.Properties.coins;
		// This is checked before SlotsEngine.Instance is read.
		engineCreated = UnityEngine.Object.FindObjectOfType<SlotsEngine>() == null;
		engine = SlotsEngine.Instance;
		engine.SetMachine(SlotMachine.MachineType.ReelsOne, 1);
		engine.SetBetLevel(1);
		Engine.Step(); // the scene objects start
	}

	public void Dispose()
	{
		engine.CancelAutoAndPending();
		engine.SetMachine(SlotMachine.MachineType.ReelsOne, 1);
		engine.SetBetLevel(1);
		App.Player.Properties.coins = previousCoins;
		UnityEngine.Object.DestroyImmediate(ui);
		UnityEngine.Object.DestroyImmediate(layouts);
		if (engineCreated) UnityEngine.Object.DestroyImmediate(engine.gameObject);
		currentLevelField.SetValue(null, previousLevel);
	}

	[Fact]
	public void SpinButtonChargesThePlayPriceAndPaysTheSpinsPayout()
	{
		App.Player.Properties.coins = 10000;
		// Bet level 2 at price 1 over ReelsOne's 20 lines makes the charge 40.
		engine.SetBetLevel(2);
		int plays = App.Player.LifetimePlays;
		SlotsRNGGod.rand = new System.Random(5);

		engine.PlayerPressSpinButton();
		Assert.True(engine.HasState(SlotsEngine.State.SPINNING));
		Assert.Equal(SlotMachine.SpinType.NORMAL, engine.machine.spinType);
		Assert.Equal(10000 - 40, App.Player.Properties.coins);
		Assert.Equal(plays + 1, App.Player.LifetimePlays);
		// While the spin runs, the bet level is stored under the machine-named key. After the
		// post-spin the key reads as empty.
		Assert.Equal("2", PlayerPrefs.GetString("ReelsOne_betLevel", ""));

		engine.PlayerPressSpinButton(); // ignored while the reels spin
		Assert.Equal(10000 - 40, App.Player.Properties.coins);

		// The reels' stop and post-spin callbacks are called by hand, because no reel view is
		// attached here.
		engine.ReelsStopped();
		engine.PostspinFinished();
		decimal payout = engine.machine.finalCreditPayout;
		Assert.True(payout > 0);
		Assert.True(engine.IsIdle());
		Assert.Equal("", PlayerPrefs.GetString("ReelsOne_betLevel", ""));
		// The payout reaches the coins only later, so the balance is polled until it leaves 9960.
		Assert.True(BootedGame.RunUntil(() => App.Player.Properties.coins != 10000 - 40, 60));
		Assert.Equal(10000 - 40 + payout, App.Player.Properties.coins);

		engine.PostspinFinished(); // a second call for the same spin pays nothing more
		BootedGame.RunUntil(() => false, 30);
		Assert.Equal(10000 - 40 + payout, App.Player.Properties.coins);
	}

	[Fact]
	public void SpinDropsToTheHighestAffordableBet()
	{
		App.Player.Properties.coins = 70; // 3 x 20 lines affordable, 5 x 20 not
		engine.SetBetLevel(50);
		SlotsRNGGod.rand = new System.Random(1);

		engine.PlayerPressSpinButton();
		// The drop happens inside the press. The bet selection and the spin's bet both become 3,
		// and the 60 charged leaves 70 - 60 = 10.
		Assert.Equal(3, engine.betLevelSelection);
		Assert.Equal(3, engine.machine.spinBetLevel);
		Assert.Equal(10, App.Player.Properties.coins);
		// The spin is finished so Dispose starts from an idle engine.
		engine.ReelsStopped();
		engine.PostspinFinished();
	}

	/// <summary>Even reels show "08" in every row, odd reels "07", so no line pays.</summary>
	static void ClearReels(SlotMachine m)
	{
		for (int r = 0; r < m.numberOfReels; r++)
			for (int row = 0; row < m.numberOfRows; row++)
				m.SetSymbol(r, row, r % 2 == 0 ? "08" : "07");
	}

	/// <summary>Takes the next token and spins, then shows the given middle row (null keeps the cell) and tallies it.</summary>
	static void SpinShowing(SlotMachine m, params string[] middleRow)
	{
		// The spin draws the next token first. The grid is then overwritten, so Tally scores only
		// the symbols placed here, and payout follows the stop.
		m.RunMachineReelsSpinning();
		ClearReels(m);
		for (int r = 0; r < middleRow.Length; r++)
			if (middleRow[r] != null) m.SetSymbol(r, 1, middleRow[r]);
		m.Tally();
		m.RunMachineReelsStopped();
		m.RunMachinePayout();
	}

	[Theory]
	[InlineData(new[] { "01", "01", "01" }, 60, 3)]
	[InlineData(new[] { "01", "01", "01", "01" }, 240, 4)]
	[InlineData(new[] { "01", "01", "01", "01", "01" }, 1200, 5)]
	[InlineData(new[] { "01", "01" }, 0, 0)]
	[InlineData(new[] { "01", "01", "02", "02", "02" }, 0, 0)]
	[InlineData(new[] { "02", "01", "01", "01", "01" }, 0, 0)]
	[InlineData(new[] { "WILD", "01", "01" }, 60, 3)]
	[InlineData(new[] { "01", "WILD", "WILD", "WILD", "WILD" }, 1200, 5)]
	[InlineData(new[] { "WILD", "WILD", "WILD", "09", "09" }, 150, 3)]
	[InlineData(new[] { "WILD", "WILD", "09", "09", "09" }, 90, 5)]
	[InlineData(new[] { "WILD", "WILD", "WILD", "WILD", "WILD" }, 3000, 5)]
	[InlineData(new[] { "01", "WILD", "02" }, 0, 0)]
	public void LinePaysThePayTableTimesTheLineBetWithWildsSubstituting(string[] middleRow, int pay, int count)
	{
		engine.SetMachine(SlotMachine.MachineType.ReelsOne, 2);
		SlotMachine m = engine.machine;
		// The third argument inserts one spin of this token.
		m.InsertToken(SlotMachine.SpinType.NORMAL, 3, 1);
		SpinShowing(m, middleRow);
		Assert.Equal(pay * 3 * 2, m.lineCreditValues[0]);
		// The rows show the rules. Two matching symbols pay nothing. A run must start on reel 0,
		// so "02 01 01 01 01" pays 0. A wild inside a run counts as the symbol. Three leading
		// wilds with "09 09" pay 150 as a run of 3, while two wilds followed by three "09" pay 90
		// as a run of 5.
		Assert.Equal(count, m.lineWinCounts[0]);
		Assert.Equal(m.lineCreditValues.Sum(), m.finalCreditPayout); // wilds may also complete other lines
	}

	[Theory]
	[InlineData(2, 0, 1, 0)]
	[InlineData(3, 8, 2, 2)]
	[InlineData(4, 12, 3, 10)]
	[InlineData(5, 20, 3, 50)]
	public void ScattersPayTotalBetsAndFreespinSymbolsQueueMultipliedFreeSpins(int symbols, int spins, int mult, int scatterBets)
	{
		SlotMachine m = engine.machine;
		// One normal spin is played at bet level 2.
		m.InsertToken(SlotMachine.SpinType.NORMAL, 2, 1);
		m.RunMachineReelsSpinning();
		ClearReels(m);
		for (int r = 0; r < symbols; r++)
		{
			// Free-spin symbols go in the top row and scatters in the bottom row, on the first
			// `symbols` reels. The cleared middle row pays nothing, so the payout is the scatter
			// prize alone.
			m.SetSymbol(r, 0, SlotMachine.SYMBOL_FREESPIN);
			m.SetSymbol(r, 2, SlotMachine.SYMBOL_SCATTER);
		}
		m.Tally();
		m.RunMachineReelsStopped();
		m.RunMachinePayout();
		Assert.Equal(spins > 0, m.freespinFeatureTriggered);
		// The scatter prize is a multiple of the total bet, 2 x 20 lines. For example, 4 scatters
		// give 10 x 40 = 400 and 2 give 0.
		Assert.Equal(scatterBets * 2 * 20, m.finalCreditPayout);
		Assert.Equal(spins, m.GetTokenCount(SlotMachine.SpinType.FREESPIN));
		if (spins == 0) return;

		SpinShowing(m, "01", "01", "01");
		Assert.Equal(SlotMachine.SpinType.FREESPIN, m.spinType);
		// The free spin keeps the bet level of the spin that triggered it.
		Assert.Equal(2, m.spinBetLevel);
		// Three "01" pay 60 at line bet 2, times the free-spin multiplier. With mult 3 that is
		// 360.
		Assert.Equal(60 * 2 * mult, m.finalCreditPayout);
		Assert.Equal(spins - 1, m.GetTokenCount(SlotMachine.SpinType.FREESPIN));
	}

	[Theory]
	[InlineData(SlotMachine.MachineType.Knight, 8, 8, true)]
	[InlineData(SlotMachine.MachineType.Pyramid, 5, 15, true)]
	[InlineData(SlotMachine.MachineType.AtlantisCity, 10, 10, true)]
	[InlineData(SlotMachine.MachineType.Chicken, 0, 0, true)]
	[InlineData(SlotMachine.MachineType.FiveStar, 8, 8, false)]
	public void FeatureMachinesPayTheirPrizeWithTheTriggeringSpin(SlotMachine.MachineType type, int minSpins, int maxSpins, bool prize)
	{
		engine.SetMachine(type, 1);
		SlotMachine m = engine.machine;
		// Seed 7 fixes whatever random draws each machine's feature makes.
		SlotsRNGGod.rand = new System.Random(7);
		m.InsertToken(SlotMachine.SpinType.NORMAL, 1, 1);
		m.RunMachineReelsSpinning();
		ClearReels(m);
		// Three free-spin symbols go on reels 0 to 2 of the top row, over the cleared grid.
		for (int r = 0; r < 3; r++) m.SetSymbol(r, 0, SlotMachine.SYMBOL_FREESPIN);
		m.Tally();
		m.RunMachineReelsStopped();
		m.RunMachinePayout();
		// At bet level 1 and price 1, the total bet equals the number of lines.
		decimal totalBet = m.numberOfLines;
		Assert.Equal(prize, m.featureCreditValue > 0);
		Assert.Equal(0, m.featureCreditValue % totalBet);
		// Nothing else on the grid pays, so the whole payout is the feature prize. Chicken pays a
		// prize with no free spins, and FiveStar gives 8 spins with no prize.
		Assert.Equal(m.featureCreditValue, m.finalCreditPayout);
		Assert.InRange(m.GetTokenCount(SlotMachine.SpinType.FREESPIN), minSpins, maxSpins);
	}

	[Fact]
	public void TokensRunRespinsFirstThenFreeSpinsThenTheRestInOrder()
	{
		SlotMachine m = engine.machine;
		m.InsertToken(SlotMachine.SpinType.NORMAL, 1, 1);
		m.InsertToken(SlotMachine.SpinType.BONUS, 2, 1);
		// A count of 2 yields two free spins from this one token.
		m.InsertToken(SlotMachine.SpinType.FREESPIN, 3, 2);
		m.InsertToken(SlotMachine.SpinType.NORMAL, 4, 1);
		m.InsertToken(SlotMachine.SpinType.RESPIN, 5, 1);
		var expected = new[]
		{
			(SlotMachine.SpinType.RESPIN, 5m), (SlotMachine.SpinType.FREESPIN, 3m), (SlotMachine.SpinType.FREESPIN, 3m),
			(SlotMachine.SpinType.NORMAL, 1m), (SlotMachine.SpinType.BONUS, 2m), (SlotMachine.SpinType.NORMAL, 4m)
		};
		// The queue advances one token per pass. A RESPIN runs first, then both free spins, then
		// the NORMAL and BONUS tokens in the order they were inserted.
		foreach (var (spin, bet) in expected)
		{
			Assert.Equal(spin, m.NextToken());
			m.RunMachineReelsSpinning();
			Assert.Equal(spin, m.spinType);
			Assert.Equal(bet, m.spinBetLevel);
		}
		// An empty queue reports NOTHING, and spinning it sets that type.
		Assert.Equal(SlotMachine.SpinType.NOTHING, m.NextToken());
		m.RunMachineReelsSpinning();
		Assert.Equal(SlotMachine.SpinType.NOTHING, m.spinType);
	}

	[Fact]
	public void SelectedLineLevelSetsThePlayPriceAndTheLinesThatPay()
	{
		engine.SetMachine(SlotMachine.MachineType.Knight, 4);
		SlotMachine m = engine.machine;
		// Knight's 25 lines at price 4 and bet level 5 cost 25 x 4 x 5 = 500.
		Assert.Equal(25 * 4 * 5, m.PlayPriceForBetLevel(5));
		Assert.Equal(25 * 4, m.betBaseMult);
		m.SetLineLevel(10);
		// With 10 lines selected, the price becomes 10 x 4 x 5 = 200.
		Assert.Equal(10 * 4 * 5, m.PlayPriceForBetLevel(5));
		engine.SetBetLevel(20);
		// The engine's bet level feeds the machine's current price: 10 x 4 x 20 = 800.
		Assert.Equal(10 * 4 * 20, m.currentPlayPrice);
		m.SetLineLevel(0);
		// The line selection is clamped to the range 1 to 25, so 0 becomes 1 and 99 becomes 25.
		Assert.Equal(1, m.lineLevelSelection);
		m.SetLineLevel(99);
		Assert.Equal(25, m.lineLevelSelection);

		engine.SetMachine(SlotMachine.MachineType.ReelsOne, 0); // no price set counts as 1
		m = engine.machine;
		// ReelsOne's 20 lines x 1 x bet level 3 = 60.
		Assert.Equal(20 * 3, m.PlayPriceForBetLevel(3));

		m.SetLineLevel(1);
		m.InsertToken(SlotMachine.SpinType.NORMAL, 1, 1);
		m.RunMachineReelsSpinning();
		ClearReels(m);
		// The top row gets five "02" and the middle row five "03". Both would pay if played.
		for (int r = 0; r < 5; r++) { m.SetSymbol(r, 0, "02"); m.SetSymbol(r, 1, "03"); }
		m.Tally();
		m.RunMachinePayout();
		Assert.Equal(450, m.lineCreditValues[0]); // middle row "03", the one selected line
		Assert.Equal(0, m.lineCreditValues[1]);   // top row "02" is not played
		Assert.Equal(450, m.finalCreditPayout);
	}
}
