// Stand-in for UnityEngine's WWW and Caching and UnityEngine.Networking's UnityWebRequest: file:// reads, http(s)://host/path read from <Application.contentPath>/host/path, done after a short simulated time.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>Where a URL's bytes come from; nothing touches the network.</summary>
	static class WebFiles
	{
		/// <summary>Simulated seconds a request takes; its progress rises to 1 meanwhile.</summary>
		internal const float Seconds = 0.2f;

		/// <summary>The local file for a URL: file:// paths as they are, http(s)://host/path under the content folder, a plain path as it is or under relativeTo. Null with an error when it cannot be reached.</summary>
		internal static string Resolve(string url, string relativeTo, out string error)
		{
			error = null;
			if (string.IsNullOrEmpty(url)) { error = "Empty URL"; return null; }
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.UnescapeDataString(url.Substring(7));
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				if (Application.internetReachability == NetworkReachability.NotReachable) { error = "Cannot resolve destination host"; return null; }
				Uri uri;
				if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { error = "Malformed URL"; return null; }
				return Path.Combine(Application.contentPath, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
			}
			if (Path.IsPathRooted(url)) return url;
			if (relativeTo != null) return Path.Combine(relativeTo, url);
			error = "Unsupported URL " + url;
			return null;
		}

		/// <summary>Reads a URL's bytes, or gives the error a failed download would give.</summary>
		internal static byte[] Read(string url, out string error)
		{
			string path = Resolve(url, null, out error);
			if (path == null) return null;
			if (!File.Exists(path)) { error = url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? "HTTP/1.1 404 Not Found" : "Couldn't open file " + path; return null; }
			return File.ReadAllBytes(path);
		}

		/// <summary>Reads through the download cache when a key is given: a cached copy is used even offline, a fresh download is stored.</summary>
		internal static byte[] ReadCached(string url, string cacheKey, out string error)
		{
			error = null;
			string cached = cacheKey == null ? null : Caching.PathFor(cacheKey);
			if (cached != null && File.Exists(cached)) return File.ReadAllBytes(cached);
			byte[] data = Read(url, out error);
			if (data != null && cached != null) { Directory.CreateDirectory(Path.GetDirectoryName(cached)); File.WriteAllBytes(cached, data); }
			return data;
		}
	}

	/// <summary>Downloaded asset bundles kept by name and version or hash, in a folder under Application.temporaryCachePath.</summary>
	public static class Caching
	{
		static string Folder { get { return Path.Combine(Application.temporaryCachePath, "UnityCache"); } }
		internal static string PathFor(string key)
		{
			using (var sha = SHA1.Create()) return Path.Combine(Folder, Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(key))));
		}
		public static bool ClearCache()
		{
			if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
			return true;
		}
	}

	/// <summary>A download that is done WebFiles.Seconds of simulated time after it was made; it reads its file then.</summary>
	public class WWW
	{
		readonly float startedAt = Time.time;
		readonly string cacheKey;
		bool finished;
		byte[] data;
		string errorText;
		AssetBundle bundle;

		public WWW(string url) { this.url = url; }
		WWW(string url, string cacheKey) { this.url = url; this.cacheKey = cacheKey; }
		/// <summary>Downloads once per URL and version; later calls with the same version read the cached copy.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, url + "#" + version); }

		public string url { get; private set; }
		public bool isDone { get { if (!finished && Time.time >= startedAt + WebFiles.Seconds - 1e-4f) Finish(); return finished; } }
		public float progress { get { return isDone ? 1f : Mathf.Clamp01((Time.time - startedAt) / WebFiles.Seconds); } }
		/// <summary>Null until done and when the download worked.</summary>
		public string error { get { return isDone ? errorText : null; } }
		public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && isDone && data != null) bundle = AssetBundle.FromBytes(data, Path.GetFileName(url));
				return bundle;
			}
		}

		void Finish() { finished = true; data = WebFiles.ReadCached(url, cacheKey, out errorText); }
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequest
	{
		readonly string cacheKey;
		float startedAt;
		bool sent, finished;
		string errorText;
		internal DownloadHandlerAssetBundle handler;

		UnityWebRequest(string url, string cacheKey) { this.url = url; this.cacheKey = cacheKey; }
		internal string url { get; private set; }

		/// <summary>A request for an asset bundle; with a valid hash the bundle is cached under its name and hash.</summary>
		public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc)
		{
			string name = Path.GetFileName(uri.Split('?')[0]);
			var r = new UnityWebRequest(uri, hash.isValid ? name + "#" + hash : null);
			r.handler = new DownloadHandlerAssetBundle();
			return r;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (!sent) { sent = true; startedAt = Time.time; }
			return new UnityWebRequestAsyncOperation(this);
		}

		internal bool isDone { get { if (sent && !finished && Time.time >= startedAt + WebFiles.Seconds - 1e-4f) Finish(); return finished; } }
		internal float progress { get { return isDone ? 1f : sent ? Mathf.Clamp01((Time.time - startedAt) / WebFiles.Seconds) : 0f; } }
		/// <summary>Null until done and when the request worked.</summary>
		public string error { get { return isDone ? errorText : null; } }

		void Finish()
		{
			finished = true;
			byte[] data = WebFiles.ReadCached(url, cacheKey, out errorText);
			if (data != null && handler != null) handler.bundle = AssetBundle.FromBytes(data, Path.GetFileName(url.Split('?')[0]));
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		readonly UnityWebRequest request;
		internal UnityWebRequestAsyncOperation(UnityWebRequest request) { this.request = request; }
		public new bool isDone { get { return request.isDone; } }
		public new float progress { get { return request.progress; } }
	}

	public class DownloadHandlerAssetBundle
	{
		internal AssetBundle bundle;
		/// <summary>The bundle a finished request loaded; a failed request throws, as Unity's does.</summary>
		public static AssetBundle GetContent(UnityWebRequest www)
		{
			if (www.error != null) throw new System.InvalidOperationException(www.error);
			return www.isDone && www.handler != null ? www.handler.bundle : null;
		}
	}
}
