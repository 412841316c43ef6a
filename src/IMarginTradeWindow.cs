/*
 * Close trade window that also exposes the margin open and close trade base objects.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Entry.Common;

public interface IMarginTradeWindow : ICloseTradeWindow {
    CloseMarginTradeBaseObject CloseMarginTradeBaseObject { get; }
    OpenMarginTradeBaseObject OpenMarginTradeBaseObject { get; }
}
