/*
 * Builds LINQ expression filters from a trade filter's criteria and uses them to fetch a user's
 * open trades. GetOpenTrades filters open-trade records directly. GetOpenTradeOids filters
 * close-quantity records, maps them back to their open trades and reduces the result to one entry
 * per Oid. Both start from a predicate on the user and pending status, and fold each criterion
 * into either that predicate or one of three side expressions for trade groups, trade group unions
 * and watch-list symbols. The group expressions are then merged into the main predicate, which is
 * handed with the symbol expression to the query helpers.
 */
#region using

using DevExpress.Xpo;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

/// <summary>
/// The open trade queries object
/// </summary>
public sealed partial class OpenTradeQueries : DataSourceBase
{
    #region Expression Generators

    /// <summary>
    /// Gets the open trades of the user that match the trade filter
    /// </summary>
    /// <param name="unitOfWork">The unit of work</param>
    /// <param name="activeRecordsOnly">The active records only</param>
    /// <param name="userObject">The user object</param>
    /// <param name="tradeFilter">The trade filter</param>
    /// <returns>The return value</returns>
    private static IEnumerable<OpenTradeBaseObject> GetOpenTrades(UnitOfWork unitOfWork, bool activeRecordsOnly, UserObject userObject, IFilterSource tradeFilter)
    {
        // The base predicate keeps only this user's records that are neither pending nor
        // income-pending; criteria below are and-ed onto it, so they can only narrow the result.
        System.Linq.Expressions.Expression<Func<OpenTradeBaseObject, bool>> filterExpression =
            m =>
                m.UserObject.Oid == userObject.Oid &&
                m.IsPending == false &&
                m.IsIncomePending == false;

        // These side expressions stay null until a criterion of their kind is seen; each helper
        // receives the current value and its result is stored back, so repeated criteria of one
        // kind build on each other rather than replace each other.
        System.Linq.Expressions.Expression<Func<TradeGroupObject, bool>> tradeGroup = null;
        System.Linq.Expressions.Expression<Func<TradeGroupUnionObject, bool>> tradeGroupUnion = null;
        System.Linq.Expressions.Expression<Func<SymbolObject, bool>> symbol = null;
        foreach (TradeFilterCriteria t in tradeFilter.GetItems())
        {
            switch (t.GetKind())
            {
                case TradeFilterCriteria.FilterKind.WatchList:
                    symbol = FilterSymbolsByWatchList(symbol, t.GetWatchListId());
                    break;
                case TradeFilterCriteria.FilterKind.TradeGroup:
                    tradeGroup = FilterByTradeGroup(tradeGroup, t.GetTradeGroupId());
                    break;
                case TradeFilterCriteria.FilterKind.TradeGroupUnion:
                    tradeGroupUnion = FilterByTradeGroupUnion(tradeGroupUnion, t.GetTradeGroupUnionId());
                    break;
                case TradeFilterCriteria.FilterKind.Position:
                    filterExpression = FilterOpenTradesByPositionType(filterExpression, t.PositionType);
                    break;
                case TradeFilterCriteria.FilterKind.Instrument:
                    filterExpression = FilterOpenTradesByInstrumentType(filterExpression, t.InstrumentType);
                    break;
                case TradeFilterCriteria.FilterKind.StopLoss:
                    filterExpression = FilterOpenTradesByInitialStopLossSet(filterExpression, t.IsStopLoss());
                    break;
                case TradeFilterCriteria.FilterKind.Target:
                    filterExpression = FilterOpenTradesByTargetTypeSet(filterExpression, t.IsStopLoss());
                    break;
                case TradeFilterCriteria.FilterKind.Ticker:
                    filterExpression = FilterOpenTradesByTicker(filterExpression, t.GetTicker());
                    break;
                case TradeFilterCriteria.FilterKind.DataRange:
                    // An invalid date range is skipped without error, so the trades are then not
                    // limited by date at all.
                    if (t.GetDataRange().ValidateDateRange(true))
                    {
                        var from = t.GetDataRange().StartDate;
                        var to = t.GetDataRange().EndDate;
                        // In InitialOpen mode a trade matches only when it was opened inside the
                        // range. For example, a range of 1 to 31 March keeps a trade opened on 10
                        // March and drops one opened on 20 February.
                        if (tradeFilter.GetFilterMode() == TradeFilterModeType.InitialOpen)
                        {
                            var filterExpression1 = filterExpression;

                            filterExpression = ExpressionExtensions.And(filterExpression1,
                                m =>
                                    m.TransactionDateTime >= from &&
                                    m.TransactionDateTime <= to);
                        }
                        else
                        {
                            var filterExpression1 = filterExpression;

                            // Otherwise the trade must have been open at the end of the range:
                            // opened on or before the end date, and either not fully sold now or
                            // with at least one closing dated after the end date. A trade opened
                            // 20 February and sold out on 5 April therefore still matches a range
                            // ending 31 March.
                            filterExpression = ExpressionExtensions.And(filterExpression1,
                                m =>
                                    m.TransactionDateTime <= to &&
                                    ((int)m.CurrentOpenTradeQuantityObject.SoldStatus != (int)OpenTradeSoldStatus.Sold ||
                                     m.OpenTradeQuantityObjects.Any(q =>
                                         q.CloseTradeQuantityObjects.Any(c =>
                                             c.CloseTradeBaseObject.TransactionDateTime > to))));
                        }
                    }
                    break;
                // Trade status criteria add nothing to this query.
                case TradeFilterCriteria.FilterKind.TradeStatus:
                    break;
                default:
                    // Any kind not listed fails the whole call instead of being ignored.
                    throw new InvalidEnumException(t.GetKind(), ResourceStrings.Lookup(-467432744));
            }
        }
        // Group filters are merged only after the loop, so the position of group criteria within
        // the filter does not change the result.
        tradeGroup = CombineTradeGroupFilters(tradeGroup, tradeGroupUnion);
        filterExpression = AndWithTradeGroupFilter(filterExpression, tradeGroup);
        // The symbol expression is typed on SymbolObject, so it is passed separately instead of
        // being and-ed into the open-trade predicate.
        return JoinOpenTradesWithSymbols(unitOfWork, activeRecordsOnly, filterExpression, symbol);
    }


