/*
 * Close trade window exposing the share open and close trade objects.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Entry.Common;

public interface IShareTradeWindow : ICloseTradeWindow {
    CloseShareTradeObject CloseShareTradeObject { get; }
    OpenShareTradeObject OpenShareTradeObject { get; }
}
