using UnityEngine;

public class CharacterPreviewRewardLogic : StateBase
{
	public CharacterPreviewRewardPanel characterPreviewRewardPanel;

	public BackgroundPanel backgroundPanel;

	public string basicClickSFX;

	// Overrides
	protected override void Init()
	{
		base.Init();

		// Set and reset the soonest we can
		ImageManager.says.awardSticker = Data.Runtime.emptyTexture;
		ImageManager.says.currentSticker = Data.Runtime.emptyTexture;

		HookListeners();

		Singleton<ButtonBar>.Instance.SetButtons(null, null, null);

		GuiManager.ShowPanel(backgroundPanel);
		GuiManager.ShowPanel(characterPreviewRewardPanel, 1);
	}

	protected override void DeInit()
	{
		base.DeInit();

		UnhookListeners();

		// Hide all panels
		GuiManager.HidePanel(characterPreviewRewardPanel);
	}

	// Callbacks
	private void HandleOnOkayClicked()
	{
		// Play sfx
		AudioController.Play(basicClickSFX);

		// Prevent this state from showing more rewards
		ImageManager.says.awardSticker = Data.Runtime.emptyTexture;
		ImageManager.says.currentSticker = Data.Runtime.emptyTexture;

		// Go to celebrate state
		Transition.says.Go(AppStates.Celebrate);
	}

	private void HookListeners()
	{
		characterPreviewRewardPanel.OnOkayPressed += HandleOnOkayClicked;
	}

	private void UnhookListeners()
	{
		characterPreviewRewardPanel.OnOkayPressed -= HandleOnOkayClicked;
	}
}
