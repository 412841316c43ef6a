using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Makes a new watch list parameter of a formula (NewWatchListParameterView).
/// </summary>
public sealed class NewWatchListViewModel : ParameterObjectViewModel<WatchListParameterObject>
{
    public NewWatchListViewModel(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        : base(editor, session, parameters)
    {
    }

    public override string Title => "New Watch List Parameter";
}
