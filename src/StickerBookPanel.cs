/*
 * Declares the sticker book panel, a GuiPanel that adds no members of its own.
 */
using UnityEngine;

public class StickerBookPanel : GuiPanel
{
}
