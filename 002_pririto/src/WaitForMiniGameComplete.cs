using UnityEngine;

/// <summary>
/// Window shown while a minigame plays; it closes itself when the minigame completes.
/// </summary>
public class WaitForMiniGameComplete : MonoBehaviour
{
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMiniGameComplete");
	}

	public void OnMiniGameComplete(Notification notification)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
