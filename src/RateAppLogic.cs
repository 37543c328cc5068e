/*
 * Rate-app state offering to rate the app, report a problem or cancel. Rating and reporting both
 * record the choice in HasProblem and open the age gate panel; on success parent mode is turned on
 * and either an email link or, on Android only, the store page is opened. Cancel, success and
 * failure each return to the home state.
 */
using UnityEngine;

public class RateAppLogic : StateBase
{

    public RateAppPanel RateAppPanel;
    public BackgroundPanel BackgroundPanel;
    public AgeGatePanel AgeGatePanel;

    public string basicClickSFX;

    private bool HasProblem;

	protected override void Init()
    {
        base.Init();

        HasProblem = false;

        // Entering this state clears both shared sticker textures to the empty texture.
        ImageManager.says.awardSticker = Data.Runtime.emptyTexture;
        ImageManager.says.currentSticker = Data.Runtime.emptyTexture;

        HookListeners();

        Singleton<ButtonBar>.Instance.SetButtons();

        GuiManager.ShowPanel(this.BackgroundPanel);
        GuiManager.ShowPanel(this.RateAppPanel, 1);
	}

	protected override void DeInit ()
	{
        base.DeInit();
        UnhookListeners();

        GuiManager.HidePanel(this.BackgroundPanel);
        GuiManager.HidePanel(this.RateAppPanel);
        // The age gate is hidden too, since it may still be open when the state is left.
        GuiManager.HidePanel(this.AgeGatePanel);
	}

    private void HandleOnRateAppClicked()
    {
        AudioController.Play(basicClickSFX);

        HasProblem = false;
        GuiManager.HidePanel(this.RateAppPanel);
        GuiManager.ShowPanel(this.AgeGatePanel);
    }

    private void HandleOnReportProblemClicked()
    {
        AudioController.Play(basicClickSFX);

        HasProblem = true;
        GuiManager.HidePanel(this.RateAppPanel);
        GuiManager.ShowPanel(this.AgeGatePanel);
    }

    private void HandleOnCancelClicked()
    {
        AudioController.Play(basicClickSFX);
        Data.Runtime.parentMode = false;
		GuiManager.HidePanel(this.RateAppPanel);
		GuiManager.HidePanel(this.AgeGatePanel);
        Transition.says.Go(AppStates.Home);
    }

    private void OnParentCheckSuccessHandler()
    {
        Data.Runtime.parentMode = true;
        if(HasProblem)
        {
            Application.OpenURL("mailto:support@app-support.example");
    
        }
        else
        {
            // On other platforms choosing to rate opens nothing and just returns home.
            if (Application.platform == RuntimePlatform.Android)
       		{	
				// Builds the store link from the running app's own identifier.
				Application.OpenURL("market://details?id=" + Application.identifier);
       		}
        }
        Transition.says.Go(AppStates.Home);
    }

    private void OnParentCheckFailureHandler()
    {
        // A failed parent check leaves parent mode off and returns home without opening anything.
        Data.Runtime.parentMode = false;
        GuiManager.HidePanel(this.AgeGatePanel);
        Transition.says.Go(AppStates.Home);
    }

    private void HookListeners()
    {
        this.RateAppPanel.OnRateAppPressed += HandleOnRateAppClicked;
        this.RateAppPanel.OnReportProblemPressed += HandleOnReportProblemClicked;
        this.RateAppPanel.OnCancelPressed += HandleOnCancelClicked;

        this.AgeGatePanel.OnSuccess += OnParentCheckSuccessHandler;
        this.AgeGatePanel.OnFailure += OnParentCheckFailureHandler;
    }
    
    private void UnhookListeners()
    {
        this.RateAppPanel.OnRateAppPressed -= HandleOnRateAppClicked;
        this.RateAppPanel.OnReportProblemPressed -= HandleOnReportProblemClicked;
        this.RateAppPanel.OnCancelPressed -= HandleOnCancelClicked;

        this.AgeGatePanel.OnSuccess -= OnParentCheckSuccessHandler;
        this.AgeGatePanel.OnFailure -= OnParentCheckFailureHandler;

    }
}
