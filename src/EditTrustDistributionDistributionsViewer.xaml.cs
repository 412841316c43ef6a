/*
 * Hosts the trust distribution editor in a window for the distribution with the given ID. The
 * constructor loads the XAML, creates the editing view model with this window as its view, and
 * binds that model as the data context. The IView members hand out the window's dispatcher, and a
 * refresh closes the window.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System.Windows.Threading;

[ViewName("TrustDistributionDistributions")]
public sealed partial class TrustDistributionEditWindow : Views.TradeDetailsWindowBase, ITrustDistributionView, IPayoutObserver, IReferenceDataListener, IView
{
    private readonly EditTrustDistributionDistributions editTrustDistributionDistributions;

    public TrustDistributionEditWindow(
        UserSession userSession,
        TypeSafeObjectID<TrustDistributionObject> trustDistributionObjectID)
    {
        this.InitializeComponent();

        // The view model receives this window, so it can reach the dispatcher and Refresh through
        // IView.
        this.editTrustDistributionDistributions = new EditTrustDistributionDistributions(this, userSession, trustDistributionObjectID);

        this.DataContext = this.ViewModel();
    }

    public EditTrustDistributionDistributions ViewModel()
    {
        return this.editTrustDistributionDistributions;
    }

    Dispatcher IView.Dispatcher => this.Dispatcher;

    void IView.Refresh()
    {
        // Refresh ends the editing session by closing the window.
        this.Close();
    }
}
