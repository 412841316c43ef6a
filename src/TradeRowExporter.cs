/*
 * Fills every dictionary in a sequence of rows with one trade's values, under keys looked up from
 * ResourceStrings by numeric ID. There are three entry points: one for open-trade database
 * objects, one for close-trade objects paired with their open trade and sell quantities, and one
 * for business-model trades with a buy/sell flag. Each entry point dispatches on the trade's
 * runtime type to a share, share-margin, futures or forex writer. Each writer writes the currency
 * rate, then common fields, then margin fields for margin types, then type-specific extras. The
 * rows sequence is enumerated again by every step, so each step must see the same dictionaries.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.BusinessModel.UserSellQuantity;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Views;

/// <summary>
/// Holds only static writers and no state, so calls on different row sets do not interfere.
/// </summary>
public sealed class TradeRowExporter
{
    /// <summary>
    /// Checks the type with is-tests in order and casts to the matching writer. Any other type
    /// throws an Exception whose formatted message includes the runtime type. A null trade fails
    /// every is-test, so trade.GetType() in the else branch throws NullReferenceException instead.
    /// </summary>
    public static void WriteOpenTrade(OpenTradeBaseObject trade, IEnumerable<IDictionary<string, object>> rows)
    {
        if (trade is OpenShareTradeObject)
            WriteOpenShareTrade((OpenShareTradeObject)trade, rows);
        else if (trade is OpenShareMarginTradeObject)
            WriteOpenShareMarginTrade((OpenShareMarginTradeObject)trade, rows);
        else if (trade is OpenFuturesTradeObject)
            WriteOpenFuturesTrade((OpenFuturesTradeObject)trade, rows);
        else if (trade is OpenForexTradeObject)
            WriteOpenForexTrade((OpenForexTradeObject)trade, rows);
        else
            throw new Exception(string.Format(ResourceStrings.Lookup(-467423980), ResourceStrings.Lookup(-467426781), trade.GetType()));
    }

    /// <summary>
    /// Plain share trades get the common fields and nothing else.
    /// </summary>
    private static void WriteOpenShareTrade(OpenShareTradeObject trade, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteOpenCommonFields(trade, rows);
    }

    private static void WriteOpenShareMarginTrade(OpenShareMarginTradeObject trade, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteOpenCommonFields(trade, rows);
        WriteOpenMarginFields(trade, rows);
    }

    /// <summary>
    /// Futures rows get common fields, then margin fields, then tick size and tick value. None of
    /// these steps write each other's keys, so their order only affects when an exception would
    /// stop the writing.
    /// </summary>
    private static void WriteOpenFuturesTrade(OpenFuturesTradeObject trade, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteOpenCommonFields(trade, rows);
        WriteOpenMarginFields(trade, rows);
        foreach (IDictionary<string, object> row in rows)
        {
            row[ResourceStrings.Lookup(-467519275)] = trade.TickSize;
            row[ResourceStrings.Lookup(-467519291)] = trade.TickValue;
        }
    }

    private static void WriteOpenForexTrade(OpenForexTradeObject trade, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteOpenCommonFields(trade, rows);
        WriteOpenMarginFields(trade, rows);
        foreach (IDictionary<string, object> row in rows)
            row[ResourceStrings.Lookup(-467518194)] = trade.LotSize;
    }

    /// <summary>
    /// Writes the same LeverageOrMarginPerContract value under both margin keys whatever
    /// IsFixedMargin is, which differs from how WriteMarginFields splits them.
    /// </summary>
    private static void WriteOpenMarginFields(OpenMarginTradeBaseObject trade, IEnumerable<IDictionary<string, object>> rows)
    {
        foreach (IDictionary<string, object> row in rows)
        {
            row[ResourceStrings.Lookup(-467518184)] = trade.IsFixedMargin;
            row[ResourceStrings.Lookup(-467529297)] = trade.LeverageOrMarginPerContract;
            row[ResourceStrings.Lookup(-467529282)] = trade.LeverageOrMarginPerContract;
        }
    }

    /// <summary>
    /// The currency rate is written by CurrencyRateWriter over the whole sequence before the
    /// per-row loop starts.
    /// </summary>
    private static void WriteOpenCommonFields(OpenTradeBaseObject trade, IEnumerable<IDictionary<string, object>> rows)
    {
        CurrencyRateWriter.WriteRate(trade.CurrencyConversionRateObject, rows);
        foreach (IDictionary<string, object> row in rows)
        {
            row[ResourceStrings.Lookup(-467431876)] = trade.InstrumentType;
            row[ResourceStrings.Lookup(-467520794)] = trade.PositionType;
            // The third argument is the result of SingletonHolder.GetInstance() cast to the
            // column's type. If that object is not convertible to TypeSafeObjectID<MarketObject>,
            // TickerKey or TypeSafeObjectID<AccountObject>, the cast throws InvalidCastException
            // before the key is written.
            row[ResourceStrings.Lookup(-467529654)] = ChainExtensions.SelectOrFallback(trade.TickerBaseObject, ticker => ticker.MarketObject.TypeSafeMarketObjectID, (TypeSafeObjectID<MarketObject>)SingletonHolder.GetInstance());
            row[ResourceStrings.Lookup(-467529659)] = ChainExtensions.SelectOrFallback(trade.TickerBaseObject, ticker => ticker.TickerKey, (TickerKey)SingletonHolder.GetInstance());
            row[ResourceStrings.Lookup(-467529643)] = ChainExtensions.SelectOrFallback(trade.AccountObject, account => account.TypeSafeAccountObjectID, (TypeSafeObjectID<AccountObject>)SingletonHolder.GetInstance());
            // ToArray stores a snapshot of the group IDs, so later changes to TradeGroupObjects do
            // not alter the row. A trade with no groups gets an empty array.
            row[ResourceStrings.Lookup(-467529627)] = Enumerable.Select(trade.TradeGroupObjects, group => group.TypeSafeTradeGroupObjectID).ToArray();
            row[ResourceStrings.Lookup(-467423990)] = trade.TransactionDateTime;
            // Price, quantity, stop loss and target all come from CurrentOpenTradeQuantityObject,
            // not from the trade itself.
            row[ResourceStrings.Lookup(-467425653)] = trade.CurrentOpenTradeQuantityObject.Price;
            row[ResourceStrings.Lookup(-467415430)] = trade.CurrentOpenTradeQuantityObject.Quantity;
            row[ResourceStrings.Lookup(-467521074)] = trade.CurrentOpenTradeQuantityObject.InitialStopLossType;
            row[ResourceStrings.Lookup(-467521068)] = trade.CurrentOpenTradeQuantityObject.InitialStopLoss;
            row[ResourceStrings.Lookup(-467521147)] = trade.CurrentOpenTradeQuantityObject.TargetType;
            row[ResourceStrings.Lookup(-467521110)] = trade.CurrentOpenTradeQuantityObject.Target;
        }
    }

    /// <summary>
    /// The open trade is cast to the open type that matches the close type. A mismatched pair
    /// throws InvalidCastException before any row is touched, while a null openTrade passes the
    /// cast and fails later on first member access.
    /// </summary>
    public static void WriteCloseTrade(CloseTradeBaseObject trade, UserSellQuantitiesList sellQuantities, OpenTradeBaseObject openTrade, IEnumerable<IDictionary<string, object>> rows)
    {
        if (trade is CloseShareTradeObject)
            WriteCloseShareTrade((CloseShareTradeObject)trade, sellQuantities, (OpenShareTradeObject)openTrade, rows);
        else if (trade is CloseShareMarginTradeObject)
            WriteCloseShareMarginTrade((CloseShareMarginTradeObject)trade, sellQuantities, (OpenShareMarginTradeObject)openTrade, rows);
        else if (trade is CloseFuturesTradeObject)
            WriteCloseFuturesTrade((CloseFuturesTradeObject)trade, sellQuantities, (OpenFuturesTradeObject)openTrade, rows);
        else if (trade is CloseForexTradeObject)
            WriteCloseForexTrade((CloseForexTradeObject)trade, sellQuantities, (OpenForexTradeObject)openTrade, rows);
        else
            throw new Exception(string.Format(ResourceStrings.Lookup(-467423980), ResourceStrings.Lookup(-467426730), trade.GetType()));
    }

    /// <summary>
    /// Share closes need no margin or extra fields, so the open trade is passed through as its base
    /// type.
    /// </summary>
    private static void WriteCloseShareTrade(CloseShareTradeObject trade, UserSellQuantitiesList sellQuantities, OpenTradeBaseObject openTrade, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteCloseCommonFields(trade, sellQuantities, openTrade, rows);
    }

    private static void WriteCloseShareMarginTrade(CloseShareMarginTradeObject trade, UserSellQuantitiesList sellQuantities, OpenShareMarginTradeObject openTrade, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteCloseCommonFields(trade, sellQuantities, openTrade, rows);
        WriteCloseMarginFields(trade, sellQuantities, openTrade, rows);
    }

    /// <summary>
    /// Tick size and tick value are taken from the paired open trade, not from the close object.
    /// </summary>
    private static void WriteCloseFuturesTrade(CloseFuturesTradeObject trade, UserSellQuantitiesList sellQuantities, OpenFuturesTradeObject openTrade, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteCloseCommonFields(trade, sellQuantities, openTrade, rows);
        WriteCloseMarginFields(trade, sellQuantities, openTrade, rows);
        foreach (IDictionary<string, object> row in rows)
        {
            row[ResourceStrings.Lookup(-467519275)] = openTrade.TickSize;
            row[ResourceStrings.Lookup(-467519291)] = openTrade.TickValue;
        }
    }

    private static void WriteCloseForexTrade(CloseForexTradeObject trade, UserSellQuantitiesList sellQuantities, OpenForexTradeObject openTrade, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteCloseCommonFields(trade, sellQuantities, openTrade, rows);
        WriteCloseMarginFields(trade, sellQuantities, openTrade, rows);
        foreach (IDictionary<string, object> row in rows)
            row[ResourceStrings.Lookup(-467518194)] = openTrade.LotSize;
    }

    /// <summary>
    /// Margin values here are read only from openTrade, and the same value goes under both margin
    /// keys as in WriteOpenMarginFields.
    /// </summary>
    private static void WriteCloseMarginFields(CloseMarginTradeBaseObject trade, UserSellQuantitiesList sellQuantities, OpenMarginTradeBaseObject openTrade, IEnumerable<IDictionary<string, object>> rows)
    {
        foreach (IDictionary<string, object> row in rows)
        {
            row[ResourceStrings.Lookup(-467518184)] = openTrade.IsFixedMargin;
            row[ResourceStrings.Lookup(-467529297)] = openTrade.LeverageOrMarginPerContract;
            row[ResourceStrings.Lookup(-467529282)] = openTrade.LeverageOrMarginPerContract;
        }
    }

    /// <summary>
    /// Mixes sources on purpose: instrument type, ticker, market, date and price come from the
    /// close trade, while position type, account and trade groups come from the open trade.
    /// Quantity is the total being sold, so closing 40 of 100 shares writes 40 when
    /// TotalQuantityToSell is 40.
    /// </summary>
    private static void WriteCloseCommonFields(CloseTradeBaseObject trade, UserSellQuantitiesList sellQuantities, OpenTradeBaseObject openTrade, IEnumerable<IDictionary<string, object>> rows)
    {
        CurrencyRateWriter.WriteRate(trade.CurrencyConversionRateObject, rows);
        foreach (IDictionary<string, object> row in rows)
        {
            row[ResourceStrings.Lookup(-467431876)] = trade.InstrumentType;
            row[ResourceStrings.Lookup(-467520794)] = openTrade.PositionType;
            row[ResourceStrings.Lookup(-467529654)] = ChainExtensions.SelectOrFallback(trade.TickerBaseObject, ticker => ticker.MarketObject.TypeSafeMarketObjectID, (TypeSafeObjectID<MarketObject>)SingletonHolder.GetInstance());
            row[ResourceStrings.Lookup(-467529659)] = ChainExtensions.SelectOrFallback(trade.TickerBaseObject, ticker => ticker.TickerKey, (TickerKey)SingletonHolder.GetInstance());
            row[ResourceStrings.Lookup(-467529643)] = ChainExtensions.SelectOrFallback(openTrade.AccountObject, account => account.TypeSafeAccountObjectID, (TypeSafeObjectID<AccountObject>)SingletonHolder.GetInstance());
            row[ResourceStrings.Lookup(-467529627)] = Enumerable.Select(openTrade.TradeGroupObjects, group => group.TypeSafeTradeGroupObjectID).ToArray();
            row[ResourceStrings.Lookup(-467423990)] = trade.TransactionDateTime;
            row[ResourceStrings.Lookup(-467425653)] = trade.Price;
            row[ResourceStrings.Lookup(-467415430)] = sellQuantities.TotalQuantityToSell;
            // Close rows always carry no stop loss or target: both types are None and both amounts
            // are zero.
            row[ResourceStrings.Lookup(-467521074)] = InitialStopLossOrTargetType.None;
            row[ResourceStrings.Lookup(-467521068)] = decimal.Zero;
            row[ResourceStrings.Lookup(-467521147)] = InitialStopLossOrTargetType.None;
            row[ResourceStrings.Lookup(-467521110)] = decimal.Zero;
        }
    }

    /// <summary>
    /// Same dispatch pattern as WriteOpenTrade, over business-model trades. isSell chooses which
    /// side's rate, account, date and price are written.
    /// </summary>
    public static void WriteTrade(TradeBase trade, bool isSell, IEnumerable<IDictionary<string, object>> rows)
    {
        if (trade is ShareTrade)
            WriteShareTrade((ShareTrade)trade, isSell, rows);
        else if (trade is ShareMarginTrade)
            WriteShareMarginTrade((ShareMarginTrade)trade, isSell, rows);
        else if (trade is FuturesMarginTrade)
            WriteFuturesMarginTrade((FuturesMarginTrade)trade, isSell, rows);
        else if (trade is ForexMarginTrade)
            WriteForexMarginTrade((ForexMarginTrade)trade, isSell, rows);
        else
            throw new Exception(string.Format(ResourceStrings.Lookup(-467423980), ResourceStrings.Lookup(-467533683), trade.GetType()));
    }

    private static void WriteShareTrade(ShareTrade trade, bool isSell, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteCommonFields(trade, isSell, rows);
    }

    private static void WriteShareMarginTrade(ShareMarginTrade trade, bool isSell, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteCommonFields(trade, isSell, rows);
        WriteMarginFields(trade, rows);
    }

    private static void WriteFuturesMarginTrade(FuturesMarginTrade trade, bool isSell, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteCommonFields(trade, isSell, rows);
        WriteMarginFields(trade, rows);
        foreach (IDictionary<string, object> row in rows)
        {
            row[ResourceStrings.Lookup(-467519275)] = trade.TickSize;
            row[ResourceStrings.Lookup(-467519291)] = trade.TickValue.ValueOrDefault;
        }
    }

    private static void WriteForexMarginTrade(ForexMarginTrade trade, bool isSell, IEnumerable<IDictionary<string, object>> rows)
    {
        WriteCommonFields(trade, isSell, rows);
        WriteMarginFields(trade, rows);
        foreach (IDictionary<string, object> row in rows)
            row[ResourceStrings.Lookup(-467518194)] = trade.LotSize;
    }

    /// <summary>
    /// Exactly one of the two margin keys gets a real value. For example, a fixed-margin trade with
    /// MarginPerContract 500 writes 0 under the leverage key and 500 under the other key. A
    /// non-fixed trade with Leverage 10 writes 10 and 0.
    /// </summary>
    private static void WriteMarginFields(MarginTradeBase trade, IEnumerable<IDictionary<string, object>> rows)
    {
        foreach (IDictionary<string, object> row in rows)
        {
            row[ResourceStrings.Lookup(-467518184)] = trade.IsFixedMargin;
            if (trade.IsFixedMargin)
            {
                row[ResourceStrings.Lookup(-467529297)] = decimal.Zero;
                row[ResourceStrings.Lookup(-467529282)] = trade.MarginPerContract.ValueOrDefault;
            }
            else
            {
                row[ResourceStrings.Lookup(-467529297)] = trade.Leverage;
                row[ResourceStrings.Lookup(-467529282)] = decimal.Zero;
            }
        }
    }

    /// <summary>
    /// The currency rate is picked by side before the loop: the selected sell rate for sells, the
    /// buy rate otherwise.
    /// </summary>
    private static void WriteCommonFields(TradeBase trade, bool isSell, IEnumerable<IDictionary<string, object>> rows)
    {
        if (isSell)
            CurrencyRateWriter.WriteRate(trade.SelectedSellCurrencyConversionRate, rows);
        else
            CurrencyRateWriter.WriteRate(trade.BuyCurrencyConversionRate, rows);
        foreach (IDictionary<string, object> row in rows)
        {
            // Buy side uses the debit account, BuyDateTime and BuyPrice. Sell side uses the credit
            // account and the selected sell date and price, all under the same keys.
            if (!isSell)
            {
                row[ResourceStrings.Lookup(-467529643)] = trade.DebitAccount.AccountObject.TypeSafeAccountObjectID;
                row[ResourceStrings.Lookup(-467423990)] = trade.BuyDateTime;
                row[ResourceStrings.Lookup(-467425653)] = trade.BuyPrice.ValueOrDefault;
            }
            else
            {
                row[ResourceStrings.Lookup(-467529643)] = trade.CreditAccount.AccountObject.TypeSafeAccountObjectID;
                row[ResourceStrings.Lookup(-467423990)] = trade.SelectedSellDateTime;
                row[ResourceStrings.Lookup(-467425653)] = trade.SelectedSellPrice.ValueOrDefault;
            }
            row[ResourceStrings.Lookup(-467431876)] = trade.InstrumentType;
            row[ResourceStrings.Lookup(-467520794)] = trade.PositionType;
            // Unlike the open and close writers, the ticker, market and account chains here have
            // no fallback, so a null link throws NullReferenceException.
            row[ResourceStrings.Lookup(-467529654)] = trade.Ticker.Market.MarketObject.TypeSafeMarketObjectID;
            row[ResourceStrings.Lookup(-467529659)] = trade.Ticker.TickerBaseObject.TickerKey;
            // TradeGroups is read through its BusinessModels list and projected to the group
            // objects' IDs, giving an empty array when there are no groups.
            ReadOnlyCustomBindingList<TradeGroup> readOnlyCustomBindingList = trade.TradeGroups.BusinessModels;
            row[ResourceStrings.Lookup(-467529627)] = Enumerable.Select(readOnlyCustomBindingList, group => group.TradeGroupObject.TypeSafeTradeGroupObjectID).ToArray();
            row[ResourceStrings.Lookup(-467415430)] = trade.Quantity;
            row[ResourceStrings.Lookup(-467521074)] = trade.InitialStopLossType;
            row[ResourceStrings.Lookup(-467521068)] = trade.InitialStopLoss;
            row[ResourceStrings.Lookup(-467521147)] = trade.TargetType;
            row[ResourceStrings.Lookup(-467521110)] = trade.Target;
        }
    }
}
