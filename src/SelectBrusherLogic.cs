///Description: Handles selecting a brusher state, normally the first state in the game.
/// 
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

public class SelectBrusherLogic : StateBase
{
	public SelectBrusherPanel selectBrusherPanel;
    public BackgroundPanel backgroundPanel;

    public float delay;

    public string selectBrusherSFX;
    public string newBrusherSFX;
    public string settingsButtonSFX;
    public string infoButtonSFX;

    float curDelay;

    string targetState;

	protected override void Init()
	{
        base.Init();

        // Starts the menu music only when music is enabled and it is not already playing, so
        // coming back to this state does not restart it.
        if (Data.Persistent.isMusicPlaying && !AudioController.IsPlaying("Main Menu"))
        {
            AudioController.Play("Main Menu");
        }

        HookListeners();

        // Clears the achievement manager's cached achievements before a brusher is chosen.
        Singleton<AchievementManager>.Instance.ClearAchieveCache();

        // The button bar shows only a settings button, on the right.
        Singleton<ButtonBar>.Instance.SetButtons(right: "Settings");

        GuiManager.ShowPanel(selectBrusherPanel, 1);
        GuiManager.ShowPanel(backgroundPanel, 1);

		// While an update is in progress a notice pops up; confirming it plays a click and clears
		// the flag.
		if (Data.Runtime.isUpdating)
		{
			Singleton<PopUpLogic>.Instance.ShowSingle(Localization.instance.Get("Upgrading"), Localization.instance.Get("Ok"), () =>
                {
                    AudioController.Play("Cancel Click");
                    Data.Runtime.isUpdating = false;
                });
		}

        // Entering brusher selection always turns parent mode off and saves the data.
        Data.Runtime.parentMode = false;

        Data.Instance.Save(false);
    }

	protected override void DeInit()
	{
		base.DeInit();
        UnhookListeners();

        // Only the brusher panel is hidden; the background panel stays shown.
        GuiManager.HidePanel(selectBrusherPanel);
	}

	private void HandleOnBrusherSelected(Brusher brusher)
	{
        AudioController.Play(selectBrusherSFX);

        // The chosen brusher becomes current first, so the two character unlocks below are added
        // to it.
        Data.Runtime.currentBrusher = brusher;

        // Add ricochet unlock in case player didn't unlock it the right way.
        CharacterUnlocks ricochetUnlock = new CharacterUnlocks(Character.BB8, new bool[3] { true, true, true });
        Data.Runtime.currentBrusher.AddUnlockedCharacter(ricochetUnlock);

        // Add Jack unlock in case player didn't unlock it the right way.
        CharacterUnlocks jackUnlock = new CharacterUnlocks(Character.INCREDIBLES, new bool[3] { true, true, true });
        Data.Runtime.currentBrusher.AddUnlockedCharacter(jackUnlock);

        ARKitModeManager.Instance.CheckForARKitModeUnlocked();

        Singleton<AchievementManager>.Instance.RegisterAchievements();

        // The next state is handed to the AR mode manager; this handler does not call Transition
        // itself.
        ARKitModeManager.Instance.AttemptShowARKitModeUnlocked(AppStates.BrushOrScan);
	}

	private void HandleOnNewBrusherClicked(Brusher brusher)
	{
        AudioController.Play(newBrusherSFX);

        Data.Runtime.currentBrusher = brusher;

        ARKitModeManager.Instance.CheckForARKitModeUnlocked();

        // A new brusher opens the edit state in name-editing mode.
        Data.Runtime.CurrentEditMode = RuntimeData.EditMode.Name;
        Transition.says.Go(AppStates.EditBrusher);
	}

    private void HandleSettingsButtonClicked()
    {
        AudioController.Play(settingsButtonSFX);
        Transition.says.Go(AppStates.Settings);
    }

    private void HandleInfoButtonClicked()
    {
        AudioController.Play(infoButtonSFX);
        Transition.says.Go(AppStates.Settings);
    }

    private void HookListeners()
    {
        // Each handler added here is removed in UnhookListeners on DeInit, so re-entering the
        // state does not subscribe it twice.
        this.selectBrusherPanel.OnBrusherSelected += HandleOnBrusherSelected;
        this.selectBrusherPanel.OnNewBrusherClicked += HandleOnNewBrusherClicked;
        Singleton<ButtonBar>.Instance.OnSettingsButtonClicked += HandleSettingsButtonClicked;
    }

    private void UnhookListeners()
    {
        this.selectBrusherPanel.OnBrusherSelected -= HandleOnBrusherSelected;
        this.selectBrusherPanel.OnNewBrusherClicked -= HandleOnNewBrusherClicked;
        Singleton<ButtonBar>.Instance.OnSettingsButtonClicked -= HandleSettingsButtonClicked;
    }

    private IEnumerator TransitCountdown()
    {
        while (curDelay >= 0)
        {
            curDelay -= Time.deltaTime;
            yield return null;
        }

        Debug.Log("Ending Transit Countdown");
        fsm.ChangeState(targetState);

        yield return null;
    }

    private void DelayChangeState(string nextState)
    {
        StopAllCoroutines();

        curDelay = delay;
        targetState = nextState;

        StartCoroutine(TransitCountdown());
    }
}
