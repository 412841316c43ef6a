/*
 * Whether a trade group is open or closed.
 */
namespace PortfolioManager.DatabaseModel
{
    public enum TradeGroupStatusType
    {
        Open,
        Closed
    }
}
