// Small working replacement of iTween (the tweening library), written from this project's calls:
// each tween runs as a component on its object, driven by the frame loop, moves, scales or shakes
// it with its ease, and sends its onstart and oncomplete messages.
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBounce, easeInBack, easeInOutSine, easeOutBack, easeInExpo, punch, spring }
	public enum LoopType { none, pingPong }

	Hashtable args;
	bool scale, shake, captured, begun;
	Vector3 from, to;
	float time, delay, elapsed;

	// Keys are read without regard to case.
	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// An odd trailing argument is silently dropped here, unlike iTween, whose Hash logs an
		// error and returns null when the count is odd.
		for (var i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Add(target, args, false, false, false);
	public static void MoveTo(GameObject target, Vector3 position, float time) => Add(target, Hash("position", position, "time", time), false, false, false);
	public static void MoveFrom(GameObject target, Hashtable args) => Add(target, args, false, false, true);
	public static void ScaleTo(GameObject target, Hashtable args) => Add(target, args, true, false, false);
	public static void ScaleFrom(GameObject target, Hashtable args) => Add(target, args, true, false, true);
	public static void ShakePosition(GameObject target, Hashtable args) => Add(target, args, false, true, false);
	public static void ShakeScale(GameObject target, Vector3 amount, float time) => Add(target, Hash("amount", amount, "time", time), true, true, false);

	static void Add(GameObject target, Hashtable args, bool scale, bool shake, bool reverse)
	{
		var t = target.AddComponent<iTween>();
		t.args = args;
		t.scale = scale;
		t.shake = shake;
		t.time = t.Float("time", 1);
		t.delay = t.Float("delay", 0);
		if (reverse)
		{
			// A From tween jumps to the given value at once and tweens back to where it was.
			t.captured = true;
			t.to = t.Get();
			t.from = t.Target(t.to);
			t.Set(t.from);
		}
		if (t.time <= 0 && t.delay <= 0) t.Update();
	}

	void Update()
	{
		var dt = args["ignoretimescale"] is true ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0 && (delay -= dt) > 0) return;
		if (!begun)
		{
			begun = true;
			if (!captured)
			{
				from = Get();
				to = shake ? args["amount"] as Vector3? ?? new Vector3(Float("x", 0), Float("y", 0), Float("z", 0)) : Target(from);
			}
			Message("onstart");
		}
		elapsed += dt;
		var p = time > 0 ? Math.Min(elapsed / time, 1) : 1;
		if (shake)
			Set(p < 1 ? from + new Vector3(to.x * Random.Range(-1f, 1f), to.y * Random.Range(-1f, 1f), to.z * Random.Range(-1f, 1f)) * (1 - p) : from);
		else
			Set(from + (to - from) * Ease(p));
		if (p < 1) return;
		if (args["looptype"] is LoopType.pingPong)
		{
			(from, to) = (to, from);
			elapsed = 0;
			return;
		}
		enabled = false;
		Destroy(this);
		Message("oncomplete");
	}

	float Ease(float p)
	{
		const float c = 1.70158f;
		switch (args["easetype"])
		{
			case EaseType.easeOutBounce:
				if (p < 1 / 2.75f) return 7.5625f * p * p;
				if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + .75f; }
				if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + .9375f; }
				p -= 2.625f / 2.75f;
				return 7.5625f * p * p + .984375f;
			case EaseType.easeInBack: return p * p * ((c + 1) * p - c);
			case EaseType.easeOutBack: p -= 1; return p * p * ((c + 1) * p + c) + 1;
			case EaseType.easeInOutSine: return (1 - (float)Math.Cos(Math.PI * p)) / 2;
			case EaseType.easeInExpo: return p == 0 ? 0 : (float)Math.Pow(2, 10 * p - 10);
			case EaseType.spring: return 1 - (float)(Math.Cos(4.5 * Math.PI * p) * Math.Exp(-6 * p));
			default: return p;
		}
	}

	Vector3 Target(Vector3 current)
	{
		if (args["position"] is Vector3 position) return position;
		if (args["scale"] is Vector3 size) return size;
		return new Vector3(Float("x", current.x), Float("y", current.y), Float("z", current.z));
	}

	Vector3 Get() => scale ? transform.localScale : args["islocal"] is true ? transform.localPosition : transform.position;

	void Set(Vector3 v)
	{
		if (scale) transform.localScale = v;
		else if (args["islocal"] is true) transform.localPosition = v;
		else transform.position = v;
	}

	float Float(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

	void Message(string key)
	{
		if (args[key] is string method) (args[key + "target"] as GameObject ?? gameObject).SendMessage(method);
	}
}
