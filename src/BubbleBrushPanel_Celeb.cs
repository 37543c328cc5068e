/*
 * Panel exposing a single okay button for other code to hook, with no behaviour.
 */
using UnityEngine;

public class BubbleBrushPanel_Celeb : GuiPanel
{		
	public GuiButton okayButton;
}
