/*
 * Points the inherited anchor at the widget on the object tagged BottomBar, attaching to that
 * widget's top side, before running the base wake-up.
 */
using UnityEngine;

public class AnchorToFrameBottom : AnchorMod
{
    protected override void OnAwake()
    {
        GameObject bottomBar = GameObject.FindGameObjectWithTag("BottomBar");
        // Returning early when the object or widget is missing also skips base.OnAwake.
        if (null == bottomBar) { return; }

        UIWidget bottomWidget = bottomBar.GetComponent<UIWidget>();
        if (null == bottomWidget) { return; }

        this.Anchor.widgetContainer = bottomWidget;

        this.Anchor.side = UIAnchor.Side.Top;

        base.OnAwake();
    }

    protected override void OnAnchor()
    {
        base.OnAnchor();
    }
}
