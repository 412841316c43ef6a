/*
 * WPF dialog for editing custom grids: it builds a CustomGridViewModel around itself and the
 * session's grid set, then binds to it. Through IView it exposes its dispatcher, and a refresh
 * closes the window.
 */
using System.Windows.Threading;

using PortfolioManager.DatabaseModel;

/// <summary>
/// Dialog for editing a custom grid.
/// </summary>
[ViewName("EditCustomGrid")]
public sealed class CustomGridWindow : Views.DevelopersSettingsEditorView, IDialogView, ICustomGridColumnObserver, IReferenceDataListener, IView
{
    private readonly CustomGridViewModel _gridViewModel;

    public CustomGridWindow(UserSession session, IPersistentObjectSet<CustomGridObject> customGrids)
    {
        // The view model gets this window as its view, so it can call back through the interfaces
        // implemented here.
        _gridViewModel = new CustomGridViewModel(this, session, customGrids);

        DataContext = GetViewModel();
    }

    public CustomGridViewModel GetViewModel()
    {
        return _gridViewModel;
    }

    #region Implementation of IView

    /// <summary>
    /// Hands out the window's own WPF dispatcher for thread marshalling.
    /// </summary>
    Dispatcher IView.Dispatcher => Dispatcher;

    void IView.Refresh()
    {
        Close();
    }

    #endregion
}
