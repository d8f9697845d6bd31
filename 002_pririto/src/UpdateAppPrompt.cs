/*
 * Popup asking the player to update the app: it shows a message, a button label and a URL that the
 * button opens. It is reached through a lazily fetched static Instance. Hiding the close button
 * makes the prompt stay open even after the URL is opened.
 */
using UnityEngine;

/// <summary>
/// Controller for the UpdateAppPopup.
/// </summary>
public class UpdateAppPrompt : MonoBehaviour
{
	#region Private instance
	private static UpdateAppPrompt _Instance = null;

	private UIButtonActivate _closeButton;
	#endregion

	#region Public Members
	[SerializeField]
	protected UILabel message;

	[SerializeField]
	protected UILabel clickButton;

	protected UIButtonActivate closeButton
	{
		get 
		{
			if(null == _closeButton)
			{
				// Takes the first UIButtonActivate found among the children and caches it.
				_closeButton = GetComponentInChildren<UIButtonActivate>();
				if(null == _closeButton || _closeButton.state == true) {}
			}

			return _closeButton;
		}
	}
	#endregion

	#region Properties

	string Url = string.Empty;
	public static UpdateAppPrompt Instance
	{
		get
		{
			if(null == _Instance)
			{
				_Instance = ConnectionlessPopupManager.GetWindow<UpdateAppPrompt>();
			}

			return _Instance;
		}
	}
	#endregion
	#region Processing
	public static void Show(string message, string button, string url,bool hideCloseButton = false)
	{
		if(null == Instance)
		{
			// Show does nothing when no window is available.
			return;
		}

		Instance.Url = url;
		Instance.message.text = message;
		Instance.clickButton.text = button;
		NGUITools.SetActive(Instance.gameObject, true);

		NGUITools.SetActive(Instance.closeButton.gameObject, !hideCloseButton);
	}
	#endregion
	#region Button Handling
	public void updateClicked()
	{
		Application.OpenURL(Url);
		// The popup closes only while the close button is active.
		if (closeButton.gameObject.activeInHierarchy) 
		{
			NGUITools.SetActive(Instance.gameObject, false);
		}
	}
	#endregion
}
