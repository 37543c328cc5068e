// Stand-in for NGUI's Localization and UILocalize: texts from the current language's "key = value" file, or the key itself when none is loaded.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	/// <summary>The scene's Localization, or a new one kept across scenes when there is none.</summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = FindObjectOfType<Localization>();
			if (mInstance == null)
			{
				var go = new GameObject("Localization");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	/// <summary>The language files, each named after its language.</summary>
	public TextAsset[] languages = new TextAsset[0];
	public bool isLatinAmerican;

	string mLanguage = "";
	readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	void Awake() { if (mInstance == null) mInstance = this; }

	void OnDestroy() { if (mInstance == this) mInstance = null; }

	/// <summary>Setting it loads that language's file (from languages, else Resources) and, when the texts changed, tells every object OnLocalize.</summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == (value ?? "")) return;
			mLanguage = value ?? "";
			bool changed = mDictionary.Count > 0;
			mDictionary.Clear();
			TextAsset asset = null;
			foreach (var a in languages) if (a != null && a.name == mLanguage) asset = a;
			if (asset == null && mLanguage != "") asset = Resources.Load<TextAsset>(mLanguage);
			if (asset != null) { Load(asset.text); changed = true; }
			if (!changed) return;
			foreach (var go in Engine.SceneObjects())
				if (go.transform.parent == null && go.activeInHierarchy) go.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Reads "key = value" lines; "\n" in a value is a line break, lines starting with // are comments.</summary>
	void Load(string text)
	{
		foreach (var raw in text.Split('\n'))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (eq <= 0 || line.StartsWith("//")) continue;
			mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	/// <summary>The text for key in the current language, or the key itself.</summary>
	public string Get(string key)
	{
		string value;
		return key != null && mDictionary.TryGetValue(key, out value) ? value : key;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable() { OnLocalize(); }

	void Start() { OnLocalize(); }

	/// <summary>Sets the object's label to the text for key.</summary>
	void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.instance.Get(key);
	}
}
