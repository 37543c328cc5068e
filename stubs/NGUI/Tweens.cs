// Stand-in for NGUI's UITweener family (TweenPosition, TweenRotation, TweenScale, TweenAlpha) and EventDelegate: tweens that run over their duration in simulated time, then call onFinished and eventReceiver.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;
	EventDelegate(Callback callback) { this.callback = callback; }

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return;
		foreach (var d in list) if (d.callback == callback) return;
		list.Add(new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		return list.RemoveAll(d => d.callback == callback) > 0;
	}

	/// <summary>Calls each delegate of the list; the callbacks may add or remove entries meanwhile.</summary>
	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray()) if (d.callback != null) d.callback();
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn }

	/// <summary>The tweener whose onFinished callbacks are running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public float duration = 1f;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished = "";
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	bool forward = true;

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		bool done = forward ? factor >= 1f : factor <= 0f;
		Sample(factor);
		if (!done) return;
		enabled = false;
		UITweener before = current;
		current = this;
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		current = before;
	}

	void Sample(float f)
	{
		OnUpdate(method == Method.EaseIn ? f * f : f);
	}

	/// <summary>Runs the tween towards its end (forward) or back to its start; it goes on from where it is.</summary>
	public void Play(bool forward = true)
	{
		this.forward = forward;
		enabled = true;
	}

	/// <summary>Puts the tween back at the start of its current direction.</summary>
	public void Reset()
	{
		factor = forward ? 0f : 1f;
		Sample(factor);
	}

	/// <summary>Applies the tween at the eased factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localPosition = Vector3.LerpUnclamped(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, f)); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = Vector3.LerpUnclamped(from, to, f); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	/// <summary>Sets the alpha of the object's widget, or of its panel when it has no widget.</summary>
	protected override void OnUpdate(float f)
	{
		float a = Mathf.LerpUnclamped(from, to, f);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.alpha = a; return; }
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.alpha = a;
	}
}
