using PortfolioManager.Core;

/// <summary>
/// The trade options a business model state starts with: end-of-day quotes unless a caller sets
/// another quote type before the state reads it.
/// </summary>
public sealed class DefaultTradeOptions : IQuoteTypeProvider
{
    private TickerQuotesType quotesType = TickerQuotesType.EndOfDay;
    private bool alwaysUpdateConversionRates;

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

    public void SetAlwaysUpdateConversionRates(bool value)
    {
        alwaysUpdateConversionRates = value;
    }

    public bool AlwaysUpdateConversionRates()
    {
        return alwaysUpdateConversionRates;
    }
}
