/*
 * Chooses where a sell's currency conversion rate comes from: the real value, the ticker or an
 * alternate.
 */
namespace PortfolioManager.BusinessModel
{
    public enum SellCurrencyConversionRateType
    {
        Real,
        Ticker,
        Alternate
    }
}
