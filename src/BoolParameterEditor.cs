/*
 * Binds a boolean formula parameter for editing by passing the scope, session and parameter
 * collection to the base binder, and supplies a title from ResourceStrings.
 */
using PortfolioManager.DatabaseModel.Formula;

public sealed class BoolParameterEditor : FormulaParameterBinder<BoolParameterObject>
{
    public BoolParameterEditor(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
        : base(scope, session, parameters)
    {
    }

    public override string Title => ResourceStrings.Lookup(-467480000);
}
