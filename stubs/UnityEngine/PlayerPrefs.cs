// Stand-in for the Unity engine's PlayerPrefs: keys and values kept in a file in the Driver's data folder.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static SortedDictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Driver.DataFolder, "PlayerPrefs.txt"); } }

		static SortedDictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new SortedDictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
					}
				return values;
			}
		}

		internal static IDictionary<string, string> All { get { return Values; } }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int i; return Values.TryGetValue("i:" + key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		/// <summary>
		/// Each Set here writes the whole file at once; Unity keeps changes in memory until Save is
		/// called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Values["i:" + key] = value.ToString(); Save(); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue("s:" + key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values["s:" + key] = value ?? ""; Save(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "\t" + pair.Value.Replace("\n", "\\n"));
			Directory.CreateDirectory(Driver.DataFolder);
			File.WriteAllLines(FilePath, lines);
		}
	}
}
