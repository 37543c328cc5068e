/*
 * A settings menu that turns each button click into an event for its owner, and shows whether
 * music and training mode are on. Start wires eight buttons plus three video thumbnails, which
 * report the indices 0, 1 and 2 through OnVideo, then fills the labels. OnShown refreshes the
 * labels from Data.Persistent every time the menu appears. ToggleButtonsEnabled switches the
 * colliders on every wired button and thumbnail together, blocking or restoring touch input to all
 * of them at once.
 */
using System;
using UnityEngine;

public class SettingsPanel : GuiPanel
{
    public event Action      OnMusic;
    public event Action      OnTrainingMode;
    public event Action      OnLegalDisclaimer;
    public event Action		 OnTermsOfUse;
    public event Action      OnAppHelp;
    public event Action      OnCustomerService;
    public event Action		 OnIntroVideo;
    public event Action		 OnEditCalendar;
    public event Action      OnDentistRewards;
    /// <summary>
    /// Carries the index of the chosen video: 0 for videoA, 1 for videoB, 2 for videoC.
    /// </summary>
    public event Action<int> OnVideo;

    public GuiButton                    musicButton;
    public GuiButton                    trainingModeButton;
    public GuiButton                    legalDisclaimerButton;
    public GuiButton					termsOfUseButton;
    public GuiButton                    appHelpButton;
    public GuiButton                    emailCaptureButton;
    public GuiButton					introVideoButton;
    public GuiButton					editCalendarButton;
    public GuiButton                    dentistRewardsButton;
    public UIGrid                       buttonGrid;

    public GameObject                   mainPanel;
    public GameObject                   legalDisclaimerPanel;
    public GameObject                   appHelpPanel;
    public GameObject                   emailCapturePanel;
    public GameObject                   howToVideosPanel;

    public GameObject                   videoA;
    public GameObject                   videoB;
    public GameObject                   videoC;

    public UILabel                      musicButtonText;
    public UILabel                      trainingButtonText;

    public UILabel						versionNumber;

    public UIDraggablePanel                     helpDrag;

    protected void Start()
    {
        musicButton.OnClicked += HandleMusicButtonOnClicked;
        legalDisclaimerButton.OnClicked += HandleLegalDisclaimerButtonOnClicked;
        appHelpButton.OnClicked += HandleAppHelpButtonOnClicked;
        emailCaptureButton.OnClicked += HandleOnCustomerServiceClicked;
        introVideoButton.OnClicked += HandleIntroVideoButtonOnClicked;
        editCalendarButton.OnClicked += HandleEditCalendarButtonOnClicked;
		termsOfUseButton.OnClicked += HandleOnTermsOfUseClicked;
        dentistRewardsButton.OnClicked += HandleDentistRewardsOnClicked;

        // Each thumbnail gets its own lambda with a fixed index, and the clicked object is
        // ignored.
        UIEventListener.Get(videoA).onClick += (obj) => {
            if (OnVideo != null) {
                OnVideo(0);
            }
        };
        UIEventListener.Get(videoB).onClick += (obj) => {
            if (OnVideo != null) {
                OnVideo(1);
            }
        };
        UIEventListener.Get(videoC).onClick += (obj) => {
            if (OnVideo != null) {
                OnVideo(2);
            }
        };

        // Runs once at start, so the labels are correct even before the first OnShown.
        UpdateUI();
    }

    protected override void OnShown()
    {
        UpdateUI();
    }
    
    private void HandleOnTermsOfUseClicked(GuiButton obj)
    {
        if (OnTermsOfUse != null)
        {
            OnTermsOfUse();
        }
    }

    private void HandleEditCalendarButtonOnClicked(GuiButton obj)
    {
        if (OnEditCalendar != null)
        {
            OnEditCalendar();
        }
    }

    private void HandleIntroVideoButtonOnClicked(GuiButton obj)
    {
        if (OnIntroVideo != null)
        {
            OnIntroVideo();
        }
    }

    private void HandleOnCustomerServiceClicked(GuiButton obj)
    {
        if (OnCustomerService != null)
        {
            OnCustomerService();
        }
    }

    private void HandleAppHelpButtonOnClicked(GuiButton obj)
    {
        if (OnAppHelp != null)
        {
            OnAppHelp();
        }
    }

    private void HandleLegalDisclaimerButtonOnClicked(GuiButton obj)
    {
        if (OnLegalDisclaimer != null)
        {
            OnLegalDisclaimer();
        }
    }

    /// <summary>
    /// Raises OnTrainingMode before flipping the stored flag, so subscribers still read the old
    /// value. UpdateUI then redraws the On/Off label from the new one.
    /// </summary>
    private void HandleTrainingModeButtonOnClicked(GuiButton obj)
    {
        if (OnTrainingMode != null)
        {
            OnTrainingMode();
        }

        Data.Persistent.isTrainingMode = !Data.Persistent.isTrainingMode;
        UpdateUI();
    }

    /// <summary>
    /// Only raises the event and does not touch the label. The music label changes only when
    /// UpdateUI runs after Data.Persistent.isMusicPlaying changes.
    /// </summary>
    private void HandleMusicButtonOnClicked(GuiButton obj)
    {
        if (OnMusic != null)
        {
            OnMusic();
        }
    }

    private void HandleDentistRewardsOnClicked(GuiButton obj)
    {
        if (OnDentistRewards != null)
        {
            OnDentistRewards();
        }
    }

    /// <summary>
    /// Each listed object needs a Collider. Disabling it stops NGUI from delivering touches to that
    /// object, and true restores them.
    /// </summary>
    public void ToggleButtonsEnabled(bool toggle)
    {
        musicButton.GetComponent<Collider>().enabled = toggle;
        legalDisclaimerButton.GetComponent<Collider>().enabled = toggle;
        appHelpButton.GetComponent<Collider>().enabled = toggle;
        emailCaptureButton.GetComponent<Collider>().enabled = toggle;
        introVideoButton.GetComponent<Collider>().enabled = toggle;
        editCalendarButton.GetComponent<Collider>().enabled = toggle;
        termsOfUseButton.GetComponent<Collider>().enabled = toggle;
        dentistRewardsButton.GetComponent<Collider>().enabled = toggle;

		videoA.GetComponent<Collider>().enabled = toggle;
        videoB.GetComponent<Collider>().enabled = toggle;
        videoC.GetComponent<Collider>().enabled = toggle;
    }
	
    public void UpdateUI()
    {

        // NGUI colour tags tint the text: [AAFFAA] is greenish for On and [FFAAAA] is reddish for
        // Off, each placed after two spaces and followed by the localized word.
        musicButtonText.text = Data.Persistent.isMusicPlaying ? "  [AAFFAA]"+Localization.instance.Get("On") : "  [FFAAAA]"+Localization.instance.Get("Off");
        trainingButtonText.text = Data.Persistent.isTrainingMode ? "  [AAFFAA]"+Localization.instance.Get("On") : "  [FFAAAA]"+Localization.instance.Get("Off");
        
        versionNumber.text = "Version: " + Application.version;

        // Asks the grid to lay out its buttons again on its next update.
        buttonGrid.repositionNow = true;
    }
}
