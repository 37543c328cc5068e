/*
 * Runs the marker-scanning screen. Init turns on the augmented reality camera, hooks the back,
 * marker and no-marker panel listeners, and schedules NoMarkerScanned after scanTimeout seconds;
 * DeInit undoes each of these. A detected marker cancels the timeout, stores the character and
 * brush type for the current brusher, saves, and starts BeginCharacterIntro. That coroutine waits
 * for CharIntroRoots to be ready, then moves to the CharacterIntro state once, guarded by
 * isInTransition. In debug builds a button reveals preview buttons that pass their index to
 * DebugMarkerEvent.
 */
using UnityEngine;
using System.Collections;

public class BrushDetectionLogic : StateBase
{
	public AugmentedRealityManager augmentedRealityManager;
	public BrushDetectionPanel brushDetectionPanel;
	public BackgroundPanel backgroundPanel;
	public NoMarkerScannedPanel noMarkerScanedPanel;
	public string backButtonSFX;
	public string skipButtonSFX;
	public string markerFoundSFX;

	/// <summary>
	/// Seconds of scanning before the no-marker panel replaces the scan panel; Retry restarts the
	/// full wait.
	/// </summary>
	private float scanTimeout = 30f;
	/// <summary>
	/// Set when the intro transition starts, so later detections return early; DeInit clears it for
	/// the next visit.
	/// </summary>
	private bool isInTransition = false;

	public GuiButton[] characterPreviewButtons;
	public GuiButton showAnimButton;
	public GameObject previewButtons;

	public UIAtlas atlasStarWars;
	public UIAtlas atlasOthers;

	/// <summary>
	/// Preview and show-anim buttons are subscribed once per object lifetime here, not in
	/// HookListeners, so leaving the state does not remove them.
	/// </summary>
	private void Start()
	{
		for (int i = 0; i < characterPreviewButtons.Length; i++)
		{
			characterPreviewButtons[i].OnClicked += HandlePreviewOnClicked;
			characterPreviewButtons[i].IsInteractive = true;
		}
        showAnimButton.OnClicked += HandleShowAnimOnClicked;
	}

    /// <summary>
    /// The default parameter lets this handler also be called without a button.
    /// </summary>
    void HandleShowAnimOnClicked (GuiButton obj = null)
	{
		showAnimButton.gameObject.SetActive(false);
		previewButtons.SetActive(true);
		brushDetectionPanel.panelBrusher.gameObject.SetActive(false);
	}

	void HandlePreviewOnClicked (GuiButton button)
	{
		previewButtons.SetActive(false);
		brushDetectionPanel.panelBrusher.gameObject.SetActive(true);

		augmentedRealityManager.DebugMarkerEvent(button.index);
    }

	protected override void Init()
	{
		base.Init();

		// Clears a BeginCharacterIntro coroutine that may still be waiting from an earlier visit.
		StopAllCoroutines();
		Singleton<AugmentedRealityManager>.Instance.TurnOnCamera();
		HookListeners();
		// Paired with the Ignore call in BeginCharacterIntro once an intro begins.
		Singleton<CharIntroRoots>.Instance.Listen();


		if (Data.Persistent.isMusicPlaying)
        {
			if (AudioController.IsPlaying("Main Menu"))
			{
				AudioController.Stop("Main Menu", 1f);
			}
		}

		previewButtons.SetActive(false);
		brushDetectionPanel.panelBrusher.gameObject.SetActive(true);

		if (Debug.isDebugBuild)
		{
			showAnimButton.gameObject.SetActive(true);
		}
		else
        {
			showAnimButton.gameObject.SetActive(false);
		}

		Singleton<ButtonBar>.Instance.SetButtons("Back", null, null);
		Singleton<ButtonBar>.Instance.SetButtonsActive(true);

		GuiManager.ShowPanel(brushDetectionPanel);
		GuiManager.HidePanel(backgroundPanel);

        // Invoke and CancelInvoke find the method by its string name, so renaming NoMarkerScanned
        // silently breaks the timeout and its cancellation.
        Invoke("NoMarkerScanned", scanTimeout);
	}

