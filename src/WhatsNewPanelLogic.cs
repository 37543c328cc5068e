/// <summary>
/// Shows the "what's new" panel over the background panel with an empty button bar, and when its
/// Okay event fires it plays a click sound and moves to brusher selection. Init hooks the Okay
/// handler; DeInit removes it and hides only the what's-new panel, leaving the background panel
/// shown.
/// </summary>
public class WhatsNewPanelLogic : StateBase
{
    public WhatsNewPanel whatsNewPanel;
	public BackgroundPanel backgroundPanel;

    public string basicClickSFX;

    protected override void Init()
    {
        base.Init();
        HookListeners();

        Singleton<ButtonBar>.Instance.SetButtons();
		GuiManager.ShowPanel(backgroundPanel);
        GuiManager.ShowPanel(whatsNewPanel, 1);
    }

    protected override void DeInit()
    {
        base.DeInit();
        UnhookListeners();

        GuiManager.HidePanel(whatsNewPanel);
    }

    private void HandleOnOkayClicked()
    {
        AudioController.Play(basicClickSFX);
        Transition.says.Go(AppStates.SelectBrusher);
    }

    private void HookListeners()
    {
        whatsNewPanel.OnOkayPressed += HandleOnOkayClicked;
    }

    private void UnhookListeners()
    {
        whatsNewPanel.OnOkayPressed -= HandleOnOkayClicked;
    }
}
