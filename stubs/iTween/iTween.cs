// Stands in for iTween (the Hashtable-driven tweening library). Each call adds an iTween component to the target that
// runs one tween over game time in its Update, as iTween does:
//   MoveTo ("position", "islocal"), MoveBy ("amount", "space"), ScaleTo ("scale"), ValueTo ("from", "to": float,
//   Vector2, Vector3 or Color), PunchScale(target, amount, time);
//   "time" (default 1 s), "delay" (waited before the start values are taken), "easetype" (an EaseType; default
//   easeOutExpo, as iTween); no tween loops (the game's loop type is always none);
//   callbacks "onstart", "onupdate", "oncomplete", each with "...target" (default the tweened object) and "...params",
//   sent by SendMessage without requiring a receiver; ValueTo's onupdate gets the current value.
// At its end a tween sets the exact end value; a new MoveTo, MoveBy, ScaleTo or PunchScale that starts on an object
// stops the running tween of the same call there (value tweens never clash), as iTween's conflict check does.
// MoveBy in the object's own space turns the amount by the object's rotation about z (the game's 2D objects turn only so).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad = 0,
		easeOutSine = 1,
		easeOutBack = 2,
		easeInBounce = 3,
		linear = 4,
		spring = 5,
	}

	public enum LoopType
	{
		none = 0,
	}

	public LoopType loopType;

	private enum Kind { MoveTo, MoveBy, ScaleTo, ValueTo, PunchScale }

	// every tween that has not ended, so that Stop and the conflict check find the tweens on an object
	private static readonly List<iTween> tweens = new List<iTween>();

	private Hashtable args;
	private Kind kind;
	private Type valueType;
	private float[] from, to, amount;
	private Func<float, float> ease;
	private float time, delay, waited, elapsed, lastFraction;
	private bool isLocal, worldSpace, running, disposed;

	// iTween needs no warm-up here.
	public static void Init(GameObject target) { }

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveTo);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveBy);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ScaleTo);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ValueTo);
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Hashtable args = new Hashtable();
		args["amount"] = amount;
		args["time"] = time;
		Launch(target, args, Kind.PunchScale);
	}

	// Stops and removes every tween on the target (not on its children).
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in tweens.ToArray()) {
			if (ReferenceEquals(tween.gameObject, target))
				tween.Dispose();
		}
	}

	private static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(new Hashtable(args, StringComparer.OrdinalIgnoreCase), kind);
		tweens.Add(tween);
	}

	private void Setup(Hashtable a, Kind k)
	{
		args = a;
		kind = k;
		time = args.Contains("time") ? Convert.ToSingle(args["time"], CultureInfo.InvariantCulture) : 1f;
		delay = args.Contains("delay") ? Convert.ToSingle(args["delay"], CultureInfo.InvariantCulture) : 0f;
		isLocal = args.Contains("islocal") && Convert.ToBoolean(args["islocal"], CultureInfo.InvariantCulture);
		worldSpace = args.Contains("space") && (Space)args["space"] == Space.World;
		ease = args.Contains("easetype") ? Ease((EaseType)args["easetype"]) : EaseOutExpo;
	}

	private void Update()
	{
		if (args == null || disposed)   // an iTween with no tween (one the scene asked for) does nothing
			return;
		if (!running) {
			if (waited < delay) {
				waited += Time.deltaTime;
				return;
			}
			running = true;
			Begin();
			if (disposed)
				return;
		}
		elapsed += Time.deltaTime;
		float p = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
		bool end = p >= 1f;
		float f = end ? 1f : ease(p);
		Apply(p, f);
		Callback("onupdate", kind == Kind.ValueTo ? Current(f) : null);
		if (end)
			Complete();
	}

	// Takes the start values (after the delay, as iTween), stops the clashing tween and sends onstart.
	private void Begin()
	{
		Transform t = transform;
		switch (kind) {
		case Kind.MoveTo:
			from = Floats(isLocal ? t.localPosition : t.position);
			to = args.Contains("position") ? Floats(args["position"]) : from;
			break;
		case Kind.MoveBy:
			amount = args.Contains("amount") ? Floats(args["amount"]) : new float[3];
			break;
		case Kind.ScaleTo:
			from = Floats(t.localScale);
			to = args.Contains("scale") ? Floats(args["scale"]) : from;
			break;
		case Kind.ValueTo:
			valueType = args["from"].GetType();
			from = Floats(args["from"]);
			to = Floats(args["to"]);
			break;
		case Kind.PunchScale:
			from = Floats(t.localScale);
			amount = Floats(args["amount"]);
			break;
		}
		if (kind != Kind.ValueTo) {
			foreach (iTween other in tweens.ToArray()) {
				if (!ReferenceEquals(other, this) && other.running && other.kind == kind && ReferenceEquals(other.gameObject, gameObject))
					other.Dispose();
			}
		}
		Callback("onstart", null);
	}

	// p: the time fraction (0..1); f: the eased fraction.
	private void Apply(float p, float f)
	{
		Transform t = transform;
		switch (kind) {
		case Kind.MoveTo:
			if (isLocal)
				t.localPosition = Vector(Lerp(f));
			else
				t.position = Vector(Lerp(f));
			break;
		case Kind.MoveBy:
			float d = f - lastFraction;
			lastFraction = f;
			float x = amount[0] * d, y = amount[1] * d, z = amount[2] * d;
			if (!worldSpace) {
				double angle = t.eulerAngles.z * Math.PI / 180.0;
				float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
				float rx = x * c - y * s;
				y = x * s + y * c;
				x = rx;
			}
			Vector3 pos = t.position;
			t.position = new Vector3(pos.x + x, pos.y + y, pos.z + z);
			break;
		case Kind.ScaleTo:
			t.localScale = Vector(Lerp(f));
			break;
		case Kind.PunchScale:
			t.localScale = new Vector3(from[0] + Punch(amount[0], p), from[1] + Punch(amount[1], p), from[2] + Punch(amount[2], p));
			break;
		}
	}

	private void Complete()
	{
		Dispose();
		Callback("oncomplete", null);
	}

	private void Dispose()
	{
		disposed = true;
		tweens.Remove(this);
		Destroy(this);
	}

	private void OnDestroy()
	{
		tweens.Remove(this);
	}

	private void Callback(string name, object value)
	{
		string method = args[name] as string;
		if (string.IsNullOrEmpty(method))
			return;
		GameObject target = args[name + "target"] as GameObject;
		if (ReferenceEquals(target, null))
			target = gameObject;
		object param = value != null ? value : args[name + "params"];
		target.SendMessage(method, param);
	}

	private float[] Lerp(float f)
	{
		float[] v = new float[from.Length];
		for (int i = 0; i < v.Length; i++)
			v[i] = from[i] + (to[i] - from[i]) * f;
		return v;
	}

	private object Current(float f)
	{
		float[] v = Lerp(f);
		if (valueType == typeof(Vector3))
			return Vector(v);
		if (valueType == typeof(Vector2))
			return new Vector2(v[0], v[1]);
		if (valueType == typeof(Color))
			return new Color(v[0], v[1], v[2], v[3]);
		return v[0];
	}

	private static Vector3 Vector(float[] v)
	{
		return new Vector3(v[0], v[1], v[2]);
	}

	private static float[] Floats(object value)
	{
		if (value is Vector3) {
			Vector3 v = (Vector3)value;
			return new float[] { v.x, v.y, v.z };
		}
		if (value is Vector2) {
			Vector2 v = (Vector2)value;
			return new float[] { v.x, v.y };
		}
		if (value is Color) {
			Color c = (Color)value;
			return new float[] { c.r, c.g, c.b, c.a };
		}
		return new float[] { Convert.ToSingle(value, CultureInfo.InvariantCulture) };
	}

	// The ease curves, as fractions of the way for a time fraction t in [0, 1] (iTween's formulas).
	private static Func<float, float> Ease(EaseType type)
	{
		switch (type) {
		case EaseType.easeInQuad: return t => t * t;
		case EaseType.easeOutSine: return t => (float)Math.Sin(t * Math.PI / 2);
		case EaseType.easeOutBack: return t => { const float s = 1.70158f; t -= 1f; return t * t * ((s + 1f) * t + s) + 1f; };
		case EaseType.easeInBounce: return t => 1f - EaseOutBounce(1f - t);
		case EaseType.spring: return t => (float)((Math.Sin(t * Math.PI * (0.2f + 2.5f * t * t * t)) * Math.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t)));
		default: return t => t;
		}
	}

	private static float EaseOutExpo(float t)
	{
		return 1f - (float)Math.Pow(2, -10 * t);
	}

	private static float EaseOutBounce(float t)
	{
		if (t < 1f / 2.75f)
			return 7.5625f * t * t;
		if (t < 2f / 2.75f) {
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f) {
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	// iTween's punch: a swing of the given amplitude that dies away and is back at rest at t = 0 and t = 1.
	private static float Punch(float amplitude, float t)
	{
		if (t <= 0f || t >= 1f)
			return 0f;
		const float period = 0.3f;
		return (float)(amplitude * Math.Pow(2, -10 * t) * Math.Sin(t * 2 * Math.PI / period));
	}
}
