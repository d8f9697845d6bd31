// Covers the end of a round after the last ball: opening the chests won with keys (prizes into the round's summary), the mega cards wheels' prize, the water well's collection bar and collecting the secret gift.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("game")]
public class EndOfRoundTests : IDisposable
{
	readonly BootedGame booted;
	readonly GameObject holder;

	public EndOfRoundTests(BootedGame booted)
	{
		this.booted = booted;
		holder = new GameObject("EndOfRoundTests");
	}

	public void Dispose()
	{
		UnityEngine.Object.DestroyImmediate(holder);
	}

	T Part<T>(GameObject parent, string name) where T : Component
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child.AddComponent<T>();
	}

	GameObject Part(GameObject parent, string name)
	{
		return Part<Transform>(parent, name).gameObject;
	}

	[Fact]
	public void OpeningTheChestsSpendsAKeyEachAndTheSummaryShowsTheirPrizes()
	{
		GameRoom.SetCurrentGame(LocationsManager.Instance.getLocationDef("florida"));
		int locationIndex = BingoApp.Data.GetCurrentGame().LocationIndex;
		// As florida's lobby tile does.
		BingoApp.Data.GetCurrentGame().LocationIndex = LocationsManager.Instance.GetIndexByLocation("florida");
		PlayerProperties props = App.Player.Properties;
		ChestBalances before = new ChestBalances();
		GameSummaryPopup summary = ConnectionlessPopupManager.GetWindow<GameSummaryPopup>();
		int[] earnedBefore = { summary.earnedCoins, summary.earnedCredits, summary.earnedKeys, summary.earnedPowerUps, summary.earnedCollections };
		// As on a fresh start: no chest roll has been set up yet.
		FieldInfo generator = typeof(Chest).GetField("distributionGenerator", BindingFlags.NonPublic | BindingFlags.Static);
		generator.SetValue(null, null);
		try
		{
			// The round is over with five chests won and six keys (the Game's start and updates are not run again).
			Game game = holder.AddComponent<Game>();
			game.enabled = false;
			holder.AddComponent<SoundManagerLocal>();
			game.gainChests(5);
			props.keys = 6;
			App.Player.AddCredits(1000 - App.Player.credits, false);
			decimal coinsAtStart = props.coins;

			// The chest screen's panel, as the window holds it.
			GameObject panel = Part(holder, "ChestPanel");
			panel.SetActive(false);
			OrganizedCollectionItems chests = panel.AddComponent<OrganizedCollectionItems>();
			chests.chestRewardCreator = panel.AddComponent<Chest>();
			chests.animationTween = Part<TweenTransform>(panel, "Animation");
			chests.animationObject = chests.animationTween.gameObject;
			chests.animationSprite = Part<UISprite>(chests.animationObject, "Sprite");
			chests.collectionAnimationTween = Part<TweenTransform>(panel, "AnimationOut");
			chests.animationObjectOut = chests.collectionAnimationTween.gameObject;
			chests.animationOutSprite = Part<UISprite>(chests.animationObjectOut, "Sprite");
			chests.lightAlphas = new[] { Part<TweenAlpha>(panel, "Light") };
			chests.chestOpen = Part<UISprite>(panel, "ChestOpen");
			chests.chestClose = Part<UISprite>(panel, "ChestClose");
			chests.keyLabel = Part<UILabel>(panel, "Keys");
			chests.requiredKeyLabel = Part<UILabel>(panel, "RequiredKeys");
			chests.chestLabel = Part<UILabel>(panel, "Chests");
			chests.openChestButtonBG = Part<UISprite>(panel, "OpenChest");
			chests.openChestButton = chests.openChestButtonBG.gameObject;
			chests.openChestButton.AddComponent<BoxCollider>();
			chests.continueButton = Part(panel, "Continue");
			chests.noKeyLabel = Part(panel, "NoKey");
			chests.buyKeysButton = Part(panel, "BuyKeys");
			chests.buyKeyLabel = Part<UILabel>(chests.buyKeysButton, "Label");
			chests.buyKeyCoinLabel = Part<UILabel>(chests.buyKeysButton, "Coins");
			chests.resourceSprites = Enumerable.Range(0, 4).Select(i => Part<CollectionItemNode>(panel, "Resource" + i)).ToArray();
			chests.locationSprites = Enumerable.Range(0, 6).Select(i => Part<CollectionItemNode>(panel, "Item" + i)).ToArray();
			chests.collectionItemNode = Part<CollectionItemNode>(panel, "Collection");
			chests.collectionItemLabel = Part<UILabel>(chests.collectionItemNode.gameObject, "Count");

			// The summary waits in its queue, not shown, while the chests are opened.
			summary.gameObject.SetActive(false);
			UnityEngine.Random.seed = 13;
			panel.SetActive(true);
			Assert.Equal("x5", chests.chestLabel.text);

			// Open, then a double tap skips the animations of the chests after the first.
			chests.OpenChestButtonClick();
			chests.SkipAnimationDoubleClick();
			Assert.True(BootedGame.RunUntil(() => chests.continueButton.activeSelf, 120));

			int coinsWon = summary.earnedCoins - earnedBefore[0], creditsWon = summary.earnedCredits - earnedBefore[1];
			int keysWon = summary.earnedKeys - earnedBefore[2], powerupsWon = summary.earnedPowerUps - earnedBefore[3];
			int itemsWon = summary.earnedCollections - earnedBefore[4];
			Assert.True(coinsWon + creditsWon + keysWon + powerupsWon + itemsWon > 0);
			Assert.Equal(6 - 5 + keysWon, props.keys);
			Assert.Equal(coinsAtStart + coinsWon, props.coins);
			Assert.Equal(1000m + creditsWon, App.Player.credits);
			Assert.Equal(before.Powerups + powerupsWon, props.powerups_count);
			Assert.Equal(itemsWon, props.GetItemsByLocation("florida").Sum(i => i.Value) - before.Florida.Sum(i => i.Value));
			Assert.Equal(itemsWon.ToString(), chests.collectionItemLabel.text);
			Assert.Equal("x0", chests.chestLabel.text);

			// The round's summary then counts up to them.
			summary.gameObject.SetActive(true);
			BootedGame.RunUntil(() => false, 400);
			Assert.Equal(summary.earnedCoins.ToString(), summary.coinLabel.text);
			Assert.Equal(summary.earnedCredits.ToString(), summary.creditLabel.text);
			Assert.Equal(summary.earnedPowerUps.ToString(), summary.powerUpLabel.text);
			Assert.Equal(summary.earnedCollections.ToString(), summary.collectionLabel.text);
		}
		finally
		{
			BingoApp.Data.GetCurrentGame().LocationIndex = locationIndex;
			summary.gameObject.SetActive(false);
			summary.earnedCoins = earnedBefore[0];
			summary.earnedCredits = earnedBefore[1];
			summary.earnedKeys = earnedBefore[2];
			summary.earnedPowerUps = earnedBefore[3];
			summary.earnedCollections = earnedBefore[4];
			before.Restore();
		}
	}

	[Fact]
	public void AMegaCardsWheelStillShowsItsPrizeAfterItHasStopped()
	{
		RoundTests scene = new RoundTests(booted);
		ChestBalances before = new ChestBalances();
		// The wheels window, as the scene holds it: three wheels, each with its wedge prefab and colours.
		MegaCardsWheelsController popup = scene.Part<MegaCardsWheelsController>("MegaCardsWheelsController");
		WheelWedgeData wedge = scene.Part<WheelWedgeData>("WheelWedge");
		wedge.gameObject.SetActive(true);
		MegaCardsWheelUI[] wheels = Enumerable.Range(0, 3).Select(i => scene.Part<MegaCardsWheelUI>("Wheel" + i, popup.gameObject)).ToArray();
		foreach (MegaCardsWheelUI wheel in wheels)
		{
			HostSetup.Serialize(wheel, "grid", scene.Child("Grid", wheel.gameObject).AddComponent<UIRadialGrid>());
			HostSetup.Serialize(wheel, "wedge", wedge.gameObject);
			HostSetup.Serialize(wheel, "wedgesColors", new[] { Color.white });
			wheel.gameObject.SetActive(true);
		}
		HostSetup.Serialize(popup, "megaCardswheels", wheels);
		GameObject closeButton = popup.transform.Find("closeButton").gameObject;
		GameObject winGroup = wheels[0].transform.Find("winGroup").gameObject;
		try
		{
			// A one-bingo round played in florida at the x2 mega card setting (the Game's start and updates are not run again).
			BingoApp.Data.GetCurrentGame().LocationIndex = LocationsManager.Instance.GetIndexByLocation("florida");
			Game game = holder.AddComponent<Game>();
			game.enabled = false;
			game.setMegaCardsLevel(1);
			popup.ShowPopup(1, 1);
			Assert.True(BootedGame.RunUntil(() => popup.gameObject.activeSelf, 5));

			// The spin button's message; the close button shows once the one unlocked wheel has stopped.
			popup.SendMessage("SpinWheels");
			Assert.True(BootedGame.RunUntil(() => closeButton.activeSelf, 400));
			Assert.True(winGroup.activeSelf);
		}
		finally
		{
			AbstractWindowsManager.Instance.RemoveWindowFromQueue(popup.gameObject);
			before.Restore();
			scene.Dispose();
		}
	}

	[Fact]
	public void TheWaterWellCollectionBarFillsInProportionToItsThreshold()
	{
		RoundTests scene = new RoundTests(booted);
		PlayerProperties props = App.Player.Properties;
		int? rank = props.ranks.ContainsKey("waterWell") ? props.ranks["waterWell"] : (int?)null;
		Dictionary<string, int> items = props.items.ContainsKey("waterWell") ? props.items["waterWell"] : null;
		int maxTier = BingoApp.Data.GetCurrentGame().CollectionMaxTier;
		// The collection window, as the scene holds it: the tank's slot and the bar, its background full at 60%.
		CollectionsNewNormalPopup popup = scene.Part<CollectionsNewNormalPopup>("CollectionsNewNormalPopup");
		popup.waterWellCollectionItems.Add(scene.Part<CollectionItemNew>("Tank", popup.waterWellCollectionItemsGroup));
		SpriteOverlayProgressBar bar = scene.Part<SpriteOverlayProgressBar>("ProgressBar", popup.waterWellCollectionItemsGroup);
		bar.percentBGSpriteFull = 60;
		popup.waterWellProgressBar = bar;
		try
		{
			// The second tier (two of each item) with one tank, after a round in the water well (set as its lobby tile sets it).
			LocationDefinition waterWell = LocationsManager.Instance.getLocationDef("waterWell");
			GameRoom.SetCurrentGame(waterWell);
			BingoApp.Data.GetCurrentGame().LocationIndex = LocationsManager.Instance.GetIndexByLocation("waterWell");
			BingoApp.Data.GetCurrentGame().CollectionMaxTier = waterWell.collectionMaxTier;
			props.ranks["waterWell"] = 1;
			props.items["waterWell"] = new Dictionary<string, int> { { waterWell.collectionItems[0], 1 } };

			popup.showCollectionItems("waterWell", BingoApp.Data.GetCurrentGame().LocationIndex, true, Game.queue_LoteriaCollectionsPopup);

			Assert.Equal("50%", popup.waterWellPercentLabel.text);
			Assert.Equal(50f / 60f, bar.backgroundSprite.fillAmount, 3);
		}
		finally
		{
			AbstractWindowsManager.Instance.RemoveWindowFromQueue(popup.gameObject);
			if (rank == null) props.ranks.Remove("waterWell"); else props.ranks["waterWell"] = rank.Value;
			if (items == null) props.items.Remove("waterWell"); else props.items["waterWell"] = items;
			BingoApp.Data.GetCurrentGame().CollectionMaxTier = maxTier;
			scene.Dispose();
		}
	}

	[Fact]
	public void CollectingASecretGiftCountsTheCreditsAndThePowerUpsDownFromTheirOwnAmounts()
	{
		int giftCredit = Economy.totalSecretGiftCredit, giftPowerUp = Economy.totalSecretGiftPowerUp;
		decimal credits = App.Player.credits;
		int powerups = App.Player.Properties.powerups_count;
		try
		{
			// The secret gift window, as the scene holds it, with a level-up gift of both kinds.
			GameObject window = Part(holder, "SecretGiftAnimation");
			window.SetActive(false);
			SecretGiftAnimation gift = window.AddComponent<SecretGiftAnimation>();
			gift.levelLabel = Part<UILabel>(window, "Level");
			gift.currencyGrid = Part<UIGrid>(window, "Grid");
			gift.creditsGO = Part(gift.currencyGrid.gameObject, "Credits");
			gift.giftCreditLabel = Part<UILabel>(gift.creditsGO, "Label");
			gift.powerUpsGO = Part(gift.currencyGrid.gameObject, "PowerUps");
			gift.giftPowerUpLabel = Part<UILabel>(gift.powerUpsGO, "Label");
			HostSetup.Serialize(gift, "statViewTweenCreditPos", Part<TweenPosition>(window, "CreditsStat"));
			HostSetup.Serialize(gift, "creditSystem", Part<ParticleSystem>(window, "CreditsParticles"));
			HostSetup.Serialize(gift, "statViewTweenPowerupPos", Part<TweenPosition>(window, "PowerUpsStat"));
			HostSetup.Serialize(gift, "powerUpSystem", Part<ParticleSystem>(window, "PowerUpsParticles"));
			UIButtonMessage collect = Part<UIButtonMessage>(window, "Collect");
			collect.target = window;
			collect.functionName = "CollectRewards";
			Economy.totalSecretGiftCredit = 2500;
			Economy.totalSecretGiftPowerUp = 5;

			window.SetActive(true);
			Assert.Equal("+ 2,500", gift.giftCreditLabel.text);
			Assert.Equal("+ 5", gift.giftPowerUpLabel.text);

			collect.gameObject.SendMessage("OnClick");
			Assert.Equal(credits + 2500, App.Player.credits);
			Assert.Equal(powerups + 5, App.Player.Properties.powerups_count);

			// Each label counts down from its own amount to 0, then the window closes.
			List<int> creditShown = new List<int>(), powerUpShown = new List<int>();
			Assert.True(BootedGame.RunUntil(() =>
			{
				creditShown.Add(int.Parse(gift.giftCreditLabel.text.TrimStart('+', ' ').Replace(",", "")));
				powerUpShown.Add(int.Parse(gift.giftPowerUpLabel.text.TrimStart('+', ' ').Replace(",", "")));
				return !window.activeSelf;
			}, 300));
			Assert.InRange(creditShown.Where(n => n < 2500).Max(), 2000, 2499);
			Assert.Equal(5, powerUpShown.Max());
			Assert.Equal(0, creditShown.Last());
			Assert.Equal(0, powerUpShown.Last());
		}
		finally
		{
			Economy.totalSecretGiftCredit = giftCredit;
			Economy.totalSecretGiftPowerUp = giftPowerUp;
			App.Player.AddCredits(credits - App.Player.credits, false);
			App.Player.Properties.powerups_count = powerups;
		}
	}
}
