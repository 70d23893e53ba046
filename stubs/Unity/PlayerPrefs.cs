// Stand-in for the engine's PlayerPrefs: kept in a file (SLOTS_PREFS, default slots.prefs), so a restart sees what was saved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		public static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("SLOTS_PREFS") ?? "slots.prefs"; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		public static void Reload() { values = null; }

		static void Set(string key, string value)
		{
			// Newlines become spaces here, so GetString can differ from what was set, and the file
			// is rewritten on every Set; Unity keeps the string as given.
			Values[key] = value.Replace("\n", " ");
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}

		static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }

		public static bool HasKey(string key) { return Get(key) != null; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
	}
}
