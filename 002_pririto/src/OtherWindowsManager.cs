using System.Text;
using UnityEngine;

/// <summary>
/// Windows manager whose windows may also sit under additional roots (other panels) besides its
/// own children; clearing it also closes the windows open under those roots.
/// </summary>
public class OtherWindowsManager : WindowsManager
{
	public Transform[] additionalRoots = new Transform[0];

	public static new OtherWindowsManager Instance
	{
		get { return AbstractWindowsManager.Instance as OtherWindowsManager; }
	}

	public string GetWindowRootNames()
	{
		StringBuilder names = new StringBuilder();
		foreach (Transform root in additionalRoots)
		{
			names.Append(root == null ? "(missing)" : root.name).Append('\n');
		}
		return names.ToString();
	}

	public override void ClearQueueAndDisableCurrentWindow()
	{
		base.ClearQueueAndDisableCurrentWindow();
		foreach (Transform root in additionalRoots)
		{
			if (root == null) continue;
			for (int i = 0; i < root.childCount; i++)
			{
				GameObject window = root.GetChild(i).gameObject;
				if (window.activeSelf) NGUITools.SetActive(window, false);
			}
		}
	}
}
