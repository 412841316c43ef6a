using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Makes a new decimal parameter of a formula.
/// </summary>
public sealed class ParameterViewModel : ParameterObjectViewModel<DecimalParameterObject>
{
    public ParameterViewModel(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        : base(editor, session, parameters)
    {
    }

    public override string Title => "New Decimal Parameter";
}
