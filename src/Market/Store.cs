using UnityEngine;
using System.Collections.Generic;

namespace Market
{
    /// <summary>
    /// Holds the products and currencies and runs the transactions that move them.
    /// </summary>
    public class Store : MonoBehaviour
    {
        /// <summary>
        /// Set by the derived store; Store itself never sets it.
        /// </summary>
        public static Store Current { get; set; }

        protected List<Product> m_products = new List<Product>();
        protected List<Currency> m_currencies = new List<Currency>();

        public IEnumerable<Product> Products
        {
            get
            {
                return m_products;
            }
        }
        public IEnumerable<Currency> Currencies
        {
            get
            {
                return m_currencies;
            }
        }

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Adding the same product again keeps a single entry.
        /// </summary>
        public void AddProduct(Product product)
        {
            if (!m_products.Contains(product))
                m_products.Add(product);
        }

        /// <summary>
        /// Adding the same currency again keeps a single entry.
        /// </summary>
        public void AddCurrency(Currency currency)
        {
            if (!m_currencies.Contains(currency))
                m_currencies.Add(currency);
        }

        /// <summary>
        /// Returns null when no product has this id.
        /// </summary>
        public Product FindProduct(string id)
        {
            foreach (Product product in m_products)
            {
                if (product.Id == id)
                    return product;
            }
            return null;
        }

        /// <summary>
        /// Returns null when no currency has this id.
        /// </summary>
        public Currency FindCurrency(string id)
        {
            foreach (Currency currency in m_currencies)
            {
                if (currency.Id == id)
                    return currency;
            }
            return null;
        }

        /// <summary>
        /// Runs the transaction; its Success or Fail event tells the result, at once for a coin
        /// purchase and when the billing answers for a real-money one.
        /// </summary>
        public void Buy(ITransaction transaction)
        {
            transaction.Execute();
        }

        public void Give(Product product, float quantity)
        {
            product.Quantity += quantity;
        }

        public void Give(Currency currency, float quantity)
        {
            currency.Stock += quantity;
        }

        /// <summary>
        /// Takes quantity units of the product. With fewer held it returns false and changes nothing.
        /// </summary>
        public bool Take(Product product, float quantity)
        {
            if (product.Quantity < quantity)
                return false;

            product.Quantity -= quantity;
            return true;
        }
    }
}
