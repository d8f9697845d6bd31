// Covers the bingo game's own rules: dealing a card, ball calling, daubing to a bingo, bonus squares, RandomSet draws, store purchases (BuyItem), chest prizes and level thresholds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>RandomSet, the picker behind cards, ball draws, chests and wheels (no engine objects).</summary>
public class BingoTestsRandomSet
{
	/// <summary>
	/// The range 1..75 minus the used 13 leaves 74 values, so 74 rolls must return each of them
	/// exactly once. After that, count() is 0 and roll() returns -1 instead of a value. reset()
	/// brings back all 75, including the one marked used.
	/// </summary>
	[Fact]
	public void DrawsEveryValueOnceWithoutReplacementThenRunsOut()
	{
		// The seed only fixes the order of the draws; the sorted comparison below holds for any
		// order.
		UnityEngine.Random.seed = 7;
		RandomSet set = new RandomSet();
		// addIntRange includes both ends, which is why reset() later counts 75 values and not 74.
		set.addIntRange(1, 75);
		// use() takes 13 out of the pool before any draw, so 74 rolls empty it rather than 75.
		set.use(13);

		List<int> drawn = new List<int>();
		for (int i = 0; i < 74; i++)
			drawn.Add(set.roll());

		Assert.Equal(Enumerable.Range(1, 75).Where(n => n != 13), drawn.OrderBy(n => n));
		Assert.Equal(0, set.count());
		Assert.Equal(-1, set.roll());

		set.reset();
		Assert.Equal(75, set.count());
	}

	[Fact]
	public void RollsByWeightRepeatsWithTheSeedAndRangesIncludeBothEnds()
	{
		// Builds a fresh set on each call, so two calls with the same seed can be compared roll by
		// roll.
		List<int> Rolls(int seed)
		{
			UnityEngine.Random.seed = seed;
			RandomSet set = new RandomSet();
			// With replacement on, a rolled value stays in the pool, so 4000 rolls from three
			// values never run out.
			set.replacement = true;
			// A weight of 0 keeps 1 out of every roll. Weights 1 and 3 make a 3 about three times
			// as likely as a 2: roughly 1000 twos and 3000 threes in 4000 rolls, a ratio the 2.6
			// to 3.4 band allows.
			set.add(1, 0);
			set.add(2, 1);
			set.add(3, 3);
			List<int> rolls = new List<int>();
			for (int i = 0; i < 4000; i++)
				rolls.Add(set.roll());
			return rolls;
		}

		List<int> first = Rolls(11);
		Assert.DoesNotContain(1, first);
		double ratio = first.Count(n => n == 3) / (double)first.Count(n => n == 2);
		Assert.InRange(ratio, 2.6, 3.4);
		// The same seed gives the identical sequence, so the draws depend only on
		// UnityEngine.Random's state.
		Assert.Equal(first, Rolls(11));

		// Chest items and the free jackpot ball rely on singleInRange(min, max) including max.
		UnityEngine.Random.seed = 3;
		HashSet<int> seen = new HashSet<int>();
		// Over 400 draws, seeing 5 at all proves the upper bound is inclusive, and seeing 2 proves
		// the lower one is.
		for (int i = 0; i < 400; i++)
			seen.Add(RandomSet.singleInRange(2, 5));
		Assert.Equal(new[] { 2, 3, 4, 5 }, seen.OrderBy(n => n));
	}
}

/// <summary>A card dealt and played in the florida (standard) room, with a Game and Balls of its own.</summary>
[Collection("game")]
public class BingoTestsCard : IDisposable
{
	readonly BootedGame booted;
	readonly GameObject holder;
	/// <summary>
	/// Game and Balls sit on one holder, so Dispose removes both together; xUnit builds a new
	/// instance per test, so each test starts with a fresh Game and Balls.
	/// </summary>
	readonly Game game;
	readonly Balls balls;

