using System;
using UnityEngine;

public class CharacterUnlockedLogic : StateBase
{
	public CharacterUnlockedPanel characterUnlockedPanel;

	public BackgroundPanel backgroundPanel;

	public string basicClickSFX;

	// Overrides
	protected override void Init()
	{
		base.Init();

		HookListeners();

		Singleton<ButtonBar>.Instance.SetButtons(null, null, null);

		GuiManager.ShowPanel(backgroundPanel);
		GuiManager.ShowPanel(characterUnlockedPanel, 1);
	}

	protected override void DeInit()
	{
		base.DeInit();

		UnhookListeners();

		// Hide all panels
		GuiManager.HidePanel(characterUnlockedPanel);
	}

	// Callbacks
	private void HandleOnOkayClicked()
	{
		// We unlocked a new character
		
		// Play sfx
		AudioController.Play(basicClickSFX);

		// Check if the player already brushed and may skip the brushing
		var calendarEntry = Data.Runtime.currentBrusher.TodayProgress;
		var errorId = string.Empty;
		if ((System.DateTime.Now.Hour < 12 && !calendarEntry.morning) || (System.DateTime.Now.Hour >= 12 && !calendarEntry.evening))
		{
			Transition.says.Go(AppStates.BubbleBrushing);
			BubbleBrushControl.initCountDown = 0.0f;
		}
		else
		{
			// Tell the player they cannot brush yet right now and go back home
			if (calendarEntry.morning && System.DateTime.Now.Hour < 12)
			{
				errorId = "AlreadyBrushedMorning";
			}
			else
			{
				errorId = "AlreadyBrushedEvening";
			}

			Singleton<PopUpLogic>.Instance.ShowSingle(Localization.instance.Get(errorId), Localization.instance.Get("Ok"),
				() =>
				{
					GuiManager.HidePanel(Singleton<PopUpLogic>.Instance.popPanel);

					Transition.says.Go(AppStates.Home);
				});
		}

	}

	private void HookListeners()
	{
		characterUnlockedPanel.OnOkayPressed += HandleOnOkayClicked;
	}

	private void UnhookListeners()
	{
		characterUnlockedPanel.OnOkayPressed -= HandleOnOkayClicked;
	}
}
