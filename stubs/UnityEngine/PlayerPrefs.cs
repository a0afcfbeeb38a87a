// Stand-in for the Unity engine (not the real UnityEngine): PlayerPrefs kept in a text file, one
// "key<TAB>kind<TAB>value" a line, at the path that the PLAYERPREFS_FILE setting gives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string path;

		/// <summary>The file that keeps the values; setting it reads the file again.</summary>
		public static string FilePath
		{
			get { return path ?? (path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.prefs"); }
			set { path = value; values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string[] f in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(f => f.Length == 3))
						values[f[0] + "\t" + f[1]] = f[2];
				return values;
			}
		}

		static void Set(string key, string kind, string value)
		{
			string stored;
			if (Values.TryGetValue(key + "\t" + kind, out stored) && stored == value) return;
			values[key + "\t" + kind] = value;
			File.WriteAllLines(FilePath, values.Select(v => v.Key + "\t" + v.Value));
		}

		public static int GetInt(string key) { string v; return Values.TryGetValue(key + "\tint", out v) ? int.Parse(v) : 0; }
		public static void SetInt(string key, int value) { Set(key, "int", value.ToString()); }
		public static string GetString(string key) { string v; return Values.TryGetValue(key + "\tstring", out v) ? v : ""; }
		public static void SetString(string key, string value) { Set(key, "string", value); }
	}
}
