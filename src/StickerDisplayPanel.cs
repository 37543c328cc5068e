using UnityEngine;

/// <summary>
/// The enlarged view of one sticker: imageToShow holds the sticker's picture and clearButton
/// closes the view.
/// </summary>
public class StickerDisplayPanel : GuiPanel
{
	public UITexture imageToShow;
	public GuiButton clearButton;
}
