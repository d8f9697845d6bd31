/*
 * Shows the active and queued window counts and names from AbstractWindowsManager in a debug info
 * panel, adding the entry once in Start and overwriting it every frame under the same key.
 */
using UnityEngine;

public class DebugQueuedWindows : DebugInfoPanel {

	private void Start()
	{
		NGUITools.SetActive(label.gameObject, false);
		AddInfo("Windows", GetWindowNames(), false);
	}
	
	private void Update()
	{		
		UpdateInfo("Windows", GetWindowNames(), false);
	}
	
	private string GetWindowNames()
	{
		// Bracketed hex codes are NGUI colour tags, and [-] closes each one.
		return "[AAFFBB]Active: [-]" + AbstractWindowsManager.Instance.DebugGetActiveWindowsCount() + "  [77BB55]Queued: [-]" + AbstractWindowsManager.Instance.DebugGetQueuedWindowsCount() + "\n\n[AAFFBB]" + AbstractWindowsManager.Instance.DebugGetActiveWindowNames() + "[-]" + "\n[77BB66]" + AbstractWindowsManager.Instance.DebugGetQueuedWindowsList() + "[-]";
	}
	
	private string GetWindowRoots()
	{
		return "[77BB55]Additional Roots (" + OtherWindowsManager.Instance.additionalRoots.Length + "): [-]\n" +OtherWindowsManager.Instance.GetWindowRootNames() + "\n";
	}
}
