using System.Windows.Threading;

namespace Views
{
    /// <summary>
    /// The ticker manager's MetaStock import dialog: the ticker type, market and data folder to
    /// import tickers from. No file of the program lays it out, so it is the plain window, with its
    /// view model as data context and no content.
    /// </summary>
    [ViewName("ImportMetastock")]
    public sealed class ImportMetastockWindow : TradingDialogs, ImportTickersFromMetastockDataDirectory
    {
        private readonly ImportTickersViewModel2 viewModel;

        public ImportMetastockWindow(UserSession session, IDataSession dataSession)
        {
            viewModel = new ImportTickersViewModel2(this, session, dataSession);
            DataContext = GetViewModel();
        }

        public ImportTickersViewModel2 GetViewModel()
        {
            return viewModel;
        }

        public IMessageDialogService GetOwnerWindow()
        {
            return GetDialogService();
        }

        Dispatcher IViewHost2.Dispatcher => Dispatcher;

        void IViewHost2.Refresh()
        {
            Close();
        }
    }
}
