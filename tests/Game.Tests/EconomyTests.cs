// Covers: economy screens — club sync/collect (ClubManager, UIClub), coupons (CouponsHandler), timed sales (TimedSalesHandler, SalesController), daily goals (DailyGoalsManager).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using pririto.storage.utils;
using UnityEngine;
using Xunit;

[Collection("game")]
public class EconomyTests
{
	readonly BootedGame game;

	/// <summary>
	/// Waits up to 200 frames for purchases to initialize; the result is not asserted.
	/// </summary>
	public EconomyTests(BootedGame game)
	{
		this.game = game;
		BootedGame.RunUntil(() => App.Purchases.Initialized, 200);
	}

	// ---------- Clubs ----------

	/// <summary>Runs a ClubManager sync to its end and returns its result.</summary>
	static bool Sync()
	{
		// result stays null until the sync callback runs; the assert fails if no answer comes
		// within 600 frames.
		bool? result = null;
		ClubManager.sync(ok => result = ok);
		Assert.True(BootedGame.RunUntil(() => result.HasValue, 600));
		return result.Value;
	}

	/// <summary>
	/// The server records each request as its path, a space and its body. The trailing space keeps
	/// a path from matching a longer one that starts the same way.
	/// </summary>
	string LastRequest(string path)
	{
		return game.Server.Requests.Last(r => r.StartsWith(path + " "));
	}

	[Fact]
	public void ClubSyncSendsThePendingPointsAndCommendationsAndReadsTheClubBack()
	{
		// The first sync sends anything left pending by earlier tests, so the next request body
		// holds only this test's 30 points and its commendation of "9".
		Assert.True(Sync());
		ClubManager.contribute(30, ContributionCondition.BIG_WIN);
		ClubManager.commend("9");

		Assert.True(Sync());

		// Strips the path and space to get the JSON body; MiniJSON reads whole numbers as long,
		// hence 30L.
		var body = (Dictionary<string, object>)MiniJSON.Json.Deserialize(LastRequest("/api/clubs/sync").Substring("/api/clubs/sync ".Length));
		Assert.Equal(30L, body["contribution"]);
		Assert.Equal(new object[] { "9" }, ((List<object>)body["commended"]).ToArray());
		Assert.Equal(App.Player.id, body["user_public_id"]);
		// The server's standing replaces the local count; nothing is left pending.
		Assert.Equal(("Daubers", 1200, 4, 2, 300, 2), (ClubManager.clubName, ClubManager.clubScore, ClubManager.clubRank, ClubManager.clubUserRank, ClubManager.clubUserContribution, ClubManager.clubUserCount));
		Assert.Equal((1000, 2000, 500, 250), (ClubManager.lastThreshold, ClubManager.nextThreshold, ClubManager.nextReward, ClubManager.availableClubMilestoneBonus));
		Assert.Empty(ClubManager.commendedIdsToSync);
		Assert.Equal(new[] { "Ann", "Me" }, ClubManager.rankedClubUsers.Select(u => (string)u[UIClub.nameKey]).ToArray());
		Assert.Equal(new[] { false, true }, ClubManager.rankedClubUsers.Select(u => (bool)u[UIClub.meKey]).ToArray());
		Assert.Equal(900, ClubManager.rankedClubUsers[0][UIClub.contributionKey]);
		Assert.True(ClubManager.clubDayCountdown > TimeSpan.FromMinutes(59));
	}

	[Fact]
	public void ClubPointsEarnedWhileTheServerIsUnreachableAreKeptForTheNextSync()
	{
		Assert.True(Sync());
		// App keeps its requester in a private static field, which is swapped by reflection.
		FieldInfo field = typeof(App).GetField("networkManager", BindingFlags.NonPublic | BindingFlags.Static);
		object requester = field.GetValue(null);
		// This requester gets no answer, so the sync below reports failure.
		field.SetValue(null, new JsonApiRequester("http://127.0.0.1:9", false));
		try
		{
			ClubManager.contribute(40, ContributionCondition.LEVEL_UP);
			ClubManager.commend("9");
			Assert.False(Sync());
			// The local score is the server's 1200 plus the 40 points contributed while offline.
			Assert.Equal(1240, ClubManager.clubScore);
			Assert.Contains("9", ClubManager.commendedIdsToSync);
		}
		finally
		{
			// The original requester is restored before the next sync, even if an assert failed.
			field.SetValue(null, requester);
		}

		// This sync sends the kept 40 points and "9"; the server's 1200 then replaces the local
		// 1240 and the pending list empties.
		Assert.True(Sync());
		string sent = LastRequest("/api/clubs/sync");
		Assert.Contains("\"contribution\":40", sent);
		Assert.Contains("\"commended\":[\"9\"]", sent);
		Assert.Equal(1200, ClubManager.clubScore);
		Assert.Empty(ClubManager.commendedIdsToSync);
	}

