#pragma warning disable 1591

namespace Views {
    using System;
    
    
    public abstract class TradeDetailsWindowBase : TradingDialogs, IPayoutObserver, IReferenceDataListener, IView, System.Windows.Markup.IComponentConnector {
        
        private bool contentLoaded;
        
        protected TradeDetailsWindowBase() {
            this.InitializeComponent();
        }

        public void OnPayoutsAdded(UserSession session, IObjectCollection<PortfolioManager.DatabaseModel.PayoutObject> payouts) {
            TradeDetailsWindowBase.PayoutDisplayContext context = new TradeDetailsWindowBase.PayoutDisplayContext();
            context.Session = session;
            context.Payouts = payouts;
            DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(context.CreatePayoutWindow), this);
        }

        public void OnPayoutsRemoved(UserSession session, IPersistentObjectSet<PortfolioManager.DatabaseModel.PayoutObject> payouts) {
            TradeDetailsWindowBase.PayoutListDisplayContext context = new TradeDetailsWindowBase.PayoutListDisplayContext();
            context.ViewModel = session;
            context.Payouts = payouts;
            DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(context.CreatePayoutListWindow), this);
        }

        public void OnOpenTradesAdded(UserSession session, IObjectCollection<PortfolioManager.DatabaseModel.OpenTradeBaseObject> openTrades) {
            TradeDetailsWindowBase.OpenTradeDisplayContext context = new TradeDetailsWindowBase.OpenTradeDisplayContext();
            context.Session = session;
            context.OpenTrades = openTrades;
            DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(context.CreateOpenTradeWindow), this);
        }

        public void OnOpenShareTradesRemoved(UserSession session, IPersistentObjectSet<PortfolioManager.DatabaseModel.OpenShareTradeObject> openShareTrades) {
            TradeDetailsWindowBase.OpenShareDisplayContext context = new TradeDetailsWindowBase.OpenShareDisplayContext();
            context.Session = session;
            context.OpenShareTrades = openShareTrades;
            DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(context.CreateOpenShareWindow), this);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (this.contentLoaded) {
                return;
            }
            this.contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467545112), System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate CreateHandlerDelegate(System.Type delegateType, string handlerName) {
            System.Delegate @delegate = System.Delegate.CreateDelegate(delegateType, this, handlerName);
            return @delegate;
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this.contentLoaded = true;
        }

        System.Windows.Threading.Dispatcher IView.Dispatcher {
            get {
                return base.Dispatcher;
            }
        }

        void IView.Refresh() {
            ((System.Windows.Window)(this)).Close();
        }

        private sealed class OpenTradeDisplayContext {
            public UserSession Session;
            public IObjectCollection<PortfolioManager.DatabaseModel.OpenTradeBaseObject> OpenTrades;

            internal System.Windows.Window CreateOpenTradeWindow() {
                return new NewReinvestmentWindow(this.Session, this.OpenTrades);
            }
        }

        private sealed class PayoutDisplayContext {
            public UserSession Session;
            public IObjectCollection<PortfolioManager.DatabaseModel.PayoutObject> Payouts;

            internal System.Windows.Window CreatePayoutWindow() {
                return new NewPayoutWindow(this.Session, this.Payouts);
            }
        }

        private sealed class OpenShareDisplayContext {
            public UserSession Session;
            public IPersistentObjectSet<PortfolioManager.DatabaseModel.OpenShareTradeObject> OpenShareTrades;

            internal System.Windows.Window CreateOpenShareWindow() {
                return new EditReinvestmentDialogWindow(this.Session, this.OpenShareTrades);
            }
        }

        private sealed class PayoutListDisplayContext {
            public UserSession ViewModel;
            public IPersistentObjectSet<PortfolioManager.DatabaseModel.PayoutObject> Payouts;

            internal System.Windows.Window CreatePayoutListWindow() {
                return new PayoutListWindow(this.ViewModel, this.Payouts);
            }
        }
    }
}

#pragma warning restore 1591
