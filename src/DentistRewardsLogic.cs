/*
 * Shows the dentist rewards panel with all brushers and the achievements listed by the
 * DentistReward enum; confirming a choice grants that achievement to the brusher, prepares its
 * celebration image and moves to the Celebrate state.
 */
using System.Collections.Generic;
using UnityEngine;

public class DentistRewardsLogic : StateBase
{
	[SerializeField]
	DentistRewardsPanel dentistRewardsPanel;

	Achievement[] dentistAchievements;

	// Use this for initialization.
	private void Start()
	{
		// The OK handler is hooked once for the component's life, while the back button is hooked
		// per Init and DeInit.
		dentistRewardsPanel.OnOkPressed += HandleOnOkPressed;

		List<Achievement> achievements = new List<Achievement>();

		// Each DentistReward value is cast to an achievement id; the list is built once here and
		// reused on every Init.
		foreach (DentistReward reward in System.Enum.GetValues(typeof(DentistReward)))
		{
			Achievement achievement = AchievementManager.Instance.GetAchievementByID((int)reward);
			achievements.Add(achievement);
		}

		dentistAchievements = achievements.ToArray();
	}

	// Overrides
	protected override void Init()
	{
		base.Init();

		Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleOnBackButtonClicked;

		dentistRewardsPanel.SetData(Data.Persistent.brushers.ToArray(), dentistAchievements);
		GuiManager.ShowPanel(dentistRewardsPanel);
	}

	protected override void DeInit()
	{
		base.DeInit();

		Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleOnBackButtonClicked;

		GuiManager.HidePanel(dentistRewardsPanel);
	}

	// Functions
	private void SetBrusherAchievement(Brusher brusher, Achievement achievement)
	{
		AchievementManager.Instance.GiveDentistAchievement(brusher, achievement);
	}

	private void SetCelebrationData(Brusher brusher, Achievement achievement)
	{
		ImageManager.says.GetNextImage(null, 1, brusher, achievement.identifier);
	}

	// Callbacks
	private void HandleOnOkPressed(Brusher brusher, Achievement achievement)
	{
		// The chosen brusher becomes the current one and the dentist-reward flag is set before the
		// achievement is granted and the transition starts.
		Data.Runtime.currentBrusher = brusher;
		Data.Runtime.isDentistRewardState = true;

		SetBrusherAchievement(brusher, achievement);
		SetCelebrationData(brusher, achievement);

		Transition.says.Go(AppStates.Celebrate);
	}

	private void HandleOnBackButtonClicked()
	{
		Transition.says.Go(AppStates.Settings);
	}
}
