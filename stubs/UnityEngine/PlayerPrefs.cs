// Stand-in for the Unity engine's PlayerPrefs: int values kept in a plain text file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Only int values exist, and they stay in memory until Save writes them all; nothing is
	/// written on quit, unlike Unity, which also saves PlayerPrefs when the application quits.
	/// </summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		static Dictionary<string, int> s_Values;
		static string s_LoadedFrom;

		static PlayerPrefs()
		{
			Engine.Resetting += () => { s_Values = null; s_LoadedFrom = null; };
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, int> pair in Values)
				text.Append(pair.Key).Append('\t').Append(pair.Value).Append('\n');
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, text.ToString());
		}

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		// Loaded lazily, and again when persistentDataPath has changed.
		static Dictionary<string, int> Values
		{
			get
			{
				if (s_Values == null || s_LoadedFrom != Application.persistentDataPath)
				{
					s_Values = new Dictionary<string, int>();
					s_LoadedFrom = Application.persistentDataPath;
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.LastIndexOf('\t');
							int value;
							if (tab > 0 && int.TryParse(line.Substring(tab + 1), out value))
								s_Values[line.Substring(0, tab)] = value;
						}
					}
				}
				return s_Values;
			}
		}
	}
}
