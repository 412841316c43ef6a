namespace Views
{
    using PortfolioManager.Presenter.Formula.Testing;
    using System.Windows;

    #line hidden

    [ViewName("SelectDomain")]
    public sealed class SelectDomainWindow : LoggedDxWindow, ISelectDomainView, IDispatcherHost, System.Windows.Markup.IComponentConnector
    {
        private readonly SelectDomainPresenter presenter;
        private bool contentLoaded;

        public SelectDomainWindow()
        {
            InitializeComponent();

            this.presenter = new SelectDomainPresenter(this);
            this.DataContext = this.GetPresenter();
        }

        public SelectDomainPresenter GetPresenter()
        {
            return this.presenter;
        }

        public IMessageDialogService GetWindow()
        {
            return GetDialogService();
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
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467538514), System.UriKind.Relative);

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

        System.Windows.Threading.Dispatcher IDispatcherHost.Dispatcher { get => this.Dispatcher; }

        void IDispatcherHost.CloseWindow()
        {
            this.Close();
        }
    }
}
