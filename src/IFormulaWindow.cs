/*
 * Contract for a formula editing window that is also a reference-data view. It keeps a title and a
 * tag list, reads the selected text, and is told per user session as parameters are loaded, added,
 * modified or removed, and as individual parameter attributes change. Includes arrive with
 * interlacing conflicts, and lookups of function info and testing data sets report success as a
 * bool.
 */
using System.Collections.Generic;
using PortfolioManager.Core;
using PortfolioManager.Formula.Core;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Util;

public interface IFormulaWindow : IReferenceDataListener, IView {
    void SetFormulaTitle(string title);
    void SetFormulaTags(IEnumerable<string> tags);
    void AddFormulaTag(string tag);
    string GetFormulaTag();
    string GetSelectedText();
    /// <summary>
    /// Only the initial load uses an object collection; every other parameter callback receives a
    /// read-only model collection typed to ParameterBaseObject.
    /// </summary>
    void OnParametersLoaded(UserSession context, IObjectCollection<ParameterBaseObject> objs);
    void OnParametersAdded(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParametersModified(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParametersRemoved(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    /// <summary>
    /// Each parameter attribute has its own callback, so an implementation can react to one kind of
    /// change without handling the rest.
    /// </summary>
    void OnParameterFlagsChanged(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParameterDefaultsChanged(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParameterTypesChanged(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParameterSourcesChanged(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParameterUnitsChanged(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParameterRangesChanged(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParameterLabelsChanged(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParameterValuesChanged(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParameterDescriptionsChanged(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParameterFormatsChanged(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    void OnParameterVisibilityChanged(UserSession context, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> unit);
    /// <summary>
    /// Both include callbacks pass the interlacing conflicts as a sequence of strings beside the
    /// includes themselves.
    /// </summary>
    void OnIncludesLoaded(UserSession context, IObjectCollection<IncludeObject> unit, IEnumerable<string> interlacingConflicts);
    void OnIncludesUpdated(UserSession context, IReadOnlyModelCollection<IncludeObject, IncludeObject> unit, IEnumerable<string> interlacingConflicts);
    /// <summary>
    /// Both Try lookups return a bool and hand their result back through an out parameter; the
    /// data-set lookup also needs the user session.
    /// </summary>
    bool TryGetFunctionInfo(out FunctionInfo function);
    bool TryGetTestingDataSet(UserSession context, out TestingDataSetObject data);
    // The formula editors ask for the window's dialog service and the editor's text under these names.
    IMessageDialogService GetMessageBoxService() => GetDialogService();
    /// <summary>
    /// A class that does not implement GetCode itself gets this body, which forwards to its own
    /// GetFormulaTag.
    /// </summary>
    string GetCode() => GetFormulaTag();
}
