/*
 * On click, dispatches the set event name on this object when local is set, otherwise globally.
 */
using UnityEngine;

public class OnClickDispatchEvent : MonoBehaviour {
	
	[SerializeField]
	private bool local = false;
	
	[SerializeField]
	private string EventToDispatch = string.Empty;
	
	private void OnClick() {
		if (local) {
			gameObject.DispatchEvent(EventToDispatch);
		} else {
			gameObject.DispatchGlobalEvent(EventToDispatch);
		}
	}
	
}
