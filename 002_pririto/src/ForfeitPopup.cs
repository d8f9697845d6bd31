/*
 * Confirms leaving a game in progress. The title and the pause behaviour depend on the current
 * room type. Tournament, TowerFall, WaterWell, Loteria and the two event rooms use the forfeit
 * wording and do not open the pause popup.
 */
using pririto;
using UnityEngine;

public class ForfeitPopup : MonoBehaviour 
{
    public UILabel title;
    [SerializeField]
    private UILabel goToLobbyLabel;
    [SerializeField]
    private UILabel keepPlayingLabel;
	
    private void OnEnable()
    {
        // Rooms in this list get the "tournament_forfeit" title, and all other rooms get the
        // return-to-lobby question.
        title.text = Localization.Localize(GameRoom.room == GameRoom.Room.Tournament
            || GameRoom.room == GameRoom.Room.TowerFall
            || GameRoom.room == GameRoom.Room.WaterWell
                || GameRoom.room == GameRoom.Room.Loteria
                || GameRoom.room == GameRoom.Room.TurkeyEvent
                || GameRoom.room == GameRoom.Room.BirthdayPartyEvent
            ? "tournament_forfeit"
            : "return_to_lobby_question_upper");
        goToLobbyLabel.text = Localization.Localize("yes_abandon_game_upper");
    }

    public void ShowPopup()
    {
        // The pause popup opens only for rooms outside the same list used in OnEnable. In the
        // listed rooms, ShowPopup does nothing.
        if ((GameRoom.room != GameRoom.Room.Tournament)
            && (GameRoom.room != GameRoom.Room.TowerFall)
            && (GameRoom.room != GameRoom.Room.WaterWell)
                && (GameRoom.room != GameRoom.Room.Loteria)
                && (GameRoom.room != GameRoom.Room.TurkeyEvent)
                && (GameRoom.room != GameRoom.Room.BirthdayPartyEvent))
            ConnectionlessPopupManager.EnableWindow<PausePopup>(128);
    }

    public void forfeitGame()
    {
        // The saved game is marked as not resumable and saved before the menu loads, so the
        // abandoned game is not resumed.
        App.SavedGame.MustResume = false;
        App.SavedGame.SaveState();
        SceneTransitionManager.LoadLevel("Menu_Scene");
    }
}
