/// <summary>
/// Runs a celebration sequence as an app state, showing up to four phase panels in turn over a
/// background. Init subscribes to each panel's OK button and phase-complete event and picks the
/// first panel from runtime flags. Each OK click resumes that panel's animation, and each
/// phase-complete handler shows the next panel or leaves the state. Every path ends in
/// CheckForAppRatingPopup or a direct transition to Home, and DeInit unsubscribes and hides the
/// phase panels.
/// </summary>
public class CelebrateLogic : StateBase
{
	public BackgroundPanel backgroundPanel;
	public CelebratePhaseOnePanel celebratePhaseOnePanel;
	public CelebratePhaseTwoPanel celebratePhaseTwoPanel;
	public CelebratePhaseThreePanel celebratePhaseThreePanel;
	public CelebratePhaseFourPanel celebratePhaseFourPanel;
	public ButtonBar buttonBar;


	protected override void Init()
	{
		RegisterEvents();
		GuiManager.ShowPanel(backgroundPanel);
		buttonBar.SetButtons();
		// The dentist reward state starts at phase three. Otherwise phase one runs only when a
		// sticker texture other than the empty one is pending, and phase two runs when none is.
		if (!Data.Runtime.isDentistRewardState)
		{
			if (ImageManager.says.currentSticker != null && ImageManager.says.currentSticker != Data.Runtime.emptyTexture)
			{
				GuiManager.ShowPanel(celebratePhaseOnePanel);
			}
			else
			{
				GuiManager.ShowPanel(celebratePhaseTwoPanel);
			}
		}
		else
		{
			GuiManager.ShowPanel(celebratePhaseThreePanel);
		}
	}

	protected override void DeInit()
	{
		DeRegisterEvents();
		GuiManager.HidePanel(celebratePhaseOnePanel);
		GuiManager.HidePanel(celebratePhaseTwoPanel);
		GuiManager.HidePanel(celebratePhaseThreePanel);
		GuiManager.HidePanel(celebratePhaseFourPanel);
	}

	/// <summary>
	/// Each subscription has a matching removal in DeRegisterEvents, and Init calls this once per
	/// entry into the state.
	/// </summary>
	void RegisterEvents()
	{
		celebratePhaseOnePanel.okButton.OnClicked += HandleCelebratePanelOneOkButtonOnClicked;
		celebratePhaseOnePanel.OnPhaseComplete += HandleCelebratePhaseOnePanelOnPhaseComplete;
		celebratePhaseTwoPanel.okButton.OnClicked += HandleCelebratePanelTwoOkButtonOnClicked;
		celebratePhaseTwoPanel.OnPhaseComplete += HandleCelebratePhaseTwoPanelOnPhaseComplete;
		celebratePhaseThreePanel.okButton.OnClicked += HandleCelebratePanelThreeOkButtonOnClicked;
		celebratePhaseThreePanel.OnPhaseComplete += HandleCelebratePhaseThreePanelOnPhaseComplete;
		celebratePhaseFourPanel.okButton.OnClicked += HandleCelebratePanelFourOkButtonOnClicked;
		celebratePhaseFourPanel.OnPhaseComplete += HandleCelebratePhaseFourPanelOnPhaseComplete;
	}

	void DeRegisterEvents()
	{
		celebratePhaseOnePanel.okButton.OnClicked -= HandleCelebratePanelOneOkButtonOnClicked;
		celebratePhaseOnePanel.OnPhaseComplete -= HandleCelebratePhaseOnePanelOnPhaseComplete;
		celebratePhaseTwoPanel.okButton.OnClicked -= HandleCelebratePanelTwoOkButtonOnClicked;
		celebratePhaseTwoPanel.OnPhaseComplete -= HandleCelebratePhaseTwoPanelOnPhaseComplete;
		celebratePhaseThreePanel.okButton.OnClicked -= HandleCelebratePanelThreeOkButtonOnClicked;
		celebratePhaseThreePanel.OnPhaseComplete -= HandleCelebratePhaseThreePanelOnPhaseComplete;
		celebratePhaseFourPanel.okButton.OnClicked -= HandleCelebratePanelFourOkButtonOnClicked;
		celebratePhaseFourPanel.OnPhaseComplete -= HandleCelebratePhaseFourPanelOnPhaseComplete;
	}

	/// <summary>
	/// OK clicks only resume the panel's animEvents; moving to the next panel happens in the
	/// phase-complete handlers below.
	/// </summary>
	void HandleCelebratePanelOneOkButtonOnClicked(GuiButton button)
	{
		celebratePhaseOnePanel.animEvents.Resume();
	}

	void HandleCelebratePanelTwoOkButtonOnClicked(GuiButton button)
	{
		celebratePhaseTwoPanel.animEvents.Resume();
	}

	void HandleCelebratePanelThreeOkButtonOnClicked(GuiButton button)
	{
		celebratePhaseThreePanel.animEvents.Resume();
	}

	void HandleCelebratePanelFourOkButtonOnClicked(GuiButton button)
	{
		celebratePhaseFourPanel.animEvents.Resume();
	}

	void HandleCelebratePhaseOnePanelOnPhaseComplete()
	{
		GuiManager.ShowPanel(celebratePhaseTwoPanel);
	}

	void HandleCelebratePhaseTwoPanelOnPhaseComplete()
	{

        // Phase three follows only when AchievementManager reports a latest achievement; otherwise
        // the rating check chooses between RateApp and Home.
        if (Singleton<AchievementManager>.Instance.LatestAchievement() != null)
        {
            GuiManager.ShowPanel(celebratePhaseThreePanel);
        }
        else
        {
            CheckForAppRatingPopup();
        }
	}

	void HandleCelebratePhaseThreePanelOnPhaseComplete()
	{
		// Phase four needs a non-empty award sticker texture; without one the state goes straight
		// Home, skipping the rating check.
		if (ImageManager.says.awardSticker != null && ImageManager.says.awardSticker != Data.Runtime.emptyTexture)
		{
			GuiManager.ShowPanel(celebratePhaseFourPanel);
		}
		else
		{
			Transition.says.Go(AppStates.Home);
		}
	}

	void HandleCelebratePhaseFourPanelOnPhaseComplete()
	{
		// Clears the first cover's texture and both sticker textures and resets the dentist-reward
		// and parent-mode flags, so Init's next run starts at phase two unless a new sticker is
		// set.
		celebratePhaseOnePanel.covers[0].GetComponent<UnityEngine.Renderer>().material.mainTexture = Data.Runtime.emptyTexture;
		ImageManager.says.awardSticker = Data.Runtime.emptyTexture;
		ImageManager.says.currentSticker = Data.Runtime.emptyTexture;
		Data.Runtime.isDentistRewardState = false;
		Data.Runtime.parentMode = false;
        CheckForAppRatingPopup();
	}

    void CheckForAppRatingPopup()
    {
        // Fires when the current brusher's AppRateCounter reaches
        // Utilities.AppRateHalfStarsNeeded. The flag is set and saved before going to RateApp, so
        // later calls go Home while it stays set.
        if (!Data.Persistent.HasPromptedRatePopup && Data.Runtime.currentBrusher.AppRateCounter >= Utilities.AppRateHalfStarsNeeded)
        {
            Data.Persistent.HasPromptedRatePopup = true;
            Data.Instance.Save(true);
            Transition.says.Go(AppStates.RateApp);
        }
        else
        {
            Transition.says.Go(AppStates.Home);
        }
    }
}
