using UnityEngine;

/// <summary>
/// End-of-round window for the chests won.
/// </summary>
public class ChestPopup : MonoBehaviour
{
	public UILabel titleLabel;

	void OnEnable()
	{
		if (titleLabel != null)
			titleLabel.text = string.Format(Localization.Localize("chests_won", "{0} CHESTS WON"), Game.getInstance().numChests);
	}
}
