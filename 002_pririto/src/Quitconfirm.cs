/*
 * A button opens or closes the quit confirmation according to its serialized state. The popup,
 * fetched through ConnectionlessPopupManager, tweens in and out, and confirming tracks the session
 * before quitting the application.
 */
using UnityEngine;

public class QuitConfirmButton : MonoBehaviour
{
	[SerializeField]
	private bool state = true;

	private void OnClick()
	{
		QuitConfirmPopup.Show(state);
	}
}

public class QuitConfirmPopup : MonoBehaviour
{
	//-----------------------------------------------------------
	//------------------Singleton Functions----------------------
	//-----------------------------------------------------------
	private static QuitConfirmPopup _Instance = null;
	private static QuitConfirmPopup Instance
	{
		get {
			// Fetches the window again when the cached reference or its GameObject has been
			// destroyed.
			if (null == _Instance ||
				null == _Instance.gameObject) {
				_Instance = ConnectionlessPopupManager.GetWindow<QuitConfirmPopup>();
			}    
			return _Instance;
		}
	}

	//Static Interface
	public static void Show(bool doShow)
	{
		if(doShow)
		{
			Instance.Enable();
		}else{
			Instance.Hide();
		}
	}

	//Local Instance Interface
	private void Enable()
	{
		// The tween is optional here, so the window is still enabled when none is assigned.
		if (null != tween) {
			tween.Play(true);
		}
		ConnectionlessPopupManager.EnableWindow<QuitConfirmPopup>();
	}
	private void Hide()
	{
		tween.Play(false);
	}
	// The confirm button's handler: the session ends by the quit button.
	private void OnConfirm()
	{
		TrackingComponent.TrackSession(true, forceShutdown: true);
		Application.Quit();
	}

	[SerializeField]
	private UITweener tween;
}
