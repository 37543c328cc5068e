/*
 * Shows the splash for two seconds, swaps it for the background panel, then logs in to PlayFab
 * with an identifier from Utilities.GetUniqueIdentifier, picking the login call by platform.
 * Success resets the failure counter and raises PlayfabLoggedInEvent. Failures retry on their own
 * until the counter passes three, then the no-internet popup lets the user retry with OK or quit
 * with Cancel. Static wrappers expose the content download URL request and the logged-in check.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections;

/// <summary>
/// Attached to gameobject in Splash scene. Contains login methods
/// </summary>
public class PlayfabHelper : MonoBehaviour
{
	/// <summary>
	/// Receives the LoginResult on each successful login; it is set to null in OnDestroy.
	/// </summary>
	public Action<LoginResult> PlayfabLoggedInEvent;

    public GameObject SplashImage = null;
    public BackgroundPanel backgroundPanel;
    public PopupPanel NoInternetPopup;

    /// <summary>
    /// Counts failed attempts in a row and goes back to zero after any success.
    /// </summary>
    private int _numLoginAttempts = 0;

    public IEnumerator Start()
    {
        // Must be set before any login, because every request built below reads
        // PlayFabSettings.TitleId.
        PlayFabSettings.TitleId = "YOUR_TITLE_ID";

        NoInternetPopup.Init();

        yield return new WaitForSeconds(2f);
        GuiManager.ShowPanel(backgroundPanel);
        SplashImage.SetActive(false);

        PlayfabLogin();
    }

    public void OnDestroy()
    {
        PlayfabLoggedInEvent = null;
    }

    /// <summary>
    /// Public interface for login protocol in playfab
    /// </summary>
    public void PlayfabLogin()
    {
        // Runs at startup and as the popup's OK handler, so the popup is reset and hidden before
        // each new attempt.
        NoInternetPopup.ClearActions();
        GuiManager.HidePanel(NoInternetPopup);
        PlayfabLogin(OnLoginSuccess, OnLoginFailure);
    }

    private void OnLoginSuccess(LoginResult result)
    {
        _numLoginAttempts = 0;

        if (PlayfabLoggedInEvent != null)
            PlayfabLoggedInEvent(result);
    }

    private void OnLoginFailure(PlayFabError error)
    {
        Debug.LogError("Something went wrong with login. Here's some debug information:");
        Debug.LogError(error.GenerateErrorReport());

        _numLoginAttempts++;

        // Example: the first three failures raise the counter to 1, 2 and 3 and each triggers a
        // retry; the fourth makes it 4 and shows the popup, so four attempts fail before the user
        // is asked.
        if (_numLoginAttempts <= 3)
        {
            PlayfabLogin(OnLoginSuccess, OnLoginFailure);
        }
        else
        {
            // After automatic retries run out, the user decides: OK calls PlayfabLogin, which
            // starts a new chain of attempts, and Cancel quits.
            NoInternetPopup.ClearActions();
            GuiManager.ShowPanel(NoInternetPopup);
            NoInternetPopup.OnOkClick += PlayfabLogin;
            NoInternetPopup.OnCancelClick += QuitApplication;
        }
    }

    private void QuitApplication()
    {
        NoInternetPopup.ClearActions();
        Application.Quit();
    }

    /// <summary>
    /// Login method to prevent duplication of code
    /// </summary>
    /// <param name="resultCallback">Success callback</param>
    /// <param name="errorCallback">Failure callback</param>
    public static void PlayfabLogin(Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
    {
        // Android and iPhone use their device-ID logins and send the device model and OS; any
        // other platform uses a custom-ID login. CreateAccount is true in all three, so the first
        // login also creates the account.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                LoginWithAndroidDeviceIDRequest androidLoginRequest = new LoginWithAndroidDeviceIDRequest()
                {
                    AndroidDeviceId = Utilities.GetUniqueIdentifier(),
                    CreateAccount = true,
                    AndroidDevice = SystemInfo.deviceModel,
                    OS = SystemInfo.operatingSystem,
                    TitleId = PlayFabSettings.TitleId,
                };

                PlayFabClientAPI.LoginWithAndroidDeviceID(androidLoginRequest, resultCallback, errorCallback);
                break;
            case RuntimePlatform.IPhonePlayer:
                LoginWithIOSDeviceIDRequest iosLoginRequest = new LoginWithIOSDeviceIDRequest()
                {
                    DeviceId = Utilities.GetUniqueIdentifier(),
                    CreateAccount = true,
                    DeviceModel = SystemInfo.deviceModel,
                    OS = SystemInfo.operatingSystem,
                    TitleId = PlayFabSettings.TitleId,
                };

                PlayFabClientAPI.LoginWithIOSDeviceID(iosLoginRequest, resultCallback, errorCallback);
                break;
            default:
                LoginWithCustomIDRequest request = new LoginWithCustomIDRequest()
                {
                    CustomId = Utilities.GetUniqueIdentifier(),
                    CreateAccount = true,
                    TitleId = PlayFabSettings.TitleId,
                };

                PlayFabClientAPI.LoginWithCustomID(request, resultCallback, errorCallback);
                break;
        }
    }

    /// <summary>
    /// PlayFab Content generation method
    /// </summary>
    /// <param name="downloadUrlRequest"></param>
    /// <param name="result"></param>
    /// <param name="error"></param>
    public static void PlayFabContentUrl(GetContentDownloadUrlRequest downloadUrlRequest, Action<GetContentDownloadUrlResult> result, Action<PlayFabError> error)
    {
        // Forwards the request and both callbacks to PlayFab unchanged.
        PlayFabClientAPI.GetContentDownloadUrl(downloadUrlRequest, result, error);
    }

    /// <summary>
    /// Checks login status of player for profile generation
    /// </summary>
    /// <returns>Login status flag</returns>
    public static bool IsClientLoggedIn()
    {
        return PlayFabClientAPI.IsClientLoggedIn();
    }
}
