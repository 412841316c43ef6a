using PortfolioManager.Core;

/// <summary>
/// Where a ticker's stored quotes are kept, by kind; the quote selectors read from it.
/// </summary>
public interface IQuoteStore
{
    TimeSeriesStore<IEndOfDayQuote> GetEndOfDayQuotes(TickerKey tickerKey);
    TimeSeriesStore<IRealtimeQuote> GetRealtimeQuotes(TickerKey tickerKey);
    TimeSeriesStore<IQuoteSnapshot> GetTickQuotes(TickerKey tickerKey);
}
