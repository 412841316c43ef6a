/*
 * Whether a trade group union is open or closed.
 */
namespace PortfolioManager.DatabaseModel
{
    public enum TradeGroupUnionStatusType
    {
        Open,
        Closed
    }
}
