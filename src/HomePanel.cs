/*
 * Main menu panel whose buttons each raise their own argument-free event, leaving the action to
 * subscribers. When shown, it enables the buttons, despawns leftover pose objects, displays the
 * current brusher and loads that brusher's backdrop texture. When hidden, it closes any active
 * popup. ToggleButtonsEnabled switches the menu buttons' colliders together and shows the ARKit
 * button only for ARKit characters while ARKit mode is enabled.
 */
using System;
using System.Collections;
using UnityEngine;
using PathologicalGames;


public class HomePanel : GuiPanel {

	public event Action OnBrushMenuBrush;
	public event Action OnBrushMenuCalendar;
	public event Action OnBrushMenuStickers;
	public event Action OnBrushMenuEdit;
	public event Action OnBrushMenuChangePicture;
	public event Action OnBrushMenuScan;

	public event Action OnARKitButtonClicked;

	public GuiButton brushButton;
	public GuiButton calendarButton;
	public GuiButton stickerButton;
	public GuiButton editButton;
	public GuiButton changePictureButton;
	public GuiButton scanButton;
	public GuiButton arkitButton;
	public UITexture backSprite;
	public BrusherPanel brusherPanel;
	public UITweener glintTween;

	bool showsExitPopup;

	protected void Start ()
	{
		this.brushButton.OnClicked += HandleBrushButtonOnClicked;
		this.calendarButton.OnClicked += HandleCalendarButtonOnClicked;
		this.stickerButton.OnClicked += HandleStickerButtonOnClicked;
		this.editButton.OnClicked += HandleEditButtonOnClicked;
		this.changePictureButton.OnClicked += HandleChangePictureButton;
		this.scanButton.OnClicked += HandleScanButton;

		this.arkitButton.OnClicked += HandleARKitButtonOnClicked;
	}

	/// <summary>
	/// Waits one second, then re-enables every menu button.
	/// </summary>
	IEnumerator WaitToEnableButtons ()
	{
		yield return new WaitForSeconds (1f);
		ToggleButtonsEnabled (true);
	}

	void HandleEditButtonOnClicked (GuiButton obj)
	{
		if (this.OnBrushMenuEdit != null) {
			this.OnBrushMenuEdit ();
		}
	}

	void HandleStickerButtonOnClicked (GuiButton obj)
	{
		if (this.OnBrushMenuStickers != null) {
			this.OnBrushMenuStickers ();
		}
	}

	void HandleCalendarButtonOnClicked (GuiButton obj)
	{
		if (this.OnBrushMenuCalendar != null) {
			this.OnBrushMenuCalendar ();
		}
	}

	void HandleBrushButtonOnClicked (GuiButton obj)
	{
		if (this.OnBrushMenuBrush != null) {
			this.OnBrushMenuBrush ();
		}
	}

	void HandleChangePictureButton (GuiButton obj)
	{
		if (this.OnBrushMenuChangePicture != null) {
			this.OnBrushMenuChangePicture ();
		}
	}

	void HandleScanButton (GuiButton obj)
	{
		if (this.OnBrushMenuScan != null) {
			this.OnBrushMenuScan ();
		}
	}

	void HandleARKitButtonOnClicked(GuiButton obj)
	{
		if (this.OnARKitButtonClicked != null)
		{
			this.OnARKitButtonClicked ();
		}
	}

	protected override void OnShown ()
	{
		Debug.Log ("HomePanel Shown!!");
		ToggleButtonsEnabled (true);
		this.glintTween.enabled = true;

		// despawn unused poses
		Transform[] poses = brusherPanel.poseRoot.GetComponentsInChildren<Transform> ();
		if (poses.Length > 0) {
			for (int i = 0; i < poses.Length; i++) {
				// This compares names rather than parents, so every descendant not named like the
				// root is despawned, nested ones included.
				if (poses [i].name != brusherPanel.poseRoot.name)
					PoolManager.Pools ["CutPose"].Despawn (poses [i]);
			}
		}

		brusherPanel.SetBrusher (Data.Runtime.currentBrusher);

		// The backdrop follows the current brusher's avatar and is reloaded through the asset
		// bundle manager on every show.
		string resourceName = AvatarHelper.GetCharacterBackResourceName (Data.Runtime.currentBrusher.avatar);
		backSprite.mainTexture = AssetBundleFileManager.Instance.LoadAsset<Texture> (resourceName);
	}

	protected override void OnHidden ()
	{
		// Only an active popup is hidden, and showsExitPopup is reset along with it.
		if (Singleton<PopUpLogic>.Instance.popPanel.IsActive) {
			showsExitPopup = false;
			Singleton<PopUpLogic>.Instance.HidePopUp ();
		}
	}

	public void ToggleButtonsEnabled (bool toggle)
	{
		// Only the colliders change, so the buttons stay visible but stop taking input.
		this.brushButton.GetComponent<Collider> ().enabled = toggle;
		this.calendarButton.GetComponent<Collider> ().enabled = toggle;
		this.stickerButton.GetComponent<Collider> ().enabled = toggle;
		this.editButton.GetComponent<Collider> ().enabled = toggle;
		this.changePictureButton.GetComponent<Collider> ().enabled = toggle;
		this.scanButton.GetComponent<Collider> ().enabled = toggle;

		// The ARKit button is shown or hidden with SetActive and stays hidden, whatever toggle is,
		// unless the character is an ARKit one and ARKit mode is enabled.
		if (ARKitModeManager.Instance.IsARKitCharacter(Data.Runtime.currentBrusher.selectedCharacter))
		{
			this.arkitButton.gameObject.SetActive (ARKitModeManager.Instance.IsEnabled && toggle);
		}
		else
		{
			this.arkitButton.gameObject.SetActive (false);
		}
	}



}
