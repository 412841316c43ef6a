/*
 * Window registered under the view name NewCustomGrid. It creates its custom grid view model,
 * passing itself as the view, and uses that model as its data context. Through IView, Refresh
 * closes the window.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;
using Views;

[ViewName("NewCustomGrid")]
public sealed class NewCustomGridWindow : DevelopersSettingsEditorView, ICustomGridWindow, ICustomGridColumnObserver, IReferenceDataListener, IView
{
    private readonly CustomGridView _viewModel;

    public NewCustomGridWindow(UserSession session, IObjectCollection<CustomGridObject> gridObjects)
    {
        _viewModel = new CustomGridView(this, session, gridObjects);
        DataContext = GetViewModel();
    }

    public CustomGridView GetViewModel()
    {
        return _viewModel;
    }

    Dispatcher IView.Dispatcher => Dispatcher;

    void IView.Refresh()
    {
        Close();
    }
}
