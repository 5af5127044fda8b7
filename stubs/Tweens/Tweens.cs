// Replacements for the iTween and LeanTween tweening libraries and Anima2D's Bone2D, with the members that
// src calls: tweens run over game time on a component of the target. Written for this project.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutQuad, easeOutCubic }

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
		Vector2 from = (Vector2)args["from"], to = (Vector2)args["to"];
		Launch(target, args, k => Vector2.LerpUnclamped(from, to, k), null);
	}

	static void Launch(GameObject target, Hashtable args, Func<float, object> value, Action<object> apply)
	{
		iTween t = target.AddComponent<iTween>();
		t.args = args; t.value = value; t.apply = apply;
		t.start = Time.time;
		t.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	static float Ease(EaseType type, float k)
	{
		if (type == EaseType.easeInOutQuad) return k < 0.5f ? 2f * k * k : -1f + (4f - 2f * k) * k;
		k -= 1f;
		return k * k * k + 1f;
	}

	void Update()
	{
		if (args == null) return;
		float k = duration <= 0f ? 1f : Mathf.Clamp01((Time.time - start) / duration);
		// An easeType that is not one of these two enum values falls back to easeOutCubic, which
		// includes a name given as a string; iTween accepts such names and defaults to
		// easeOutExpo.
		object v = value(Ease(args["easeType"] is EaseType e ? e : EaseType.easeOutCubic, k));
		apply?.Invoke(v);
		if (args["onupdate"] is string onUpdate) Send(args["onupdatetarget"] as GameObject ?? gameObject, onUpdate, v);
		if (k < 1f) return;
		Hashtable done = args;
		args = null;
		Destroy(this);
		// iTween sends oncomplete to the object given as oncompletetarget when there is one; this
		// stub reads no such key and always sends to the tweened object.
		if (done["oncomplete"] is string onComplete) Send(gameObject, onComplete, null);
	}

	// As iTween sends its callbacks: a target without the method is no error (DontRequireReceiver).
	static void Send(GameObject target, string method, object arg)
	{
		foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
			if (Array.Exists(mb.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic), m => m.Name == method)) Player.CallMethod(mb, method, arg);
	}
}

/// <summary>
/// LeanTween's LTDescr has chained setters such as setEase and setOnComplete; this one only carries
/// the tween's data, so moves run linearly.
/// </summary>
public class LTDescr
{
	internal RectTransform rect;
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
			if (d.rect == null) { tweens.Remove(d); continue; }
			float k = d.time <= 0f ? 1f : Mathf.Clamp01((Time.time - d.start) / d.time);
			d.rect.anchoredPosition3D = Vector3.Lerp(d.from, d.to, k);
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
