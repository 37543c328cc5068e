// Stand-in for UnityEngine.Video's VideoPlayer: Play prepares the file at url and "plays" it for a moment of simulated time, or reports an error when it is missing.
using System.IO;

namespace UnityEngine.Video
{
	/// <summary>
	/// After Play, prepareCompleted fires PrepareSeconds later if the file exists (else errorReceived),
	/// and loopPointReached fires PlaySeconds after Play. The url is a file path, a file:// URL,
	/// an http(s) URL (mapped as the network stand-in maps it) or a path relative to Application.streamingAssetsPath.
	/// Disabling the component stops the playback.
	/// </summary>
	public class VideoPlayer : MonoBehaviour
	{
		public delegate void EventHandler(VideoPlayer source);
		public delegate void ErrorEventHandler(VideoPlayer source, string message);
		const float PrepareSeconds = 0.1f, PlaySeconds = 1f;

		public string url = "";
		public event EventHandler prepareCompleted;
		public event EventHandler loopPointReached;
		public event ErrorEventHandler errorReceived;
		bool playing, prepared;
		float startedAt;

		public void Play() { if (playing) return; playing = true; prepared = false; startedAt = Time.time; }

		void Update()
		{
			if (!playing) return;
			if (!prepared && Time.time >= startedAt + PrepareSeconds - 1e-4f)
			{
				string error;
				string path = WebFiles.Resolve(url, Application.streamingAssetsPath, out error);
				if (path == null || !File.Exists(path))
				{
					playing = false;
					if (errorReceived != null) errorReceived(this, error ?? "Cannot read file " + url);
					return;
				}
				prepared = true;
				if (prepareCompleted != null) prepareCompleted(this);
			}
			if (playing && prepared && Time.time >= startedAt + PlaySeconds - 1e-4f)
			{
				playing = false;
				if (loopPointReached != null) loopPointReached(this);
			}
		}

		void OnDisable() { playing = false; }
	}
}
