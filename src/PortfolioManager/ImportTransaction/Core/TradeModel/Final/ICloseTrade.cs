namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
    /// <summary>
    /// Imported closing trade; its close quantities name the open trades it reduces.
    /// </summary>
    public interface ICloseTrade : ITradeRecord
    {
    }
}
