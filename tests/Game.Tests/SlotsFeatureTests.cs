// Covers the SlotsLite controls around a spin: the spin button, the reels' post-spin (last win, win boxes, the
// battle arena, the power-spin meter), the low-coins prompt and the bet list.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("game")]
public class SlotsFeatureTests : IDisposable
{
	static readonly FieldInfo currentLevelField = typeof(LevelManager).GetField("_currentLevel", BindingFlags.NonPublic | BindingFlags.Static);

	/// <summary>
	/// Each previous* field holds a value from before the test so Dispose can put it back; the
	/// tests overwrite the player's coins, credits and level directly.
	/// </summary>
	readonly LevelDefinition previousLevel;
	readonly decimal previousCoins;
	readonly decimal previousCredits;
	readonly int previousLevelNumber;
	internal readonly SlotsEngine engine;
	/// <summary>
	/// scene is the root of every object Child builds, so Dispose removes the whole built scene by
	/// destroying this one object.
	/// </summary>
	readonly GameObject scene = new GameObject("SlotsFeatureScene");
	readonly GameObject prefabs = new GameObject("SlotsFeaturePrefabs");
	internal readonly GameControlUI controls;
	internal readonly GameObject powerUpChoice;
	readonly GameObject lowCoinsPrompt;
	readonly UILabel lastWin;
	readonly WinBoxes winBoxes;
	readonly ReelsManager reels;

	/// <summary>The slots scene's objects: the controls, the reels with their win boxes; prefabs sit in an inactive holder.</summary>
	public SlotsFeatureTests(BootedGame game)
	{
		// This is read through the static field rather than the property, so Dispose puts back
		// exactly the value that was there, even null.
		previousLevel = (LevelDefinition)currentLevelField.GetValue(null);
		LevelDefinition level = ScriptableObject.CreateInstance<LevelDefinition>();
		level.levelName = "SlotsFeatureMachine";
		LevelManager.CurrentLevel = level;
		previousCoins = App.Player.Properties.coins;
		previousCredits = App.Player.credits;
		previousLevelNumber = App.Player.level;
		// The holder is made inactive before anything is added to it, so the objects Prefab builds
		// stay inactive templates and their components never start on their own.
		prefabs.SetActive(false);
		engine = SlotsEngine.Instance;
		engine.SetMachine(SlotMachine.MachineType.ReelsOne, 1);
		// Bet level 2 on ReelsOne at price 1 makes each spin cost 2 x 20 lines = 40 coins. That is
		// the 10000 - 40 the spin tests wait past.
		engine.SetBetLevel(2);

		Child("layouts").AddComponent<UISavedLayoutsManager>();
		GameObject ui = Child("ui");
		ui.AddComponent<PlayerScore>();
		controls = ui.AddComponent<GameControlUI>();
		controls.expSlider = Child("exp").AddComponent<UISlider>();
		controls.lastWinLabel = lastWin = Child("lastWin").AddComponent<UILabel>();
		controls.powerUpSlider = Child("powerUp").AddComponent<UISlider>();
		powerUpChoice = Child("powerUpChoice");
		// powerUpChoice and lowCoinsPrompt start inactive, so a test can read activeSelf turning
		// true as the controls' own doing.
		powerUpChoice.SetActive(false);
		controls.powerUpActivate = powerUpChoice.AddComponent<PowerSpinActivateChoice>();
		controls.lowCreditsSlideDownPrompt = lowCoinsPrompt = Child("lowCoins");
		lowCoinsPrompt.SetActive(false);

		GameObject box = Prefab("winbox");
		box.AddComponent<UISprite>();
		// The highlighter's boxEffectPrefab is set through HostSetup.Serialize to another inactive
		// template.
		HostSetup.Serialize(box.AddComponent<WinBoxHighlighter>(), "boxEffectPrefab", Prefab("boxEffect"));
		GameObject topSymbol = Prefab("topSymbol");
		topSymbol.AddComponent<TweenScale>();
		NGUITools.AddChild(topSymbol).name = "Particle System";
		NGUITools.AddChild(topSymbol).name = "Particle Burst";
		// At this point the only direct children of topSymbol are the two just added, so each gets
		// one ParticleSystem.
		foreach (Transform t in topSymbol.transform) t.gameObject.AddComponent<ParticleSystem>();
		winBoxes = Child("winBoxes").AddComponent<WinBoxes>();
		winBoxes.winBoxPrefab = box.GetComponent<WinBoxHighlighter>();
		winBoxes.topSymbolPrefab = topSymbol.AddComponent<ReelSymbol>();
		// Both roots are the WinBoxes transform itself, so raised symbols end up under winBoxes.
		// The first test finds them there with GetComponentsInChildren.
		winBoxes.winBoxesRoot = winBoxes.topSymbolRoot = winBoxes.transform;
		reels = Child("reels").AddComponent<ReelsManager>();
	}

