/*
 * When enabled, hides the game UIs and shows a no-internet message naming the current location.
 * backToMenu counts the game as played, saves the player and loads the menu scene.
 */
using UnityEngine;

public class NotConnectedPopup : MonoBehaviour {
	public UILabel notConnectedLabel;

	void OnEnable(){
		Game.getInstance().toggleUIs(false);
		notConnectedLabel.text = string.Format(
			Localization.Localize("not_connected_internet","You must be connected to the Internet\nto play {0}."),
			Localization.Localize(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex), string.Empty)
			);
	}

	public void backToMenu(){
		if(App.Player.PLAYER_STATS.ContainsKey(Game.GAMES_PLAYED_KEY)){
			App.Player.PLAYER_STATS[Game.GAMES_PLAYED_KEY]++;
		}else{
			// The counter starts at 1 the first time.
			App.Player.PLAYER_STATS.Add(Game.GAMES_PLAYED_KEY, 1);
		}
		App.Player.SaveState();
		SceneTransitionManager.LoadLevel("Menu_Scene");
	}
}
