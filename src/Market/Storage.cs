using System.Collections.Generic;

namespace Market
{
    /// <summary>
    /// Keeps products and currencies as one string for each of their serialized values, under the
    /// key "product_" or "currency_", the id, "_", the value's key. Where the strings are kept is the
    /// subclass's: the device (StoragePlayerPrefs) or the player's cloud copy (StorageParse).
    /// </summary>
    [System.Serializable]
    public abstract class Storage
    {
        protected abstract string GetString(string key, string defaultValue);

        protected abstract void SetString(string key, string value);

        public void SetProduct(string id, Dictionary<string, string> keys)
        {
            Set("product_" + id + "_", keys);
        }

        public void SetCurrency(string id, Dictionary<string, string> keys)
        {
            Set("currency_" + id + "_", keys);
        }

        /// <summary>
        /// Each key of defaults gets its kept value, or keeps its default when none was kept.
        /// </summary>
        public Dictionary<string, string> GetProduct(string id, Dictionary<string, string> defaults)
        {
            return Get("product_" + id + "_", defaults);
        }

        public Dictionary<string, string> GetCurrency(string id, Dictionary<string, string> defaults)
        {
            return Get("currency_" + id + "_", defaults);
        }

        private void Set(string prefix, Dictionary<string, string> keys)
        {
            foreach (KeyValuePair<string, string> pair in keys)
            {
                SetString(prefix + pair.Key, pair.Value);
            }
        }

        private Dictionary<string, string> Get(string prefix, Dictionary<string, string> defaults)
        {
            Dictionary<string, string> keys = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in defaults)
            {
                keys.Add(pair.Key, GetString(prefix + pair.Key, pair.Value));
            }
            return keys;
        }
    }
}
