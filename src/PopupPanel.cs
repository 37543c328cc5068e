/*
 * Generic dialog that forwards clicks on its OK, Cancel and single buttons to OnOkClick,
 * OnCancelClick and OnSingleButtonClick. Callers call Init to attach the handlers and DeInit to
 * detach them. Any button left unassigned is skipped, so the same class serves both two-button and
 * one-button layouts. ClearActions drops every subscriber, so a reused popup does not run
 * callbacks left over from its previous message.
 */
using System;

public class PopupPanel : GuiPanel
{
    public GuiButton OkButton;
    public GuiButton CancelButton;
    public GuiButton SingleButton;

    public UILabel OkLabel;
    public UILabel CancelLabel;
    public UILabel messageLabel;
    public UILabel SingleButtonLabel;

    public event Action OnOkClick;
    public event Action OnCancelClick;
    public event Action OnSingleButtonClick;
    
    /// <summary>
    /// Calling Init twice without DeInit in between subscribes each handler twice, so one click
    /// would raise its event twice.
    /// </summary>
    public void Init()
    {
        if (OkButton != null)
            OkButton.OnClicked += HandleOkButtonOnClicked;


        if (CancelButton != null)
            CancelButton.OnClicked += HandleCancelButtonOnClicked;


        if (SingleButton != null)
            SingleButton.OnClicked += HandleSingleButton;

    }
    
    public void DeInit()
    {
        if (OkButton != null)
            OkButton.OnClicked -= HandleOkButtonOnClicked;


        if (CancelButton != null)
            CancelButton.OnClicked -= HandleCancelButtonOnClicked;

        if (SingleButton != null)
            SingleButton.OnClicked -= HandleSingleButton;
    }
    
    public void ClearActions()
    {
        OnOkClick = null;
        OnCancelClick = null;
        OnSingleButtonClick = null;
    }



    private void HandleSingleButton(GuiButton obj)
    {
        UnityEngine.Debug.Log("HandleSingleButton");
        if (OnSingleButtonClick != null)
            OnSingleButtonClick();
    }

    private void HandleCancelButtonOnClicked(GuiButton obj)
    {
        UnityEngine.Debug.Log("HandleCancelButtonOnClicked");
        if (OnCancelClick != null)
            OnCancelClick();
    }

    private void HandleOkButtonOnClicked(GuiButton obj)
    {
        UnityEngine.Debug.Log("HandleOkButtonOnClicked");
        if (OnOkClick != null)
            OnOkClick();
    }


}