	public BingoTestsCard(BootedGame booted)
	{
		this.booted = booted;
		// Florida is made the current room first, because the coin range checked later is
		// florida's coinsSquareLow..coinsSquareHigh.
		GameRoom.SetCurrentGame(LocationsManager.Instance.getLocationDef("florida"));

		// The parts of the game scene the card rules reach: Game (with its mega cards panel) and Balls.
		holder = new GameObject("BingoTestsGame");
		game = holder.AddComponent<Game>();
		GameObject panel = new GameObject("MegaCardsGameUI");
		panel.transform.parent = holder.transform;
		MegaCardsGameUI megaCards = panel.AddComponent<MegaCardsGameUI>();
		// HostSetup.Serialize sets the bingosLabel field by name on the mega cards panel.
		HostSetup.Serialize(megaCards, "bingosLabel", panel.AddComponent<UILabel>());
		game.megaCardsGameUI = megaCards;

		balls = holder.AddComponent<Balls>();
		balls.bingoBallsObj = Child("BingoBalls");
		balls.ballsLeftGroup = Child("BallsLeft");
		balls.goodLuckLabel = Child("GoodLuck");
		// The called table gets exactly one Called component, created as a child of the holder.
		HostSetup.Serialize(balls, "sceneCalledTable", new Called[] { Child("Called").AddComponent<Called>() });
		game.balls = balls;
	}

	/// <summary>
	/// Each child is parented to the holder, so Dispose destroying the holder takes the child with
	/// it.
	/// </summary>
	GameObject Child(string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = holder.transform;
		return child;
	}

	public void Dispose()
	{
		// DestroyImmediate removes the holder and all its children at once, so no object from this
		// test remains for the next test on the shared booted game.
		UnityEngine.Object.DestroyImmediate(holder);
	}

	[Fact]
	public void DealsEachColumnFromItsOwnRangeWithAFreeDaubedCentreAndItsBonusSquares()
	{
		UnityEngine.Random.seed = 21;
		// Thirty deals under one seed give many cards to check; the loop value is passed to
		// HiddenBoard as its index.
		for (int n = 0; n < 30; n++)
		{
			HiddenBoard card = new HiddenBoard(n);
			int[] boxes = card.getBoxes();
			bool[] checks = card.getChecks();
			BoardBox.Bonus[] bonuses = card.getBonuses();

			// The 25 boxes run row by row, so index 12 is the centre (row 2, column 2): stored as
			// 0, already checked and never a bonus.
			Assert.Equal(25, boxes.Length);
			Assert.Equal(0, boxes[12]);
			Assert.True(checks[12]);
			Assert.Equal(BoardBox.Bonus.NONE, bonuses[12]);
			for (int i = 0; i < 25; i++)
			{
				if (i == 12) continue;
				// i % 5 gives the column. For example, box 7 is in column 2, so its number must be
				// between 31 and 45.
				int column = i % 5;
				Assert.InRange(boxes[i], column * 15 + 1, column * 15 + 15);
				Assert.False(checks[i]);
			}
			// Twenty-four distinct non-zero numbers means no number appears twice on a card.
			Assert.Equal(24, boxes.Where(b => b != 0).Distinct().Count());
			Assert.Equal(1, bonuses.Count(b => b == BoardBox.Bonus.COIN));
			Assert.Equal(2, bonuses.Count(b => b == BoardBox.Bonus.TREASURE));
			Assert.False(card.isBingoed());
		}
	}

