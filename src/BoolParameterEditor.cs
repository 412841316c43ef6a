using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Supplies only the title; editing comes from FormulaParameterBinder.
/// </summary>
public sealed class BoolParameterEditor : FormulaParameterBinder<BoolParameterObject>
{
    public override string Title => ResourceStrings.Lookup(-467480000);
}
