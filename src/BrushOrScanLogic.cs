/*
 * Presents a choice between scanning a marker and brushing with the brusher's already selected
 * character. Scan moves to BrushDetection. Brush checks today's calendar entry for the current
 * half of the day: if it is not yet marked, it stops menu music, sets PrebrushVideo, hides the
 * button bar, passes the selected character to DebugMarkerEvent, and waits in BeginCharacterIntro
 * before moving to CharacterIntro. If it is already marked, a localized popup explains why. Back
 * and Home move to SelectBrusher and Home.
 */
using UnityEngine;
using System;
using System.Collections;

public class BrushOrScanLogic : StateBase
{
	public BrushOrScanPanel brushOrScanPanel;
	public BackgroundPanel backgroundPanel;
	public AugmentedRealityManager arm;
	public string selectBrusherSFX;

	/// <summary>
	/// Cleared in Init and set once the intro transition starts, so that transition happens once
	/// per visit.
	/// </summary>
	private bool isInTransition;

	protected override void Init()
	{
		base.Init();

		HookListeners();

		if (Data.Persistent.isMusicPlaying)
        {
			if(!AudioController.IsPlaying("Main Menu"))
			{
				AudioController.Play("Main Menu");
			}
		}

		Singleton<ButtonBar>.Instance.SetButtons("Back", "Home", null);

		GuiManager.ShowPanel(brushOrScanPanel, 1);
		GuiManager.ShowPanel(backgroundPanel);

		// Paired with Ignore in BeginCharacterIntro.
		Singleton<CharIntroRoots>.Instance.Listen();

		isInTransition = false;
	}

	protected override void DeInit()
	{
		base.DeInit();
		// BeginCharacterIntro may already have unhooked; repeating the removal is harmless in C#.
		UnhookListeners();
		GuiManager.HidePanel(backgroundPanel);
		GuiManager.HidePanel(brushOrScanPanel);
	}

	void HandleOnScanClicked()
	{
		AudioController.Play(selectBrusherSFX);
		Transition.says.Go(AppStates.BrushDetection);
	}

	void HandleOnBrushClicked()
	{
		CalendarEntry calendarEntry = Data.Runtime.currentBrusher.TodayProgress;
		// Before noon the morning flag counts, from 12:00 the evening flag counts; at 9:00 with
		// morning unset brushing starts, at 15:00 with evening set the popup shows.
		string reason = String.Empty;
		// if not brushed this interval
		if ((DateTime.Now.Hour < 12 && !calendarEntry.morning) ||
			(DateTime.Now.Hour >= 12 && !calendarEntry.evening)) 
		{
			if (Data.Persistent.isMusicPlaying)
			{
				if (AudioController.IsPlaying("Main Menu"))
				{
					AudioController.Stop("Main Menu", 1f);
				}
			}

			Data.Runtime.PrebrushVideo = true;
			//play intro movie
			Singleton<ButtonBar>.Instance.SetButtonsActive(false);

			// The enum value of the selected character is passed on as its index.
			arm.DebugMarkerEvent((int)Data.Runtime.currentBrusher.selectedCharacter);
			StartCoroutine(BeginCharacterIntro(Data.Runtime.currentBrusher.selectedCharacter));
		}
		else
		{
			// In this branch a time before noon implies morning is set, so the reason follows the
			// time of day alone.
			if (calendarEntry.morning && DateTime.Now.Hour < 12)
	        {
				reason = "AlreadyBrushedMorning";
	        }
            else
            {
				reason = "AlreadyBrushedEvening";
            }
				
			// The reason string serves as the localization key; pressing OK plays the sound and
			// hides the popup panel.
			Singleton<PopUpLogic>.Instance.ShowSingle(Localization.instance.Get(reason), Localization.instance.Get("Ok"), () =>
			{
				AudioController.Play(selectBrusherSFX);
				GuiManager.HidePanel(Singleton<PopUpLogic>.Instance.popPanel);
			});
		}
	}

	IEnumerator BeginCharacterIntro(Character character)
	{
		while (!Singleton<CharIntroRoots>.Instance.isReady)
		{
			yield return new WaitForEndOfFrame();
		}
		Singleton<CharIntroRoots>.Instance.Ignore();

		if (!isInTransition)
		{
			UnhookListeners();
			isInTransition = true;
			CharacterData characterData = Singleton<CharacterManager>.Instance.GetCharacterByLegacyId((int)character);
			Transition.says.Go(AppStates.CharacterIntro, characterData.EffectIndex);
		}

		// Re-enables the button bar hidden when brushing started.
		Singleton<ButtonBar>.Instance.SetButtonsActive(true);
	}

	private void HandleOnBackButtonClicked()
	{
		AudioController.Play(selectBrusherSFX);
		Transition.says.Go(AppStates.SelectBrusher);
	}

	private void HandleOnHomeButtonClicked()
	{
		AudioController.Play(selectBrusherSFX);
		Transition.says.Go(AppStates.Home);
	}

	private void HookListeners()
	{
		Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleOnBackButtonClicked;
		Singleton<ButtonBar>.Instance.OnHomeButtonClicked += HandleOnHomeButtonClicked;
		brushOrScanPanel.OnScanPressed += HandleOnScanClicked;
		brushOrScanPanel.OnBrushPressed += HandleOnBrushClicked;
	}

	private void UnhookListeners()
	{
		Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleOnBackButtonClicked;
		Singleton<ButtonBar>.Instance.OnHomeButtonClicked -= HandleOnHomeButtonClicked;
		brushOrScanPanel.OnScanPressed -= HandleOnScanClicked;
		brushOrScanPanel.OnBrushPressed -= HandleOnBrushClicked;
	}
}
