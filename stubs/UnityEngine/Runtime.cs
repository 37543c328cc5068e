// Stand-in for UnityEngine's Time, Debug, PlayerPrefs, Application, Screen, SystemInfo and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float t, dt, unscaled;
		public static float timeScale = 1f;
		public static float time { get { return t; } }
		public static float deltaTime { get { return dt; } }
		public static float unscaledDeltaTime { get { return unscaled; } }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Unity measures real time since startup, but here this is the sum of the unscaled steps
		/// passed to Advance, so it stands still between frames.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		/// <summary>
		/// Gives the same value as time, whereas Unity counts from the last scene load.
		/// </summary>
		public static float timeSinceLevelLoad { get { return t; } }
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// Returns deltaTime unsmoothed, whereas Unity averages it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return dt; } }
		public static int frameCount { get { return Engine.FrameCount; } }
		internal static void Advance(float step) { unscaled = step; unscaledTime += step; dt = step * timeScale; t += dt; }
		internal static void Reset() { t = dt = unscaled = 0; unscaledTime = 0; timeScale = 1f; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Where log lines go; the host may silence them.</summary>
		public static TextWriter Output = Console.Error;
		/// <summary>
		/// Fixed at true, whereas Unity reports false in release players.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Output?.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Output?.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Output?.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception e) { Output?.WriteLine("Exception: " + e); }
		/// <summary>
		/// The draw calls and Break are empty, while Unity draws debug lines or pauses the editor.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
		public static void Break() { }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
	}

	/// <summary>Saved key/values in a JSON file under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}
		/// <summary>
		/// Each set or delete rewrites the whole file at once, whereas Unity keeps changes in
		/// memory until Save is called or the application quits.
		/// </summary>
		static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
		public static void Save() { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { JsonElement e; return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { JsonElement e; return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { JsonElement e; return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		internal static void Forget() { values = null; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, PS = 100, XBOX = 101 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-save");
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
		/// <summary>The host's content folder: http(s)://host/path maps to content/host/path.</summary>
		public static string contentPath = Path.Combine(Path.GetTempPath(), "game-content");
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string version = "1.0";
		public static string identifier = "com.game.brushing";
		public static string bundleIdentifier { get { return identifier; } }
		public static string unityVersion = "5.6.0f3";
		public static string productName = "Game";
		public static string companyName = "";
		public static int targetFrameRate = -1;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool runInBackground;
		public static string loadedLevelName { get { return Engine.CurrentScene; } }
		/// <summary>Every URL the game asked to open, in order; nothing is opened.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool HasQuit { get; private set; }
		public static event Action Quitting;
		public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		/// <summary>
		/// Only sets the flag and raises the event, so the process keeps running, whereas a Unity
		/// player shuts down.
		/// </summary>
		public static void Quit() { HasQuit = true; Quitting?.Invoke(); }
		public static void LoadLevel(string name) { UnityEngine.SceneManagement.SceneManager.LoadScene(name); }
		public static void LoadLevel(int index) { UnityEngine.SceneManagement.SceneManager.LoadScene(index); }
		internal static void ResetQuit() { HasQuit = false; OpenedUrls.Clear(); }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
	public static class Screen
	{
		public static int width = 2048, height = 1536;
		public static float dpi = 264f;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
		public static bool fullScreen = true;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Host";
		public static string deviceUniqueIdentifier = "host-device";
		public static string operatingSystem = Environment.OSVersion.ToString();
		public static bool supportsGyroscope = false;
		public static int systemMemorySize = 4096;
		public static string deviceName = "Host";
	}

	public static class QualitySettings { public static int vSyncCount; public static int antiAliasing; }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
	/// <summary>
	/// The tooltip text is dropped, unlike Unity's TooltipAttribute, which keeps it in its tooltip
	/// field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	/// <summary>
	/// The limits are dropped, unlike Unity's RangeAttribute, which keeps them in its min and max
	/// fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
