using UnityEngine;

/// <summary>
/// Holds no behaviour of its own.
/// </summary>
public class WatchVideosPopupStandalone : MonoSingleton<WatchVideosPopupStandalone> {
	
	// Use this for initialization
	void OnEnable () {
	}
}