	[Fact]
	public void CollectingAClubBonusCreditsItOnceAndTellsTheServer()
	{
		Assert.True(Sync());
		int bonus = ClubManager.availableClubMilestoneBonus;
		Assert.Equal(250, bonus);
		int collects;
		// Counts earlier collect requests, so the new one can be detected by a higher count.
		collects = game.Server.Requests.Count(r => r.StartsWith("/api/clubs/collect "));

		GameObject screen = new GameObject("club-screen");
		// The screen is inactive before UIClub is added, so Unity does not run UIClub's Awake on
		// add.
		screen.SetActive(false);
		UIClub club = screen.AddComponent<UIClub>();
		GameObject plateObject = new GameObject("club-reward");
		ClubBonusPlate plate = plateObject.AddComponent<ClubBonusPlate>();
		plate.nameLabel = plateObject.AddComponent<UILabel>();
		plate.amountLabel = new GameObject("amount").AddComponent<UILabel>();
		club.clubReward = plate;
		club.clubCommendable = new GameObject("commendable");
		club.clubCommendation = new GameObject("commendation");
		club.nextReward = new GameObject("next-reward");
		try
		{
			decimal credits = App.Player.credits;
			plate.SetInfo("Milestone", bonus, club, ClubRewardType.MILESTONE);
			// Collecting twice must credit the bonus only once.
			plate.CollectBonus();
			plate.CollectBonus();
			// The condition is never true, so this simply runs 120 frames.
			BootedGame.RunUntil(() => false, 120);

			Assert.Equal(credits + bonus, App.Player.credits);
			Assert.Equal(0, ClubManager.availableClubMilestoneBonus);
			// With nothing else to collect the screen moves on to the next-reward countdown.
			Assert.True(club.nextReward.activeSelf);
			Assert.False(plateObject.activeSelf);
			// The collect request goes out in the background, so the test waits up to 300 frames
			// for it.
			Assert.True(BootedGame.RunUntil(() => game.Server.Requests.Count(r => r.StartsWith("/api/clubs/collect ")) > collects, 300));
			Assert.Contains("\"bonus\":\"milestone\"", LastRequest("/api/clubs/collect"));
		}
		finally
		{
			// The amount label and the three screen objects are not children of the screen, so
			// each is destroyed on its own.
			foreach (GameObject o in new[] { screen, plateObject, plate.amountLabel.gameObject, club.clubCommendable, club.clubCommendation, club.nextReward })
				UnityEngine.Object.DestroyImmediate(o);
		}
	}

	// ---------- Coupons ----------

