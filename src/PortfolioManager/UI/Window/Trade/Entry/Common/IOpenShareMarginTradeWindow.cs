/*
 * Share-margin opening-trade window that combines the margin and open-trade window contracts. It
 * adds its trade object and a settable collection of stock tickers.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.UI.Window.Trade.Entry.Common
{
    public interface IOpenShareMarginTradeWindow :
        IOpenMarginTradeWindow,
        IOpenTradeWindow
    {
        OpenShareMarginTradeObject OpenShareMarginTradeObject { get; }
        TickerCollection<StockTickerObject, TickerBaseObject>
                                    StockTickerAsTickerController { get; set; }
    }
}
