using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Adds a watch list parameter to a formula.
/// </summary>
public sealed class NewWatchListViewModel : ParameterObjectViewModel<WatchListParameterObject>
{
    public NewWatchListViewModel(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        : base(editor, session, parameters)
    {
    }

    public override string Title => "New Watch List Parameter";
}
