using UnityEngine;

/// <summary>
/// Debug output helpers.
/// </summary>
public static class D
{
	/// <summary>
	/// Logs a client-side error (a fault in the game's own setup, such as a missing prefab).
	/// </summary>
	public static void LogClientError(string message)
	{
		Debug.LogError("[ClientError] " + message);
	}
}
