using UnityEngine;

/// <summary>
/// Android back button: closes the window on screen, or, with none open, asks whether to quit.
/// Lives across scene loads.
/// </summary>
public class BackButtonController : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBack();
		}
	}

	private void OnBack()
	{
		WindowsManager windows = AbstractWindowsManager.Instance as WindowsManager;
		GameObject current = windows != null ? windows.CurrentActiveWindow : null;
		if (current != null)
		{
			// The manager treats a window switched off by its owner as closed.
			NGUITools.SetActive(current, false);
			return;
		}
		QuitConfirmPopup.Show(true);
	}
}