	/// <summary>
	/// Each case lists box indices. A line through the centre lists only four, because box 12
	/// starts out daubed.
	/// </summary>
	[Theory]
	[InlineData(new[] { 10, 11, 13, 14 })]   // middle row, through the free centre
	[InlineData(new[] { 0, 1, 2, 3, 4 })]     // top row
	[InlineData(new[] { 2, 7, 17, 22 })]      // N column, through the free centre
	[InlineData(new[] { 4, 8, 16, 20 })]      // diagonal, through the free centre
	[InlineData(new[] { 0, 5, 10, 15, 20 })]  // B column
	public void DaubingTheCalledNumbersOfALineIsABingoOnlyOnTheLastOne(int[] line)
	{
		UnityEngine.Random.seed = 5;
		HiddenBoard card = new HiddenBoard(0);
		game.getHiddenBoards().Add(card);
		int[] boxes = card.getBoxes();

		// A number that is not on the card daubs nothing.
		int missing = Enumerable.Range(1, 75).First(n => !boxes.Contains(n));
		game.ballCalled(missing);
		Assert.Equal(0, game.daubs);

		// The card is checked for no bingo before each daub, so the bingo can only come with the
		// last box of the line.
		for (int i = 0; i < line.Length; i++)
		{
			Assert.False(card.isBingoed());
			game.ballCalled(boxes[line[i]]);
			Assert.True(card.getChecks()[line[i]]);
		}
		Assert.True(card.isBingoed());
		Assert.Equal(1, game.BingosWon);
		// The daub count equals the listed boxes, so the pre-checked centre is not counted as a
		// daub.
		Assert.Equal(line.Length, game.daubs);

		// A bingoed card takes no more daubs and wins no second bingo.
		int other = Enumerable.Range(0, 25).First(i => i != 12 && !line.Contains(i) && !card.getChecks()[i]);
		game.ballCalled(boxes[other]);
		Assert.False(card.getChecks()[other]);
		Assert.Equal(1, game.BingosWon);
		Assert.Equal(line.Length, game.daubs);
	}

	[Fact]
	public void DaubingBonusSquaresPaysCoinsInTheRoomRangeAndChests()
	{
		UnityEngine.Random.seed = 8;
		HiddenBoard card = new HiddenBoard(0);
		game.getHiddenBoards().Add(card);
		BoardBox.Bonus[] bonuses = card.getBonuses();
		// Only the three bonus squares are called (one coin, two treasures), which gives 3 daubs
		// and 2 chests.
		for (int i = 0; i < 25; i++)
			if (bonuses[i] != BoardBox.Bonus.NONE)
				game.ballCalled(card.getBoxes()[i]);

		Dictionary<string, int> info = game.getBoardInfo();
		Assert.InRange(info["coins"], 25, 35);   // florida coinsSquareLow..coinsSquareHigh
		Assert.Equal(2, info["chests"]);
		Assert.Equal(3, info["daubs"]);
		Assert.False(card.isBingoed());
	}

	[Fact]
	public void CallingTheBallsDrawsDistinctNumbersIncludingTheGuaranteedOnesAndDaubsTheCardToABingo()
	{
		UnityEngine.Random.seed = 13;
		HiddenBoard card = new HiddenBoard(0);
		game.getHiddenBoards().Add(card);
		int[] boxes = card.getBoxes();
		List<int> middleRow = new List<int> { boxes[10], boxes[11], boxes[13], boxes[14] };

		// The middle row's four numbers are passed as numbers that must be drawn; together with
		// the free centre, they guarantee a bingo once all balls are called.
		balls.init(middleRow);

		// Nothing is called before calling starts; the regular draw is 30-34 distinct numbers.
		Assert.DoesNotContain(Enumerable.Range(1, 75), n => balls.checkIfBallCalled(n));
		int regular = Enumerable.Range(1, 75).Count(n => balls.generated(n));
		// The draw size falls between the room's minimum and maximum ball counts, both shifted by
		// the game's ball-count bonus.
		Assert.InRange(regular, GameRoom.BALLS_CALL_COUNT_MIN + game.getBallCountBonus(), GameRoom.BALLS_CALL_COUNT_MAX + game.getBallCountBonus());
		Assert.Equal(regular, balls.getRemainingNumberCount());
		Assert.All(middleRow, n => Assert.True(balls.generated(n)));

		// The asserts run right after this call without stepping a frame, so callRemainingBalls
		// calls every generated ball before it returns.
		balls.callRemainingBalls();

		Assert.All(middleRow, n => Assert.True(balls.checkIfBallCalled(n)));
		Assert.Equal(regular, Enumerable.Range(1, 75).Count(n => balls.checkIfBallCalled(n)));
		Assert.Equal(regular, balls.TotalBallsCalled);
		Assert.Equal(regular, balls.getCalledCount());
		Assert.True(card.isBingoed());
		Assert.Equal(1, game.BingosWon);
	}

