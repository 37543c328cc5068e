/*
 * Panel that turns clicks on its done, morning and evening buttons into the OnDoneEdit,
 * OnChangeMorning and OnChangeEvening events for whatever code owns it. Button listeners are
 * attached when the panel is shown and removed when it is hidden, so clicks reach these events
 * only while it is visible. The labels, sprite and display objects are public fields that other
 * code fills in.
 */
using System;
using UnityEngine;

public class EditDayDisplayPanel : GuiPanel
{
    public UISprite achieveToShow;
    public UILabel achieveName;
    public UILabel achieveDescript;

    public UILabel editMorningLabel;
    public UILabel editMorningResult;
    public UILabel editEveLabel;
    public UILabel editEveResult;

    public GuiButton doneButton;
    public GuiButton morningButton;
    public GuiButton eveningButton;
    
    public GameObject achieveDisplay;
    public GameObject noAchieveDisplay;
    
    public event Action OnDoneEdit;

    protected override void OnShown()
    {
        HookListener();
    }

    protected override void OnHidden()
    {
        UnHookListener();
    }

    void HandleDoneClicked(GuiButton obj)
    {
        if (OnDoneEdit != null)
            OnDoneEdit();
    }

    void HandleMorningClicked(GuiButton obj)
    {
        if (OnChangeMorning != null)
            OnChangeMorning();
    }

    void HandleEveningClicked(GuiButton obj)
    {
        if (OnChangeEvening != null)
            OnChangeEvening();
    }

    public event Action OnChangeMorning;
    public event Action OnChangeEvening;

    /// <summary>
    /// Must stay paired with UnHookListener, because hooking twice without unhooking subscribes
    /// each handler twice and one click then raises its event twice.
    /// </summary>
    void HookListener()
    {
        doneButton.OnClicked += HandleDoneClicked;
        morningButton.OnClicked += HandleMorningClicked;
        eveningButton.OnClicked += HandleEveningClicked;
    }

    void UnHookListener()
    {
        doneButton.OnClicked -= HandleDoneClicked;
        morningButton.OnClicked -= HandleMorningClicked;
        eveningButton.OnClicked -= HandleEveningClicked;
    }
}
