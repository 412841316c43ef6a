using System;
using System.Windows.Threading;
using PortfolioManager.Controller;
using PortfolioManager.Presenter.DataFeed;

namespace Views {
    [ViewName("DataFeeds")]
    public sealed class DataFeedsView : TradingDialogs, IDataFeedObserver, IReferenceDataListener, IViewHost2, System.Windows.Markup.IComponentConnector {
        private readonly DataFeedsPresenter presenter;

        public DataFeedsView(UserSession session) {
            this.InitializeComponent();

            this.presenter = new DataFeedsPresenter(this, session);
            this.DataContext = this.GetPresenter();
        }

        public DataFeedsPresenter GetPresenter() {
            return this.presenter;
        }

        public void OnFeedAdded(UserSession session, DataFeedManager manager) {
            DialogLauncher.ShowDialogSafely(() => new NewDataFeedWindow(session, manager), this);
        }

        public void OnFeedStarted(UserSession session, DataFeedManager manager, ActiveDataFeed activeFeed) {
            DialogLauncher.ShowDialogSafely(() => new DataFeedEditor(session, manager, activeFeed), this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this.contentLoaded) {
                return;
            }

            this.contentLoaded = true;
            System.Uri uri = new System.Uri("datafeeds/dfconfigurationwindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, uri);
        }

        private bool contentLoaded;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this.contentLoaded = true;
        }

        Dispatcher IViewHost2.Dispatcher {
            get {
                return this.Dispatcher;
            }
        }

        void IViewHost2.Refresh() {
            this.Close();
        }
    }
}
