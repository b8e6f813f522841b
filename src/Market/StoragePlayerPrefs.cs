using UnityEngine;
using System.Collections.Generic;

namespace Market
{
	/// <summary>
	/// Keeps products and currencies on the device, one PlayerPrefs key for each of their serialized
	/// values ("product_" or "currency_", the id, "_", the value's key).
	/// </summary>
	[System.Serializable]
	public class StoragePlayerPrefs
	{
		public void SetProduct(string id, Dictionary<string, string> keys)
		{
			Set("product_" + id + "_", keys);
		}

		public void SetCurrency(string id, Dictionary<string, string> keys)
		{
			Set("currency_" + id + "_", keys);
		}

		/// <summary>
		/// Each key of defaults gets its saved value, or keeps its default when none was saved.
		/// </summary>
		public Dictionary<string, string> GetProduct(string id, Dictionary<string, string> defaults)
		{
			return Get("product_" + id + "_", defaults);
		}

		public Dictionary<string, string> GetCurrency(string id, Dictionary<string, string> defaults)
		{
			return Get("currency_" + id + "_", defaults);
		}

		/// <summary>
		/// Writes the values set so far to disk. error is empty: PlayerPrefs reports no failure.
		/// </summary>
		public void Save(out string error)
		{
			PlayerPrefs.Save();
			error = string.Empty;
		}

		/// <summary>
		/// PlayerPrefs are loaded when the game starts, so nothing is left to read. error is empty.
		/// </summary>
		public void Read(out string error)
		{
			error = string.Empty;
		}

		private void Set(string prefix, Dictionary<string, string> keys)
		{
			foreach (KeyValuePair<string, string> pair in keys)
			{
				PlayerPrefs.SetString(prefix + pair.Key, pair.Value);
			}
		}

		private Dictionary<string, string> Get(string prefix, Dictionary<string, string> defaults)
		{
			Dictionary<string, string> keys = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> pair in defaults)
			{
				keys.Add(pair.Key, PlayerPrefs.GetString(prefix + pair.Key, pair.Value));
			}
			return keys;
		}
	}
}
