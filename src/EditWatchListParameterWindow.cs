using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;
using Views;

[ViewName("EditWatchListParameter")]
public sealed class EditWatchListParameterWindow : IParameterWindow, FormulaScope, IParameterEditorHost, IReferenceDataListener, IViewHost2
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

    Dispatcher IViewHost2.Dispatcher
    {
        get { return base.Dispatcher; }
    }

    /// <summary>
    /// A Refresh request through IViewHost2 closes this window instead of redrawing it.
    /// </summary>
    void IViewHost2.Refresh()
    {
        Close();
    }
}
