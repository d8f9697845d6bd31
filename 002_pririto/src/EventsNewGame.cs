/*
 * Runs the card-buying screen of an event room and the in-room event panel. On enable, setEvent
 * picks the GameEvent that matches GameRoom.room, then fills currency labels, medals and card
 * prices; updateSettings applies the room's layout and colours. The per-frame timer counts down to
 * the event's end. When a "PlayBingoCards" notification arrives, the cost of the chosen cards is
 * checked against the event's tickets, deducted and stored, and the game starts. The charged
 * amount is kept so returnTickets can undo it. Collecting a reward either opens a popup or runs
 * two count-down tweens, and finishing the credits tween closes the reward and refreshes the
 * panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventsNewGame : MonoBehaviour
{
	/// <summary>
	/// Title and outline colours for one event look. updateSettings uses index 0 for MultiBingo and
	/// Blackout, 1 for Turkey and 2 for BirthdayParty, so the array needs three entries.
	/// </summary>
	[Serializable]
	private class EventColorScheme
	{
		public Color titleColor = new Color(1f, 1f, 1f, 1f);

		public Color titleOutlineColor = new Color(1f, 1f, 1f, 1f);

		public Color rewardOutlineColor = new Color(1f, 1f, 1f, 1f);
	}

	[SerializeField]
	private UILabel titleLabel;

	[SerializeField]
	private List<buyCard> BuyCards;

	[SerializeField]
	private UILabel roomLabel;

	/// <summary>
	/// Index 1 is used for BirthdayParty and index 0 for every other event room.
	/// </summary>
	[SerializeField]
	private Color[] roomLabelOutlineColor;

	[SerializeField]
	private UILabel timerLabel;

	[SerializeField]
	private UILabel hardCurrencyLabel;

	[SerializeField]
	private UILabel softCurrencyLabel;

	[SerializeField]
	private EventsMedal[] eventMedals;

	[SerializeField]
	private UISprite softCurrencySprite;

	[SerializeField]
	private UILabel softCurrencyTitleLabel;

	[SerializeField]
	private TickUpLabel powerupsLabel;

	[SerializeField]
	private EventColorScheme[] colorSchemes;

	[SerializeField]
	private TweenPosition statViewTweenCreditPos;

	[SerializeField]
	private ParticleSystem creditSystem;

	[SerializeField]
	private ParticleSystem powerupSystem;

	[SerializeField]
	private GameObject particleSystemGroup;

	[SerializeField]
	private float particleSystemGroupOffsetX = 207f;

	private CurrencyStatView currencyStatViewCredits;

	private BoxCollider currencyStatViewCollider;

	private decimal totalTicketsCost;

	private GameEvent currEvent;

	private bool eventEnded;

	public int creditAnimValue { get; set; }

	public int powerupAnimValue { get; set; }

	public void Awake()
	{
		// The observed names match the setEvent and PlayBingoCards methods of this class.
		NotificationCenter.DefaultCenter.AddObserver(this, "setEvent");
		NotificationCenter.DefaultCenter.AddObserver(this, "PlayBingoCards");
		currencyStatViewCredits = statViewTweenCreditPos.GetComponent<CurrencyStatView>();
		currencyStatViewCollider = statViewTweenCreditPos.GetComponent<BoxCollider>();
	}

	private void Update()
	{
		updateTimer();
	}

	private void ApplyCost(decimal cost)
	{
		// A negative cost adds tickets back, which is how returnTickets refunds.
		currEvent.hardCurrencyAmount -= cost;
	}

	private void PlayBingoCards(Notification notifParams)
	{
		// Both values come from the notification as boxed ints. A different boxed type makes these
		// casts throw.
		int cardCount = (int)notifParams.data["numOfCards"];
		int hiddenCardCount = (int)notifParams.data["hiddenCards"];
		decimal bet = currEvent.getCurrentReward().bet;
		// Hidden cards cost the same bet as visible ones. For example, 3 cards plus 1 hidden at
		// bet 50 cost 200.
		totalTicketsCost = (decimal)(cardCount + hiddenCardCount) * bet;
		// The balance is checked before anything changes. When it is short, the popup opens and
		// the current game's card counts stay as they were.
		if (currEvent.hardCurrencyAmount < totalTicketsCost)
		{
			ConnectionlessPopupManager.GetWindow<OutOfTicketsMessage>().showOutOfTicketsPopup(currEvent);
			return;
		}
		BingoApp.Data.GetCurrentGame().PlayingCards = cardCount;
		BingoApp.Data.GetCurrentGame().HiddenCards = hiddenCardCount;
		ApplyCost(totalTicketsCost);
		// Analytics are sent only when the location index is within the manager's range.
		if (BingoApp.Data.GetCurrentGame().LocationIndex < MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationsCount())
		{
			string locationIdByIndex = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);
			App.Tracker.track(locationIdByIndex + BingoEvents.LOCATION_MANUAL_CARDS_BOUGHT, "Amount", cardCount);
			if (hiddenCardCount > 0)
			{
				App.Tracker.track(locationIdByIndex + BingoEvents.LOCATION_HIDDEN_CARDS_BOUGHT, "Amount", hiddenCardCount);
			}
			App.Tracker.track(locationIdByIndex + BingoEvents.LOCATION_CREDITS_SPENT, "Amount", totalTicketsCost);
		}
		// The screen hides and the reduced balance is stored before play starts. Turkey and
		// BirthdayParty rooms then wait in a popup, and other rooms start at once.
		NGUITools.SetActive(base.gameObject, false);
		MonoSingleton<GameEventsManager>.Instance.storeData();
		MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.SELECT60);
		if (GameRoom.room == GameRoom.Room.TurkeyEvent || GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
		{
			ConnectionlessPopupManager.EnableWindow<WaitingPlayersPopup>(128, true);
		}
		else
		{
			Game.getInstance().startGame();
		}
	}

	public void returnTickets()
	{
		ApplyCost(-totalTicketsCost);
	}

	private void OnEnable()
	{
		// The flag is cleared before setEvent, so the timer runs again unless setEvent finds no
		// event. A non-event room keeps whatever currEvent it already had.
		eventEnded = false;
		setEvent();
		if (currEvent != null)
		{
			App.Player.Properties.SetNewRoom(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex), 0);
			// Line breaks in the localized room name become spaces so it fits on one line.
			roomLabel.text = Localization.Localize(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex), string.Empty).Replace("\n", " ");
			Game.getInstance().toggleUIs(false);
			for (int i = 0; i < BuyCards.Count; i++)
			{
				NGUITools.SetActive(BuyCards[i].gameObject, true);
			}
			updateSettings();
			titleLabel.text = Localization.Localize("choose_cards", string.Empty);
			ResetTweenPos();
		}
	}

	public void finishedReportScreens()
	{
		// Counts the finished game: the counter is created at 1 if it is missing, then saved
		// before the menu scene loads.
		if (App.Player.PLAYER_STATS.ContainsKey(Game.GAMES_PLAYED_KEY))
		{
			App.Player.PLAYER_STATS[Game.GAMES_PLAYED_KEY]++;
		}
		else
		{
			App.Player.PLAYER_STATS.Add(Game.GAMES_PLAYED_KEY, new decimal(1));
		}
		App.Player.SaveState();
		SceneTransitionManager.LoadLevel("Menu_Scene");
	}

	private void showEventsRules()
	{
		// Turkey and BirthdayParty rooms show the how-to-play window; the others show the rules
		// popup.
		switch (GameRoom.room)
		{
		case GameRoom.Room.TurkeyEvent:
		case GameRoom.Room.BirthdayPartyEvent:
			ConnectionlessPopupManager.GetWindow<HowToPlayPopup>().setGameEvent(currEvent);
			ConnectionlessPopupManager.EnableWindow<HowToPlayPopup>(128, false);
			break;
		default:
			ConnectionlessPopupManager.GetWindow<EventsRulesPopup>().showRulesPopup(currEvent);
			break;
		}
	}

	private void showEventsWinners()
	{
		ConnectionlessPopupManager.GetWindow<EventsWinnersPopup>().showWinnersPopup(currEvent);
	}

	private void buyTickets()
	{
		ConnectionlessPopupManager.GetWindow<EventsTicketsPopup>().showTicketsPopup(currEvent);
	}

	private void updateTimer()
	{
		if (!eventEnded && currEvent != null)
		{
			// Time left is measured against the local clock. Hours come from TotalHours, so days
			// fold into them; 1 day 3 h 5 m 9 s displays "27:05:09".
			TimeSpan timeLeft = currEvent.timeEnd - DateTime.Now;
			if (timeLeft >= TimeSpan.Zero)
			{
				timerLabel.text = string.Format("{0}:{1}:{2}", Math.Truncate(timeLeft.TotalHours).ToString("#00"), timeLeft.Minutes.ToString("00"), timeLeft.Seconds.ToString("00"));
			}
			else
			{
				timerLabel.text = Localization.Localize("event_timer_ended", "Event Ended");
				eventEnded = true;
			}
		}
	}

	private void setEvent()
	{
		// Maps the room to its event type. Any other room leaves currEvent and the screen as they
		// are.
		switch (GameRoom.room)
		{
		case GameRoom.Room.MultiBingoEvent:
			currEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.MultiBingo);
			break;
		case GameRoom.Room.BlackoutEvent:
			currEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.Blackout);
			break;
		case GameRoom.Room.TurkeyEvent:
			currEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.Turkey);
			break;
		case GameRoom.Room.BirthdayPartyEvent:
			currEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.BirthdayParty);
			break;
		default:
			return;
		}
		if (currEvent != null)
		{
			setEventDetails();
			updateTickets();
			return;
		}
		// No running event of this type: the game UI is hidden, the ended popup opens and this
		// screen turns itself off.
		Game.getInstance().toggleUIs(false);
		eventEnded = true;
		ConnectionlessPopupManager.GetWindow<EventsEndedPopup>().gameObject.SetActive(true);
		base.gameObject.SetActive(false);
	}

	private void setEventDetails()
	{
		hardCurrencyLabel.text = currEvent.hardCurrencyAmount.ToString();
		// The soft-currency total is read under the first reward's currency name, so rewards must
		// not be empty.
		softCurrencyLabel.text = currEvent.softCurrencies[currEvent.rewards[0].softCurrencyName].ToString();
		powerupsLabel.TickTo(App.Player.Properties.powerups_count, "0", TickUpLabel.TickOptions.Instant);
		for (int i = 0; i < eventMedals.Length; i++)
		{
			eventMedals[i].setMedalDetails(currEvent, currEvent.rewards[i], i);
		}
	}

	private void updateTickets()
	{
		for (int i = 0; i < BuyCards.Count; i++)
		{
			for (int j = 0; j < BuyCards[i].priceLabels.Length; j++)
			{
				// Each price is the current reward's bet times the card count, with thousands
				// separators. For example, bet 1250 times 4 cards gives "5,000". Every price label
				// on a card gets the same text.
				BuyCards[i].priceLabels[j].text = (currEvent.getCurrentReward().bet * (decimal)BuyCards[i].numberOfCards).ToString("#,##0");
			}
		}
	}

	private void updateSettings()
	{
		for (int i = 0; i < eventMedals.Length; i++)
		{
			// The bool casts use Unity's object test, so missing sprites are skipped.
			if ((bool)eventMedals[i].medalSprite)
			{
				eventMedals[i].medalSprite.MakePixelPerfect();
			}
			if ((bool)eventMedals[i].medalOverlaySprite)
			{
				eventMedals[i].medalOverlaySprite.MakePixelPerfect();
			}
			// For BirthdayParty this is followed by a fixed scale, so the scale set below wins.
			if ((bool)softCurrencySprite)
			{
				softCurrencySprite.MakePixelPerfect();
			}
			switch (GameRoom.room)
			{
			case GameRoom.Room.MultiBingoEvent:
				eventMedals[i].setMedalProperties(new Vector3(0f, 0f, 0f), new Vector3(1.06f, 1.04f, 1.07f), new Vector3(0f, 0f, -20f), 270, colorSchemes[0].titleColor, colorSchemes[0].titleOutlineColor, colorSchemes[0].rewardOutlineColor, new Vector3(0.5f, 0.5f, 1f));
				roomLabel.effectColor = roomLabelOutlineColor[0];
				break;
			case GameRoom.Room.BlackoutEvent:
				eventMedals[i].setMedalProperties(new Vector3(-10f, 0f, 0f), new Vector3(1.02f, 1.05f, 1.05f), new Vector3(0f, 0f, -20f), 270, colorSchemes[0].titleColor, colorSchemes[0].titleOutlineColor, colorSchemes[0].rewardOutlineColor, new Vector3(0.5f, 0.5f, 1f));
				roomLabel.effectColor = roomLabelOutlineColor[0];
				break;
			case GameRoom.Room.TurkeyEvent:
				// The in-progress sprite is resized only for Turkey and BirthdayParty, the two
				// rooms that show it in place of the medal.
				eventMedals[i].inProgressSprite.MakePixelPerfect();
				eventMedals[i].setMedalProperties(new Vector3(-10f, -20f, 0f), new Vector3(1.2f, 1.2f, 1.2f), new Vector3(0f, 0f, -40f), 310, colorSchemes[1].titleColor, colorSchemes[1].titleOutlineColor, colorSchemes[1].rewardOutlineColor, new Vector3(0.5f, 0.5f, 1f));
				roomLabel.effectColor = roomLabelOutlineColor[0];
				break;
			case GameRoom.Room.BirthdayPartyEvent:
				eventMedals[i].inProgressSprite.MakePixelPerfect();
				eventMedals[i].setMedalProperties(new Vector3(0f, -10f, 0f), new Vector3(1.65f, 1.65f, 1.65f), new Vector3(0f, 0f, -70f), 310, colorSchemes[2].titleColor, colorSchemes[2].titleOutlineColor, colorSchemes[2].rewardOutlineColor, new Vector3(0.7f, 0.7f, 1f));
				softCurrencySprite.transform.localScale = new Vector3(125f, 125f, 0f);
				roomLabel.effectColor = roomLabelOutlineColor[1];
				break;
			}
		}
		// The currency title is written both here and on the game's in-round label, and the
		// in-round count starts at "0".
		switch (GameRoom.room)
		{
		case GameRoom.Room.MultiBingoEvent:
			softCurrencyTitleLabel.text = Localization.Localize("bingos_caps", "BINGOS");
			Game.getInstance().eventSoftCurrencyTitleLabel.text = Localization.Localize("bingos_caps", "BINGOS");
			break;
		case GameRoom.Room.BlackoutEvent:
			softCurrencyTitleLabel.text = Localization.Localize("blackouts", "BLACKOUTS");
			Game.getInstance().eventSoftCurrencyTitleLabel.text = Localization.Localize("blackouts", "BLACKOUTS");
			break;
		case GameRoom.Room.TurkeyEvent:
			softCurrencyTitleLabel.text = Localization.Localize("turkeys", "TURKEYS");
			Game.getInstance().eventSoftCurrencyTitleLabel.text = Localization.Localize("turkeys", "TURKEYS");
			break;
		case GameRoom.Room.BirthdayPartyEvent:
			softCurrencyTitleLabel.text = Localization.Localize("gifts_upper", "GIFTS");
			Game.getInstance().eventSoftCurrencyTitleLabel.text = Localization.Localize("gifts_upper", "GIFTS");
			break;
		}
		Game.getInstance().eventSoftCurrencyLabel.text = "0";
	}

	private void collectReward()
	{
		switch (GameRoom.room)
		{
		case GameRoom.Room.MultiBingoEvent:
		case GameRoom.Room.BlackoutEvent:
			// The medal at getCompletedRewards() is the one being collected; its labels count down
			// while its particles play.
			CollectEffectCredits((int)currEvent.getCurrentReward().amount, eventMedals[currEvent.getCompletedRewards()].creditsRewardAmtLabel);
			CollectEffectPowerups((int)currEvent.getCurrentReward().extraParam, eventMedals[currEvent.getCompletedRewards()].powerRewardAmtLabel);
			particleSystemGroup.transform.localPosition = new Vector3(particleSystemGroupOffsetX * currEvent.getCompletedRewards(), particleSystemGroup.transform.localPosition.y, particleSystemGroup.transform.localPosition.z);
			break;
		case GameRoom.Room.TurkeyEvent:
		case GameRoom.Room.BirthdayPartyEvent:
			// Turkey and BirthdayParty hand the reward to a popup instead of the in-place
			// animation.
			ConnectionlessPopupManager.GetWindow<EventsRewardsPopup>().showRewardsPopup(currEvent);
			break;
		}
	}

	/// <summary>
	/// After a fixed one-second wait, the stat view slides back, its collider turns off and the
	/// panel is refilled from currEvent. The closed reward is already applied by then.
	/// </summary>
	private IEnumerator waitForTimeout(float seconds)
	{
		yield return new WaitForSeconds(1f);
		statViewTweenCreditPos.Play(false);
		currencyStatViewCollider.enabled = false;
		setEventDetails();
		yield return new WaitForSeconds(seconds);
	}

	private void CollectEffectCredits(int amount, UILabel label)
	{
		currencyStatViewCollider.enabled = true;
		statViewTweenCreditPos.Play(true);
		creditAnimValue = amount;
		// After a 1.5 s delay, the value counts from the amount to 0 over 1 s. Each update emits
		// one particle and shows what is left, for example "+500" falling to "+0".
		GoTweenConfig config = new GoTweenConfig().intProp("creditAnimValue", 0).setDelay(1.5f).onUpdate(delegate
		{
			EmitParticles(creditSystem, creditAnimValue, label);
		})
			.onComplete(delegate
			{
				// Only the credits tween completes the collect; the powerups tween runs beside it.
				OnCompleteCollectEffect();
			});
		Go.to(this, 1f, config);
	}

	private void CollectEffectPowerups(int amount, UILabel label)
	{
		// Runs beside the credits tween but neither moves the stat view nor finishes the collect.
		currencyStatViewCollider.enabled = true;
		powerupAnimValue = amount;
		GoTweenConfig config = new GoTweenConfig().intProp("powerupAnimValue", 0).setDelay(1.5f).onUpdate(delegate
		{
			EmitParticles(powerupSystem, powerupAnimValue, label);
		});
		Go.to(this, 1f, config);
	}

	private void EmitParticles(ParticleSystem system, int val, UILabel label)
	{
		system.Emit(1);
		label.text = string.Format("+{0}", val);
	}

	private void OnCompleteCollectEffect()
	{
		// The reward is closed first, so the powerups count and stats read the new state.
		currEvent.closeCompletedReward();
		powerupsLabel.TickTo(App.Player.Properties.powerups_count, "0", TickUpLabel.TickOptions.TickUpOnly);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		StartCoroutine(waitForTimeout(1.5f));
	}

	private void ResetTweenPos()
	{
		// Puts the credit stat view back at its tween start, with the tween and collider off,
		// before any collect can run.
		currencyStatViewCollider.enabled = false;
		statViewTweenCreditPos.enabled = false;
		statViewTweenCreditPos.gameObject.transform.localPosition = statViewTweenCreditPos.from;
	}

	private void QAHackAddEventCurrency()
	{
		GameEvent gameEvent = null;
		// Builds a one-unit gain keyed by the room's currency name, plays it as a round, stores
		// it, then reruns setEvent to refresh the screen.
		Dictionary<string, decimal> currencyGained = new Dictionary<string, decimal>();
		if (GameRoom.room == GameRoom.Room.MultiBingoEvent)
		{
			gameEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.MultiBingo);
			currencyGained.Add("Bingos", 1m);
		}
		if (GameRoom.room == GameRoom.Room.BlackoutEvent)
		{
			gameEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.Blackout);
			currencyGained.Add("Blackouts", 1m);
		}
		if (GameRoom.room == GameRoom.Room.TurkeyEvent)
		{
			gameEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.Turkey);
			currencyGained.Add("Turkeys", 1m);
		}
		if (GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
		{
			gameEvent = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.BirthdayParty);
			currencyGained.Add("Gifts", 1m);
		}
		if (gameEvent != null)
		{
			gameEvent.playRound(currencyGained);
		}
		MonoSingleton<GameEventsManager>.Instance.storeData();
		setEvent();
	}
}
