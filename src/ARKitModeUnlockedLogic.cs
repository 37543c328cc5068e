/*
 * Shows a notice over the background panel with an empty button bar. Its only input is the panel's
 * Okay event, which plays a click and moves to the SelectBrusher state. The listener is added in
 * Init and removed in DeInit.
 */
using UnityEngine;

public class ARKitModeUnlockedLogic : StateBase
{
    public ARKitModeUnlockedPanel arKitModeUnlockedPanel;
    public BackgroundPanel backgroundPanel;
    public string basicClickSFX;

    protected override void Init ()
    {
        base.Init ();
        HookListeners();

        Singleton<ButtonBar>.Instance.SetButtons(null, null, null);
        GuiManager.ShowPanel(backgroundPanel);
        GuiManager.ShowPanel(arKitModeUnlockedPanel, 1);
    }

    protected override void DeInit ()
    {
        base.DeInit ();
        UnhookListeners();
        // Only the notice panel is hidden here; the background panel shown in Init is left as it
        // is.
        GuiManager.HidePanel(arKitModeUnlockedPanel);
    }

    private void HandleOnOkayClicked()
    {
        AudioController.Play(basicClickSFX);
        Transition.says.Go(AppStates.SelectBrusher, -1);
    }

    private void HookListeners()
    {
        arKitModeUnlockedPanel.OnOkayPressed += HandleOnOkayClicked;
    }

    private void UnhookListeners()
    {
        arKitModeUnlockedPanel.OnOkayPressed -= HandleOnOkayClicked;
    }
}
