/*
 * View and reference-data listener told, for each session, when output field formula objects are
 * inserted or changed.
 */
using PortfolioManager.DatabaseModel;

public interface IOutputFieldFormulaListener : IReferenceDataListener, IView
{
    void OnObjectsInserted(UserSession session, IObjectCollection<OutputFieldFormulaObject> objects);
    void OnObjectsChanged(UserSession session, IReadOnlyModelCollection<OutputFieldFormulaObject, OutputFieldFormulaObject> objects);
}
