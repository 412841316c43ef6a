/*
 * A window that creates a TradeGroupUnionParameterEditor for the given session and parameter
 * collection, passing itself as the editor's view, and binds to that editor. Through IView it
 * exposes its Dispatcher, and a Refresh request closes it.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;

    [ViewName("NewTradeGroupUnionParameter")]
    public sealed partial class NewTradeGroupUnionParameterWindow : Views.ParameterWindowBase, IParameterEditor, IParameterEditorHost, IReferenceDataListener, IView
    {
        private readonly TradeGroupUnionParameterEditor _ViewModel;
        public NewTradeGroupUnionParameterWindow(UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        {
            InitializeComponent();
            // The editor is created after InitializeComponent and assigned as DataContext
            // afterwards, so bindings resolve against a fully built editor.
            this._ViewModel = new TradeGroupUnionParameterEditor(this, session, parameters);
            base.DataContext = this.GetViewModel();
        }

        public TradeGroupUnionParameterEditor GetViewModel()
        {
            var @this = this;
            return @this._ViewModel;
        }

        Dispatcher IView.Dispatcher { get { return this.Dispatcher; } }

        void IView.Refresh()
        {
            // Refresh closes the window instead of redrawing it.
            this.Close();
        }
    }
