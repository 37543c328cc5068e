/*
 * Shows three choices, rate the app, report a problem or cancel, and turns each button release
 * into a parameterless event for whatever owns the panel. Start wires the button handlers once.
 * OnShown re-enables each button's box collider every time the panel appears, so the buttons take
 * touches even if their colliders were turned off while the panel was hidden. The panel itself
 * only relays presses and keeps no state of its own.
 */
using System;
using ALVOVIA.Platforms.SwrveManager;
using UnityEngine;

public class RateAppPanel : GuiPanel
{
    /// <summary>
    /// Raised with no arguments, so subscribers decide what rating, reporting or cancelling means.
    /// </summary>
    public event Action                 OnRateAppPressed;
    public event Action                 OnReportProblemPressed;
    public event Action                 OnCancelPressed;
    
    [SerializeField]
    private GuiButton                   rateAppButton;

    [SerializeField]
    private GuiButton                   reportProblemButton;

    [SerializeField]
    private GuiButton                   cancelButton;

    // Use this for initialization
    private void Start()
    {
        rateAppButton.OnReleased += HandleOnRateAppPressed;
        reportProblemButton.OnReleased += HandleOnReportProblemPressed;
        cancelButton.OnReleased += HandleOnCancelPressed;

        // A button without a BoxCollider is skipped rather than failing; with one, the collider is
        // forced on so the very first showing already accepts input.
        var tempCollider = rateAppButton.gameObject.GetComponent<BoxCollider>();
        if (tempCollider != null)
        {
            tempCollider.enabled = true;
        }

        tempCollider = reportProblemButton.gameObject.GetComponent<BoxCollider>();
        if (tempCollider != null)
        {
            tempCollider.enabled = true;
        }

        tempCollider = cancelButton.gameObject.GetComponent<BoxCollider>();
        if (tempCollider != null)
        {
            tempCollider.enabled = true;
        }
    }

    protected override void OnShown()
    {
        var tempCollider = rateAppButton.gameObject.GetComponent<BoxCollider>();
        if (tempCollider != null)
        {
            tempCollider.enabled = true;
        }

        tempCollider = reportProblemButton.gameObject.GetComponent<BoxCollider>();
        if (tempCollider != null)
        {
            tempCollider.enabled = true;
        }

        tempCollider = cancelButton.gameObject.GetComponent<BoxCollider>();
        if (tempCollider != null)
        {
            tempCollider.enabled = true;
        }
    }

    protected override void OnHidden()
    {
    }

    /// <summary>
    /// The pressed button argument is ignored, and the null check means a release with no
    /// subscribers does nothing instead of throwing.
    /// </summary>
    private void HandleOnRateAppPressed(GuiButton obj)
    {
        if (OnRateAppPressed != null)
        {
            OnRateAppPressed();
        }
    }

    private void HandleOnReportProblemPressed(GuiButton obj)
    {
        if (OnReportProblemPressed != null)
        {
            OnReportProblemPressed();
        }
    }

    private void HandleOnCancelPressed(GuiButton obj)
    {
        if (OnCancelPressed != null)
        {
            OnCancelPressed();
        }
    }
}
