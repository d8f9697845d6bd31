// Covers: store purchases, pause/resume, server import and award cash-out, player persistence, NotificationCenter delivery.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using pririto.storage;
using pririto.storage.utils;
using UnityEngine;
using Xunit;

[Collection("game")]
public class StoreAndServerTests
{
	readonly BootedGame game;

	public StoreAndServerTests(BootedGame game)
	{
		this.game = game;
		// Each test waits up to 200 steps for the purchases manager to initialise before buying.
		BootedGame.RunUntil(() => App.Purchases.Initialized, 200);
	}

	[Fact]
	public void UnpaidPurchasePaysNothingTakesTheFailurePathAndFreesTheStore()
	{
		Player player = App.Player;
		decimal credits = player.credits;
		int purchases = player.NumPurchase;
		NativePurchase failed = null, completed = null;
		Action<NativePurchase> onDone = p => completed = p, onFail = p => failed = p;
		// The counter records each "OnPurchaseIntent" note posted during the purchase.
		NoteCounter counter = NoteCounter.Observe("OnPurchaseIntent");
		App.Purchases.addPurchaseListener(onDone, onFail);
		try
		{
			GooglePurchasesBridge.NextPurchasePays = false;
			PurchaseProxy.Purchase("bingo_credits1");

			Assert.Contains("OnPurchaseIntent", counter.Received);
			Assert.Null(completed);
			Assert.NotNull(failed);
			Assert.Equal("bingo_credits1", failed.Sku);
			Assert.Equal(NativePurchase.PurchaseState.Cancelled, failed.State);
			// Credits and the purchase count stay where they were.
			Assert.Equal(credits, player.credits);
			Assert.Equal(purchases, player.NumPurchase);
			// The cancelled purchase no longer blocks the store: the next one starts.
			Assert.True(App.Purchases.Purchase("bingo_credits1"));
		}
		finally
		{
			// The listeners and the observer are removed even when an assertion fails, so later
			// tests do not receive their callbacks.
			App.Purchases.RemovePurchaseListeners(onDone, onFail);
			NoteCounter.Forget(counter, "OnPurchaseIntent");
		}
	}

	[Fact]
	public void PaidPurchaseCreditsThePackageAndRecordsItOnThePlayer()
	{
		Player player = App.Player;
		JsonDictionary package = PackagesManager.GetPackageById("bingo_credits2");
		int packageCredits = package.getInt(PackagesManager.CREDITS, 0);
		float price = package.getFloat(PackagesManager.PRICE, 0f);
		// The VIP extra is truncated to a whole number, matching how it lands on the player's
		// credits.
		decimal vipBonus = (int)VipHandler.Instance.GetAdditionalAmountByAmount((decimal)packageCredits);
		decimal credits = player.credits;
		float total = player.TotalPurchase;
		int purchases = player.NumPurchase;
		NativePurchase completed = null;
		Action<NativePurchase> onDone = p => completed = p;
		App.Purchases.addPurchaseListener(onDone, null);
		try
		{
			GooglePurchasesBridge.NextPurchasePays = true;
			PurchaseProxy.Purchase("bingo_credits2");
			BootedGame.RunUntil(() => completed != null, 100);

			Assert.NotNull(completed);
			Assert.Equal(NativePurchase.PurchaseState.Purchased, completed.State);
			Assert.True(packageCredits > 0);
			Assert.Equal(credits + packageCredits + vipBonus, player.credits);
			// The float total is compared to 3 decimal places.
			Assert.Equal(total + price, player.TotalPurchase, 3);
			Assert.Equal(purchases + 1, player.NumPurchase);
			Assert.Equal("bingo_credits2", player.MaxItemPurchased);
			// Recorded durably, not only in memory.
			Assert.Equal(player.NumPurchase, PlayerPrefs.GetInt("player_num_purchase", 0));
		}
		finally
		{
			// The flag is reset so a later test's purchase does not pay by default.
			GooglePurchasesBridge.NextPurchasePays = false;
			App.Purchases.RemovePurchaseListeners(onDone, null);
		}
	}

