/*
 * Relays clicks on the resume, restart and home buttons to matching events for the owner to
 * handle. The handlers are attached once in Start and are never removed in this class, so the
 * events keep firing for as long as the object exists.
 */
using System;

public class PausePanel : GuiPanel

{
    public GuiButton resumeButton;
    public GuiButton restartButton;
    public GuiButton homeButton;

    public event Action OnResumeClick;
    public event Action OnRestartClick;
    public event Action OnHomeClick;

    void Start()
    {
        resumeButton.OnClicked += HandleResumeButtonOnClicked;
        restartButton.OnClicked += HandleRestartButtonOnClicked;
        homeButton.OnClicked += HandleHomeButtonOnClicked;
    }

    // The user clicked the HOME button
    private void HandleHomeButtonOnClicked(GuiButton obj)
    {
        if (OnHomeClick != null)
            OnHomeClick();
    }

    // The user clicked the RESTART button
    private void HandleRestartButtonOnClicked(GuiButton obj)
    {
        if (OnRestartClick != null)
            OnRestartClick();
    }

    // The user clicked the RESUME button
    private void HandleResumeButtonOnClicked(GuiButton obj)
    {
        if (OnResumeClick != null)
            OnResumeClick();
    }
}
