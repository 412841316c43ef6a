using System.Windows;
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;
using Views;

/// <summary>
/// Window for editing custom grid columns
/// </summary>
[ViewName("EditCustomGridColumn")]
public sealed class CustomGridColumnEditWindow : CustomGridColumnWindowBase, ICustomGridColumnEditor, IEditView, IModalView, IReferenceDataListener, IView
{
    private readonly CustomGridColumnsViewModel _viewModel;

    public CustomGridColumnEditWindow(UserSession userSession, IReadOnlyModelCollection<CustomGridColumnObject, CustomGridColumnObject> selectedObject)
    {
        // The view model is created before DataContext is set, because GetViewModel returns this
        // field.
        this._viewModel = new CustomGridColumnsViewModel(this, userSession, selectedObject);
        this.DataContext = this.GetViewModel();
    }

    /// <summary>Gets the View Model</summary>
    public CustomGridColumnsViewModel GetViewModel()
    {
        var instance = this;

        return instance._viewModel;
    }

    Dispatcher IView.Dispatcher
    {
        get
        {
            var instance = this;
            return instance.Dispatcher;
        }
    }

    /// <summary>
    /// For this window a refresh request closes it instead of reloading its content.
    /// </summary>
    void IView.Refresh()
    {
        var instance = this;
        instance.Close();
    }
}
