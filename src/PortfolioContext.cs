/// <summary>
/// Holds per-owner state. The owner id is fixed at construction, and a cache is created once in the
/// constructor and exposed through GetCache. A layout and a selection start null and can be
/// replaced at any time through their setters.
/// </summary>
public sealed class PortfolioContext {
    private readonly MarketObjectId _owner;
    private ServiceContainer _layout;
    private TickerQuoteSourcesBase _selection;
    private readonly PortfolioCache _cache;

    public PortfolioContext(MarketObjectId owner) {
        _owner = owner;
        _cache = new PortfolioCache();
    }

    public MarketObjectId GetOwner() {
        return _owner;
    }

    public ServiceContainer GetLayout() {
        return _layout;
    }

    public void SetLayout(ServiceContainer layout) {
        _layout = layout;
    }

    public TickerQuoteSourcesBase GetSelection() {
        return _selection;
    }

    public void SetSelection(TickerQuoteSourcesBase selection) {
        _selection = selection;
    }

    public PortfolioCache GetCache() {
        return _cache;
    }
}
