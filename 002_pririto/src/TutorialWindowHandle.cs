/*
 * A tutorial window that shows the queued tutorial each time it is enabled and deactivates itself
 * when OnTutorialComplete is posted.
 */
using UnityEngine;

public class TutorialWindowHandle : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnTutorialComplete");
	}

	void OnEnable()
	{
		UITutorialManager.Instance.ShowQueued();
	}

	void OnTutorialComplete()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
