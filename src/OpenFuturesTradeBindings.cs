using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using MoreLinq;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Trade.Entry.Common;
using PortfolioManager.Util.PropertyChangedLinker;
using System;
using Views;

public sealed class OpenFuturesTradeBindings
{
    /// <summary>
    /// Called before a trade is entered so the market starts at the user's default ordinary market.
    /// </summary>
    public static void SetDefaultMarket(IOpenFuturesTradeWindow This)
    {
        This.SelectedMarketObject = This.This.Session.UserObject.DefaultOrdinaryMarketObject;
    }

    public static void LinkFuturesTickFields(
        PropertyChangedLinks pcl,
        IOpenFuturesTradeWindow This)
    {
        // Tick size and value are pushed into every output formula, and only once those formulas
        // exist.
        pcl.SubscribeLazy(This.OpenFuturesTradeObject, _this=>_this.TickSize,
            () => (This.OutputFieldFormulas != null),
            delegate
            {
                This.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas(ResourceStrings.Lookup(-467519275),
                    This.OpenFuturesTradeObject.TickSize);
            }
        );

        pcl.SubscribeLazy(This.OpenFuturesTradeObject, _this=>_this.TickValue,
            () => (This.OutputFieldFormulas != null),
            delegate
            {
                This.OutputFieldFormulas.SetParameterInAllOutputFieldFormulas(ResourceStrings.Lookup(-467519291),
                    This.OpenFuturesTradeObject.TickValue);
            }
        );
    }

    public static void LinkTradeWindow(
        PropertyChangedLinks pcl,
        IOpenFuturesTradeWindow This)
    {
        // Each new non-null market gets a fresh ticker controller scoped to that market, so
        // tickers from another market are not offered.
        pcl.SubscribeLazy(This, _this => _this.SelectedMarketObject,
            delegate
            {
                return (ReferenceEquals(This.SelectedMarketObject, null) == false);
            },
            delegate
            {
                var TickerAsFuturesTickerController =
                        new TickerCollection<
                            FuturesTickerObject, TickerBaseObject>(
                                This.This.Session.GetSession(),
                                    false, This.SelectedMarketObject,
                                        TickerCache.CreateFuturesTicker);

                This.FuturesTickerAsTickerController =
                    TickerAsFuturesTickerController;
            }
        );

        // Choosing a ticker copies its tick value and size onto the trade; a null on the ticker
        // keeps the trade's current value, and non-futures tickers change nothing.
        pcl.SubscribeLazy(This.OpenTradeBaseObject, _this => _this.TickerBaseObject,
            () => (ReferenceEquals(This.OpenTradeBaseObject.TickerBaseObject, null) == false),
            delegate
            {
                var aFuturesTickerObject = This.OpenTradeBaseObject.TickerBaseObject as FuturesTickerObject;

                if (ReferenceEquals(aFuturesTickerObject, null) == false)
                {
                    if (aFuturesTickerObject.TickValue != null)
                    {
                        This.OpenFuturesTradeObject.TickValue = aFuturesTickerObject.TickValue.Value;
                    }

                    if (aFuturesTickerObject.TickSize != null)
                    {
                        This.OpenFuturesTradeObject.TickSize = aFuturesTickerObject.TickSize.Value;
                    }
                }
            }
        );
    }

    /// <summary>
    /// Runs when the user types a ticker not in the list; No leaves the event unhandled.
    /// </summary>
    public static void ConfirmAndApplyTicker(
        IOpenFuturesTradeWindow This, ProcessNewValueEventArgs e)
    {

        System.Windows.MessageBoxResult result =
                                DXMessageBox.Show (This.This, "Do You Want To Create a New FuturesTicker Object?", "New FuturesTicker", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);

                        if (result == System.Windows.MessageBoxResult.Yes)
                        {
                            // The new ticker is edited in a nested session so cancelling the
                            // dialog discards it.
                            var nestedSession = This.This.Session.GetSession().GetSettings();

                            var tickerHolder = new UserDataHolder(This.This.PortfolioManagerState.GetUserId(), nestedSession, false);

                            FuturesTickerEditWindow AddFuturesTickerObjectWindow;

                            DialogLauncher.TryShowDialog<FuturesTickerEditWindow>(
                                () =>
                                {
                                    var editWindow = new FuturesTickerEditWindow(This.This.PortfolioManagerState, tickerHolder.GetTickerCache().GetTickers(), e.DisplayText);

                                    if (ReferenceEquals(This.SelectedMarketObject, null) == false)
                                    {
                                        // The market must be brought into the nested unit of work
                                        // before it can be assigned to the new ticker.
                                        editWindow.FuturesTickerObject.MarketObject = nestedSession.CreateNestedUnitOfWork().GetNestedObject<MarketObject>(This.SelectedMarketObject);
                                    }

                                    return editWindow;
                                },
                                out AddFuturesTickerObjectWindow, This.This);

                            if (AddFuturesTickerObjectWindow != null && AddFuturesTickerObjectWindow.CancelClicked == false)
                            {
                                // The saved ticker is taken back into the parent session before it
                                // is placed in the controller's list and on the trade.
                                var NewTicker =
                                        nestedSession.CreateNestedUnitOfWork().
                                        GetParentObject<FuturesTickerObject>(AddFuturesTickerObjectWindow.FuturesTickerObject);

                                This.FuturesTickerAsTickerController.GetTickers().Add(NewTicker);

                                (This.OpenTradeBaseObject.TickerBaseObject) =  NewTicker;
                            }

                            // Set whether or not the dialog was cancelled, once the user has
                            // answered Yes.
                            e.Handled = true;
                        }
    }
}
