using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util.PropertyChangedLinker;
using System.Windows;
using Views;

/// <summary>
/// The share margin trade windows' market and ticker editors, as OpenShareTradeWindowHelper does
/// them for the share trade windows: the ticker list follows the selected market, the market
/// starts at the user's default ordinary market, and a typed ticker not in the list can be created.
/// </summary>
public static class EditorHelper
{
    public static void LinkEditorProperties(PropertyChangedLinks propertyChangedLinks, IOpenShareMarginTradeWindow window)
    {
        // The ticker list is rebuilt only when a non-null market is selected, scoped to it.
        propertyChangedLinks.SubscribeLazy(window, x => x.SelectedMarketObject, () => window.SelectedMarketObject != null, delegate
        {
            IDataSession session = window.This.Session.GetSession();
            window.StockTickerAsTickerController = new TickerCollection<StockTickerObject, TickerBaseObject>(session, false, window.SelectedMarketObject, TickerCache.CreateStockTicker);
        });
    }

    /// <summary>
    /// Overwrites any market already selected with the user's default ordinary market.
    /// </summary>
    public static void InitializeEditors(IOpenShareMarginTradeWindow window)
    {
        window.SelectedMarketObject = window.This.Session.UserObject.DefaultOrdinaryMarketObject;
    }

    /// <summary>
    /// Runs when a typed ticker is not in the list: on Yes a new stock ticker is created in a
    /// nested session (on the selected market), added to the list and put on the trade.
    /// </summary>
    public static void ProcessNewEditorValue(IOpenShareMarginTradeWindow window, ProcessNewValueEventArgs e)
    {
        if (DXMessageBox.Show(window.This, ResourceStrings.Lookup(-467649267), ResourceStrings.Lookup(-467651889), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
        {
            INestedSession nestedSession = window.This.Session.GetSession().GetSettings();
            UserDataHolder userDataHolder = new UserDataHolder(window.This.PortfolioManagerState.GetUserId(), nestedSession, false);

            StockTickerWindow tickerWindow;
            DialogLauncher.TryShowDialog<StockTickerWindow>(() =>
            {
                StockTickerWindow newTickerWindow = new StockTickerWindow(window.This.PortfolioManagerState, userDataHolder.GetTickerCache().GetTickers(), e.DisplayText);
                if (window.SelectedMarketObject != null)
                {
                    newTickerWindow.StockTickerObject.MarketObject = nestedSession.CreateNestedUnitOfWork().GetNestedObject(window.SelectedMarketObject);
                }
                return newTickerWindow;
            }, out tickerWindow, window.This);

            if (tickerWindow != null && !tickerWindow.CancelClicked)
            {
                StockTickerObject stockTickerObject = nestedSession.CreateNestedUnitOfWork().GetParentObject<StockTickerObject>(tickerWindow.StockTickerObject);
                window.StockTickerAsTickerController.GetTickers().Add(stockTickerObject);
                window.OpenTradeBaseObject.TickerBaseObject = stockTickerObject;
            }

            e.Handled = true;
        }
    }
}
