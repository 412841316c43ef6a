/*
 * Finds a user's open trades on a ticker that are still unsold, and totals how much quantity is
 * left open as of a date. The main GetOpenTrades builds an XPO LINQ filter, narrows it by
 * instrument type through FilterOpenTradesByInstrumentType, and returns a lazy query. Two
 * overloads take the session and filter values from an existing close or open trade.
 * CalculateRemainingQuantity gets trades from GetOpenTradesForTicker, prefetches their quantity
 * records and closes, and sums what each trade has left at the cutoff.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using DevExpress.Xpo;

using PortfolioManager.DatabaseModel;

public sealed partial class OpenTradeQueries : DataSourceBase
{
    public static IEnumerable<OpenTradeBaseObject> GetOpenTrades(UnitOfWork unitOfWork, bool inTransaction, UserObject userObject, InstrumentType InstrumentType, PositionType PositionType, TickerBaseObject TickerBaseObject)
    {
        XPQuery<OpenTradeBaseObject> trades = new XPQuery<OpenTradeBaseObject>(unitOfWork, inTransaction);

        // A trade matches only when its current quantity record has no sold status at all and
        // neither pending flag is set.
        Expression<Func<OpenTradeBaseObject, bool>> whereExpression = trade =>

            trade.UserObject == userObject &&
            trade.TickerBaseObject == TickerBaseObject &&

            (int)trade.CurrentOpenTradeQuantityObject.SoldStatus == (int)OpenTradeSoldStatus.None &&
            trade.IsPending == false &&
            trade.IsIncomePending == false &&

            (int)trade.PositionType == (int)PositionType
            ;

        whereExpression = FilterOpenTradesByInstrumentType(whereExpression, InstrumentType);

        // The query runs only when enumerated, and again on each enumeration.
        IEnumerable<OpenTradeBaseObject> outtrades = trades.Where(whereExpression);

        return outtrades;
    }

    /// <summary>
    /// The still open trades a close trade can sell from: same user, ticker, instrument and
    /// position type as the trades it already closes, read in the close trade's unit of work.
    /// </summary>
    public static IEnumerable<OpenTradeBaseObject> GetOpenTrades(bool inTransaction, CloseTradeBaseObject closeTradeBaseObject)
    {
        // The position type comes from the first open trade this close trade sells from, and the
        // cast throws InvalidCastException if the session is not a UnitOfWork.
        return GetOpenTrades((UnitOfWork)closeTradeBaseObject.Session, inTransaction, closeTradeBaseObject.UserObject, closeTradeBaseObject.InstrumentType,
            closeTradeBaseObject.FirstOpenTradeBaseObject.PositionType, closeTradeBaseObject.TickerBaseObject);
    }

    /// <summary>
    /// The still open trades of the same user, ticker, instrument and position type as the given trade.
    /// </summary>
    public static IEnumerable<OpenTradeBaseObject> GetOpenTrades(bool inTransaction, OpenTradeBaseObject openTradeBaseObject)
    {
        return GetOpenTrades((UnitOfWork)openTradeBaseObject.Session, inTransaction, openTradeBaseObject.UserObject, openTradeBaseObject.InstrumentType,
            openTradeBaseObject.PositionType, openTradeBaseObject.TickerBaseObject);
    }

    public static decimal CalculateRemainingQuantity(bool inTransaction, UserObject userObject, TickerBaseObject tickerBaseObject, DateTime tradeDate)
    {
        DateBeforeCutoffFilter cutoffFilter = new DateBeforeCutoffFilter();
        cutoffFilter.Cutoff = tradeDate;

        IEnumerable<OpenTradeBaseObject> openTradeBaseObjects = GetOpenTradesForTicker(inTransaction, userObject, tickerBaseObject, cutoffFilter.Cutoff, false);

        // This loads quantity records, their closes and the close trades in batches, so the loop
        // below does not fetch them one object at a time.
        PrefetchExtensions.PrefetchCollection(tickerBaseObject.UnitOfWork, openTradeBaseObjects,
                 trade => trade.OpenTradeQuantityObjects,
                 trade => EnumerableExtensions.Reduce(trade.OpenTradeQuantityObjects).CloseTradeQuantityObjects,
                 trade => EnumerableExtensions.Reduce(EnumerableExtensions.Reduce(trade.OpenTradeQuantityObjects).CloseTradeQuantityObjects).CloseTradeBaseObject
                 );

        decimal remainingQuantity = 0;

        foreach (OpenTradeBaseObject openTrade in openTradeBaseObjects)
        {
            // The latest record by EffectiveDateTime among those open before the cutoff is the
            // trade's quantity at that date. A trade with no such record adds nothing.
            OpenTradeQuantityObject openQuantity = openTrade.OpenTradeQuantityObjects.Where(cutoffFilter.IsOpenBeforeCutoff).OrderBy(oid => oid.EffectiveDateTime).LastOrDefault();

            if (openQuantity != null)
            {
                decimal closedQuantity = openQuantity.CloseTradeQuantityObjects.Where(cutoffFilter.IsCloseBeforeCutoff).Sum<CloseTradeQuantityObject>(closeQuantity => closeQuantity.Quantity);

                // For example, a record of 100 with closes of 30 and 20 before the cutoff leaves
                // 50. A close after the cutoff is not counted.
                decimal quantityLeft = openQuantity.Quantity - closedQuantity;

                remainingQuantity += quantityLeft;
            }
        }

        return remainingQuantity;

    }
}
