namespace Market
{
    public delegate void TransactionHandler(ITransaction transaction);

    public interface ITransaction
    {
        event TransactionHandler Success;
        event TransactionHandler Fail;

        Product Product { get; }

        /// <summary>
        /// Starts the purchase; Store.Buy calls it.
        /// </summary>
        void Execute();
    }
}
