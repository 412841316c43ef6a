namespace Views
{
    public sealed class AsyncResultView : ObservableViewBase, System.Windows.Markup.IComponentConnector
    {
        private bool _contentLoaded;

        public AsyncResultView()
        {
            this.InitializeComponent();
        }

        /// Result Dependency Property
        public static readonly System.Windows.DependencyProperty ResultProperty =
                System.Windows.DependencyProperty.Register(ResourceStrings.Lookup(-467476665), typeof(Result<object>), typeof(AsyncResultView));

        public Result<object> Result {
            get
            {
                return ((Result<object>)(this.GetValue(ResultProperty)));
            }
            set
            {
                this.SetValue(ResultProperty, value);
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467583079), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// Connect
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
    }

    [ViewName("ImportTickerSymbolsFromMetastockData")]
    public sealed class ImportTickerSymbolsFromMetastockData : TradingDialogs, IImportTickersFromMetastockDataDirectoryDialogView, IReferenceDataListener, IView, System.Windows.Markup.IComponentConnector
    {
        private readonly ImportTickersViewModel _presenter;
        private bool _contentLoaded;

        // A constructor for the view
        public ImportTickerSymbolsFromMetastockData(UserSession session, IDataSession dataSession)
        {
            this.InitializeComponent();	// Initialize the component
            this._presenter = new ImportTickersViewModel(this, session, dataSession);	// Assign the presenter
            this.DataContext = this.GetPresenter();		// Assign the presenter as the data context
        }

        public ImportTickersViewModel GetPresenter()
        {
            return this._presenter;
        }

        public void CloseDialog()
        {
            Close();
        }

        public IMessageDialogService GetWindow()
        {
            return GetDialogService();
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467652869), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// _CreateDelegate
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate CreateHandlerDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        /// <summary>
        /// Connect
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        System.Windows.Threading.Dispatcher IView.Dispatcher
        {
            get
            {
                return base.Dispatcher;
            }
        }

        void IView.Refresh()
        {
            this.Close();
        }
    }

    public sealed class TextEditWindow : ObservableViewBase, System.Windows.Markup.IComponentConnector
    {
        private bool _contentLoaded;

        public TextEditWindow()
        {
            this.InitializeComponent();
        }

        #region DEPENDENCY_PROPERTY_FIELDS
        public static readonly System.Windows.DependencyProperty IsPrintingModeProperty =
            System.Windows.DependencyProperty.Register(ResourceStrings.Lookup(-467596008), typeof(bool), typeof(TextEditWindow), new System.Windows.PropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty TextEditStyleProperty =
            System.Windows.DependencyProperty.Register(ResourceStrings.Lookup(-467595987), typeof(System.Windows.Style), typeof(TextEditWindow));
        public static readonly System.Windows.DependencyProperty IntegerValueProperty =
            System.Windows.DependencyProperty.Register(ResourceStrings.Lookup(-467584590), typeof(object), typeof(TextEditWindow));
        #endregion

        #region DEPENDENCY_PROPERTIES
        public bool IsPrintingMode
        {
            get { return (bool)GetValue(IsPrintingModeProperty); }
            set { SetValue(IsPrintingModeProperty, value); }
        }

        public System.Windows.Style TextEditStyle
        {
            get { return (System.Windows.Style)GetValue(TextEditStyleProperty); }
            set { SetValue(TextEditStyleProperty, value); }
        }

        public object IntegerValue
        {
            get { return GetValue(IntegerValueProperty); }
            set { SetValue(IntegerValueProperty, value); }
        }
        #endregion

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467598496), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// Connect
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }
    }

    public sealed class PreservedTradeGroupSelector : TradeGroupSelector
    {
        private static readonly BindingPreserver Preserver;

        static PreservedTradeGroupSelector()
        {
            Preserver = new BindingPreserver(
                typeof(PreservedTradeGroupSelector),
                TradeGroupSelector.TradeGroupObjectsProperty,
                new System.Windows.DependencyProperty[]
                {
                    TradeGroupSelector.IntermediateSelectedTradeGroupObjectsProperty,
                    TradeGroupSelector.SelectedTradeGroupObjectsProperty
                });
        }
    }
}
