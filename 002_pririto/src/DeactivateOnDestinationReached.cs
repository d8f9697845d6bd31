/*
 * On a DestinationReached message, hides this object after delay seconds and restarts any pending
 * timer.
 */
using UnityEngine;

public class DeactivateOnDestinationReached : MonoBehaviour
{
	public float delay = 0f;
	
	void DestinationReached()
	{
		CancelInvoke();
		Invoke("DisableSelf", delay);
	}
	
	void DisableSelf()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