	[Fact]
	public void AFirstTimeCouponIsAwardedOfferedWhileActiveAndRedeemedByAPaidPurchase()
	{
		Player player = App.Player;
		float totalPurchase = player.TotalPurchase;
		// Clearing these keys makes the first-time coupons start again at tier 1, with no snubs
		// counted.
		foreach (string key in new[] { "ftb_granted1", "ftb_granted2", "ftb_granted3", "sequential_snubs" }) PlayerPrefs.DeleteKey(key);
		// A total purchase of 0 marks the player as a non-purchaser, who gets the first-time-buyer
		// coupons.
		player.TotalPurchase = 0f;
		CouponsHandler handler = CouponsHandler.Instance;
		List<Coupon> mine = new List<Coupon>();
		try
		{
			// The odds may snub a player at most three times in a row; a non-purchaser gets the
			// first-time-buyer coupons in order.
			for (int tier = 1; tier <= 2; tier++)
			{
				Coupon awarded = null;
				// Up to four tries, since a player may be snubbed at most three times in a row.
				for (int i = 0; i < 4 && awarded == null; i++) awarded = handler.AwardCoupon();
				Assert.NotNull(awarded);
				mine.Add(awarded);
				Assert.Equal("first_time_coupon" + tier, awarded.Id);
				Assert.Equal("bingo_first_time_coupon" + tier, awarded.PurchaseId);
				Assert.Contains(awarded, player.Coupons);
			}
			Coupon first = mine[0], second = mine[1];
			// The second coupon expires about 15 minutes from now, within 5 seconds of tolerance.
			Assert.Equal(DateTime.UtcNow.AddMinutes(15), second.ExpirationDate, TimeSpan.FromSeconds(5));
			Assert.Same(first, handler.GetBestCoupon());

			// An expired coupon is no longer offered.
			first.ExpireCoupon();
			Assert.Same(second, handler.GetBestCoupon());

			// An unpaid purchase spends nothing.
			decimal credits = player.credits;
			// With the next purchase unpaid, buying through the coupon changes neither the credits
			// nor the coupon list.
			GooglePurchasesBridge.NextPurchasePays = false;
			handler.PurchaseCoupon(second);
			Assert.Equal(credits, player.credits);
			Assert.Contains(second, player.Coupons);

			// A paid one pays the coupon (plus the VIP share) and spends it.
			int amount = CouponsHandler.GetTotalAmountByCouponId(second.Id);
			Assert.Equal(224, amount);
			// The VIP share is truncated to a whole number before it is added.
			decimal vip = (int)VipHandler.Instance.GetAdditionalAmountByAmount((decimal)amount);
			NativePurchase completed = null;
			Action<NativePurchase> onDone = p => completed = p;
			App.Purchases.addPurchaseListener(onDone, null);
			try
			{
				GooglePurchasesBridge.NextPurchasePays = true;
				handler.PurchaseCoupon(second);
				Assert.True(BootedGame.RunUntil(() => completed != null, 100));
			}
			finally
			{
				GooglePurchasesBridge.NextPurchasePays = false;
				App.Purchases.RemovePurchaseListeners(onDone, null);
			}
			Assert.Equal("bingo_first_time_coupon2", completed.Sku);
			// The credits grow by the coupon's 224 plus the VIP share, and only the spent coupon
			// leaves the list.
			Assert.Equal(credits + amount + vip, player.credits);
			Assert.DoesNotContain(second, player.Coupons);
			Assert.Contains(first, player.Coupons);
			Assert.Equal(4.99f, player.TotalPurchase, 3);
		}
		finally
		{
			// Deletes only the coupons this test awarded.
			foreach (Coupon c in mine) player.DeleteCoupon(c.Id);
			player.TotalPurchase = totalPurchase;
			player.SaveState();
		}
	}

	// ---------- Timed sales ----------

	[Fact]
	public void TimedSalesAreSavedAndReadBackActiveOnlyAndExtendedByType()
	{
		TimedSalesHandler.Instance.IsAnyTimedSaleActive();
		string saved = PlayerPrefs.GetString("saved_time_sales", null), counter = PlayerPrefs.GetString("saved_time_counter", null);
		PlayerPrefs.DeleteKey("saved_time_sales");
		PlayerPrefs.DeleteKey("saved_time_counter");
		GameObject holder = new GameObject("timed-sales");
		GameObject controller = new GameObject("sales").AddComponent<SalesController>().gameObject;
		try
		{
			TimedSalesHandler first = holder.AddComponent<TimedSalesHandler>();
			TimedSale rooms = first.GrantSale(SaleType.TimedSale3_UnlockRooms);
			TimedSale balls = first.GrantSale(SaleType.TimedSale1_extraBalls, 0, 4.99f);
			// Granting a type that is already active returns the same sale object.
			Assert.Same(balls, first.GrantSale(SaleType.TimedSale1_extraBalls));
			TimedSale xp = first.GrantSale(SaleType.TimedSale2_2xXP);
			// Starting the 2x XP perk two hours ago puts it past its 60 minutes, so it has lapsed
			// when read back.
			xp.startDate = DateTime.UtcNow.AddHours(-2);
			// A second UnlockRooms grant with 5 extends the first one; it reads back as 125
			// minutes with its start date unchanged.
			first.GrantSale(SaleType.TimedSale3_UnlockRooms, 5);

			// A second handler reads the saved state: the lapsed perk is gone, the rest come
			// back longest-running first.
			TimedSalesHandler second = holder.AddComponent<TimedSalesHandler>();
			TimedSale[] back = second.GetActiveTimedSalesOrderByRemainTime();
			Assert.Equal(new[] { SaleType.TimedSale3_UnlockRooms, SaleType.TimedSale1_extraBalls }, back.Select(s => s.saleType).ToArray());
			Assert.Equal((125, rooms.startDate), (back[0].durationInMinutes, back[0].startDate));
			Assert.Equal((60, balls.startDate, 4.99f), (back[1].durationInMinutes, back[1].startDate, back[1].pricePoint));
			Assert.Equal(DateTimeKind.Utc, back[1].startDate.Kind);
			Assert.False(second.IsTimedSaleActive(SaleType.TimedSale2_2xXP));
			// extraBalls was granted twice, so its purchase count is 2.
			Assert.Equal(2, second.GetTimeSalesPurchasedCount(SaleType.TimedSale1_extraBalls.ToString()));
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(holder);
			UnityEngine.Object.DestroyImmediate(controller);
			Restore("saved_time_sales", saved);
			Restore("saved_time_counter", counter);
		}
	}

