/*
 * Reference-data view for brokerage formula records, told per user session of loads, updates and
 * removals, and of reported errors and imported-formula messages.
 */
using System.Collections.Generic;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

public interface IBrokerageFormulaHandler : IReferenceDataListener, IView {
    void OnBrokerageFormulasLoaded(UserSession unit, IObjectCollection<BrokerageFormulaObject> objs);
    void OnBrokerageFormulasUpdated(UserSession unit, IPersistentObjectSet<BrokerageFormulaObject> context);
    void OnBrokerageFormulaIdRemoved(UserSession unit, TypeSafeObjectID<BrokerageFormulaObject> id);
    void OnBrokerageErrorsReported(Errors errors);
    void OnBrokerageMessagesReported(IEnumerable<ImportedFormula> obj);
    /// <summary>
    /// Both Try methods return success as a bool and pass their text result back through an out
    /// parameter; parsing also takes parameter values.
    /// </summary>
    bool TryParseBrokerageFormula(string formula, string parameterValues, out string compileText);
    bool TryFormatBrokerageFormula(string formula, out string infoText);
}