	GameObject Child(string name, GameObject parent = null)
	{
		// With no parent given, the object goes under the scene root.
		GameObject go = NGUITools.AddChild(parent ?? scene);
		go.name = name;
		return go;
	}

	GameObject Prefab(string name)
	{
		return Child(name, prefabs);
	}

	public void Dispose()
	{
		// Pending and auto spins are cancelled before the machine is reset, so no queued spin runs
		// on the restored machine. The flags set here are the ones individual tests change.
		engine.CancelAutoAndPending();
		engine.hasPowerSpins = false;
		engine.powerUpChargeChance = .2222f;
		engine.debugForceFreespin = false;
		engine.SetMachine(SlotMachine.MachineType.ReelsOne, 1);
		engine.SetBetLevel(1);
		SlotsLiteGame.DubZilch.last_awarded_amount = 0;
		App.Player.Properties.coins = previousCoins;
		App.Player.SetCredits(previousCredits);
		App.Player.level = previousLevelNumber;
		UnityEngine.Object.DestroyImmediate(scene);
		UnityEngine.Object.DestroyImmediate(prefabs);
		// The level is restored last, after the scene built on top of it has been destroyed.
		currentLevelField.SetValue(null, previousLevel);
	}

	/// <summary>Presses the scene's spin button and runs until the post-spin has handed back.</summary>
	internal void Spin()
	{
		controls.OnSpinPress();
		Assert.True(engine.HasState(SlotsEngine.State.SPINNING));
		// The spin must be SPINNING right after the press, and it must clear within 300 steps.
		// Clearing means the reels stopped and the post-spin handed back.
		Assert.True(BootedGame.RunUntil(() => !engine.HasState(SlotsEngine.State.SPINNING), 300));
	}

	[Fact]
	public void SpinButtonSpinsPaysShowsTheLastWinAndLightsTheWinningCells()
	{
		Engine.Step();
		App.Player.Properties.coins = 10000;
		// Seed 5 gives a paying spin, which the assertion on payout checks.
		SlotsRNGGod.rand = new System.Random(5);

		Spin();
		SlotMachine m = engine.machine;
		decimal payout = m.finalCreditPayout;
		Assert.True(payout > 0);
		// Coins are credited after the spin ends, so the check waits until the balance leaves
		// 9960. Then it expects 9960 + payout.
		Assert.True(BootedGame.RunUntil(() => App.Player.Properties.coins != 10000 - 40, 60));
		Assert.Equal(10000 - 40 + payout, App.Player.Properties.coins);
		Assert.Equal(payout.ToString(SlotsLiteGame.numberFormat), lastWin.text);

		int line = Array.FindIndex(m.lineWinCounts, c => c > 0);
		// lineStrings[line][0] is the row the winning line crosses on reel 0.
		int row = m.lineStrings[line][0];
		// The raised copy is identified by sitting exactly at reel 0's symbol position for that
		// row.
		ReelSymbol raised = Array.Find(winBoxes.GetComponentsInChildren<ReelSymbol>(), s => s.transform.position == reels.GetSymbolPosition(0, row, 0f));
		Assert.Equal(m.GetSymbol(0, row), raised.sprite.spriteName);
		Assert.False(reels.reels[0].reel2DSymbolStrips[0].symbols[row].gameObject.activeSelf); // the raised copy shows instead
	}

