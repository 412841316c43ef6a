/*
 * A WPF window that lists dividends: it builds its view model with itself as the callback target
 * and copies the grid's selection into the view model's selected list. Each callback from the view
 * model opens a modal dialog owned by this window through DialogLauncher. TryGetAccount asks the
 * user to pick an account and reports whether one was chosen. Through IView, the view model can
 * reach this window's Dispatcher, and a refresh closes the window.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System.Windows.Threading;

namespace Views
{
    /// <summary>
    /// Interaction logic for DividendsWindow.xaml
    /// </summary>
    [ViewName("Dividends")]
    public sealed partial class DividendsWindow : TradingDialogs, IDividendObserver, ITradeAccountListener, IReferenceDataListener, IView
    {
        /// <summary>
        /// Created once in the constructor and also used as the DataContext, so bindings and
        /// code-behind share one instance.
        /// </summary>
        private readonly DividendsViewModel _viewModel;

        public DividendsWindow(UserSession session)
        {
            InitializeComponent();
            //initialize viewmodel last
            _viewModel = new DividendsViewModel(this, session);
            // Set after the view model exists so that bindings resolve against it and not against
            // null.
            DataContext = GetViewModel();
        }

        public DividendsViewModel GetViewModel()
        {
            return _viewModel;
        }

        private void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The view model's commands work on its own list of the rows selected here.
            foreach (DividendObject o in e.RemovedItems) _viewModel.SelectedDividendObjects.Remove(o);
            // The list is updated step by step from the event's deltas rather than rebuilt, so it
            // follows the grid only if every selection change comes through this handler.
            foreach (DividendObject o in e.AddedItems) _viewModel.SelectedDividendObjects.Add(o);
        }

        public void OnDividendsAdded(UserSession session, IObjectCollection<DividendObject> dividends)
        {
            // The factory lambda is passed so that the dialog is built inside DialogLauncher, with
            // this window as its owner.
            DialogLauncher.ShowDialogSafely(() => new NewDividendWindow(session, dividends), this);
        }

        public void OnDividendsRemoved(UserSession session, IPersistentObjectSet<DividendObject> dividends)
        {
            DialogLauncher.ShowDialogSafely(() => new DividendDetailsView(session, dividends), this);
        }

        public void OnPayoutsLoaded(UserSession session, IObjectCollection<PayoutObject> payouts)
        {
            DialogLauncher.ShowDialogSafely(() => new NewPayoutWindow(session, payouts), this);
        }

        public void OnOpenTradesLoaded(UserSession session, IObjectCollection<OpenTradeBaseObject> openTrades)
        {
            DialogLauncher.ShowDialogSafely(() => new NewReinvestmentWindow(session, openTrades), this);
        }

        public void OnDividendIdsRemoved(UserSession session, TypeSafeObjectID<DividendObject> dividendId)
        {
            DialogLauncher.ShowDialogSafely(() => new DividendDistributionsWindow(session, dividendId), this);
        }

        public bool TryGetAccount(UserSession session, IDataSession dataSession, out AccountObject SelectedObject)
        {
            SelectAccountObjectWindow newSelectionWindow;
            // If the dialog could not be shown, no account is returned and the result is false.
            if (!DialogLauncher.TryShowDialog<SelectAccountObjectWindow>(() =>
            {
                var selectionWindow = new SelectAccountObjectWindow(session, dataSession);
                selectionWindow.GetPresenter().Description = "Take Country of Account for this Payout into account!";
                return selectionWindow;
            }, out newSelectionWindow, this))
            {
                SelectedObject = null;
                return false;
            }

            // A cancelled dialog returns false with a null account; otherwise the presenter's
            // current selection is returned, whatever it holds.
            if (newSelectionWindow.GetPresenter().CancelClicked == true)
            {
                SelectedObject = null;
                return false;
            } else
            {
                SelectedObject = newSelectionWindow.GetPresenter().SelectedAccountObject;
                return true;
            }
        }

        Dispatcher IView.Dispatcher
        {
            get
            {
                return Dispatcher;
            }
        }

        /// <summary>
        /// Refreshing this view means closing it, not reloading its data.
        /// </summary>
        void IView.Refresh()
        {
            Close();
        }
    }
}