	protected override void DeInit()
	{
		base.DeInit();

		Singleton<AugmentedRealityManager>.Instance.TurnOffCamera();

		// Without this, the timeout could fire after the state has been left.
		CancelInvoke("NoMarkerScanned");

		Singleton<PopUpLogic>.Instance.HidePopUp();

		if (Data.Persistent.isMusicPlaying)
		{
			AudioController.Stop("Main Menu", 0.5f);
		}

		UnhookListeners();

		isInTransition = false;

		GuiManager.HidePanel(brushDetectionPanel);
		GuiManager.HidePanel(noMarkerScanedPanel);
	}

	private void HandleCharacterDetected(Character character)
	{
		Debug.LogWarning("Detected marker: "+ character);
		// A second marker seen while an intro is starting is ignored here.
		if (isInTransition)
		{
			return;
		}

		AudioController.Play(markerFoundSFX);

		CancelInvoke("NoMarkerScanned");
		// Stops further detections as soon as one is accepted; the other listeners stay hooked
		// until the coroutine unhooks them.
		augmentedRealityManager.OnMarkerFound -= HandleCharacterDetected;
		Singleton<ButtonBar>.Instance.SetButtons(null, null, null);
		GuiManager.HidePanel(noMarkerScanedPanel);

		// The integer overload of Random.Range excludes its maximum, so this passes 0, 1 or 2.
		Data.Runtime.currentBrusher.SelectCharacter(character, Random.Range(0,3));
		Data.Runtime.whichBrush = Utilities.IsElectricCharacter(character) ? RuntimeData.BrushType.ElectricToothbrush : RuntimeData.BrushType.StarWars;
		Data.Runtime.currentBrusher.hasPromptedPurchased = true;
		Data.Runtime.PrebrushVideo = false;
		Data.Instance.Save(false);

		StartCoroutine(BeginCharacterIntro(character));
	}

	private void HandleOnBackButtonClicked()
	{
		AudioController.Play(backButtonSFX);
		fsm.GoToPreviousState();
	}

	private void HandleContinueButtonClicked(GuiButton obj)
	{
		Transition.says.Go(AppStates.Home);
	}

    IEnumerator BeginCharacterIntro(Character character)
    {
        // Polls once per frame with no time limit, so the intro waits as long as CharIntroRoots is
        // not ready.
        while (!Singleton<CharIntroRoots>.Instance.isReady)
        {
            yield return new WaitForEndOfFrame();
        }
        Singleton<CharIntroRoots>.Instance.Ignore();

		if (!isInTransition)
        {
			UnhookListeners();
			isInTransition = true;
			CharacterData characterData = Singleton<CharacterManager>.Instance.GetCharacterByLegacyId((int)character);
            Transition.says.Go(AppStates.CharacterIntro, characterData.EffectIndex);
		}

		Singleton<ButtonBar>.Instance.SetButtonsActive(true);
    }

	/// <summary>
	/// Clearing the button bar here also removes Back until Retry restores it.
	/// </summary>
	void NoMarkerScanned()
	{
		Singleton<ButtonBar>.Instance.SetButtons(null, null, null);
		GuiManager.HidePanel(brushDetectionPanel);
		GuiManager.ShowPanel(noMarkerScanedPanel);
	}

	void HandleRetryButtonClicked(GuiButton obj)
	{
		Invoke("NoMarkerScanned", scanTimeout);

		Singleton<ButtonBar>.Instance.SetButtons("Back", null, null);
		GuiManager.HidePanel(noMarkerScanedPanel);
		GuiManager.ShowPanel(brushDetectionPanel);

	}

	/// <summary>
	/// Init hooks on every entry, so DeInit must unhook to avoid handlers running twice; removing a
	/// handler that is no longer subscribed is a no-op in C#.
	/// </summary>
	private void HookListeners()
	{
		Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleOnBackButtonClicked;
		augmentedRealityManager.OnMarkerFound += HandleCharacterDetected;
		noMarkerScanedPanel.continueButton.OnClicked += HandleContinueButtonClicked;
		noMarkerScanedPanel.retryButton.OnClicked += HandleRetryButtonClicked;
	}

	private void UnhookListeners()
	{
		Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleOnBackButtonClicked;
		augmentedRealityManager.OnMarkerFound -= HandleCharacterDetected;
		noMarkerScanedPanel.continueButton.OnClicked -= HandleContinueButtonClicked;
		noMarkerScanedPanel.retryButton.OnClicked -= HandleRetryButtonClicked;
	}
}
