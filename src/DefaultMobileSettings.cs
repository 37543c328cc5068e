/*
 * At startup, targets 60 frames per second and keeps the screen from sleeping.
 */
using UnityEngine;

public class DefaultMobileSettings : MonoBehaviour {
    void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
