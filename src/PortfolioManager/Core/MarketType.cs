/*
 * The two market kinds, Ordinary and FX, used to classify a market.
 */
namespace PortfolioManager.Core
{
    public enum MarketType
    {
        Ordinary,
        FX
    }
}
