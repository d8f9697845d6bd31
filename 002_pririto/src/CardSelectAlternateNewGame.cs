/*
 * Card-count window shown before a round. Each button handler sets a hidden-card count and then
 * asks PlaySomeCards for up to four visible cards. PlaySomeCards checks credits against the
 * multiplied cost, writes both counts into the current BingoGame, charges credits, tracks
 * per-location events, closes the window and starts the game. OnEnable hides the other UIs and
 * switches the title after its first showing. finishedReportScreens counts a played game and
 * returns to the menu scene.
 */
using UnityEngine;
using pririto.bingo;

public class CardSelectAlternateNewGame : MonoBehaviour {

	public UISprite windowBG;
	public UILabel titleLabel;

	private int hiddenCards;
	private int creditsCost;
	
	// true means that title is "Choose Cards", false => "Play Again"
	[HideInInspector] public bool firstDisplay = true;
	
	public void PlayOneCard () {
		hiddenCards = 0;
		PlaySomeCards(1);
	}
	
	public void PlayTwoCards () {
		hiddenCards = 0;
		PlaySomeCards(2);
	}
	
	public void PlayThreeCards () {
		hiddenCards = 0;
		PlaySomeCards(3);
	}
	
	public void PlayFourCards () {
		hiddenCards = 0;
		PlaySomeCards(4);
	}
	
	/// <summary>
	/// Bundles above four cards keep four visible and add the rest as hidden: 4 + 6 = 10 cards.
	/// </summary>
	public void PlayTenCards () {
		hiddenCards = 6;
		PlaySomeCards(4);
	}
	
	public void PlayTwentyFiveCards () {
		hiddenCards = 21;
		PlaySomeCards(4);
	}
	
	public void PlayFiftyCards () {
		hiddenCards = 46;
		PlaySomeCards(4);
	}
	
	public void PlayHundredCards () {
		hiddenCards = 96;
		PlaySomeCards(4);
	}

	private void PlaySomeCards (int numCards) {
		creditsCost = BingoApp.Data.GetCurrentGame().CardCost;
		int playerCredits = (int)App.Player.credits;

		// Compare the cost of the user with the credit stored
		if (playerCredits < ((numCards + hiddenCards) * creditsCost * Game.getInstance().getMegaCardMultiplier()))
		{
			ConnectionlessPopupManager.EnableWindow<OutOfCreditsWindow>(128, true);
			return;
		}
		BingoApp.Data.GetCurrentGame ().PlayingCards = numCards;
		BingoApp.Data.GetCurrentGame ().HiddenCards = hiddenCards;
		
		// The cost is passed without the mega card multiplier because ApplyCost applies it, so the
		// charge matches the amount checked above.
		ApplyCost(creditsCost * (numCards + hiddenCards));
		// Tracking runs only when the location index is within the location list. The
		// credits-spent event records the amount without the multiplier.
		if (BingoApp.Data.GetCurrentGame().LocationIndex < LocationsManager.Instance.GetLocationsCount())
		{
			string location = LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);
			App.Tracker.track (location + BingoEvents.LOCATION_MANUAL_CARDS_BOUGHT, "Amount", numCards);
			if (hiddenCards > 0)
			{
				App.Tracker.track (location + BingoEvents.LOCATION_HIDDEN_CARDS_BOUGHT, "Amount", hiddenCards);
			}
			App.Tracker.track (location + BingoEvents.LOCATION_CREDITS_SPENT, "Amount", (creditsCost * (numCards + hiddenCards)));
		}
		NGUITools.SetActive(gameObject, false);
		Game.getInstance().startGame();
	}
	
	// This is the same procedure as we apply the cost at buying cards
	private void ApplyCost(int cost)
	{
		// The negative amount subtracts credits, and the player state is saved at once.
		App.Player.AddCredits(-cost * Game.getInstance().getMegaCardMultiplier(), true); 
		App.Player.SaveState();
		
		// Dropping below the first bet level fires a one-time out-of-credits event.
		if (App.Player.credits < Economy.getBet(0))
		{
			App.Tracker.trackOnce(Events.OUT_OF_CREDITS_FTUX);
		}
	}
	
	private void OnEnable()
	{
		Game.getInstance().toggleUIs(false);

		// firstDisplay is cleared on the first enable, so every later opening shows the play-again
		// title.
		if (firstDisplay)
		{
			titleLabel.text = Localization.Localize ("choose_cards", string.Empty);
			firstDisplay = false;
		} 
		else 
		{
			titleLabel.text = Localization.Localize ("play_again", string.Empty);
		}
	}
	
	public void finishedReportScreens()
	{
		// Creates the games-played counter at 1 or increments it, and saves before the menu scene
		// loads.
		if(App.Player.PLAYER_STATS.ContainsKey(Game.GAMES_PLAYED_KEY))
		{
			App.Player.PLAYER_STATS[Game.GAMES_PLAYED_KEY] ++;
		}
		else
		{
			App.Player.PLAYER_STATS.Add(Game.GAMES_PLAYED_KEY, 1);
		}
		App.Player.SaveState();
		SceneTransitionManager.LoadLevel("Menu_Scene");
	}
}
