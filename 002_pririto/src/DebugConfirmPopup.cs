/*
 * Draws a centred yes/no dialog with immediate-mode GUI on each OnGUI call while active is set;
 * Yes puts the player back to the starting economy values and saves, and either button closes it.
 */
using UnityEngine;

/// <summary>
/// Debug yes/no popup (immediate-mode GUI) that resets the player to a new player's state.
/// Shown while active is set.
/// </summary>
public class DebugConfirmPopup : MonoBehaviour
{
	public bool active;

	void OnGUI()
	{
		if (!active)
			return;
		GUILayout.BeginArea(new Rect(Screen.width / 4, Screen.height / 3, Screen.width / 2, Screen.height / 3));
		GUILayout.Label("Reset the player? All progress is lost.");
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Yes", GUILayout.Height(88)))
		{
			resetPlayer();
			active = false;
		}
		if (GUILayout.Button("No", GUILayout.Height(88)))
			active = false;
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	void resetPlayer()
	{
		PlayerPrefs.DeleteAll();
		App.Player.level = 1;
		Economy.setLevel(1);
		App.Player.experience = 0;
		// AddCredits is given the difference, so the balance lands on the starting amount: with
		// 5000 credits and an initial 1000 it adds -4000.
		App.Player.AddCredits(-App.Player.credits + Economy.initialCredits, true);
		App.Player.Properties.keys = Economy.initialKeys;
		App.Player.Properties.powerups_count = Economy.initialPowerups;
		App.Player.Properties.coins = Economy.initialCoins;
		App.Player.SaveState();
		PlayerPrefs.Save();
		// Tells listeners of "UpdatePlayerStats" to show the reset values.
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
}
