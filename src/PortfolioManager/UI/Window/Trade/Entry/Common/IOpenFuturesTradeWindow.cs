/*
 * Futures opening-trade window that combines the margin and open-trade window contracts. It adds
 * an OpenFuturesTradeObject and a settable collection of futures tickers.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.UI.Window.Trade.Entry.Common
{
    public interface IOpenFuturesTradeWindow :
        IOpenMarginTradeWindow,
        IOpenTradeWindow
    {
        OpenFuturesTradeObject OpenFuturesTradeObject { get; }
        TickerCollection<FuturesTickerObject, TickerBaseObject>
                                FuturesTickerAsTickerController { get; set; }
    }
}
