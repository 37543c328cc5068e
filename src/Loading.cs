/*
 * Runs the startup screen as a chain of coroutines and popup callbacks. When Data raises its
 * startup event, the code shows a tip and checks that the network can be reached. It then either
 * starts the bundle download right away or, on first run, waits for a popup tap and plays the
 * intro video. The download has two stages: a manifest bundle, then resourcesbundle, each fetched
 * from a content URL that PlayFab returns, with progress shown on the slider and text. Every
 * failure shows NoInternetPopup, where OK retries the failed step and Cancel quits. The shared
 * _canAutoLoadLevel flag makes the main scene load either at once or when the download finishes,
 * whichever comes later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.Networking;

public class Loading : MonoBehaviour
{
    /// <summary>
    /// Backend error code that makes the bundle code log in again and restart the download instead
    /// of showing the error popup.
    /// </summary>
    private const PlayFabErrorCode ReloginErrorCode = (PlayFabErrorCode)1328;

    public Data Data;
    public TweenAlpha fadeOut;
    public PopupPanel popupPanel;
    public PopupPanel NoInternetPopup;
    public GameObject VideoCameraObj;
    public VideoSkip VideoSkip;
    public VideoPlayer IntroLong;
    public Text LoadingText;
    public Text TipText;
    public GameObject LoadingBar;
    public Slider LoadingSlider;
    public string nextLevel = "Main";

    /// <summary>
    /// Written by CheckForConnection and read by callers right after they yield on it. It starts
    /// true.
    /// </summary>
    bool _isConnected = true;
    private string _downLoadURL = "https://assets.example/api/downloadasset/sample/sample_001/sample_001_small.jpg";
    private string _bundleVersion = "0.0.2";
    /// <summary>
    /// Set when the intro or continue path finds no bundle loaded yet, so that LoadAssetBundle
    /// loads the next scene once the download ends.
    /// </summary>
    private bool _canAutoLoadLevel = false;

    private void Awake()
    {
        // The whole loading flow starts from this event.
        Data.StartupEvent += OnDataStartup;
    }

    private void OnDestroy()
    {
        if (Data != null)
        {
            Data.StartupEvent -= OnDataStartup;
        }
    }

    void OnDataStartup()
    {
        TipText.text = Localization.instance.Get("BrushingTip");

        // Passes a null result straight to the login success path, so no login happens here;
        // DownloadAssetBundles logs in later if the client is not logged in.
        OnLoginSuccess(null);
    }

    private void PlayfabLoginCallback()
    {
        NoInternetPopup.ClearActions();

        // Retry entry from the login failure popup; a new failure adds the popup handlers again
        // after ClearActions above.
        PlayfabHelper.PlayfabLogin(OnLoginSuccess, OnLoginFailure);
    }

    private void OnLoginSuccess(LoginResult result)
    {
        NoInternetPopup.ClearActions();
        StartCoroutine(ContinueLogic());
    }

    private void OnLoginFailure(PlayFabError error)
    {
        Debug.LogError("Something went wrong with login. Here's some debug information:");
        Debug.LogError(error.GenerateErrorReport());

        GuiManager.ShowPanel(NoInternetPopup);
        NoInternetPopup.OnOkClick += PlayfabLoginCallback;
        NoInternetPopup.OnCancelClick += QuitApplication;
    }

    IEnumerator ContinueLogic()
    {
        yield return StartCoroutine(CheckForConnection());

        // Lowers Unity's background loading thread priority for the asynchronous loads that
        // follow.
        Application.backgroundLoadingPriority = ThreadPriority.Low;

        {
            popupPanel.Init();
            NoInternetPopup.Init();
        }

        // A saved hasPlayed key also counts as the intro having played, whatever the persistent
        // flag held.
        if (PlayerPrefs.HasKey("hasPlayed"))
        {
            Data.Persistent.HasIntroPlayed = true;
        }

        if (Data.Persistent.HasIntroPlayed)
        {
            yield return StartCoroutine(ContinuePlayCoroutine());
        }
        else
        {
            GuiManager.ShowPanel(popupPanel);
            // The intro plays only after the player taps the popup's single button, which first
            // checks the connection again.
            popupPanel.OnSingleButtonClick += () => HandleOnSingleButtonClick();
        }

        yield return null;
    }

    IEnumerator ContinuePlayCoroutine()
    {
        GuiManager.HidePanel(NoInternetPopup);

        yield return StartCoroutine(CheckForConnection());
        if (_isConnected)
        {
            // Starts the download without waiting for it; the bundle check below usually runs
            // before it finishes.
            DownloadAssetBundles();
            LoadingBar.SetActive(true);

            yield return new WaitForFixedUpdate();

            if (AssetBundleFileManager.Instance.HasBundleLoaded())
            {
                LoadNextLevel();
            }
            else
            {
                // LoadAssetBundle reads this flag and loads the next level itself when the bundle
                // arrives.
                _canAutoLoadLevel = true;
            }
        }
        else
        {
            GuiManager.ShowPanel(NoInternetPopup);
            NoInternetPopup.OnOkClick += ContinuePlayCheck;
            NoInternetPopup.OnCancelClick += QuitApplication;
        }
    }

    void ContinuePlayCheck()
    {
        NoInternetPopup.ClearActions();
        StartCoroutine(ContinuePlayCoroutine());
    }

    IEnumerator CheckForConnection()
    {
        // Reachability is judged only by whether a request for this fixed URL ends with an empty
        // error string.
        WWW www = new WWW(_downLoadURL);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            _isConnected = true;
        }
        else
        {
            _isConnected = false;
        }
    }

    void LoadNextLevel()
    {
        StartCoroutine(LoadingNextLevel());
    }

    IEnumerator LoadingNextLevel()
    {
        {
            popupPanel.DeInit();
            NoInternetPopup.DeInit();
        }

        fadeOut.enabled = true;
        yield return null;

        // Waits frame by frame until Data.Persistent is set, so the next scene never starts
        // without it.
        while (Data.Persistent == null)
        {
            yield return null;
        }

        SceneManager.LoadScene(nextLevel);
    }

    /// <summary>
    /// Public entry that tears down both popups and loads nextLevel at once, without the wait for
    /// Data.Persistent.
    /// </summary>
    public void FinishedFade()
    {
        {
            popupPanel.DeInit();
            NoInternetPopup.DeInit();
        }
        Debug.Log("Finished Fade");

        SceneManager.LoadScene(nextLevel);
    }

    private void HandleOnSingleButtonClick()
    {
        StartCoroutine(HandleOnSingleButtonClickCoroutine());
    }

    IEnumerator HandleOnSingleButtonClickCoroutine()
    {
        GuiManager.HidePanel(popupPanel);

        yield return StartCoroutine(CheckForConnection());

        if (_isConnected)
        {
            StartIntroVideo();
        }
        else
        {
            GuiManager.ShowPanel(NoInternetPopup);
            NoInternetPopup.OnOkClick += OnCheckedForInternet;
            NoInternetPopup.OnCancelClick += QuitApplication;
        }
    }

    void QuitApplication()
    {
        NoInternetPopup.ClearActions();
        Application.Quit();
    }

    void OnCheckedForInternet()
    {
        NoInternetPopup.ClearActions();
        StartCoroutine(OnCheckedForInternetCoroutine());
    }

    IEnumerator OnCheckedForInternetCoroutine()
    {
        yield return StartCoroutine(CheckForConnection());

        if (_isConnected)
        {
            GuiManager.HidePanel(NoInternetPopup);
            StartIntroVideo();
        }
        else
        {
            NoInternetPopup.OnOkClick += OnCheckedForInternet;
            NoInternetPopup.OnCancelClick += QuitApplication;
        }
    }

    void StartIntroVideo()
    {
        VideoCameraObj.SetActive(true);
        // Skip, error and normal end all lead into OnVideoEnded, which removes all three handlers
        // so the end logic cannot run twice.
        VideoSkip.VideoSkipEvent += OnVideoSkipped;

        IntroLong.enabled = true;
        IntroLong.errorReceived += OnVideoError;
        IntroLong.loopPointReached += OnVideoEnded;
        IntroLong.Play();
    }

    void OnVideoError(VideoPlayer source, string message)
    {
        IntroLong.errorReceived -= OnVideoError;
        // Treats a playback error as the end of the video, so a broken intro never blocks loading.
        OnVideoEnded(IntroLong);
    }

    void OnVideoSkipped()
    {
        VideoSkip.VideoSkipEvent -= OnVideoSkipped;
        OnVideoEnded(IntroLong);
    }

    void OnVideoEnded(VideoPlayer source)
    {
        // Removing a handler that is no longer subscribed does nothing, so it does not matter
        // which of the three events arrived first.
        IntroLong.errorReceived -= OnVideoError;
        IntroLong.loopPointReached -= OnVideoEnded;
        VideoSkip.VideoSkipEvent -= OnVideoSkipped;

        IntroLong.enabled = false;
        VideoCameraObj.SetActive(false);

        // Marks the intro as played for later runs before the download starts.
        Data.Persistent.HasIntroPlayed = true;
        DownloadAssetBundles();
        LoadingBar.SetActive(true);

        if (AssetBundleFileManager.Instance.HasBundleLoaded())
        {
            LoadNextLevel();
        }
        else
        {
            _canAutoLoadLevel = true;
        }
    }

    private void DownloadAssetBundles()
    {
        string url = string.Empty;
        string manifestName = string.Empty;
        string platform = string.Empty;

        // Loading.platform returns Android except on an iPhone, so manifestName and platform both
        // become "Android" there.
        switch (Loading.platform)
        {
            case RuntimePlatform.Android:
                manifestName = "Android";
                platform = "Android";
                break;

            case RuntimePlatform.IPhonePlayer:
                manifestName = "iOS";
                platform = "iOS";
                break;

            default:
                break;

        }

        switch (Loading.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                if (PlayfabHelper.IsClientLoggedIn())
                {
                    // Example: with platform Android the key is "AssetBundles/" + _bundleVersion +
                    // "/Android/Android".
                    GetContentDownloadUrlRequest request = new GetContentDownloadUrlRequest()
                    {
                        Key = "AssetBundles/" + _bundleVersion + "/" + platform + "/" + manifestName
                    };
                    PlayfabHelper.PlayFabContentUrl(request, (result) =>
                    {
                        url = result.URL;
                        StartCoroutine(BundleDownloadCoroutine(url, platform, manifestName));
                    },
                    (error) =>
                    {
                        switch (error.Error)
                        {
                            // On the relogin code, a fresh login leads through
                            // OnLoginSuccessBundle back into a full restart of this method.
                            case ReloginErrorCode:
                                PlayfabHelper.PlayfabLogin(OnLoginSuccessBundle, OnLoginFailure);
                                break;
                            default:
                                BundleDLError();
                                break;
                        }
                    });
                }
                else
                {
                    // When the client is not logged in, the code logs in first and then calls this
                    // method again.
                    PlayfabHelper.PlayfabLogin(OnLoginSuccessBundle, OnLoginFailure);
                }
                break;
        }
    }

    private IEnumerator BundleDownloadCoroutine(string url, string platform, string manifestName)
    {
        yield return StartCoroutine(LoadAssetManifest(url, platform, manifestName));
    }

    private void BundleDLError()
    {
        GuiManager.ShowPanel(NoInternetPopup);
        NoInternetPopup.OnOkClick += OnNoAssetBundle;
        NoInternetPopup.OnCancelClick += QuitApplication;
    }

    private void OnLoginSuccessBundle(LoginResult result)
    {
        // Any successful login made by the bundle code restarts the download from the manifest
        // step.
        OnNoAssetBundle();
    }

    private void OnNoAssetBundle()
    {
        NoInternetPopup.ClearActions();
        // Resets the progress display to 0% before the retried download reports progress again.
        LoadingSlider.value = 0;
        SetLoadingText(0);
        GuiManager.HidePanel(NoInternetPopup);
        DownloadAssetBundles();
    }

    private IEnumerator LoadAssetManifest(string baseUrl, string platform, string manifestName)
    {
        WWW downloadRequest = null;

        switch (Loading.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                downloadRequest = new WWW(baseUrl);
                break;
        }

        yield return downloadRequest;

        // Stays null if the download failed, which leads to the error popup below.
        AssetBundle manifestBundle = downloadRequest.assetBundle;

        if (manifestBundle != null)
        {
            AssetBundleManifest manifest = manifestBundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
            AssetBundleFileManager.Instance.SetAssetBundleManifest(manifest);

            // Unload(false) frees the manifest bundle but keeps the manifest asset already loaded
            // and stored in AssetBundleFileManager.
            manifestBundle.Unload(false);

            switch (Loading.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    if (PlayfabHelper.IsClientLoggedIn())
                    {
                        GetContentDownloadUrlRequest request = new GetContentDownloadUrlRequest()
                        {
                            Key = "AssetBundles/" + _bundleVersion + "/" + platform + "/resourcesbundle"
                        };
                        PlayfabHelper.PlayFabContentUrl(request, (result) =>
                        {
                            // Passes the resourcesbundle hash from the manifest stored just above,
                            // so Unity can match the download to a cached copy of that bundle.
                            StartCoroutine(LoadAssetBundle(result.URL, AssetBundleFileManager.Instance.GetAssetBundleHash("resourcesbundle")));
                        },
                        (error) =>
                        {
                            switch (error.Error)
                            {
                                case ReloginErrorCode:
                                    PlayfabHelper.PlayfabLogin(OnLoginSuccessBundle, OnLoginFailure);
                                    break;
                                default:
                                    BundleDLError();
                                    break;
                            }
                        });

                    }
                    else
                    {
                        PlayfabHelper.PlayfabLogin(OnLoginSuccessBundle, OnLoginFailure);
                    }
                    break;
            }
        }
        else
        {
            BundleDLError();
        }
    }

    private IEnumerator LoadAssetBundle(string uri, Hash128 hash)
    {
        // A CRC of 0 turns off the CRC check for this download.
        UnityWebRequest request = UnityWebRequest.GetAssetBundle(uri, hash, 0);
        UnityWebRequestAsyncOperation asyncOp = request.SendWebRequest();

        while (!asyncOp.isDone)
        {
            LoadingSlider.value = asyncOp.progress;
            // Example: progress 0.37 sets the slider to 0.37 and shows 37%; the int cast
            // truncates, so 0.999 shows 99%.
            SetLoadingText((int)(LoadingSlider.value * 100));
            yield return null;
        }

        // The display jumps to 100% only when the request ended without an error.
        if (request.error == null)
        {
            LoadingSlider.value = 1.0f;
            SetLoadingText(100);
            yield return null;
        }

        // HasBundleLoaded below decides whether this result counts as a usable bundle; if not, the
        // error popup offers a retry.
        AssetBundleFileManager.Instance.SetAssetBundle(request.error == null ? DownloadHandlerAssetBundle.GetContent(request) : null);

        if (!AssetBundleFileManager.Instance.HasBundleLoaded())
        {
            BundleDLError();
            yield break;
        }

        // If the flag is still false, the intro or continue path loads the level itself when it
        // finds the bundle loaded.
        if (_canAutoLoadLevel)
        {
            LoadNextLevel();
        }
    }

    private void SetLoadingText(int percent)
    {
        LoadingText.text = Localization.instance.Get("Downloading") + " - " + percent + "%";
    }

    public static RuntimePlatform platform
    {
        get
        {
            // Returns IPhonePlayer on an iPhone and Android on every other device, so the Android
            // branches of the switches in this class run everywhere else.
            return Application.platform == RuntimePlatform.IPhonePlayer ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
        }
    }
}