	[Fact]
	public void AResumedRoundKeepsItsCardAndDaubsAndFinishingItCallsOnlyTheBallsNotYetCalled()
	{
		UnityEngine.Random.seed = 31;
		HiddenBoard dealt = new HiddenBoard(0);
		int[] boxes = dealt.getBoxes();
		int coinBox = Array.IndexOf(dealt.getBonuses(), BoardBox.Bonus.COIN);
		int coinNumber = boxes[coinBox];
		// The card is saved before any ball is called, so it holds no daubs. The coin daub checked
		// below comes from the ten balls already called in the resumed Balls.
		IDictionary savedCard = dealt.suspendGame();

		// Saved after 10 balls, the 10th being the coin square's number; the other card numbers
		// come next and end the regular draw of 33.
		List<int> notOnCard = Enumerable.Range(1, 75).Where(n => !boxes.Contains(n)).ToList();
		List<int> order = new List<int>();
		order.AddRange(notOnCard.Take(9));
		order.Add(coinNumber);
		order.AddRange(boxes.Where(n => n != 0 && n != coinNumber));
		order.AddRange(notOnCard.Skip(9));
		// jackpotBalls holds one false entry per number in the order list; totalBallsCalled
		// matches counter at 10.
		Dictionary<string, object> savedBalls = new Dictionary<string, object> {
			{ "counter", 10 }, { "totalBalls", 33 }, { "totalBallsCalled", 10 }, { "delay", 5000 },
			{ "generatedNumbers", order }, { "jackpotBalls", order.Select(n => false).ToList() },
			{ "freeJackpotBall", false }, { "ballsPackageAvailable", true }, { "gameEnded", false } };

		// Balls is resumed before the card.
		balls.resumeGame(new pririto.storage.JsonDictionary(savedBalls));
		HiddenBoard card = new HiddenBoard(0);
		card.resumeGame(new pririto.storage.JsonDictionary(savedCard));
		game.getHiddenBoards().Add(card);

		Assert.Equal(boxes, card.getBoxes());
		Assert.Equal(dealt.getBonuses(), card.getBonuses());
		// Only the coin box and the centre are checked, listed in ascending order to match the
		// Where result.
		Assert.Equal(new[] { coinBox, 12 }.OrderBy(i => i), Enumerable.Range(0, 25).Where(i => card.getChecks()[i]));

		balls.callRemainingBalls();

		// The coin square was paid before the save; finishing the round pays it no second time.
		Assert.Equal(0, game.getBoardInfo()["coins"]);
		Assert.Equal(33, balls.TotalBallsCalled);
		Assert.Equal(33, balls.getCalledCount());
		// order[33] is the first number past the 33-ball draw, so it must stay uncalled.
		Assert.False(balls.checkIfBallCalled(order[33]));
		Assert.True(card.isBingoed());
	}
}

/// <summary>The player's purchases, chest prizes and level values, on the booted game's player.</summary>
/// <summary>The balances a chest pays into (coins, credits, keys, power-ups and florida's items), put back by Restore.</summary>
public class ChestBalances
{
	/// <summary>
	/// The player's properties are read once, when the snapshot is created.
	/// </summary>
	readonly PlayerProperties props = App.Player.Properties;
	public readonly decimal Coins, Credits;
	public readonly int Keys, Powerups;
	public readonly Dictionary<string, int> Florida;

	public ChestBalances()
	{
		Coins = props.coins;
		Credits = App.Player.credits;
		Keys = props.keys;
		Powerups = props.powerups_count;
		// Florida's items are copied into a new dictionary, so later changes to the player's items
		// leave the snapshot unchanged.
		Florida = new Dictionary<string, int>(props.GetItemsByLocation("florida"));
	}

	public void Restore()
	{
		props.coins = Coins;
		// AddCredits is given the difference. For example, 520 credits now and 500 saved adds -20,
		// which sets the balance back to exactly 500.
		App.Player.AddCredits(Credits - App.Player.credits, false);
		props.keys = Keys;
		props.powerups_count = Powerups;
		// The dictionary GetItemsByLocation returns is cleared and refilled in place with the
		// saved counts.
		Dictionary<string, int> floridaItems = props.GetItemsByLocation("florida");
		floridaItems.Clear();
		foreach (KeyValuePair<string, int> item in Florida)
			floridaItems.Add(item.Key, item.Value);
	}
}

