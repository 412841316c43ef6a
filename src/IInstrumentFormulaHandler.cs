/*
 * Reference-data view for instrument formula records, told per user session of loads, updates and
 * removals, and of reported errors and imported-formula messages.
 */
using System.Collections.Generic;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

public interface IInstrumentFormulaHandler : IReferenceDataListener, IView {
    void OnInstrumentFormulasLoaded(UserSession unit, IObjectCollection<InstrumentFormulaObject> relatedTickers);
    void OnInstrumentFormulasUpdated(UserSession unit, IPersistentObjectSet<InstrumentFormulaObject> context);
    void OnInstrumentFormulaIdRemoved(UserSession unit, TypeSafeObjectID<InstrumentFormulaObject> id);
    void OnInstrumentErrorsReported(Errors errors);
    void OnInstrumentMessagesReported(IEnumerable<ImportedFormula> obj);
    /// <summary>
    /// Parse and format each return a bool and pass their text result through an out parameter;
    /// parsing also takes parameter values.
    /// </summary>
    bool TryParseInstrumentFormula(string formula, string parameterValues, out string compileText);
    bool TryFormatInstrumentFormula(string formula, out string infoText);
}
