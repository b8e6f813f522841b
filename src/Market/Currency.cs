/*
 * Holds a currency's id, display name and stock as Unity-serialized fields. It converts the stock
 * to and from a string dictionary with the key "Stock", which the storage backends read and write.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Market
{
    [System.Serializable]
    public class Currency
    {
        [SerializeField]
        protected string m_id;
        [SerializeField]
        protected float m_stock;
        [SerializeField]
        protected string m_name;

        public Currency(string id, float stock, string name)
        {
            m_id = id;
            m_stock = stock;
            m_name = name;
        }

        public string Id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }
        public float Stock
        {
            get
            {
                return m_stock;
            }
            set
            {
                m_stock = value;
            }
        }
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }
		
		/// <summary>
		/// Only the stock is written out; the id and name are not part of the saved data.
		/// </summary>
		public Dictionary<string, string> Serialize()
		{
			Dictionary<string, string> keys = new Dictionary<string,string>();
			keys.Add("Stock", Stock.ToString());
			return keys;
		}
		/// <summary>
		/// Returns false only for a null dictionary. When the "Stock" key is absent, the current
		/// stock stays unchanged and true is still returned.
		/// </summary>
		public bool Deserialize(Dictionary<string, string> keys)
		{
			if (keys == null)
				return false;
			
			if( keys.ContainsKey("Stock"))
				Stock = float.Parse(keys["Stock"]);
			
			return true;
		}
    }
}
