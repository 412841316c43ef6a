namespace Views
{
    [ViewName("Alerts")]
    public sealed class AlertsView : TradingDialogs, IAlertObserver, IReferenceDataListener, IView, System.Windows.Markup.IComponentConnector
    {
        private readonly PortfolioManager.Presenter.Alert.AlertsPresenter _presenter;
        private bool _contentLoaded;

        public AlertsView(UserSession session)
        {
            this.InitializeComponent();
            this._presenter = new PortfolioManager.Presenter.Alert.AlertsPresenter(this, session);
            this.DataContext = this.GetPresenter();
        }

        public PortfolioManager.Presenter.Alert.AlertsPresenter GetPresenter() => this._presenter;

        private sealed class ErrorDialogContext
        {
            public PortfolioManager.Util.Errors errors;
            internal System.Windows.Window CreateErrorWindow() => new ErrorsWindow(this.errors);
        }

        private sealed class ItemsDialogContext
        {
            public System.Collections.Generic.IEnumerable<ImportedFormula> items;
            internal System.Windows.Window CreateItemsWindow() => new StatusMessagesWindow(this.items);
        }

        private sealed class AlertDialogContext
        {
            public UserSession owner;
            public IObjectCollection<PortfolioManager.DatabaseModel.AlertObject> alerts;
            internal System.Windows.Window CreateDialogWindow() => new AlertWindow(this.owner, this.alerts);
        }

        private sealed class AlertListContext
        {
            public UserSession owner;
            public IPersistentObjectSet<PortfolioManager.DatabaseModel.AlertObject> alerts;
            internal System.Windows.Window CreateListWindow() => new EditAlertWindow(this.owner, this.alerts);
        }

        private sealed class AlertRecordContext
        {
            public UserSession parent;
            public PortfolioManager.Core.TypeSafeObjectID<PortfolioManager.DatabaseModel.AlertObject> alertId;
            internal System.Windows.Window CreateRecordWindow() => new ObjectTreeWindow(this.parent, this.alertId);
        }

        public void OnAlertsAdded(UserSession session, IObjectCollection<PortfolioManager.DatabaseModel.AlertObject> alerts)
        {
            var context = new AlertDialogContext();
            context.owner = session;
            context.alerts = alerts;
            DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(context.CreateDialogWindow), this);
        }

        public void OnAlertsChanged(UserSession session, IPersistentObjectSet<PortfolioManager.DatabaseModel.AlertObject> alerts)
        {
            var context = new AlertListContext();
            context.owner = session;
            context.alerts = alerts;
            DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(context.CreateListWindow), this);
        }

        public void OnAlertDeleted(UserSession session, PortfolioManager.Core.TypeSafeObjectID<PortfolioManager.DatabaseModel.AlertObject> alertId)
        {
            var context = new AlertRecordContext();
            context.parent = session;
            context.alertId = alertId;
            DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(context.CreateRecordWindow), this);
        }

        public void ReportErrors(PortfolioManager.Util.Errors errors)
        {
            System.Func<System.Windows.Window> factory;
            var context = new ErrorDialogContext();
            context.errors = errors;
            factory = new System.Func<System.Windows.Window>(context.CreateErrorWindow);
            DialogLauncher.ShowDialogSafely(factory, this);
        }

        public void ProcessItems(System.Collections.Generic.IEnumerable<ImportedFormula> items)
        {
            var context = new ItemsDialogContext();
            context.items = items;
            DialogLauncher.ShowDialogSafely(new System.Func<System.Windows.Window>(context.CreateItemsWindow), this);
        }

        public bool TryParseField(string title, string fileName, out string output)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();

            saveFileDialog.Title = title;
            saveFileDialog.Filter = ResourceStrings.Lookup(-467534801);
            saveFileDialog.FileName = fileName;
            saveFileDialog.DefaultExt = ResourceStrings.Lookup(-467436268);

            System.Nullable<bool> dialogResult;

            dialogResult = saveFileDialog.ShowDialog();

            if (dialogResult.GetValueOrDefault() == true && dialogResult.HasValue)
            {
                output = saveFileDialog.FileName;
                return true;
            }
            output = null;
            return false;
        }

        public bool TryParseValue(string title, out string output)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();

            openFileDialog.Title = title;
            openFileDialog.Filter = ResourceStrings.Lookup(-467534801);

            System.Nullable<bool> dialogResult;

            dialogResult = openFileDialog.ShowDialog();

            if (dialogResult.GetValueOrDefault() == true && dialogResult.HasValue)
            {
                output = openFileDialog.FileName;
                return true;
            }
            output = null;
            return false;
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }

            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467534798), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// _CreateDelegate
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate CreateHandlerDelegate(System.Type delegateType, string handler) {
            System.Delegate t;
            t = System.Delegate.CreateDelegate(delegateType, this, handler);
            return t;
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
}
