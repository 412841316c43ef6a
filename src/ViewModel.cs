using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Makes a new ticker parameter of a formula.
/// </summary>
public sealed class ViewModel : ParameterObjectViewModel<TickerParameterObject>
{
    public ViewModel(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        : base(editor, session, parameters)
    {
    }

    public override string Title => "New Ticker Parameter";
}
