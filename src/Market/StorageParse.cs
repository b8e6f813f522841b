using System.Collections.Generic;
using AlbeTix.Parse;

namespace Market
{
	public delegate void StorageParseDelegate(StorageParse storage, bool result);

	/// <summary>
	/// Keeps products and currencies in the player's cloud copy, under the same keys as
	/// StoragePlayerPrefs. The values go into the Parser given in parse and leave the device when
	/// that Parser is saved.
	/// </summary>
	[System.Serializable]
	public class StorageParse
	{
		public Parser parse;

		public void SetProduct(string id, Dictionary<string, string> keys)
		{
			Set("product_" + id + "_", keys);
		}

		public void SetCurrency(string id, Dictionary<string, string> keys)
		{
			Set("currency_" + id + "_", keys);
		}

		/// <summary>
		/// Each key of defaults gets its cloud value, or keeps its default when the cloud has none.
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
		/// Loads the cloud copy, then calls back with the load's result.
		/// </summary>
		public void Read(StorageParseDelegate callback)
		{
			parse.Load(delegate(Parser storage, bool result)
			{
				callback(this, result);
			});
		}

		private void Set(string prefix, Dictionary<string, string> keys)
		{
			foreach (KeyValuePair<string, string> pair in keys)
			{
				parse.Set(prefix + pair.Key, pair.Value);
			}
		}

		private Dictionary<string, string> Get(string prefix, Dictionary<string, string> defaults)
		{
			Dictionary<string, string> keys = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> pair in defaults)
			{
				keys.Add(pair.Key, parse.GetString(prefix + pair.Key, pair.Value));
			}
			return keys;
		}
	}
}
