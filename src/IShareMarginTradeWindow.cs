/*
 * Margin trade window adding the share-specific open and close margin trade objects.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Entry.Common;

public interface IShareMarginTradeWindow : IMarginTradeWindow {
    CloseShareMarginTradeObject CloseShareMarginTradeObject { get; }
    OpenShareMarginTradeObject OpenShareMarginTradeObject { get; }
}
