using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Describes the trade groups parameter.
/// </summary>
public sealed class TradeGroupsParameterDescriptor : ParameterObjectViewModel<TradeGroupsParameterObject>
{
    public TradeGroupsParameterDescriptor(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        : base(editor, session, parameters)
    {
    }

    /// <summary>
    /// Gets the title.
    /// </summary>
    public override string Title
    {
        // The title is looked up again on every read.
        get { return ResourceStrings.Lookup(-467480241); }
    }
}
