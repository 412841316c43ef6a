/*
 * Window that hosts a TradeGroupsPresenter and implements the observer and view interfaces the
 * presenter is given. The presenter is built with this window and the session, then becomes the
 * data context. The trade group callbacks here open the new or edit dialogs.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.TradeGroup;

namespace Views
{
    [ViewName("TradeGroups")]
    public sealed partial class TradeGroupsView : TradingDialogs, ITradeGroupObserver, IReferenceDataListener, IView
    {
        private readonly TradeGroupsPresenter presenter;

        public TradeGroupsView(UserSession session)
        {
            InitializeComponent();
            // InitializeComponent has already run, so the XAML elements exist before the presenter
            // is created and bound.
            presenter = new TradeGroupsPresenter(this, session);
            DataContext = GetPresenter();
        }

        public TradeGroupsPresenter GetPresenter()
        {
            return presenter;
        }

        public void OnTradeGroupsAdded(UserSession session, IObjectCollection<TradeGroupObject> tradeGroups)
        {
            DialogLauncher.ShowDialogSafely(() => new NewTradeGroupWindow(session, tradeGroups), this);
        }

        public void OnTradeGroupsChanged(UserSession session, IPersistentObjectSet<TradeGroupObject> tradeGroups)
        {
            DialogLauncher.ShowDialogSafely(() => new EditTradeGroupWindow(session, tradeGroups), this);
        }

        /// <summary>
        /// Explicit implementation that returns the window's own Dispatcher to IView callers.
        /// </summary>
        Dispatcher IView.Dispatcher
        {
            get { return Dispatcher; }
        }

        /// <summary>
        /// Refresh on this view closes the window instead of reloading its data.
        /// </summary>
        void IView.Refresh()
        {
            Close();
        }
    }
}
