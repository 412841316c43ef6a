/*
 * Builds a fixed table of Alpha Vantage markets once and hands it out to callers. The static
 * constructor fills the array with 23 markets before the class is first used. Each market is made
 * from two strings that ResourceStrings returns for numeric keys. GetMarkets returns that same
 * array on every call.
 */
using PortfolioManager.DataFeed.Plugin.AlphaVantage;

/// <summary> The markets offered by the Alpha Vantage data feed. </summary>
public static class AlphaVantageMarkets
{
    /// <summary>
    /// Filled once by the static constructor and never reassigned afterwards; its order is the
    /// order in which the markets are listed below.
    /// </summary>
    private static readonly AlphaVantageMarket[] _markets;

    /// <summary>
    /// The runtime runs this once, before the first access to GetMarkets, so the table is complete
    /// whenever it is read.
    /// </summary>
    static AlphaVantageMarkets()
    {
        // Each entry passes two looked-up strings in the order AlphaVantageMarket's constructor
        // takes them; adding a market means adding a line here with its two keys.
        _markets = new AlphaVantageMarket[]
        {
            new AlphaVantageMarket(ResourceStrings.Lookup(-467403694), ResourceStrings.Lookup(-467403657)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467403763), ResourceStrings.Lookup(-467403735)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467403737), ResourceStrings.Lookup(-467403299)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467403285), ResourceStrings.Lookup(-467403386)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467403364), ResourceStrings.Lookup(-467403442)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467403452), ResourceStrings.Lookup(-467403411)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467403397), ResourceStrings.Lookup(-467403517)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467403495), ResourceStrings.Lookup(-467403485)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467403463), ResourceStrings.Lookup(-467406142)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467406120), ResourceStrings.Lookup(-467406108)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467406094), ResourceStrings.Lookup(-467406204)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467406190), ResourceStrings.Lookup(-467406172)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467406159), ResourceStrings.Lookup(-467406243)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467406229), ResourceStrings.Lookup(-467406223)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467406321), ResourceStrings.Lookup(-467406316)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467406302), ResourceStrings.Lookup(-467405879)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467405881), ResourceStrings.Lookup(-467405826)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467405836), ResourceStrings.Lookup(-467405930)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467405907), ResourceStrings.Lookup(-467406006)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467406016), ResourceStrings.Lookup(-467405982)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467405960), ResourceStrings.Lookup(-467406054)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467406064), ResourceStrings.Lookup(-467406020)),
            new AlphaVantageMarket(ResourceStrings.Lookup(-467406646), ResourceStrings.Lookup(-467406639))
        };
    }

    /// <summary>
    /// Returns the array itself, so every caller gets the same 23 entries, and an element written
    /// by one caller is what later callers read.
    /// </summary>
    public static AlphaVantageMarket[] GetMarkets() => _markets;
}
