using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Edits a trade group parameter of a formula; the new-parameter window's header shows the same
/// title.
/// </summary>
public sealed class TradeGroupViewModel : FormulaParameterBinder<TradeGroupParameterObject>
{
    public TradeGroupViewModel(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
        : base(scope, session, parameters)
    {
    }

    public override string Title => ResourceStrings.Lookup(-467480110);
}
