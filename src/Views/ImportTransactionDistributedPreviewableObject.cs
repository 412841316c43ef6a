#pragma warning disable 1591

namespace Views {
    
    
    /// <summary>
    /// ImportTransactionDistributedPreviewableObject
    /// </summary>
    public sealed class ImportTransactionDistributedPreviewableObject : ObservableViewBase, System.Windows.Markup.IComponentConnector {
        private bool _contentLoaded;
        
        /// <summary>
        /// TradingNote
        /// </summary>
        public static readonly System.Windows.DependencyProperty TradingNoteProperty = System.Windows.DependencyProperty.Register(global::ResourceStrings.Lookup(-467583900), typeof(PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate.TradingNote), typeof(ImportTransactionDistributedPreviewableObject));
        
        /// <summary>
        /// TradingNote
        /// </summary>
        public PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate.TradingNote TradingNote {
            get {
                return ((PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate.TradingNote)(this.GetValue(TradingNoteProperty)));
            }
            set {
                this.SetValue(TradingNoteProperty, value);
            }
        }
        
        public ImportTransactionDistributedPreviewableObject() {
            this.InitializeComponent();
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
            System.Uri resourceLocater = new System.Uri("/PortfolioManager.application.relase;component/page/importtransactionpage/view/previewab" +
                    "le/importtransactiondistributedpreviewableobject.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\..\Page\ImportTransactionPage\View\Previewable\ImportTransactionDistributedPreviewableObject.xaml"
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
