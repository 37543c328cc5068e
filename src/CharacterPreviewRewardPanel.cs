/*
 * Panel with one okay button; its release is relayed to OnOkayPressed subscribers, and showing or
 * hiding does nothing.
 */
using System;
using UnityEngine;


public class CharacterPreviewRewardPanel : GuiPanel {


	public event Action OnOkayPressed;

	[SerializeField]
	public GuiButton okayButton;

	void Start () {

		this.okayButton.OnReleased += HandleOnOkayPressed;
	}

	protected override void OnShown () {}

	protected override void OnHidden () {}

	void HandleOnOkayPressed (GuiButton obj)
	{
		if (this.OnOkayPressed != null) {
			this.OnOkayPressed ();
		}
	}
}
