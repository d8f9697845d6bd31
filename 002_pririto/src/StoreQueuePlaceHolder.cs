/*
 * When enabled, opens the store on the credits tab if the store camera is off. It deactivates
 * itself once the camera is off.
 */
using UnityEngine;

public class StoreQueuePlaceHolder : MonoBehaviour {

	void OnEnable () 
	{
        if(!StoreViewUI.Instance.StoreCameraActive())
        {
            StoreViewUI.Instance.OpenStore(Consumable.credits);
        }
	}

	void Update () 
	{
		if(!StoreViewUI.Instance.StoreCameraActive())
		{
			NGUITools.SetActive(this.gameObject, false);
		}
	}
}
