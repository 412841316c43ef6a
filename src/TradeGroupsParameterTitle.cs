using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Edits a trade groups parameter of a formula (EditTradeGroupsWindow); the new-parameter view
/// model (TradeGroupsParameterDescriptor) shows the same title.
/// </summary>
public sealed class TradeGroupsParameterTitle : FormulaParameterBinder<TradeGroupsParameterObject>
{
    public TradeGroupsParameterTitle(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
        : base(scope, session, parameters)
    {
    }

    public override string Title => ResourceStrings.Lookup(-467480241);
}
