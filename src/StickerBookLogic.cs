/*
 * Runs the sticker album screen. On the first Init it instantiates the book prefab from Resources;
 * on later Inits it reuses that instance. It then hooks button, page, gesture and animation events
 * and points the swipe and tap recognizers at the cover carousel. Selecting a book collects the
 * current brusher's unlocks for that book's character, sets the page range, and fills both
 * StickerPage objects eight stickers at a time. Back/forward buttons and swipes either move the
 * carousel or turn pages, and a sticker tap opens the enlarged view. HookListeners and
 * UnhookListeners must stay paired, because several of the events are static or belong to
 * singletons and outlive this object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class StickerBookLogic : StateBase
{
    private enum AlbumState
    {
        Browsing,
        Selected
    }

    public StickerBookPanel bookPanel;
    public StickerDisplayPanel displayPanel;

    public Ui3dBookManager bookManager;
    public BookSelectionManager bookSelectionManager;
	public CoverFlowController coverFlowController;

    public GuiButton backButton;
    public GuiButton forwardButton;

    public string homeButtonSFX;
    public string selectBookSFX;

    public Character curCharacter;
    public StickerPage[] pages;

    /// <summary>
    /// Decides whether back/forward move the carousel or turn pages, and whether Home returns to
    /// the carousel or leaves the screen.
    /// </summary>
    private bool _isBookSelected = false;

    /// <summary>
    /// Page numbers are 1-based and inclusive; _endPage is recomputed on each book selection and
    /// turning wraps between the two bounds.
    /// </summary>
    private int _endPage = 5;
    private int _startPage = 1;
    public int currentPage = 0;
    /// <summary>
    /// Blocks further turns from buttons or swipes until HandleOnPageTurnComplete clears it.
    /// </summary>
    private bool _isTurning = false;

    private List<string> curImageNames;
    /// <summary>
    /// Indices into currentBrusher.stickerUnlocks for the selected book; activeImages holds one
    /// entry per slot of the shown page, with -10 where there is nothing to enlarge.
    /// </summary>
    private List<int> unlockImages;
    private List<int> activeImages;

    private string _bundleName = "Stickerbook";
    private string _prefabName = "[STICKERBOOK]";
    private AlbumState _currentState = AlbumState.Browsing;

    public Texture emptySticker;

    private Character curBookCharacter;
    private SwipeRecognizer _swipeRecognizer;
    private TapRecognizer _tapRecognizer;

    /// <summary>
    /// The instantiated prefab; null means the next Init must load it, otherwise Init reuses it.
    /// </summary>
    private GameObject stickerBook;

    protected override void OnAwake()
    {
        _swipeRecognizer = FingerGestures.Instance.GetComponent<SwipeRecognizer>();
        _tapRecognizer = FingerGestures.Instance.GetComponent<TapRecognizer>();
    }

    protected override void Init()
    {
        base.Init();

        // FadeBack calls Init while the instance still exists, so that path reinitializes without
        // instantiating a second book.
        if (stickerBook == null)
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
        UnhookListeners();
        // The recognizers go back to the FingerGestures object with no raycaster, so they no
        // longer point at objects of the book destroyed below.
        _swipeRecognizer.Raycaster = null;
        _swipeRecognizer.EventMessageTarget = FingerGestures.Instance.gameObject;
        _tapRecognizer.Raycaster = null;
        _tapRecognizer.EventMessageTarget = FingerGestures.Instance.gameObject;

        bookManager.Deinit();
        bookSelectionManager.Deinit();

        // The enlarged image is released here so the panel no longer references it when
        // UnloadUnusedAssets runs.
        displayPanel.imageToShow.mainTexture = Data.Runtime.emptyTexture;

        GuiManager.HidePanel(bookPanel);
        GuiManager.HidePanel(displayPanel);

        bookManager.gameObject.SetActive(false);

        Destroy(stickerBook);

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// When reinit is false this instantiates the prefab and uses the first BookSelectionManager
    /// and CoverFlowController among its children, and takes the two leaves PageA and PageB as
    /// pages[0] and pages[1]. In both cases it hooks events and sends swipes to the carousel and
    /// taps to book selection, so the screen opens in browsing mode.
    /// </summary>
    void InitializeAfterLoad(bool reinit = false)
    {
        if (!reinit)
        {

            stickerBook = Instantiate(Resources.Load(_prefabName, typeof(GameObject))) as GameObject;

            bookManager = stickerBook.GetComponent<Ui3dBookManager>();
            bookSelectionManager = stickerBook.GetComponentsInChildren<BookSelectionManager>()[0];
			coverFlowController = stickerBook.GetComponentsInChildren<CoverFlowController>()[0];

            pages[0] = stickerBook.GetComponent<Ui3dBookPageLogic>().PageA.GetComponent<StickerPage>();
            pages[1] = stickerBook.GetComponent<Ui3dBookPageLogic>().PageB.GetComponent<StickerPage>();
        }

        pages[0].Init();
        pages[1].Init();

        HookListeners();

	    _swipeRecognizer.Raycaster = bookSelectionManager.mainCamera.GetComponent<ScreenRaycaster>();
	    _tapRecognizer.Raycaster = bookSelectionManager.mainCamera.GetComponent<ScreenRaycaster>();

		_swipeRecognizer.EventMessageTarget = coverFlowController.gameObject;
		_tapRecognizer.EventMessageTarget = bookSelectionManager.gameObject;

        bookManager.gameObject.SetActive(true);
        GuiManager.ShowPanel(bookPanel);

        if (Singleton<DownloadManager>.Instance.DownloaderStatus == DownloadStatus.InProgress)
        {
            GuiManager.ShowPanel(99);
        }

        GuiManager.HidePanel(displayPanel);

        bookSelectionManager.Init();
        Singleton<ButtonBar>.Instance.SetButtons("Home");
        _isBookSelected = false;

        Transition.says.FadeDown();
    }

    /// <summary>
    /// The bar's Back button is also bound here. With a book open it fades to white and FadeBack
    /// rebuilds the carousel; otherwise it leaves for Home.
    /// </summary>
    private void HandleOnHomeButtonClicked()
    {
        AudioController.Play(homeButtonSFX);

        if (_isBookSelected)
        {
			ScreenFade.ChangeColor(new Color(1,1,1,1));
            ScreenFade.Fade(0, 1, 0.3f, 0.0f, true, null, null, FadeBack);
        }
        else
        {
            bookSelectionManager.TurnOffAnims();
            Transition.says.Go(AppStates.Home);
        }
    }

    void FadeBack()
    {
        // Listeners are unhooked before Init hooks them again, which would otherwise register
        // every handler twice.
        bookSelectionManager.Deinit();
        bookManager.Deinit();
        UnhookListeners();
        Init();
    }

    /// <summary>
    /// A book matches an unlock when ImageManager.GetStickerBookId for the unlock's character
    /// equals the book's character value; the matching indices keep their order in stickerUnlocks.
    /// </summary>
    private void HandleOnBookSelected(BookObject book)
    {
        _isTurning = false;

        unlockImages = new List<int>();

        for (int i = 0; i < Data.Runtime.currentBrusher.stickerUnlocks.Count; i++)
        {
            var sticker = ImageManager.GetStickerBookId(Data.Runtime.currentBrusher.stickerUnlocks[i].character);
            if (sticker == (int) book.character)
            {
                unlockImages.Add(i);
            }
        }

        // From here gestures go to the book manager, which turns pages instead of moving the
        // carousel.
        _tapRecognizer.EventMessageTarget = bookManager.gameObject;
        _swipeRecognizer.EventMessageTarget = bookManager.gameObject;


        bookManager.animationController.PageTurn = book.gameObject.GetComponent<Animation>();

        AudioController.Play(selectBookSFX);
        Singleton<ButtonBar>.Instance.SetButtons("Back");
        _isBookSelected = true;

        currentPage = 1;

        curCharacter = book.character;

        PopulatePage(1, curCharacter);

        var numPic = unlockImages.Count;
        // Eight stickers fit on a page, clamped to 3..13 pages: 20 unlocks give 20/8+1 = 3, 0
        // unlocks give 1 and become 3, and 120 unlocks give 16 and become 13, so at most 104
        // stickers can be reached.
        _endPage = numPic / 8;
        _endPage++;
        if (_endPage < 3)
        {
            _endPage = 3;
        }
        if (_endPage > 13)
        {
            _endPage = 13;
        }

        bookManager.Toggle2DCamera(true);

		//Swap pages so it'll look normal
		var matsHold = book.coverObject.GetComponent<Renderer>().materials;

		// The slot indices assume at least four materials on the cover renderer and two on the
		// page renderer; the page object takes B then A, the reverse of the cover.
		matsHold[2] = bookManager.textureController.MaterialPageA;
		matsHold[3] = bookManager.textureController.MaterialPageB;

		// Renderer.materials returns a copy of the array, so the edited array has to be assigned
		// back.
		book.coverObject.GetComponent<Renderer>().materials  = matsHold;

		matsHold = book.pageObject.GetComponent<Renderer>().materials;
		matsHold[1] = bookManager.textureController.MaterialPageA;
		matsHold[0] = bookManager.textureController.MaterialPageB;

		book.pageObject.GetComponent<Renderer>().materials  = matsHold;
    }

    private void HandleOnSelectionTransitionComplete()
    {
        // Page turning is enabled only after the selection transition ends, and only then do the
        // arrow buttons appear.
        bookManager.Init();
        bookManager.animationController.hijackSwipe = true;
        backButton.SetActive(true);
        forwardButton.SetActive(true);
    }

    private void HandleOnBackClicked(GuiButton go=null)
    {
        if (_isBookSelected)
        {
            if (!_isTurning)
            {
                _isTurning = true;

                // Example with _endPage 3: from page 1, destPage 0 is below _startPage and wraps
                // to 3.
                var destPage = currentPage - 1;
                if (destPage > _endPage)
                {
                    destPage = _startPage;
                }
                else if (destPage < _startPage)
                {
                    destPage = _endPage;
                }

                // Landing on the first page resets the book's page logic before the turn.
                if (destPage == _startPage)
                {
                    bookManager.pageLogic.DoPageReset();
                }

                // The turn animation starts only from the callback that PopulatePage calls after
                // all eight slots are filled, so the turning leaf already shows the new stickers.
                PopulatePage(destPage, curCharacter,
                    delegate {
                        bookManager.animationController.TurnPage(-1);
                    }
                );
                currentPage = destPage;
            }
        }
        else
        {
            // While browsing, the same button moves the carousel one album to the left.
            bookSelectionManager.ShiftAlbums(-1);
        }
    }

    private void HandleOnForwardClicked(GuiButton go = null)
    {
        if (_isBookSelected)
        {
            if (!_isTurning)
            {
                _isTurning = true;
                var destPage = currentPage + 1;

                // Example with _endPage 3: from page 3, destPage 4 wraps to 1, which also triggers
                // DoPageReset below.
                if (destPage > _endPage)
                {
                    destPage = _startPage;
                }
                else if (destPage < _startPage)
                {
                    destPage = _endPage;
                }

                if (destPage == _startPage)
                {
                    bookManager.pageLogic.DoPageReset();
                }

                PopulatePage(destPage, curCharacter,
                    delegate
                    {
                        bookManager.animationController.TurnPage(1);
                    }
                );
                currentPage = destPage;
            }
        }
        else
        {
            bookSelectionManager.ShiftAlbums(1);
        }
    }

    private void HandleOnSwipeBack()
    {
        // Swipes use the button handlers, so they obey the same browsing check and _isTurning
        // guard.
        HandleOnBackClicked();
    }

    private void HandleOnSwipeNext()
    {
        HandleOnForwardClicked();
    }

    private void HandleAnimationControllerOnBeginPageTurn(int direction)
    {
    }

    /// <summary>
    /// Page n uses unlockImages[(n-1)*8 ...] and fills only the remaining count, capped at 0..8.
    /// With 19 unlocks, page 3 gets 19-16 = 3 stickers in slots 0-2 and empty slots 3-7, and page 4
    /// gets -5, clamped to 0. Each slot adds exactly one activeImages entry, so index i always
    /// matches button i.
    /// </summary>
    private void PopulatePage(int whichPage, Character character, Action OnComplete = null)
    {
        curBookCharacter = character;
        var numPic = unlockImages.Count;
        var remainingPic = numPic - (( (whichPage-1)) * 8) ;
        Debug.Log("PAGE " + whichPage);
        if (remainingPic > 8)
        {
            remainingPic = 8;
        }
        if (remainingPic < 0)
        {
            remainingPic = 0;
        }

        activeImages = new List<int>();

        var startOff = ((whichPage - 1) * 8);

        for (int i = 0; i < 8; i++)
        {
            if (i < remainingPic)
            {
                var fixNam = Data.Runtime.currentBrusher.stickerUnlocks[unlockImages[startOff + i]].imageName + ".jpg";

                string path = Application.persistentDataPath + "/" + fixNam;
                var filename = Path.GetFileName(fixNam);
                var fullPath = Application.persistentDataPath + "/" + filename;

                Texture2D stickerTexture;

                // Lookup order: a bundled texture under Resources/Prefetched with the name without
                // its extension, then the name as given, then persistentDataPath joined with the
                // name, then persistentDataPath joined with only the file-name part.
                stickerTexture = Resources.Load("Prefetched/" + Path.GetFileNameWithoutExtension(fixNam), typeof(Texture2D)) as Texture2D;

                if (stickerTexture != null)
                {
                    activeImages.Add(unlockImages[startOff + i]);
                }
                else
                {
                    // LoadImage replaces this texture's size and contents with the decoded image,
                    // so 410x307 applies only until a file is read.
                    stickerTexture = new Texture2D(410, 307, TextureFormat.RGB24, false);

                    byte[] bytes;

                    if (File.Exists(fixNam))
                    {
                        bytes = File.ReadAllBytes(fixNam); // Okay file exists.
                        activeImages.Add(unlockImages[startOff + i]);
                        stickerTexture.LoadImage(bytes);
                    }
                    else if (File.Exists(path))
                    {
                        bytes = File.ReadAllBytes(path); // Okay file exists in our own folder.
                        activeImages.Add(unlockImages[startOff + i]);
                        stickerTexture.LoadImage(bytes);
                    }
                    else if (File.Exists(fullPath))
                    {
                        bytes = File.ReadAllBytes(fullPath); // Okay file exists in our own folder.
                        activeImages.Add(unlockImages[startOff + i]);
                        stickerTexture.LoadImage(bytes);
                    }
                    else
                    {
                        stickerTexture = Resources.Load("Fallback/noDownload_small", typeof(Texture2D)) as Texture2D;
                        // The fallback picture is shown, but -10 makes HandleOnStickerClicked
                        // ignore taps on this slot.
                        activeImages.Add(-10);
                    }
                }

                // Both leaves get the same texture, so whichever leaf is showing has the current
                // page's stickers.
                pages[0].stickerButton[i].disTexture.mainTexture = stickerTexture;
                pages[1].stickerButton[i].disTexture.mainTexture = stickerTexture;

                //Achievements
                if (Data.Runtime.currentBrusher.stickerUnlocks[unlockImages[startOff + i]].achievementID > 0)
                {

                    // A positive achievementID marks an achievement sticker, but the badge sprite
                    // is looked up by achieveIndex in coreList.
                    var achieveID = Data.Runtime.currentBrusher.stickerUnlocks[unlockImages[startOff + i]].achieveIndex;

                    pages[0].stickerButton[i].disAchieve.spriteName = Singleton<AchievementManager>.Instance.coreList[achieveID].spriteName;
                    pages[0].stickerButton[i].disAchieve.enabled = true;

                    pages[1].stickerButton[i].disAchieve.spriteName = Singleton<AchievementManager>.Instance.coreList[achieveID].spriteName;
                    pages[1].stickerButton[i].disAchieve.enabled = true;
                }
                else
                {
                    pages[0].stickerButton[i].disAchieve.enabled = false;
                    pages[1].stickerButton[i].disAchieve.enabled = false;
                }

            }
            else
            {
                pages[0].stickerButton[i].disTexture.mainTexture = emptySticker;
                pages[1].stickerButton[i].disTexture.mainTexture = emptySticker;
                pages[0].stickerButton[i].disAchieve.enabled = false;
                pages[1].stickerButton[i].disAchieve.enabled = false;

                // The -10 placeholder keeps activeImages aligned with the button index.
                activeImages.Add(-10);
            }
        }

        if (OnComplete != null)
        {
            OnComplete();
        }

    }

    private void HandleOnStickerClicked(int which)
    {
        // The check fails for out-of-range buttons, for taps while the enlarged view is already
        // open, and for fallback or empty slots.
        if (which < activeImages.Count && !displayPanel.isShown && activeImages[which] != -10)
        {
            // Pointing the recognizers at their own objects keeps gestures from turning pages
            // while the enlarged view is open; HandleClearButtonClicked points them back at the
            // book.
            _tapRecognizer.EventMessageTarget = _tapRecognizer.gameObject;
            _swipeRecognizer.EventMessageTarget = _swipeRecognizer.gameObject;

            var image = Data.Runtime.currentBrusher.stickerUnlocks[activeImages[which]].imageName;
            // The enlarged image comes from ImageManager by name, separately from the texture
            // already shown on the page.
            displayPanel.imageToShow.mainTexture = ImageManager.says.LoadImage(image);

            // Panel 99 is hidden while the enlarged view is open and shown again when it closes,
            // in both cases only when the downloader is not idle.
            if(Singleton<DownloadManager>.Instance.DownloaderStatus != DownloadStatus.Idle)
                GuiManager.HidePanel(99);
            
             GuiManager.ShowPanel(displayPanel, 1);
            Resources.UnloadUnusedAssets();
        }
    }

    private void HandleClearButtonClicked(GuiButton obj)
    {
        _tapRecognizer.EventMessageTarget = bookManager.gameObject;
        _swipeRecognizer.EventMessageTarget = bookManager.gameObject;

        if (Singleton<DownloadManager>.Instance.DownloaderStatus != DownloadStatus.Idle)
            GuiManager.ShowPanel(99);
        
        GuiManager.HidePanel(displayPanel, 2);
    }

    private void HandleOnPageTurnComplete(Ui3dBookAnimationController.PageState state)
    {
        _isTurning = false;
        // Frees assets that the previous page's textures no longer use, now that the turn is
        // finished.
        Resources.UnloadUnusedAssets();
    }


    private void HookListeners()
    {
        backButton.OnClicked += HandleOnBackClicked;
        forwardButton.OnClicked += HandleOnForwardClicked;
        Singleton<ButtonBar>.Instance.OnHomeButtonClicked += HandleOnHomeButtonClicked;
        Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleOnHomeButtonClicked;

        bookSelectionManager.OnBookSelected += HandleOnBookSelected;
        bookSelectionManager.OnSelectionTransitionComplete += HandleOnSelectionTransitionComplete;

        // The Ui3dBookAnimationController events are static, so these handlers stay registered
        // until UnhookListeners runs; DeInit and FadeBack both run it.
        Ui3dBookAnimationController.OnBeginPageTurn += HandleAnimationControllerOnBeginPageTurn;

        pages[0].OnStickerClicked += HandleOnStickerClicked;
        pages[1].OnStickerClicked += HandleOnStickerClicked;

        displayPanel.clearButton.OnClicked += HandleClearButtonClicked;

        Ui3dBookAnimationController.OnPageTurnComplete += HandleOnPageTurnComplete;
        Ui3dBookAnimationController.OnSwipeBack += HandleOnSwipeBack;
        Ui3dBookAnimationController.OnSwipeNext += HandleOnSwipeNext;
    }

    private void UnhookListeners()
    {
        backButton.OnClicked -= HandleOnBackClicked;
        forwardButton.OnClicked -= HandleOnForwardClicked;
        Singleton<ButtonBar>.Instance.OnHomeButtonClicked -= HandleOnHomeButtonClicked;
        Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleOnHomeButtonClicked;

        bookSelectionManager.OnBookSelected -= HandleOnBookSelected;
        bookSelectionManager.OnSelectionTransitionComplete -= HandleOnSelectionTransitionComplete;

        Ui3dBookAnimationController.OnBeginPageTurn -= HandleAnimationControllerOnBeginPageTurn;

        pages[0].OnStickerClicked -= HandleOnStickerClicked;
        pages[1].OnStickerClicked -= HandleOnStickerClicked;

        displayPanel.clearButton.OnClicked -= HandleClearButtonClicked;

        Ui3dBookAnimationController.OnPageTurnComplete -= HandleOnPageTurnComplete;
        Ui3dBookAnimationController.OnSwipeBack -= HandleOnSwipeBack;
        Ui3dBookAnimationController.OnSwipeNext -= HandleOnSwipeNext;
    }
}
