// The host's set-ups of the start-up scenes (Splash with the expansion-file check and the login, then Loading), as their scene files would hold them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
	public partial class GameHost
	{
		void SetUpSplash()
		{
			foreach (var name in new[] { "DownloadObb", "PlayfabHelper", "GuiManager", "BackgroundPanel" }) AddRoot(name);
		}

		void SetUpLoading()
		{
			foreach (var name in new[] { "Loading", "Data", "GuiManager" }) AddRoot(name);
			var loading = Root<Loading>();
			Fill(loading, 0);
			// The intro video's file, which the scene's VideoPlayer names.
			loading.IntroLong.url = "https://videos.example/IntroLong.mp4";
			// The video camera and the loading bar are off until the code shows them.
			SetUpVideoCamera(loading.VideoCameraObj, loading.VideoSkip);
			loading.LoadingBar.SetActive(false);
			// The first-run popup, answered with its single button, and NoInternet, where OK retries and Cancel quits: each
			// with its own buttons and message.
			SetUpPopup(loading.popupPanel, "Downloading", single: "Ok");
			SetUpPopup(loading.NoInternetPopup, "DownloadFailTitle", "Retry", "Cancel");
		}

		/// <summary>A video camera as the scenes hold it: off until the code shows it, the skip button under it calling VideoSkip.OnSkipVideo.</summary>
		static void SetUpVideoCamera(GameObject camera, VideoSkip skip)
		{
			skip.transform.SetParent(camera.transform, false);
			UIEventListener.Get(skip.gameObject).onClick += go => skip.OnSkipVideo();
			camera.SetActive(false);
		}

		/// <summary>
		/// A popup's buttons, each with its label, in front of it (ZDepthFrontChild). A popup of fixed content also has its
		/// message and button labels localized by key, and shows only the buttons that have a label.
		/// </summary>
		static void SetUpPopup(PopupPanel popup, string message = null, string ok = null, string cancel = null, string single = null)
		{
			var front = Child(popup, "ZDepthFrontChild");
			var buttons = new[] { popup.OkButton, popup.CancelButton, popup.SingleButton };
			var labels = new[] { popup.OkLabel, popup.CancelLabel, popup.SingleButtonLabel };
			var keys = new[] { ok, cancel, single };
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].transform.SetParent(front, false);
				labels[i].transform.SetParent(buttons[i].transform, false);
				if (message == null) continue;
				buttons[i].gameObject.SetActive(keys[i] != null);
				if (keys[i] != null) labels[i].gameObject.AddComponent<UILocalize>().key = keys[i];
			}
			if (message != null) popup.messageLabel.gameObject.AddComponent<UILocalize>().key = message;
		}

		/// <summary>The scene's shown Unity UI texts (the tip and the download progress) and the intro video's skip button while it plays.</summary>
		static IEnumerable<string> StartupScreen()
		{
			foreach (var text in Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.text != "")) yield return "text " + text.name + ": " + text.text;
			foreach (var loading in Object.FindObjectsOfType<Loading>().Where(l => l.VideoCameraObj.activeInHierarchy)) yield return "button " + loading.VideoSkip.name;
		}
	}
}
