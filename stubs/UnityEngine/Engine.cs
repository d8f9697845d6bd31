// Stand-in for the Unity engine's player loop (UnityEngine.Engine is not Unity API; Time, Coroutine and yield instructions are): the frame loop the host and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Starts out done, so a yielded operation resumes its coroutine on the next frame instead
		/// of after loading as in Unity.
		/// </summary>
		public bool isDone { get; internal set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 30f;
		public static float unscaledDeltaTime { get; internal set; } = 1f / 30f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Engine
	{
		internal sealed class InvokeEntry { internal MonoBehaviour owner; internal string method; internal float due, rate; internal int frame; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static double timeD, realD;
		static bool quitSent;

		/// <summary>Fixed simulated frame length in seconds (unscaled).</summary>
		public static float FrameTime { get; set; } = 1f / 30f;
		public static bool QuitRequested { get; internal set; }
		/// <summary>Device stand-in: every device/OS call made by the game, as "Class.Method(args)".</summary>
		public static readonly List<string> DeviceCalls = new List<string>();
		/// <summary>Scene names by build index (Application.LoadLevel(int) and loadedLevel use it).</summary>
		public static readonly List<string> LevelNames = new List<string>();
		public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string ResourcesDir { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
			if (QuitRequested && !quitSent) SendApplicationQuit();
		}

		public static void Step()
		{
			WWW.WaitForPending();
			Time.frameCount++;
			Time.unscaledDeltaTime = FrameTime;
			// Each step advances time by the fixed FrameTime, scaled by timeScale, not by
			// wall-clock time as Unity does; realtimeSinceStartup is simulated too.
			Time.deltaTime = FrameTime * Time.timeScale;
			timeD += Time.deltaTime; realD += FrameTime;
			Time.time = (float)timeD; Time.realtimeSinceStartup = (float)realD;

			foreach (var mb in pendingStart.ToArray())
			{
				if (mb.destroyed || mb.started) { pendingStart.Remove(mb); continue; }
				if (!mb.live) continue;
				mb.started = true;
				pendingStart.Remove(mb);
				Send(mb, "Start", null);
			}
			// No FixedUpdate or physics messages are sent, unlike Unity's player loop.
			Broadcast("Update");
			foreach (var inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || Time.time < inv.due || Time.frameCount <= inv.frame) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (inv.rate > 0f) { inv.due += inv.rate; inv.frame = Time.frameCount; } else invokes.Remove(inv);
				if (!Send(inv.owner, inv.method, null)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
			RunCoroutines(false);
			Broadcast("LateUpdate");
			RunCoroutines(true);
			foreach (var d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); if (!d.Key.destroyed) DestroyNow(d.Key); }
			Application.FinishLevelLoad();
			if (QuitRequested && !quitSent) SendApplicationQuit();
		}

		public static void SendApplicationPause(bool paused) { foreach (var mb in behaviours.ToArray()) if (mb.live) Send(mb, "OnApplicationPause", paused); }
		public static void SendApplicationQuit() { quitSent = true; foreach (var mb in behaviours.ToArray()) if (mb.live) Send(mb, "OnApplicationQuit", null); }

		public static void Reset()
		{
			foreach (var g in objects.ToArray()) if (g.transform.parentField == null) DestroyNow(g);
			objects.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			timeD = realD = 0;
			Time.time = Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0; Time.timeScale = 1f; Time.deltaTime = Time.unscaledDeltaTime = FrameTime;
			QuitRequested = false; quitSent = false;
			DeviceCalls.Clear();
			PlayerPrefs.Unload();
			Resources.ClearCache();
			Application.ResetState();
		}

		/// <summary>
		/// As Unity's serializer does for a new object: serialized fields left null get an empty
		/// string, array or list, or a new instance of their serializable class.
		/// </summary>
		internal static void InitSerialized(object o, int depth)
		{
			for (var t = o.GetType(); t != null && t.Namespace != "UnityEngine" && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(o) != null) continue;
					var ft = f.FieldType;
					object value = null;
					if (ft == typeof(string)) value = "";
					else if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
					else if (depth < 3 && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						value = Activator.CreateInstance(ft);
						InitSerialized(value, depth + 1);
					}
					if (value != null) f.SetValue(o, value);
				}
		}


		static void Broadcast(string message)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.live && mb.started && !mb.destroyed) Send(mb, message, null);
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			MethodInfo m = null;
			for (var t = type; t != null && m == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a Unity message by reflection (private included); false if the target has no such method.</summary>
		internal static bool Send(Object target, string name, object arg)
		{
			var m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				var pt = ps[0].ParameterType;
				object a = arg;
				if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
				else if (a != null && !pt.IsInstanceOfType(a) && a is IConvertible && typeof(IConvertible).IsAssignableFrom(pt)) { try { a = Convert.ChangeType(a, pt); } catch (Exception) { } }
				args = new[] { a };
			}
			try
			{
				var r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, name);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}

		// ---- lifecycle ----
		internal static void Activate(Component c)
		{
			if (!(c is Behaviour b)) return;
			bool active = c.go != null && c.go.activeInHierarchy && !c.destroyed;
			if (active && !b.awoken && c is MonoBehaviour)
			{
				b.awoken = true;
				Send(c, "Awake", null);
				active = c.go.activeInHierarchy && !c.destroyed;
			}
			bool want = active && b.enabledField;
			if (want == b.live) return;
			b.live = want;
			if (c is MonoBehaviour) Send(c, want ? "OnEnable" : "OnDisable", null);
		}

		internal static void Propagate(GameObject g, bool nowActive)
		{
			if (g.destroyed || g.activeInHierarchy != nowActive) return;
			foreach (var c in g.components.ToArray()) if (!c.destroyed) Activate(c);
			if (!nowActive) foreach (var c in g.components) if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
			foreach (var t in g.transform.children.ToArray()) if (t.go.activeSelfField) Propagate(t.go, nowActive);
		}

		internal static void ScheduleDestroy(Object o, float t) { destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (var t in g.transform.children.ToArray()) DestroyNow(t.go);
				foreach (var c in g.components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
				g.destroyed = true;
				g.transform.destroyed = true;
				g.transform.Attach(null);
				objects.Remove(g);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c) DestroyComponent(c);
			else { if (o is ScriptableObject) { Send(o, "OnDisable", null); Send(o, "OnDestroy", null); } o.destroyed = true; }
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.live) { mb.live = false; Send(mb, "OnDisable", null); }
				if (mb.awoken) Send(mb, "OnDestroy", null);
				StopCoroutines(mb, x => true);
				invokes.RemoveAll(i => i.owner == mb);
				behaviours.Remove(mb);
				pendingStart.Remove(mb);
			}
			c.destroyed = true;
			c.go.components.Remove(c);
		}

		// ---- coroutines and invokes ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.frame = Time.frameCount;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (co.done) return;
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			var y = co.routine.Current;
			co.wait = y;
			if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
			else if (y is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested, null);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			var w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= co.frame) return false;
			if (w is Coroutine c) return c.done;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			if (w is WaitForSeconds) return Time.time >= co.until;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
				if (!co.done && Ready(co, endOfFrame)) Advance(co);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in coroutines.ToArray())
				if (co.owner == owner && which(co)) { co.done = true; coroutines.Remove(co); }
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, rate = rate, frame = Time.frameCount });
		}

		// ---- queries ----
		internal static IEnumerable<Object> LiveObjects(Type type, bool includeInactive)
		{
			foreach (var g in objects.ToArray())
			{
				if (g.destroyed || (!includeInactive && !g.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (var c in g.components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static Array TypedArray(Type type, IEnumerable<object> items)
		{
			var list = items.ToList();
			var a = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
			return a;
		}

		static readonly Dictionary<(string, Type), Type> typeCache = new Dictionary<(string, Type), Type>();
		internal static Type FindType(string name, Type baseType)
		{
			if (!typeCache.TryGetValue((name, baseType), out var found)) typeCache[(name, baseType)] = found = SearchType(name, baseType);
			return found;
		}
		static Type SearchType(string name, Type baseType)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (var t in types)
					if ((t.Name == name || t.FullName == name) && baseType.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) return t;
			}
			return null;
		}
	}
}
