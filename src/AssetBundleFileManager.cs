/*
 * Lazily created shared holder for one asset bundle manifest and one loaded AssetBundle.
 * SetAssetBundleManifest and SetAssetBundle must be called before the methods that read them.
 */
using UnityEngine;
using System;

public class AssetBundleFileManager 
{
	private static AssetBundleFileManager _instance;
	private AssetBundleManifest 		  _manifest;
	private AssetBundle 				  _assetBundle;

	public static AssetBundleFileManager Instance
	{
		get
		{
			if(_instance == null)
				_instance = new AssetBundleFileManager();

			return _instance;
		}
	}
	
	public void SetAssetBundleManifest(AssetBundleManifest manifest)
	{
		_manifest = manifest;
	}

	public string[] GetAllAssetBundles()
	{
		return _manifest.GetAllAssetBundles();
	}

	public Hash128 GetAssetBundleHash(string name)
	{
		return _manifest.GetAssetBundleHash(name);
	}

	public void SetAssetBundle(AssetBundle assetBundle)
	{
		_assetBundle = assetBundle;
	}

	public bool HasBundleLoaded()
	{
		return _assetBundle != null;
	}

	public T LoadAsset<T>(string path) where T : UnityEngine.Object
	{
		string closestMatch = FindClosestMatch(path);
		return _assetBundle.LoadAsset<T>(closestMatch);
	}

	/// <summary>
	/// Builds the full bundle path in lowercase, since GetAllAssetNames reports lowercase names,
	/// and returns the first asset name that contains it, or the built path if none does. Example:
	/// UI/Icon becomes assets/assetbundles/ui/icon, which matches assets/assetbundles/ui/icon.png.
	/// </summary>
	private string FindClosestMatch(string path)
	{
		string closestMatchName = "Assets/AssetBundles/" + path;
		closestMatchName = closestMatchName.ToLowerInvariant();

		string[] allAssetNames = _assetBundle.GetAllAssetNames();

		foreach(string assetName in allAssetNames)
		{
			if(assetName.Contains(closestMatchName))
			{
				return assetName;
			}
		}
		return closestMatchName;
	}
}
