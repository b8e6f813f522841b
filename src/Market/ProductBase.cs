using UnityEngine;
using System.Collections.Generic;

namespace Market
{
    /// <summary>
    /// An item of the store. Quantity is how many are held: a count for consumables (boards, keys),
    /// 1 for an owned item, the level for an upgrade.
    /// </summary>
    [System.Serializable]
    public class Product
    {
        [SerializeField]
        protected string m_id;
        [SerializeField]
        protected string m_idIAP;
        [SerializeField]
        protected string m_name;
        [SerializeField]
        protected string m_description;
        [SerializeField]
        protected float m_quantity;

        public Product(string id, string idIAP, string name, string description, float quantity)
        {
            m_id = id;
            m_idIAP = idIAP;
            m_name = name;
            m_description = description;
            m_quantity = quantity;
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
        /// <summary>
        /// The SKU in the real-money store; empty for products bought with coins.
        /// </summary>
        public string IdIAP
        {
            get
            {
                return m_idIAP;
            }
        }
        public string Name
        {
            get
            {
                return m_name;
            }
        }
        public string Description
        {
            get
            {
                return m_description;
            }
        }
        public float Quantity
        {
            get
            {
                return m_quantity;
            }
            set
            {
                m_quantity = value;
            }
        }

        public bool IsIAP()
        {
            return !string.IsNullOrEmpty(m_idIAP);
        }

        public bool IsBought()
        {
            return m_quantity > 0;
        }

        /// <summary>
        /// Only Quantity is stored. Id, SKU, name and description come from the object itself.
        /// </summary>
        public Dictionary<string, string> Serialize()
        {
            Dictionary<string, string> keys = new Dictionary<string, string>();
            keys.Add("Quantity", Quantity.ToString());
            return keys;
        }
        /// <summary>
        /// Null input returns false. A missing "Quantity" key keeps the current quantity.
        /// </summary>
        public bool Deserialize(Dictionary<string, string> keys)
        {
            if (keys == null)
                return false;

            if (keys.ContainsKey("Quantity"))
                Quantity = float.Parse(keys["Quantity"]);

            return true;
        }
    }
}
