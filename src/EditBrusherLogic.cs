/*
 * Runs the screen where a brusher's name or picture is edited. Init makes sure a current brusher
 * exists, creating a default one when none is stored, and records the previous state from the
 * state machine history. It then hooks the button bar, panel and age-gate events and shows either
 * the name panel or the picture panel, depending on `CurrentEditMode`. Picking a character or pose
 * writes it to the current brusher and starts tweens whose finish callbacks swap the pose and
 * background. Deleting goes through a confirmation popup and then an age gate. DeInit must undo
 * each hook, because the events live on long-lived singletons and panels.
 */
using UnityEngine;
using System;

public class EditBrusherLogic : StateBase
{
    public EditBrusherPanelA editBrusherPanelA;
    public EditBrusherPanelB editBrusherPanelB;
    public BackgroundPanel backPanel;
    public AgeGatePanel ageGatePanel;
    /// <summary>
    /// Sound names passed to AudioController.Play for each button or selection change.
    /// </summary>
    public string homeButtonSFX;
    public string deleteButtonSFX;
    public string deleteConfirmButtonSFX;
    public string saveButtonSFX;
    public string characterChangeSFX;
    public string poseChangeSFX;
    public string settingsButtonSFX;
    public string backButtonSFX;

    /// <summary>
    /// True while the name flyout (panel B over panel A) is open; it changes what the Back button
    /// does.
    /// </summary>
    bool _isNameActive = false;
    /// <summary>
    /// Name of the state this screen was entered from, or empty when the history is empty. It picks
    /// the button bar layout and where Save goes next.
    /// </summary>
    string _lastState;
    /// <summary>
    /// Last applied avatar image and pose. They let repeat selections be skipped, and the tween
    /// callbacks read them to load the pose and background. DeInit resets them to empty and -1 so
    /// the first selection after re-entry always applies.
    /// </summary>
    string _lastCharacter;
    int _lastPose;

    protected override void Init()
    {
        base.Init();

        Data.Runtime.hasOpened = true;

        // With no stored brushers, a new one stamped with the app version and the current time,
        // with default unlocks, is handed to AddNewBrusher. Otherwise the first stored brusher is
        // used only when none is selected yet.
        if (Data.Persistent.brushers.Count == 0)
        {
            var brusher = new Brusher { versionNumber = Application.version, startDate = DateTime.Now };
            brusher.SetDefaultCharacterUnlock();
            Data.Runtime.AddNewBrusher(brusher);
        }
        else
        {
            if (Data.Runtime.currentBrusher == null) { Data.Runtime.currentBrusher = Data.Persistent.brushers[0]; }
        }

        // An empty string here is treated like coming from Initialize by UpdateButtonBar.
        _lastState = fsm.history.Count > 0 ? fsm.history.Peek().name : string.Empty;

        // HookListeners also calls slider.Init, so the slider is ready before UpdateUI calls
        // SetSelected on it.
        HookListeners();

        UpdateUI();
    }

    protected override void DeInit()
    {
        base.DeInit();

        // Hides any popup still showing, such as the delete confirmation, before the screen goes
        // away.
        Singleton<PopUpLogic>.Instance.HidePopUp();

        UnhookListeners();

        _lastState = string.Empty;
        _lastCharacter = string.Empty;
        _lastPose = -1;
        _isNameActive = false;

        // Closing the flyout through HandleToggleFlyOut also reverses the panel A tween, clears
        // `_isNameActive` and resets the button bar. The button bar is re-enabled at the end
        // because the delete flow may have hidden it.
        editBrusherPanelA.slider.flyOut.SetActive(false);
        HandleToggleFlyOut(false);
        GuiManager.HidePanel(editBrusherPanelA);
        GuiManager.HidePanel(editBrusherPanelB);
        GuiManager.HidePanel(ageGatePanel);
        Singleton<ButtonBar>.Instance.gameObject.SetActive(true);
    }

    void HandleOnHomeButtonClicked()
    {
        AudioController.Play(homeButtonSFX);
        Transition.says.Go(AppStates.Home);
    }

    void HandleOnDeleteButtonClicked()
    {
        AudioController.Play(deleteButtonSFX);
        // On confirm, both edit panels and the button bar are hidden while the age gate is shown.
        // Cancel passes no callback, so the screen is left as it was.
        Singleton<PopUpLogic>.Instance.Show(
            Localization.instance.Get("DeleteConfirmation"),
            Localization.instance.Get("Delete"),
            Localization.instance.Get("Cancel"),
            () => {
                AudioController.Play(deleteConfirmButtonSFX);
                GuiManager.HidePanel(editBrusherPanelA);
                GuiManager.HidePanel(editBrusherPanelB);
                Singleton<ButtonBar>.Instance.gameObject.SetActive(false);
                GuiManager.ShowPanel(ageGatePanel);
            }, null
        );
    }

