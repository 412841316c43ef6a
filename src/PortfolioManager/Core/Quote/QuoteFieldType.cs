/*
 * Selects one field of a quote, such as Open, Close, Volume or Aux1.
 */
namespace PortfolioManager.Core.Quote
{
    public enum QuoteFieldType
    {
        Open,
        Close,
        High,
        Low,
        Volume,
        OI,
        Aux1,
        Aux2
    }
}
