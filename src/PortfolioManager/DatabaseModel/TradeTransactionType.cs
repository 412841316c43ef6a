/*
 * Side of a trade transaction: buy or sell.
 */
namespace PortfolioManager.DatabaseModel
{
    public enum TradeTransactionType
    {
        Buy,
        Sell
    }
}
