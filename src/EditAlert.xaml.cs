using PortfolioManager.DatabaseModel;
using System.Windows.Threading;
using Views;

/// <summary>
/// The window gets its view model through its own GetViewModel accessor and binds to it as
/// DataContext in the constructor.
/// </summary>
[ViewName("EditAlert")]
public sealed class EditAlertWindow : SharedBaseWindow, IFormView, IViewComponent, IReferenceDataListener, IViewHost2
{
    private readonly EditAlertViewModel _ViewModel;
    public EditAlertWindow(UserSession PortfolioManagerState, IPersistentObjectSet<AlertObject> Identifier)
    {
        _ViewModel = new EditAlertViewModel(this, PortfolioManagerState, Identifier);
        this.DataContext = GetViewModel();
    }
    public EditAlertViewModel GetViewModel() => _ViewModel;
    #region IViewHost2 Members
    Dispatcher IViewHost2.Dispatcher => base.Dispatcher;
    /// <summary>
    /// A refresh request from the view model closes this window rather than redrawing it.
    /// </summary>
    void IViewHost2.Refresh()
    {
        this.Close();
    }
    #endregion
}
