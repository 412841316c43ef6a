using System;
using PortfolioManager.DatabaseModel;

public sealed class InstrumentFormulaPage : OutputFieldFormulaViewModel<FormulaPageContext>
{
    readonly IObjectCollection<InstrumentFormulaObject> _instrumentFormulas;
    readonly ModelChangeLogger<InstrumentFormulaObject> _instrumentFormulaChangeLogger;

    /// <summary>
    /// Opens on the formula looked up with an empty key set, which is computed statically because
    /// it runs before the base constructor.
    /// </summary>
    public InstrumentFormulaPage(FormulaPageContext context, UserSession session, IObjectCollection<InstrumentFormulaObject> instrumentFormulas)
        : base(context, session, instrumentFormulas.GetSession(), GetDefaultInstrumentFormula(instrumentFormulas))
    {
        _instrumentFormulas = instrumentFormulas;
        // The collection must also implement IObjectEvents, or this cast throws
        // InvalidCastException during construction. The logger is bound to the session user and
        // the page's current formula.
        _instrumentFormulaChangeLogger = InstrumentFormulaStore.CreateFormulaRecord(
            Session.UserObject,
            instrumentFormulas,
            InstrumentFormulaObject,
            GetFormulaService().GetParameters());
    }

    public override string Title
    {
        get
        {
            return ResourceStrings.Lookup(-467481882);
        }
    }

    /// <summary>
    /// With no keys given, the result depends on how GetByKeys handles an empty key array.
    /// </summary>
    static InstrumentFormulaObject GetDefaultInstrumentFormula(IObjectCollection<InstrumentFormulaObject> instrumentFormulas)
    {
        return instrumentFormulas.GetByKeys<InstrumentFormulaObject>(Array.Empty<object>());
    }
}
