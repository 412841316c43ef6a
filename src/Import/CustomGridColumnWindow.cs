using System.Windows.Threading;
using PortfolioManager.DatabaseModel;
using Views;

/// <summary>
/// Dialog that adds a column to a custom grid: the column is made in the columns' working set.
/// </summary>
[ViewName("NewCustomGridColumn")]
public sealed class CustomGridColumnWindow : CustomGridColumnWindowBase, BusinessModelContext, IReferenceDataListener, IView
{
    private readonly CustomGridColumnViewModel _viewModel;

    public CustomGridColumnWindow(UserSession session, IObjectCollection<CustomGridColumnObject> columns)
    {
        _viewModel = new CustomGridColumnViewModel(this, session, columns);
        DataContext = GetViewModel();
    }

    public CustomGridColumnViewModel GetViewModel()
    {
        return _viewModel;
    }

    Dispatcher IView.Dispatcher => Dispatcher;

    /// <summary>
    /// Refresh from the view model (after save or cancel) closes the dialog.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}
