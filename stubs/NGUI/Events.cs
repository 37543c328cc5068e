// Stand-in for NGUI's UICamera, UIEventListener and NGUITools: the host's taps and drags become NGUI's OnPress/OnClick/OnDrag messages and listener calls.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>The state of one touch as the game reads it.</summary>
	public class MouseOrTouch
	{
		/// <summary>The object the touch last went down on.</summary>
		public GameObject pressed;
		internal int pressFrame = int.MinValue;
		/// <summary>True during the frame after the touch went down.</summary>
		public bool pressStarted { get { return pressFrame != int.MinValue && Time.frameCount <= pressFrame + 1; } }
	}

	/// <summary>The touch id the host's taps and drags use.</summary>
	const int hostTouchId = 1;
	static readonly Dictionary<int, MouseOrTouch> touches = new Dictionary<int, MouseOrTouch>();

	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch t;
		if (!touches.TryGetValue(id, out t)) touches[id] = t = new MouseOrTouch();
		return t;
	}

	/// <summary>An object takes touches when it is active and has no disabled collider.</summary>
	static bool Touchable(GameObject target)
	{
		if (target == null || !target.activeInHierarchy) return false;
		Collider c = target.GetComponent<Collider>();
		return c == null || c.enabled;
	}

	static void Press(GameObject target)
	{
		MouseOrTouch t = GetTouch(hostTouchId);
		t.pressed = target;
		t.pressFrame = Time.frameCount;
	}

	/// <summary>The host's tap: a press and release on target, as NGUI sends them: OnPress(true), OnPress(false), OnClick. False when the object takes no touches.</summary>
	public static bool Tap(GameObject target)
	{
		if (!Touchable(target)) return false;
		Press(target);
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>The host's drag: a press on target, a move by delta and a release, with no click. The draggable panel above the target scrolls, as NGUI's drag-contents script makes it.</summary>
	public static bool Drag(GameObject target, Vector2 delta)
	{
		if (!Touchable(target)) return false;
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(target);
		Press(target);
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		if (drag != null) drag.Press(true);
		target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		if (drag != null) drag.Drag(delta);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (drag != null) drag.Press(false);
		return true;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}
}

public static class NGUITools
{
	/// <summary>A copy of prefab under parent, at the parent's origin and on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = parent != null ? Object.Instantiate(prefab, parent.transform) : Object.Instantiate(prefab);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		if (parent != null) go.layer = parent.layer;
		return go;
	}

	/// <summary>A box collider on go the size of its widget (or the first widget below it).</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		UIWidget w = go.GetComponent<UIWidget>() ?? go.GetComponentInChildren<UIWidget>(true);
		if (w != null)
		{
			box.center = go.transform.InverseTransformPoint(w.transform.position);
			box.size = new Vector3(w.width, w.height, 0f);
		}
		return box;
	}

	/// <summary>The first T on go or above it.</summary>
	internal static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}
