// Stand-in for NGUI (UIPanel, UIRoot, UIAnchor, UIStretch, UIGrid, UITable, UIDraggablePanel, SpringPanel, UICenterOnChild): layout on the transforms.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>Clip area: x, y = centre offset, z, w = width, height.</summary>
	public Vector4 clipRange = Vector4.zero;
	float mAlpha = 1f;
	Transform mTrans;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>Nothing is drawn, so there is nothing to redraw.</summary>
	public void Refresh() { }
}

public class UIRoot : MonoBehaviour
{
	/// <summary>Virtual screen height: the root is scaled so this many units fill the screen height.</summary>
	public int manualHeight = 720;

	protected virtual void Update()
	{
		// The scale here always comes from manualHeight; NGUI's UIRoot can instead follow the real
		// screen height (its automatic setting), which this stub does not offer.
		float s = manualHeight > 0 ? 2f / manualHeight : 1f;
		Transform t = transform;
		if (t.localScale.x != s || t.localScale.y != s) t.localScale = new Vector3(s, s, s);
	}
}

/// <summary>Static helpers for widget rectangles in another transform's space.</summary>
static class UIRectUtil
{
	public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
	public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

	/// <summary>World-space min and max corners of a widget.</summary>
	public static void WorldCorners(UIWidget w, out Vector3 min, out Vector3 max)
	{
		Vector2 a, b;
		w.GetLocalRect(out a, out b);
		Vector3 p = w.transform.TransformPoint(new Vector3(a.x, a.y, 0f));
		Vector3 q = w.transform.TransformPoint(new Vector3(b.x, b.y, 0f));
		min = UIRectUtil.Min(p, q);
		max = UIRectUtil.Max(p, q);
	}

	/// <summary>Bounds of the active widgets under content, in relativeTo's local space. False if there are none.</summary>
	public static bool RelativeBounds(Transform relativeTo, Transform content, out Vector3 min, out Vector3 max)
	{
		bool any = false;
		min = Vector3.zero; max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			Vector3 a, b;
			WorldCorners(w, out a, out b);
			a = relativeTo.InverseTransformPoint(a);
			b = relativeTo.InverseTransformPoint(b);
			Vector3 lo = UIRectUtil.Min(a, b), hi = UIRectUtil.Max(a, b);
			if (!any) { min = lo; max = hi; any = true; }
			else { min = UIRectUtil.Min(min, lo); max = UIRectUtil.Max(max, hi); }
		}
		return any;
	}
}

/// <summary>Keeps the object on a side of a widget (or of the screen, when no widget is given).</summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public UIWidget widgetContainer;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
	public bool runOnlyOnce;

	protected virtual void Update()
	{
		float fx = 0.5f, fy = 0.5f;
		switch (side)
		{
			case Side.BottomLeft: fx = 0f; fy = 0f; break;
			case Side.Left: fx = 0f; break;
			case Side.TopLeft: fx = 0f; fy = 1f; break;
			case Side.Top: fy = 1f; break;
			case Side.TopRight: fx = 1f; fy = 1f; break;
			case Side.Right: fx = 1f; break;
			case Side.BottomRight: fx = 1f; fy = 0f; break;
			case Side.Bottom: fy = 0f; break;
		}
		Transform t = transform;
		if (widgetContainer != null)
		{
			Vector3 min, max;
			UIRectUtil.WorldCorners(widgetContainer, out min, out max);
			Vector3 size = max - min;
			Vector3 pos = new Vector3(min.x + size.x * (fx + relativeOffset.x), min.y + size.y * (fy + relativeOffset.y), t.position.z);
			t.position = pos;
		}
		else
		{
			Camera cam = uiCamera != null ? uiCamera : (UICamera.mList.Count > 0 ? UICamera.mList[0].cachedCamera : Camera.main);
			if (cam == null) return;
			Vector3 wp = UICamera.ScreenToWorld(cam, new Vector2(Screen.width * (fx + relativeOffset.x), Screen.height * (fy + relativeOffset.y)));
			t.position = new Vector3(wp.x, wp.y, t.position.z);
		}
		if (runOnlyOnce) enabled = false;
	}
}

/// <summary>Scales the object to the size of a widget (pixel offsets shrink it; negative ones grow it).</summary>
public class UIStretch : MonoBehaviour
{
	public enum Style { None, Horizontal, Vertical, Both, BasedOnHeight }

	public class Offsets { public float left, right, top, bottom; }

