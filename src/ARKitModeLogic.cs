/*
 * Runs the AR viewing state: Init shows the AR scene, swaps menu music for a loop, wires panel
 * events and enters placement mode, and DeInit undoes these steps. Two modes alternate through
 * _canReposition. While it is true, the point cloud, grid and placement label are shown so the
 * model can be placed. Once it is placed, Update answers taps with a "Watching" animation and
 * plays random idle sounds on a timer. The screenshot path renders arKitCamera into a texture and
 * shows it for review; _screenShot holds it until it is saved or discarded.
 */
using UnityEngine;
using System.Collections;

public class ARKitModeLogic : StateBase
{
    public ARKitModePanel arKitModePanel;
    public BackgroundPanel backgroundPanel;
    public GameObject ARKitModeRoot;
    public Transform BB8RootTrans;
    public GameObject PlacementGrid;
    public Transform m_HitTransform;
    public PointCloudParticleExample pointCloudParticleExample;
    public Camera arKitCamera;
    public Animator BB8Animator;
    public string backButtonSFX;

    public UnityARCameraManager UnityARCameraManager;
    /// <summary>
    /// True during placement mode; Update only handles taps and idle sounds while this is false.
    /// </summary>
    private bool _canReposition;
    /// <summary>
    /// Image kept between TakeScreenShot and the save or cancel handler, and both of those handlers
    /// destroy it.
    /// </summary>
    private Texture2D _screenShot;
    /// <summary>
    /// Seconds since the last idle sound; ResetIdleTimer resets it together with the random wait in
    /// _idleSFXDuration.
    /// </summary>
    private float _idleSFXTimer;
    private float _idleSFXDuration;

    void Start()
    {
        // Keeps the AR scene hidden until Init activates it for this state.
        ARKitModeRoot.SetActive(false);
    }

    protected override void Init ()
    {
        base.Init ();
        // Drops any TakeScreenShot coroutine still running from an earlier visit to this state.
        StopAllCoroutines();

        HookListeners();
        ResetIdleTimer();

        // Only when music is enabled: fades the menu track out over one second and starts this
        // state's loop; DeInit stops both under the same flag.
        if(Data.Persistent.isMusicPlaying)
        {
            if(AudioController.IsPlaying("Main Menu"))
            {
                AudioController.Stop("Main Menu", 1f);
            }
            AudioController.Play("music_loop");
        }

        Singleton<ButtonBar>.Instance.SetButtons("Back", null, null);
        Singleton<ButtonBar>.Instance.SetButtonsActive(true);
        GuiManager.ShowPanel(arKitModePanel);
        GuiManager.HidePanel(backgroundPanel);

        ARKitModeRoot.SetActive(true);
        arKitModePanel.screenShotRoot.SetActive(false);
        // Reuses the reposition handler, so every entry starts in placement mode with the ambient
        // loop, point cloud and grid on.
        HandleOnRepositionPressed();

        if(m_HitTransform != null)
        {
            // Puts the hit transform one unit ahead on its local z and turns it toward the camera,
            // then keeps only the yaw so it stays level instead of tilting toward the lens.
            m_HitTransform.localPosition = new Vector3(0,0,1);
            m_HitTransform.LookAt(arKitCamera.transform.position);

            m_HitTransform.eulerAngles = new Vector3(0f, m_HitTransform.eulerAngles.y, 0f);
        }
    }

    protected override void DeInit ()
    {
        base.DeInit ();

        ARKitModeRoot.SetActive(false);
        Singleton<PopUpLogic>.Instance.HidePopUp();

        if(Data.Persistent.isMusicPlaying)
        {
            AudioController.Stop("Main Menu", 0.5f);
            AudioController.Stop("music_loop");
        }
        // Stopped outside the music check because the placement handler starts this loop whatever
        // the music setting is.
        AudioController.Stop("amb_move_loop");

        UnhookListeners();
        GuiManager.HidePanel(arKitModePanel);
    }

    #region CALLBACKS
    private void HandleOnBackButtonClicked()
    {
        AudioController.Play(backButtonSFX);
        fsm.GoToPreviousState();
    }

    /// <summary>
    /// Switches to placed mode: stops the ambient loop and point cloud, hides the grid and label,
    /// and swaps the Place button for the Reposition and screenshot buttons; clearing
    /// _canReposition lets Update start handling taps.
    /// </summary>
    private void HandleOnPlacedPressed()
    {
        AudioController.Stop("amb_move_loop");
        _canReposition = false;

        pointCloudParticleExample.enabled = false;
        arKitModePanel.findFlatLabel.SetActive(false);
        arKitModePanel.repositionButton.gameObject.SetActive(true);
        arKitModePanel.screenShotButton.gameObject.SetActive(true);
        arKitModePanel.placeButton.gameObject.SetActive(false);
        PlacementGrid.SetActive(false);
    }

    /// <summary>
    /// Reverse of HandleOnPlacedPressed, and it also resets the animator to "Idle" so a "Watching"
    /// pose does not carry into placement.
    /// </summary>
    private void HandleOnRepositionPressed()
    {
        arKitModePanel.repositionButton.gameObject.SetActive(false);
        arKitModePanel.screenShotButton.gameObject.SetActive(false);
        arKitModePanel.placeButton.gameObject.SetActive(true);
        AudioController.Play("amb_move_loop");

        pointCloudParticleExample.enabled = true;
        arKitModePanel.findFlatLabel.SetActive(true);
        PlacementGrid.SetActive(true);
        BB8Animator.Play("Idle");
        _canReposition = true;
    }

