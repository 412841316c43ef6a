using PortfolioManager.Core;

/// <summary>
/// The trade options a business model state starts with: end-of-day quotes unless a caller sets
/// another quote type before the state reads it.
/// </summary>
public sealed class DefaultTradeOptions : IQuoteTypeProvider
{
    private TickerQuotesType quotesType = TickerQuotesType.EndOfDay;
    private bool autoUpdate = true;

    public void SetTickerQuotesType(TickerQuotesType type)
    {
        quotesType = type;
    }

    public TickerQuotesType GetQuotesType()
    {
        return quotesType;
    }

    /// <summary>
    /// End-of-day quotes are the delayed kind; realtime and tick quotes are not.
    /// </summary>
    public bool IsDelayed()
    {
        return quotesType == TickerQuotesType.EndOfDay;
    }

    public bool IsRealtime()
    {
        return !IsDelayed();
    }

    /// <summary>
    /// Off for states that must hold data fixed at the moment of loading: trade prices and
    /// conversion rates are then not refreshed as trades are built.
    /// </summary>
    public void SetAutoUpdate(bool value)
    {
        autoUpdate = value;
    }

    public bool AlwaysUpdateConversionRates()
    {
        return autoUpdate;
    }

    public bool ShouldUpdateTradePrices()
    {
        return autoUpdate;
    }
}