    /// <summary>
    /// Only a passed age gate deletes the current brusher. The selection is then cleared and the
    /// app moves to SelectBrusher; the button bar is restored because the delete flow hid it.
    /// </summary>
    void HandleOnAgeGateSuccess()
    {
        GuiManager.HidePanel(ageGatePanel);
        Singleton<ButtonBar>.Instance.gameObject.SetActive(true);
        Data.Persistent.DeleteBrusher(Data.Runtime.currentBrusher);
        Data.Runtime.currentBrusher = null;
        Transition.says.Go(AppStates.SelectBrusher);
    }

    /// <summary>
    /// A failed age gate just restores both edit panels and the button bar; nothing is deleted.
    /// </summary>
    void HandleOnAgeGateFailure()
    {
        GuiManager.HidePanel(ageGatePanel);
        GuiManager.ShowPanel(editBrusherPanelA);
        GuiManager.ShowPanel(editBrusherPanelB);
        Singleton<ButtonBar>.Instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Save is also wired to the button bar's Skip button. An empty input falls back to the
    /// localized "NewBrusher" text. The name is stored through Utilities.EncryptData and read back
    /// with DecryptData in UpdateUI. `wasSaved` is what the Back button later checks to go Home.
    /// </summary>
    void HandleOnSaveButtonClicked()
    {
        AudioController.Play(saveButtonSFX);

        var name = editBrusherPanelB.input.value;
        Data.Runtime.currentBrusher.name = Utilities.EncryptData(string.IsNullOrEmpty(name) ? Localization.instance.Get("NewBrusher") : name);
        Data.Runtime.currentBrusher.wasSaved = true;
        Data.Instance.Save();

        // Returns to Home only when the screen was opened from Home; any other origin continues to
        // BrushOrScan.
        if (_lastState == AppStates.Home) { Transition.says.Go(AppStates.Home); }
        else { Transition.says.Go(AppStates.BrushOrScan); }
    }

    /// <summary>
    /// Example: the same image and pose as last time returns at once with no change. The same image
    /// with a new pose plays only the pose tween and the pose sound. A new image also plays the
    /// background tween and the character sound.
    /// </summary>
    void HandleCharacterPoseSelected(Character selectedChar, string newImage, int pose)
    {
        var newCharacter = newImage != _lastCharacter;
        var newPose = pose != _lastPose;

        if (!newCharacter && !newPose)
        {
            return;
        }

        Data.Runtime.currentBrusher.selectedCharacter = selectedChar;
        Data.Runtime.currentBrusher.avatar = newImage;
        Data.Runtime.currentBrusher.avatarPose = pose;

        _lastCharacter = newImage;
        _lastPose = pose;

        // A visible pose (alpha above 0) fades out over 0.15 s. An already hidden one fades back
        // in here only for a pose-only change; for a new character, HandleCharChange fades it in.
        if(Singleton<PosePicker>.Instance.GetCurrentPose () != null)
        {
            if (Singleton<PosePicker>.Instance.GetCurrentPose ().GetComponent<Renderer>().material.color.a > 0f) {
				iTween.FadeTo(Singleton<PosePicker>.Instance.GetCurrentPose(), 0f, 0.15f);
			} else if (Singleton<PosePicker>.Instance.GetCurrentPose ().GetComponent<Renderer> ().material.color.a < 1f) {
				if (!newCharacter) {
					iTween.FadeTo (Singleton<PosePicker>.Instance.GetCurrentPose (), 1f, 0.15f);
				}
			}
        }

        // The ARKit badge is shown only for an ARKit character, and only while the ARKit mode is
        // enabled.
        if (ARKitModeManager.Instance.IsARKitCharacter(selectedChar))
        {
            editBrusherPanelA.ARKitBadge.SetActive(ARKitModeManager.Instance.IsEnabled);
        }
        else
        {
            editBrusherPanelA.ARKitBadge.SetActive(false);
        }
        
        // Every group-0 tweener on the pop animation plays and gets HandlePoseChange on finish.
        // That callback removes itself, so it runs once per play.
        UITweener[] tweens = editBrusherPanelA.characterPopAnimation.GetComponents<UITweener>();
        foreach(UITweener tweener in tweens)
        {
            if(tweener.tweenGroup == 0)
            {
                tweener.Play();
                EventDelegate.Add(tweener.onFinished, HandlePoseChange);
            }
        }

        if (newCharacter)
        {
            AudioController.Play(characterChangeSFX);

            // Background tweens run only for a new character, and their finish callback swaps the
            // background texture.
            tweens = editBrusherPanelA.backSprite.GetComponents<UITweener>();
            foreach (UITweener tweener in tweens)
            {
                if (tweener.tweenGroup == 0)
                {
                    tweener.Play();
                    EventDelegate.Add(tweener.onFinished, HandleCharChange);
                }
            }
        }
        else
        {
            AudioController.Play(poseChangeSFX);
        }
    }

    /// <summary>
    /// Reads `_lastCharacter` and `_lastPose` when the tween ends, so a quick second selection
    /// loads the newest choice. The new atlas is loaded and shown before the previous one is
    /// unloaded. The callback then removes itself, fades the pose in and plays the tween in
    /// reverse.
    /// </summary>
    void HandlePoseChange()
    {
        Singleton<PosePicker>.Instance.LoadAtlas(_lastCharacter);
        Singleton<PosePicker>.Instance.ShowPose(_lastCharacter, _lastPose);
        Singleton<PosePicker>.Instance.UnloadPrevious();
        EventDelegate.Remove(UITweener.current.onFinished, HandlePoseChange);

        if (Singleton<PosePicker>.Instance.GetCurrentPose () != null) {
			iTween.FadeTo (Singleton<PosePicker>.Instance.GetCurrentPose (), 1f, 0.15f);
		}
        UITweener.current.Play(false);
    }

    /// <summary>
    /// Loads the new character's background texture from the asset bundle by the name AvatarHelper
    /// gives. It removes its own listener, reverses the tween and fades the pose back in, then
    /// saves data so the choice persists.
    /// </summary>
    void HandleCharChange()
    {
        string backResourceName = AvatarHelper.GetCharacterBackResourceName (_lastCharacter);
        editBrusherPanelA.backSprite.GetComponent<UITexture>().mainTexture = AssetBundleFileManager.Instance.LoadAsset<Texture>(backResourceName);
        EventDelegate.Remove(UITweener.current.onFinished, HandleCharChange);
        UITweener.current.Play(false);
        if (Singleton<PosePicker>.Instance.GetCurrentPose () != null) {
			iTween.FadeTo (Singleton<PosePicker>.Instance.GetCurrentPose (), 1f, 0.15f);
		}
        Data.Instance.Save();
    }

    void HandleOnSettingsButtonClicked()
    {
        AudioController.Play(settingsButtonSFX);
        Transition.says.Go(AppStates.Settings);
    }

    /// <summary>
    /// With the name flyout open, Back only closes it. Otherwise parent mode asks for confirmation
    /// before leaving it for SelectBrusher. A saved brusher goes Home, and an unsaved or missing
    /// one goes to SelectBrusher.
    /// </summary>
    void HandleOnBackButtonClicked()
    {
        AudioController.Play(backButtonSFX);
        if (_isNameActive)
        {
            editBrusherPanelA.slider.flyOut.SetActive(false);
            HandleToggleFlyOut(false);      
        }
        else
        {
            if (Data.Runtime.parentMode)
            {
                Singleton<PopUpLogic>.Instance.Show(
                    Localization.instance.Get("LeavingParentModeConfirmation"),
                    Localization.instance.Get("Ok"),
                    Localization.instance.Get("Cancel"),
                    () => {
                        Data.Runtime.parentMode = false;
                        AudioController.Play(homeButtonSFX);
                        Transition.says.Go(AppStates.SelectBrusher);
                    }, null
                );
            }
            else if (Data.Runtime.currentBrusher != null && Data.Runtime.currentBrusher.wasSaved)
            {
                Transition.says.Go(AppStates.Home);
            }
            else
            {
                Transition.says.Go(AppStates.SelectBrusher);
            }
        }
    }

    /// <summary>
    /// Shows or hides panel B and plays panel A's tween 23 forward or in reverse to match. The flag
    /// and the button bar are then updated, so Back and the bar follow the flyout state.
    /// </summary>
    void HandleToggleFlyOut(bool active)
    {
        if (active) { GuiManager.ShowPanel(editBrusherPanelB, 1); }
        else { GuiManager.HidePanel(editBrusherPanelB, 2); }
        
        var dir = active ? TweenDirection.Forward : TweenDirection.Reverse;
        editBrusherPanelA.Tween(23, Visibility.Shown, dir);

        _isNameActive = active;

        UpdateButtonBar();
    }

    /// <summary>
    /// Each `+=` here has a matching `-=` in UnhookListeners; the two are called from Init and
    /// DeInit. Without the unhook, re-entering the screen would attach the handlers twice.
    /// </summary>
    void HookListeners()
    {
        Singleton<ButtonBar>.Instance.OnSettingsButtonClicked += HandleOnSettingsButtonClicked;
        Singleton<ButtonBar>.Instance.OnHomeButtonClicked += HandleOnHomeButtonClicked;
        Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleOnBackButtonClicked;
        Singleton<ButtonBar>.Instance.OnDeleteButtonClicked += HandleOnDeleteButtonClicked;
        Singleton<ButtonBar>.Instance.OnSkipButtonClicked += HandleOnSaveButtonClicked;
        editBrusherPanelA.slider.OnImageVariantSelected += HandleCharacterPoseSelected;
        editBrusherPanelA.slider.OnToggleFlyOut += HandleToggleFlyOut;
        editBrusherPanelB.OnSaveButtonClicked += HandleOnSaveButtonClicked;
        ageGatePanel.OnSuccess += HandleOnAgeGateSuccess;
        ageGatePanel.OnFailure += HandleOnAgeGateFailure;
        editBrusherPanelA.slider.Init();
    }

    void UnhookListeners()
    {
        Singleton<ButtonBar>.Instance.OnSettingsButtonClicked -= HandleOnSettingsButtonClicked;
        Singleton<ButtonBar>.Instance.OnHomeButtonClicked -= HandleOnHomeButtonClicked;
        Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleOnBackButtonClicked;
        Singleton<ButtonBar>.Instance.OnDeleteButtonClicked -= HandleOnDeleteButtonClicked;
        Singleton<ButtonBar>.Instance.OnSkipButtonClicked -= HandleOnSaveButtonClicked;
        editBrusherPanelA.slider.OnImageVariantSelected -= HandleCharacterPoseSelected;
        editBrusherPanelA.slider.OnToggleFlyOut -= HandleToggleFlyOut;
        editBrusherPanelB.OnSaveButtonClicked -= HandleOnSaveButtonClicked;
        ageGatePanel.OnSuccess -= HandleOnAgeGateSuccess;
        ageGatePanel.OnFailure -= HandleOnAgeGateFailure;
        editBrusherPanelA.slider.DeInit();
    }

	/// <summary>
	/// Example: coming from Home gives Home, Settings and Delete. Coming from any other named state
	/// gives Back and Settings. An empty history or Initialize leaves only Settings.
	/// </summary>
	void UpdateButtonBar()
	{
		if (_lastState == AppStates.Home)
		{
			Singleton<ButtonBar>.Instance.SetButtons("Home", "Settings", "Delete");
		}
		else if (_lastState != string.Empty && _lastState != AppStates.Initialize)
		{
			Singleton<ButtonBar>.Instance.SetButtons("Back", "Settings", null); 
		}
		else
		{
			Singleton<ButtonBar>.Instance.SetButtons(null, "Settings", null);
		}
	}

    /// <summary>
    /// Name mode shows panel B and clears the button bar. Picture mode shows panel A and preselects
    /// the stored avatar, but only when it is non-empty and the pose is not -1. The decrypted name
    /// is put into the input in both modes, so Save writes it back unchanged from picture mode.
    /// </summary>
    void UpdateUI()
    {
        if (Data.Runtime.CurrentEditMode == RuntimeData.EditMode.Name)
        {
            GuiManager.ShowPanel(backPanel, 1);
            editBrusherPanelB.input.value = Utilities.DecryptData(Data.Runtime.currentBrusher.name);
            GuiManager.ShowPanel(editBrusherPanelB, 1);
            Singleton<ButtonBar>.Instance.SetButtons(null, null, null);
        }
        else if (Data.Runtime.CurrentEditMode == RuntimeData.EditMode.Picture)
        {
            GuiManager.ShowPanel(backPanel, 1);
            editBrusherPanelB.input.value = Utilities.DecryptData(Data.Runtime.currentBrusher.name);
            GuiManager.ShowPanel(editBrusherPanelA, 1);
            if (Data.Runtime.currentBrusher.avatar != string.Empty && Data.Runtime.currentBrusher.avatarPose != -1)
            {
                editBrusherPanelA.slider.SetSelected(Data.Runtime.currentBrusher.avatar, Data.Runtime.currentBrusher.avatarPose);
            }
            
            UpdateButtonBar();
            
        }
    }
}
