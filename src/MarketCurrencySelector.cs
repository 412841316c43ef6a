/*
 * Provides a currency-market editor whose title is fixed and whose currency-object selection is
 * enabled only for ordinary markets. The base editor receives the context, a session from the
 * given collection, and a default market object that the collection looks up with an empty key
 * array.
 */
using PortfolioManager.DatabaseModel;
using System;

public sealed class MarketCurrencySelector : MarketObjectEditorBase<CurrencyContext>
{
    private readonly IObjectCollection<MarketObject> factory;

    public MarketCurrencySelector(CurrencyContext currencyContext, IObjectCollection<MarketObject> factory) : base(currencyContext, factory.GetSession(), GetDefaultCurrency(factory))
    {
        this.factory = factory;
    }

    public override string Title => "Selection currency Markets";

    /// <summary>
    /// Reads the market object held by the base editor, so it reflects that object's current market
    /// type.
    /// </summary>
    public override bool IsSelectCurrencyObjectEnabled => MarketObject.MarketType == PortfolioManager.Core.MarketType.Ordinary;

    private static MarketObject GetDefaultCurrency(IObjectCollection<MarketObject> factory)
    {
        IObjectCollection<MarketObject> unitOfWorkFactory = factory;
        // The empty key array is passed unchanged, so whatever GetByKeys returns for no keys
        // becomes the initial market object.
        MarketObject marketObject = unitOfWorkFactory.GetByKeys<MarketObject>(Array.Empty<object>());
        return marketObject;
    }
}
