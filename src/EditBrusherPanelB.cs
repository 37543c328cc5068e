/*
 * Panel with a text input and a save button whose click is relayed to OnSaveButtonClicked
 * subscribers.
 */
using System;
using UnityEngine;

public class EditBrusherPanelB : GuiPanel {

	public UIInput input;
	public GuiButton saveButton;
	public event Action OnSaveButtonClicked;

	public void Start ()
	{
		this.saveButton.OnClicked += HandleSaveButtonOnClicked;
	}

	void HandleSaveButtonOnClicked (GuiButton obj)
	{
		if (this.OnSaveButtonClicked != null) {
			this.OnSaveButtonClicked ();
		}
	}
}
