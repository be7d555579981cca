// Stand-in for the Unity engine API: PlayerPrefs (kept in a file in the player's data folder, loaded lazily).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath
		{
			get { return Path.Combine(Engine.DataPath, "playerprefs.txt"); }
		}

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null)
					return prefs;
				prefs = new Dictionary<string, object>();
				// Unlike Unity, which uses the platform's own store, values come from a
				// tab-separated text file. Each line holds a type letter ("i" or "f", anything
				// else meaning string), the escaped key and the escaped value, and a line that
				// does not split into exactly three fields is skipped.
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3)
							continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						if (p[0] == "i")
							prefs[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[0] == "f")
							prefs[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else
							prefs[key] = v;
					}
				return prefs;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}

		internal static void Reset()
		{
			prefs = null;
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Prefs)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				lines.Add(type + "\t" + Escape(kv.Key) + "\t" + Escape(v));
			}
			Directory.CreateDirectory(Engine.DataPath);
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Prefs.Remove(key);
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
		}

		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Prefs[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Prefs[key] = value ?? "";
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}
	}
}
