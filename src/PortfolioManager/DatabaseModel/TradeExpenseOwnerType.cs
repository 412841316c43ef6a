/*
 * Whether a trade expense belongs to an open trade or a close trade.
 */
namespace PortfolioManager.DatabaseModel
{
    public enum TradeExpenseOwnerType
    {
        OpenTrade,
        CloseTrade
    }
}
