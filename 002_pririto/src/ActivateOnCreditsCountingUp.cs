/*
 * On each OnPlayerCreditsCountingUp notification, activates gameObjectToActivate if it is
 * assigned, then calls GameControlUI.UpdatePowerUp even when it is not.
 */
using UnityEngine;

public class ActivateOnCreditsCountingUp : MonoBehaviour
{
	public GameObject gameObjectToActivate;
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerCreditsCountingUp");
	}
	
	void Update () {
	
	}
	
	void OnPlayerCreditsCountingUp()
	{
		if (gameObjectToActivate)
		{
			NGUITools.SetActive(gameObjectToActivate, true);
		}

		GameControlUI.Instance.UpdatePowerUp();
	}
}
