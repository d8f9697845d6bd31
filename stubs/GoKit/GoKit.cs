// Stand-in for GoKit (tween library: Go, GoTween, GoTweenChain, GoTweenConfig): tweens run on simulated time from a hidden runner's Update.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// This stub has only five ease types; GoKit's GoEaseType has many more, including the sine, expo,
/// circ, elastic, back and bounce families.
/// </summary>
public enum GoEaseType { Linear, QuadOut, QuartOut, CubicInOut, Punch }

/// <summary>
/// This stub has only Position; GoKit's GoShakeType also has Scale and Eulers.
/// </summary>
public enum GoShakeType { Position }

public class GoTweenConfig
{
	internal enum Kind { Int, Float, LocalEuler, Shake }

	internal class Prop
	{
		public Kind kind;
		public string name;
		public Vector3 end;
		public bool relative;
		public int frameMod;
	}

	internal readonly List<Prop> props = new List<Prop>();
	internal float delay;
	internal GoEaseType easeType = GoEaseType.Linear;
	internal Action<AbstractGoTween> beginHandler, updateHandler, completeHandler;

	GoTweenConfig Add(Kind kind, string name, Vector3 end, bool relative, int frameMod = 1)
	{
		props.Add(new Prop { kind = kind, name = name, end = end, relative = relative, frameMod = Math.Max(1, frameMod) });
		return this;
	}

	public GoTweenConfig intProp(string propertyName, int endValue, bool isRelative = false) { return Add(Kind.Int, propertyName, new Vector3(endValue, 0, 0), isRelative); }
	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) { return Add(Kind.Float, propertyName, new Vector3(endValue, 0, 0), isRelative); }
	public GoTweenConfig localEulerAngles(Vector3 endValue, bool isRelative = false) { return Add(Kind.LocalEuler, "localEulerAngles", endValue, isRelative); }
	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false) { return Add(Kind.Shake, shakeType.ToString(), shakeMagnitude, useLocalProperties, frameMod); }
	public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
	public GoTweenConfig setEaseType(GoEaseType type) { easeType = type; return this; }
	public GoTweenConfig onBegin(Action<AbstractGoTween> handler) { beginHandler = handler; return this; }
	public GoTweenConfig onUpdate(Action<AbstractGoTween> handler) { updateHandler = handler; return this; }
	public GoTweenConfig onComplete(Action<AbstractGoTween> handler) { completeHandler = handler; return this; }
}

public abstract class AbstractGoTween
{
	public bool autoRemoveOnComplete = true;
	internal bool isComplete;

	public void play() { Go.AddTween(this); }

	public void destroy() { Go.RemoveTween(this); }

	// Advances by dt seconds; returns true once the tween has finished.
	internal abstract bool Tick(float dt);

	internal abstract bool HasTarget(object target);

	internal abstract bool TargetGone();

	internal virtual void Reset() { isComplete = false; }
}

