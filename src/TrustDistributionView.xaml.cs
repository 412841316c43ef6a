/*
 * Hosts a trust distribution editor, created with this window, the session and the object
 * collection, and binds it as the window's data context.
 */
using System.Windows;
using System.Windows.Controls;

[ViewName("NewTrustDistribution")]
public sealed class TrustDistributionWindow : Views.TrustDistributionWindowBase, IEditorContext, ISortOrderProvider, IReferenceDataListener, IView
{
    private readonly TrustDistributionEditor _viewModel;

    public TrustDistributionWindow(UserSession applicationContext, IObjectCollection<PortfolioManager.DatabaseModel.TrustDistributionObject> source)
    {
        _viewModel = new TrustDistributionEditor(this, applicationContext, source);
        base.DataContext = this.GetViewModel();
    }

    public TrustDistributionEditor GetViewModel() => _viewModel;

    System.Windows.Threading.Dispatcher IView.Dispatcher => this.Dispatcher;

    /// <summary>
    /// Refresh closes the window instead of redrawing it.
    /// </summary>
    void IView.Refresh()
    {
        base.Close();
    }
}
