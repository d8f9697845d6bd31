/*
 * Shows an award amount in a popup and, when the collect button is pressed, adds that many credits
 * to the player and posts UpdatePlayerStats so stat displays refresh.
 */
using UnityEngine;

public class ConsolationAwardPopup : MonoBehaviour {
	private int creditsToGive;

	[SerializeField]
	private UILabel creditsGrantedLabel;
	#region Showing
	public void Show(int creditsAmount) {
		creditsToGive = creditsAmount;
		creditsGrantedLabel.text = creditsAmount.ToString (App.StoreConfig.CurrencyTheme.GetNumberFormat());

		gameObject.SetActive (true);
	}
	#endregion
	#region Buttons
	void collectButtonPressed() {
		App.Player.AddCredits(creditsToGive, true);
		NotificationCenter.DefaultCenter.PostNotification (this, "UpdatePlayerStats");

		// Zeroing the amount means a second press before the popup closes adds nothing more.
		creditsToGive = 0;
		DisableSelf ();
	}
	#endregion

	private void DisableSelf() {
		if (null != OOCFlow.Instance) {
		}
		NGUITools.SetActive (gameObject, false);

	}
}
