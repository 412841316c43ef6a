namespace PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate
{
    /// <summary>
    /// Base of the share margin, forex and futures closing trades.
    /// </summary>
    public abstract class CloseMarginTradeBase : CloseTradeBase
    {
    }
}
