/*
 * Extends the lazy provider base with a futures info entry. The factory passed in is wrapped in a
 * DeferredValue instead of being called, so the constructor does no work. CreateSource and
 * GetContext both hand back the entry read from that wrapper.
 */
using System;

public sealed class LazyServiceContext : LazyProviderBase
{
    private readonly DeferredValue<FuturesInfoEntry> _futuresInfo;

    public LazyServiceContext(
        Func<AsyncLoader<IEndOfDayQuote>> endOfDayLoaderFactory,
        Func<AsyncLoader<IRealtimeQuote>> realtimeLoaderFactory,
        Func<AsyncLoader<IQuoteSnapshot>> snapshotLoaderFactory,
        Func<Optional<IEndOfDayQuote>> endOfDayFactory,
        Func<Optional<IRealtimeQuote>> realtimeFactory,
        Func<Optional<IQuoteSnapshot>> snapshotFactory,
        Func<FuturesInfoEntry> futuresInfoFactory)
        : base(endOfDayLoaderFactory, realtimeLoaderFactory, snapshotLoaderFactory, endOfDayFactory, realtimeFactory, snapshotFactory)
    {
        _futuresInfo = new DeferredValue<FuturesInfoEntry>(() => futuresInfoFactory());
    }

    public override DataSourceInfo CreateSource()
    {
        return GetContext();
    }

    public FuturesInfoEntry GetContext()
    {
        return _futuresInfo.Value;
    }
}
