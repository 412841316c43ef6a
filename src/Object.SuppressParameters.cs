using PortfolioManager.DatabaseModel.Formula;

public sealed class DateTimeParameterLabel : FormulaParameterBinder<DateTimeParameterObject>
{
    /// <summary>
    /// The title comes from the localized resource table on each read, so it follows the current UI
    /// language.
    /// </summary>
    public override string Title => ResourceStrings.GetMessage(-467480056);
}
