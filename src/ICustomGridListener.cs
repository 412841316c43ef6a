/*
 * Reference-data view for custom grid records, told per user session of loads, updates and
 * removals, and of reported errors and imported-formula messages.
 */
using System.Collections.Generic;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

public interface ICustomGridListener : IReferenceDataListener, IView {
    void OnCustomGridsLoaded(UserSession unit, IObjectCollection<CustomGridObject> objs);
    void OnCustomGridsUpdated(UserSession unit, IPersistentObjectSet<CustomGridObject> context);
    void OnCustomGridIdRemoved(UserSession unit, TypeSafeObjectID<CustomGridObject> id);
    void OnCustomGridErrorsReported(Errors errors);
    void OnCustomGridMessagesReported(IEnumerable<ImportedFormula> obj);
    /// <summary>
    /// Parse and format each return a bool and pass their text result through an out parameter;
    /// parsing also takes parameter values.
    /// </summary>
    bool TryParseCustomGrid(string formula, string parameterValues, out string compileText);
    bool TryFormatCustomGrid(string formula, out string infoText);
}
