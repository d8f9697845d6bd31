using UnityEngine;

/// <summary>
/// Shows the scroll arrows of a horizontal drag panel: the left arrow while the first item is
/// not fully inside the panel's clip area, the right arrow while the last one is not. The items
/// are sprites or, for levels drawn as textures, textures.
/// </summary>
public class DragPanelScrollArrows : MonoBehaviour
{
	public UIPanel panel;
	public GameObject leftArrow;
	public GameObject rightArrow;

	public UISprite firstItem;
	public UISprite lastItem;
	public UITexture firstItemTexture;
	public UITexture lastItemTexture;

	void Update()
	{
		if (panel == null)
			return;
		UIWidget first = firstItem != null ? (UIWidget)firstItem : firstItemTexture;
		UIWidget last = lastItem != null ? (UIWidget)lastItem : lastItemTexture;
		if (leftArrow != null)
			NGUITools.SetActive(leftArrow, first != null && !inside(first, true));
		if (rightArrow != null)
			NGUITools.SetActive(rightArrow, last != null && !inside(last, false));
	}

	// Whether the item's left (or right) edge is within the panel's clip area.
	bool inside(UIWidget item, bool leftEdge)
	{
		Vector4 clip = panel.clipRange;
		Vector3 pos = panel.transform.InverseTransformPoint(item.transform.position);
		float halfWidth = item.transform.localScale.x * 0.5f;
		float edge = leftEdge ? pos.x - halfWidth : pos.x + halfWidth;
		float min = clip.x - clip.z * 0.5f;
		float max = clip.x + clip.z * 0.5f;
		return leftEdge ? edge >= min - 1f : edge <= max + 1f;
	}
}
