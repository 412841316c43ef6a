using System;
using System.Windows.Threading;
using PortfolioManager.Core;

namespace Views
{
    /// <summary>
    /// Asks the ticker manager's MetaStock import for the data directory (and whether to read its
    /// subdirectories), the market and the kind of tickers to make; the ticker manager reads the
    /// choice from the view model once the dialog is closed with OK.
    /// </summary>
    [ViewName("ImportMetastock")]
    public sealed partial class ImportMetastockWindow : TradingDialogs, ImportTickersFromMetastockDataDirectory
    {
        private readonly ImportMetastockViewModel viewModel;

        public ImportMetastockWindow(UserSession session, IDataSession dataSession)
        {
            viewModel = new ImportMetastockViewModel(this, session, dataSession);
            DataContext = GetViewModel();

            InitializeComponent();

            TickerTypeList.ItemsSource = Enum.GetValues(typeof(TickerType));
        }

        public ImportMetastockViewModel GetViewModel()
        {
            return viewModel;
        }

        public IMessageDialogService GetOwnerWindow()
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
