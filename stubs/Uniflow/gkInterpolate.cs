// Stand-in for the gallery asset's gkInterpolate: the easing functions the UIEffect classes ease their values with.
using UnityEngine;

public static class gkInterpolate
{
	/// <summary>Linear is the value of an easing that was never set.</summary>
	public enum EaseType { Linear, EaseOutSine, EaseOutCirc }

	/// <summary>The value after elapsedTime of duration when easing from start by distance.</summary>
	public delegate float EaseFunction(float start, float distance, float elapsedTime, float duration);

	public static EaseFunction Ease(EaseType type)
	{
		switch (type)
		{
			case EaseType.EaseOutSine: return EaseOutSine;
			case EaseType.EaseOutCirc: return EaseOutCirc;
			default: return Linear;
		}
	}

	// The share of the duration gone by, from 0 to 1; a zero duration is already over.
	static float Progress(float elapsedTime, float duration) { return duration <= 0f ? 1f : Mathf.Clamp01(elapsedTime / duration); }

	static float Linear(float start, float distance, float elapsedTime, float duration) { return start + distance * Progress(elapsedTime, duration); }

	static float EaseOutSine(float start, float distance, float elapsedTime, float duration) { return start + distance * Mathf.Sin(Progress(elapsedTime, duration) * Mathf.PI * 0.5f); }

	// A quarter circle: fast at first, flat at the end.
	static float EaseOutCirc(float start, float distance, float elapsedTime, float duration)
	{
		float t = Progress(elapsedTime, duration) - 1f;
		return start + distance * Mathf.Sqrt(1f - t * t);
	}
}
