/*
 * Static helpers for an open share trade window. They set and list its markets, rebuild the stock
 * ticker collection when a market is chosen, and, after the user confirms, open a ticker dialog
 * for the typed text. The dialog works in a nested session with its own user data holder. On
 * success, the new ticker is fetched through GetParentObject on a nested unit of work, then added
 * to the window's ticker list and set on the trade.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpo;
using PortfolioManager.Collection;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Resource;
using PortfolioManager.Resource.FilterSorting;
using PortfolioManager.Session;
using PortfolioManager.UI.Window.Trade.Common;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.UI.Window.Trade.Entry.Common.Tax;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using System;
using System.Linq;
using System.Windows;
using Views;

public sealed class OpenShareTradeWindowHelper
{
    public static void SetDefaultMarket(IOpenShareTradeWindow window)
    {
        window.SelectedMarketObject = window.This.Session.UserObject.DefaultOrdinaryMarketObject;
    }

    /// <summary>
    /// The ordinary (stock) markets of the session's market catalog, as the other trade windows
    /// list them.
    /// </summary>
    public static ReadOnlyCustomBindingList<MarketObject> GetMarketList(IOpenShareTradeWindow window)
    {
        return window.This.Session.GetMarketCatalog().OrdinaryMarketObjects;
    }

    public static void LinkSelectedMarket(PropertyChangedLinks propertyChangedLinks, IOpenShareTradeWindow window)
    {
        // The update is tied to SelectedMarketObject and guarded so it runs only while a market is
        // selected. Each run replaces the ticker controller with a new collection for that market
        // from the window's data session.
        propertyChangedLinks.SubscribeLazy(window, x => x.SelectedMarketObject, () => window.SelectedMarketObject != null, delegate
        {
            IDataSession session = window.This.Session.GetSession();
            window.StockTickerAsTickerController = new TickerCollection<StockTickerObject, TickerBaseObject>(session, false, window.SelectedMarketObject, TickerCache.CreateStockTicker);
        });
    }

    public static void ConfirmStockTickerChange(IOpenShareTradeWindow window, ProcessNewValueEventArgs e)
    {
        // Nothing happens on No. The event stays unhandled and no dialog opens.
        if (DXMessageBox.Show(window.This, ResourceStrings.Lookup(-467649267), ResourceStrings.Lookup(-467651889), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
        {
            INestedSession nestedSession = window.This.Session.GetSession().GetSettings();
            // This holder works on the nested session and supplies the ticker list that the dialog
            // receives with the typed display text.
            UserDataHolder userDataHolder = new UserDataHolder(window.This.PortfolioManagerState.GetUserId(), nestedSession, false);

            StockTickerWindow tickerWindow;

            DialogLauncher.TryShowDialog<StockTickerWindow>(() =>
            {
                StockTickerWindow newTickerWindow = new StockTickerWindow(window.This.PortfolioManagerState, userDataHolder.GetTickerCache().GetTickers(), e.DisplayText);

                // If no market is selected, the dialog's ticker keeps the market it was created
                // with.
                if (window.SelectedMarketObject != null)
                {
                    MarketObject marketObject = nestedSession.CreateNestedUnitOfWork().GetNestedObject(window.SelectedMarketObject);
                    newTickerWindow.StockTickerObject.MarketObject = marketObject;
                }

                return newTickerWindow;
            }, out tickerWindow, window.This);

            // If no window comes back or the user cancelled, the trade's ticker and the ticker
            // list are left unchanged.
            if (tickerWindow != null && !tickerWindow.CancelClicked)
            {
                StockTickerObject stockTickerObject = nestedSession.CreateNestedUnitOfWork().GetParentObject<StockTickerObject>(tickerWindow.StockTickerObject);

                // The ticker is added to the list before it is assigned, so the trade's new ticker
                // is among the list's tickers.
                window.StockTickerAsTickerController.GetTickers().Add(stockTickerObject);

                window.OpenTradeBaseObject.TickerBaseObject = stockTickerObject;
            }

            // After a Yes, the event is marked handled whether or not a ticker was saved.
            e.Handled = true;
        }
    }
}
