/*
 * Presents a futures ticker's quote sources and futures details. The futures info view model is
 * built once from the ticker's symbol and kept, so CreateDescriptor and GetSymbolArbitrage return
 * the same instance. CreateSnapshot wraps the end-of-day, realtime and tick quote sources as
 * delegates, so each source is only queried when a delegate is invoked.
 */
using System;
using PortfolioManager.DatabaseModel;

public sealed class FuturesTickerPage : TickerQuoteSourcesBase
{
    private readonly FuturesInfoViewModel futuresInfo;

    public FuturesTickerPage(DataSource dataSource, FuturesTickerObject ticker)
        : base(dataSource, ticker)
    {
        this.futuresInfo = new FuturesInfoViewModel(ticker.Symbol, ticker);
    }

    public override SymbolBase CreateDescriptor()
    {
        return this.GetSymbolArbitrage();
    }

    public FuturesInfoViewModel GetSymbolArbitrage()
    {
        return this.futuresInfo;
    }

    public override LazyProviderBase CreateSnapshot()
    {
        // Each source gets one delegate that calls LoadAsync and one that calls GetCached instead.
        // The last delegate reads the futures info's current item each time it is called, not once
        // here.
        return new LazyServiceContext(
            new Func<AsyncLoader<IEndOfDayQuote>>(this.LoadEndOfDayQuotes),
            new Func<AsyncLoader<IRealtimeQuote>>(this.LoadRealtimeQuotes),
            new Func<AsyncLoader<IQuoteSnapshot>>(this.LoadTickQuotes),
            new Func<Optional<IEndOfDayQuote>>(() => this.GetEndOfDayQuotes().GetCached()),
            new Func<Optional<IRealtimeQuote>>(() => this.GetRealtimeQuotes().GetCached()),
            new Func<Optional<IQuoteSnapshot>>(this.GetCachedTickQuotes),
            new Func<FuturesInfoEntry>(this.GetCurrentFuturesInfo));
    }

    private AsyncLoader<IEndOfDayQuote> LoadEndOfDayQuotes()
    {
        return this.GetEndOfDayQuotes().LoadAsync();
    }

    private AsyncLoader<IRealtimeQuote> LoadRealtimeQuotes()
    {
        return this.GetRealtimeQuotes().LoadAsync();
    }

    private AsyncLoader<IQuoteSnapshot> LoadTickQuotes()
    {
        return this.GetTickQuotes().LoadAsync();
    }

    private Optional<IQuoteSnapshot> GetCachedTickQuotes()
    {
        return this.GetTickQuotes().GetCached();
    }

    private FuturesInfoEntry GetCurrentFuturesInfo()
    {
        return this.GetSymbolArbitrage().GetCurrentItem();
    }
}
