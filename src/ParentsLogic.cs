/*
 * Parents screen state that shows only a back button and returns to the previous state when it is
 * pressed.
 */
using UnityEngine;

public class ParentsLogic : StateBase
{
    public string backButtonSFX;

	protected override void Init()
    {
        base.Init();

        Singleton<ButtonBar>.Instance.SetButtons("Back");

        HookListeners();
	}

	protected override void DeInit()
    {
        base.DeInit();

        // Each Init adds the back handler again, so removing it here keeps the shared button bar
        // from calling it twice or after the state is left.
        UnhookLIsteners();
	}

    private void HandleOnBackButtonClicked()
    {
        AudioController.Play(backButtonSFX);
        fsm.GoToPreviousState();
    }

    private void HookListeners()
    {
        Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleOnBackButtonClicked;
    }

    private void UnhookLIsteners()
    {
        Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleOnBackButtonClicked;
    }
}
