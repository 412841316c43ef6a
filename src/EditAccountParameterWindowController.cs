/*
 * Reuses the base binder for account parameters with the given formula scope, session and
 * parameter collection, adding only a looked-up title.
 */
using PortfolioManager.DatabaseModel.Formula;

public sealed class EditAccountParameterWindowController : FormulaParameterBinder<AccountParameterObject>
{
    public EditAccountParameterWindowController(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
        : base(scope, session, parameters)
    {
    }


    public override string Title => ResourceStrings.Lookup(-467479897);
}
