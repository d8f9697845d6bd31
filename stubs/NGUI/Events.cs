// Stand-in for NGUI (UIEventListener, UICamera): event delegates fed by Unity messages, and a camera that turns (fake) touches into OnPress/OnClick messages.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Turns the Unity messages an object receives (OnClick, OnPress ...) into delegate calls.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);

	public VoidDelegate onSubmit;
	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onHover;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;
	public VectorDelegate onDrag;
	public ObjectDelegate onDrop;

	void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }

	/// <summary>The listener on go, added if missing.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l == null) l = go.AddComponent<UIEventListener>();
		return l;
	}
}

/// <summary>Event source: touches given to it (AddFakeTouch) hit the top collider under the point, which then gets OnPress(true), OnSelect, OnPress(false) and OnClick;
/// the pressed object is reported to AutoPilot.didSendOnPress.</summary>
public class UICamera : MonoBehaviour
{
	public static List<UICamera> mList = new List<UICamera>();
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static RaycastHit lastHit;

	static GameObject mSel;
	List<Vector2> mFake = new List<Vector2>();

	/// <summary>The object that has the focus; changing it sends OnSelect(false) to the old and OnSelect(true) to the new.</summary>
	public static GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value) return;
			GameObject old = mSel;
			mSel = value;
			Notify(old, "OnSelect", false);
			Notify(value, "OnSelect", true);
		}
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	protected virtual void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }
	protected virtual void OnDisable() { mList.Remove(this); }

	/// <summary>Queues a touch (press and release) at a screen point, handled on the next Update.</summary>
	public void AddFakeTouch(float x, float y) { mFake.Add(new Vector2(x, y)); }

	/// <summary>Drops the queued touches.</summary>
	public void resetFakeTouch() { mFake.Clear(); }

	protected virtual void Update()
	{
		if (mFake.Count == 0) return;
		List<Vector2> touches = new List<Vector2>(mFake);
		mFake.Clear();
		foreach (Vector2 p in touches) ProcessTouch(p);
	}

	void ProcessTouch(Vector2 pos)
	{
		lastTouchPosition = pos;
		GameObject go = Raycast(pos);
		if (go == null) return;
		Notify(go, "OnPress", true);
		// The studio's NGUI told AutoPilot (game code, so found by name here) what a fake touch pressed.
		Engine.FindType("AutoPilot", typeof(MonoBehaviour)).GetMethod("didSendOnPress").Invoke(null, new object[] { go });
		selectedObject = go;
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
	}

	/// <summary>World point under a screen point for a UI camera: the screen centre lies on the camera and the screen
	/// height spans 2 x orthographicSize world units (so a UIRoot scaled 2/manualHeight maps manualHeight units to the screen).</summary>
	internal static Vector3 ScreenToWorld(Camera cam, Vector2 pos)
	{
		float h = Screen.height > 0 ? Screen.height : 1f;
		float k = 2f * (cam.orthographicSize > 0f ? cam.orthographicSize : 1f) / h;
		Vector3 c = cam.transform.position;
		return new Vector3(c.x + (pos.x - Screen.width * 0.5f) * k, c.y + (pos.y - h * 0.5f) * k, c.z);
	}

	/// <summary>The enabled collider whose bounds hold the touched point: the one with the highest widget depth, then the nearest.
	/// lastHit gets the point, the collider and the 0-1 position within its box as textureCoord.</summary>
	GameObject Raycast(Vector2 pos)
	{
		Camera cam = cachedCamera;
		if (cam == null) return null;
		Vector3 p = ScreenToWorld(cam, pos);
		Collider best = null;
		int bestDepth = int.MinValue;
		float bestZ = float.MaxValue;
		Vector2 uv = Vector2.zero;
		foreach (Collider col in Object.FindObjectsOfType<Collider>())
		{
			if (!col.enabled || !col.gameObject.activeInHierarchy) continue;
			Bounds b = col.bounds;
			Vector3 lo = b.min, hi = b.max;
			if (p.x < lo.x || p.x > hi.x || p.y < lo.y || p.y > hi.y) continue;
			UIWidget w = col.GetComponent<UIWidget>();
			int depth = w != null ? w.depth : 0;
			if (depth > bestDepth || (depth == bestDepth && lo.z < bestZ))
			{
				best = col; bestDepth = depth; bestZ = lo.z;
				uv = new Vector2(hi.x > lo.x ? (p.x - lo.x) / (hi.x - lo.x) : 0f, hi.y > lo.y ? (p.y - lo.y) / (hi.y - lo.y) : 0f);
			}
		}
		if (best == null) return null;
		RaycastHit hit = new RaycastHit();
		hit.point = new Vector3(p.x, p.y, bestZ);
		hit.textureCoord = uv;
		hit.collider = best;
		lastHit = hit;
		return best.gameObject;
	}
}
