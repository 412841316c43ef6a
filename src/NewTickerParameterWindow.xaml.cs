/*
 * Dialog window that builds its view model from the session and the parameter collection, then
 * binds it as DataContext. It exposes its dispatcher through IView, and IView.Refresh closes the
 * window instead of redrawing it.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;

[ViewName("NewTickerParameter")]
public sealed partial class NewTickerParameterWindow : Views.DxDialogWindow, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly ViewModel viewModel;

    public NewTickerParameterWindow(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
    {
        InitializeComponent();
        // The view model has to exist before DataContext is set from GetViewModel, or the binding
        // would get null.
        viewModel = new ViewModel(this, session, parameters);
        DataContext = GetViewModel();
    }

    public ViewModel GetViewModel()
    {
        return viewModel;
    }

    Dispatcher IView.Dispatcher
    {
        get { return Dispatcher; }
    }

    void IView.Refresh()
    {
        Close();
    }
}
