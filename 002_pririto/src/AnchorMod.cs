using UnityEngine;

/// <summary>
/// Base of anchoring modifiers: the UIAnchor on this object stays off until the modifier has set
/// it up in OnAwake and anchors it through OnAnchor.
/// </summary>
public class AnchorMod : MonoBehaviour
{
	private UIAnchor anchor;

	protected UIAnchor Anchor
	{
		get
		{
			if (anchor == null)
			{
				anchor = GetComponent<UIAnchor>();
				if (anchor == null) anchor = gameObject.AddComponent<UIAnchor>();
			}
			return anchor;
		}
	}

	private void Awake()
	{
		Anchor.enabled = false;
		OnAwake();
	}

	// Subclasses set the anchor's container and side, then call this.
	protected virtual void OnAwake()
	{
		OnAnchor();
	}

	// Turns the anchor on, so it places the object from its next update.
	protected virtual void OnAnchor()
	{
		Anchor.enabled = true;
	}
}
