// Stand-in for the Unity engine (headless): PlayerPrefs, kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static Store store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Prefs
		{
			get
			{
				if (store == null)
					store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}

		internal static void Reset()
		{
			store = null;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
		}

		static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
		{
			T value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Each set writes the whole file to disk at once, whereas Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set<T>(Dictionary<string, T> values, string key, T value)
		{
			DeleteKey(key);
			values[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue) { return Get(Prefs.ints, key, defaultValue); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(Prefs.floats, key, defaultValue); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(Prefs.strings, key, defaultValue); }
		public static void SetInt(string key, int value) { Set(Prefs.ints, key, value); }
		public static void SetFloat(string key, float value) { Set(Prefs.floats, key, value); }
		public static void SetString(string key, string value) { Set(Prefs.strings, key, value); }

		public static void DeleteKey(string key)
		{
			Prefs.ints.Remove(key);
			Prefs.floats.Remove(key);
			Prefs.strings.Remove(key);
		}
	}
}
