namespace Market
{
    /// <summary>
    /// A purchase paid in a currency of the game (coins).
    /// </summary>
    public class TransactionVirtual : ITransaction
    {
        public event TransactionHandler Success;
        public event TransactionHandler Fail;

        private float m_price;
        private float m_quantity;
        private Product m_product;
        private Currency m_currency;
        private bool m_unique;

        /// <summary>
        /// A unique product is held once at most: buying it sets its quantity instead of adding to it.
        /// </summary>
        public TransactionVirtual(float price, float quantity, Product product, Currency currency, bool unique)
        {
            m_price = price;
            m_quantity = quantity;
            m_product = product;
            m_currency = currency;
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
        /// With enough stock the price is taken and the quantity given, then Success is raised.
        /// Otherwise nothing changes and Fail is raised.
        /// </summary>
        public void Execute()
        {
            if (m_currency.Stock < m_price)
            {
                if (Fail != null)
                    Fail(this);
                return;
            }

            m_currency.Stock -= m_price;

            if (m_unique)
                m_product.Quantity = m_quantity;
            else
                m_product.Quantity += m_quantity;

            if (Success != null)
                Success(this);
        }
    }
}
