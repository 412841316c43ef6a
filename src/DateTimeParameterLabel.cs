/*
 * Binds date-time formula parameters through its base binder, passing scope, session and
 * parameters unchanged, with a localized title from resource strings.
 */
using PortfolioManager.DatabaseModel.Formula;

public sealed class DateTimeParameterLabel : FormulaParameterBinder<DateTimeParameterObject>
{
    public DateTimeParameterLabel(FormulaScope scope, UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
        : base(scope, session, parameters)
    {
    }

    public override string Title => ResourceStrings.GetMessage(-467480056);
}
