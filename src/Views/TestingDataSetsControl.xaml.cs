using System.Windows;
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula.Parameter;
using PortfolioManager.Presenter.Formula.Testing;

namespace Views
{
    [ViewName("TestingDataSets")]
    public sealed partial class TestingDataSetsControl : TradingDialogs, ITestingDataObserver, IReferenceDataListener, IView
    {
        /// <summary>
        /// The presenter receives this view as its observer and callback target, so it is created
        /// once per view and never replaced.
        /// </summary>
        private readonly TestingDataSetsPresenter _presenter;


        public TestingDataSetsControl(UserSession session)
        {
            InitializeComponent();
            _presenter = new TestingDataSetsPresenter(this, session);

            // The presenter must exist before DataContext is set, or bindings would resolve
            // against null.
            DataContext = GetPresenter();
        }

        public TestingDataSetsPresenter GetPresenter()
        {
            return _presenter;
        }

        private void TreeView1_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A selection that is not a TestingDataSetObject, or none, clears the presenter's
            // selection to null.
            GetPresenter().SelectedTestingDataSetObject = TreeView1.SelectedItem as TestingDataSetObject;
        }

        public bool TryGetSelectPresenter(out SelectDomainPresenter presenter)
        {
            // On false, presenter is set to null, so callers must check the result before using
            // it.
            if (DialogLauncher.TryShowDialog(() => new SelectDomainWindow(), out SelectDomainWindow tempWindow, this))
            {
                presenter = tempWindow.GetPresenter();
                return true;
            }

            presenter = null;
            return false;
        }

        public void ShowReportDataDialog(UserSession session, IObjectSet<TestingDataSetObject> dataSets, DomainEntryBase oPi)
        {
            DialogLauncher.ShowDialogSafely(() => new TestingDataSetWindow(session, dataSets, oPi), this);
        }


        public void OnDomainEntriesChanged(UserSession session, IPersistentObjectSet<TestingDataSetObject> source)
        {
            DialogLauncher.ShowDialogSafely(() => new TestingDataSetEditorWindow(session, source), this);
        }

        Dispatcher IView.Dispatcher
        {
            get { return Dispatcher; }
        }

        /// <summary>
        /// Refresh closes this dialog instead of redrawing it.
        /// </summary>
        void IView.Refresh()
        {
            Close();
        }
    }
}
