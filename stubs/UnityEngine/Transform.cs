// Stand-in for the Unity engine (UnityEngine.Transform): the object hierarchy and plain local/world transform math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp = Vector3.zero, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		public bool hasChanged { get; set; } = true;
		public Vector3 localPosition { get { return lp; } set { lp = value; hasChanged = true; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; hasChanged = true; } }
		public Vector3 localScale { get { return ls; } set { ls = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Transform parent { get { return parentField; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here. Unity throws a
		/// UnityException instead.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal void Attach(Transform p)
		{
			if (parentField != null) parentField.children.Remove(this);
			parentField = p;
			if (p != null) p.children.Add(this);
			hasChanged = true;
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentField) return;
			for (var t = p; t != null; t = t.parentField) if (t == this) return;
			Vector3 wp = position, sc = lossyScale; Quaternion wr = rotation;
			bool before = go.activeInHierarchy;
			Attach(p);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				if (p != null) { var ps = p.lossyScale; localScale = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z)); }
				else localScale = sc;
			}
			if (go.activeInHierarchy != before) Engine.Propagate(go, !before);
		}

		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 position
		{
			get { return parentField == null ? lp : parentField.TransformPoint(lp); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentField == null ? lr : parentField.rotation * lr; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentField == null ? ls : Vector3.Scale(parentField.lossyScale, ls); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = lp + lr * Vector3.Scale(ls, p);
			return parentField == null ? v : parentField.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentField != null) p = parentField.InverseTransformPoint(p);
			var v = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				var inv = Matrix4x4.Scale(new Vector3(Div(1, ls.x), Div(1, ls.y), Div(1, ls.z))) * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(lr), Vector3.one) * Matrix4x4.TRS(-lp, Quaternion.identity, Vector3.one);
				return parentField == null ? inv : inv * parentField.worldToLocalMatrix;
			}
		}

		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = lr * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
	}

	// Not engine API: the game's own Transform helpers that its files call as extension methods.
}
