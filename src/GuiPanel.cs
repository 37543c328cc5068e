using System.Collections;
using UnityEngine;

public enum Visibility
{
	Hidden,
	Shown
}

public enum TweenDirection
{
	None,
	Forward,
	Reverse
}

/// <summary>
/// A screen panel that GuiManager shows and hides. Initialize hides it once; IsActive shows or
/// hides its object and calls OnShown or OnHidden; IsInteractive switches its colliders. Tween
/// plays the panel's child tweens of one tween group, forward to show and in reverse to hide, and a
/// hidden panel is switched off once its hide tweens end.
/// </summary>
public class GuiPanel : MonoBehaviour
{
	public int index;
	public string group;

	[HideInInspector]
	public bool isShown;

	private bool _initialized;
	private Coroutine _hiding;

	public void Initialize()
	{
		if (_initialized)
		{
			return;
		}
		_initialized = true;
		gameObject.SetActive(false);
	}

	public bool IsActive
	{
		get
		{
			return isShown && gameObject.activeSelf;
		}
		set
		{
			_initialized = true;
			if (_hiding != null)
			{
				StopCoroutine(_hiding);
				_hiding = null;
			}
			isShown = value;
			gameObject.SetActive(value);
			if (value)
			{
				OnShown();
			}
			else
			{
				OnHidden();
			}
		}
	}

	public bool IsInteractive
	{
		get
		{
			foreach (Collider c in GetComponentsInChildren<Collider>(true))
			{
				if (c.enabled)
				{
					return true;
				}
			}
			return false;
		}
		set
		{
			foreach (Collider c in GetComponentsInChildren<Collider>(true))
			{
				c.enabled = value;
			}
		}
	}

	protected virtual void OnShown()
	{
	}

	protected virtual void OnHidden()
	{
	}

	public void Tween(int tweenGroup, Visibility visibility, TweenDirection direction)
	{
		bool forward = direction == TweenDirection.None ? visibility == Visibility.Shown : direction == TweenDirection.Forward;
		float longest = 0f;
		foreach (UITweener tweener in GetComponentsInChildren<UITweener>(true))
		{
			if (tweener.tweenGroup != tweenGroup)
			{
				continue;
			}
			tweener.Play(forward);
			longest = Mathf.Max(longest, tweener.duration);
		}

		if (visibility == Visibility.Hidden && gameObject.activeInHierarchy)
		{
			_hiding = StartCoroutine(HideAfter(longest));
		}
	}

	private IEnumerator HideAfter(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		_hiding = null;
		IsActive = false;
	}

	public void Fade(float from, float to, float duration, float delay)
	{
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(FadeRoutine(from, to, duration, delay));
		}
	}

	private IEnumerator FadeRoutine(float from, float to, float duration, float delay)
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		SetAlpha(widgets, from);
		yield return new WaitForSeconds(delay);
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			SetAlpha(widgets, Mathf.Lerp(from, to, t / duration));
			yield return null;
		}
		SetAlpha(widgets, to);
	}

	private static void SetAlpha(UIWidget[] widgets, float alpha)
	{
		foreach (UIWidget widget in widgets)
		{
			widget.alpha = alpha;
		}
	}
}
