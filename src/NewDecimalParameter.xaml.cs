/*
 * Dialog window that creates its ParameterViewModel from the session and parameter collection and
 * binds to it. It exposes its dispatcher to the view model through IView.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;
using Views;

/// <summary>
/// Interaction logic for NewDecimalParameter.xaml
/// </summary>
[ViewName("NewDecimalParameter")]
public sealed partial class ParameterDialog : DecimalParameterWindowBase, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
{

    private readonly ParameterViewModel _vm;

    public ParameterDialog(UserSession session, IObjectCollection<ParameterBaseObject> useItems)
    {

        InitializeComponent();
        _vm = new ParameterViewModel(this, session, useItems);
        // The view model exists before DataContext is set, so bindings resolve against it from the
        // start.
        DataContext = GetViewModel();

    }

    public ParameterViewModel GetViewModel()
    {
        return _vm;
    }

    Dispatcher IView.Dispatcher
    {
        get
        {
            return Dispatcher;
        }
    }

    /// <summary>
    /// A refresh request closes the dialog rather than redrawing it.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }

}
