// Stand-in for the iTween tweening library: only the calls this game makes, written from its callers.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A running tween is an iTween component on its target: GetComponents finds it and Destroy stops it.
/// Without an "easetype" key a tween is linear.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInExpo, easeOutElastic, easeInBack }
	public enum LoopType { none, loop, pingPong }
	public enum RestrictAxis { X, Y, Z }

	enum Kind { Scale, Move, Fade, Value, PunchRotation, PunchScale }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed, lastRealtime;
	EaseType ease;
	LoopType loop;
	bool realTime, local, running, dead;
	Vector3 from, to;
	Renderer[] renderers;
	float[] alphas;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Scale);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move);
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Fade);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Value);
	}

	public static void PunchRotation(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.PunchRotation);
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.PunchScale);
	}

	/// <summary>Moves the target to percent along the path; the restricted axis keeps its current value.</summary>
	public static void PutOnPath(GameObject target, Vector3[] path, float percent, RestrictAxis axis)
	{
		Vector3 current = target.transform.position;
		Vector3 p = PointOnPath(path, percent);
		if (axis == RestrictAxis.X)
			p.x = current.x;
		else if (axis == RestrictAxis.Y)
			p.y = current.y;
		else
			p.z = current.z;
		target.transform.position = p;
	}

	/// <summary>Catmull-Rom spline through the nodes, each segment an equal share of percent.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int last = path.Length - 1;
		if (last < 1)
			return path[0];
		float u = Math.Clamp(percent, 0f, 1f) * last;
		int i = Math.Min((int)u, last - 1);
		float t = u - i;
		Vector3 p0 = path[Math.Max(i - 1, 0)], p1 = path[i], p2 = path[i + 1], p3 = path[Math.Min(i + 2, last)];
		return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t)
			+ (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = Num(args, "time", 1);
		tween.delay = Num(args, "delay", 0);
		// The real iTween defaults to easeOutExpo when no easetype is given.
		tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.realTime = args.ContainsKey("ignoretimescale") && Convert.ToBoolean(args["ignoretimescale"]);
		tween.local = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
		tween.lastRealtime = Time.realtimeSinceStartup;
	}

	static float Num(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	void Update()
	{
		if (dead)
			return;
		float now = Time.realtimeSinceStartup;
		float dt = realTime ? now - lastRealtime : Time.deltaTime;
		lastRealtime = now;
		if (!running)
		{
			delay -= dt;
			if (delay > 0 || !Begin())
				return;
			dt = -delay;
		}
		elapsed += dt;
		float t = time > 0 ? elapsed / time : 1;
		if (loop == LoopType.none && t >= 1)
		{
			Apply(1);
			// No oncomplete message is sent when a tween ends here, while iTween calls the method
			// named by an oncomplete argument.
			Stop();
			return;
		}
		if (loop == LoopType.loop)
			t %= 1;
		else if (loop == LoopType.pingPong)
		{
			t %= 2;
			if (t > 1)
				t = 2 - t;
		}
		Apply(t);
	}

	// Ends the delay: stops this target's running tween of the same kind, or gives way to it if
	// its arguments are the same (a call repeated every frame keeps the first tween), then
	// captures the start values.
	bool Begin()
	{
		foreach (iTween other in GetComponents<iTween>())
		{
			if (ReferenceEquals(other, this) || other.dead || !other.running || other.kind != kind)
				continue;
			if (SameArgs(other.args))
			{
				Stop();
				return false;
			}
			other.Stop();
		}
		running = true;
		switch (kind)
		{
		case Kind.Scale:
			from = transform.localScale;
			to = args.ContainsKey("scale") ? (Vector3)args["scale"] : Axes(from);
			break;
		case Kind.Move:
			from = local ? transform.localPosition : transform.position;
			to = Axes(from);
			if (args.ContainsKey("speed"))
				time = (to - from).magnitude / Num(args, "speed", 1);
			break;
		case Kind.Fade:
			renderers = GetComponentsInChildren<Renderer>();
			alphas = new float[renderers.Length];
			for (int i = 0; i < renderers.Length; i++)
				alphas[i] = renderers[i].material.color.a;
			to.x = Num(args, "amount", 0);
			break;
		case Kind.Value:
			from.x = Num(args, "from", 0);
			to.x = Num(args, "to", 0);
			break;
		default:
			from = kind == Kind.PunchScale ? transform.localScale : transform.localEulerAngles;
			to = Axes(Vector3.zero);
			break;
		}
		return true;
	}

	Vector3 Axes(Vector3 v)
	{
		v.x = Num(args, "x", v.x);
		v.y = Num(args, "y", v.y);
		v.z = Num(args, "z", v.z);
		return v;
	}

	bool SameArgs(Hashtable other)
	{
		if (other.Count != args.Count)
			return false;
		foreach (DictionaryEntry entry in args)
		{
			if (!other.ContainsKey(entry.Key) || !object.Equals(other[entry.Key], entry.Value))
				return false;
		}
		return true;
	}

	void Stop()
	{
		dead = true;
		Destroy(this);
	}

	void Apply(float t)
	{
		float e = Ease(ease, t);
		Vector3 eased = from + (to - from) * e;
		// Punch: a wobble of three swings that shrinks to nothing at the end.
		Vector3 punch = from + to * ((1 - t) * (1 - t) * MathF.Sin(t * 6 * MathF.PI));
		switch (kind)
		{
		case Kind.Scale:
			transform.localScale = eased;
			break;
		case Kind.Move:
			if (local)
				transform.localPosition = eased;
			else
				transform.position = eased;
			break;
		case Kind.Fade:
			for (int i = 0; i < renderers.Length; i++)
			{
				if (!renderers[i])
					continue;
				Color c = renderers[i].material.color;
				c.a = alphas[i] + (to.x - alphas[i]) * e;
				renderers[i].material.color = c;
			}
			break;
		case Kind.Value:
			if (args.ContainsKey("onupdate"))
				gameObject.SendMessage((string)args["onupdate"], eased.x);
			break;
		case Kind.PunchRotation:
			transform.localEulerAngles = punch;
			break;
		case Kind.PunchScale:
			transform.localScale = punch;
			break;
		}
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
		case EaseType.easeInExpo:
			return t <= 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
		case EaseType.easeOutElastic:
			return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t) * MathF.Cos(t * 2 * MathF.PI / 0.3f);
		case EaseType.easeInBack:
			return t * t * (2.7f * t - 1.7f);
		default:
			return t;
		}
	}
}