    /// <summary>
    /// Gets the distinct open trades of the user whose closings match the trade filter
    /// </summary>
    /// <param name="unitOfWork">The unit of work</param>
    /// <param name="activeRecordsOnly">The active records only</param>
    /// <param name="userObject">The user object</param>
    /// <param name="tradeFilter">The trade filter</param>
    /// <returns>The return value</returns>
    private static IEnumerable<OpenTradeBaseObject> GetOpenTradeOids(UnitOfWork unitOfWork, bool activeRecordsOnly, UserObject userObject, IFilterSource tradeFilter)
    {
        // Filters close-quantity rows: the open trade behind each row must belong to the user and
        // be neither pending nor income-pending, and the closing itself must not be pending.
        System.Linq.Expressions.Expression<Func<CloseTradeQuantityObject, bool>> filterExpression =
            m =>
                m.OpenTradeQuantityObject.OpenTradeBaseObject.UserObject.Oid == userObject.Oid &&
                m.OpenTradeQuantityObject.OpenTradeBaseObject.IsPending == false &&
                m.OpenTradeQuantityObject.OpenTradeBaseObject.IsIncomePending == false &&
                m.CloseTradeBaseObject.IsPending == false;

        System.Linq.Expressions.Expression<Func<TradeGroupObject, bool>> tradeGroup = null;
        System.Linq.Expressions.Expression<Func<TradeGroupUnionObject, bool>> tradeGroupUnion = null;
        System.Linq.Expressions.Expression<Func<SymbolObject, bool>> symbol = null;
        foreach (TradeFilterCriteria t in tradeFilter.GetItems())
        {
            switch (t.GetKind())
            {
                case TradeFilterCriteria.FilterKind.WatchList:
                    symbol = FilterSymbolsByWatchList(symbol, t.GetWatchListId());
                    break;
                case TradeFilterCriteria.FilterKind.TradeGroup:
                    tradeGroup = FilterByTradeGroup(tradeGroup, t.GetTradeGroupId());
                    break;
                case TradeFilterCriteria.FilterKind.TradeGroupUnion:
                    tradeGroupUnion = FilterByTradeGroupUnion(tradeGroupUnion, t.GetTradeGroupUnionId());
                    break;
                case TradeFilterCriteria.FilterKind.Position:
                    // Criteria here reach the open trade through each row's open-trade quantity,
                    // so the same kinds are handled by close-quantity versions of the helpers.
                    filterExpression = FilterByPositionType(filterExpression, t.PositionType);
                    break;
                case TradeFilterCriteria.FilterKind.Instrument:
                    filterExpression = FilterClosedTradesByInstrumentType(filterExpression, t.InstrumentType);
                    break;
                case TradeFilterCriteria.FilterKind.StopLoss:
                    filterExpression = FilterClosedTradesByInitialStopLossSet(filterExpression, t.IsStopLoss());
                    break;
                case TradeFilterCriteria.FilterKind.Target:
                    filterExpression = FilterNonZeroTargetType(filterExpression, t.IsStopLoss());
                    break;
                case TradeFilterCriteria.FilterKind.Ticker:
                    filterExpression = FilterByTickerKey(filterExpression, t.GetTicker());
                    break;
                case TradeFilterCriteria.FilterKind.DataRange:
                    if (t.GetDataRange().ValidateDateRange(true))
                    {
                        var from = t.GetDataRange().StartDate;
                        var to = t.GetDataRange().EndDate;
                        var filterExpression1 = filterExpression;
                        // Here the date range applies to the closing date and the filter mode is
                        // not checked: a trade matches when any of its closings falls between the
                        // start and end date.
                        filterExpression = ExpressionExtensions.And(filterExpression1,
                            m =>
                                m.CloseTradeBaseObject.TransactionDateTime >= from &&
                                m.CloseTradeBaseObject.TransactionDateTime <= to);
                    }
                    break;
                case TradeFilterCriteria.FilterKind.TradeStatus:
                    break;
                default:
                    // As above, an unlisted kind fails the call.
                    throw new InvalidEnumException(t.GetKind(), ResourceStrings.Lookup(-467432806));
            }
        }
        tradeGroup = CombineTradeGroupFilters(tradeGroup, tradeGroupUnion);
        filterExpression = AndWithTradeGroupFilter(filterExpression, tradeGroup);
        // One open trade closed in several parts yields several matching rows; for example, two
        // partial closings in range give the same trade twice, so the results are reduced by Oid.
        return EnumerableExtensions.DistinctBy(BuildOpenTradeQuery(unitOfWork, activeRecordsOnly, filterExpression, symbol), m => m.Oid);
    }
    #endregion
}
