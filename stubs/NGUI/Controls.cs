// Stand-in for NGUI's UIButton, UIInput, UISlider, UIScrollBar, UIGrid, UIDraggablePanel, SpringPanel and UICenterOnChild: grids that lay out their children, panels that scroll and spring to a target.
using System;
using UnityEngine;

public class UIButton : MonoBehaviour { }

public class UIInput : MonoBehaviour
{
	string mValue = "";
	public string value { get { return mValue; } set { mValue = value ?? ""; } }
}

public class UISlider : MonoBehaviour
{
	float mValue;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIScrollBar : MonoBehaviour
{
	float mValue;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells per row (or column when vertical); 0 puts them all on one line.</summary>
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>Places the active children in hierarchy order, one cell apart, rightwards and downwards from the grid's origin.</summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int cell = maxPerLine > 0 ? i % maxPerLine : i;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * cell, -cellHeight * line, z)
				: new Vector3(cellWidth * line, -cellHeight * cell, z);
			i++;
		}
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	/// <summary>How much a drag moves the panel on each axis; 0 locks that axis.</summary>
	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public UIScrollBar horizontalScrollBar;
	public Vector3 currentMomentum = Vector3.zero;
	public bool mDragStarted;
	public OnDragFinished onDragFinished;

	Vector3 startPosition;
	bool remembered;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake() { Remember(); }

	void Remember()
	{
		if (remembered) return;
		remembered = true;
		startPosition = transform.localPosition;
	}

	/// <summary>Stops any scrolling and puts the panel back where the scene placed it.</summary>
	public void ResetPosition()
	{
		Remember();
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		currentMomentum = Vector3.zero;
		MoveRelative(startPosition - transform.localPosition);
	}

	/// <summary>Moves the panel's content by offset while its clip window stays where it is.</summary>
	internal void MoveRelative(Vector3 offset)
	{
		transform.localPosition += offset;
		UIPanel p = panel;
		if (p == null) return;
		Vector4 clip = p.clipRange;
		clip.x -= offset.x;
		clip.y -= offset.y;
		p.clipRange = clip;
	}

	/// <summary>A touch on the panel's content went down or up (sent by UICamera).</summary>
	internal void Press(bool down)
	{
		if (down)
		{
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
			currentMomentum = Vector3.zero;
			return;
		}
		if (!mDragStarted) return;
		mDragStarted = false;
		currentMomentum = Vector3.zero;
		if (onDragFinished != null) onDragFinished();
	}

	/// <summary>A touch on the panel's content moved by delta (sent by UICamera).</summary>
	internal void Drag(Vector2 delta)
	{
		Vector3 offset = Vector3.Scale(delta, scale);
		if (offset == Vector3.zero) return;
		mDragStarted = true;
		currentMomentum = offset;
		MoveRelative(offset);
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	float strength = 10f;
	public OnFinished onFinished;

	/// <summary>Springs the object (a draggable panel) to the local position pos; strength is how fast.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)Math.Exp(-strength * Time.deltaTime));
		bool done = (after - target).magnitude < 0.5f;
		if (done) after = target;
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		if (drag != null) drag.MoveRelative(after - before);
		else transform.localPosition = after;
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;

	public GameObject centeredObject { get; private set; }

	UIDraggablePanel mDrag;

	void OnEnable()
	{
		mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (mDrag != null) mDrag.onDragFinished += Recenter;
	}

	void OnDisable()
	{
		if (mDrag != null) mDrag.onDragFinished -= Recenter;
	}

	/// <summary>Springs the draggable panel above so that the child nearest the middle of its clip window sits in the middle.</summary>
	public void Recenter()
	{
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		UIPanel panel = drag != null ? drag.panel : null;
		if (panel == null) return;
		Transform dt = panel.cachedTransform;
		Vector4 clip = panel.clipRange;
		Vector3 center = dt.localPosition + new Vector3(clip.x, clip.y, 0f);
		if (dt.parent != null) center = dt.parent.TransformPoint(center);

		Transform closest = null;
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy) continue;
			float d = (child.position - center).sqrMagnitude;
			if (d < best) { best = d; closest = child; }
		}
		if (closest == null) { centeredObject = null; return; }

		Vector3 offset = dt.InverseTransformPoint(closest.position) - dt.InverseTransformPoint(center);
		if (drag.scale.x == 0f) offset.x = 0f;
		if (drag.scale.y == 0f) offset.y = 0f;
		if (drag.scale.z == 0f) offset.z = 0f;
		drag.currentMomentum = Vector3.zero;
		centeredObject = closest.gameObject;
		SpringPanel.Begin(drag.gameObject, dt.localPosition - offset, 8f).onFinished = onFinished;
	}
}
