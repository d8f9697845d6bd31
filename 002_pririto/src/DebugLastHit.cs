using UnityEngine;

/// <summary>
/// Debug window that shows what the last UI touch hit: the object's path in the hierarchy and
/// the hit point.
/// </summary>
public class DebugLastHit : MonoBehaviour
{
	public UILabel infoLabel;

	void Update()
	{
		if (infoLabel == null)
			return;
		RaycastHit hit = UICamera.lastHit;
		if (hit.collider == null)
		{
			infoLabel.text = "no hit";
			return;
		}
		infoLabel.text = NGUITools.GetHierarchy(hit.collider.gameObject) + "\n" + hit.point;
	}
}
