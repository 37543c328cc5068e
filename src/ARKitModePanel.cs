/*
 * Turns releases of five buttons on an AR placement screen into sound cues and parameterless
 * events that other code subscribes to. Each time the panel is shown, OnShown rebinds every button
 * handler and loads the current brusher into the embedded brusher panel. Each handler plays its
 * own sound first and then raises its matching event, doing nothing more when no one listens.
 */
using System;
using UnityEngine;

public class ARKitModePanel : GuiPanel
{
	public BrusherPanel panelBrusher;

	public GuiButton repositionButton;

	public GuiButton screenShotButton;

	public GuiButton placeButton;

	public GuiButton saveScreenShotButton;

	public GuiButton cancelScreenShotButton;

	public GameObject findFlatLabel;

	public GameObject screenShotRoot;

	public UITexture screenShotTexture;

	public event Action OnRepositionPressed;

	public event Action OnScreenShotConfirmationPressed;

	public event Action OnPlacedPressed;

	public event Action OnSaveScreenShotPressed;

	public event Action OnCancelScreenShotPressed;

	protected override void OnShown()
	{
		// Removing each handler before adding it keeps one subscription per button, so showing the
		// panel several times doesn't make a single release raise an event twice.
		repositionButton.OnReleased -= HandleReposition;
		repositionButton.OnReleased += HandleReposition;
		screenShotButton.OnReleased -= HandleScreenShot;
		screenShotButton.OnReleased += HandleScreenShot;
		placeButton.OnReleased -= HandlePlace;
		placeButton.OnReleased += HandlePlace;
		saveScreenShotButton.OnReleased -= HandleSaveScreenShot;
		saveScreenShotButton.OnReleased += HandleSaveScreenShot;
		cancelScreenShotButton.OnReleased -= HandleCancelScreenShot;
		cancelScreenShotButton.OnReleased += HandleCancelScreenShot;
		// The brusher is read from shared runtime data on every show, so the panel reflects any
		// change made while it was hidden.
		panelBrusher.SetBrusher(Data.Runtime.currentBrusher);
		panelBrusher.gameObject.SetActive(true);
	}

	private void HandleReposition(GuiButton obj)
	{
		AudioController.Play("btn_move_start");
		if (this.OnRepositionPressed != null)
		{
			this.OnRepositionPressed();
		}
	}

	private void HandleScreenShot(GuiButton obj)
	{
		AudioController.Play("btn_camera");
		if (this.OnScreenShotConfirmationPressed != null)
		{
			this.OnScreenShotConfirmationPressed();
		}
	}

	private void HandlePlace(GuiButton obj)
	{
		AudioController.Play("btn_move_checkmark");
		if (this.OnPlacedPressed != null)
		{
			this.OnPlacedPressed();
		}
	}

	private void HandleSaveScreenShot(GuiButton obj)
	{
		AudioController.Play("btn_picture_save");
		if (this.OnSaveScreenShotPressed != null)
		{
			this.OnSaveScreenShotPressed();
		}
	}

	private void HandleCancelScreenShot(GuiButton obj)
	{
		AudioController.Play("btn_picture_cancel");
		if (this.OnCancelScreenShotPressed != null)
		{
			this.OnCancelScreenShotPressed();
		}
	}
}
