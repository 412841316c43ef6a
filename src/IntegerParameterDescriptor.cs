using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Makes a new integer parameter of a formula (ParameterWindowF); the edit view model
/// (IntegerParameterTitle) shows the same title.
/// </summary>
public sealed class IntegerParameterDescriptor : ParameterObjectViewModel<IntegerParameterObject>
{
    public IntegerParameterDescriptor(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        : base(editor, session, parameters)
    {
    }

    public override string Title => ResourceStrings.GetMessage(-467479597);
}
