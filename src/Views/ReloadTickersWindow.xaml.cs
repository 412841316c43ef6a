using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.Presenter.Ticker;
using PortfolioManager.View.Interface.Ticker;

namespace Views
{
    /// <summary>
    /// Asks which kinds of stored quotes to clear before the selected tickers are reloaded; the
    /// ticker manager reads the choice from the presenter once the dialog is closed with OK.
    /// </summary>
    [ViewName("ReloadTickers")]
    public sealed partial class ReloadTickersWindow : TradingDialogs, ISelectTickerQuotesTypeView
    {
        private readonly SelectTickerQuotesTypeToDeletePresenter presenter;

        public ReloadTickersWindow()
        {
            presenter = new SelectTickerQuotesTypeToDeletePresenter(this);
            DataContext = GetViewModel();

            InitializeComponent();

            QuoteTypesList.ItemsSource = Enum.GetValues(typeof(TickerQuotesType));
        }

        public SelectTickerQuotesTypeToDeletePresenter GetViewModel()
        {
            return presenter;
        }

        private void QuoteTypesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            presenter.SelectedTickerQuotesTypes = QuoteTypesList.SelectedItems.Cast<TickerQuotesType>().ToList();
        }

        Dispatcher IView.Dispatcher => Dispatcher;

        /// <summary>
        /// The presenter's OK and Cancel close the dialog through Refresh.
        /// </summary>
        void IView.Refresh()
        {
            Close();
        }
    }
}
