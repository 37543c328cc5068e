using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Video;
using System;

public class CharacterIntroLogic : StateBase
{
	public string backButtonSFX;
	public string skipButtonSFX;
	public string foleyCategory;

	public BackgroundPanel backgroundPanel;

	private CharacterRoot activeRoot;

	private bool skipped;

	public VideoPlayer VideoPlayer;
	public VideoSkip VideoSkip;
	public GameObject VideoCameraObj;
	public GameObject SkipObj;
	public GameObject DownloadingIcon;

	public List<VideoPlayer> VideoPlayers = new List<VideoPlayer>();

	private Dictionary<string, VideoPlayer> _videoPlayers = new Dictionary<string, VideoPlayer>();

	private bool _wasCharacterUnlocked;

	private void Start()
	{
		// Collect the video players in the scene
		foreach (var videoPlayer in VideoPlayers)
		{
			_videoPlayers.Add(videoPlayer.gameObject.name, videoPlayer);
		}

		// Hook into all roots to get the character roots
		for (int i = 0; i < Singleton<CharIntroRoots>.Instance.roots.Length; i++)
		{
			Singleton<CharIntroRoots>.Instance.roots[i].OnRootEnabled += HandleOnRootEnabled;
		}
	}

	// Overrides
	protected override void Init()
	{
		base.Init();
		
		HookListeners();

		skipped = false;

		_wasCharacterUnlocked = activeRoot.Init(VideoCameraObj, SkipObj, _videoPlayers, VideoSkip, DownloadingIcon);

		GuiManager.HidePanel(backgroundPanel);
	}

	protected override void DeInit()
	{
		base.DeInit();

		UnhookListeners();

		activeRoot.DeInit();
	}

	// Callbacks
	void HandleOnBackButtonClicked()
	{
		// Play Sfx
		AudioController.Play(backButtonSFX);

		// Stop all foley and character memory
		var playingAudio = AudioController.GetPlayingAudioObjectsInCategory(foleyCategory);
		foreach (var audioObj in playingAudio)
		{
			AudioController.Stop(audioObj.audioID);
		}

		// Return to the home or bubble state
		if (Data.Runtime.PrebrushVideo)
		{
			Transition.says.Go(AppStates.Home);
		}
		else
		{
			Transition.says.Go(AppStates.BrushDetection);
		}
	}

	void HandleOnSkipButtonClicked(GuiButton button)
	{
		if (skipped)
		{
			return;
		}

		skipped = true;

		// Transition out the current view
		Transition.says.TransitionFalse();

		if (Data.Runtime.PrebrushVideo)
		{
			Transition.says.Go(AppStates.BubbleBrushing);
			BubbleBrushControl.initCountDown = 0.0f;
		}
		else
		{
			// Check if the player unlocked so we can transition to the unlock screen instead
			if (_wasCharacterUnlocked)
			{
				Transition.says.Go(AppStates.CharacterUnlocked);
			}
			else
			{
				// Check if the player already brushed and may skip the brushing
				var calendarEntry = Data.Runtime.currentBrusher.TodayProgress;
				var errorId = string.Empty;
				if ((System.DateTime.Now.Hour < 12 && !calendarEntry.morning) || (System.DateTime.Now.Hour >= 12 && !calendarEntry.evening))
				{
					Transition.says.Go(AppStates.BubbleBrushing);
					BubbleBrushControl.initCountDown = 0.0f;
				}
				else
				{
					// Tell the player they cannot brush yet right now and go back home
					if (calendarEntry.morning && System.DateTime.Now.Hour < 12)
					{
						errorId = "AlreadyBrushedMorning";
					}
					else
					{
						errorId = "AlreadyBrushedEvening";
					}

					Singleton<PopUpLogic>.Instance.ShowSingle(Localization.instance.Get(errorId), Localization.instance.Get("Ok"),
						() =>
						{
							GuiManager.HidePanel(Singleton<PopUpLogic>.Instance.popPanel);

							Transition.says.Go(AppStates.Home);
						});
				}
			}
		}

		// Play Sfx
		AudioController.Play(skipButtonSFX);

		// Stop all foley and character memory
		var playingAudio = AudioController.GetPlayingAudioObjectsInCategory(foleyCategory);
		foreach (var audioObj in playingAudio)
		{
			AudioController.Stop(audioObj.audioID);
		}
	}

	void HandleOnRootEnabled(CharacterRoot root)
	{
		activeRoot = root;
	}

	// Utils
	void HookListeners()
	{
		Singleton<ButtonBar>.Instance.OnBackButtonClicked += HandleOnBackButtonClicked;
		Singleton<ButtonBar>.Instance.rightButton.OnClicked += HandleOnSkipButtonClicked;
	}

	void UnhookListeners()
	{
		Singleton<ButtonBar>.Instance.OnBackButtonClicked -= HandleOnBackButtonClicked;
		Singleton<ButtonBar>.Instance.rightButton.OnClicked -= HandleOnSkipButtonClicked;
	}
}
