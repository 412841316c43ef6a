namespace Views
{
    using PortfolioManager.Common;
    using PortfolioManager.DatabaseModel;
    using PortfolioManager.Presenter.Market;
    using System.Windows;

    #line hidden

    [ViewName("Markets")]
    public sealed class MarketsWindow : TradingDialogs, IMarketListener, IReferenceDataListener, IDispatcherHost, System.Windows.Markup.IComponentConnector
    {
        private readonly MarketsPresenter presenter;
        private bool contentLoaded;

        public MarketsWindow(UserSession session)
        {
            this.InitializeComponent();

            this.presenter = new MarketsPresenter(this, session);
            this.DataContext = this.GetPresenter();
        }

        public MarketsPresenter GetPresenter()
        {
            return this.presenter;
        }

        public void OnMarketsLoaded(UserSession session, IObjectCollection<MarketObject> markets)
        {
            var detailWindowFactory = new DetailWindowFactory();
            detailWindowFactory.source = markets;

            DialogLauncher.ShowDialogSafely(detailWindowFactory.CreateDetailWindow, this);
        }

        public void OnMarketsUpdated(UserSession session, IPersistentObjectSet<MarketObject> markets)
        {
            var marketWindowFactory = new MarketWindowFactory();
            marketWindowFactory.host = session;
            marketWindowFactory.source = markets;

            DialogLauncher.ShowDialogSafely(marketWindowFactory.CreateWindow, this);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467546804), System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this.contentLoaded = true;
        }

        private sealed class MarketWindowFactory
        {
            public UserSession host;
            public IPersistentObjectSet<MarketObject> source;

            internal System.Windows.Window CreateWindow()
            {
                return new MarketEditWindow(this.host, this.source);
            }
        }

        private sealed class DetailWindowFactory
        {
            public IObjectCollection<MarketObject> source;

            internal System.Windows.Window CreateDetailWindow()
            {
                return new NewMarketWindow(this.source);
            }
        }

        System.Windows.Threading.Dispatcher IDispatcherHost.Dispatcher { get => this.Dispatcher; }

        void IDispatcherHost.CloseWindow()
        {
            this.Close();
        }
    }
}
