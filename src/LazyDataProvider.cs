using System;

/// <summary>
/// Quote loaders go to the base class; stock info and dividend history are built on first access
/// only.
/// </summary>
public sealed class LazyDataProvider : LazyProviderBase
{
    private readonly DeferredValue<StockInfoCopy> stockInfo;
    private readonly DeferredValue<Optional<DividendHistory>> dividendHistory;

    public LazyDataProvider(
        Func<AsyncLoader<IEndOfDayQuote>> endOfDayQuoteLoader,
        Func<AsyncLoader<IRealtimeQuote>> realtimeQuoteLoader,
        Func<AsyncLoader<IQuoteSnapshot>> quoteSnapshotLoader,
        Func<Optional<IEndOfDayQuote>> endOfDayQuote,
        Func<Optional<IRealtimeQuote>> realtimeQuote,
        Func<Optional<IQuoteSnapshot>> quoteSnapshot,
        Func<StockInfoCopy> stockInfoFactory,
        Func<Optional<DividendHistory>> dividendHistoryFactory)
        : base(endOfDayQuoteLoader, realtimeQuoteLoader, quoteSnapshotLoader, endOfDayQuote, realtimeQuote, quoteSnapshot)
    {
        // Each factory runs at most once through DeferredValue; later calls return the stored
        // result.
        stockInfo = new DeferredValue<StockInfoCopy>(() => stockInfoFactory());
        dividendHistory = new DeferredValue<Optional<DividendHistory>>(() => dividendHistoryFactory());
    }

    public override DataSourceInfo CreateSource()
    {
        // Building a source triggers the stock info factory on first use.
        return GetItems();
    }

    public StockInfoCopy GetItems()
    {
        return stockInfo.Value;
    }

    /// <summary>
    /// An empty Optional means there is no dividend history; it is still cached and not retried.
    /// </summary>
    public Optional<DividendHistory> GetRecords()
    {
        return dividendHistory.Value;
    }
}
