/*
 * State that shows a scan-type panel over the background and hooks its brush and paste buttons and
 * the shared back button; each handler only plays a click sound and changes no state.
 */
using UnityEngine;

public class ScanProductTypeLogic : StateBase
{
    public ScanProductTypePanel scanProductTypePanel;
    public BackgroundPanel backgroundPanel;

    public string basicClickSFX;

	protected override void Init()
    {
        base.Init();

        HookListeners();

        GuiManager.ShowPanel(backgroundPanel);
        GuiManager.ShowPanel(scanProductTypePanel);
	}

	protected override void DeInit()
    {
        base.DeInit();

        UnhookListeners();

        // Only the scan panel is hidden on DeInit; the background panel shown in Init is left as
        // it is.
        GuiManager.HidePanel(scanProductTypePanel);
	}

    private void HandleOnScanBrushClicked()
    {
        AudioController.Play(basicClickSFX);
    }

    private void HandleOnScanPasteClicked()
    {
        AudioController.Play(basicClickSFX);
    }
    
    private void HandleOnBackButtonClicked()
    {
        AudioController.Play(basicClickSFX);
    }

    private void HookListeners()
    {
        // These subscriptions are removed in matching pairs on DeInit, so the shared button bar
        // stops calling this state once it is left.
        Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleOnBackButtonClicked;
        this.scanProductTypePanel.OnScanBrushPressed += HandleOnScanBrushClicked;
        this.scanProductTypePanel.OnScanPastePressed += HandleOnScanPasteClicked;
    }

    private void UnhookListeners()
    {
        Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleOnBackButtonClicked;
        this.scanProductTypePanel.OnScanBrushPressed -= HandleOnScanBrushClicked;
        this.scanProductTypePanel.OnScanPastePressed -= HandleOnScanPasteClicked;
    }
}
