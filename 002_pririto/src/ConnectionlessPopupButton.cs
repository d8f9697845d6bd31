/*
 * Opens a connectionless popup window when its object is clicked. The serialized windowType
 * selects the window component type. queueTheWindow decides whether ConnectionlessPopupManager
 * queues the window with the default priority or fetches and activates it at once. Enum values
 * without a case do nothing.
 */
using UnityEngine;

public class ConnectionlessPopupButton : MonoBehaviour {
	[SerializeField] ConnectionlessWindowType windowType;
	// If this is true, the popup will be queued,
	// if it's false the popup will be shown immediately
	[SerializeField] bool queueTheWindow = true;
	
	/// <summary>
	/// NGUI delivers clicks as an OnClick message, so this method has no caller in code.
	/// </summary>
	void OnClick()
	{
		DetermineTypeAndOpen();
	}
	
	void DetermineTypeAndOpen()
	{
		switch(windowType)
		{
		case ConnectionlessWindowType.WatchVideosPopupStandalone:
			DoPopup<WatchVideosPopupStandalone>();
			break;
		case ConnectionlessWindowType.MiniBoardWindow:
			DoPopup<MiniBoardWindow>();
			break;
		case ConnectionlessWindowType.CollectionsPopupWindow:
			DoPopup<CollectionsPopup>();
			break;
		case ConnectionlessWindowType.DailyGoals:
			DoPopup<DailyGoalsWindow>();
			break;
		case ConnectionlessWindowType.SettingsWindow:
			DoPopup<SettingsWindow>();
			break;
		// AutoDaubWindow opens the same MiniBoardWindow as the MiniBoardWindow case.
		case ConnectionlessWindowType.AutoDaubWindow:
			DoPopup<MiniBoardWindow>();
			break;
		case ConnectionlessWindowType.PlayerProgressWindow:
			DoPopup<PlayerProgressPopup>();
			break;
		case ConnectionlessWindowType.HowToPlaySpecialWindow:
			DoPopup<HowToPlayPopup>();
			break;
		case ConnectionlessWindowType.SecretGiftPopUp:
			DoPopup<SecretGiftWindow>();
			break;
		case ConnectionlessWindowType.SecretGiftAnimation:
			DoPopup<SecretGiftAnimation>();
			break;

		case ConnectionlessWindowType.LimitedTimePerksWindow:
			DoPopup<LimitedTimePerksWindow>();
			break;
		}
	}
	
	void DoPopup<T>() where T : Component
	{
		if (queueTheWindow) 
		{
			ConnectionlessPopupManager.EnableWindow<T>();
		}
		else
		{
			Component window = ConnectionlessPopupManager.GetWindow <T>();
			NGUITools.SetActive (window.gameObject, true);
		}
		
	}
	
	
}
