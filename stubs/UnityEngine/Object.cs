// Stand-in for the Unity engine (UnityEngine.Object, ScriptableObject): identity, destruction, cloning and the live-object queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		string objName;

		public virtual string name { get { return objName ?? ""; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return id; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
			// Unity applies DontDestroyOnLoad only to root GameObjects and warns otherwise, but
			// this stub marks the root of whatever object is passed.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Engine.LiveObjects(type, false).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.LiveObjects(typeof(T), false).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type) { return (Object[])Engine.TypedArray(type, Engine.LiveObjects(type, false)); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

		internal virtual Object CloneAsset() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }

		static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { var o = original.CloneAsset(); o.name = original.name + "(Clone)"; return o; }
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			root.transform.position = pos ?? src.transform.position;
			root.transform.rotation = rot ?? src.transform.rotation;
			if (src.activeSelf) root.SetActive(true);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.activeSelfField = parent == null ? false : src.activeSelf;
			go.tag = src.tag; go.layer = src.layer;
			map[src] = go; map[src.transform] = go.transform;
			if (parent != null) go.transform.Attach(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (var c in src.components.ToArray())
				if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
			foreach (var ch in src.transform.children.ToArray()) CloneTree(ch.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			{
				bool builtin = t.Namespace == "UnityEngine";
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!builtin && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			to.AfterClone();
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) n.Add(Remap(e, map));
				return n;
			}
			// Plain reference-type field values, such as a List<int> or a Dictionary, are shared
			// with the original here. Unity's Instantiate gives the clone its own serialized copy
			// and skips dictionaries.
			return v;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			if (type == null) return null;
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.InitSerialized(so, 0);
			so.name = "";
			Engine.Send(so, "Awake", null);
			Engine.Send(so, "OnEnable", null);
			return so;
		}
	}
}