	/// <summary>
	/// A null value means the key was absent, so the key is deleted rather than set.
	/// </summary>
	static void Restore(string key, string value)
	{
		if (value == null) PlayerPrefs.DeleteKey(key); else PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}

	[Fact]
	public void TheCurrentSaleLastsItsTimeAcrossRestartsAndIsReplacedOnceOver()
	{
		string saved = PlayerPrefs.GetString("current_sale", null);
		GameObject first = new GameObject("sales").AddComponent<SalesController>().gameObject;
		GameObject second = null, third = null;
		try
		{
			SalesController controller = first.GetComponent<SalesController>();
			// Reset gives a valid sale that lasts 24 hours.
			controller.Reset();
			Sale sale = controller.GetCurrentSale();
			Assert.True(sale.Valid);
			Assert.Equal(24 * 60, sale.durationInMinutes);

			// A restarted game keeps the same sale while it runs.
			UnityEngine.Object.DestroyImmediate(first);
			second = new GameObject("sales").AddComponent<SalesController>().gameObject;
			Sale again = second.GetComponent<SalesController>().GetCurrentSale();
			Assert.Equal((sale.saleType, sale.startDate, sale.pricePoint, sale.packageIndex), (again.saleType, again.startDate, again.pricePoint, again.packageIndex));

			// Once it is over, a new one starts now.
			again.startDate = DateTime.UtcNow.AddDays(-2);
			second.GetComponent<SalesController>().SaveCurrentSale();
			UnityEngine.Object.DestroyImmediate(second);
			third = new GameObject("sales").AddComponent<SalesController>().gameObject;
			Sale next = third.GetComponent<SalesController>().GetCurrentSale();
			Assert.True(next.Valid);
			Assert.Equal(DateTime.UtcNow, next.startDate, TimeSpan.FromSeconds(5));
		}
		finally
		{
			foreach (GameObject o in new[] { first, second, third }) if (o != null) UnityEngine.Object.DestroyImmediate(o);
			Restore("current_sale", saved);
		}
	}

	[Fact]
	public void BuyingATimedSaleGrantsItsPerkAndTheExtraCreditsAndEndsTheSale()
	{
		Player player = App.Player;
		TimedSalesHandler perks = TimedSalesHandler.Instance;
		string saved = PlayerPrefs.GetString("saved_time_sales", null), counter = PlayerPrefs.GetString("saved_time_counter", null);
		GameObject controllerObject = new GameObject("sales").AddComponent<SalesController>().gameObject;
		SalesController controller = controllerObject.GetComponent<SalesController>();
		// The LTO windows the scene's prefab carries: the bundle window and one per perk, in
		// SaleType order.
		LTOSaleWindowsManager windows = ConnectionlessPopupManager.GetWindow<LTOSaleWindowsManager>();
		// The private bundle and perk window fields are swapped by reflection for fresh windows,
		// one perk window per GameTimeSales entry; the originals are put back in the finally
		// block.
		FieldInfo bundleField = typeof(LTOSaleWindowsManager).GetField("bundleWindow", BindingFlags.NonPublic | BindingFlags.Instance);
		FieldInfo perksField = typeof(LTOSaleWindowsManager).GetField("ltoPerksWindows", BindingFlags.NonPublic | BindingFlags.Instance);
		object bundle = bundleField.GetValue(windows), perkWindows = perksField.GetValue(windows);
		GameObject windowObjects = new GameObject("lto-windows");
		bundleField.SetValue(windows, windowObjects.AddComponent<SaleBundleWindow>());
		perksField.SetValue(windows, SalesController.GameTimeSales.Select(t => new GameObject("lto-" + t).AddComponent<LimitedTimeOfferWindow>()).ToList());
		NativePurchase completed = null;
		Action<NativePurchase> onDone = p => completed = p;
		App.Purchases.addPurchaseListener(onDone, null);
		try
		{
			// Clears all perks, so the bought one is the only active sale afterwards (hence Single
			// below).
			perks.QAHACK_resetAllLTO();
			controller.SetSaleAndShow(SaleType.TimedSale2_2xXP, 128, 0);
			Sale sale = controller.PurchaseIntentSale;
			Assert.Equal(SaleType.TimedSale2_2xXP, sale.saleType);
			string sku = SalesController.GetPurchaseIdBySale(sale);
			pririto.storage.JsonDictionary package = PackagesManager.GetPackageById(sku);
			int packageCredits = package.getInt(PackagesManager.CREDITS, 0);
			// The sale's price point must match the price of the package behind its sku.
			Assert.Equal(sale.pricePoint, package.getFloat(PackagesManager.PRICE, 0f));
			decimal vip = (int)VipHandler.Instance.GetAdditionalAmountByAmount((decimal)packageCredits);
			decimal credits = player.credits;

			GooglePurchasesBridge.NextPurchasePays = true;
			Assert.True(App.Purchases.Purchase(sku));
			Assert.True(BootedGame.RunUntil(() => completed != null, 100));

			// The credits are the package credits, plus the VIP share, plus the package credits
			// times extraCredits rounded with Math.Round. For example, 100 credits at an
			// extraCredits of 0.25 would add 25.
			Assert.Equal(credits + packageCredits + vip + Math.Round(packageCredits * TimedSalesHandler.extraCredits), player.credits);
			Assert.True(perks.IsTimedSaleActive(SaleType.TimedSale2_2xXP));
			Assert.Equal(60, perks.GetActiveTimedSalesOrderByRemainTime().Single().durationInMinutes);
			// The bought sale is removed from current_sale, which ends it.
			Assert.False(PlayerPrefs.HasKey("current_sale"));
		}
		finally
		{
			GooglePurchasesBridge.NextPurchasePays = false;
			App.Purchases.RemovePurchaseListeners(onDone, null);
			perks.QAHACK_resetAllLTO();
			// The perk windows are read back from the field before the originals are restored, so
			// the fresh ones can be destroyed.
			foreach (LimitedTimeOfferWindow w in (List<LimitedTimeOfferWindow>)perksField.GetValue(windows)) UnityEngine.Object.DestroyImmediate(w.gameObject);
			UnityEngine.Object.DestroyImmediate(windowObjects);
			bundleField.SetValue(windows, bundle);
			perksField.SetValue(windows, perkWindows);
			UnityEngine.Object.DestroyImmediate(controllerObject);
			Restore("saved_time_sales", saved);
			Restore("saved_time_counter", counter);
		}
	}

