using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Edits a trade group union parameter of a formula.
/// </summary>
public sealed class EditTradeGroupUnionParameterViewModel : FormulaParameterBinder<TradeGroupUnionParameterObject>
{
    public EditTradeGroupUnionParameterViewModel(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
        : base(scope, session, parameters)
    {
    }

    public override string Title => "Edit Trade Group Union Parameter";
}
