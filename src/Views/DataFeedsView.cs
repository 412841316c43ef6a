/*
 * Hosts the data-feed dialogs: it creates a DataFeedsPresenter, hands it this view and the user
 * session, and binds to that presenter. The observer callbacks open the new-feed or feed-editor
 * window, owned by this view. The reference-data callbacks inherited from TradingDialogs open
 * their editors the same way. A refresh request through IView closes the window.
 */
using System;
using System.Windows.Threading;
using PortfolioManager.Controller;
using PortfolioManager.Presenter.DataFeed;

namespace Views {
    [ViewName("DataFeeds")]
    public sealed partial class DataFeedsView : TradingDialogs, IDataFeedObserver, IReferenceDataListener, IView, System.Windows.Markup.IComponentConnector {
        private readonly DataFeedsPresenter presenter;

        public DataFeedsView(UserSession session) {
            // The XAML tree is built first, so the DataContext set below reaches controls that
            // already exist.
            this.InitializeComponent();

            this.presenter = new DataFeedsPresenter(this, session);
            // DataContext is set only after the presenter is assigned, so bindings never see a
            // null context.
            this.DataContext = this.GetPresenter();
        }

        public DataFeedsPresenter GetPresenter() {
            return this.presenter;
        }

        public void OnFeedAdded(UserSession session, DataFeedManager manager) {
            // The window is built inside the lambda, so its construction is deferred to the
            // launcher instead of happening here.
            DialogLauncher.ShowDialogSafely(() => new NewDataFeedWindow(session, manager), this);
        }

        public void OnFeedStarted(UserSession session, DataFeedManager manager, ActiveDataFeed activeFeed) {
            DialogLauncher.ShowDialogSafely(() => new DataFeedEditor(session, manager, activeFeed), this);
        }

        Dispatcher IView.Dispatcher {
            get {
                return this.Dispatcher;
            }
        }

        /// <summary>
        /// Refresh closes this view rather than redrawing it.
        /// </summary>
        void IView.Refresh() {
            this.Close();
        }
    }
}
