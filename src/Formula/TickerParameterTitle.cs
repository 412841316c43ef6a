using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Edits a ticker parameter of a formula.
/// </summary>
public sealed class TickerParameterTitle : FormulaParameterBinder<TickerParameterObject>
{
    public TickerParameterTitle(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
        : base(scope, session, parameters)
    {
    }

    public override string Title => "Edit Ticker Parameter";
}
