/*
 * A notice with a single okay button whose release raises OnOkayPressed. Its box collider is
 * re-enabled on start and on every showing, so the button always accepts touches.
 */
using System;
using UnityEngine;

public class WhatsNewPanel : GuiPanel
{
    public event Action OnOkayPressed;
    
    [SerializeField]
    private GuiButton okayButton;

    // Use this for initialization
    private void Start()
    {
        okayButton.OnReleased += HandleOnOkayPressed;

        var tempCollider = okayButton.gameObject.GetComponent<BoxCollider>();
        if (tempCollider != null)
        {
            tempCollider.enabled = true;
        }
    }

    protected override void OnShown()
    {
        var tempCollider = okayButton.gameObject.GetComponent<BoxCollider>();
        if (tempCollider != null)
        {
            tempCollider.enabled = true;
        }
    }

    protected override void OnHidden()
    {
    }

    /// <summary>
    /// The button argument is ignored, and with no subscribers nothing happens.
    /// </summary>
    private void HandleOnOkayPressed(GuiButton obj)
    {
        if (OnOkayPressed != null)
        {
            OnOkayPressed();
        }
    }
}
