/*
 * Records whether a quote is new, already in the database, or empty.
 */
namespace PortfolioManager.Core.Quote
{
    public enum QuoteStatus
    {
        New,
        InDatabase,
        Empty
    }
}
