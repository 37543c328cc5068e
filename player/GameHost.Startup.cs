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
			// The skip button under the video camera calls VideoSkip.OnSkipVideo; the camera and the loading bar are off until the code shows them.
			loading.VideoSkip.transform.SetParent(loading.VideoCameraObj.transform, false);
			UIEventListener.Get(loading.VideoSkip.gameObject).onClick += go => loading.VideoSkip.OnSkipVideo();
			loading.VideoCameraObj.SetActive(false);
			loading.LoadingBar.SetActive(false);
		}

		/// <summary>The scene's shown Unity UI texts (the tip and the download progress) and the intro video's skip button while it plays.</summary>
		static IEnumerable<string> StartupScreen()
		{
			foreach (var text in Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.text != "")) yield return "text " + text.name + ": " + text.text;
			foreach (var loading in Object.FindObjectsOfType<Loading>().Where(l => l.VideoCameraObj.activeInHierarchy)) yield return "button " + loading.VideoSkip.name;
		}
	}
}
