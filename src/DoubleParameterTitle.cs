using PortfolioManager.DatabaseModel.Formula;

/// <summary> The double parameter title. </summary>
public sealed class DoubleParameterTitle : FormulaParameterBinder<DoubleParameterObject>
{

    /// <summary>
    /// The title text comes from the resource table rather than a literal.
    /// </summary>
    public override string Title => ResourceStrings.Lookup(-467480009);
}