	[Fact]
	public void PauseFlushesToTheServerAndResumeReconnectsTheGoogleStore()
	{
		// Flushes are counted before the pause. Requests are recorded as path plus arguments, so
		// the count is of those starting with the flush path.
		int flushes = game.Server.Requests.Count(r => r.StartsWith("/data/flush "));
		Engine.SendApplicationPause(true);
		Assert.True(BootedGame.RunUntil(() => game.Server.Requests.Count(r => r.StartsWith("/data/flush ")) > flushes, 300));

		// Resume on a store that was never connected: App must init it (the Google bridge).
		FieldInfo field = typeof(App).GetField("inAppPurchasesManager", BindingFlags.NonPublic | BindingFlags.Static);
		// The App's manager is swapped out for a fresh one and put back in finally, even on
		// failure.
		object original = field.GetValue(null);
		InAppPurchasesManager fresh = new InAppPurchasesManager();
		List<NativePurchase> refused = new List<NativePurchase>();
		// Only the failure listener is set, and it records the store of each refused purchase.
		fresh.addPurchaseListener(null, p => refused.Add(p));
		field.SetValue(null, fresh);
		try
		{
			Assert.False(fresh.Purchase("bingo_credits1"));
			Engine.SendApplicationPause(false);
			Assert.False(App.Player.isNew);
			// Still refused (no inventory yet), but now by the connected Google bridge.
			Assert.False(fresh.Purchase("bingo_credits1"));
			// The first refusal comes from the "none" store before resume, and the second from
			// "google" after it.
			Assert.Equal(new[] { "none", "google" }, refused.Select(p => p.Store).ToArray());
		}
		finally
		{
			field.SetValue(null, original);
		}
	}

	[Fact]
	public void ImportWithTheOwnCodesRestoresTheServerCopyAndAWrongCodeFails()
	{
		string[] names = { "OnServerImportResponded", "OnServerImportFailed", "OnServerResponded" };
		NoteCounter counter = NoteCounter.Observe(names);
		try
		{
			// Make the server's copy current, then drift locally.
			ServerHandler.Instance.RequestDataFlush(true);
			Assert.True(BootedGame.RunUntil(() => counter.Received.Contains("OnServerResponded"), 300));
			// The credits right after the flush are the server's copy. The 1234 added next is
			// local drift.
			decimal serverCredits = App.Player.credits;
			App.Player.AddCredits(1234, false);

			// An import with the player's own support and link codes replaces local state with the
			// server copy, so the 1234 is gone.
			ServerHandler.Instance.importProgress(App.Player.support, App.Player.linkCode);
			Assert.True(BootedGame.RunUntil(() => counter.Received.Contains("OnServerImportResponded"), 300));
			Assert.Equal(serverCredits, App.Player.credits);

			ServerHandler.Instance.importProgress(App.Player.support, "999999");
			Assert.True(BootedGame.RunUntil(() => counter.Received.Contains("OnServerImportFailed"), 300));
			// The wrong code produces no second import response and leaves the credits untouched.
			Assert.Equal(1, counter.Received.Count(n => n == "OnServerImportResponded"));
			Assert.Equal(serverCredits, App.Player.credits);
		}
		finally
		{
			NoteCounter.Forget(counter, names);
		}
	}

	[Fact]
	public void AnAwardIsPaidOnceAndTheCashOutReachesTheServer()
	{
		// The award is worth 300 credits.
		ServerHandler.Awards.Add(new Award("test-award-1", "credits", 300));
		decimal credits = App.Player.credits;

		ServerHandler.Instance.CashOutAward("test-award-1");
		// The second cash-out of the same id adds nothing and sends no request.
		ServerHandler.Instance.CashOutAward("test-award-1");

		Assert.Equal(credits + 300, App.Player.credits);
		Assert.DoesNotContain(ServerHandler.Awards, a => a.id == "test-award-1");
		Assert.True(BootedGame.RunUntil(() => game.Server.Requests.Any(r => r.StartsWith("/awards/cashout ") && r.Contains("test-award-1")), 300));
		// Exactly one cash-out request for this id reaches the server.
		Assert.Single(game.Server.Requests, r => r.StartsWith("/awards/cashout ") && r.Contains("test-award-1"));
	}

