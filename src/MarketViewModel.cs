using PortfolioManager.DatabaseModel;

/// <summary>
/// Editor of an existing market, in the session of the market list it was picked from.
/// </summary>
public sealed class MarketViewModel : MarketObjectEditorBase<IMarketView>
{
    public MarketViewModel(IMarketView view, IPersistentObjectSet<MarketObject> markets)
        : base(view, markets.GetSession(), markets.Current())
    {
    }

    public override string Title => "Edit Market";

    /// <summary>
    /// As for a new market, only an ordinary market has a currency of its own.
    /// </summary>
    public override bool IsSelectCurrencyObjectEnabled => MarketObject.MarketType == PortfolioManager.Core.MarketType.Ordinary;
}
