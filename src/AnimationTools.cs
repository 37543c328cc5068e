/*
 * Static helpers that apply one setting to every AnimationState of an Animation. Rewind moves each
 * state to time 0 at speed 1, and Pause sets speed 0 but keeps the time. Resume and SetSpeed
 * overwrite any speed a state had before.
 */
using UnityEngine;

public class AnimationTools
{
	public static void Rewind(Animation animation)
	{
        foreach (AnimationState state in animation)
        {
            state.time = 0;
            state.speed = 1;
        }
	}

    public static void Pause(Animation animation)
    {
        foreach (AnimationState state in animation)
        {
            state.speed = 0;
        }
    }

    public static void Resume(Animation animation)
    {
        foreach (AnimationState state in animation)
        {
            state.speed = 1;
        }
    }

    public static void SetSpeed(Animation animation, float speed)
    {
        foreach (AnimationState state in animation)
        {
            state.speed = speed;
        }
    }
}
