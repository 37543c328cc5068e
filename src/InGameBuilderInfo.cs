/*
 * Loads the build details from a text resource once, caches them, and draws them as labels near
 * the bottom of the screen on every GUI pass. A separate helper recursively gathers files that
 * match a pattern from every subfolder of a folder.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using MiviTecTools;

public static class BuilderInfo
{
	static ApplicationData applicationData;
	public static ApplicationData ApplicationData
	{
		get
		{
			// After the first access the cached instance is reused. If the resource is missing,
			// the instance keeps its empty-string fields.
			if(applicationData == null)
			{
				var textAsset = (TextAsset)Resources.Load("ApplicationData");	
				if(textAsset == null)
				{
					applicationData = new ApplicationData();
				}else
				{
					applicationData = JSONDeserializer.Get<ApplicationData>(textAsset.text);
				}
			}
			return applicationData;
		}
	}

}
public class ApplicationData{
	public string BundleIdentifier = string.Empty;
	public string BundleVersion = string.Empty;
	public string VCSNumber = string.Empty;
	public string BuildNumber = string.Empty;
	public string HockeyId = string.Empty;
}
public class InGameBuilderInfo : MonoBehaviour 
{
	void OnGUI()
	{
		// The area starts 200 pixels above the bottom edge, so the five labels must fit in that
		// band. For example, on a 1080-pixel-high screen they start at y=880.
		var rect = new Rect (10, Screen.height - 200, Screen.width, Screen.height);
		GUILayout.BeginArea (rect);
		GUILayout.Label ("ID:"+BuilderInfo.ApplicationData.BundleIdentifier);
		GUILayout.Label ("Build:"+BuilderInfo.ApplicationData.BuildNumber);
		GUILayout.Label ("VCS:"+BuilderInfo.ApplicationData.VCSNumber);
		GUILayout.Label ("Hockey:"+BuilderInfo.ApplicationData.HockeyId);
		GUILayout.Label ("Version:"+BuilderInfo.ApplicationData.BundleVersion);
		GUILayout.EndArea ();
	}
}

public class DalvarenFiles
{
	public static List<string> DirSearch(string sDir, string searchPattern)
	{
		List<string> files = new List<string>();
		DirSearch(sDir,searchPattern, files);
		return files;
	}

	/// <summary>
	/// Matches are appended to the caller's list, and that same list is returned.
	/// </summary>
	public static List<string> DirSearch(string sDir, string searchPattern, List<string> currentList)
	{
		// Files directly inside sDir are never added; only its subfolders are scanned. The search
		// is depth-first, adding each folder's matches before those of its descendants.
		foreach (string d in Directory.GetDirectories(sDir))
		{
			foreach (string f in Directory.GetFiles(d, searchPattern))
			{
				currentList.Add(f);
			}
			DirSearch(d, searchPattern, currentList);
		}
		return currentList;
	}
}
