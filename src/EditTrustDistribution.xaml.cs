/*
 * Window that builds a TrustDistributionDialog from itself, the user session and a trust
 * distribution object set, and binds to it as its data context. Through IView it exposes its own
 * dispatcher, and a refresh request closes the window.
 */
using DevExpress.Xpf.Grid;
using PortfolioManager.DatabaseModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Views;

[ViewName("EditTrustDistribution")]
public sealed class EditTrustDistributionWindow : TrustDistributionWindowBase, ITrustDistributionOwner, ISortOrderProvider, IReferenceDataListener, IView {

    private readonly TrustDistributionDialog _viewModel;

    public EditTrustDistributionWindow(UserSession session, IPersistentObjectSet<TrustDistributionObject> col) {
        _viewModel = new TrustDistributionDialog(this, session, col);
        this.DataContext = GetViewModel();
    }

    public TrustDistributionDialog GetViewModel() {
        return _viewModel;
    }

    Dispatcher IView.Dispatcher {
        get { return this.Dispatcher; }
    }

    void IView.Refresh() {
        this.Close();
    }
}
