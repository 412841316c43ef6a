namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate
{
    /// <summary>
    /// Base of every imported closing trade; the mapper turns one into an import close trade whose
    /// quantity is later assigned to open trades.
    /// </summary>
    public abstract class CloseTradeBase : TradeBase
    {
    }
}
