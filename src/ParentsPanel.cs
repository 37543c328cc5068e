/*
 * GuiPanel subclass whose Start is empty; it adds no behaviour.
 */
using UnityEngine;

public class ParentsPanel : GuiPanel
{
	GameObject stickersButton;

	protected void Start ()
	{
	}
}
