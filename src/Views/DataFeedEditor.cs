#pragma warning disable 1591

namespace Views {
    
    
    /// <summary>
    /// DataFeedEditor
    /// </summary>
    [ViewName("EditDataFeed")]
    public sealed class DataFeedEditor : TradingDialogs, IPluginSettingsConsumer, IReferenceDataListener, IView, System.Windows.Markup.IComponentConnector {
        
        private readonly PortfolioManager.Presenter.DataFeed.EditDataFeedPresenter _presenter;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// DataFeedEditor Constructor
        /// </summary>
        public DataFeedEditor(UserSession session, DataFeedManager dataFeedManager, PortfolioManager.Controller.ActiveDataFeed activeDataFeed) {
            this.InitializeComponent();
            this._presenter = new PortfolioManager.Presenter.DataFeed.EditDataFeedPresenter(this, session, dataFeedManager, activeDataFeed);
            this.DataContext = this.GetPresenter();
        }
        
        public PortfolioManager.Presenter.DataFeed.EditDataFeedPresenter GetPresenter() {
            return this._presenter;
        }
        
        public void OnObjectSettingsChanged(PortfolioManager.ObjectSetting.IObjectSettings objectSettings) {
            DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(() => new ObjectSettingsDialog(objectSettings)), this);
        }
        
        public void OnPluginSettingsChanged(PortfolioManager.DataFeed.Core.Plugin.Setting.ICustomPluginSettings pluginSettings) {
            pluginSettings.ShowDialog();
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
            System.Uri resourceLocater = new System.Uri("/PortfolioManager.application.relase;component/datafeed.fidelity.controls/editdatafeedc" +
                    "ontrol.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\DataFeed.Fidelity.Controls\EditDataFeedControl.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
        
        System.Windows.Threading.Dispatcher IView.Dispatcher {
            get {
                return base.Dispatcher;
            }
        }
        
        void IView.Refresh() {
            ((System.Windows.Window)(this)).Close();
        }
    }
}

#pragma warning restore 1591
