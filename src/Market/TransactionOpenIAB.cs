using OnePF;

namespace Market
{
    /// <summary>
    /// A real-money purchase of the product's SKU through OpenIAB. The product is credited only when
    /// the billing reports the purchase of that SKU.
    /// </summary>
    public class TransactionOpenIAB : ITransaction
    {
        public event TransactionHandler Success;
        public event TransactionHandler Fail;

        private Product m_product;
        private float m_quantity;
        private bool m_unique;

        /// <summary>
        /// A unique product (remove ads, unlock all) is held once at most: buying it sets its quantity
        /// instead of adding to it.
        /// </summary>
        public TransactionOpenIAB(Product product, float quantity, bool unique)
        {
            m_product = product;
            m_quantity = quantity;
            m_unique = unique;
        }

        public Product Product
        {
            get
            {
                return m_product;
            }
        }

        /// <summary>
        /// The handlers are attached before the purchase starts, so an answer given at once is not
        /// missed, and removed at the first answer.
        /// </summary>
        public void Execute()
        {
            OpenIABEventManager.purchaseSucceededEvent += PurchaseSucceeded;
            OpenIABEventManager.purchaseFailedEvent += PurchaseFailed;

            OpenIAB.purchaseProduct(m_product.IdIAP);
        }

        private void Unsubscribe()
        {
            OpenIABEventManager.purchaseSucceededEvent -= PurchaseSucceeded;
            OpenIABEventManager.purchaseFailedEvent -= PurchaseFailed;
        }

        /// <summary>
        /// A purchase of another SKU is not this transaction's answer and is ignored.
        /// </summary>
        private void PurchaseSucceeded(Purchase purchase)
        {
            if (purchase.Sku != m_product.IdIAP)
                return;

            Unsubscribe();

            if (m_unique)
                m_product.Quantity = m_quantity;
            else
                m_product.Quantity += m_quantity;

            if (Success != null)
                Success(this);
        }

        /// <summary>
        /// The failure carries no SKU, so any failure while this transaction waits is taken as its own.
        /// </summary>
        private void PurchaseFailed(int errorCode, string error)
        {
            Unsubscribe();

            if (Fail != null)
                Fail(this);
        }
    }
}
