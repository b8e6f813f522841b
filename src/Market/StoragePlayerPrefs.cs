using UnityEngine;

namespace Market
{
    /// <summary>
    /// Keeps products and currencies on the device, one PlayerPrefs key for each of their serialized
    /// values.
    /// </summary>
    [System.Serializable]
    public class StoragePlayerPrefs : Storage
    {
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

        protected override string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        protected override void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }
    }
}
