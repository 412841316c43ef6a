using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Makes a new date/time parameter of a formula (ParameterWindowG); the edit view model
/// (DateTimeParameterLabel) shows the same title.
/// </summary>
public sealed class DateTimeParameterDescriptor : ParameterObjectViewModel<DateTimeParameterObject>
{
    public DateTimeParameterDescriptor(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        : base(editor, session, parameters)
    {
    }

    public override string Title => ResourceStrings.GetMessage(-467480056);
}
