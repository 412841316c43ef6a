using PortfolioManager.DatabaseModel;

/// <summary>
/// Supplies a stock ticker's quote sources together with its dividend data. The class builds a
/// dividend source and a dividend history cache from the ticker. The dividend source doubles as the
/// ticker's descriptor. CreateSnapshot packages the base class's end-of-day, realtime and tick
/// quote accessors, plus stock info and dividend history, as delegates for a lazy provider.
/// </summary>
public sealed class TickerDividendsModel : TickerQuoteSourcesBase {
    private readonly DividendSource dividendsSource;
    private readonly HistoricalDividendCache historicalDividends;

    public TickerDividendsModel(DataSource dataSource, StockTickerObject ticker) : base(dataSource, ticker) {
        // The symbol and the ticker object are both passed, so the source carries both.
        dividendsSource = new DividendSource(ticker.Symbol, ticker);
        historicalDividends = new HistoricalDividendCache(ticker);
    }

    public override SymbolBase CreateDescriptor() {
        // Returns the same instance on every call rather than building a new descriptor.
        return GetDividendsSource();
    }

    public DividendSource GetDividendsSource() {
        return dividendsSource;
    }

    public HistoricalDividendCache HistoricalDividends => historicalDividends;

    public override LazyProviderBase CreateSnapshot() {
        // The arguments are positional. The first three delegates give async loaders and the next
        // three give optional values for end-of-day, realtime and tick quotes. Stock info and
        // dividend history follow, and the delegates run only when the provider calls them.
        return new LazyDataProvider(
            LoadEndOfDayQuotes,
            LoadRealtimeQuotes,
            LoadTickQuotes,
            GetOptionalEndOfDayQuotes,
            () => GetRealtimeQuotes().ToOptional(),
            GetOptionalTickQuotes,
            CopyStockInfo,
            GetDividendHistory);
    }

    private AsyncLoader<IEndOfDayQuote> LoadEndOfDayQuotes() {
        return GetEndOfDayQuotes().ToAsyncLoader();
    }

    private AsyncLoader<IRealtimeQuote> LoadRealtimeQuotes() {
        return GetRealtimeQuotes().ToAsyncLoader();
    }

    private AsyncLoader<IQuoteSnapshot> LoadTickQuotes() {
        return GetTickQuotes().ToAsyncLoader();
    }

    private Optional<IEndOfDayQuote> GetOptionalEndOfDayQuotes() {
        return GetEndOfDayQuotes().ToOptional();
    }

    private Optional<IQuoteSnapshot> GetOptionalTickQuotes() {
        return GetTickQuotes().ToOptional();
    }

    private StockInfoCopy CopyStockInfo() {
        return GetDividendsSource().GetStockInfo();
    }

    private Optional<DividendHistory> GetDividendHistory() {
        // Explicit cast from the cache's current page, so a value that cannot convert fails at run
        // time.
        return (Optional<DividendHistory>)HistoricalDividends.CurrentPage();
    }
}
