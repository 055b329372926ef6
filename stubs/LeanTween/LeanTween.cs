// Stand-in for the LeanTween tweening library: delayedCall, value, rotateY, cancel, really run each frame by a hidden runner. A plain stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { notUsed, linear }

public class LTDescr
{
	public GameObject gameObject;
	internal float time, passed, from, to, keepX, keepZ;
	internal bool rotateY, started, done;
	internal Action<float> onUpdate;
	internal Action onComplete;
	public LeanTweenType tweenType = LeanTweenType.linear;

	public LTDescr setEase(LeanTweenType easeType) { tweenType = easeType; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTweenRunner runner;

	static LTDescr Add(GameObject go, float time, float from, float to)
	{
		if (runner == null)
		{
			// First use, or the old runner went with EngineHost.Reset: its tweens belonged to that world.
			tweens.Clear();
			var host = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(host);
			runner = host.AddComponent<LeanTweenRunner>();
		}
		var t = new LTDescr { gameObject = go, time = time, from = from, to = to };
		tweens.Add(t);
		return t;
	}

	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		return Add(gameObject, delayTime, 0, 0).setOnComplete(callback);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		var t = Add(gameObject, time, from, to);
		t.onUpdate = callOnUpdate;
		return t;
	}

	/// Turns the world Y angle to the given one the short way round.
	public static LTDescr rotateY(GameObject gameObject, float to, float time)
	{
		var t = Add(gameObject, time, 0, to);
		t.rotateY = true;
		return t;
	}

	public static void cancel(GameObject gameObject)
	{
		foreach (var t in tweens) if (t.gameObject == gameObject) t.done = true;
		tweens.RemoveAll(t => t.done);
	}

	static float ClosestRot(float from, float to)
	{
		float minus = to - 360, plus = to + 360, d = Math.Abs(to - from);
		if (d < Math.Abs(minus - from) && d < Math.Abs(plus - from)) return to;
		return Math.Abs(minus - from) < Math.Abs(plus - from) ? minus : plus;
	}

	internal static void Tick(float dt)
	{
		foreach (var t in tweens.ToArray())
		{
			if (t.done) continue;
			// A tween whose object was destroyed is dropped without its callbacks, as LeanTween does.
			if (t.gameObject == null) { t.done = true; continue; }
			if (!t.started && t.rotateY)
			{
				Vector3 e = t.gameObject.transform.eulerAngles;
				t.from = e.y; t.keepX = e.x; t.keepZ = e.z;
				t.to = ClosestRot(t.from, t.to);
			}
			t.started = true;
			t.passed += dt;
			float r = t.time <= 0 ? 1 : Math.Min(1f, t.passed / t.time);
			float v = t.from + (t.to - t.from) * r;
			if (t.rotateY) t.gameObject.transform.eulerAngles = new Vector3(t.keepX, v, t.keepZ);
			else if (t.onUpdate != null) t.onUpdate(v);
			if (r >= 1 && !t.done)
			{
				t.done = true;
				if (t.onComplete != null) t.onComplete();
			}
		}
		tweens.RemoveAll(t => t.done);
	}
}

internal sealed class LeanTweenRunner : MonoBehaviour
{
	void Update() { LeanTween.Tick(Time.deltaTime); }
}
