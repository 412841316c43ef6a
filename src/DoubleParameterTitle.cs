/*
 * Binds a formula's double parameters to a scope and session through the base binder, adding only
 * a display title looked up from resource strings.
 */
using PortfolioManager.DatabaseModel.Formula;

/// <summary> The double parameter title. </summary>
public sealed class DoubleParameterTitle : FormulaParameterBinder<DoubleParameterObject>
{
    public DoubleParameterTitle(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
        : base(scope, session, parameters)
    {
    }


    public override string Title => ResourceStrings.Lookup(-467480009);
}