    private void HandleOnScreenShotConfirmationPressed()
    {
        StartCoroutine(TakeScreenShot());
    }

    /// <summary>
    /// Passes the image to ScreenshotManager, then clears the panel's reference before destroying
    /// the texture so the widget does not keep a destroyed object.
    /// </summary>
    private void HandleSaveScreenShotPressed()
    {
        arKitModePanel.screenShotRoot.SetActive(false);
        ScreenshotManager.SaveImage(_screenShot, "Cytera Magic Timer", "MyImages", "jpg");
        arKitModePanel.screenShotTexture.mainTexture = null;
        Destroy(_screenShot);
        _screenShot = null;
    }

    private void HandleCancelScreenShotPressed()
    {
        arKitModePanel.screenShotRoot.SetActive(false);
        arKitModePanel.screenShotTexture.mainTexture = null;
        Destroy(_screenShot);
        _screenShot = null;
    }
    #endregion CALLBACKS

    #region UTIL FUNCTIONS
    /// <summary>
    /// Every handler added here is removed in UnhookListeners; Init and DeInit pair the two calls
    /// so re-entering the state does not stack duplicate subscriptions.
    /// </summary>
    private void HookListeners()
    {
        Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleOnBackButtonClicked;
        arKitModePanel.OnPlacedPressed += HandleOnPlacedPressed;
        arKitModePanel.OnRepositionPressed += HandleOnRepositionPressed;
        arKitModePanel.OnScreenShotConfirmationPressed += HandleOnScreenShotConfirmationPressed;
        arKitModePanel.OnSaveScreenShotPressed += HandleSaveScreenShotPressed;
        arKitModePanel.OnCancelScreenShotPressed += HandleCancelScreenShotPressed;
    }

    private void UnhookListeners()
    {
        Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleOnBackButtonClicked;
        arKitModePanel.OnPlacedPressed -= HandleOnPlacedPressed;
        arKitModePanel.OnRepositionPressed -= HandleOnRepositionPressed;
        arKitModePanel.OnScreenShotConfirmationPressed -= HandleOnScreenShotConfirmationPressed;
        arKitModePanel.OnSaveScreenShotPressed -= HandleSaveScreenShotPressed;
        arKitModePanel.OnCancelScreenShotPressed -= HandleCancelScreenShotPressed;
    }
    #endregion UTIL FUNCTIONS

    void Update()
    {
        // isRunning comes from StateBase; nothing below runs while this state is inactive.
        if (!isRunning) return;

        if(!_canReposition)
        {
            UICamera.MouseOrTouch touch = UICamera.GetTouch(1);
            if(touch.pressStarted)
            {
                // Taps on the Place, Reposition or camera buttons are filtered out by object name,
                // so only other taps set off the reaction; renaming those objects changes this.
                if(touch.pressed != null && 
                    touch.pressed.name != "PlaceButton" && 
                    touch.pressed.name != "RepositionButton" && 
                    touch.pressed.name != "CameraButton")
                {
                    // Skipped while already in "Watching" so repeated taps do not restart it; idle
                    // clips 1 to 6 are stopped first so they do not overlap the tap sound.
                    if(!BB8Animator.GetCurrentAnimatorStateInfo(0).IsName("Watching"))
                    {
                        for(int a=1; a<=6; a++)
                        {
                            AudioController.Stop("bb8_idle_0" + a);
                        }

                        AudioController.Play("btn_bb8_tap");
                        BB8Animator.Play("Watching");
                    }
                }
            }

            // The idle timer advances only outside "Watching". Example: with a drawn wait of 6.2 s
            // at 60 fps, about 372 frames pass before a clip plays and a new wait is drawn.
            if(!BB8Animator.GetCurrentAnimatorStateInfo(0).IsName("Watching"))
            {
                _idleSFXTimer += Time.deltaTime;
                if(_idleSFXTimer >= _idleSFXDuration)
                {
                    ResetIdleTimer();
                    // Integer Random.Range excludes its upper bound, so this picks 1 to 6, the
                    // same clips the tap branch stops.
                    int rnd = Random.Range(1, 7);
                    AudioController.Play("bb8_idle_0"+rnd);
                }
            }
        }
    }


    IEnumerator TakeScreenShot()
    {
        // We should only read the screen buffer after rendering is complete
        yield return new WaitForEndOfFrame();

		arKitModePanel.screenShotRoot.SetActive (true);

		// Create a texture the size of the screen, RGB24 format
		RenderTexture rt = new RenderTexture (Screen.width, Screen.height, 24);

        // Only arKitCamera renders into the off-screen target, and the pixels are read back while
        // RenderTexture.active points at it; both targets are reset afterward so later frames draw
        // to the screen again, and the temporary RenderTexture is destroyed.
        arKitCamera.targetTexture = rt;

        _screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // Depth of 24 so that you have the proper UI occlusion
        arKitCamera.Render ();

        RenderTexture.active = rt;
        _screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        _screenShot.Apply();

        arKitCamera.targetTexture = null;
        RenderTexture.active = null;
        Destroy (rt);

        arKitModePanel.screenShotTexture.mainTexture = _screenShot;
        arKitModePanel.screenShotTexture.enabled = false;
        yield return null;
        arKitModePanel.screenShotTexture.enabled = true;
    }

    void ResetIdleTimer()
    {
        _idleSFXTimer = 0;
        // The float overload of Random.Range gives a wait anywhere from 5 to 8 seconds.
        _idleSFXDuration = Random.Range(5f, 8f);
    }
}
