// Stand-in for the PlayFab client SDK: logins answer at once (or fail when the host says there is no internet), and content URLs are file:// paths under the host's content folder.
using System;
using System.IO;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
	public enum PlayFabErrorCode { Unknown = 1, ConnectionError = 2, NotAuthenticated = 1074 }

	public class PlayFabError
	{
		public PlayFabErrorCode Error;
		public string ErrorMessage = "";
		public string GenerateErrorReport() { return Error + ": " + ErrorMessage; }
	}

	public static class PlayFabSettings
	{
		public static string TitleId = "";
	}

	public static class PlayFabClientAPI
	{
		static bool loggedIn;
		public static bool IsClientLoggedIn() { return loggedIn; }

		public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) { Login(request.AndroidDeviceId, resultCallback, errorCallback); }
		public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) { Login(request.DeviceId, resultCallback, errorCallback); }
		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) { Login(request.CustomId, resultCallback, errorCallback); }

		static bool Offline(Action<PlayFabError> errorCallback)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable) return false;
			if (errorCallback != null) errorCallback(new PlayFabError { Error = PlayFabErrorCode.ConnectionError, ErrorMessage = "Cannot reach the server" });
			return true;
		}

		static void Login(string id, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (Offline(errorCallback)) return;
			loggedIn = true;
			if (resultCallback != null) resultCallback(new LoginResult());
		}

		/// <summary>The URL of the content file named by the key, under Application.contentPath.</summary>
		public static void GetContentDownloadUrl(GetContentDownloadUrlRequest request, Action<GetContentDownloadUrlResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (Offline(errorCallback)) return;
			if (!loggedIn)
			{
				if (errorCallback != null) errorCallback(new PlayFabError { Error = PlayFabErrorCode.NotAuthenticated, ErrorMessage = "Must be logged in to call this method" });
				return;
			}
			string path = Path.Combine(Application.contentPath, request.Key ?? "");
			if (resultCallback != null) resultCallback(new GetContentDownloadUrlResult { URL = "file://" + path });
		}
	}
}

namespace PlayFab.ClientModels
{
	public class LoginResult { }

	public class LoginWithAndroidDeviceIDRequest
	{
		public string AndroidDeviceId, AndroidDevice, OS, TitleId;
		public bool? CreateAccount;
	}

	public class LoginWithIOSDeviceIDRequest
	{
		public string DeviceId, DeviceModel, OS, TitleId;
		public bool? CreateAccount;
	}

	public class LoginWithCustomIDRequest
	{
		public string CustomId, TitleId;
		public bool? CreateAccount;
	}

	public class GetContentDownloadUrlRequest { public string Key; }
	public class GetContentDownloadUrlResult { public string URL; }
}
