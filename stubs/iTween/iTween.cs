// Stand-in for iTween (tween library): each tween is an iTween component on its GameObject, advanced by Update on simulated time; callbacks by method name.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutQuad, easeInExpo, easeOutExpo, easeInOutExpo, linear }

	enum Kind { MoveTo, MoveAdd, RotateAdd, ValueTo }

	Kind kind;
	Hashtable args;
	float time = 1f, delay, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	bool local, ignoreTimeScale, begun, stopped, paused;
	Vector3 from, to;
	double fromValue, toValue;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		// An odd argument count silently drops the last key here. iTween logs an error and returns
		// null.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveAdd); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ValueTo); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) if (!t.stopped) { t.stopped = true; Destroy(t); }
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.paused = true;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.paused = false;
	}

	static void Launch(GameObject target, Hashtable raw, Kind kind)
	{
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in raw) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		if (kind != Kind.ValueTo)
			foreach (iTween old in target.GetComponents<iTween>())
				if (old.kind == kind && !old.stopped) { old.stopped = true; Destroy(old); }
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		if (a.Contains("time")) t.time = Convert.ToSingle(a["time"], CultureInfo.InvariantCulture);
		if (a.Contains("delay")) t.delay = Convert.ToSingle(a["delay"], CultureInfo.InvariantCulture);
		// Only an EaseType value is read here, so a string ease type keeps the default. iTween
		// also parses ease names given as strings.
		if (a["easetype"] is EaseType) t.ease = (EaseType)a["easetype"];
		t.local = a.Contains("islocal") && Convert.ToBoolean(a["islocal"]);
		t.ignoreTimeScale = a.Contains("ignoretimescale") && Convert.ToBoolean(a["ignoretimescale"]);
	}

	void Update()
	{
		if (stopped || paused) return;
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
		if (!begun) { Begin(); begun = true; }
		elapsed += dt;
		float t = time <= 0 ? 1f : Math.Min(1f, elapsed / time);
		float e = t >= 1f ? 1f : Ease(ease, t);
		if (kind == Kind.ValueTo)
		{
			double v = fromValue + (toValue - fromValue) * e;
			Call("onupdate", "onupdatetarget", v);
		}
		else
		{
			Vector3 v = from + (to - from) * e;
			if (kind == Kind.RotateAdd) { if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; }
			else if (local) transform.localPosition = v;
			else transform.position = v;
		}
		if (t < 1f || stopped) return;
		stopped = true;
		Destroy(this);
		Call("oncomplete", "oncompletetarget", args["oncompleteparams"]);
	}

	void Begin()
	{
		if (kind == Kind.ValueTo)
		{
			fromValue = Convert.ToDouble(args["from"], CultureInfo.InvariantCulture);
			toValue = Convert.ToDouble(args["to"], CultureInfo.InvariantCulture);
			return;
		}
		if (kind == Kind.RotateAdd) from = local ? transform.localEulerAngles : transform.eulerAngles;
		else from = local ? transform.localPosition : transform.position;
		// "position" must be a Transform here and anything else throws. iTween also accepts a
		// Vector3.
		if (kind == Kind.MoveTo) to = ((Transform)args["position"]).position;
		else to = from + new Vector3(Axis("x"), Axis("y"), Axis("z"));
	}

	float Axis(string key) { return args.Contains(key) ? Convert.ToSingle(args[key], CultureInfo.InvariantCulture) : 0f; }

	void Call(string methodKey, string targetKey, object arg)
	{
		string method = args[methodKey] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args[targetKey] as GameObject ?? gameObject;
		if (target == null) return;
		foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
		{
			for (Type type = mb.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo m = Array.Find(type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
					x => x.Name == method && x.GetParameters().Length <= 1);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] values = new object[ps.Length];
				if (ps.Length == 1)
				{
					Type pt = ps[0].ParameterType;
					values[0] = arg == null || pt.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, pt, CultureInfo.InvariantCulture);
					if (values[0] == null && pt.IsValueType) values[0] = Activator.CreateInstance(pt);
				}
				m.Invoke(mb, values);
				break;
			}
		}
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
			case EaseType.easeInOutExpo: return t <= 0f ? 0f : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
			default: return 1f - (float)Math.Pow(2, -10 * t);
		}
	}
}
