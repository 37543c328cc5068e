/*
 * Plays one character's intro, either an animated prefab or a video, after an AR marker for that
 * character is found. StartListening subscribes to the marker event; a matching marker raises
 * OnRootEnabled, then loads the prefab or, for a movie, reports ready at once. Init stores the
 * scene objects, records the unlock and starts playback after the configured delay, and
 * LoadCharacter waits on isReady so Init may come before loading ends. The end of the video or
 * animation, a video error, or a skip picks the next app state, and DeInit tears down what Init
 * set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Video;

public class CharacterRoot : MonoBehaviour
{
	public event Action<CharacterRoot> OnRootEnabled;

	public event Action OnAnimComplete;

	public AugmentedRealityManager arManager;
	public Character whichChar;

	/// <summary>
	/// Result of AddUnlockedCharacter in Init; when true the intro ends in the CharacterUnlocked
	/// state instead of brushing or Home.
	/// </summary>
	private bool characterWasUnlocked = false;

	private string _moviePath;
	private string _movieAudio;
	private float _movieTimeBeforeTransitionOut;

	private CharRef charRef;

	private GameObject daCharacter;
	private float curTime;
	/// <summary>
	/// Guards FinishedIntro so it routes only once per Init; Init and DeInit reset it.
	/// </summary>
	private bool isTransitioning;
	private bool _isJacked;
	private int stoppedState;
	private AssetBundle impCharacter;
	/// <summary>
	/// Set once the prefab instance exists, or at once for movies; LoadCharacter polls it every
	/// frame.
	/// </summary>
	private Boolean isReady = false;
	private bool _isMovie;
	private float animDelay;
	private string characerAsset;
	private VideoSkip _videoSkip;
	private GameObject _videoCameraObj;
	private GameObject _skipObject;
	private GameObject _downloadingIcon;
	private Dictionary<string, VideoPlayer> _videoPlayers = new Dictionary<string, VideoPlayer>();

	// Note, there is one CharacterRoot per character

	public void StartListening()
	{
		// Clears readiness so a previous marker cannot count, and removes before adding so the
		// handler is subscribed once.
		isReady = false;
		arManager.OnMarkerFound -= HandleArManagerOnMarkerFound;
		arManager.OnMarkerFound += HandleArManagerOnMarkerFound;
	}

	public void StopListening()
	{
		arManager.OnMarkerFound -= HandleArManagerOnMarkerFound;
	}

	private void Start()
	{

		// The character enum value is cast to its legacy id to look up this root's playback
		// settings.
		CharacterData charData = CharacterManager.Instance.GetCharacterByLegacyId((int)whichChar);

		_isMovie = charData.IsMovie;
		animDelay = charData.AnimationDelay;
		_movieTimeBeforeTransitionOut = charData.MovieTimeBeforeTransitionOut;
		_moviePath = charData.MoviePath;
		_movieAudio = charData.MovieAudio;
		characerAsset= charData.AnimationPrefab;
	}

	public event Action OnCharReady;

	public void HandleArManagerOnMarkerFound(Character character)
	{
		// Markers for any other character are ignored.
		if (character == whichChar)
		{
			OnRootEnabled(this);

			// Only animated characters need their prefab loaded; a movie has nothing to load, so
			// readiness is reported immediately.
			if (!_isMovie)
			{
				StartCoroutine(ImportBundle());
			}
			else
			{
				isReady = true;
				if (OnCharReady != null)
				{
					OnCharReady();
				}
			}
		}
	}

	IEnumerator ImportBundle()
	{

		// The loaded prefab is instantiated and kept in daCharacter until DeInit destroys it;
		// readiness is reported one frame later.
		var loading = AssetBundleFileManager.Instance.LoadAsset<GameObject>(characerAsset);
		daCharacter = Instantiate(loading);

		// Character is imported and ready to play
		yield return null;
		isReady = true;
		if (OnCharReady != null)
		{
			OnCharReady();
		}
	}

	/// <summary>
	/// Returns true when this character was newly unlocked for the current brusher. The unlock is
	/// recorded and saved on every call, whichever playback path runs.
	/// </summary>
	public bool Init(GameObject videoCameraObj, GameObject skipObj, Dictionary<string, VideoPlayer> videoPlayers, VideoSkip videoSkip, GameObject downloadingIcon)
	{
		_videoCameraObj = videoCameraObj;
		_skipObject = skipObj;
		_videoPlayers = videoPlayers;
		_videoSkip = videoSkip;
		_downloadingIcon = downloadingIcon;
		
		isTransitioning = false;

		if (!_isMovie)
		{
			StartCoroutine(LoadCharacter());
			// The Skip button appears 1.5 seconds after Init for animated characters only; movies
			// show their own skip object once prepared.
			StartCoroutine(SetButtonBarActive());
		}
		else
		{
			// For a movie, the delay counts down and then PlayCharIntro starts the video.
			curTime = animDelay;
			StartCoroutine(DelayAnim());
		}
		
		characterWasUnlocked = false;
		characterWasUnlocked = Data.Runtime.currentBrusher.AddUnlockedCharacter(new CharacterUnlocks(whichChar, new bool[] { true, true, true }));
		Data.Instance.Save(true);

		return characterWasUnlocked;
	}

	private IEnumerator SetButtonBarActive()
	{
		yield return new WaitForSeconds(1.5f);
		Singleton<ButtonBar>.Instance.SetButtons(null, "Skip", null);
		Singleton<ButtonBar>.Instance.SetButtonsActive(true);
	}
	
	private IEnumerator LoadCharacter()
	{
		// Wait for it to be ready
		while (!isReady)
		{
			// Waits for ImportBundle, because daCharacter is null until it has instantiated the
			// prefab.
			yield return new WaitForEndOfFrame();
		}

		// Load it up
		daCharacter.SetActive(true);
		daCharacter.transform.parent = gameObject.transform;

		// Find the animation and start it
		charRef = daCharacter.GetComponent<CharRef>();
		// FinishedIntro runs when the animation signals its end, and sound events from the
		// animation are passed to AudioController.
		charRef.charEvents.OnComplete += FinishedIntro;
		charRef.charEvents.OnPlaySound += HandleOnPlaySound;
		charRef.charEvents.OnStopSound += HandleOnStopSound;
		charRef.characterAnim.enabled = true;
		if (charRef.cameraAnim != null)
		{
			charRef.cameraAnim.enabled = true;
		}

		charRef.daCamera.enabled = true;

		// DelayAnim subtracts frame time each frame; a delay of 0.5 seconds at 60 fps takes about
		// 30 frames, and a delay of zero or less plays at once.
		curTime = animDelay;
		StartCoroutine(DelayAnim());

		yield return null;
	}

	private IEnumerator DelayAnim()
	{
		while (curTime > 0)
		{
			curTime -= Time.deltaTime;
			yield return null;
		}

		PlayCharIntro();
		yield return null;
	}

	private void PlayCharIntro()
	{
		// Null checks let a prefab without a camera animation still play its character animation.
		if (!_isMovie)
		{
			if (charRef != null && charRef.characterAnim != null)
			{
				charRef.characterAnim.Play();
			}

			if (charRef != null && charRef.cameraAnim != null)
			{
				charRef.cameraAnim.Play();
			}
		}
		else
		{
			// The icon shows until the video is prepared. The player is looked up by _moviePath,
			// which must equal one of the keys in the dictionary passed to Init, or the lookup
			// throws.
			_downloadingIcon.SetActive(true);
			_videoCameraObj.SetActive(true);

			// Play video
			_videoPlayers[_moviePath].enabled = true;
			_videoPlayers[_moviePath].loopPointReached += OnVideoEnded;
			_videoPlayers[_moviePath].errorReceived += _videoPlayer_errorReceived;
			_videoPlayers[_moviePath].prepareCompleted += VideoPlayer_preparedCompleted;

			_videoPlayers[_moviePath].Play();
		}
	}

	void VideoPlayer_preparedCompleted(VideoPlayer source)
	{
		// Skipping is only hooked once the video is prepared, so the skip control cannot act
		// before playback is ready.
		source.prepareCompleted -= VideoPlayer_preparedCompleted;

		_skipObject.SetActive(true);

		_downloadingIcon.SetActive(false);

		_videoSkip.VideoSkipEvent += OnVideoSkipped;
	}

	private void OnVideoSkipped()
	{
		// Removing every video handler and disabling the player keeps OnVideoEnded and the error
		// handler from also routing to a state.
		_videoSkip.VideoSkipEvent -= OnVideoSkipped;

		_videoPlayers[_moviePath].loopPointReached -= OnVideoEnded;
		_videoPlayers[_moviePath].errorReceived -= _videoPlayer_errorReceived;
		_videoPlayers[_moviePath].prepareCompleted -= VideoPlayer_preparedCompleted;
		_videoPlayers[_moviePath].enabled = false;

		_downloadingIcon.SetActive(false);

		if (_skipObject != null)
		{
			_skipObject.SetActive(false);
		}

		if (_videoCameraObj != null)
		{
			_videoCameraObj.SetActive(false);
		}

		Transition.says.ResetNow();

		if (Data.Runtime.PrebrushVideo)
		{
			Transition.says.Go(AppStates.BubbleBrushing);
			BubbleBrushControl.initCountDown = 0.0f;
		}
		else
		{
			if (characterWasUnlocked)
			{
				Transition.says.Go(AppStates.CharacterUnlocked);
			}
			else
			{
				// Check if the player already brushed and may skip the brushing
				var calendarEntry = Data.Runtime.currentBrusher.TodayProgress;
				var errorId = string.Empty;
				// Brushing is allowed when today's slot for the current half of the day is still
				// open: at 9:00 with morning undone it goes to brushing; at 15:00 with evening
				// done it shows AlreadyBrushedEvening.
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
	}

	private void _videoPlayer_errorReceived(VideoPlayer source, string message)
	{
		// An error still ends the intro through FinishedIntro, so the state is not left waiting
		// for a video that will not finish.
		Debug.LogError(String.Format("VideoPlayer_errorReceived: {0} {1}", source.url, message));
		_downloadingIcon.SetActive(false);

		source.loopPointReached -= OnVideoEnded;
		source.errorReceived -= _videoPlayer_errorReceived;
		source.enabled = false;

		FinishedIntro();
	}

	private void OnVideoEnded(VideoPlayer source)
	{
		source.loopPointReached -= OnVideoEnded;
		source.errorReceived -= _videoPlayer_errorReceived;
		_videoSkip.VideoSkipEvent -= OnVideoSkipped;

		_downloadingIcon.SetActive(false);

		// Only an enabled player finishes the intro; disabling it first makes a second call do
		// nothing.
		if (source.enabled)
		{
			source.enabled = false;

			FinishedIntro();
		}
	}

	public void FinishedIntro()
	{
		if (isTransitioning)
		{
			return;
		}

		isTransitioning = true;

		// Unlike a skip, the natural end never checks today's brushing slots: without prebrush it
		// goes to CharacterUnlocked or Home.
		Transition.says.ResetNow();

		if (Data.Runtime.PrebrushVideo)
		{
			Transition.says.Go(AppStates.BubbleBrushing);
			BubbleBrushControl.initCountDown = 0.0f;
		}
		else
		{
			// Transition to the correct screen
			if (characterWasUnlocked)
			{
				Transition.says.Go(AppStates.CharacterUnlocked);
			}
			else
			{
				Transition.says.Go(AppStates.Home);
			}
		}

		// Let the button bar fade back in too
		Singleton<ButtonBar>.Instance.fadeIn.Play(false);

		// Stop all foley and voice
		var playingAudio = AudioController.GetPlayingAudioObjectsInCategory("Foley - Parent");
		foreach (var audioObj in playingAudio)
		{
			// Every playing clip in the foley category is stopped, with 3 passed as the second
			// argument.
			AudioController.Stop(audioObj.audioID, 3f);
		}
	}

	public void DeInit()
	{
		// Resets the guard so the next Init can route again.
		isTransitioning = false;

		if (!_isMovie)
		{
			// Only the completion handler is removed here; the sound relays are not, and they go
			// away with the destroyed instance.
			charRef.charEvents.OnComplete -= FinishedIntro;
			charRef.daCamera.enabled = false;
			charRef = null;
			GameObject.Destroy(daCharacter);

			// Clean up memory
			Resources.UnloadUnusedAssets();
		}
		else
		{
			_skipObject.SetActive(false);
			_videoCameraObj.SetActive(false);
			// The video player stays in the shared dictionary; it is only disabled so another Init
			// can enable it again.
			_videoPlayers[_moviePath].enabled = false;
			_videoCameraObj = null;
		}
	}

	private void HandleOnPlaySound(string audioID, Transform parentObj)
	{
		AudioController.Play(audioID, parentObj);
	}

	private void HandleOnStopSound(string audioID)
	{
		AudioController.Stop(audioID);
	}
}