[Collection("game")]
public class BingoTestsPlayer
{
	readonly BootedGame booted;
	public BingoTestsPlayer(BootedGame booted) { this.booted = booted; }

	/// <summary>
	/// BuyItem returns 1 for a stackable purchase, 0 when funds are short and 2 for a dauber.
	/// Trace: 100 coins minus 30 is 70, minus 20 is 50. Then 500 credits minus 200 is 300, and the
	/// coins rise by 40 to 90.
	/// </summary>
	[Fact]
	public void BuyItemChargesTheRightBalanceAndRefusesWhenFundsAreShort()
	{
		PlayerProperties props = App.Player.Properties;
		decimal coins = props.coins, credits = App.Player.credits;
		int keys = props.keys, powerups = props.powerups_count;
		string dauber = props.dauber;
		try
		{
			props.coins = 100;
			// Adding the difference sets credits to exactly 500, whatever the balance was.
			App.Player.AddCredits(500 - App.Player.credits, false);

			// Stackable items priced in coins.
			Assert.Equal(1, props.BuyItem("powerups", "pu_pack", 5, 30, "coins"));
			Assert.Equal(70m, props.coins);
			Assert.Equal(powerups + 5, props.powerups_count);
			Assert.Equal(1, props.BuyItem("keys", "key_pack", 2, 20, "coins"));
			Assert.Equal(50m, props.coins);
			Assert.Equal(keys + 2, props.keys);

			// Coins are bought with credits.
			Assert.Equal(1, props.BuyItem("coins", "coin_pack", 40, 200, "credits"));
			Assert.Equal(300m, App.Player.credits);
			Assert.Equal(90m, props.coins);

			// Short funds: nothing is charged or given.
			Assert.Equal(0, props.BuyItem("powerups", "pu_pack", 5, 91, "coins"));
			Assert.Equal(0, props.BuyItem("coins", "coin_pack", 40, 301, "credits"));
			Assert.Equal(90m, props.coins);
			Assert.Equal(300m, App.Player.credits);
			Assert.Equal(powerups + 5, props.powerups_count);

			// A dauber is charged once and selected again for free.
			string id = "tbingo_dauber";
			Assert.Equal(2, props.BuyItem("daubers", id, 1, 40, "coins"));
			Assert.Equal(50m, props.coins);
			Assert.True(props.HasDauber(id));
			Assert.Equal(id, props.dauber);
			// The old dauber is selected again, so the next buy has to re-select the owned dauber;
			// the coins stay at 50.
			props.dauber = dauber;
			Assert.Equal(2, props.BuyItem("daubers", id, 1, 40, "coins"));
			Assert.Equal(50m, props.coins);
			Assert.Equal(id, props.dauber);
		}
		finally
		{
			// Every balance the test touched is put back, even if an assert failed.
			props.coins = coins;
			App.Player.AddCredits(credits - App.Player.credits, false);
			props.keys = keys;
			props.powerups_count = powerups;
			props.daubers.Remove("tbingo_dauber");
			props.dauber = dauber;
		}
	}

