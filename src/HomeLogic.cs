/*
 * Runs the home menu state. Init picks a current brusher and queues missing sticker books for
 * download once per instance. It then starts the menu music, hooks the menu events, shows the
 * panels, may show a one-time purchase prompt, resets sticker award data and frees unused assets.
 * Each menu handler plays a sound and moves to another state. Brushing is allowed once per
 * half-day and goes through a coroutine that waits for CharIntroRoots. Listeners are removed in
 * DeInit and also when the character intro transition starts.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class HomeLogic : StateBase
{
    public AugmentedRealityManager augmentedRealityManager;
    public HomePanel brushMenuPanel;
    public BackgroundPanel backgroundPanel;
    public EditBrusherLogic editBrusherLogic;
    public float delay;
    public int daysBeforeBuyPrompt;
    public string backButtonSFX;
    public string settingsButtonSFX;
    public string brushButtonSFX;
    public string calendarButtonSFX;
    public string stickersButtonSFX;
    public string editButtonSFX;

    float curDelay;
    string targetState;
    bool hasPrompted;
    /// <summary>
    /// Keeps BeginCharacterIntro from starting the intro transition twice; Init resets it.
    /// </summary>
    bool isInTransition;

    /// <summary>
    /// Makes the sticker download scan run only once for this component's lifetime.
    /// </summary>
    bool hasCheckedForStickers = false;

    protected override void Init()
    {
        base.Init();
        // Code below reads `currentBrusher` without a null check, so a brusher must be selected or
        // stored by this point.
        if (Data.Runtime.currentBrusher == null && Data.Persistent.brushers.Count > 0) { Data.Runtime.currentBrusher = Data.Persistent.brushers[0]; }
        
        ARKitModeManager.Instance.CheckForARKitModeUnlocked();

        if(!hasCheckedForStickers)
        {
            // We want to add any missing stickers as high-priority downloads.

            // First, create a list of the stickers to download, which is empty by default
            LinkedList<string> stickersToDownload = new LinkedList<string>();

            // Next, check whether we need to download the selected character's sticker book
            StickerBookData selectedCharacterBook = CharacterManager.Instance.GetCharacterByLegacyId((int)Data.Runtime.currentBrusher.selectedCharacter).Book;
            if (Utilities.DoesStickerBookNeedDownload(selectedCharacterBook))
            {
                stickersToDownload.AddLast(selectedCharacterBook.Name);
            }

            // Next, check all characters, to see if their catalogued stickers are present
            foreach (Character curCharacter in Enum.GetValues(typeof(Character)))
            {
                StickerBookData curBook = CharacterManager.Instance.GetCharacterByLegacyId((int)curCharacter).Book;
                // The Contains check keeps the selected character's book, already queued first,
                // from being added twice.
                if(!stickersToDownload.Contains(curBook.Name) && Utilities.DoesStickerBookNeedDownload(curBook))
                {
                    stickersToDownload.AddLast(curBook.Name);
                }
            }
            
            // Finally, move all missing stickers into the download queue
            int taskPriority = 0;
            // Example: with three books, the priorities are int.MaxValue, int.MaxValue-1 and
            // int.MaxValue-2, in list order. The selected character's book gets the top value.
            foreach (string downloadBook in stickersToDownload)
            {
                Singleton<DownloadManager>.Instance.AddDownloadTask(new DownloadTask(int.MaxValue - taskPriority, "Stickers/" + downloadBook + ".zip", Application.persistentDataPath + "/" + downloadBook + ".zip", Application.persistentDataPath + "/"));
                taskPriority++;
            }
            Singleton<DownloadManager>.Instance.StartDownload();

            hasCheckedForStickers = true;
        }

        // Music starts only when enabled and not already playing, so returning Home does not
        // restart the track.
        if (Data.Persistent.isMusicPlaying && !AudioController.IsPlaying("Main Menu"))
        {
            AudioController.Play("Main Menu");
        }
        
        HookListeners();
        Singleton<ButtonBar>.Instance.SetButtons("Back", "Settings", null);
        Singleton<ButtonBar>.Instance.SetButtonsActive(true);

        GuiManager.ShowPanel(brushMenuPanel);
        GuiManager.ShowPanel(backgroundPanel);

        // The prompt appears once CurrentDay reaches `daysBeforeBuyPrompt`. It is marked as shown
        // only when OK is pressed, so a brusher that never confirms sees it again.
        if(Data.Runtime.currentBrusher.CurrentDay >= daysBeforeBuyPrompt && !Data.Runtime.currentBrusher.hasPromptedPurchased)
        {
            Singleton<PopUpLogic>.Instance.ShowSingle(Localization.instance.Get("NewBrushTime"), Localization.instance.Get("Ok"), () => {
                AudioController.Play(this.backButtonSFX);
                Data.Runtime.currentBrusher.hasPromptedPurchased = true;
                GuiManager.HidePanel(Singleton<PopUpLogic>.Instance.popPanel);
            });
        }

        Data.Runtime.currentBrusher.SortCalendarEntries();

        // Clears any sticker award left from an earlier brushing session before the menu is used.
        ImageManager.says.achieveAward = new StickerUnlocked();
        ImageManager.says.brushAward = new StickerUnlocked();
        ImageManager.says.awardSticker = Data.Runtime.emptyTexture;
        ImageManager.says.currentSticker = Data.Runtime.emptyTexture;

        Singleton<PosePicker>.Instance.Cleanup();

        Resources.UnloadUnusedAssets();
        Caching.ClearCache();

        if (Data.Runtime.isUpdating)
        {
            Singleton<PopUpLogic>.Instance.ShowSingle(Localization.instance.Get("Upgrading"), Localization.instance.Get("Ok"), delegate
            {
                AudioController.Play("Cancel Click");
            });
        }

        Singleton<CharIntroRoots>.Instance.Listen();

        isInTransition = false;

        // Logs the seconds since SettingsLogic.ModeTime, cut to whole seconds, as a
        // "parent_profile" timing event. This happens only after Settings was entered in parent
        // mode and when the analytics instance exists.
        if(SettingsLogic.DidEnterSettings && Data.Runtime.parentMode && ALVOVIA.Platforms.SwrveManager.SwrveManager.instance != null)
        {
            double t = (DateTime.Now - SettingsLogic.ModeTime).TotalSeconds;
            var timingEvent = new ALVOVIA.Platforms.SwrveManager.Analytics.TimingAnalytics((int)t, "parent_profile");
			ALVOVIA.Platforms.SwrveManager.SwrveManager.instance.LogTimingAction(timingEvent);
        }
    }

    protected override void DeInit()
    {
        base.DeInit();
        UnhookListeners();
        GuiManager.HidePanel(brushMenuPanel, 2);
    }

    void HandleOnBrushMenuBack()
    {
        Transition.says.Go(AppStates.SelectBrusher, -10, 1.5f);
        AudioController.Play(backButtonSFX);
    }

    void HandleOnBrushMenuSettings()
    {
        // While an update is running, Settings is blocked and only a notice popup is shown.
        if (Data.Runtime.isUpdating)
        {
            Singleton<PopUpLogic>.Instance.ShowSingle(Localization.instance.Get("Upgrading"), Localization.instance.Get("Ok"), delegate
            {
                AudioController.Play("Cancel Click");
            });
        }
        else
        {
            Transition.says.Go(AppStates.Settings, -1, 0f);
            AudioController.Play(settingsButtonSFX);
        }
    }

    void HandleOnBrushMenuBrush()
    {
        AudioController.Play(brushButtonSFX);

        var progress = Data.Runtime.currentBrusher.TodayProgress;
        var alreadyBrushed = string.Empty;

        // Hours before 12 count as morning. Example: at 9:00 with no morning brushing, the intro
        // starts. At 15:00 with the evening already done, the AlreadyBrushedEvening popup is shown
        // instead.
        if ((DateTime.Now.Hour < 12 && !progress.morning) || (DateTime.Now.Hour >= 12 && !progress.evening))
        {
            if (Data.Persistent.isMusicPlaying && AudioController.IsPlaying("Main Menu"))
            {
                AudioController.Stop("Main Menu", 1f);
            }
            Data.Runtime.PrebrushVideo = true;

            //ARK Debug Code
            Singleton<ButtonBar>.Instance.SetButtonsActive(false);
            augmentedRealityManager.DebugMarkerEvent((int)Data.Runtime.currentBrusher.selectedCharacter);
            StartCoroutine(BeginCharacterIntro(Data.Runtime.currentBrusher.selectedCharacter));
        }
        else
        {
            if (progress.morning && DateTime.Now.Hour < 12)
            {
                alreadyBrushed = "AlreadyBrushedMorning";
            }
            else
            {
                alreadyBrushed = "AlreadyBrushedEvening";
            }

            Singleton<PopUpLogic>.Instance.ShowSingle(Localization.instance.Get(alreadyBrushed), Localization.instance.Get("Ok"), () => {
                AudioController.Play(settingsButtonSFX);
                GuiManager.HidePanel(Singleton<PopUpLogic>.Instance.popPanel);
            }
            );
        }
    }

    /// <summary>
    /// Waits one frame at a time until CharIntroRoots is ready, then tells it to ignore. Only the
    /// first call unhooks the listeners and starts the transition, using the character's effect
    /// index.
    /// </summary>
    IEnumerator BeginCharacterIntro(Character character)
    {
        while(!Singleton<CharIntroRoots>.Instance.isReady) {
            yield return new WaitForEndOfFrame();
        }
        Singleton<CharIntroRoots>.Instance.Ignore();
        
        if (!isInTransition)
        {
            UnhookListeners();
            isInTransition = true;
            
            var charData = CharacterManager.Instance.GetCharacterByLegacyId((int)character);
            Transition.says.Go(AppStates.CharacterIntro, charData.EffectIndex);

        }
        
        // The bar is re-enabled even when a transition was already in progress.
        Singleton<ButtonBar>.Instance.SetButtonsActive(true);
    }

    void HandleOnBrushMenuCalendar()
    {
        // Opens the calendar in viewing mode rather than adding a new entry.
        CalendarLogic.addingNew = false;
        AudioController.Play(calendarButtonSFX);
        Transition.says.Go(AppStates.Calendar, -20);
    }

    void HandleOnBrushMenuStickers()
    {
        Transition.says.Go(AppStates.StickerBook, -20);
        AudioController.Play(stickersButtonSFX);
    }

    void HandleOnBrushMenuEdit()
    {
        // The edit mode must be set before the transition, because EditBrusherLogic's Init reads
        // it to pick the name panel.
        Data.Runtime.CurrentEditMode = RuntimeData.EditMode.Name;
        Transition.says.Go(AppStates.EditBrusher);
        AudioController.Play(editButtonSFX);
    }

    void HandleOnBrushMenuScan()
    {
        AudioController.Play(settingsButtonSFX);
        Transition.says.Go(AppStates.BrushDetection);
    }

    void HandleOnBrushMenuChangePicture()
    {
        // Picture mode makes EditBrusherLogic open the character slider panel instead of the name
        // panel.
        Data.Runtime.CurrentEditMode = RuntimeData.EditMode.Picture;
        Transition.says.Go(AppStates.EditBrusher);
        AudioController.Play(editButtonSFX);
    }

    void HandleARKitClicked()
    {
        AudioController.Play("btn_armode_start");
        Transition.says.Go(AppStates.ARKitMode);
    }

    /// <summary>
    /// Mirrors UnhookListeners; each subscription here must be removed there to avoid handlers
    /// running twice.
    /// </summary>
    void HookListeners()
    {
        Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleOnBrushMenuBack;
        Singleton<ButtonBar>.Instance.OnSettingsButtonClicked += HandleOnBrushMenuSettings;
        brushMenuPanel.OnBrushMenuBrush += HandleOnBrushMenuBrush;
        brushMenuPanel.OnBrushMenuCalendar += HandleOnBrushMenuCalendar;
        brushMenuPanel.OnBrushMenuStickers += HandleOnBrushMenuStickers;
        brushMenuPanel.OnBrushMenuEdit += HandleOnBrushMenuEdit;
        brushMenuPanel.OnBrushMenuScan += HandleOnBrushMenuScan;
        brushMenuPanel.OnBrushMenuChangePicture += HandleOnBrushMenuChangePicture;
        brushMenuPanel.OnARKitButtonClicked += HandleARKitClicked;
    }

    void UnhookListeners()
    {
        Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleOnBrushMenuBack;
        Singleton<ButtonBar>.Instance.OnSettingsButtonClicked -= HandleOnBrushMenuSettings;
        brushMenuPanel.OnBrushMenuBrush -= HandleOnBrushMenuBrush;
        brushMenuPanel.OnBrushMenuCalendar -= HandleOnBrushMenuCalendar;
        brushMenuPanel.OnBrushMenuStickers -= HandleOnBrushMenuStickers;
        brushMenuPanel.OnBrushMenuEdit -= HandleOnBrushMenuEdit;
        brushMenuPanel.OnBrushMenuScan -= HandleOnBrushMenuScan;
        brushMenuPanel.OnBrushMenuChangePicture -= HandleOnBrushMenuChangePicture;
        brushMenuPanel.OnARKitButtonClicked -= HandleARKitClicked;
    }
}
