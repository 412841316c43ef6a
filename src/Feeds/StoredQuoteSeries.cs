using System;
using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;

/// <summary>
/// A ticker's quote series of one kind, loaded from and saved to that kind's store of the data
/// source; the members named by the feed engine and the ticker pages are thin calls into
/// QuoteSeries.
/// </summary>
public abstract class StoredQuoteSeries<T> : QuoteSeries<T> where T : IReadOnlyQuote
{
    private readonly DataSource _DataSource;
    private readonly TickerKey _TickerKey;
    private readonly Func<DataSource, TickerKey, TimeSeriesStore<T>> _GetStore;

    protected StoredQuoteSeries(DataSource dataSource, TickerKey tickerKey, int cachedQuotesCount, Func<DataSource, TickerKey, TimeSeriesStore<T>> getStore)
        : base(dataSource, tickerKey, cachedQuotesCount,
            (source, key, count) => getStore(source, key).TakeLast<T>(count),
            (source, key, count) => getStore(source, key).GetRecent(count))
    {
        _DataSource = dataSource;
        _TickerKey = tickerKey;
        _GetStore = getStore;
    }

    public RangePair GetRanges() { return GetSpanBounds(); }
    public void Set(T[] quotes) { AddQuotes(quotes); }
    public Optional<T> Last() { return GetLatestQuote(); }
    public Optional<T> GetCached() { return GetLatestQuote(); }
    public Optional<T> ToOptional() { return GetLatestQuote(); }
    public AsyncLoader<T> LoadAsync() { return GetSnapshot(); }
    public AsyncLoader<T> ToAsyncLoader() { return GetSnapshot(); }

    /// <summary>
    /// Writes the quotes not yet stored, oldest first, and marks them as stored.
    /// </summary>
    public void Save()
    {
        var newQuotes = GetSnapshot().GetQuotes().Where(quote => quote.QuoteStatus == QuoteStatus.New).ToList();
        _GetStore(_DataSource, _TickerKey).AddRange(newQuotes);
        foreach (var quote in newQuotes)
        {
            quote.QuoteStatus = QuoteStatus.InDatabase;
        }
    }
}

public sealed class EndOfDayQuoteSeries : StoredQuoteSeries<IEndOfDayQuote>
{
    public EndOfDayQuoteSeries(DataSource dataSource, TickerKey tickerKey, int cachedQuotesCount)
        : base(dataSource, tickerKey, cachedQuotesCount, (source, key) => source.GetEndOfDayQuotes(key)) { }
}

public sealed class RealtimeQuoteSeries : StoredQuoteSeries<IRealtimeQuote>
{
    public RealtimeQuoteSeries(DataSource dataSource, TickerKey tickerKey, int cachedQuotesCount)
        : base(dataSource, tickerKey, cachedQuotesCount, (source, key) => source.GetRealtimeQuotes(key)) { }
}

public sealed class TickQuoteSeries : StoredQuoteSeries<IQuoteSnapshot>
{
    public TickQuoteSeries(DataSource dataSource, TickerKey tickerKey, int cachedQuotesCount)
        : base(dataSource, tickerKey, cachedQuotesCount, (source, key) => source.GetTickQuotes(key)) { }
}
