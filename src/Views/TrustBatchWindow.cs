#pragma warning disable 1591

namespace Views {
    
    
    /// <summary>
    /// TrustBatchWindow
    /// </summary>
    public sealed class TrustBatchWindow : TradingDialogs, IFrameworkHost, IReferenceDataListener, IView, System.Windows.Markup.IComponentConnector {
        private readonly AnnualTaxStatementViewModel _trustDistribution;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// TrustBatchWindow Constructor
        /// </summary>
        public TrustBatchWindow(UserSession session, System.Collections.Generic.IEnumerable<IPersistentObjectSet<PortfolioManager.DatabaseModel.TrustDistributionObject>> trustDistributionObjects) {
            this.InitializeComponent();
            this._trustDistribution = new AnnualTaxStatementViewModel(this, session, trustDistributionObjects);
            this.DataContext = this.GetTrustDistributionView();
        }
        
        /// <summary>
        /// GetTrustDistributionView
        /// </summary>
        public AnnualTaxStatementViewModel GetTrustDistributionView() {
            return this._trustDistribution;
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/PortfolioManager.application.relase;component/page/importtransactionpage/view/final/impo" +
                    "rttransactionfinaltrustdistributionobject.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\Page\ImportTransactionPage\View\Final\ImportTransactionFinalTrustDistributionObject.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        void IView.Refresh() {
            ((System.Windows.Window)(this)).Close();
        }
        
        System.Windows.Threading.Dispatcher IView.Dispatcher {
            get {
                return base.Dispatcher;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
