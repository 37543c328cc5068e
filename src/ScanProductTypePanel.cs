/*
 * Offers a choice between scanning toothpaste and scanning a brush, and forwards each button
 * release as its own event. Start subscribes the two handlers once; showing and hiding run the
 * UpdateUI and ClearData hooks.
 */
using System;
using ALVOVIA.Platforms.SwrveManager;
using UnityEngine;

public class ScanProductTypePanel : GuiPanel
{
    public event Action             OnScanPastePressed;
    public event Action             OnScanBrushPressed;
    public string                   basicClickSFX;

    [SerializeField]
    private GuiButton               pasteButton;
    [SerializeField]
    private GuiButton               brushButton;

    // Use this for initialization
    private void Start()
    {
        pasteButton.OnReleased += HandleOnScanPaste;
        brushButton.OnReleased += HandleOnScanBrush;
    }

    protected override void OnShown()
    {
        UpdateUI();
    }

    protected override void OnHidden()
    {
        ClearData();
    }

    private void UpdateUI()
    {
    }

    private void ClearData()
    {
    }

    /// <summary>
    /// Both handlers ignore the button argument and do nothing when no one has subscribed.
    /// </summary>
    private void HandleOnScanPaste(GuiButton obj)
    {
        if (OnScanPastePressed != null)
        {
            OnScanPastePressed();
        }
    }

    private void HandleOnScanBrush(GuiButton obj)
    {
        if (OnScanBrushPressed != null)
        {
            OnScanBrushPressed();
        }
    }
}
