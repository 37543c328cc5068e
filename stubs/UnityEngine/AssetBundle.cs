// Stand-in for UnityEngine's AssetBundle, AssetBundleManifest and Hash128: a bundle file is a plain text list of its asset names, and its assets are the prefabs the host registered under their names, or blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// A bundle file lists its asset names, one a line (e.g. "assets/assetbundles/covers/cover1.png").
	/// A manifest bundle's first line is "AssetBundleManifest" and each further line is "bundleName hash"
	/// (hash: up to 32 hex digits); its asset "AssetBundleManifest" is the manifest of those bundles.
	/// LoadAsset gives, for a listed name (the full name or the file name without extension, any case),
	/// the prefab the host registered under that file name (Resources.Registered) or else a blank
	/// placeholder of the asked type, the same one each time; null for a name that is not listed.
	/// </summary>
	public class AssetBundle : Object
	{
		const string ManifestName = "AssetBundleManifest";
		readonly List<string> names = new List<string>();
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		AssetBundleManifest manifest;
		bool unloaded;

		internal static AssetBundle FromBytes(byte[] data, string name)
		{
			var bundle = new AssetBundle { name = name ?? "" };
			var lines = Encoding.UTF8.GetString(data).TrimStart('\uFEFF').Split('\n').Select(l => l.Trim()).Where(l => l != "").ToList();
			if (lines.Count > 0 && lines[0] == ManifestName)
			{
				bundle.names.Add(ManifestName);
				bundle.manifest = new AssetBundleManifest { name = ManifestName };
				foreach (var line in lines.Skip(1))
				{
					var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					bundle.manifest.bundles[parts[0]] = parts.Length > 1 ? Hash128.Parse(parts[1]) : default(Hash128);
				}
			}
			else bundle.names.AddRange(lines);
			return bundle;
		}

		public static AssetBundle LoadFromMemory(byte[] binary) { return FromBytes(binary, null); }

		public string[] GetAllAssetNames() { return unloaded ? new string[0] : names.Select(n => n.ToLowerInvariant()).ToArray(); }

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type)
		{
			if (unloaded) { Debug.LogError("The AssetBundle " + this.name + " has been unloaded."); return null; }
			if (string.IsNullOrEmpty(name)) return null;
			string listed = names.FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase))
				?? names.FirstOrDefault(n => string.Equals(Path.GetFileNameWithoutExtension(n), name, StringComparison.OrdinalIgnoreCase));
			if (listed == null) return null;
			string key = type.FullName + ":" + listed.ToLowerInvariant();
			Object o;
			if (loaded.TryGetValue(key, out o) && o) return o;
			o = Placeholder(listed, type);
			if (o != null) loaded[key] = o;
			return o;
		}

		Object Placeholder(string listed, Type type)
		{
			string assetName = Path.GetFileNameWithoutExtension(listed);
			if (manifest != null && listed == ManifestName) return type.IsAssignableFrom(typeof(AssetBundleManifest)) ? manifest : null;
			Object registered;
			if (Resources.Registered.TryGetValue(assetName, out registered) && registered && type.IsInstanceOfType(registered)) return registered;
			string ext = Path.GetExtension(listed).ToLowerInvariant();
			if (type == typeof(Object))
				type = new[] { ".png", ".jpg", ".jpeg", ".tga", ".psd" }.Contains(ext) ? typeof(Texture2D)
					: new[] { ".txt", ".json", ".xml", ".bytes", ".csv" }.Contains(ext) ? typeof(TextAsset) : typeof(GameObject);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				bool was = Engine.creatingAssets; Engine.creatingAssets = true;
				var go = new GameObject(assetName);
				Component c = type == typeof(GameObject) ? null : (type == typeof(Transform) ? go.transform : go.AddComponent(type));
				Engine.creatingAssets = was;
				return c == null ? (Object)go : c;
			}
			if (typeof(Texture).IsAssignableFrom(type) && type.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(2, 2) { name = assetName };
			if (type == typeof(TextAsset)) return new TextAsset("") { name = assetName };
			if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type);
				o.name = assetName;
				return o;
			}
			return null;
		}

		/// <summary>Frees the bundle; with true the assets loaded from it are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (var o in loaded.Values) if (o) DestroyImmediate(o is Component ? ((Component)o).gameObject : o);
			loaded.Clear();
			unloaded = true;
		}
	}

	public class AssetBundleManifest : Object
	{
		internal readonly Dictionary<string, Hash128> bundles = new Dictionary<string, Hash128>();
		public string[] GetAllAssetBundles() { return bundles.Keys.ToArray(); }
		/// <summary>The bundle's hash, or an invalid (all zero) hash for a bundle the manifest does not list.</summary>
		public Hash128 GetAssetBundleHash(string assetBundleName) { Hash128 h; return bundles.TryGetValue(assetBundleName, out h) ? h : default(Hash128); }
	}

	/// <summary>A 128-bit hash kept as its 32 lowercase hex digits.</summary>
	public struct Hash128
	{
		readonly string hex;
		Hash128(string hex) { this.hex = hex; }
		public static Hash128 Parse(string hashString)
		{
			string h = new string((hashString ?? "").Trim().ToLowerInvariant().Where(Uri.IsHexDigit).Take(32).ToArray());
			return new Hash128(h.PadRight(32, '0'));
		}
		public bool isValid { get { return hex != null && hex.Any(c => c != '0'); } }
		public override string ToString() { return hex ?? new string('0', 32); }
	}
}
