// Stand-in for the Google Play expansion-file (OBB) downloader plug-in: on Android only when the host names an expansion-file folder.
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
	/// <summary>The host's expansion-file folder; null or empty means the game is not on Android.</summary>
	public static string ExpansionFolder;

	public static bool RunningOnAndroid() { return !string.IsNullOrEmpty(ExpansionFolder); }
	public static string GetExpansionFilePath() { return RunningOnAndroid() ? ExpansionFolder : null; }
	public static string GetMainOBBPath(string expansionFilePath) { return Find(expansionFilePath, "main"); }
	public static string GetPatchOBBPath(string expansionFilePath) { return Find(expansionFilePath, "patch"); }

	/// <summary>The expansion file of that kind for this app (KIND.VERSION.IDENTIFIER.obb), or null when it is not there yet.</summary>
	static string Find(string folder, string kind)
	{
		if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return null;
		return Directory.GetFiles(folder, kind + ".*." + Application.identifier + ".obb").OrderBy(f => f).FirstOrDefault();
	}

	/// <summary>Would start the store's download; nothing can be downloaded here, so the file is there only if the host put it there.</summary>
	public static void FetchOBB() { Debug.Log("GooglePlayDownloader: fetch OBB into " + ExpansionFolder); }
}
