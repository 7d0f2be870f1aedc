// Stand-in for Unity's engine: PlayerPrefs, kept in memory and written on Save to the host's save file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value ?? ""; }

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }

		// One key a line: type (i/f/s), key and value separated by tabs; backslash, tab and line breaks escaped.
		public static void Save()
		{
			// Without a save file set on the engine, Save writes nothing and the values stay in
			// memory only; Unity's Save always writes them to disk.
			if (Engine.saveFile == null)
				return;
			var lines = new List<string>();
			foreach (KeyValuePair<string, object> p in prefs)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string value = p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				lines.Add(type + "\t" + Escape(p.Key) + "\t" + Escape(value));
			}
			File.WriteAllLines(Engine.saveFile, lines);
		}

		internal static void Load(string path)
		{
			prefs.Clear();
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[1]), value = Unescape(parts[2]);
				if (parts[0] == "i")
					prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[0] == "f")
					prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else
					prefs[key] = value;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