	// ---------- Daily goals ----------

	[Fact]
	public void DailyGoalsStartWithTheFirstSetAdvanceOnMatchingEventsAndPayOnceAllAreDone()
	{
		Player player = App.Player;
		int level = player.level;
		// Deleting the saved goals makes the manager start again from the first set.
		PlayerPrefs.DeleteKey("dg_dailyGoals_data");
		try
		{
			// Math.Max keeps the player's level if it is already 3 or more.
			player.level = Math.Max(level, 3);
			new BingoDailyGoalComponent("bingo", "NativeCallbacks").initializeOnMainThread();
			DailyGoalsManager goals = DailyGoalsManager.Instance;
			Assert.True(goals.isInitialized);
			GoalInfo[] set = Enumerable.Range(0, 3).Select(goals.getCurrentGoalInfo).ToArray();
			Assert.Equal(new[] { BingoGoalSet.GOAL_COLLECT_BONUS_CREDITS, BingoGoalSet.GOAL_GET_N_BINGOS, BingoGoalSet.GOAL_USE_N_POWERUPS }, set.Select(g => g.identifier).ToArray());
			Assert.Equal(3m, goals.TotalReward);

			// An event of another item or kind advances nothing.
			DailyGoalsManager.sendEvent(GoalType.Collect, 2, 5);
			DailyGoalsManager.sendEvent(GoalType.Play, 1, 5);
			Assert.Equal(0, goals.completedGoals);

			// Collect events for items 1 and 3 complete the first two goals and leave the third
			// open.
			DailyGoalsManager.sendEvent(GoalType.Collect, 1, 1);
			DailyGoalsManager.sendEvent(GoalType.Collect, 3, 1);
			Assert.True(set[0].completed && set[1].completed);
			Assert.False(set[2].completed);
			Assert.True(goals.PendingShowCompleted);

			decimal credits = player.credits;
			// Collecting before all three goals are done pays nothing.
			goals.collectReward();
			Assert.Equal(credits, player.credits);

			DailyGoalsManager.sendEvent(GoalType.Use, 6, 1);
			Assert.Equal(3, goals.completedGoals);
			// With all three goals done, collecting pays the total reward of 3 credits.
			goals.collectReward();
			Assert.Equal(credits + 3, player.credits);
			Assert.True(goals.RewardCollected);
		}
		finally
		{
			player.level = level;
			// Economy.setLevel is called as well, so the economy's level values match the restored
			// level.
			Economy.setLevel(level);
		}
	}
}
