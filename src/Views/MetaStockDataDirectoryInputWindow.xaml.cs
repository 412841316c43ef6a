using System.Windows.Threading;

namespace Views
{
    /// <summary>
    /// Asks for the MetaStock data directory (and whether to read its subdirectories) and the market
    /// whose symbols a watch list takes from it; the watch-list windows read the choice from the
    /// presenter once the dialog is closed with OK.
    /// </summary>
    [ViewName("MetaStockDataDirectoryInput")]
    public sealed partial class MetaStockDataDirectoryInputWindow : TradingDialogs, IImportTickersFromMetastockDataDirectoryDialogView
    {
        private readonly ImportTickersViewModel presenter;

        public MetaStockDataDirectoryInputWindow(UserSession session, IDataSession dataSession)
        {
            presenter = new ImportTickersViewModel(this, session, dataSession);
            DataContext = GetPresenter();

            InitializeComponent();
        }

        public ImportTickersViewModel GetPresenter()
        {
            return presenter;
        }

        public void CloseDialog()
        {
            Close();
        }

        public IMessageDialogService GetWindow()
        {
            return GetDialogService();
        }

        Dispatcher IView.Dispatcher => Dispatcher;

        void IView.Refresh()
        {
            Close();
        }
    }
}
