using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The full-screen fade over the game. Fade runs the fade's alpha from one value to another over a
/// duration after a delay, then calls onComplete; Transition waits on that callback to change
/// state while the screen is covered.
/// </summary>
public class ScreenFade : MonoBehaviour
{
	private static ScreenFade _instance;

	public static Color color = new Color(1, 1, 1, 0);

	public static float Alpha
	{
		get { return color.a; }
	}

	private static ScreenFade Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("ScreenFade");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<ScreenFade>();
			}
			return _instance;
		}
	}

	public static void ChangeColor(Color newColor, bool keepAlpha = false)
	{
		float alpha = color.a;
		color = newColor;
		if (keepAlpha)
		{
			color.a = alpha;
		}
	}

	public static void Fade(Color fadeColor, float from, float to, float duration)
	{
		ChangeColor(fadeColor, false);
		Fade(from, to, duration, 0f);
	}

	public static void Fade(float from, float to, float duration, float delay, bool realTime = false, Action onStart = null, Action onUpdate = null, Action onComplete = null)
	{
		Instance.StopAllCoroutines();
		Instance.StartCoroutine(Instance.FadeRoutine(from, to, duration, delay, realTime, onStart, onUpdate, onComplete));
	}

	private IEnumerator FadeRoutine(float from, float to, float duration, float delay, bool realTime, Action onStart, Action onUpdate, Action onComplete)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		if (onStart != null)
		{
			onStart();
		}

		float elapsed = 0f;
		while (elapsed < duration)
		{
			color.a = Mathf.Lerp(from, to, elapsed / duration);
			if (onUpdate != null)
			{
				onUpdate();
			}
			yield return null;
			elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		}
		color.a = to;

		if (onComplete != null)
		{
			onComplete();
		}
	}
}