	[Fact]
	public void ChestPrizesAreCreditedAndTheFirstGameNeverGivesAnItem()
	{
		GameRoom.SetCurrentGame(LocationsManager.Instance.getLocationDef("florida"));
		PlayerProperties props = App.Player.Properties;
		// A default of -1 marks the key as absent, so the finally block deletes it rather than
		// writing -1.
		int numGames = PlayerPrefs.GetInt("NUM_GAMES", -1);
		ChestBalances before = new ChestBalances();
		List<string> florida = LocationsManager.Instance.GetItemsByLocation("florida");
		// Records how many of each florida collection item the player held before any roll.
		Dictionary<string, int> itemsBefore = florida.ToDictionary(i => i, i => props.HasCollectionItem(i));
		GameObject holder = new GameObject("BingoTestsChest");
		try
		{
			Chest chest = holder.AddComponent<Chest>();
			chest.init(LocationsManager.Instance.GetIndexByLocation("florida"));

			Dictionary<string, int> won = new Dictionary<string, int>();
			void Roll(int times)
			{
				for (int i = 0; i < times; i++)
				{
					Hashtable prize = chest.RolledItem();
					string sprite = (string)prize["spriteName"];
					// Adds each prize's amount to a running total per spriteName.
					won[sprite] = (won.TryGetValue(sprite, out int n) ? n : 0) + (int)prize["amount"];
				}
			}

			UnityEngine.Random.seed = 17;
			// NUM_GAMES set to 1 is the first game, whose draw contains only the four _fx
			// balances.
			PlayerPrefs.SetInt("NUM_GAMES", 1);
			chest.SetupRoll();
			Roll(60);
			Assert.Equal(new[] { "coin_fx", "credit_fx", "key_fx", "powerup_fx" }, won.Keys.OrderBy(k => k));
			Assert.Equal(before.Coins + won["coin_fx"], props.coins);
			Assert.Equal(before.Credits + won["credit_fx"], App.Player.credits);
			Assert.Equal(before.Keys + won["key_fx"], props.keys);
			Assert.Equal(before.Powerups + won["powerup_fx"], props.powerups_count);

			// Later games add florida's collection items to the draw, and a won item is collected.
			won.Clear();
			// With the key deleted, the game no longer counts as the first, so florida's items
			// enter the draw.
			PlayerPrefs.DeleteKey("NUM_GAMES");
			chest.SetupRoll();
			Roll(60);
			List<string> itemsWon = won.Keys.Where(k => !k.EndsWith("_fx")).ToList();
			Assert.NotEmpty(itemsWon);
			Assert.All(itemsWon, item => Assert.Contains(item, florida));
			// HasCollectionItem returns a count, so each item won must raise it by the amount won.
			Assert.All(itemsWon, item => Assert.Equal(itemsBefore[item] + won[item], props.HasCollectionItem(item)));
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(holder);
			if (numGames == -1) PlayerPrefs.DeleteKey("NUM_GAMES"); else PlayerPrefs.SetInt("NUM_GAMES", numGames);
			before.Restore();
		}
	}

	[Fact]
	public void LevelValuesGrowWithTheLevelAndASecretGiftComesOnlyWhenLevellingUpToAFifthLevel()
	{
		// Saves the static gift totals, which setLevel changes as the test runs.
		int credit = Economy.totalSecretGiftCredit, powerUp = Economy.totalSecretGiftPowerUp, received = Economy.receivedSecretGiftLevel;
		try
		{
			// Level 1 needs 100 xp, and the first secret gift level is 5.
			Economy.setLevel(1);
			Assert.Equal(100, Economy.xpNeeded);
			Assert.Equal(5, Economy.nextSecretGiftLevel);
			Economy.setLevel(4);
			int xp4 = Economy.xpNeeded, creditBonus4 = Economy.levelCreditBonus, coinBonus4 = Economy.levelCoinBonus;
			Assert.True(xp4 > 100);
			Assert.Equal(credit, Economy.totalSecretGiftCredit);

			// Going from 4 to 5 raises xpNeeded and both level bonuses, grants the gift and moves
			// the next gift level to 10.
			Economy.setLevel(5);
			Assert.True(Economy.xpNeeded > xp4 && Economy.levelCreditBonus > creditBonus4 && Economy.levelCoinBonus > coinBonus4);
			Assert.Equal(5, Economy.receivedSecretGiftLevel);
			Assert.True(Economy.totalSecretGiftCredit > credit);
			Assert.True(Economy.totalSecretGiftPowerUp > powerUp);
			Assert.Equal(10, Economy.nextSecretGiftLevel);

			// Loading the same level again, or levelling to a level that is not a gift level, gives nothing more.
			int giftCredit = Economy.totalSecretGiftCredit;
			// Setting level 5 again and then level 6 leaves the gift credit where it was.
			Economy.setLevel(5);
			Economy.setLevel(6);
			Assert.Equal(giftCredit, Economy.totalSecretGiftCredit);
		}
		finally
		{
			// Puts the economy back on the player's real level before restoring the gift totals.
			Economy.setLevel(App.Player.level);
			Economy.totalSecretGiftCredit = credit;
			Economy.totalSecretGiftPowerUp = powerUp;
			Economy.receivedSecretGiftLevel = received;
		}
	}
}