	[Fact]
	public void FreeGamesTriggerOpensTheBattleArenaWhosePickedChestShowsThePaidPrize()
	{
		GameObject arenaObject = Child("arena");
		arenaObject.SetActive(false);
		UIBattleArena arena = arenaObject.AddComponent<UIBattleArena>();
		arena.oddsLabel = Child("odds", arenaObject).AddComponent<UILabel>();
		arena.prizeGrid = Child("prizes", arenaObject).AddComponent<UICenterableGrid>();
		arena.spinGrid = Child("spins", arenaObject).AddComponent<UICenterableGrid>();
		arena.oddsGrid = Child("multipliers", arenaObject).AddComponent<UICenterableGrid>();
		arena.prizeGroup = arena.prizeGrid.gameObject;
		arena.spinGroup = arena.spinGrid.gameObject;
		arena.oddsGroup = arena.oddsGrid.gameObject;
		arena.arenaChestPrefab = Prefab("chest");
		UIArenaChest chest = arena.arenaChestPrefab.AddComponent<UIArenaChest>();
		chest.buttonCollider = chest.gameObject.AddComponent<BoxCollider>();
		chest.numberLabel = Child("number", chest.gameObject).AddComponent<UILabel>();
		chest.chestSprite = Child("chest", chest.gameObject).AddComponent<UISprite>();
		// The FreeSpinUI's status bar gets its odds label straight away.
		Child("freeSpins").AddComponent<FreeSpinUI>().freeSpinStatusBar.oddsLabel = Child("statusOdds").AddComponent<UILabel>();
		reels.battleArena = arena;
		// Knight has 25 lines, so at bet level 2 and price 1 a spin costs 25 x 2 = 50. That is the
		// price waited past below.
		engine.SetMachine(SlotMachine.MachineType.Knight, 1);
		engine.debugForceFreespin = true;
		Engine.Step();
		App.Player.Properties.coins = 10000;
		SlotsRNGGod.rand = new System.Random(3);

		Spin();
		KnightSlotMachine m = (KnightSlotMachine)engine.machine;
		Assert.True(m.freespinFeatureTriggered);
		Assert.True(arenaObject.activeSelf);
		decimal price = 25 * 2;
		Assert.True(BootedGame.RunUntil(() => App.Player.Properties.coins != 10000 - price, 60));
		Assert.Equal(10000 - price + m.finalCreditPayout, App.Player.Properties.coins);
		// The free-games prize is part of the paid total, so the payout is at least that prize.
		Assert.True(m.finalCreditPayout >= m.freegamePrize);

		arena.prizeChests[2].SendMessage("ButtonClick"); // the chest's button message
		// Picking chest 2 reveals the prize already paid, formatted with thousands separators,
		// e.g. 1,500.
		Assert.Equal(m.freegamePrize.ToString("#,##0"), arena.prizeChests[2].numberLabel.text);
		Assert.True(BootedGame.RunUntil(() => arena.oddsGroup.activeSelf, 120));
		arena.oddsChests[0].SendMessage("ButtonClick");
		Assert.Equal("x" + m.colosseumMult, arena.oddsChests[0].numberLabel.text);
		// After the multiplier pick, the arena closes itself within 120 steps.
		Assert.True(BootedGame.RunUntil(() => !arenaObject.activeSelf, 120));
	}

	[Fact]
	public void ChargeLandingOnAFullishMeterOffersThePowerSpin()
	{
		engine.hasPowerSpins = true;
		// A charge chance of 1 means a charge always lands. Starting the meter at 96 makes that
		// charge fill it, so the slider reads 1 and the choice opens.
		engine.powerUpChargeChance = 1f;
		Engine.Step();
		engine.power_up_charge = 96;
		App.Player.Properties.coins = 10000;
		SlotsRNGGod.rand = new System.Random(2);

		Spin();
		Assert.True(engine.power_up_charge_hit);
		Assert.Equal(1f, controls.powerUpSlider.sliderValue);
		Assert.True(powerUpChoice.activeSelf);
	}

	[Fact]
	public void LowCoinsPromptShowsAfterASpinLeavesTheThresholdAndClosesWhenCoinsRise()
	{
		BootedGame.RunUntil(() => false, 70); // the scene has been open a while (its entry closes the prompt after 2 s)
		// The player's bingo credits are set high at the next step, so only the coins decide the
		// prompt.
		App.Player.level = 8;
		App.Player.SetCredits(1000000); // the bingo balance plays no part in the slots' prompt
		// At bet level 2 the spin costs 40, so a losing spin leaves coins exactly at
		// lowCreditsThreshold. That already shows the prompt.
		App.Player.Properties.coins = controls.lowCreditsThreshold + 40;
		SlotsRNGGod.rand = new System.Random(1);

		Spin();
		Assert.Equal(0, engine.machine.finalCreditPayout);
		Assert.True(lowCoinsPrompt.activeSelf);
		BootedGame.RunUntil(() => false, 90);
		Assert.True(lowCoinsPrompt.activeSelf); // stays while the coins are low

		PlayerScore.Instance.SetCredits(controls.lowCreditsThreshold + 1);
		// Raising coins to one above the threshold closes the prompt within 90 steps. Coins at the
		// threshold keep it open.
		Assert.True(BootedGame.RunUntil(() => !lowCoinsPrompt.activeSelf, 90));
	}

	[Fact]
	public void BetListPickWithNoEntrySelectedKeepsTheBet()
	{
		GameObject bets = Child("bets");
		UIPopupList popup = bets.AddComponent<UIPopupList>();
		bets.AddComponent<BetPopupList>();
		// Setting the selection to a value that is not listed leaves the bet level at 2, the level
		// the constructor set.
		popup.selection = "not a listed bet";
		Assert.Equal(2, engine.betLevelSelection);
	}
}
