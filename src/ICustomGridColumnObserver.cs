/*
 * View and reference-data listener told, for each user session, when custom grid columns are added
 * or when the column collection changes.
 */
using PortfolioManager.DatabaseModel;

public interface ICustomGridColumnObserver : IReferenceDataListener, IView
{
    void OnCustomColumnsAdded(UserSession session, IObjectCollection<CustomGridColumnObject> columns);
    void OnCustomColumnsChanged(UserSession session, IReadOnlyModelCollection<CustomGridColumnObject, CustomGridColumnObject> columns);
}