public class GoTween : AbstractGoTween
{
	public object target;
	public float duration;
	readonly GoTweenConfig config;
	float delayLeft, elapsed;
	bool begun;
	int frames;
	Vector3[] starts;
	MemberInfo[] members;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
		delayLeft = config.delay;
	}

	internal override void Reset() { base.Reset(); begun = false; elapsed = 0; frames = 0; delayLeft = config.delay; }

	internal override bool HasTarget(object t) { return ReferenceEquals(target, t); }

	internal override bool TargetGone() { UnityEngine.Object o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; }

	internal override bool Tick(float dt)
	{
		if (isComplete) return true;
		if (delayLeft > 0) { delayLeft -= dt; if (delayLeft > 0) return false; dt = -delayLeft; delayLeft = 0; }
		if (!begun) { Begin(); begun = true; if (config.beginHandler != null) config.beginHandler(this); }
		elapsed += dt;
		frames++;
		float t = duration <= 0 ? 1f : Math.Min(1f, elapsed / duration);
		Apply(Ease(config.easeType, t), t >= 1f);
		if (config.updateHandler != null) config.updateHandler(this);
		if (t < 1f) return false;
		isComplete = true;
		if (config.completeHandler != null) config.completeHandler(this);
		return true;
	}

	void Begin()
	{
		int n = config.props.Count;
		starts = new Vector3[n];
		members = new MemberInfo[n];
		Transform tr = target as Transform;
		for (int i = 0; i < n; i++)
		{
			GoTweenConfig.Prop p = config.props[i];
			if (p.kind == GoTweenConfig.Kind.LocalEuler) starts[i] = tr.localEulerAngles;
			else if (p.kind == GoTweenConfig.Kind.Shake) starts[i] = p.relative ? tr.localPosition : tr.position;
			else
			{
				const BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
				MemberInfo m = (MemberInfo)target.GetType().GetProperty(p.name, f) ?? target.GetType().GetField(p.name, f);
				members[i] = m;
				if (m == null) Debug.LogWarning("GoKit: " + target.GetType().Name + " has no property " + p.name);
				else starts[i] = new Vector3(Convert.ToSingle(m is PropertyInfo ? ((PropertyInfo)m).GetValue(target, null) : ((FieldInfo)m).GetValue(target)), 0, 0);
			}
		}
	}

	void Apply(float e, bool last)
	{
		Transform tr = target as Transform;
		for (int i = 0; i < config.props.Count; i++)
		{
			GoTweenConfig.Prop p = config.props[i];
			Vector3 end = p.relative && p.kind != GoTweenConfig.Kind.Shake ? starts[i] + p.end : p.end;
			Vector3 v = starts[i] + (end - starts[i]) * e;
			switch (p.kind)
			{
				case GoTweenConfig.Kind.LocalEuler:
					tr.localEulerAngles = v;
					break;
				case GoTweenConfig.Kind.Shake:
					Vector3 pos = starts[i];
					if (!last && frames % p.frameMod == 0)
					{
						float fade = 1f - Math.Min(1f, elapsed / Math.Max(duration, 0.0001f));
						pos = pos + new Vector3(p.end.x * UnityEngine.Random.Range(-1f, 1f), p.end.y * UnityEngine.Random.Range(-1f, 1f), p.end.z * UnityEngine.Random.Range(-1f, 1f)) * fade;
					}
					if (p.relative) tr.localPosition = pos; else tr.position = pos;
					break;
				default:
					MemberInfo m = members[i];
					if (m == null) break;
					Type type = m is PropertyInfo ? ((PropertyInfo)m).PropertyType : ((FieldInfo)m).FieldType;
					object value = p.kind == GoTweenConfig.Kind.Int ? (object)(int)Math.Round(v.x) : v.x;
					value = Convert.ChangeType(value, type);
					if (m is PropertyInfo) ((PropertyInfo)m).SetValue(target, value, null); else ((FieldInfo)m).SetValue(target, value);
					break;
			}
		}
	}

	static float Ease(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.QuadOut: return 1f - (1f - t) * (1f - t);
			case GoEaseType.QuartOut: return 1f - (float)Math.Pow(1f - t, 4);
			case GoEaseType.CubicInOut: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
			case GoEaseType.Punch: return t <= 0f || t >= 1f ? 0f : (float)(Math.Pow(2, -10 * t) * Math.Sin(t * 2 * Math.PI / 0.3));
			default: return t;
		}
	}
}

public class GoTweenChain : AbstractGoTween
{
	readonly List<AbstractGoTween> items = new List<AbstractGoTween>();
	int index;
	Action<AbstractGoTween> completeHandler;

	public GoTweenChain append(AbstractGoTween tween) { items.Add(tween); return this; }

	public void setOnCompleteHandler(Action<AbstractGoTween> handler) { completeHandler = handler; }

	internal override bool HasTarget(object t) { return items.Exists(x => x.HasTarget(t)); }

	internal override bool TargetGone() { return index < items.Count && items[index].TargetGone(); }

	internal override void Reset() { base.Reset(); index = 0; foreach (AbstractGoTween x in items) x.Reset(); }

	internal override bool Tick(float dt)
	{
		if (isComplete) return true;
		if (index < items.Count && items[index].Tick(dt)) index++;
		if (index < items.Count) return false;
		isComplete = true;
		if (completeHandler != null) completeHandler(this);
		return true;
	}
}

public static class Go
{
	sealed class Runner : MonoBehaviour
	{
		void Update() { Go.Tick(Time.deltaTime); }
	}

	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	static Runner runner;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		AddTween(tween);
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		tweens.RemoveAll(t => t.HasTarget(target));
	}

	internal static void AddTween(AbstractGoTween tween)
	{
		if (tween.isComplete) tween.Reset();
		if (!tweens.Contains(tween)) tweens.Add(tween);
		if (runner == null)
		{
			GameObject go = new GameObject("GoKit");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
	}

	internal static void RemoveTween(AbstractGoTween tween) { tweens.Remove(tween); }

	static void Tick(float dt)
	{
		foreach (AbstractGoTween t in tweens.ToArray())
		{
			if (!tweens.Contains(t)) continue;
			if (t.TargetGone()) { tweens.Remove(t); continue; }
			if (t.Tick(dt) && t.autoRemoveOnComplete) tweens.Remove(t);
		}
	}
}
