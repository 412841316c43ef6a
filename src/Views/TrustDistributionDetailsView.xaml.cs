/*
 * Hosts the trust distribution list and turns callbacks from its view model into follow-up
 * windows. The constructor builds the view model with this dialog as its listener and session,
 * then binds it as the data context. Grid selection changes are mirrored into the view model's
 * selected-row list. Each listener callback opens a window through DialogLauncher with this dialog
 * passed as the owner argument, and TryGetAccount asks the user to pick an account.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
namespace Views
{
    [ViewName("TrustDistributions")]
    public sealed partial class TrustDistributionDialog : TradingDialogs, ITrustDistributionListener, ITradeAccountListener, IReferenceDataListener, IView
    {
        readonly TrustDistributionViewModel viewModel;
        public TrustDistributionDialog(UserSession session)
        {
            InitializeComponent();
            // The view model must exist before the next line, or the data context would be bound
            // to null.
            viewModel = new TrustDistributionViewModel(this, session);
            DataContext = GetViewModel();
        }
        public TrustDistributionViewModel GetViewModel()
        {
            return viewModel;
        }
        private void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The view model's commands work on its own list of the rows selected here.
            foreach (TrustDistributionObject o in e.RemovedItems) viewModel.SelectedTrustDistributionObjects.Remove(o);
            foreach (TrustDistributionObject o in e.AddedItems) viewModel.SelectedTrustDistributionObjects.Add(o);
        }
        /// <summary>
        /// Each listener callback below passes a factory lambda, so the window is only constructed
        /// inside DialogLauncher.ShowDialogSafely.
        /// </summary>
        public void OnTrustDistributionsLoaded(UserSession session, IObjectCollection<TrustDistributionObject> distributions)
        {
            DialogLauncher.ShowDialogSafely(() => new TrustDistributionWindow(session, distributions), this);
        }
        public void OnTrustDistributionsUpdated(UserSession session, IPersistentObjectSet<TrustDistributionObject> distribution)
        {
            DialogLauncher.ShowDialogSafely(() => new EditTrustDistributionWindow(session, distribution), this);
        }
        public void OnPayoutsLoaded(UserSession session, IObjectCollection<PayoutObject> payouts)
        {
            DialogLauncher.ShowDialogSafely(() => new NewPayoutWindow(session, payouts), this);
        }
        public void OnOpenTradesLoaded(UserSession session, IObjectCollection<OpenTradeBaseObject> trades)
        {
            DialogLauncher.ShowDialogSafely(() => new NewReinvestmentWindow(session, trades), this);
        }
        public void OnTrustDistributionIdRemoved(UserSession session, TypeSafeObjectID<TrustDistributionObject> id)
        {
            DialogLauncher.ShowDialogSafely(() => new TrustDistributionEditWindow(session, id), this);
        }
        public void OnTrustDistributionsSaved(UserSession session, IEnumerable<IPersistentObjectSet<TrustDistributionObject>> distributions)
        {
            DialogLauncher.ShowDialogSafely(() => new TrustBatchWindow(session, distributions), this);
        }
        /// <summary>
        /// Succeeds only when TryShowDialog returns true and the presenter's CancelClicked is
        /// false; in every other case o is null and the result is false.
        /// </summary>
        public bool TryGetAccount(UserSession session, IDataSession dataSession, out AccountObject o)
        {
            SelectAccountObjectWindow dlg;
            if (DialogLauncher.TryShowDialog(() =>
            {
                var w = new SelectAccountObjectWindow(session, dataSession);
                // The description is set inside the factory, before the window is shown.
                w.GetPresenter().Description = "New Account";
                return w;
            }, out dlg, this) && !dlg.GetPresenter().CancelClicked)
            {
                o = dlg.GetPresenter().SelectedAccountObject;
                return true;
            }
            o = null;
            return false;
        }
        /// <summary>
        /// Explicit implementation hands IView callers this window's own WPF dispatcher.
        /// </summary>
        Dispatcher IView.Dispatcher => Dispatcher;
        /// <summary>
        /// A refresh request through IView closes this dialog rather than redrawing it.
        /// </summary>
        void IView.Refresh()
        {
            Close();
        }
    }
}
