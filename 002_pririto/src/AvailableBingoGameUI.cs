/*
 * Fills a room-info panel from static GameRoom values and the Game singleton: player and board
 * counts, the bingos-left text, and which of two groups is visible depending on whether hidden
 * boards exist. Awake registers this component as an observer of the "UpdateBingosLeft"
 * notification, so the bingos-left label can be refreshed on its own after refreshInitialData has
 * filled the panel.
 */
using UnityEngine;
using pririto.bingo;

public class AvailableBingoGameUI : MonoBehaviour {
	public UILabel numOfPlayersLabel;
	public UILabel numOfBoardsLabel;
	public GameObject autoDaubGroup;
	public UILabel numOfHiddenBoardsLabel;
	public GameObject noAutoDaubGroup;
	public UILabel roomTitleLabel;
	public UILabel numOfBingosLeftLabel;
	// Use this for initialization
	void Awake () {
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateBingosLeft");
	}
	
	public void refreshInitialData()
	{
		numOfPlayersLabel.text = GameRoom.tournamentTotalPlayers.ToString();
		numOfBoardsLabel.text = GameRoom.totalBoards.ToString();
		UpdateBingosLeft();
		// With any hidden boards the auto-daub group and its localized card count are shown;
		// otherwise the other group and the room title are. The null checks let a prefab omit any
		// of these objects.
		if(Game.getInstance().getNumberOfHiddenBoards() > 0)
		{
			if(autoDaubGroup != null) autoDaubGroup.SetActive(true);
			if(numOfHiddenBoardsLabel != null) numOfHiddenBoardsLabel.text = string.Format(Localization.Localize("cards_upper", string.Empty), Game.getInstance().getNumberOfHiddenBoards());
			if(noAutoDaubGroup != null) noAutoDaubGroup.SetActive(false);
		}
		else{
			if(autoDaubGroup != null) autoDaubGroup.SetActive(false);
			if(roomTitleLabel != null) roomTitleLabel.text = Localization.Localize("loteria_title", "LOTERÍA");
			if(noAutoDaubGroup != null) noAutoDaubGroup.SetActive(true);
		}
	}
	
	public void UpdateBingosLeft()
	{
		// Event rooms put availableBingos into a localized template; if the default template is
		// used, 3 in the turkey room gives "3 TURKEYS" and "AVAILABLE" on two lines. Other rooms
		// show the bare number.
		if (GameRoom.room == GameRoom.Room.TurkeyEvent)
		{
			numOfBingosLeftLabel.text = string.Format(Localization.Localize ("turkeys_available", "{0} TURKEYS\nAVAILABLE"), GameRoom.availableBingos);
		}
		else if (GameRoom.room == GameRoom.Room.BirthdayPartyEvent)
		{
			numOfBingosLeftLabel.text = string.Format(Localization.Localize ("gift_needed_upper", "{0} GIFTS\nNEEDED"), GameRoom.availableBingos);
		}
		else
		{
			numOfBingosLeftLabel.text = GameRoom.availableBingos.ToString();
		}
	}
}