	public UIWidget widgetContainer;
	public Style style = Style.None;
	public Vector2 relativeSize = Vector2.one;
	public Offsets pixelOffsets = new Offsets();

	protected virtual void Update()
	{
		// With no widgetContainer this stub does nothing, whereas NGUI's UIStretch then stretches
		// the object to the camera's view of the screen.
		if (style == Style.None || widgetContainer == null) return;
		Transform t = transform;
		Vector3 min, max;
		UIRectUtil.WorldCorners(widgetContainer, out min, out max);
		Vector3 ps = t.parent != null ? t.parent.lossyScale : Vector3.one;
		float w = (ps.x != 0f ? (max.x - min.x) / ps.x : 0f) * relativeSize.x - pixelOffsets.left - pixelOffsets.right;
		float h = (ps.y != 0f ? (max.y - min.y) / ps.y : 0f) * relativeSize.y - pixelOffsets.top - pixelOffsets.bottom;
		Vector3 s = t.localScale;
		if (style == Style.Both || style == Style.Horizontal) s.x = w;
		if (style == Style.Both || style == Style.Vertical) s.y = h;
		if (style == Style.BasedOnHeight) { s.x = h * relativeSize.x / Math.Max(relativeSize.y, 0.0001f); s.y = h; }
		t.localScale = s;
	}
}

/// <summary>Lays the children out on a grid of cellWidth x cellHeight cells.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	/// <summary>Which point of the laid-out block sits on the grid's origin.</summary>
	public enum Center { TopLeft, TopCenter, TopRight, Left, Middle, Right, BottomLeft, BottomCenter, BottomRight }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Center center = Center.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;

	bool mStarted;

	protected virtual void Start() { mStarted = true; Reposition(); }

	protected virtual void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	/// <summary>Same as Reposition(); the flag is accepted for callers that pass one.</summary>
	public void Reposition(bool force) { Reposition(); }

	public void Reposition()
	{
		if (!mStarted) { repositionNow = true; return; }
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (c != null && (!hideInactive || c.gameObject.activeSelf)) list.Add(c);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0, y = 0, cols = 0, rows = 0;
		List<Vector2> cells = new List<Vector2>();
		foreach (Transform c in list)
		{
			cells.Add(new Vector2(x, y));
			cols = Math.Max(cols, x + 1); rows = Math.Max(rows, y + 1);
			if (arrangement == Arrangement.Horizontal) { if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; } }
			else { if (++y >= maxPerLine && maxPerLine > 0) { y = 0; ++x; } }
		}
		int cx = (int)center % 3, cy = (int)center / 3;
		float ox = -(cols - 1) * cellWidth * cx * 0.5f;
		float oy = (rows - 1) * cellHeight * cy * 0.5f;
		for (int i = 0; i < list.Count; ++i)
		{
			Vector3 p = list[i].localPosition;
			list[i].localPosition = new Vector3(ox + cellWidth * cells[i].x, oy - cellHeight * cells[i].y, p.z);
		}
	}
}

/// <summary>Lays the children out in rows and columns sized by their widgets' bounds.</summary>
public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }
	public delegate void OnReposition();

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool repositionNow = false;
	public OnReposition onReposition;

	List<Transform> mChildren = new List<Transform>();
	bool mStarted;

	/// <summary>The children laid out (collected now if the list is empty).</summary>
	public List<Transform> children
	{
		get { if (mChildren.Count == 0) Collect(); return mChildren; }
	}

	void Collect()
	{
		mChildren.Clear();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (c != null && (!hideInactive || c.gameObject.activeSelf)) mChildren.Add(c);
		}
		if (sorted) mChildren.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
	}

	protected virtual void Start() { mStarted = true; Reposition(); }

	protected virtual void LateUpdate()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public void Reposition()
	{
		if (!mStarted) { repositionNow = true; return; }
		Collect();
		int n = mChildren.Count;
		if (n == 0) { if (onReposition != null) onReposition(); return; }
		int cols = columns > 0 ? columns : n;
		int rows = (n + cols - 1) / cols;
		Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
		float[] colW = new float[cols], rowH = new float[rows];
		for (int i = 0; i < n; ++i)
		{
			Transform c = mChildren[i];
			Vector3 a, b;
			if (!UIRectUtil.RelativeBounds(c, c, out a, out b)) { a = Vector3.zero; b = Vector3.zero; }
			Vector3 s = c.localScale;
			a = new Vector3(a.x * s.x, a.y * s.y, 0f); b = new Vector3(b.x * s.x, b.y * s.y, 0f);
			mins[i] = a; maxs[i] = b;
			colW[i % cols] = Math.Max(colW[i % cols], b.x - a.x);
			rowH[i / cols] = Math.Max(rowH[i / cols], b.y - a.y);
		}
		for (int i = 0; i < n; ++i)
		{
			int c = i % cols, r = i / cols;
			float left = padding.x, edge = padding.y;
			for (int k = 0; k < c; ++k) left += colW[k] + 2f * padding.x;
			for (int k = 0; k < r; ++k) edge += rowH[k] + 2f * padding.y;
			Vector3 p = mChildren[i].localPosition;
			float y = direction == Direction.Down ? -edge - maxs[i].y : edge - mins[i].y;
			mChildren[i].localPosition = new Vector3(left - mins[i].x, y, p.z);
		}
		if (onReposition != null) onReposition();
	}
}

