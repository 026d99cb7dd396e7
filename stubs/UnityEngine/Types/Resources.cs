// Stand-in for Unity's UnityEngine.Resources and TextAsset (engine not available here): text assets from the Resources folder by extension-less path, prefabs and other assets registered by name.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data = new byte[0];

		protected TextAsset() { }

		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }

		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
	}

	public static class Resources
	{
		static Resources() { Runtime.Resetting += () => { registered.Clear(); loaded.Clear(); }; }

		static readonly string[] textExtensions = { ".xml", ".txt", ".csv", ".json", ".bytes", ".gz" };
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, TextAsset> loaded = new Dictionary<string, TextAsset>();

		static string Root { get { return Runtime.ResourcesPath; } }

		/// <summary>Makes an asset (a prefab from Runtime.CreatePrefab, a texture...) loadable by this path; a path that names no registered asset also matches by its last segment.</summary>
		public static void Register(string name, Object asset) { registered[Normalize(name)] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, System.Type systemTypeInstance)
		{
			if (path == null) return null;
			string key = Normalize(path);
			Object asset;
			if (!registered.TryGetValue(key, out asset))
			{
				asset = LoadText(key);
				if (asset == null)
				{
					string last = key.Substring(key.LastIndexOf('/') + 1);
					registered.TryGetValue(last, out asset);
					if (asset == null) asset = registered.FirstOrDefault(kv => kv.Key.EndsWith("/" + last)).Value;
				}
			}
			return OfType(asset, systemTypeInstance);
		}

		public static Object[] LoadAll(string path)
		{
			string key = Normalize(path ?? "");
			string prefix = key.Length == 0 ? "" : key + "/";
			var found = new SortedDictionary<string, Object>(System.StringComparer.Ordinal);
			string dir = key.Length == 0 ? Root : Path.Combine(Root, key);
			if (Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
				{
					string ext = Path.GetExtension(file).ToLowerInvariant();
					if (!textExtensions.Contains(ext)) continue;
					string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
					string assetPath = rel.Substring(0, rel.Length - ext.Length);
					if (!found.ContainsKey(assetPath)) found[assetPath] = LoadText(assetPath);
				}
			}
			foreach (var kv in registered)
				if (kv.Key.StartsWith(prefix) || kv.Key == key) found[kv.Key] = kv.Value;
			return found.Values.Where(a => a != null).ToArray();
		}

		/// <summary>Every object of the type, inactive scene objects and loaded or registered assets too.</summary>
		public static Object[] FindObjectsOfTypeAll(System.Type type)
		{
			var result = new List<Object>();
			var roots = Runtime.SceneObjects.Concat(registered.Values.OfType<GameObject>().SelectMany(p => p.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject)));
			foreach (GameObject go in roots)
			{
				if (type.IsInstanceOfType(go)) result.Add(go);
				else if (typeof(Component).IsAssignableFrom(type)) result.AddRange(go.GetComponents(type));
			}
			result.AddRange(registered.Values.Concat(loaded.Values).Where(a => !(a is GameObject) && type.IsInstanceOfType(a)));
			return result.Distinct().ToArray();
		}

		/// <summary>Forgets the text assets read so far (they are read again on the next Load).</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			loaded.Clear();
			return null;
		}

		static string Normalize(string path) { return path.Replace('\\', '/').Trim('/'); }

		static Object OfType(Object asset, System.Type type)
		{
			if (asset == null || type == null || type.IsInstanceOfType(asset)) return asset;
			var go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return null;
		}

		// Unity finds "Folder/Name" in Folder/Name.<ext>; the stand-in also accepts a path that already ends in the extension.
		static TextAsset LoadText(string assetPath)
		{
			TextAsset asset;
			if (loaded.TryGetValue(assetPath, out asset)) return asset;
			string file = textExtensions.Select(ext => Path.Combine(Root, assetPath + ext)).FirstOrDefault(File.Exists);
			if (file == null && textExtensions.Contains(Path.GetExtension(assetPath).ToLowerInvariant()) && File.Exists(Path.Combine(Root, assetPath)))
				file = Path.Combine(Root, assetPath);
			if (file == null) return null;
			asset = new TextAsset(Path.GetFileName(assetPath), File.ReadAllBytes(file));
			loaded[assetPath] = asset;
			return asset;
		}
	}
}
