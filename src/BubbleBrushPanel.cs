/*
 * Inspector holder for three position anchors and an exit tween, with no behaviour.
 */
using UnityEngine;

public class BubbleBrushPanel : GuiPanel
{	
	public Transform posRefLeft;
	public Transform posRefRight;
	public Transform posRefCenter;
	
	public TweenPosition exitTween;
}