/// <summary>A panel whose contents are dragged by moving the panel's transform against its clip area.</summary>
public class UIDraggablePanel : IgnoreTimeScale
{
	/// <summary>Per-axis drag factor; 0 locks the axis.</summary>
	public Vector3 scale = new Vector3(1f, 1f, 0f);
	public float momentumAmount = 35f;

	Vector3 mMomentum = Vector3.zero;
	UIPanel mPanel;
	bool mHaveStart;
	Vector3 mStartPos;

	public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }
	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	protected virtual void Awake() { Remember(); }

	void Remember()
	{
		if (mHaveStart) return;
		mHaveStart = true;
		mStartPos = transform.localPosition;
	}

	/// <summary>Moves the contents by the given local offset; the clip area moves the other way so the view stays put.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= relative.x; cr.y -= relative.y;
			panel.clipRange = cr;
		}
	}

	/// <summary>Stops any motion and returns the contents to where they started.</summary>
	public void ResetPosition()
	{
		// This returns the contents to the local position first seen at Awake or at the first
		// reset, while NGUI's UIDraggablePanel places the contents by their bounds, at the
		// relative position set for a reset.
		Remember();
		mMomentum = Vector3.zero;
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		MoveRelative(mStartPos - transform.localPosition);
	}

	protected virtual void LateUpdate()
	{
		float delta = UpdateRealTimeDelta();
		if (mMomentum.sqrMagnitude < 0.0001f) { mMomentum = Vector3.zero; return; }
		Vector3 m = new Vector3(mMomentum.x * scale.x, mMomentum.y * scale.y, mMomentum.z * scale.z);
		MoveRelative(m * delta);
		mMomentum *= (float)Math.Exp(-9.0 * delta);
	}
}

/// <summary>Springs a panel's transform to a target local position, moving its clip area along.</summary>
public class SpringPanel : IgnoreTimeScale
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	protected virtual void Update()
	{
		float delta = UpdateRealTimeDelta();
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)Math.Exp(-strength * delta));
		bool done = (after - target).sqrMagnitude < 0.0001f;
		if (done) after = target;
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		if (drag != null) drag.MoveRelative(after - before);
		else
		{
			t.localPosition = after;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) { Vector4 cr = p.clipRange; cr.x -= after.x - before.x; cr.y -= after.y - before.y; p.clipRange = cr; }
		}
		if (done) { enabled = false; if (onFinished != null) onFinished(); }
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

/// <summary>Springs the parent draggable panel so that the child nearest the panel's centre is centred.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	protected virtual void OnEnable() { Recenter(); }

	public void Recenter()
	{
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag == null || drag.panel == null) return;
		Transform pt = drag.panel.cachedTransform;
		Vector4 cr = drag.panel.clipRange;
		Vector3 centre = new Vector3(cr.x, cr.y, 0f);
		Transform t = transform, best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!c.gameObject.activeInHierarchy) continue;
			float d = (pt.InverseTransformPoint(c.position) - centre).sqrMagnitude;
			if (d < bestDist) { bestDist = d; best = c; }
		}
		drag.currentMomentum = Vector3.zero;
		if (best == null) return;
		Vector3 offset = pt.InverseTransformPoint(best.position) - centre;
		if (drag.scale.x == 0f) offset.x = 0f;
		if (drag.scale.y == 0f) offset.y = 0f;
		if (drag.scale.z == 0f) offset.z = 0f;
		SpringPanel.Begin(drag.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
