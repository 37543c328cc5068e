// Stand-in for UnityEngine.Resources, TextAsset, JsonUtility and SceneManager: resources from src/Resources copied beside the binaries, prefabs the host registers, blank placeholders for missing art (null for a sticker not bundled under Prefetched/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		/// <summary>Prefabs the host registered by path, as a Unity project's Resources folder would hold them.</summary>
		public static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] textExt = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml" };
		static readonly string[] imageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Object o;
			if (Registered.TryGetValue(path, out o) && o && type.IsInstanceOfType(o)) return o;
			string key = type.FullName + ":" + path;
			if (loaded.TryGetValue(key, out o) && o) return o;
			// Unity returns null when nothing is found at the path. This stub instead falls back
			// to a placeholder, so for GameObject, Object and texture types callers get a blank
			// object rather than null.
			o = LoadFile(path, type) ?? Placeholder(path, type);
			if (o != null) loaded[key] = o;
			return o;
		}

		static Object LoadFile(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			foreach (var file in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name))
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject) && ext == ".json")
				{
					var so = (ScriptableObject)Activator.CreateInstance(type, true);
					JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
					so.name = name;
					Enable(so, new HashSet<object>());
					return so;
				}
				if (textExt.Contains(ext) && type.IsAssignableFrom(typeof(TextAsset)))
					return new TextAsset(File.ReadAllBytes(file)) { name = name };
				if (imageExt.Contains(ext) && type.IsAssignableFrom(typeof(Texture2D)))
				{
					var tex = new Texture2D(2, 2) { name = name };
					tex.LoadImage(File.ReadAllBytes(file));
					return tex;
				}
			}
			return null;
		}

		/// <summary>Calls Awake and OnEnable on a loaded asset and the assets it holds, once their data is set, as Unity does.</summary>
		static void Enable(object o, HashSet<object> seen)
		{
			if (o == null || !seen.Add(o)) return;
			if (o is System.Collections.IList) { foreach (var e in (System.Collections.IList)o) Enable(e, seen); return; }
			if (!(o is ScriptableObject)) return;
			foreach (var f in Engine.SerializedFields(o.GetType())) Enable(f.GetValue(o), seen);
			Engine.CallMessage((Object)o, "Awake"); Engine.CallMessage((Object)o, "OnEnable");
		}

		/// <summary>Art and prefabs that are not here are blank placeholders of the asked type and name.</summary>
		static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileName(path);
			// The stickers the game bundles are the ones the host registered under Prefetched/; any other is not shipped.
			if (path.StartsWith("Prefetched/")) return null;
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				bool was = Engine.creatingAssets; Engine.creatingAssets = true;
				var go = new GameObject(name);
				Engine.creatingAssets = was;
				return go;
			}
			if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(2, 2) { name = name };
			if (type == typeof(TextAsset)) return null;
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			if (typeof(Component).IsAssignableFrom(type)) return null;
			if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) { var o = (Object)Activator.CreateInstance(type); o.name = name; return o; }
			return null;
		}

		/// <summary>
		/// Unity loads every asset in the folder at path. This stub returns at most the one asset
		/// Load finds at that exact path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { var o = Load<T>(path); return o == null ? new T[0] : new[] { o }; }
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var list = new List<Object>();
			foreach (var go in Engine.SceneObjects())
			{
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			foreach (var so in Engine.liveScriptables) if (!so.destroyed && type.IsInstanceOfType(so)) list.Add(so);
			var arr = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
			return (Object[])arr;
		}
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])FindObjectsOfTypeAll(typeof(T)); }
		/// <summary>
		/// Both unload calls do nothing here, whereas Unity frees unused assets or the given one.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static void UnloadAsset(Object asset) { }
		internal static void Clear() { loaded.Clear(); }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// Unlike Unity's JsonUtility, System.Text.Json here also writes public properties and
		/// skips private fields marked SerializeField.
		/// </summary>
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
		/// <summary>Sets the object's serialized fields from the JSON's members of the same name.</summary>
		public static void FromJsonOverwrite(string json, object target)
		{
			using (var doc = JsonDocument.Parse(json))
				foreach (var f in Engine.SerializedFields(target.GetType()))
				{
					JsonElement e;
					if (doc.RootElement.TryGetProperty(f.Name, out e)) f.SetValue(target, JsonSerializer.Deserialize(e.GetRawText(), f.FieldType, options));
				}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get { return Engine.CurrentScene; } }
		public bool isLoaded { get { return true; } }
		public int buildIndex { get { return SceneManager.SceneNames.IndexOf(Engine.CurrentScene); } }
	}
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>The build's scene list, in order, as the host sets it.</summary>
		public static List<string> SceneNames = new List<string>();
		public static void LoadScene(string name) { Engine.PendingScene = name; }
		/// <summary>
		/// The mode is ignored, so an additive load replaces the scene as a single load would,
		/// whereas Unity keeps the scenes already loaded.
		/// </summary>
		public static void LoadScene(string name, LoadSceneMode mode) { LoadScene(name); }
		public static void LoadScene(int index) { LoadScene(SceneNames[index]); }
		public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); return new AsyncOperation(); }
		public static Scene GetActiveScene() { return new Scene(); }
	}
}
