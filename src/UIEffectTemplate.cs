/*
 * Holds the shared timing for effects that run over a fixed duration. While playing, LateUpdate
 * advances a timer by speed times frame time, clamped between zero and the duration. Subclasses
 * apply the current value in EffectUpdate. Init must be called first. Reaching either end stops
 * playback and calls the ended delegate.
 */
using UnityEngine;

// Base class that encapsulates every kind of effect that acts throughtout a fixed period of time (duration).
public abstract class UIEffectTemplate : MonoBehaviour
{
	public delegate void EffectEndedDelegate(bool a_bEffectPlayedForward);
	protected EffectEndedDelegate m_dEffectEndedDelegate;
	protected float m_fSpeed; 				// The current playing speed.
	protected float m_fTimer;				// Current elapsed time.
	protected float m_fDuration;			// Duration of the effect.
	protected bool m_bIsPlaying;			// Check if the effect is playing.
	
	protected gkInterpolate.EaseType m_eEasingType;
	protected gkInterpolate.EaseFunction m_dEasingFunction;
	
	protected abstract void EffectUpdate();
	
	public virtual float time
	{
		get { return m_fTimer; }
		set
		{
			// The value is clamped into the range from 0 to the duration (with duration 2, a value
			// of 3 gives 2) and applied at once, even when paused.
			m_fTimer = Mathf.Clamp(value, 0.0f, m_fDuration);

			EffectUpdate();  // Update manually.
		}
	}
	
	public virtual float duration
	{
		get { return m_fDuration; }
		set
		{
			// Negative durations are ignored, and the timer is pulled down so it never exceeds the
			// new duration.
			if(value >= 0.0f)
			{
				m_fDuration = value;
				m_fTimer = Mathf.Min(m_fTimer, value);
			}
		}
	}

	public bool isPlaying
	{
		get { return m_bIsPlaying; }
	}
	
	public gkInterpolate.EaseType easing
	{
		get { return m_eEasingType; }
		set 
		{ 
			m_eEasingType = value; 
			m_dEasingFunction = gkInterpolate.Ease(value);
		}
	}
	
	public bool isPlayingForward
	{
		get { return m_fSpeed > 0.0f; }
	}

	public EffectEndedDelegate effectEndedDelegate
	{
		get { return m_dEffectEndedDelegate; }
		set { m_dEffectEndedDelegate = value; }
	}

	public void Init()
	{
		InternalInit();
		EffectUpdate();
	}

	protected virtual void InternalInit()
	{
		m_dEffectEndedDelegate = null;
		
		m_fSpeed = 1.0f;
		m_fTimer = 0.0f;
		m_fDuration = 1.0f;
		m_bIsPlaying = false;

		m_dEasingFunction = gkInterpolate.Ease(m_eEasingType);
	}
	
	private void LateUpdate()
	{
		if(m_bIsPlaying)
		{
			// Order matters!! 
			EffectUpdate();     // 1-
			// Drawing before advancing means the frame after the timer reaches an end still
			// applies the end value; only then does TimerUpdate find the timer unchanged and stop.
			TimerUpdate();      // 2- Reasign the m_fTimer
		}
	}
	
	// Pause the effect.
	public virtual void Pause()
	{
		m_bIsPlaying = false;
	}
	
	public virtual void Play()
	{
		m_fSpeed = 1.0f;
		m_bIsPlaying = true;
	}
	
	public virtual void Restart()
	{
		// The current direction is kept: a backward effect returns to the duration, any other to
		// zero.
		if(m_fSpeed < 0.0f)
			m_fTimer = m_fDuration;
		else
			m_fTimer = 0.0f;
		
		m_bIsPlaying = true;
	}
	
	public virtual void ResetAndStop()
	{
		if(m_fSpeed < 0.0f)
			m_fTimer = m_fDuration;
		else
			m_fTimer = 0.0f;

		m_bIsPlaying = false;
		EffectUpdate();
	}
	
	// Miscelaneous functions.
	public virtual void PlayBackwards()
	{
		m_bIsPlaying = true;
		m_fSpeed = -1.0f;
	}
	
	protected virtual void TimerUpdate()
	{
		float fTimerBeforeUpdate = m_fTimer;

		m_fTimer = Mathf.Clamp(m_fTimer + (m_fSpeed * Time.deltaTime), 0.0f, m_fDuration);

		// An unchanged timer sitting at zero or at the duration means the clamp held it at an end;
		// for example, with duration 1, timer 1 and speed 1 the timer stays 1, so playback stops
		// and the delegate receives true.
		if(fTimerBeforeUpdate == m_fTimer)  // if the time if more than the duration of the animation, then stop and notice delegate.
		{
			if(m_fTimer == 0.0f || m_fTimer == m_fDuration)
			{
				m_bIsPlaying = false;

				if(m_dEffectEndedDelegate != null)
					m_dEffectEndedDelegate(m_fSpeed == 1.0f);
			}
		}
	}
}
