using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's data: Runtime holds what lasts until the app closes, Persistent what is saved. The
/// saved data is loaded at start through StateStorage (XML, encrypted, in PlayerPrefs), then
/// StartupEvent is raised; Save writes it back.
/// </summary>
public class Data : MonoBehaviour
{
	public const string PersistentKey = "PersistentData";

	public static Data Instance;
	public static RuntimeData Runtime = new RuntimeData();
	public static PersistentData Persistent;

	public static event Action StartupEvent;

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		Load();
	}

	public void Load()
	{
		Persistent = StateStorage.LoadData<PersistentData>(PersistentKey, true);
		if (StartupEvent != null)
		{
			StartupEvent();
		}
	}

	/// <summary>Writes the persistent data at once; the flag is accepted for the callers' sake.</summary>
	public void Save(bool immediate = true)
	{
		StateStorage.SaveData(PersistentKey, Persistent);
	}

	/// <summary>The app goes to the background, as before it is closed: what was changed since the last save is kept.</summary>
	private void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			Save();
		}
	}
}

/// <summary>
/// What the game keeps while it runs: the chosen brusher, the parent mode and the flags of the
/// current visit.
/// </summary>
public class RuntimeData
{
	public enum EditMode
	{
		Name,
		Picture
	}

	public enum BrushType
	{
		StarWars,
		ElectricToothbrush
	}

	public Brusher currentBrusher;
	public EditMode CurrentEditMode;
	public BrushType whichBrush;
	public bool parentMode;
	public string stateBeforeParent = string.Empty;
	public bool HasShownCameraPermission;
	public bool PrebrushVideo;
	public bool hasOpened;
	public bool isUpdating;
	public bool isShowingPopup;
	public bool isDentistRewardState;
	public bool devConReady;
	public Texture2D emptyTexture = new Texture2D(2, 2) { name = "empty" };

	/// <summary>Adds the brusher to the saved list and makes it the current one.</summary>
	public void AddNewBrusher(Brusher brusher)
	{
		Data.Persistent.brushers.Add(brusher);
		currentBrusher = brusher;
	}

	/// <summary>The number of characters unlocked by all brushers together.</summary>
	public int TotalUnlocks()
	{
		int total = 0;
		foreach (Brusher brusher in Data.Persistent.brushers)
		{
			total += brusher.characterUnlocks.Count;
		}
		return total;
	}
}

/// <summary>
/// What is saved between runs: the brushers and the app's settings and one-time flags.
/// </summary>
public class PersistentData
{
	public List<Brusher> brushers = new List<Brusher>();
	public bool isMusicPlaying = true;
	public bool isTrainingMode;
	public int WhatsNewCount;
	public bool HasIntroPlayed;
	public bool HasPromptedRatePopup;
	public bool HasShownARKitModeUnlocked;
	public string LastProductScanned;

	public void DeleteBrusher(Brusher brusher)
	{
		brushers.Remove(brusher);
		if (Data.Runtime.currentBrusher == brusher)
		{
			Data.Runtime.currentBrusher = null;
		}
	}
}
