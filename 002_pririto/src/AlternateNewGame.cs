/*
 * Handles the card-count buttons that start a bingo round. Each public Play method sets how many
 * hidden cards come with the choice, then calls PlaySomeCards. PlaySomeCards checks the player's
 * credits, stores the card counts on the current game, deducts the cost, sends tracking events,
 * hides this window and starts the game. The title changes after the window's first showing, and
 * finishedReportScreens counts a finished game and returns to the menu scene.
 */
using UnityEngine;

public class AlternateNewGame : MonoBehaviour {
	public UISprite windowBG;
	public UILabel titleLabel;
	[HideInInspector]public bool firstDisplay = true;
	/// <summary>
	/// Extra cards bought beyond the visible ones. Every Play method sets it before PlaySomeCards
	/// reads it, so a value never carries over from an earlier choice.
	/// </summary>
	private int hiddenCards;
	private int creditsCost;

	public void PlayOneCard()
	{
		hiddenCards = 0;
		
		PlaySomeCards(1);
	}
	
	public void PlayTwoCards()
	{
		hiddenCards = 0;
		
		PlaySomeCards(2);
	}
	
	public void PlayThreeCards()
	{
		hiddenCards = 0;
		
		PlaySomeCards(3);
	}
	
	public void PlayFourCards()
	{
		hiddenCards = 0;
		
		PlaySomeCards(4);
	}
	
	/// <summary>
	/// At most four cards are played visibly and the rest become hidden cards, so 4 + 6 = 10 cards
	/// are paid for.
	/// </summary>
	public void PlayTenCards()
	{
		hiddenCards = 6;
		
		PlaySomeCards(4);
	}
	
	public void PlayTwentyFiveCards()
	{
		hiddenCards = 21;
		
		PlaySomeCards(4);
	}
	
	public void PlayFiftyCards()
	{
		hiddenCards = 46;
		
		PlaySomeCards(4);
	}
	
	public void PlayHundredCards()
	{
		hiddenCards = 96;
		
		PlaySomeCards(4);
	}
	
	
	
	
	private void PlaySomeCards(int numCards)
	{		
		creditsCost = BingoApp.Data.GetCurrentGame().CardCost;
		int currentCredits = (int)App.Player.credits;

		//Is player going to be able to afford this bet?

		if(currentCredits < (numCards+hiddenCards)*creditsCost*Game.getInstance().getHighRollerMode())
		{
			// Reached when credits are below total cards times card cost times the high-roller
			// multiplier. For example, ten cards at cost 5 with multiplier 2 need 100 credits.
			// Nothing is charged or stored, and this window stays open.
			ConnectionlessPopupManager.EnableWindow<OutOfCreditsWindow>(128, true);
			return;
		}		
		
		// These are stored before startGame so the game has the visible and hidden card counts
		// when it starts.
		BingoApp.Data.GetCurrentGame().PlayingCards = numCards;
		BingoApp.Data.GetCurrentGame().HiddenCards = hiddenCards;
		
		// ApplyCost applies the high-roller multiplier itself, so the unmultiplied cost is passed
		// here.
		ApplyCost(creditsCost * (numCards+hiddenCards));
		
		// Track card stats
		if (BingoApp.Data.GetCurrentGame().LocationIndex < LocationsManager.Instance.GetLocationsCount())
		{
			// The index check above keeps this lookup within the known locations. When it fails,
			// tracking is skipped but the game still starts.
			string currentEnv = LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);
			App.Tracker.track(currentEnv + BingoEvents.LOCATION_MANUAL_CARDS_BOUGHT, "Amount", numCards);
			if (hiddenCards > 0)
			{
				App.Tracker.track(currentEnv + BingoEvents.LOCATION_HIDDEN_CARDS_BOUGHT, "Amount", hiddenCards);
			}
			App.Tracker.track(currentEnv + BingoEvents.LOCATION_CREDITS_SPENT, "Amount", creditsCost * (numCards+hiddenCards));
		}
		
		NGUITools.SetActive(gameObject, false);
		
		Game.getInstance().startGame();
	}
	
	private void ApplyCost(int cost)
	{
		// Credits are removed by adding a negative amount, and state is saved right away so the
		// deduction persists.
		App.Player.AddCredits(-cost * (Game.getInstance().getHighRollerMode()));
		App.Player.SaveState();
		
		if( App.Player.credits == 0) App.Tracker.trackOnce(Events.OUT_OF_CREDITS_FTUX);
	}
	
	void OnEnable()
	{
		Game.getInstance().toggleUIs(false);
		
		// firstDisplay makes only the first showing say choose cards; every later showing says
		// play again.
		if(firstDisplay){
			titleLabel.text = Localization.Localize("choose_cards");
			firstDisplay = false;
		}else{
			titleLabel.text = Localization.Localize("play_again");
		}

	}
	
	public void finishedReportScreens()
	{	
		// Creates the games-played entry at 1 on the first finish, otherwise increments it, and
		// saves before the scene loads.
		if(App.Player.PLAYER_STATS.ContainsKey(Game.GAMES_PLAYED_KEY))
		{
			App.Player.PLAYER_STATS[Game.GAMES_PLAYED_KEY]++;
		}
		else
		{
			App.Player.PLAYER_STATS.Add(Game.GAMES_PLAYED_KEY, 1);
		}
		
		
		App.Player.SaveState();
		SceneTransitionManager.LoadLevel("Menu_Scene");							// load back to the menu scene
	}
}
