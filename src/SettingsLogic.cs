/*
 * Drives the settings screen as an app state: on entry it shows either the parent gate panel or,
 * when parent mode is already on, the settings panel itself. It wires the panel, gate and
 * back-button events to handlers, and DeInit unwires each of them again. Toggle handlers flip
 * persisted flags and refresh the panel. Link handlers check reachability, confirm in a popup,
 * open a localized web page, and re-enable the buttons after two seconds. Video handlers enable
 * one of three players, which report back through shared handlers that restore music and the UI.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.Video;

public class SettingsLogic : StateBase
{
    public SettingsPanel settingsPanel;

    public AgeGatePanel gatePanel;

    public string settingItemSFX;

    public string backButtonSFX;

    public VideoPlayer VideoA;

    public VideoPlayer VideoB;

    public VideoPlayer VideoC;

    public VideoSkip VideoSkip;

    public GameObject VideoCameraObj;

    public GameObject DownloadingIcon;

    /// <summary>
    /// The sub-panel currently shown in place of the main panel, or null when the main panel is
    /// showing; the back button uses this to choose between closing a sub-panel and leaving the
    /// state.
    /// </summary>
    private GameObject m_activeSubPanel;

    /// <summary>
    /// Stopped in DeInit when non-null so it cannot keep running after the state exits.
    /// </summary>
    private IEnumerator _startVideoCoroutine;

    /// <summary>
    /// Persisted in PlayerPrefs as invariant-culture "yyyy-MM-dd HH:mm:ss" text, so milliseconds
    /// are lost on a round trip and reading back gives whole seconds.
    /// </summary>
    public static DateTime ModeTime
    {
        get
        {
            string format = "yyyy-MM-dd HH:mm:ss";
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;
            DateTime result = DateTime.Now;
            try
            {
                // With no stored key, the default is the current time in the same format, so
                // parsing succeeds and returns now truncated to the second.
                return DateTime.ParseExact(PlayerPrefs.GetString("PARENT_MODE_ENTERED", DateTime.Now.ToString(format, invariantCulture)), format, invariantCulture);
            }
            catch
            {
                // On a parse failure the error is logged and the getter returns the time captured
                // at its start.
                Debug.LogError("Error parsing time");
            }
            return result;
        }
        set
        {
            string format = "yyyy-MM-dd HH:mm:ss";
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;
            PlayerPrefs.SetString("PARENT_MODE_ENTERED", value.ToString(format, invariantCulture));
        }
    }

    /// <summary>
    /// Stored as 1 or 0; any positive stored value reads back as true.
    /// </summary>
    public static bool DidEnterSettings
    {
        get
        {
            return PlayerPrefs.GetInt("ENTERED_SETINGS", 0) > 0;
        }
        set
        {
            PlayerPrefs.SetInt("ENTERED_SETINGS", value ? 1 : 0);
        }
    }

    /// <summary>
    /// Subscribes all three players to the same three handlers once per component lifetime, not on
    /// every state entry. The handlers do not check which player raised the event.
    /// </summary>
    protected void Start()
    {
        VideoA.loopPointReached += OnVideoEnded;
        VideoA.errorReceived += VideoPlayer_errorReceived;
        VideoA.prepareCompleted += VideoPlayer_preparedCompleted;
        VideoB.loopPointReached += OnVideoEnded;
        VideoB.errorReceived += VideoPlayer_errorReceived;
        VideoB.prepareCompleted += VideoPlayer_preparedCompleted;
        VideoC.loopPointReached += OnVideoEnded;
        VideoC.errorReceived += VideoPlayer_errorReceived;
        VideoC.prepareCompleted += VideoPlayer_preparedCompleted;
    }

    /// <summary>
    /// Each subscription here has a matching unsubscription in DeInit, so a handler added in one
    /// place must be added in the other or it fires again on the next entry.
    /// </summary>
    protected override void Init()
    {
        settingsPanel.trainingModeButton.OnClicked += OnTrainingMode;
        settingsPanel.OnVideo += HandleOnVideo;
        settingsPanel.OnMusic += OnMusic;
        settingsPanel.OnLegalDisclaimer += OnLegalDisclaimer;
        settingsPanel.OnAppHelp += OnAppHelp;
        settingsPanel.OnCustomerService += OnCustomerService;
        settingsPanel.OnIntroVideo += OnIntroVideo;
        settingsPanel.OnEditCalendar += OnEditCalendar;
        settingsPanel.OnTermsOfUse += HandleOnTermsOfUse;
        settingsPanel.OnDentistRewards += HandleOnDentistRewardsClicked;
        gatePanel.OnSuccess += OnParentCheckSuccessHandler;
        gatePanel.OnFailure += OnParentCheckFailureHandler;
        DidEnterSettings = true;
        Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleBackButtonClicked;
        base.Init();
        // Parent mode is already active, so the gate is skipped and Edit Calendar is shown only
        // when TotalUnlocks is nonzero. Unlike the gate-success path, this branch does not set the
        // dentist rewards button.
        if (Data.Runtime.parentMode)
        {
            GuiManager.HidePanel(gatePanel);
            GuiManager.ShowPanel(settingsPanel);
            if (Data.Runtime.TotalUnlocks() == 0)
            {
                settingsPanel.editCalendarButton.gameObject.SetActive(value: false);
            }
            else
            {
                settingsPanel.editCalendarButton.gameObject.SetActive(value: true);
            }
            ModeTime = DateTime.Now;
        }
        else
        {
            GuiManager.ShowPanel(gatePanel);
        }
        // The Back button is set in both branches, so there is always a way out of the gate and
        // the panel.
        Singleton<ButtonBar>.Instance.SetButtons("Back");
    }

    /// <summary>
    /// Stops any pending coroutine, removes every event handler added in Init, and hides both
    /// panels whichever one was shown.
    /// </summary>
    protected override void DeInit()
    {
        base.DeInit();
        if (_startVideoCoroutine != null)
        {
            StopCoroutine(_startVideoCoroutine);
        }
        settingsPanel.trainingModeButton.OnClicked -= OnTrainingMode;
        settingsPanel.OnVideo -= HandleOnVideo;
        settingsPanel.OnMusic -= OnMusic;
        settingsPanel.OnLegalDisclaimer -= OnLegalDisclaimer;
        settingsPanel.OnAppHelp -= OnAppHelp;
        settingsPanel.OnCustomerService -= OnCustomerService;
        settingsPanel.OnIntroVideo -= OnIntroVideo;
        settingsPanel.OnEditCalendar -= OnEditCalendar;
        settingsPanel.OnTermsOfUse -= HandleOnTermsOfUse;
        settingsPanel.OnDentistRewards -= HandleOnDentistRewardsClicked;
        gatePanel.OnSuccess -= OnParentCheckSuccessHandler;
        gatePanel.OnFailure -= OnParentCheckFailureHandler;
        Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleBackButtonClicked;
        GuiManager.HidePanel(settingsPanel);
        GuiManager.HidePanel(gatePanel);
    }

    /// <summary>
    /// Any open popup is hidden first. An open sub-panel is closed rather than leaving the state;
    /// only from the main panel does back return to the state stored before parent mode.
    /// </summary>
    private void HandleBackButtonClicked()
    {
        Singleton<PopUpLogic>.Instance.HidePopUp();
        AudioController.Play(backButtonSFX);
        if (m_activeSubPanel)
        {
            CloseSubPanel();
        }
        else
        {
            Transition.says.Go(Data.Runtime.stateBeforeParent, -1);
        }
    }

    /// <summary>
    /// Flips the persisted music flag and starts or stops the "Main Menu" track to match, then
    /// refreshes the panel so the toggle shows the new value.
    /// </summary>
    public void OnMusic()
    {
        AudioController.Play(settingItemSFX);
        Data.Persistent.isMusicPlaying = !Data.Persistent.isMusicPlaying;
        if (!Data.Persistent.isMusicPlaying)
        {
            AudioController.Stop("Main Menu");
        }
        else
        {
            AudioController.Play("Main Menu");
        }
        settingsPanel.UpdateUI();
    }

    /// <summary>
    /// Flips the persisted training-mode flag and refreshes the panel to show it.
    /// </summary>
    public void OnTrainingMode(GuiButton obj)
    {
        AudioController.Play(settingItemSFX);
        Data.Persistent.isTrainingMode = !Data.Persistent.isTrainingMode;
        settingsPanel.UpdateUI();
    }

    public void OnAppHelp()
    {
        AudioController.Play(settingItemSFX);
        // OpenSubPanel disables helpDrag, so it must run before the drag is re-enabled and reset
        // here.
        OpenSubPanel(settingsPanel.appHelpPanel);
        settingsPanel.helpDrag.enabled = true;
        settingsPanel.helpDrag.ResetPosition();
    }

    /// <summary>
    /// Reports only whether Unity sees a network route, not whether any server answers.
    /// </summary>
    public static bool CheckForInternetConnection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// Buttons are disabled first so repeated taps cannot stack popups. WaitToEnableButtons
    /// restores them two seconds later in both branches, whatever the user picks. Offline, the
    /// Retry callback runs this method again and starts one more timer.
    /// </summary>
    public void OnLegalDisclaimer()
    {
        settingsPanel.ToggleButtonsEnabled(toggle: false);
        AudioController.Play(settingItemSFX);
        if (!CheckForInternetConnection())
        {
            Singleton<PopUpLogic>.Instance.Show(Localization.instance.Get("DownloadFailTitle"), Localization.instance.Get("Retry"), Localization.instance.Get("Cancel"), delegate
            {
                OnLegalDisclaimer();
                StartCoroutine(WaitToEnableButtons());
            });
            StartCoroutine(WaitToEnableButtons());
        }
        else
        {
            Singleton<PopUpLogic>.Instance.Show(Localization.instance.Get("LeaveAppConfirmation"), Localization.instance.Get("Ok"), Localization.instance.Get("Cancel"), delegate
            {
                // The Latin American flag takes precedence over currentLanguage: with "Spanish"
                // and isLatinAmerican true, the suffix is "spanish-latin-american". A language
                // with no case leaves the base address unchanged.
                string url = "https://privacy.example/privacy-policy-translations/";
                if (Localization.instance.isLatinAmerican)
                {
                    url += "spanish-latin-american";
                }
                else
                {
                    switch (Localization.instance.currentLanguage)
                    {
                        case "French":
                            url += "french";
                            break;
                        case "Italian":
                            url += "italian";
                            break;
                        case "German":
                            url += "german";
                            break;
                        case "Spanish":
                            url += "spanish";
                            break;
                        case "Portuguese":
                            url += "brazilian-portuguese";
                            break;
                        case "Russian":
                            url += "russian";
                            break;
                        case "Chinese":
                            url += "chinese-simplified";
                            break;
                        case "ChineseTraditional":
                            url += "chinese-traditional-hong-kong";
                            break;
                        case "Korean":
                            url += "korean";
                            break;
                        case "Thai":
                            url += "thai";
                            break;
                        case "English":
                            url += "english";
                            break;
                    }
                }
                Application.OpenURL(url);
            });
            StartCoroutine(WaitToEnableButtons());
        }
    }

    /// <summary>
    /// Follows the same disable, reachability check, confirm and re-enable steps as the legal
    /// disclaimer, but opens one fixed page whatever the language.
    /// </summary>
    public void OnCustomerService()
    {
        settingsPanel.ToggleButtonsEnabled(toggle: false);
        AudioController.Play(settingItemSFX);
        if (!CheckForInternetConnection())
        {
            Singleton<PopUpLogic>.Instance.Show(Localization.instance.Get("DownloadFailTitle"), Localization.instance.Get("Retry"), Localization.instance.Get("Cancel"), delegate
            {
                OnCustomerService();
                StartCoroutine(WaitToEnableButtons());
            });
            StartCoroutine(WaitToEnableButtons());
        }
        else
        {
            Singleton<PopUpLogic>.Instance.Show(Localization.instance.Get("LeaveAppConfirmation"), Localization.instance.Get("Ok"), Localization.instance.Get("Cancel"), delegate
            {
                string url = "https://help.example/articles/en_US/FAQ/about-timer-app";
                Application.OpenURL(url);
            });
            StartCoroutine(WaitToEnableButtons());
        }
    }

    /// <summary>
    /// Same flow and language-suffix rules as OnLegalDisclaimer, applied to a different base
    /// address.
    /// </summary>
    private void HandleOnTermsOfUse()
    {
        settingsPanel.ToggleButtonsEnabled(toggle: false);
        AudioController.Play(settingItemSFX);
        if (!CheckForInternetConnection())
        {
            Singleton<PopUpLogic>.Instance.Show(Localization.instance.Get("DownloadFailTitle"), Localization.instance.Get("Retry"), Localization.instance.Get("Cancel"), delegate
            {
                HandleOnTermsOfUse();
                StartCoroutine(WaitToEnableButtons());
            });
            StartCoroutine(WaitToEnableButtons());
        }
        else
        {
            Singleton<PopUpLogic>.Instance.Show(Localization.instance.Get("LeaveAppConfirmation"), Localization.instance.Get("Ok"), Localization.instance.Get("Cancel"), delegate
            {
                string url = "https://terms.example/";
                if (Localization.instance.isLatinAmerican)
                {
                    url += "spanish-latin-american";
                }
                else
                {
                    switch (Localization.instance.currentLanguage)
                    {
                        case "French":
                            url += "french";
                            break;
                        case "Italian":
                            url += "italian";
                            break;
                        case "German":
                            url += "german";
                            break;
                        case "Spanish":
                            url += "spanish";
                            break;
                        case "Portuguese":
                            url += "brazilian-portuguese";
                            break;
                        case "Russian":
                            url += "russian";
                            break;
                        case "Chinese":
                            url += "chinese-simplified";
                            break;
                        case "ChineseTraditional":
                            url += "chinese-traditional-hong-kong";
                            break;
                        case "Korean":
                            url += "korean";
                            break;
                        case "Thai":
                            url += "thai";
                            break;
                        case "English":
                            url += "english";
                            break;
                    }
                }
                Application.OpenURL(url);
            });
            StartCoroutine(WaitToEnableButtons());
        }
    }

    /// <summary>
    /// Waits two seconds in scaled time before re-enabling panel buttons. Overlapping timers each
    /// re-enable when they finish.
    /// </summary>
    private IEnumerator WaitToEnableButtons()
    {
        yield return new WaitForSeconds(2f);
        settingsPanel.ToggleButtonsEnabled(toggle: true);
    }

    public void OnIntroVideo()
    {
        AudioController.Play(settingItemSFX);
        // The how-to videos take the place of the main panel until back closes them.
        OpenSubPanel(settingsPanel.howToVideosPanel);
    }

    /// <summary>
    /// With no brushers, creates one stamped with the app version and the current time, makes it
    /// current, sets name editing and opens the brusher editor. Otherwise it goes to the calendar
    /// with -20 passed to Go.
    /// </summary>
    public void OnEditCalendar()
    {
        AudioController.Play(settingItemSFX);
        if (Data.Persistent.brushers.Count == 0)
        {
            Brusher brusher = new Brusher();
            brusher.versionNumber = Application.version;
            brusher.startDate = DateTime.Now;
            brusher.SetDefaultCharacterUnlock();
            Data.Runtime.AddNewBrusher(brusher);
            Data.Runtime.currentBrusher = brusher;
            Data.Runtime.CurrentEditMode = RuntimeData.EditMode.Name;
            Transition.says.Go(AppStates.EditBrusher);
        }
        else
        {
            Transition.says.Go(AppStates.Calendar, -20);
        }
    }

    private void HandleOnDentistRewardsClicked()
    {
        AudioController.Play(settingItemSFX);
        Transition.says.Go("DentistRewards");
    }

    /// <summary>
    /// Offline, only a retry popup is shown, and the method returns before touching the UI, so
    /// there is nothing to restore. Online, it disables the button bar and panel buttons and shows
    /// the downloading icon and camera until OnVideoEnded undoes them.
    /// </summary>
    private void HandleOnVideo(int id)
    {
        if (!CheckForInternetConnection())
        {
            Singleton<PopUpLogic>.Instance.Show(Localization.instance.Get("DownloadFailTitle"), Localization.instance.Get("Retry"), Localization.instance.Get("Cancel"), delegate
            {
                HandleOnVideo(id);
            });
            return;
        }
        Singleton<ButtonBar>.Instance.SetButtonsActive(active: false);
        settingsPanel.ToggleButtonsEnabled(toggle: false);
        Debug.Log("Will Play Video: " + id);
        DownloadingIcon.SetActive(value: true);
        VideoCameraObj.SetActive(value: true);
        // Music is stopped only if it is switched on and playing; OnVideoEnded restarts it under
        // the same flag.
        if (Data.Persistent.isMusicPlaying && AudioController.IsPlaying("Main Menu"))
        {
            AudioController.Stop("Main Menu");
        }
        switch (id)
        {
            case 0:
                VideoA.enabled = true;
                VideoA.Play();
                break;
            case 1:
                VideoB.enabled = true;
                VideoB.Play();
                break;
            case 2:
                VideoC.enabled = true;
                VideoC.Play();
                break;
        }
    }

    /// <summary>
    /// The skip handler is attached only once a player has prepared, so skipping cannot fire while
    /// a video is still loading. The downloading icon is hidden at this point.
    /// </summary>
    private void VideoPlayer_preparedCompleted(VideoPlayer source)
    {
        VideoSkip.VideoSkipEvent += OnVideoSkipped;
        DownloadingIcon.SetActive(value: false);
    }

    /// <summary>
    /// A playback error is logged and then goes through the skip path, which tears down the same
    /// way a normal end does.
    /// </summary>
    private void VideoPlayer_errorReceived(VideoPlayer source, string message)
    {
        Debug.LogError("VideoPlayer_errorReceived: " + source.url + " " + message);
        OnVideoSkipped();
    }

    private void OnVideoSkipped()
    {
        VideoSkip.VideoSkipEvent -= OnVideoSkipped;
        // Passes null because OnVideoEnded does not read its source.
        OnVideoEnded(null);
    }

    /// <summary>
    /// Removes the skip handler again for the natural-end case; removing a delegate that is not
    /// subscribed does nothing. It then disables all three players, resumes music if enabled, and
    /// restores the icon, camera and buttons.
    /// </summary>
    private void OnVideoEnded(VideoPlayer source)
    {
        VideoSkip.VideoSkipEvent -= OnVideoSkipped;
        VideoA.enabled = false;
        VideoB.enabled = false;
        VideoC.enabled = false;
        if (Data.Persistent.isMusicPlaying && !AudioController.IsPlaying("Main Menu"))
        {
            AudioController.Play("Main Menu");
        }
        DownloadingIcon.SetActive(value: false);
        VideoCameraObj.SetActive(value: false);
        settingsPanel.ToggleButtonsEnabled(toggle: true);
        Singleton<ButtonBar>.Instance.SetButtonsActive(active: true);
    }

    /// <summary>
    /// Enters parent mode and swaps the gate for the settings panel. Edit Calendar needs at least
    /// one unlock and Dentist Rewards needs a complete brusher. The entry time is then recorded in
    /// ModeTime.
    /// </summary>
    private void OnParentCheckSuccessHandler()
    {
        Data.Runtime.parentMode = true;
        GuiManager.ShowPanel(settingsPanel);
        GuiManager.HidePanel(gatePanel);
        if (Data.Runtime.TotalUnlocks() == 0)
        {
            settingsPanel.editCalendarButton.gameObject.SetActive(value: false);
        }
        else
        {
            settingsPanel.editCalendarButton.gameObject.SetActive(value: true);
        }
        if (!CheckValidBrushers())
        {
            settingsPanel.dentistRewardsButton.gameObject.SetActive(value: false);
        }
        else
        {
            settingsPanel.dentistRewardsButton.gameObject.SetActive(value: true);
        }
        ModeTime = DateTime.Now;
    }

    /// <summary>
    /// Clears parent mode and returns to whatever state the FSM held before settings.
    /// </summary>
    private void OnParentCheckFailureHandler()
    {
        Data.Runtime.parentMode = false;
        GuiManager.HidePanel(gatePanel);
        fsm.GoToPreviousState();
    }

    /// <summary>
    /// Only one sub-panel is open at a time: any previous one is hidden before the new one replaces
    /// the main panel. helpDrag is turned off; OnAppHelp turns it back on afterwards.
    /// </summary>
    private void OpenSubPanel(GameObject subPanel)
    {
        settingsPanel.helpDrag.enabled = false;
        if (m_activeSubPanel)
        {
            m_activeSubPanel.SetActive(value: false);
        }
        m_activeSubPanel = subPanel;
        m_activeSubPanel.SetActive(value: true);
        settingsPanel.mainPanel.SetActive(value: false);
    }

    /// <summary>
    /// Requires m_activeSubPanel to be non-null; HandleBackButtonClicked checks this before
    /// calling.
    /// </summary>
    private void CloseSubPanel()
    {
        m_activeSubPanel.SetActive(value: false);
        settingsPanel.mainPanel.SetActive(value: true);
        m_activeSubPanel = null;
    }

    /// <summary>
    /// True when at least one brusher has a non-empty name, a non-empty avatar and avatarPose other
    /// than -1. With one brusher missing its avatar and one complete, TrueForAll is false, so the
    /// result is true.
    /// </summary>
    private bool CheckValidBrushers()
    {
        if (Data.Persistent.brushers.Count == 0)
        {
            return false;
        }
        if (Data.Persistent.brushers.TrueForAll(b => string.IsNullOrEmpty(b.name) || string.IsNullOrEmpty(b.avatar) || b.avatarPose == -1))
        {
            return false;
        }
        return true;
    }
}
