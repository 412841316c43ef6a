/*
 * Share opening-trade window. Unlike the margin variants it extends only IOpenTradeWindow, adding
 * the share trade object and a stock ticker collection.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.UI.Window.Trade.Entry.Common
{
    public interface IOpenShareTradeWindow :
        IOpenTradeWindow
    {
        OpenShareTradeObject        OpenShareTradeObject { get; }
        TickerCollection<StockTickerObject, TickerBaseObject>
                                    StockTickerAsTickerController { get; set; }
    }
}
