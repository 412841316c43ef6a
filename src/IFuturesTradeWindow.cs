/*
 * Margin trade window that adds the futures-specific open and close trade objects.
 */
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.DatabaseModel;

public interface IFuturesTradeWindow : IMarginTradeWindow {
    CloseFuturesTradeObject CloseFuturesTradeObject { get; }
    OpenFuturesTradeObject OpenFuturesTradeObject { get; }
}
