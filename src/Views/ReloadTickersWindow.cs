using System.Windows.Threading;
using PortfolioManager.Presenter.Ticker;
using PortfolioManager.View.Interface.Ticker;

namespace Views
{
    /// <summary>
    /// The ticker manager's reload dialog: which quote types of the selected tickers to clear. No
    /// file of the program lays it out, so it is the plain window, with its presenter as data
    /// context and no content; the presenter's OK and cancel close it.
    /// </summary>
    [ViewName("ReloadTickers")]
    public sealed class ReloadTickersWindow : TradingDialogs, ISelectTickerQuotesTypeView
    {
        private readonly SelectTickerQuotesTypeToDeletePresenter viewModel;

        public ReloadTickersWindow()
        {
            viewModel = new SelectTickerQuotesTypeToDeletePresenter(this);
            DataContext = GetViewModel();
        }

        public SelectTickerQuotesTypeToDeletePresenter GetViewModel()
        {
            return viewModel;
        }

        Dispatcher IViewHost2.Dispatcher => Dispatcher;

        void IViewHost2.Refresh()
        {
            Close();
        }
    }
}
