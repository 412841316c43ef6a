namespace Views {
    public sealed class SummaryPage : ObservableViewBase, System.Windows.Markup.IComponentConnector {
        private bool contentLoaded;
        
        public SummaryPage() {
            InitializeComponent();
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            this.contentLoaded = true;
            System.Uri resourceLocator = new System.Uri(ResourceStrings.Lookup(-467587869), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocator);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate CreateSummaryHandler(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this.contentLoaded = true;
        }
    }
}
