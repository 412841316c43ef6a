/*
 * Forex opening-trade window that combines the margin and open-trade window contracts. It adds an
 * OpenForexTradeObject and a settable collection of currency-pair tickers.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.UI.Window.Trade.Entry.Common
{
    public interface IOpenForexTradeWindow :
        IOpenMarginTradeWindow,
        IOpenTradeWindow
    {
        OpenForexTradeObject       OpenForexTradeObject { get; }
        TickerCollection<CurrencyPairTickerObject, TickerBaseObject>
                                    CurrencyPairTickerAsTickerController { get; set; }
    }
}
