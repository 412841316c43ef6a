using PortfolioManager.DatabaseModel;
using strings;

/// <summary>
/// Edits a stored currency conversion map: the twin of CurrencyConversionMapView (which makes a
/// new one) over the map the persistent set holds; saving checks the map and refreshes its session.
/// </summary>
public sealed class CurrencyConversionMapEditor : PortfolioEditorBase<ViewContext>
{
    public CurrencyConversionMapEditor(ViewContext viewContext, UserSession session, IPersistentObjectSet<CurrencyConversionMapObject> maps)
        : base(viewContext, session, maps.GetSession(), maps.Current())
    {
    }

    /// <inheritdoc />
    public override string Title => uistrings.UI.CurrencyConversionMapping;
}
