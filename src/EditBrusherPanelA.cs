/*
 * Panel that only holds scene references for a slider, drag panel, labels and backdrop, plus a
 * static dragging flag that OnDragFinish resets to false.
 */
using UnityEngine;

public class EditBrusherPanelA : GuiPanel {

	public ImageSlider slider;
	public GameObject instructions;
	public GameObject ARKitBadge;
	public UILabel instructionsLabel;
	public UIDraggablePanel dragPanel;
	public UITexture backSprite;
	public GameObject characterPopAnimation;
	public string scrollingSFX = "Scroll Whooshes";

	static bool haxIsDragging = false;

	public void Awake ()
	{
	}

	public void OnDragFinish ()
	{
		haxIsDragging = false;
	}
}
