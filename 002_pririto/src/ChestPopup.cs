using UnityEngine;

/// <summary>
/// End-of-round window for the chests won: its OrganizedCollectionItems opens them with keys.
/// Continue refreshes the player's stats and closes the window.
/// </summary>
public class ChestPopup : MonoBehaviour
{
	public OrganizedCollectionItems chestItems;
	public UILabel titleLabel;

	void OnEnable()
	{
		if (titleLabel != null)
			titleLabel.text = string.Format(Localization.Localize("chests_won", "{0} CHESTS WON"), Game.getInstance().numChests);
	}

	public void OnContinue()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		NGUITools.SetActive(gameObject, false);
	}
}
