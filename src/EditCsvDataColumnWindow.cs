/*
 * Hosts the CSV data column editor. The window creates its CsvColumnMappingPage view model,
 * passing itself as the view, and binds that page as its DataContext.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.ImportTransaction;
using Views;

[ViewName( "EditCsvDataColumn")]
public sealed class EditCsvDataColumnWindow : CsvDataColumnWindowBase, IColumnEditor, IFormulaDocument, IReferenceDataListener, IView
{
    private readonly CsvColumnMappingPage viewModel;
    public EditCsvDataColumnWindow( UserSession session, IReadOnlyModelCollection<CsvDataColumnObject, CsvDataColumnObject> columns)
    {
        viewModel = new CsvColumnMappingPage( this, session, columns);
        DataContext = GetViewModel();
    }

    public CsvColumnMappingPage GetViewModel()
    {
        return viewModel;
    }

    /// <summary>
    /// Gives the view model the window's own WPF dispatcher for running work on the UI thread.
    /// </summary>
    Dispatcher IView.Dispatcher
    {
        get
        {
            return Dispatcher;
        }
    }

    /// <summary>
    /// When the view model asks for a refresh, the window closes instead of redrawing.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}
