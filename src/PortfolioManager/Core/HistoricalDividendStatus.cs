/*
 * Tracks whether a historical dividend is new, already in the database, or empty.
 */
namespace PortfolioManager.Core
{
    public enum HistoricalDividendStatus
    {
        New,
        InDatabase,
        Empty
    }
}
