using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Edits a watch list parameter of a formula.
/// </summary>
public sealed class EditWatchListViewModel : FormulaParameterBinder<WatchListParameterObject>
{
    public EditWatchListViewModel(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
        : base(scope, session, parameters)
    {
    }

    public override string Title => "Edit Watch List Parameter";
}
