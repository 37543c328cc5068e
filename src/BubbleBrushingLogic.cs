/*
 * Runs the bubble brushing screen as one state of a state machine. On entry it stops the main-menu
 * music if music is on, swaps the background panel for the brushing and watch panels, and
 * subscribes to events from the brushing control, the shared button bar, the pause menu and the
 * celebration panel. On exit it reverses the panels and removes every subscription. Two flags
 * coordinate the button bar with a progress display, so that the Pause button (plus Skip in debug
 * builds) appears 3.5 seconds after the timer starts, unless progress is being shown. The skip,
 * okay and home handlers leave the state through Transition, and the selected character chooses
 * the next state.
 */
using UnityEngine;

public class BubbleBrushingLogic : StateBase
{
    public BubbleBrushPanel brushingPanel;
    public BubbleBrushControl bubbleStuff;
    public BubbleBrushPanel_Celeb celebPanel;
    public BackgroundPanel backPanel;
    public WatchHandler watchPanel;
    public PausePanel pauseMenu;

    public string backButtonSFX;
    public string skipButtonSFX;
    public string pauseButtonSFX;
    public string resumeButtonSFX;

    /// <summary>
    /// Set by HandleOnProgressShown and cleared by HandleOnProgressHidden; while true, the button
    /// bar is kept empty.
    /// </summary>
    bool _isShowingProgress = false;
    /// <summary>
    /// Records that the timer has started and the button bar is due, so that a deferred show can be
    /// replayed once progress is hidden.
    /// </summary>
    bool _isShowingButtons = false;

    /// <summary>
    /// OnStartTimer and the other listeners are attached before bubbleStuff.Init, so events that
    /// Init raises reach these handlers; OnStartTimer is removed in UnhookListeners with the rest.
    /// </summary>
    protected override void Init()
    {
        if (Data.Persistent.isMusicPlaying && AudioController.IsPlaying("Main Menu"))
        {
            AudioController.Stop("Main Menu", 1f);
        }

        base.Init();
        _isShowingButtons = false;
        _isShowingProgress = false;

        GuiManager.HidePanel(backPanel);
        GuiManager.ShowPanel(brushingPanel);
        GuiManager.ShowPanel(watchPanel);
        ResetWatchPanelLocation();
        // All three slots start empty, and the buttons appear only once WaitBeforeShowingButtonBar
        // runs.
        Singleton<ButtonBar>.Instance.SetButtons(null, null, null);
        bubbleStuff.OnStartTimer += HandleOnStartTimer;
        Singleton<ButtonBar>.Instance.SetButtonsActive(true);
        HookListeners();
        bubbleStuff.Init();
    }
    /// <summary>
    /// If the timer started while progress was shown, showing the buttons was skipped; replaying
    /// HandleOnStartTimer shows them now.
    /// </summary>
    void HandleOnProgressHidden()
    {
        _isShowingProgress = false;
        if (_isShowingButtons)
            HandleOnStartTimer();
    }

    void HandleOnProgressShown()
    {
        _isShowingProgress = true;
        Singleton<ButtonBar>.Instance.SetButtons(null, null, null);
    }

    /// <summary>
    /// The button show is deferred while progress is shown, but _isShowingButtons is kept so
    /// HandleOnProgressHidden can catch up.
    /// </summary>
    void HandleOnStartTimer()
    {
        _isShowingButtons = true;
        if (!_isShowingProgress)
            StartCoroutine(WaitBeforeShowingButtonBar());
    }

    /// <summary>
    /// Debug builds add a Skip button next to Pause; release builds get Pause alone.
    /// </summary>
    System.Collections.IEnumerator WaitBeforeShowingButtonBar()
    {
        yield return new WaitForSeconds(3.5f);
        if (!Debug.isDebugBuild)
        {
            Singleton<ButtonBar>.Instance.SetButtonsActive(true);
            Singleton<ButtonBar>.Instance.SetButtons("Pause", null, null);
        }
        else
        {
            Singleton<ButtonBar>.Instance.SetButtonsActive(true);
            Singleton<ButtonBar>.Instance.SetButtons("Pause", "Skip", null);
        }
    }

    protected override void DeInit()
    {
        GuiManager.ShowPanel(backPanel);
        GuiManager.HidePanel(brushingPanel);
        GuiManager.HidePanel(watchPanel);
        GuiManager.HidePanel(pauseMenu);

        UnhookListeners();
        base.DeInit();
        bubbleStuff.DeInit();
    }

