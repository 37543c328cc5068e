using System;
using UnityEngine;

public class CharAnimationEvents : MonoBehaviour
{
	public FXTrigger[] charFx;

	private bool hasEnded;

	public event Action OnComplete;
	public event Action<string, Transform> OnPlaySound;
	public event Action<string> OnStopSound;

	public void StartFx(int which)
	{
		charFx[which].PlayFX();
	}

	public void EndFx(int which)
	{
		charFx[which].StopFX();
	}

	/// <summary>
	/// Call this function from an animation event in unity to play a sound
	/// </summary>
	/// <param name="which">The ID of the sound in AudioController</param>
	public void PlaySound(string which)
	{
		if (OnPlaySound != null)
		{
			OnPlaySound(which, this.transform);
		}
	}

	public void StopSound(string which)
	{
		if (OnStopSound != null)
		{
			OnStopSound(which);
		}
	}

	/// <summary>
	/// Call this function from an animation event to signal the end of the intro
	/// </summary>
	public void OnFinishedIntro()
	{
		if (!hasEnded)
		{
			hasEnded = true;
			if (OnComplete != null)
			{
				OnComplete();
			}
		}
	}
}
