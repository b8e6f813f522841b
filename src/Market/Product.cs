/*
 * Defines a product pack: a Product whose contents are a list of item names with quantities. The
 * list is kept as an array so Unity can serialize it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Market
{
    [System.Serializable]
    public class PackItem
    {
        public string item;
        public float quantity;
    }

    [System.Serializable]
    public class ProductPack : Product
    {
        [SerializeField]
        protected PackItem[] m_items;

        public ProductPack(string id, string inapId, string name, string description, float quantity, IEnumerable<PackItem> items)
            : base(id, inapId, name, description, quantity)
        {
            SetItems(items);
        }

        /// <summary>
        /// Setting goes through SetItems, so the field always receives a newly built array holding
        /// the assigned sequence's items.
        /// </summary>
        public PackItem[] Items
        {
            get
            {
                return m_items;
            }
            set
            {
                SetItems(value);
            }
        }

        /// <summary>
        /// Walks the sequence twice: first it counts the items to size a new array, then it copies
        /// them in order. The previous array is replaced, not extended.
        /// </summary>
        public void SetItems(IEnumerable<PackItem> items)
        {
            int size = 0;

            IEnumerator<PackItem> it = items.GetEnumerator();
            while (it.MoveNext())
            {
                size++;
            }

            m_items = new PackItem[size];

            size = 0;

            foreach (PackItem item in items)
            {
                m_items[size++] = item;
            }
        }
    }

}