    /// <summary>
    /// Clears the x that HandleMoveClockLeft and HandleMoveClockRight write into the exit tween's
    /// start, so the panel's exit tween begins from x 0 again; also hooked to OnResetClock.
    /// </summary>
    void ResetWatchPanelLocation()
    {
        brushingPanel.exitTween.from.x = 0;
        brushingPanel.exitTween.Reset();
    }

    void HandleOnTimerComplete()
    {
        Singleton<ButtonBar>.Instance.SetButtons(null, null, null);
    }

    void HandleOnBackButtonClicked()
    {
        AudioController.Play(backButtonSFX);
        fsm.GoToPreviousState();
    }

    /// <summary>
    /// Both branches are ignored while the pause menu is shown. During the firework show, skip ends
    /// the show and moves to the next state. Otherwise it leaves only the Skip slot and skips the
    /// brushing. The skip sound plays in every case.
    /// </summary>
    void HandleOnSkipButtonClicked()
    {

        if (bubbleStuff.fireWorkShow.showOff && pauseMenu.isShown == false)
        {
            bubbleStuff.EndTheShow();
            // INCREDIBLES goes to a character reward preview, and every other character goes to
            // the celebration state.
            switch (Data.Runtime.currentBrusher.selectedCharacter)
            {
                case Character.INCREDIBLES:
                    Transition.says.Go(AppStates.CharacterPreviewReward);
                    break;
                default:
                    Transition.says.Go(AppStates.Celebrate);
                    break;
            }
        }
        else if (bubbleStuff.fireWorkShow.showOff == false && pauseMenu.isShown == false)
        {
            Singleton<ButtonBar>.Instance.SetButtons(null, "Skip", null);
            bubbleStuff.SkipBrushing();
        }
        AudioController.Play(skipButtonSFX);
    }

    /// <summary>
    /// The guard keeps a second press from pausing again. The cleared buttons are restored by
    /// HandleOnResumeClicked.
    /// </summary>
    void HandleOnPauseButtonClicked()
    {
        if (pauseMenu.isShown == false)
        {
            Singleton<ButtonBar>.Instance.SetButtons(null, null, null);
            bubbleStuff.PauseAnim();
            AudioController.Play(pauseButtonSFX);
            GuiManager.ShowPanel(pauseMenu, 1);
        }
    }

