/*
 * Forwards a release of its one okay button as the OnOkayPressed event; the handler is attached
 * once in Start, not on each show.
 */
using System;
using UnityEngine;

public class ARKitModeUnlockedPanel : GuiPanel
{
	[SerializeField]
	private GuiButton okayButton;

	public string basicClickSFX;

	public event Action OnOkayPressed;

	private void Start()
	{
		okayButton.OnReleased += HandleOnOkayPressed;
	}

	protected override void OnShown()
	{
	}

	protected override void OnHidden()
	{
	}

	private void HandleOnOkayPressed(GuiButton obj)
	{
		if (this.OnOkayPressed != null)
		{
			this.OnOkayPressed();
		}
	}
}
