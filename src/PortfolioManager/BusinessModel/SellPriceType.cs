/*
 * Chooses where a sell's price comes from: the real value, the ticker or an alternate.
 */
namespace PortfolioManager.BusinessModel
{
    public enum SellPriceType
    {
        Real,
        Ticker,
        Alternate
    }
}
