namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
    /// <summary>
    /// An imported trade as the final import page lists it: the trade entry with its key,
    /// ticker, account, quantity and close quantities.
    /// </summary>
    public interface ITradeRecord : ITradeEntry
    {
    }
}
