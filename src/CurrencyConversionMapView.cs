using System;
using PortfolioManager.DatabaseModel;
using strings;

public sealed class CurrencyConversionMapView : PortfolioEditorBase <ViewContext>
{
    private readonly IObjectCollection <CurrencyConversionMapObject> _dataProvider;
    private readonly ModelChangeLogger <CurrencyConversionMapObject> _conversionMapSession;

    public CurrencyConversionMapView(ViewContext                                      viewContext,
                                     UserSession                                      session,
                                     IObjectCollection <CurrencyConversionMapObject> dataProvider) : base(
        viewContext, session, dataProvider.GetSession(), getNewItem(dataProvider))
    {
        _dataProvider         = dataProvider;
        _conversionMapSession = CurrencyConversionMapCache.CreateCurrencyMapSession(Session.UserObject, _dataProvider);
    }

    /// <inheritdoc />
    public override string Title => uistrings.UI.CurrencyConversionMapping;

    private static CurrencyConversionMapObject getNewItem(IObjectCollection <CurrencyConversionMapObject> dataProvider) =>
        dataProvider.GetByKeys <CurrencyConversionMapObject>(Array.Empty <object>());
}
