/*
 * A window for a new CSV data column. It creates a CsvDataColumnSelector with itself as host and
 * binds it as the data context; there is no InitializeComponent call here.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.ImportTransaction;
using Views;

[ViewName("NewCsvDataColumn")]
public sealed class NewCsvDataColumnWindow : CsvDataColumnWindowBase, IImportPageHost, IDialogView, IFormulaDocument, IReferenceDataListener, IView
{
  private readonly CsvDataColumnSelector _NewBrokerageWindowViewModel;

  public NewCsvDataColumnWindow(UserSession businessModelObject, IObjectCollection<CsvDataColumnObject> openCsvDataColumnObject)
  {
    _NewBrokerageWindowViewModel = new CsvDataColumnSelector(this, businessModelObject, openCsvDataColumnObject);
    DataContext = _NewBrokerageWindowViewModel;
  }

  public CsvDataColumnSelector GetViewModel() => _NewBrokerageWindowViewModel;

  Dispatcher IView.Dispatcher => Dispatcher;

  /// <summary>
  /// A refresh request through IView closes the window.
  /// </summary>
  void IView.Refresh() => Close();
}
