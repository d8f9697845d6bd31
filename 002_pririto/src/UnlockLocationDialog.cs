using UnityEngine;

/// <summary>
/// Dialog shown when a locked machine is tapped: names the location and the player level that
/// unlocks it. It is queued by the caller.
/// </summary>
public class UnlockLocationDialog : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel messageLabel;

	public void SetUnlockWindow(string locationName, int unlockLevel)
	{
		if (titleLabel != null)
			titleLabel.text = Localization.Localize(locationName, locationName);
		if (messageLabel != null)
			messageLabel.text = string.Format(Localization.Localize("unlock_at_level", "Reach level {0} to unlock!"), unlockLevel);
	}
}
