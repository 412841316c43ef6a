/*
 * WPF window that builds its view model from itself, a user session and an alert object set, binds
 * that view model as its DataContext and returns it from GetViewModel.
 */
using PortfolioManager.DatabaseModel;
using System.Windows.Threading;
using Views;

[ViewName("EditAlert")]
public sealed class EditAlertWindow : SharedBaseWindow, IFormView, IViewComponent, IReferenceDataListener, IView
{
    private readonly EditAlertViewModel _ViewModel;
    public EditAlertWindow(UserSession PortfolioManagerState, IPersistentObjectSet<AlertObject> Identifier)
    {
        _ViewModel = new EditAlertViewModel(this, PortfolioManagerState, Identifier);
        this.DataContext = GetViewModel();
    }
    public EditAlertViewModel GetViewModel() => _ViewModel;
    #region IView Members
    Dispatcher IView.Dispatcher => base.Dispatcher;
    /// <summary>
    /// Refresh through IView closes the window instead of redrawing it.
    /// </summary>
    void IView.Refresh()
    {
        this.Close();
    }
    #endregion
}
