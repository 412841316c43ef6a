using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;
using Views;

[ViewName("EditWatchListParameter")]
public sealed class EditWatchListParameterWindow : IParameterWindow, FormulaScope, IParameterEditorHost, IReferenceDataListener, IView
{
    private readonly EditWatchListViewModel viewModel;

    public EditWatchListParameterWindow(UserSession session, IReadOnlyModelCollection<ParameterBaseObject, ParameterBaseObject> parameters)
    {
        InitializeComponent();
        viewModel = new EditWatchListViewModel(this, session, parameters);
        // Set after the view model is built, because bindings reach it through DataContext.
        DataContext = GetViewModel();
    }

    public EditWatchListViewModel GetViewModel()
    {
        return viewModel;
    }

    Dispatcher IView.Dispatcher
    {
        get { return base.Dispatcher; }
    }

    /// <summary>
    /// A Refresh request through IView closes this window instead of redrawing it.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}
