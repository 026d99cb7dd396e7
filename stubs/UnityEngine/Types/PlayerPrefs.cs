// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here): typed keys kept in memory and, when FilePath is set, in a file loaded on first use and written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object sync = new object();
		static Dictionary<string, object> values;
		static string filePath;

		/// <summary>The file that keeps the prefs; null keeps them in memory only. Setting it reloads from that file on next use.</summary>
		public static string FilePath
		{
			get { return filePath; }
			// Unity's PlayerPrefs has no such member: its storage place is set by the platform and
			// cannot be chosen. Here, setting it drops the loaded values, so the next call reads
			// the new file.
			set { lock (sync) { filePath = value; values = null; } }
		}

		public static int GetInt(string key, int defaultValue = 0) { object v = Get(key); return v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v = Get(key); return v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v = Get(key); return v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Get(key) != null; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static void DeleteKey(string key) { lock (sync) { if (Values.Remove(key)) Write(); } }
		public static void DeleteAll() { lock (sync) { Values.Clear(); Write(); } }

		static object Get(string key)
		{
			lock (sync) { object v; return key != null && Values.TryGetValue(key, out v) ? v : null; }
		}

		static void Set(string key, object value)
		{
			// Every change is written to the file at once, while Unity writes PlayerPrefs to disk
			// only on PlayerPrefs.Save or when the application quits.
			lock (sync) { Values[key] = value; Write(); }
		}

		static Dictionary<string, object> Values { get { Load(); return values; } }

		static void Load()
		{
			if (values != null) return;
			values = new Dictionary<string, object>();
			if (filePath == null || !File.Exists(filePath)) return;
			foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), text = Unescape(p[2]);
				if (p[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
				else if (p[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
				else if (p[0] == "s") values[key] = text;
			}
		}

		static void Write()
		{
			if (filePath == null) return;
			var sb = new StringBuilder();
			foreach (var kv in values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			string tmp = filePath + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, filePath, true);
		}

		internal static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		internal static string Unescape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
