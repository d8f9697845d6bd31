/*
 * On click, queues the assigned window with AbstractWindowsManager, if one is set.
 */
using UnityEngine;

public class WindowsManagerShowWindow : MonoBehaviour {

	public GameObject window;
	
	void OnClick () {
		if(window != null) 
		AbstractWindowsManager.Instance.AddToQueue(window);
	}
}
