/*
 * Raises OnComplete exactly once, about 0.3 seconds after Start.
 */
using System;
using ALVOVIA.Platforms.SwrveManager;
using UnityEngine;

public class TitleScreenPanel : GuiPanel
{
    public event Action OnComplete;

    private float _timeShown;
    private float _holdTime = 0.3f;

    public void Start()
    {
        _timeShown = Time.time;
    }

    public void Update()
    {
        if(_timeShown + _holdTime < Time.time)
        {
            // Adding 0.3 to float.MaxValue still rounds to float.MaxValue, which is never below
            // Time.time, so the event cannot fire again.
            _timeShown = float.MaxValue;

            if (OnComplete != null)
            {
                OnComplete();
            }
        }
    }
}
