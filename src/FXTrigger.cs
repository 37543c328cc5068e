/*
 * Groups particle systems, trail renderers, legacy Animation components and Mecanim animators so
 * that one call starts, stops or resets them together. PlayFX starts everything at once, or hands
 * the animations and animator triggers to PlayDelayedAnim when animDelay is positive. StopFX halts
 * particles, trails and animations, ClearFX also wipes live particles and rewinds animations, and
 * FinishAnim queues an End clip after whatever is playing.
 */
using UnityEngine;
using System.Collections;

public class FXTrigger : MonoBehaviour {

    public ParticleSystem[] fxToTrigger;
    public TrailRenderer[] trails;
    public Animation[] animations;
    public float animDelay;
    public Animator[] mecanimAnimators;
    public string mecanimGoTrigger;
    public string mecanimResetTrigger;

    public void PlayFX()
    {
        
        if (fxToTrigger.Length > 0)
        {
            for (int i = 0; i < fxToTrigger.Length; i++)
            {
                fxToTrigger[i].Play(true);
            }
        }
        if (trails.Length > 0)
        {
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].enabled = true;
            }
        }
        // With a zero delay the animations start now, a positive delay hands them to
        // PlayDelayedAnim, and a negative one starts neither branch.
        if (animations.Length > 0 && animDelay == 0)
        {
            for (int i = 0; i < animations.Length; i++)
            {
                animations[i].Play();
            }
        }
        else if (animations.Length > 0 && animDelay > 0)
        {
            StartCoroutine(PlayDelayedAnim());
        }
        if (mecanimAnimators.Length > 0 && animDelay == 0)
        {
            for (int i = 0; i < mecanimAnimators.Length; i++)
            {
                mecanimAnimators[i].SetTrigger(mecanimGoTrigger);
            }
        }
        else if (mecanimAnimators.Length > 0 && animDelay > 0 && animations.Length == 0)
        {
            // Only needed when there are no legacy animations, since the coroutine started for
            // them also sets these triggers; starting it here too would fire each trigger twice.
            StartCoroutine(PlayDelayedAnim());
        }

    }

    IEnumerator PlayDelayedAnim()
    {
        Debug.Log("Yielding before Playing");
        // WaitForSeconds counts scaled time, so a time scale of zero postpones the animations
        // indefinitely.
        yield return new WaitForSeconds(animDelay);
        for (int i = 0; i < animations.Length; i++)
        {
            animations[i].Play();
        }
        for (int i = 0; i < mecanimAnimators.Length; i++)
        {
            mecanimAnimators[i].SetTrigger(mecanimGoTrigger);
        }
    }

    public void StopFX()
    {

        if (fxToTrigger.Length > 0)
        {
            for (int i = 0; i < fxToTrigger.Length; i++)
            {
                fxToTrigger[i].Stop(true);
            }
        }
        if (trails.Length > 0)
        {
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].enabled = false;
            }
        }
        // Mecanim animators and their triggers are left untouched here.
        if (animations.Length > 0)
        {
            for (int i = 0; i < animations.Length; i++)
            {
                animations[i].Stop();
            }
        }
    }

    public void ClearFX()
    {
        if (fxToTrigger.Length > 0)
        {
            for (int i = 0; i < fxToTrigger.Length; i++)
            {
                fxToTrigger[i].Stop(true);
                // Stop alone lets existing particles live out their lifetime; Clear removes them
                // at once.
                fxToTrigger[i].Clear();
            }

        }
        if (animations.Length > 0)
        {
            for (int i = 0; i < animations.Length; i++)
            {
                animations[i].Rewind();
            }
        }

    }

    public void FinishAnim()
    {
        for (int i = 0; i < animations.Length; i++)
        {
            animations[i].PlayQueued("End");
        }
    }

}