	[Fact]
	public void SavedStateIsReadBackByAFreshPlayer()
	{
		Player player = App.Player;
		int level = player.level;
		Coupon coupon = new Coupon(new Dictionary<string, object> { { "id", "bingo_bonus_coupon3" }, { "type", "bonus" }, { "amount", 40 }, { "bonus", 15 }, { "sale_price", "9.99" }, { "expiration", 60 } });
		try
		{
			player.level = level + 4;
			player.AddCredits(777, false);
			player.AddCoupon(coupon);
			// The state is saved before a separate Player instance initialises, so the reloaded
			// values can only come from storage.
			player.SaveState();

			Player reloaded = ScriptableObject.CreateInstance<Player>();
			reloaded.Initialize();

			Assert.Equal(player.credits, reloaded.credits);
			Assert.Equal(level + 4, reloaded.level);
			Assert.Equal(player.id, reloaded.id);
			Coupon back = Assert.Single(reloaded.Coupons, c => c.Id == "bingo_bonus_coupon3");
			Assert.Equal(("bonus", 40, 15, 9.99f), (back.CouponType, back.Amount, back.Bonus, back.Price));
			// The expiration is compared within one second.
			Assert.Equal(coupon.ExpirationDate, back.ExpirationDate, TimeSpan.FromSeconds(1));
		}
		finally
		{
			// The level is restored on the player and the Economy alike, and the coupon is
			// deleted.
			player.level = level;
			Economy.setLevel(level);
			player.DeleteCoupon("bingo_bonus_coupon3");
		}
	}

	[Fact]
	public void PostsReachObserversByMethodNameWithOrWithoutTheNotification()
	{
		NoteCounter counter = NoteCounter.Observe("NoArgs", "Both");
		try
		{
			Hashtable data = new Hashtable { { "k", 1 } };
			NotificationCenter.DefaultCenter.PostNotification(this, "NoArgs");
			NotificationCenter.DefaultCenter.PostNotification(this, "Both", data);
			// A note that nobody observes is delivered to no one.
			NotificationCenter.DefaultCenter.PostNotification(this, "Nobody");

			// The Notification overload wins.
			Assert.Equal(new[] { "NoArgs", "Both(n)" }, counter.Received);
			// Last keeps the sender and data of the most recent delivery, here "Both".
			Assert.Same(this, counter.Last.sender);
			Assert.Same(data, counter.Last.data);
		}
		finally
		{
			NoteCounter.Forget(counter, "NoArgs", "Both");
		}
	}

	[Fact]
	public void RemovedDestroyedAndFaultyObserversDoNotStopDelivery()
	{
		NoteCounter removed = NoteCounter.Observe("NoArgs");
		NoteCounter destroyed = NoteCounter.Observe("NoArgs");
		NoteCounter faulty = NoteCounter.Observe("NoArgs");
		NoteCounter last = NoteCounter.Observe("NoArgs");
		// The faulty observer throws on delivery. It still records the note, and the observer
		// after it still gets the note.
		faulty.Throw = true;
		try
		{
			NotificationCenter.DefaultCenter.RemoveObserver(removed, "NoArgs");
			// The destroyed observer is never unregistered before the post.
			UnityEngine.Object.DestroyImmediate(destroyed.gameObject);

			NotificationCenter.DefaultCenter.PostNotification(null, "NoArgs");

			Assert.Empty(removed.Received);
			Assert.Empty(destroyed.Received);
			Assert.Single(faulty.Received);
			Assert.Single(last.Received);
		}
		finally
		{
			// The destroyed observer no longer exists, so only its registration is dropped for it.
			foreach (NoteCounter c in new[] { removed, faulty, last }) NoteCounter.Forget(c, "NoArgs");
			NotificationCenter.DefaultCenter.RemoveObserver(destroyed, "NoArgs");
		}
	}
}
