using UnityEngine;

/// <summary>
/// Debug window (immediate-mode GUI) about the game server: its URL and whether it answers, with
/// a button that flushes the player's data to it. Shown while activate is set.
/// </summary>
public class DebugBackend : MonoBehaviour
{
	public bool activate;
	string status = string.Empty;

	void OnGUI()
	{
		if (!activate)
			return;
		GUILayout.BeginArea(new Rect(10, 10, Screen.width - 20, Screen.height - 20));
		GUILayout.Label("Server: " + App.Config.GetServerURL());
		GUILayout.Label("Reachable: " + App.ApiRequester.Reachable());
		GUILayout.Label("Player id: " + App.Player.id);
		if (GUILayout.Button("Flush player data", GUILayout.Height(64)))
		{
			ServerHandler.Instance.RequestDataFlush(false);
			status = "Flush requested";
		}
		GUILayout.Label(status);
		if (GUILayout.Button("Close", GUILayout.Height(64)))
			activate = false;
		GUILayout.EndArea();
	}
}
