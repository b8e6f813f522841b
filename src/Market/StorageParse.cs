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
    public class StorageParse : Storage
    {
        public Parser parse;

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

        protected override string GetString(string key, string defaultValue)
        {
            return parse.GetString(key, defaultValue);
        }

        protected override void SetString(string key, string value)
        {
            parse.Set(key, value);
        }
    }
}
