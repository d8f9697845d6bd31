// Covers what a round's windows and cards do with the game's posts and room animations: a closed card-select window
// ignoring a buy, a WaterWell card after a water fill, a Turkey card after a fence; and a machine's power meter.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rounds in the game scene RoundTests builds.</summary>
[Collection("game")]
public class PostsAndCardsTests : IDisposable
{
	readonly RoundTests scene;
	readonly string savedEvents = PlayerPrefs.GetString("game_events", null);
	readonly int powerups = App.Player.Properties.powerups_count;
	// The lobby's events, which the event rooms read.
	readonly GameObject events = new GameObject("GameEventsManager", typeof(GameEventsManager));

	public PostsAndCardsTests(BootedGame booted) { scene = new RoundTests(booted); }

	public void Dispose()
	{
		foreach (GameObject window in new[] { ConnectionlessPopupManager.GetWindow<EventsNewGame>().gameObject, ConnectionlessPopupManager.GetWindow<WaitingPlayersPopup>().gameObject })
		{
			AbstractWindowsManager.Instance.RemoveWindowFromQueue(window);
			NGUITools.SetActive(window, false);
		}
		scene.Dispose();
		UnityEngine.Object.DestroyImmediate(events);
		if (savedEvents == null) PlayerPrefs.DeleteKey("game_events"); else PlayerPrefs.SetString("game_events", savedEvents);
		App.Player.Properties.powerups_count = powerups;
	}

	/// <summary>Starts a one-card round in the room, as TowerFall's test does.</summary>
	Board PlayOneCard(string room)
	{
		UnityEngine.Random.seed = 3;
		scene.BuildGameScene(LocationsManager.Instance.getLocationDef(room));
		App.Player.AddCredits(100 - App.Player.credits, false);
		CardSelectAlternateNewGame cardSelect = scene.Part<CardSelectAlternateNewGame>("CardSelectAlt");
		cardSelect.gameObject.SetActive(true);
		cardSelect.PlayOneCard();
		return scene.game.getBoardAtIndex(0);
	}

	[Fact]
	public void AClosedCardSelectIgnoresABuyFromTheEventWindow()
	{
		// A florida round showed the card select, closed since; then the turkey event's room shows its event window.
		scene.BuildGameScene(LocationsManager.Instance.getLocationDef("florida"));
		NGUITools.SetActive(ConnectionlessPopupManager.GetWindow<CardSelectNewGame>().gameObject, false);
		UnityEngine.Object.DestroyImmediate(scene.holder);
		scene.holder = new GameObject("PostsAndCardsScene");
		scene.BuildGameScene(LocationsManager.Instance.getLocationDef("turkeyEvent"));
		App.Player.AddCredits(100 - App.Player.credits, false);
		EventsNewGame eventWindow = ConnectionlessPopupManager.GetWindow<EventsNewGame>();
		GameEvent turkey = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.Turkey);
		decimal tickets = turkey.hardCurrencyAmount;
		buyCard fourCards = scene.Part<buyCard>("BuyFour", eventWindow.gameObject);
		fourCards.numberOfCards = 4;
		fourCards.numberOfHiddenCards = 0;
		fourCards.onlyUpdateDisplay = true;
		fourCards.gameObject.SetActive(true);

		fourCards.SendMessage("OnClick");
		Engine.Step();   // the window queue shows its next window

		// Paid in tickets only; the round waits for the other players.
		Assert.Equal(100m, App.Player.credits);
		Assert.Equal(tickets - 4 * turkey.getCurrentReward().bet, turkey.hardCurrencyAmount);
		Assert.True(ConnectionlessPopupManager.GetWindow<WaitingPlayersPopup>().gameObject.activeSelf);
	}

	[Fact]
	public void AWaterWellCardDaubsEveryCalledNumberAfterAWaterFill()
	{
		Board card = PlayOneCard("waterWell");
		Balls.getInstance().callRemainingBalls();
		// Bottom row first: its daub fills the well.
		BoardBox[] called = card.boxes.Where(b => Balls.getInstance().checkIfBallCalled(b.getNumber())).Reverse().ToArray();
		foreach (BoardBox box in called)
		{
			box.OnClick();
			BootedGame.RunUntil(() => false, 30);
		}
		Assert.True(GameRoom.getTourneyBoard(0).getBoard()[Array.IndexOf(card.boxes, called[0])] < 0);
		Assert.All(called, box => Assert.True(box.Checked));
	}

	[Fact]
	public void ATurkeyCardTakesAPowerUpAfterAFence()
	{
		Board card = PlayOneCard("turkeyEvent");
		Balls.getInstance().callRemainingBalls();
		// Three daubs, each fencing its square, charge the power-up.
		foreach (BoardBox box in card.boxes.Where(b => !b.Checked && Balls.getInstance().checkIfBallCalled(b.getNumber())).Take(3))
			box.OnClick();
		BootedGame.RunUntil(() => false, 20);
		int daubed = card.boxes.Count(b => b.Checked);

		Powerup.getInstance().SendMessage("OnClick");   // the seed's power-up is a free daub

		Assert.Equal(daubed + 1, card.boxes.Count(b => b.Checked));
	}
}

/// <summary>A machine picked from the lobby, in the slots scene SlotsFeatureTests builds.</summary>
[Collection("game")]
public class PostsAndCardsTestsMachine
{
	readonly BootedGame booted;
	public PostsAndCardsTestsMachine(BootedGame booted) { this.booted = booted; }

	[Fact]
	public void PaidFullLineSpinsFillThePowerMeterUntilThePowerSpinIsOffered()
	{
		SlotsFeatureTests slots = new SlotsFeatureTests(booted);
		LevelManager levels = LevelManager.Instance;   // the shipped machines
		LevelAtlasLoader atlases = new GameObject("LevelAtlasLoader").AddComponent<LevelAtlasLoader>();
		atlases.symbolsReferenceAtlas = atlases.gameObject.AddComponent<UIAtlas>();
		try
		{
			levels.SetCurrentLevel("ReelsOne");   // the machine's lobby tile
			slots.engine.SetBetLevel(2);
			Engine.Step();
			App.Player.Properties.coins = 100000;
			SlotsRNGGod.rand = new System.Random(4);
			for (int spin = 0; spin < 60 && !slots.powerUpChoice.activeSelf; spin++)
				slots.Spin();

			Assert.Equal(100, slots.engine.power_up_charge);
			Assert.Equal(1f, slots.controls.powerUpSlider.sliderValue);
			Assert.True(slots.powerUpChoice.activeSelf);
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(levels.gameObject);
			UnityEngine.Object.DestroyImmediate(atlases.gameObject);
			slots.engine.power_up_charge = 0;
			slots.Dispose();
		}
	}
}
