/*
 * View and reference-data listener told, for each user session, when CSV data columns are added or
 * changed.
 */
using PortfolioManager.DatabaseModel.ImportTransaction;

public interface IImportColumnObserver : IReferenceDataListener, IView
{
    void OnCsvColumnsAdded(UserSession session, IObjectCollection<CsvDataColumnObject> columns);
    void OnCsvColumnsChanged(UserSession session, IReadOnlyModelCollection<CsvDataColumnObject, CsvDataColumnObject> columns);
}
