// Stands in for the cloud save: a key-value store kept as one JSON file per user
// (<CloudFolder>/<userId>.json), the user being the one signed in when it loads or saves.
// Callbacks run at once.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace AlbeTix.Parse
{
	public class Parser
	{
		// Stand-in only: set by the host (--cloud DIR); null means there is no cloud.
		public static string CloudFolder;

		public delegate void ParserDelegate(Parser storage, bool result);

		private Dictionary<string, string> _values = new Dictionary<string, string>();

		private string _userId
		{
			get { return AlbeTix.Social.Facebook.FacebookClient.GetInstance().UserId; }
		}

		public bool available
		{
			get { return !string.IsNullOrEmpty(CloudFolder) && !string.IsNullOrEmpty(_userId); }
		}

		private string path
		{
			get { return Path.Combine(CloudFolder, _userId + ".json"); }
		}

		public void Load(ParserDelegate callback)
		{
			if (available)
			{
				_values = File.Exists(path)
					? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
					: new Dictionary<string, string>();
			}
			if (callback != null)
			{
				callback(this, available);
			}
		}

		public void Save(ParserDelegate callback)
		{
			if (available)
			{
				Directory.CreateDirectory(CloudFolder);
				File.WriteAllText(path, JsonSerializer.Serialize(_values));
			}
			if (callback != null)
			{
				callback(this, available);
			}
		}

		public int GetInt(string key, int defaultValue)
		{
			int value;
			return KeyExists(key) && int.TryParse(_values[key], out value) ? value : defaultValue;
		}

		public string GetString(string key, string defaultValue)
		{
			return KeyExists(key) ? _values[key] : defaultValue;
		}

		public void Set(string key, int value)
		{
			_values[key] = value.ToString();
		}

		public void Set(string key, string value)
		{
			_values[key] = value;
		}

		public bool KeyExists(string key)
		{
			return _values.ContainsKey(key);
		}
	}
}
