// Stand-in for the game engine's PlayerPrefs (Unity 4 API): ints, floats and strings by key, kept in
// one file (playerprefs.json) in EngineHost.SaveFolder: read when the folder is set, written on Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store _store = new Store();

		private static string FilePath
		{
			get { return EngineHost.SaveFolder == null ? null : Path.Combine(EngineHost.SaveFolder, "playerprefs.json"); }
		}

		internal static void Load ()
		{
			string path = FilePath;
			_store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
		}

		public static void Save ()
		{
			// Writes only when called. Unity also writes the prefs on quit, so changes that no
			// Save follows are lost here.
			string path = FilePath;
			if (path != null)
			{
				Directory.CreateDirectory(EngineHost.SaveFolder);
				File.WriteAllText(path, JsonSerializer.Serialize(_store));
			}
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			int v;
			return _store.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0f)
		{
			float v;
			return _store.floats.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			string v;
			return _store.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			DeleteKey(key);
			_store.ints[key] = value;
		}

		public static void SetFloat (string key, float value)
		{
			DeleteKey(key);
			_store.floats[key] = value;
		}

		public static void SetString (string key, string value)
		{
			DeleteKey(key);
			_store.strings[key] = value;
		}

		public static bool HasKey (string key)
		{
			return _store.ints.ContainsKey(key) || _store.floats.ContainsKey(key) || _store.strings.ContainsKey(key);
		}

		public static void DeleteKey (string key)
		{
			_store.ints.Remove(key);
			_store.floats.Remove(key);
			_store.strings.Remove(key);
		}

		public static void DeleteAll ()
		{
			_store = new Store();
		}
	}
}
