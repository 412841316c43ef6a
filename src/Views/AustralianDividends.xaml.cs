/*
 * Code-behind for a window that is both the view of a DividendListViewModel and the listener it is
 * built with: the constructor creates the view model with this window and binds it as DataContext.
 * Each listener callback hands the session and the data it was given to a new dialog, opened
 * modally through DialogLauncher.ShowDialogSafely with this window as owner. Row selection in the
 * list is mirrored into the view model's selected collection, and TryGetAccount lets the user pick
 * an account, reporting a cancel as false.
 */
using System.Windows;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// Interaction logic for AustralianDividends.xaml
    /// </summary>
    [ViewName("AustralianDividends")]
    public sealed partial class AustralianDividendWindow
        : TradingDialogs
        , IAustralianDividendListener
        , ITradeAccountListener
        , IReferenceDataListener
        , IView
    {
        private readonly DividendListViewModel viewModel;

        public AustralianDividendWindow(UserSession session)
        {
            InitializeComponent();

            // The window itself is passed in as the listener; GetViewModel returns this same
            // instance, which becomes the DataContext.
            viewModel = new DividendListViewModel(this, session);
            DataContext = GetViewModel();
        }

        public DividendListViewModel GetViewModel()
        {
            return viewModel;
        }

        private void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The view model's commands work on its own list of the rows selected here.
            foreach (AustralianDividendObject o in e.RemovedItems) viewModel.SelectedAustralianDividendObjects.Remove(o);
            // Removals are applied first, so a row reported in both lists ends up selected.
            foreach (AustralianDividendObject o in e.AddedItems) viewModel.SelectedAustralianDividendObjects.Add(o);
        }

        // ReSharper disable ImplicitNullDelegateParameter

        public void OnAustralianDividendsLoaded(UserSession session, IObjectCollection<AustralianDividendObject> dividends)
        {
            // The lambda defers building the dialog until ShowDialogSafely calls it.
            DialogLauncher.ShowDialogSafely(
                () => new NewAustralianDividendWindow(session, dividends),
                this);
        }

        public void OnAustralianDividendsUpdated(UserSession session, IPersistentObjectSet<AustralianDividendObject> dividends)
        {
            DialogLauncher.ShowDialogSafely(
                () => new DividendObjectWindow(session, dividends),
                this);
        }

        public void OnPayoutsLoaded(UserSession session, IObjectCollection<PayoutObject> payouts)
        {
            DialogLauncher.ShowDialogSafely(
                () => new NewPayoutWindow(session, payouts),
                this);
        }

        public void OnOpenTradesLoaded(UserSession session, IObjectCollection<OpenTradeBaseObject> trades)
        {
            DialogLauncher.ShowDialogSafely(
                () => new NewReinvestmentWindow(session, trades),
                this);
        }

        public void OnAustralianDividendIdRemoved(UserSession session, TypeSafeObjectID<AustralianDividendObject> dividendId)
        {
            DialogLauncher.ShowDialogSafely(
                () => new AustralianDividendDistributionsWindow(session, dividendId),
                this);
        }

        public bool TryGetAccount(UserSession session, IDataSession dataSession, out AccountObject selectedAccount)
        {
            SelectAccountObjectWindow parentWindow;

            // Because || short-circuits, parentWindow is read only when TryShowDialog returned
            // true; a failed show or a cancel yields false with a null account.
            if (!DialogLauncher.TryShowDialog(
                    () =>
                    {
                        var selectWindow = new SelectAccountObjectWindow(session, dataSession);
                        selectWindow.GetPresenter().Description = ResourceStrings.Lookup(-467542687);
                        return selectWindow;
                    },
                    out parentWindow,
                    this)
                || parentWindow.GetPresenter().CancelClicked)
            {
                selectedAccount = null;
                return false;
            }
            else
            {
                selectedAccount = parentWindow.GetPresenter().SelectedAccountObject;
                return true;
            }
        }

        // ReSharper enable ImplicitNullDelegateParameter

        System.Windows.Threading.Dispatcher IView.Dispatcher
        {
            // Explicit implementation that exposes the window's own WPF Dispatcher through IView.
            get { return Dispatcher; }
        }

        void IView.Refresh()
        {
            // Refreshing this view closes the window instead of reloading its data.
            Close();
        }
    }
}