    /// <summary>
    /// Unity calls this on focus changes. Regaining focus resumes only when the pause menu is
    /// closed, so a pause the user chose is kept.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (!pauseMenu.isShown)
                bubbleStuff.ResumeAnim();
        }
        else
        {
            bubbleStuff.PauseAnim();
        }
    }

    void HandleOnHomeClicked(GuiButton button)
    {
        GuiManager.HidePanel(pauseMenu);
        bubbleStuff.ResumeAnim();
        AudioController.Play(backButtonSFX);
        Transition.says.Go(AppStates.Home);
    }

    /// <summary>
    /// Audio is stopped at once, and the coroutine then removes the remaining audio objects before
    /// restarting.
    /// </summary>
    void HandleOnRestartClicked(GuiButton button)
    {
        AudioController.StopAll();
        StartCoroutine(ClearAudioForRestart());
    }

    /// <summary>
    /// Waits a frame after StopAll, destroys every audio object still reported as playing, waits
    /// one more frame, and only then hides the menu and restarts the brushing.
    /// </summary>
    System.Collections.IEnumerator ClearAudioForRestart()
    {
        yield return new WaitForEndOfFrame();
        var audioToKill = AudioController.GetPlayingAudioObjects(true);
        for (int i = 0; i < audioToKill.Length; i++)
        {
            audioToKill[i].DestroyAudioObject();
        }
        yield return new WaitForEndOfFrame();
        GuiManager.HidePanel(pauseMenu);
        bubbleStuff.RestartThis();
        AudioController.Play(backButtonSFX);
    }

    /// <summary>
    /// Restores the same button set that WaitBeforeShowingButtonBar shows, depending on the build
    /// type.
    /// </summary>
    void HandleOnResumeClicked(GuiButton button)
    {
        GuiManager.HidePanel(pauseMenu);
        AudioController.Play(resumeButtonSFX);
        bubbleStuff.ResumeAnim();

        if (!Debug.isDebugBuild)
        {
            Singleton<ButtonBar>.Instance.SetButtons("Pause", null, null);
        }
        else
        {
            Singleton<ButtonBar>.Instance.SetButtons("Pause", "Skip", null);
        }
    }

    void HandleOnBrushingComplete()
    {
        GuiManager.HidePanel(watchPanel, 2);
    }

    void HandleOnShowCelebPanel()
    {
        GuiManager.ShowPanel(celebPanel, 10);
    }

    /// <summary>
    /// Uses the same character branch as the firework skip in HandleOnSkipButtonClicked.
    /// </summary>
    void HandleOkayButtonClicked(GuiButton button)
    {
        GuiManager.HidePanel(celebPanel);
        switch (Data.Runtime.currentBrusher.selectedCharacter)
        {
            case Character.INCREDIBLES:
                Transition.says.Go(AppStates.CharacterPreviewReward);
                break;
            default:
                Transition.says.Go(AppStates.Celebrate);
                break;
        }
    }

    /// <summary>
    /// Stores the left reference's local x as the exit tween's start, so the exit animates from
    /// where the clock will sit. The watch panel then moves to the reference's world position over
    /// 2 seconds.
    /// </summary>
    void HandleMoveClockLeft()
    {
        brushingPanel.exitTween.from.x = brushingPanel.posRefLeft.localPosition.x;
        iTween.MoveTo(watchPanel.gameObject, brushingPanel.posRefLeft.position, 2f);
    }

    void HandleMoveClockRight()
    {
        brushingPanel.exitTween.from.x = brushingPanel.posRefRight.localPosition.x;
        iTween.MoveTo(watchPanel.gameObject, brushingPanel.posRefRight.position, 2f);
    }

    /// <summary>
    /// Each subscription here has a matching removal in UnhookListeners. Adding one without its
    /// removal would stack duplicate handlers each time the state is entered again.
    /// </summary>
    void HookListeners()
    {
        bubbleStuff.OnTimerComplete += HandleOnTimerComplete;
        bubbleStuff.OnBrushingComplete += HandleOnBrushingComplete;
        bubbleStuff.OnShowCelebPanel += HandleOnShowCelebPanel;
        bubbleStuff.OnMoveClockLeft += HandleMoveClockLeft;
        bubbleStuff.OnMoveClockRight += HandleMoveClockRight;
        bubbleStuff.OnResetClock += ResetWatchPanelLocation;

        Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleOnBackButtonClicked;
        Singleton<ButtonBar>.Instance.OnSkipButtonClicked += HandleOnSkipButtonClicked;
        Singleton<ButtonBar>.Instance.OnPauseButtonClicked += HandleOnPauseButtonClicked;

        pauseMenu.homeButton.OnClicked += HandleOnHomeClicked;
        pauseMenu.restartButton.OnClicked += HandleOnRestartClicked;
        pauseMenu.resumeButton.OnClicked += HandleOnResumeClicked;

        celebPanel.okayButton.OnClicked += HandleOkayButtonClicked;
    }

    void UnhookListeners()
    {
        bubbleStuff.OnStartTimer -= HandleOnStartTimer;
        bubbleStuff.OnTimerComplete -= HandleOnTimerComplete;
        bubbleStuff.OnBrushingComplete -= HandleOnBrushingComplete;
        bubbleStuff.OnShowCelebPanel -= HandleOnShowCelebPanel;
        bubbleStuff.OnMoveClockLeft -= HandleMoveClockLeft;
        bubbleStuff.OnMoveClockRight -= HandleMoveClockRight;
        bubbleStuff.OnResetClock -= ResetWatchPanelLocation;

        Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleOnBackButtonClicked;
        Singleton<ButtonBar>.Instance.OnSkipButtonClicked -= HandleOnSkipButtonClicked;
        Singleton<ButtonBar>.Instance.OnPauseButtonClicked -= HandleOnPauseButtonClicked;

        pauseMenu.homeButton.OnClicked -= HandleOnHomeClicked;
        pauseMenu.restartButton.OnClicked -= HandleOnRestartClicked;
        pauseMenu.resumeButton.OnClicked -= HandleOnResumeClicked;

        celebPanel.okayButton.OnClicked -= HandleOkayButtonClicked;
    }
}
