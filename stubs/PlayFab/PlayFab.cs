// Stand-in for the PlayFab client SDK: logins answer on the next frame, as the SDK's PlayFabHttp does from its Update (or fail when the host says there is no internet), and content URLs are file:// paths under the host's content folder.
using System;
using System.Collections.Generic;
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

		/// <summary>
		/// Each login here succeeds whatever its id, and the request's TitleId and CreateAccount
		/// are never read; the SDK sends them to the PlayFab server, which can refuse the login.
		/// </summary>
		public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) { Login(request.AndroidDeviceId, resultCallback, errorCallback); }
		public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) { Login(request.DeviceId, resultCallback, errorCallback); }
		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) { Login(request.CustomId, resultCallback, errorCallback); }

		static bool Offline(Action<PlayFabError> errorCallback)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable) return false;
			if (errorCallback != null) PlayFabHttp.Later(() => errorCallback(new PlayFabError { Error = PlayFabErrorCode.ConnectionError, ErrorMessage = "Cannot reach the server" }));
			return true;
		}

		static void Login(string id, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (Offline(errorCallback)) return;
			// The LoginResult here is empty, with no PlayFabId or SessionTicket, unlike the one
			// the SDK fills in from the server's answer.
			PlayFabHttp.Later(() => { loggedIn = true; if (resultCallback != null) resultCallback(new LoginResult()); });
		}

		/// <summary>The URL of the content file named by the key, under Application.contentPath.</summary>
		public static void GetContentDownloadUrl(GetContentDownloadUrlRequest request, Action<GetContentDownloadUrlResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (Offline(errorCallback)) return;
			if (!loggedIn)
			{
				if (errorCallback != null) PlayFabHttp.Later(() => errorCallback(new PlayFabError { Error = PlayFabErrorCode.NotAuthenticated, ErrorMessage = "Must be logged in to call this method" }));
				return;
			}
			string path = Path.Combine(Application.contentPath, request.Key ?? "");
			if (resultCallback != null) PlayFabHttp.Later(() => resultCallback(new GetContentDownloadUrlResult { URL = "file://" + path }));
		}
	}

	/// <summary>Runs the answers of the requests on the next frame, from its Update.</summary>
	public class PlayFabHttp : MonoBehaviour
	{
		static PlayFabHttp instance;
		readonly List<Action> pending = new List<Action>();

		internal static void Later(Action answer)
		{
			if (instance == null || !Engine.objects.Contains(instance.gameObject))
			{
				var go = new GameObject("PlayFabHttp");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<PlayFabHttp>();
			}
			instance.pending.Add(answer);
		}

		void Update()
		{
			var now = new List<Action>(pending);
			pending.Clear();
			foreach (var answer in now) answer();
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
