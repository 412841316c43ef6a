/*
 * Supplies a CurrencyPairRecord as its data source. The six loader and optional delegates go
 * unchanged to the base provider. The record comes from valueFactory through a DeferredValue,
 * which CreateSource reads through ResolveTarget each time it is called.
 */
using System;

public sealed class LazyValueSource : LazyProviderBase
{
	private readonly DeferredValue<CurrencyPairRecord> value;

	public LazyValueSource(Func<AsyncLoader<IEndOfDayQuote>> endOfDayLoader, Func<AsyncLoader<IRealtimeQuote>> realtimeLoader, Func<AsyncLoader<IQuoteSnapshot>> snapshotLoader, Func<Optional<IEndOfDayQuote>> endOfDayOptional, Func<Optional<IRealtimeQuote>> realtimeOptional, Func<Optional<IQuoteSnapshot>> snapshotOptional, Func<CurrencyPairRecord> valueFactory) : base(endOfDayLoader, realtimeLoader, snapshotLoader, endOfDayOptional, realtimeOptional, snapshotOptional)
	{
		// The factory is wrapped in a lambda, so building this object does not call valueFactory
		// itself; only DeferredValue decides when it runs.
		value = new DeferredValue<CurrencyPairRecord>(() => valueFactory());
	}

	public override DataSourceInfo CreateSource()
	{
		// The CurrencyPairRecord is returned as a DataSourceInfo, which compiles only because the
		// record type converts to DataSourceInfo.
		return ResolveTarget();
	}

	public CurrencyPairRecord ResolveTarget()
	{
		return value.Value;
	}
}
