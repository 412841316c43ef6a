using PortfolioManager.DatabaseModel.Formula;

public sealed class StringParameterDescriptor : ParameterObjectViewModel<StringParameterObject>
{
    public override string Title
    {
        get
        {
            return ResourceStrings.Lookup(-467480536);
        }
    }
}
