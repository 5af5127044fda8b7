// Replacements for the iTween and LeanTween tweening libraries and Anima2D's Bone2D, with the members that
// src calls: tweens run over game time on a component of the target. Written for this project.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, spring }

	[NonSerialized] Hashtable args;
	[NonSerialized] Func<float, object> value;
	[NonSerialized] Action<object> apply;
	[NonSerialized] float start, duration;

	public static Hashtable Hash(params object[] pairs)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) DestroyImmediate(t);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.localScale, to = (Vector3)args["scale"];
		Launch(target, args, k => Vector3.LerpUnclamped(from, to, k), v => target.transform.localScale = (Vector3)v);
	}

	public static void AudioTo(GameObject target, float volume, float pitch, float time)
	{
		AudioSource src = target.GetComponent<AudioSource>();
		if (src == null) return;
		float v0 = src.volume, p0 = src.pitch;
		Launch(target, Hash("time", time), k => k, v => { float k = (float)v; src.volume = Mathf.LerpUnclamped(v0, volume, k); src.pitch = Mathf.LerpUnclamped(p0, pitch, k); });
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		object from = args["from"], to = args["to"];
		Func<float, object> f;
		if (from is Vector2 a2) f = k => Vector2.LerpUnclamped(a2, (Vector2)to, k);
		else if (from is Vector3 a3) f = k => Vector3.LerpUnclamped(a3, (Vector3)to, k);
		else if (from is Color c) f = k => Color.LerpUnclamped(c, (Color)to, k);
		else { float x = Convert.ToSingle(from), y = Convert.ToSingle(to); f = k => Mathf.LerpUnclamped(x, y, k); }
		Launch(target, args, f, null);
	}

	static void Launch(GameObject target, Hashtable args, Func<float, object> value, Action<object> apply)
	{
		iTween t = target.AddComponent<iTween>();
		t.args = args; t.value = value; t.apply = apply;
		t.start = Time.time;
		t.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		if (args.ContainsKey("delay")) t.start += Convert.ToSingle(args["delay"]);
	}

	static float Ease(EaseType type, float k)
	{
		switch (type)
		{
			case EaseType.linear: return k;
			case EaseType.easeInQuad: return k * k;
			case EaseType.easeOutQuad: return -k * (k - 2f);
			case EaseType.easeInOutQuad: return k < 0.5f ? 2f * k * k : -1f + (4f - 2f * k) * k;
			case EaseType.easeInCubic: return k * k * k;
			case EaseType.easeOutCubic: k -= 1f; return k * k * k + 1f;
			case EaseType.easeInOutCubic: return k < 0.5f ? 4f * k * k * k : (k - 1f) * (2f * k - 2f) * (2f * k - 2f) + 1f;
			default: return k;
		}
	}

	void Update()
	{
		if (args == null || Time.time < start) return;
		float k = duration <= 0f ? 1f : Mathf.Clamp01((Time.time - start) / duration);
		EaseType ease = EaseType.easeOutCubic;
		if (args["easeType"] is EaseType e) ease = e;
		else if (args["easetype"] is EaseType e2) ease = e2;
		object v = value(Ease(ease, k));
		apply?.Invoke(v);
		if (args["onupdate"] is string onUpdate) Send(args["onupdatetarget"] as GameObject ?? gameObject, onUpdate, v);
		if (k < 1f) return;
		Hashtable done = args;
		args = null;
		Destroy(this);
		if (done["oncomplete"] is string onComplete) Send(done["oncompletetarget"] as GameObject ?? gameObject, onComplete, done["oncompleteparams"]);
	}

	// As iTween sends its callbacks: a target without the method is no error (DontRequireReceiver).
	static void Send(GameObject target, string method, object arg)
	{
		foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
			if (Array.Exists(mb.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic), m => m.Name == method)) Player.CallMethod(mb, method, arg);
	}
}

public class LTDescr
{
	internal RectTransform rect;
	internal Transform transform;
	internal Vector3 from, to;
	internal float start, time;
}

public class LeanTween : MonoBehaviour
{
	static LeanTween runner;
	readonly System.Collections.Generic.List<LTDescr> tweens = new System.Collections.Generic.List<LTDescr>();

	static LeanTween Runner()
	{
		if (!runner)
		{
			var go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTween>();
		}
		return runner;
	}

	public static LTDescr move(RectTransform rect, Vector3 to, float time)
	{
		var d = new LTDescr { rect = rect, from = rect.anchoredPosition3D, to = to, start = Time.time, time = time };
		Runner().tweens.Add(d);
		return d;
	}

	public static void cancel(RectTransform rect) { if (runner) runner.tweens.RemoveAll(d => d.rect == rect); }

	void Update()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if ((d.rect ?? d.transform) == null) { tweens.Remove(d); continue; }
			float k = d.time <= 0f ? 1f : Mathf.Clamp01((Time.time - d.start) / d.time);
			Vector3 p = Vector3.Lerp(d.from, d.to, k);
			if (d.rect != null) d.rect.anchoredPosition3D = p; else d.transform.position = p;
			if (k >= 1f) tweens.Remove(d);
		}
	}
}

namespace Anima2D
{
	public class Bone2D : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
