/*
 * Shows or hides the debug object on each double click and switches the FPS and memory panels. On
 * any device other than a CompanyDevice, Start deactivates this object.
 */
using UnityEngine;

public class DebugGameTriggerBox : MonoBehaviour {
	private bool showDebug;
	public GameObject debugObject;
	public GameObject FPSPanel;
	public GameObject MemoryPanel;
	
	public void Start () {
		NGUITools.SetActive(debugObject, false);
		if (!AllowedDevices.CompanyDevice()) {
			NGUITools.SetActive(this.gameObject, false);
		}
	}
	
	public void OnDoubleClick() {
		showDebug = !showDebug;
		NGUITools.SetActive(debugObject, showDebug);
	}

	public void ShowFPS() {
		NGUITools.SetActive(FPSPanel, true);
	}

	public void HideFPS() {
		NGUITools.SetActive(FPSPanel, false);
	}
	
	public void ShowMemoryUse() {
		NGUITools.SetActive(MemoryPanel, true);
	}
	
	public void HideMemoryUse() {
		NGUITools.SetActive(MemoryPanel, false);
	}
}
