/*
 * Loads a named scene a short delay after a click, through the scene transition manager when one
 * exists and directly otherwise.
 */
using UnityEngine;

public class LoadSceneButton : MonoBehaviour
{
	public string sceneName = string.Empty;
	public float delay = 0.1f;
	public bool saveLastLoadedScene = false;
	
	private bool hasClicked = false;

	// Use this for initialization
	void Start () {
	
	}

	public void OnClick()
	{
		if(enabled)
		{
			// Clicks during the delay restart the timer, and hasClicked lets the load run only
			// once.
			CancelInvoke();
			Invoke ("LoadScene", delay);
		}
	}
	
	private void LoadScene()
	{
		if(hasClicked)
			return;
		hasClicked = true;

		Resources.UnloadUnusedAssets();
		if ( MonoSingleton<SceneTransitionManager>.Instance )
		{
			SceneTransitionManager.LoadLevel(sceneName);
		}
		else
		{
			SLCWrapper.LoadLevel(sceneName);
		}
	}
}
