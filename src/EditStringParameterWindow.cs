/*
 * A window for editing a string parameter. It loads its XAML, then creates a view model that gets
 * the window itself as host, and uses that model as its data context.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;
using Views;

[ViewName("EditStringParameter")]
public sealed partial class EditStringParameterWindow : TradingWindowBase, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView
{
  private readonly StringParameterViewModel _EditStringParameterWindowModel;

  public EditStringParameterWindow(UserSession businessModelObject, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> stringParameterBaseObject)
  {
    InitializeComponent();
    _EditStringParameterWindowModel = new StringParameterViewModel(this, businessModelObject, stringParameterBaseObject);
    DataContext = _EditStringParameterWindowModel;
  }

  public StringParameterViewModel GetViewModel() => _EditStringParameterWindowModel;

  Dispatcher IView.Dispatcher => Dispatcher;

  /// <summary>
  /// When it is asked to refresh through IView, the window closes instead of reloading.
  /// </summary>
  void IView.Refresh() => Close();
}
