using UnityEngine;

/// <summary>
/// Keeps a queue slot active only while its proxy object is alive and active.
/// </summary>
public class WindowQueueOccupier : MonoBehaviour
{
	GameObject myProxy;

	public void SetProxyAndEnable(GameObject objectToProxy)
	{
		myProxy = objectToProxy;
		NGUITools.SetActive(gameObject,true);
	}

	void Update () 
	{
		//if we our proxy disappeared then we are no longer needed...
		if (null == myProxy || !myProxy.activeInHierarchy)
		{
			NGUITools.SetActive(gameObject,false);		
		}
	}
}
