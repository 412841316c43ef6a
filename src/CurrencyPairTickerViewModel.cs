/// <summary>
/// Builds its currency-pair model once, in the constructor, from the ticker's symbol and the
/// ticker, so the descriptor and GetTickerData return the same instance. The snapshot receives
/// seven factories: async loaders and optional values for end-of-day, realtime and tick quotes,
/// plus the model's pair.
/// </summary>
public sealed class CurrencyPairTickerViewModel : TickerQuoteSourcesBase
{
    private readonly CurrencyPairModel _model;

    public CurrencyPairTickerViewModel(DataSource dataSource, PortfolioManager.DatabaseModel.CurrencyPairTickerObject ticker)
        : base(dataSource, ticker)
    {
        _model = new CurrencyPairModel(ticker.Symbol, ticker);
    }

    public override SymbolBase CreateDescriptor() => GetTickerData();

    public CurrencyPairModel GetTickerData() => _model;

    public override LazyProviderBase CreateSnapshot()
    {
        return new LazyValueSource(
            () => GetEndOfDayQuotes().ToAsyncLoader(),
            () => GetRealtimeQuotes().ToAsyncLoader(),
            () => GetTickQuotes().ToAsyncLoader(),
            () => GetEndOfDayQuotes().ToOptional(),
            () => GetRealtimeQuotes().ToOptional(),
            () => GetTickQuotes().ToOptional(),
            () => GetTickerData().GetPair());
    }
}
