/*
 * Runs the calendar screen as an app state. Init instantiates the calendar prefab or reuses a live
 * instance, points the shared swipe and tap recognizers at its 3D book and subscribes to events;
 * DeInit undoes each step and destroys the instance. In parent mode a brusher is resolved first,
 * and a tapped day opens an editor whose result rewrites that day's calendar entry and adds or
 * removes stickers. Otherwise a tapped day shows its achievements. DisableCalendarForPopUp and
 * EnableCalendarFromPopUp set and clear _isShowingPopUp, which most handlers check before acting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CalendarLogic : StateBase {
	private string _bundleName = "Calendar";
	private string _prefabName = "[CALENDAR]";
	public CalendarPanel calendarPanel;
	public CalendarPage pageA;
	public CalendarPage pageB;
	public Ui3dBookManager calendarManager;
	/// <summary>
	/// Set at once when a popup opens, but cleared only by EnableCalendarFromPopUp after its 0.1 s
	/// wait.
	/// </summary>
	private bool _isShowingPopUp;
	public AchieveDisplayPanel achieveDisplay;
	public ParentBrusherSelect brushSelect;
	public CalendarEdit calendarEdit;
	/// <summary>
	/// True once calendarManager.Init has run and the panel is shown.
	/// HandleBrusherSelectButtonClick uses it to choose between refreshing the pages and first-time
	/// setup, and DeInit clears it.
	/// </summary>
	bool _hasStarted;
	private GameObject m_activeSubPanel;
    /// <summary>
    /// Static, so it outlives this state; it is read on every Init and copied onto the pages there.
    /// </summary>
    public static bool addingNew = false;
	/// <summary>
	/// Reset on every Init. While false, HandleDoneEdit awards from the brusher's selected
	/// character instead of _chosenAlbum.
	/// </summary>
	bool _hasChosenAlbum;
	Character _chosenAlbum;
	public string homeButtonSFX;
	public string skipButtonSFX;
	/// <summary>
	/// EditDate fills these and HandleDoneEdit consumes them; _curIndex is -1 when the day has no
	/// stored entry yet.
	/// </summary>
	CalendarEntry _curEntry;
	int _curIndex;
	SwipeRecognizer _swipeRecognizer;
	TapRecognizer _tapRecognizer;
	/// <summary>
	/// Root of the instantiated prefab; Init tests it to decide between a full load and a reinit.
	/// </summary>
	GameObject calendar;

	protected override void OnAwake()
	{
		// The recognizers live on the shared gesture object, not on this state, so every
		// retargeting done here has to be reverted in DeInit.
		_swipeRecognizer = FingerGestures.Instance.GetComponent<SwipeRecognizer>();
		_tapRecognizer = FingerGestures.Instance.GetComponent<TapRecognizer>();
	}

	protected override void Init()
	{
		base.Init();
		// Unity's overloaded equality makes a destroyed object compare equal to null, so after
		// DeInit's Destroy this takes the full-load path and instantiates the prefab again.
		if (calendar == null)
		{
			InitializeAfterLoad();
		}
		else
		{
			InitializeAfterLoad(true);
		}
	}

	protected override void DeInit()
	{
		base.DeInit();
		GuiManager.HidePanel(brushSelect);
		// Hands the recognizers back to their own game object, so gestures stop reaching the book
		// that is about to be destroyed.
		_swipeRecognizer.Raycaster = null;
		_swipeRecognizer.EventMessageTarget = _swipeRecognizer.gameObject;
		_tapRecognizer.Raycaster = null;
		_tapRecognizer.EventMessageTarget = _tapRecognizer.gameObject;
		// Leaves _isShowingPopUp true; the next Init clears it through the coroutine it starts.
		DisableCalendarForPopUp();
		calendarManager.gameObject.SetActive(false);
		GuiManager.HidePanel(calendarPanel);
		calendarManager.Deinit();
		// Has to run before Destroy below, because unsubscribing reads
		// calendarManager.dayListener, which belongs to the destroyed instance.
		UnhookListeners();
		_hasStarted = false;
		Destroy(calendar);
		Resources.UnloadUnusedAssets();
	}

	void InitializeAfterLoad(bool reinit = false)
	{
		if (!reinit)
		{
			// Pages, animation controller and cover come from the new instance and are pushed into
			// calendarPanel, so the panel drives this instance's book.
			calendar = Instantiate(Resources.Load(_prefabName, typeof(GameObject))) as GameObject;
			calendarManager = calendar.GetComponent<Ui3dBookManager>();
			pageA = calendarManager.dayListener.pages [0];
			pageB = calendarManager.dayListener.pages [1];
			calendarPanel.pageA = pageA;
			calendarPanel.pageB = pageB;
			calendarPanel.animController = calendarManager.animationController;
			calendarPanel.coverPage = calendarManager.dayListener.coverPage;
		}
		_swipeRecognizer.Raycaster = calendarManager.camera3d.GetComponent<ScreenRaycaster>();
		_swipeRecognizer.EventMessageTarget = calendarManager.gameObject;
		_tapRecognizer.Raycaster = calendarManager.camera3d.GetComponent<ScreenRaycaster>();
		_tapRecognizer.EventMessageTarget = calendarManager.gameObject;
		_hasChosenAlbum = false;
		calendarPanel.albumDisplay.SetActive(false);
		// Started before the branches below. The multi-brusher path stops it with
		// StopAllCoroutines, so the controls stay disabled behind the selection panel.
		StartCoroutine(EnableCalendarFromPopUp());
        if(addingNew)
        {
            Debug.Log("Setting to True");
            pageA.addingNew = true;
            pageB.addingNew = true;
        }
        else
        {
            pageA.addingNew = false;
        }
		if (Data.Runtime.parentMode)
		{
			Brusher brusher = Data.Runtime.currentBrusher;
			Singleton<ButtonBar>.Instance.SetButtons("Home","Settings");
			// A missing or unnamed brusher, with more than one stored, shows the selection panel
			// and returns early. Listeners are hooked first so that choosing a brusher reaches
			// HandleBrusherSelectButtonClick, which finishes the setup.
			if (brusher == null || (brusher != null && string.IsNullOrEmpty(brusher.name)))
			{
				if (Data.Persistent.brushers.Count > 1)
				{
					StopAllCoroutines();
					DisableCalendarForPopUp();
					GuiManager.ShowPanel(brushSelect);
					HookListeners();
					Transition.says.FadeDown();
					return;
				}
			}
			// Remaining cases: with no current brusher, exactly one stored brusher is picked, and
			// none stored creates a brusher and leaves for the edit state without showing the
			// book. An existing brusher, even an unnamed one, proceeds directly. A null brusher
			// with several stored never gets here, having returned above.
			if (Data.Runtime.currentBrusher == null && Data.Persistent.brushers.Count == 1)
			{
				Data.Runtime.currentBrusher = Data.Persistent.brushers[0];
				HandleBrusherSelectButtonClick();
			}
			else if (Data.Runtime.currentBrusher == null && Data.Persistent.brushers.Count == 0)
			{
				Brusher newBrusher = new Brusher();
				newBrusher.versionNumber = Application.version;
				newBrusher.startDate = DateTime.Now;
				newBrusher.SetDefaultCharacterUnlock();

				Data.Runtime.AddNewBrusher(newBrusher);
				Data.Runtime.currentBrusher = newBrusher;
				Data.Runtime.CurrentEditMode = RuntimeData.EditMode.Name;
				Transition.says.Go(AppStates.EditBrusher);
			}
			else if (Data.Runtime.currentBrusher != null)
			{
				HandleBrusherSelectButtonClick();
			}
		}
		else
		{
			// Child mode needs no brusher choice, so achievements are registered and the book is
			// shown at once.
			Singleton<ButtonBar>.Instance.SetButtons("Home");
            Singleton<AchievementManager>.Instance.RegisterAchievements();
			calendarManager.gameObject.SetActive(true);
			calendarManager.Init();
			GuiManager.ShowPanel(calendarPanel);
			_hasStarted = true;
		}
		// Runs once per Init on both the early-return path and this one, pairing each Init with
		// DeInit's single unhook.
		HookListeners();
		Transition.says.FadeDown();
	}

	void HandleOnHomeButtonClicked()
	{
		// Ignored while a popup is open. In parent mode the calendar is disabled and parent mode
		// is switched off before going home.
		if (!_isShowingPopUp && !Data.Runtime.parentMode)
		{
			Transition.says.Go(AppStates.Home);
			AudioController.Play(homeButtonSFX);
		}
		else if (!_isShowingPopUp && Data.Runtime.parentMode)
		{
			AudioController.Play(homeButtonSFX);
			DisableCalendarForPopUp();
			Data.Runtime.parentMode = false;
			AudioController.Play(homeButtonSFX);
			Transition.says.Go(AppStates.Home);
		}
	}

	void HandleOnSkipButtonClicked()
	{
		// Changes state directly through fsm rather than Transition, and without checking
		// _isShowingPopUp.
		fsm.ChangeState(AppStates.StickerBook);
		AudioController.Play(skipButtonSFX);
	}

	void HandleListenerOnDayReceived(DateTime date)
	{
		AudioController.Play("Generic Click");
		if (Data.Runtime.parentMode)
		{
			EditDate(date);
		}
		else
		{
			ShowAchievement(date);
		}
	}

	void HandleClearButtonClick(GuiButton obj)
	{
		AudioController.Play(homeButtonSFX);
		GuiManager.HidePanel(achieveDisplay);
		StartCoroutine(EnableCalendarFromPopUp());
	}

	void HandleSettingButtonClicked()
	{
		if (!_isShowingPopUp)
		{
			AudioController.Play(homeButtonSFX);
			Transition.says.Go(AppStates.Settings);
		}
	}

	void HandleAlbumChosen(GameObject which)
	{
		// The album's index back to its sticker book, as CalendarEdit.OnShown maps a book to an index.
		int album = which.GetComponent<GuiButton>().index;
		// Indices up to 18 pass through unchanged, 19 maps to 23, and higher indices shift by six,
		// e.g. 20 becomes 26.
		_chosenAlbum = (Character)(album == 19 ? 23 : album > 19 ? album + 6 : album);
		_hasChosenAlbum = true;
		// The album icon takes that character's book name as its sprite; the choice lasts until
		// the next Init.
		calendarPanel.albumIcon.spriteName = CharacterManager.Instance.GetCharacterByLegacyId((int)_chosenAlbum).Book.Name;
		calendarPanel.albumDisplay.SetActive(true);
	}

	void HandleSelectOther(GuiButton button)
	{
		if (!_isShowingPopUp)
		{
			AudioController.Play(homeButtonSFX);
			GuiManager.ShowPanel(brushSelect);
			DisableCalendarForPopUp();
		}
	}

	/// <summary>
	/// Called both from the selection panel's OnBrusherChanged event and directly from
	/// InitializeAfterLoad once a brusher is known.
	/// </summary>
	void HandleBrusherSelectButtonClick()
	{
        // The cache is cleared before registering, so achievements of the previous brusher are not
        // kept.
        Singleton<AchievementManager>.Instance.ClearAchieveCache();
        Singleton<AchievementManager>.Instance.RegisterAchievements();
		GuiManager.HidePanel(brushSelect);
		Singleton<ButtonBar>.Instance.SetButtons("Home","Settings");
		SetBrusherIcon();
		calendarPanel.brusherName.text = Utilities.DecryptData(Data.Runtime.currentBrusher.name);
		// A later brusher switch only refreshes the pages; the first one initializes and shows the
		// book.
		if (_hasStarted)
		{
			pageA.UpdateUI();
			pageB.UpdateUI();
		}
		else
		{
			_hasStarted = true;
			calendarManager.gameObject.SetActive(true);
			calendarManager.Init();
			GuiManager.ShowPanel(calendarPanel);
		}
        Singleton<AchievementManager>.Instance.RegisterAchievements();
		AudioController.Play(homeButtonSFX);
		StartCoroutine(EnableCalendarFromPopUp());
	}

	void ShowAchievement(DateTime date)
	{
		Debug.Log("SHOWING ACHIEVEMENT");
		Achievement[] achievementsForDay = Singleton<AchievementManager>.Instance.GetIconsForDay(date);
		// Days with no achievements open nothing, so the calendar stays interactive.
		if (!_isShowingPopUp && achievementsForDay.Length>0)
		{
			achieveDisplay.SetData(achievementsForDay);
			GuiManager.ShowPanel(achieveDisplay);
			DisableCalendarForPopUp();
		}
	}

	void EditDate(DateTime date)
	{
		if (!_isShowingPopUp)
		{
			_curEntry = new CalendarEntry();
			_curEntry.date = date;
			_curIndex = -1;
			// Scans every entry without breaking, so if several entries share the date the last
			// one wins. Only the day part is compared, so the time is ignored.
			for (int i = 0; i < Data.Runtime.currentBrusher.calendar.Count; i++)
			{
				if (Data.Runtime.currentBrusher.calendar[i].date.Date == date.Date)
				{
					Debug.Log("Setting curEntry to: " + Data.Runtime.currentBrusher.calendar[i].date);
					_curEntry = Data.Runtime.currentBrusher.calendar[i];
					_curIndex = i;					
				}
			}
			GuiManager.ShowPanel(calendarEdit);
			// The FX count equals the number of sessions already marked: 2 for both, 1 for either,
			// 0 for none.
			if (_curEntry.morning && _curEntry.evening)
			{
				calendarEdit.StartupSomeFX(2);
			}
			else if (_curEntry.morning || _curEntry.evening)
			{
				calendarEdit.StartupSomeFX(1);
			}
			else
			{
				Debug.Log("Play No FX");
				calendarEdit.StartupSomeFX(0);
			}
			DisableCalendarForPopUp();
		}
	}

	void HandleDoneEdit(int result)
	{
		GuiManager.HidePanel(calendarEdit);
		StartCoroutine(EnableCalendarFromPopUp());
		// -1 closes the editor without touching data; the calendar is re-enabled above either way.
		if (result == -1)
		{
			return;
		}
		// Ascending indices of this day's stickers whose achievementID is negative. Achievement
		// stickers for the day are never listed, so removals below leave them in place.
		var stickerToDelete = new List<int>();
		// With no stickers yet, the brusher's start date moves to the edited day.
		if (Data.Runtime.currentBrusher.stickerUnlocks.Count == 0)
		{
			Data.Runtime.currentBrusher.startDate = _curEntry.date.Date;
		}
		for (int i = 0; i < Data.Runtime.currentBrusher.stickerUnlocks.Count; i++)
		{
			if (Data.Runtime.currentBrusher.stickerUnlocks[i].when.Date == _curEntry.date.Date)
			{
				if (Data.Runtime.currentBrusher.stickerUnlocks[i].achievementID >= 0)
					continue;
				stickerToDelete.Add(i);
			}
		}

		var character = _hasChosenAlbum ? _chosenAlbum : Data.Runtime.currentBrusher.selectedCharacter;
		// For INCREDIBLES the calendar and stickers stay as they are, and only the page refresh,
		// save and sound run. FinishModdingRewards then waits only if doneRecalc is still false
		// from an earlier run.
		if (character == Character.INCREDIBLES)
		{
			StartCoroutine(FinishModdingRewards());
			Data.Instance.Save();
			AudioController.Play(homeButtonSFX);
			return;
		}
		// The change in marked sessions for the day. Each case reads the stored entry before
		// _curEntry's flags are overwritten, so old state is compared with new. For example, an
		// existing morning-only entry edited to both gives +1, a both entry edited to morning
		// gives -1, and a new entry saved as both gives 2.
		int stickerCountModifier = 0;
		switch (result)
		{
		case 0: //nothing chosen
			if (_curIndex >= 0)
			{
				if (Data.Runtime.currentBrusher.calendar[_curIndex].morning)
					stickerCountModifier--;
				if (Data.Runtime.currentBrusher.calendar[_curIndex].evening)
					stickerCountModifier--;
				
			}
			break;
		case 1: //morning chosen
			if (_curIndex >= 0)
			{
				// An entry marked for evening only and set to morning keeps one session, so the
				// count is unchanged.
				if (Data.Runtime.currentBrusher.calendar[_curIndex].morning && Data.Runtime.currentBrusher.calendar[_curIndex].evening)
					stickerCountModifier--;
				if (!Data.Runtime.currentBrusher.calendar[_curIndex].morning && !Data.Runtime.currentBrusher.calendar[_curIndex].evening)
					stickerCountModifier++;
			}
			else
			{
				stickerCountModifier = 1;
			}
			_curEntry.morning = true;
			_curEntry.evening = false;
			break;
		case 2: //both chosen
			if (_curIndex >= 0)
			{
				if (!Data.Runtime.currentBrusher.calendar[_curIndex].morning)
					stickerCountModifier++;
				if (!Data.Runtime.currentBrusher.calendar[_curIndex].evening)
					stickerCountModifier++;
			}
			else
			{
				stickerCountModifier = 2;
			}
			_curEntry.morning = true;
			_curEntry.evening = true;
			break;
		}
		// Result 0 on a new day stores nothing and on an existing day removes the entry; otherwise
		// the entry is added or replaced in place.
		if (_curIndex == -1)
		{
			if (result != 0)
				Data.Runtime.currentBrusher.calendar.Add(_curEntry);
		}
		else
		{
			if (result != 0)
				Data.Runtime.currentBrusher.calendar[_curIndex] = _curEntry;
			else
				Data.Runtime.currentBrusher.calendar.RemoveAt(_curIndex);
		}

		if (stickerCountModifier > 0)
		{
			// GetNextImage awards from the selected character's book.
			var selected = Data.Runtime.currentBrusher.selectedCharacter;
			// The previous selection is restored after the loop, so the swap only affects these
			// awards.
			Data.Runtime.currentBrusher.selectedCharacter = character;
			for (int i = 0; i < stickerCountModifier; i++)
			{
				ImageManager.says.GetNextImage();
				// Each award is dated to the edited day, which lets a later edit of that day list
				// it in stickerToDelete.
				ImageManager.says.brushAward.when = _curEntry.date.Date;
				Data.Runtime.currentBrusher.AddUnlockedSticker(ImageManager.says.brushAward);
			}
			Data.Runtime.currentBrusher.selectedCharacter = selected;
		}
		else if (stickerCountModifier < 0)
		{
			int absCount = Mathf.Abs(stickerCountModifier);
			// Removes from the last of the first absCount listed indices downward, so deleting a
			// higher index first keeps the lower ones valid. With stickerToDelete [3, 7] and a
			// modifier of -2, index 7 goes before 3.
			for (int i = absCount-1; i >= 0; i--)
			{
				Debug.Log("Current Sticker Count: " + Data.Runtime.currentBrusher.stickerUnlocks.Count);
				Debug.Log("Wanting to remove: " + stickerToDelete[i]);
				Data.Runtime.currentBrusher.stickerUnlocks.RemoveAt(stickerToDelete[i]);
			}
		}
        // doneRecalc is reset before recalculating, so FinishModdingRewards waits for this
        // recalculation rather than an earlier one.
        Singleton<AchievementManager>.Instance.doneRecalc = false;
        Singleton<AchievementManager>.Instance.ReCalculateRewards();
		StartCoroutine(FinishModdingRewards());
		Data.Instance.Save();
		AudioController.Play(homeButtonSFX);
	}

	/// <summary>
	/// Polls doneRecalc once per frame, and after 2 seconds forces it true and proceeds anyway. It
	/// then refreshes both pages, resets the current and award sticker textures to the empty
	/// texture and unloads unused assets.
	/// </summary>
	IEnumerator FinishModdingRewards()
	{
		const float MANAGER_TIMER = 2.0f;
		float managerTimer = MANAGER_TIMER;
		while(!Singleton<AchievementManager>.Instance.doneRecalc)
		{
			managerTimer -= Time.deltaTime;
			if (managerTimer <= 0.0f)
			{
				Singleton<AchievementManager>.Instance.doneRecalc = true;
			}
			yield return null;
		}
		pageA.UpdateUI();
		pageB.UpdateUI();
		ImageManager.says.currentSticker = Data.Runtime.emptyTexture;
		ImageManager.says.awardSticker = Data.Runtime.emptyTexture;
		Resources.UnloadUnusedAssets();
		yield return null;

	}

	/// <summary>
	/// Points gestures back at the recognizers' own object so the book stops receiving them. It
	/// also hides the titles, sets the button bar with no buttons, and hides the navigation
	/// controls for the current mode by deactivating each button's parent.
	/// </summary>
	void DisableCalendarForPopUp()
	{
		_isShowingPopUp = true;
		_swipeRecognizer.EventMessageTarget = _swipeRecognizer.gameObject;
		_tapRecognizer.EventMessageTarget = _tapRecognizer.gameObject;
		for (int i = 0; i < calendarPanel.titles.Length; i++)
		{
			calendarPanel.titles[i].enabled = false;
		}
		Singleton<ButtonBar>.Instance.SetButtons();
		if (Data.Runtime.parentMode)
		{
			calendarPanel.chooseBrusher.gameObject.transform.parent.gameObject.SetActive(false);
			calendarPanel.parentNextMonth.gameObject.transform.parent.gameObject.SetActive(false);
			calendarPanel.parentPrevMonth.gameObject.transform.parent.gameObject.SetActive(false);
			calendarPanel.brusherDisplay.SetActive(false);
		}
		else
		{
			calendarPanel.nextMonthButton.gameObject.transform.parent.gameObject.SetActive(false);
			calendarPanel.prevMonthButton.gameObject.transform.parent.gameObject.SetActive(false);
		}
	}

	IEnumerator EnableCalendarFromPopUp()
	{
		// Everything is restored 0.1 s after the coroutine starts; until then _isShowingPopUp
		// stays true and the gated handlers ignore input.
		yield return new WaitForSeconds(0.1f);
		_isShowingPopUp = false;
		_swipeRecognizer.EventMessageTarget = calendarManager.gameObject;
		_tapRecognizer.EventMessageTarget =	calendarManager.gameObject;
		for (int i =	0; i < calendarPanel.titles.Length; i++)
		{
			calendarPanel.titles[i].enabled = true;
		}
		// Restores the same mode-specific controls that DisableCalendarForPopUp hid, along with
		// that mode's button bar.
		if (Data.Runtime.parentMode)
		{
			Singleton<ButtonBar>.Instance.SetButtons("Home","Settings");
            calendarPanel.chooseBrusher.gameObject.transform.parent.gameObject.SetActive(true);
			calendarPanel.parentNextMonth.gameObject.transform.parent.gameObject.SetActive(true);
			calendarPanel.parentPrevMonth.gameObject.transform.parent.gameObject.SetActive(true);
			calendarPanel.brusherDisplay.SetActive(true);
		}
		else
		{
			Singleton<ButtonBar>.Instance.SetButtons("Home");
            calendarPanel.nextMonthButton.gameObject.transform.parent.gameObject.SetActive(true);
            calendarPanel.prevMonthButton.gameObject.transform.parent.gameObject.SetActive(true);
		}
	}

	void SetBrusherIcon()
	{
		string avatar = Data.Runtime.currentBrusher.avatar;
		// The atlas is picked by avatar name; names not listed fall back to the character atlas.
		switch (avatar)
		{
		default:
			calendarPanel.brusherIcon.atlas = ImageManager.says.characterAtlas;
			break;
		case "Vader":
		case "Yoda":
		case "StormTrooper":
		case "BB8":
		case "Rey":
		case "StormTrooperNew":
		case "KyloRen":
			Debug.Log("Selected right atlas");
			calendarPanel.brusherIcon.atlas = ImageManager.says.starWarsAtlas;
			break;
		case "Dory":
		case "Nemo":
			calendarPanel.brusherIcon.atlas = ImageManager.says.doryAtlas;
			break;
		case "Incredibles":
			calendarPanel.brusherIcon.atlas = ImageManager.says.incredbilesAtlas;
			break;
		}
		// The sprite name is the avatar plus a pose suffix, e.g. avatar Foo with pose 1 gives
		// FooBCircle. Poses other than 0 to 2 leave the bare name.
		switch (Data.Runtime.currentBrusher.avatarPose)
		{
		case 0:
			avatar = avatar + "ACircle";
			break;
		case 1:
			avatar = avatar + "BCircle";
			break;
		case 2:
			avatar = avatar + "CCircle";
			break;
		}
		calendarPanel.brusherIcon.spriteName = avatar;
	}

	/// <summary>
	/// Has to subscribe the same handlers that UnhookListeners removes; hooking twice without an
	/// unhook would make each handler run twice per event.
	/// </summary>
	void HookListeners()
	{
		Singleton<ButtonBar>.Instance.OnHomeButtonClicked += HandleOnHomeButtonClicked;
		Singleton<ButtonBar>.Instance.OnSkipButtonClicked += HandleOnSkipButtonClicked;
		Singleton<ButtonBar>.Instance.OnSettingsButtonClicked += HandleSettingButtonClicked;
		Ui3dBookAnimationController.OnBeginPageTurn += calendarPanel.OnPageTurnBegin;
		Ui3dBookAnimationController.OnPageTurnComplete += calendarPanel.OnPageTurnComplete;
		calendarManager.dayListener.OnDateReceived += HandleListenerOnDayReceived;
		achieveDisplay.clearButton.OnClicked += HandleClearButtonClick;
		calendarEdit.OnAlbumChosen += HandleAlbumChosen;
		calendarEdit.OnDoneEdit += HandleDoneEdit;
		calendarPanel.chooseBrusher.OnClicked += HandleSelectOther;
		brushSelect.OnBrusherChanged += HandleBrusherSelectButtonClick;
	}

	/// <summary>
	/// Mirrors HookListeners line for line. It reads calendarManager and calendarPanel, so both
	/// have to exist still when DeInit calls it.
	/// </summary>
	void UnhookListeners()
	{
		Singleton<ButtonBar>.Instance.OnHomeButtonClicked -= HandleOnHomeButtonClicked;
		Singleton<ButtonBar>.Instance.OnSkipButtonClicked -= HandleOnSkipButtonClicked;
		Singleton<ButtonBar>.Instance.OnSettingsButtonClicked -= HandleSettingButtonClicked;
		Ui3dBookAnimationController.OnBeginPageTurn -= calendarPanel.OnPageTurnBegin;
		Ui3dBookAnimationController.OnPageTurnComplete -= calendarPanel.OnPageTurnComplete;
		calendarManager.dayListener.OnDateReceived -= HandleListenerOnDayReceived;
		achieveDisplay.clearButton.OnClicked -= HandleClearButtonClick;
		calendarEdit.OnAlbumChosen -= HandleAlbumChosen;
		calendarEdit.OnDoneEdit -= HandleDoneEdit;
		calendarPanel.chooseBrusher.OnClicked -= HandleSelectOther;
		brushSelect.OnBrusherChanged -= HandleBrusherSelectButtonClick;
	}
}
