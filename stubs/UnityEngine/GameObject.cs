// Stand-in for the Unity engine (UnityEngine.GameObject): components, activation, tags and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true, keepOnLoad, isAsset;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			this.components.Add(tr);
			Engine.objects.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		/// <summary>
		/// Any string is accepted here, while Unity's tag setter throws for a tag that is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy { get { return !destroyed && !isAsset && activeSelfField && (tr.parentField == null || tr.parentField.gameObject.activeInHierarchy); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive(bool value)
		{
			if (destroyed || activeSelfField == value) return;
			bool before = activeInHierarchy;
			activeSelfField = value;
			if (activeInHierarchy != before) Engine.Propagate(this, !before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className, typeof(Component))); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == null || componentType.IsAbstract) return null;
			if (componentType == typeof(Transform)) return tr;
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Engine.InitSerialized(c, 0);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) { Engine.behaviours.Add(mb); Engine.pendingStart.Add(mb); }
			if (activeInHierarchy) Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var ch in tr.children.ToArray())
				foreach (var g in ch.gameObject.Tree(includeInactive)) yield return g;
		}

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return (Component[])Engine.TypedArray(type, Tree(includeInactive).SelectMany(g => g.components.Where(type.IsInstanceOfType)));
		}
		public T GetComponentInParent<T>()
		{
			for (var t = tr; t != null; t = t.parentField)
				if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}


		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Deliver(new[] { this }, methodName, value, options); }
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			var l = new List<GameObject>();
			for (var t = tr; t != null; t = t.parentField) l.Add(t.gameObject);
			Deliver(l, methodName, value, options);
		}
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Deliver(Tree(false).ToList(), methodName, parameter, options); }

		static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			GameObject first = null;
			foreach (var g in targets)
			{
				first = first ?? g;
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Engine.Send(c, methodName, value)) any = true;
			}
			if (!any && options == SendMessageOptions.RequireReceiver && first != null)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + first.name + ")");
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null here, and an empty array below, while Unity throws
		/// for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}
}
