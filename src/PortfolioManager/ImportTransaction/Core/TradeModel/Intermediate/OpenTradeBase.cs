namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate
{
    /// <summary>
    /// Base of every imported opening trade (share, share margin, futures, forex). The mapper
    /// turns one into an import open trade with the account's brokerage formula and trade groups.
    /// </summary>
    public abstract class OpenTradeBase : TradeBase
    {
    }
}
