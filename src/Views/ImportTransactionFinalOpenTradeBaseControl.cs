#pragma warning disable 1591

namespace Views {
    
    
    /// <summary>
    /// ImportTransactionFinalOpenTradeBaseControl
    /// </summary>
    public sealed class ImportTransactionFinalOpenTradeBaseControl : ObservableViewBase, PortfolioManager.UI.Window.ImportTransaction.Common.IFinalImportTradeBaseDetailViewControl, System.ComponentModel.INotifyPropertyChanged, System.Windows.Markup.IComponentConnector {
        private readonly PortfolioManager.Util.PropertyChangedLinker.PropertyChangedLinks _propertyChangedLinkage;
        
        private readonly TradeViewModel _currencyState;
        
        private readonly TradeStateHolder _userInterfaceState;
        
        private bool _contentLoaded;
        
        public static readonly System.Windows.DependencyProperty ImportOpenTradeProperty = System.Windows.DependencyProperty.Register("ImportOpenTradeBase", typeof(PortfolioManager.ImportTransaction.Core.TradeModel.Final.ImportOpenTradeBase), typeof(ImportTransactionFinalOpenTradeBaseControl), new System.Windows.FrameworkPropertyMetadata(new System.Windows.PropertyChangedCallback(ObservableViewBase.OnTradeChanged)));
        
        public PortfolioManager.ImportTransaction.Core.TradeModel.Final.ImportOpenTradeBase ImportOpenTradeBase {
            get {
                return ((PortfolioManager.ImportTransaction.Core.TradeModel.Final.ImportOpenTradeBase)(this.GetValue(ImportOpenTradeProperty)));
            }
            set {
                this.SetValue(ImportOpenTradeProperty, value);
            }
        }
        
        public PortfolioManager.ImportTransaction.Core.TradeModel.Final.ImportTradeBase ImportTradeBase {
            get {
                return this.ImportOpenTradeBase;
            }
        }
        
        public TradeViewModel CurrencyState {
            get {
                return this._currencyState;
            }
        }
        
        public TradeStateHolder UserInterfaceState {
            get {
                return this._userInterfaceState;
            }
        }
        
        public ImportTransactionFinalOpenTradeBaseControl() {
            this._propertyChangedLinkage = new PortfolioManager.Util.PropertyChangedLinker.PropertyChangedLinks(new System.Action<string>(this.RaisePropertyChanged));
            this._currencyState = new TradeViewModel();
            this._userInterfaceState = new TradeStateHolder();
            ImportTradeViewBinder.BindTradeBaseView(this._propertyChangedLinkage, this);
            this.InitializeComponent();
        }
        
        /// <summary>
        /// InitializePropertyDependencyTree
        /// </summary>
        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> targetDependency) {
            base.InitializePropertyDependencyTree(targetDependency);
            this.PropertyChangeDependsOn<PortfolioManager.ImportTransaction.Core.TradeModel.Final.ImportTradeBase, PortfolioManager.ImportTransaction.Core.TradeModel.Final.ImportOpenTradeBase>(targetDependency, () => this.ImportTradeBase, () => this.ImportOpenTradeBase);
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
                    "rttransactionfinalclosedpurchasedtradebase.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\Page\ImportTransactionPage\View\Final\ImportTransactionFinalClosedPurchasedTradeBase.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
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
