// Stand-in for the FingerGestures plug-in: tap, swipe and drag recognizers that raise their events and send OnTap/OnSwipe/OnDrag when the host makes a gesture.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public class Gesture
{
	public Vector2 Position;
	/// <summary>The object under the gesture, found by the recognizer's raycaster (or named by the host).</summary>
	public GameObject Selection;
}
public class TapGesture : Gesture { }
public class SwipeGesture : Gesture { public FingerGestures.SwipeDirection Direction; }
public class DragGesture : Gesture { public ContinuousGesturePhase Phase; public Vector2 DeltaMove; }

/// <summary>Finds what lies under a screen point, with the camera on its own object (else the main camera).</summary>
public class ScreenRaycaster : MonoBehaviour
{
	internal Camera Camera { get { var c = GetComponent<Camera>(); return c != null ? c : Camera.main; } }
	internal GameObject Pick(Vector2 screenPos)
	{
		var cam = Camera;
		RaycastHit hit;
		if (cam == null || !Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit)) return null;
		return hit.collider.gameObject;
	}
}

public abstract class GestureRecognizer : MonoBehaviour
{
	public ScreenRaycaster Raycaster;
	/// <summary>Where the gesture message goes; its own object when not set.</summary>
	public GameObject EventMessageTarget;
	internal abstract string MessageName { get; }

	internal Vector2 ScreenPointOf(GameObject go)
	{
		Camera cam = Raycaster != null ? Raycaster.Camera : Camera.main;
		if (go == null || cam == null) return new Vector2(Screen.width / 2f, Screen.height / 2f);
		return cam.WorldToScreenPoint(go.transform.position);
	}
	internal GameObject Pick(Vector2 screenPos) { return Raycaster != null ? Raycaster.Pick(screenPos) : null; }
}

public abstract class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture
{
	public event Action<T> OnGesture;

	internal void Raise(T gesture)
	{
		if (OnGesture != null) OnGesture(gesture);
		FingerGestures.FireEvent(gesture);
		GameObject target = EventMessageTarget != null ? EventMessageTarget : gameObject;
		target.SendMessage(MessageName, gesture, SendMessageOptions.DontRequireReceiver);
	}
}

public class TapRecognizer : GestureRecognizerTS<TapGesture> { internal override string MessageName { get { return "OnTap"; } } }
public class SwipeRecognizer : GestureRecognizerTS<SwipeGesture> { internal override string MessageName { get { return "OnSwipe"; } } }

public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
	internal override string MessageName { get { return "OnDrag"; } }
	/// <summary>The phases still to come of a host drag, one a frame.</summary>
	internal readonly Queue<DragGesture> pending = new Queue<DragGesture>();
	void Update() { if (pending.Count > 0) Raise(pending.Dequeue()); }
}

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection { Right = 1, Left = 2, Up = 4, Down = 8 }

	static FingerGestures instance;
	public static FingerGestures Instance { get { if (instance == null) instance = FindObjectOfType<FingerGestures>(); return instance; } }

	/// <summary>Every gesture of every recognizer.</summary>
	public static event Action<Gesture> OnGestureEvent;
	internal static void FireEvent(Gesture g) { if (OnGestureEvent != null) OnGestureEvent(g); }

	static Vector2 Center { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

	/// <summary>The host taps a screen point: each active tap recognizer picks what lies there with its raycaster.</summary>
	public static void HostTap(Vector2 screenPosition)
	{
		foreach (var r in FindObjectsOfType<TapRecognizer>())
			r.Raise(new TapGesture { Position = screenPosition, Selection = r.Pick(screenPosition) });
	}

	/// <summary>The host taps an object: it is the selection, at its point on the screen.</summary>
	public static void HostTap(GameObject target)
	{
		foreach (var r in FindObjectsOfType<TapRecognizer>())
			r.Raise(new TapGesture { Position = r.ScreenPointOf(target), Selection = target });
	}

	/// <summary>The host swipes from the middle of the screen; the main axis of the direction gives the swipe direction.</summary>
	public static void HostSwipe(Vector2 direction)
	{
		foreach (var r in FindObjectsOfType<SwipeRecognizer>())
			r.Raise(new SwipeGesture { Position = Center, Selection = r.Pick(Center), Direction = DirectionOf(direction) });
	}

	/// <summary>The host swipes starting on an object.</summary>
	public static void HostSwipe(Vector2 direction, GameObject selection)
	{
		foreach (var r in FindObjectsOfType<SwipeRecognizer>())
			r.Raise(new SwipeGesture { Position = r.ScreenPointOf(selection), Selection = selection, Direction = DirectionOf(direction) });
	}

	/// <summary>The host drags dx pixels from the middle of the screen: Started now, then Updated and Ended on the next two frames.</summary>
	public static void HostDrag(float dx)
	{
		var delta = new Vector2(dx, 0f);
		foreach (var r in FindObjectsOfType<DragRecognizer>())
		{
			GameObject sel = r.Pick(Center);
			r.pending.Clear();
			r.pending.Enqueue(new DragGesture { Phase = ContinuousGesturePhase.Updated, Position = Center + delta, DeltaMove = delta, Selection = sel });
			r.pending.Enqueue(new DragGesture { Phase = ContinuousGesturePhase.Ended, Position = Center + delta, DeltaMove = delta, Selection = sel });
			r.Raise(new DragGesture { Phase = ContinuousGesturePhase.Started, Position = Center, DeltaMove = Vector2.zero, Selection = sel });
		}
	}

	static SwipeDirection DirectionOf(Vector2 d)
	{
		if (Mathf.Abs(d.x) >= Mathf.Abs(d.y)) return d.x >= 0f ? SwipeDirection.Right : SwipeDirection.Left;
		return d.y >= 0f ? SwipeDirection.Up : SwipeDirection.Down;
	}
}
