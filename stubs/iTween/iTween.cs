// Stand-in for iTween: a component added to the target that moves, rotates, scales, punches or fades it over "time" after "delay" in simulated time, then sends "oncomplete".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each tween is an iTween component that Launch adds to its target. Every Update adds
/// Time.deltaTime, waits out the delay, takes start values once in Begin and then applies an eased
/// fraction. Complete then sets the end value, destroys the component and sends oncomplete.
/// </summary>
public class iTween : MonoBehaviour
{
	/// <summary>
	/// This stub has only these two ease types, while iTween's own EaseType has many more, such as
	/// linear; naming any other in "easetype" makes Launch's Enum.Parse throw.
	/// </summary>
	public enum EaseType { easeInCubic, easeOutExpo }

	string type;
	Hashtable args;
	float time = 1f, delay, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	bool started, done;
	Action<float> apply;

	/// <summary>Arguments by name, as pairs; names are matched without regard to case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		// With an odd number of arguments, this stub silently drops the last one, where iTween
		// logs an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, "punchscale", Hash("amount", amount, "time", time)); }
	public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, "fade", Hash("alpha", alpha, "time", time)); }
	/// <summary>An editor gizmo; nothing is drawn here.</summary>
	public static void DrawPath(Transform[] path) { }

	static void Launch(GameObject target, string type, Hashtable raw)
	{
		if (target == null) return;
		var a = new Hashtable();
		foreach (DictionaryEntry e in raw) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		// A new tween of a kind replaces the one of the same kind running on the object.
		foreach (var old in target.GetComponents<iTween>()) if (old.type == type) { old.done = true; Destroy(old); }
		var tw = target.AddComponent<iTween>();
		tw.type = type; tw.args = a;
		if (a.ContainsKey("time")) tw.time = Convert.ToSingle(a["time"]);
		if (a.ContainsKey("delay")) tw.delay = Convert.ToSingle(a["delay"]);
		if (a.ContainsKey("easetype")) tw.ease = a["easetype"] is EaseType ? (EaseType)a["easetype"] : (EaseType)Enum.Parse(typeof(EaseType), a["easetype"].ToString(), true);
	}

	bool Flag(string key) { return args.ContainsKey(key) && Convert.ToBoolean(args[key]); }
	Vector3 Vec(string key, Func<Transform, Vector3> ofTransform, Vector3 fallback)
	{
		object v = args[key];
		if (v is Vector3) return (Vector3)v;
		if (v is Transform) return ofTransform((Transform)v);
		if (v is GameObject) return ofTransform(((GameObject)v).transform);
		return fallback;
	}

	void Update()
	{
		if (done) return;
		if (args == null) { done = true; Destroy(this); return; }
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!started) { started = true; Begin(); }
		float p = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		if (p >= 1f) { Complete(); return; }
		apply(type == "punchscale" ? p : Ease(p));
	}

	float Ease(float p)
	{
		if (ease == EaseType.easeInCubic) return p * p * p;
		return 1f - Mathf.Pow(2f, -10f * p);
	}

	/// <summary>Takes the start values when the tween starts (after its delay) and sets up how a fraction of it is applied.</summary>
	void Begin()
	{
		Transform tr = transform;
		bool local = Flag("islocal");
		switch (type)
		{
			case "move":
			{
				Vector3 from = local ? tr.localPosition : tr.position;
				var points = new List<Vector3> { from };
				object path = args["path"];
				if (path is Vector3[]) points.AddRange((Vector3[])path);
				else if (path is Transform[]) points.AddRange(((Transform[])path).Where(t => t != null).Select(t => local ? t.localPosition : t.position));
				else points.Add(Vec("position", t => local ? t.localPosition : t.position, from));
				apply = f => { Vector3 v = AlongPath(points, f); if (local) tr.localPosition = v; else tr.position = v; };
				break;
			}
			case "rotate":
			{
				Vector3 from = local ? tr.localEulerAngles : tr.eulerAngles;
				Vector3 to = Vec("rotation", t => local ? t.localEulerAngles : t.eulerAngles, from);
				for (int i = 0; i < 3; i++) to[i] = from[i] + Mathf.DeltaAngle(from[i], to[i]);
				apply = f => { Quaternion q = Quaternion.Euler(Vector3.LerpUnclamped(from, to, f)); if (local) tr.localRotation = q; else tr.rotation = q; };
				break;
			}
			case "scale":
			{
				Vector3 from = tr.localScale, to = Vec("scale", t => t.localScale, from);
				apply = f => tr.localScale = Vector3.LerpUnclamped(from, to, f);
				break;
			}
			case "punchscale":
			{
				Vector3 from = tr.localScale, amount = Vec("amount", t => t.localScale, Vector3.zero);
				apply = f => tr.localScale = f >= 1f ? from : from + amount * (Mathf.Sin(f * Mathf.PI * 4f) * (1f - f));
				break;
			}
			case "fade":
			{
				var renderers = GetComponentsInChildren<Renderer>(true);
				var from = renderers.Select(r => r.material.color.a).ToArray();
				float to = Convert.ToSingle(args["alpha"]);
				apply = f =>
				{
					for (int i = 0; i < renderers.Length; i++)
					{
						if (renderers[i] == null) continue;
						Color c = renderers[i].material.color; c.a = Mathf.LerpUnclamped(from[i], to, f); renderers[i].material.color = c;
					}
				};
				break;
			}
		}
	}

	static Vector3 AlongPath(List<Vector3> points, float f)
	{
		if (points.Count == 1 || f <= 0f) return points[0];
		float total = 0f;
		for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
		if (f >= 1f || total <= 0f) return points[points.Count - 1];
		float want = total * f;
		for (int i = 1; i < points.Count; i++)
		{
			float seg = Vector3.Distance(points[i - 1], points[i]);
			if (want <= seg && seg > 0f) return Vector3.Lerp(points[i - 1], points[i], want / seg);
			want -= seg;
		}
		return points[points.Count - 1];
	}

	void Complete()
	{
		done = true;
		apply(1f);
		Destroy(this);
		if (!args.ContainsKey("oncomplete")) return;
		GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
		target.SendMessage(args["oncomplete"].ToString(), args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}
}
