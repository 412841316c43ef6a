using PortfolioManager.DatabaseModel.Formula;

public sealed class AccountParameterDescriptor : FormulaParameterBinder<AccountParameterObject>
{

    /// <summary>
    /// Looked up again on every read of Title. Nothing is cached.
    /// </summary>
    public override string Title => ResourceStrings.Lookup(-467479897);
}
