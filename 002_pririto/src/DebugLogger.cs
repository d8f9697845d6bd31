/*
 * Logs ENABLE as an error each time this component is enabled.
 */
using UnityEngine;


public class DebugLogger : MonoBehaviour {
		
	void OnEnable() {
		UnityEngine.Debug.LogError("ENABLE");
	}
}
