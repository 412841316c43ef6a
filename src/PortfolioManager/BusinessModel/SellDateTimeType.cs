/*
 * Chooses where a sell's date and time come from: the real value, the ticker or an alternate.
 */
namespace PortfolioManager.BusinessModel
{
    public enum SellDateTimeType
    {
        Real,
        Ticker,
        Alternate
    }
}
