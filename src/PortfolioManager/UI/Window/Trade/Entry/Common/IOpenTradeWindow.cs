/*
 * Base contract for opening-trade windows. It adds to ITradeWindow the business-model state, the
 * open trade object, a settable selected market and a read-only binding list of tickers.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.UI.Window.Trade.Entry.Common
{
    public interface IOpenTradeWindow :
        ITradeWindow
    {
        IBusinessModelState                  BusinessModelState { get; }
        OpenTradeBaseObject                OpenTradeBaseObject { get; }
        MarketObject                        SelectedMarketObject { get; set; }
        ReadOnlyCustomBindingList<TickerBaseObject> TickerBaseObjects { get; }
    }
}
