/*
 * Open trade window that exposes its margin trade base object.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Entry.Common;

public interface IOpenMarginTradeWindow : IOpenTradeWindow {
    OpenMarginTradeBaseObject OpenMarginTradeBaseObject { get; }
}
