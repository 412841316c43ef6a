/*
 * Decides whether trades fail the filter criteria supplied by an IFilterSource. MatchesOpenTrade
 * walks every criterion and returns true as soon as one rejects the open trade; it returns false
 * only if all of them pass. The two IsWithinDateRange overloads check a date against the source's
 * selected criterion only, and IsDifferentTicker checks only the first ticker criterion.
 * Watch-list criteria read symbols through the UnitOfWork once per watch list and keep the
 * symbol/market pairs in a cache that lives as long as the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class TradeFilter
{
    #region Constructors

    public TradeFilter(UnitOfWork unitOfWork,
        IFilterSource commandHandler)
    {
        this.m_UnitOfWork = unitOfWork;
        this.m_CommandHandler = commandHandler;
        // Each watch list's pairs go into the HashSet built by this factory, so a repeated
        // symbol/market pair is stored once.
        this.m_ThisWatchListGuidMarketSymbolTickerPairDictionary =
            PropertyDependencyTree<TypeSafeObjectID<WatchListObject>, Tuple<String, TypeSafeObjectID<MarketObject>>>.Create(
                () => new HashSet<Tuple<String, TypeSafeObjectID<MarketObject>>>());
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Reads the mode from the filter source on every call, so a change in the source takes effect
    /// without rebuilding this object.
    /// </summary>
    public TradeFilterModeType GetFilterMode()
    {
        TradeFilterModeType outer;

        outer = this.m_CommandHandler.GetFilterMode();
        return outer;
    }

    /// <summary>
    /// True means the trade fails at least one criterion; criteria that don't apply or pass fall
    /// through to the next. An empty criteria list yields false.
    /// </summary>
    public Boolean MatchesOpenTrade(OpenTradeBaseObject newTradeBaseObject)
    {
        TradeFilterModeType filterModeType;
        Boolean isSold;

        foreach (TradeFilterCriteria enumFilterItem in this.m_CommandHandler.GetItems())
        {
            switch (enumFilterItem.GetKind())
            {
                case TradeFilterCriteria.FilterKind.DataRange:

                    // A disabled date range is skipped, so it never rejects a trade.
                    if (enumFilterItem.GetDataRange().IsEnabled(false) == false)
                    {
                        continue;
                    }

                    filterModeType = this.m_CommandHandler.GetFilterMode();

                    switch (filterModeType)
                    {
                        case TradeFilterModeType.CurrentlyOpen:
                            DateTime openTradeEffectiveDataTime = newTradeBaseObject.TransactionDateTime;


                            DateTime? inclusiveEndTime = enumFilterItem.GetDataRange().EndDate;
                            Boolean isWithinMinimumValueRange;

                            // With no end date the trade can't be opened after it, so this part is
                            // false.
                            if (inclusiveEndTime == null)
                            {
                                isWithinMinimumValueRange = false;
                            }
                            else
                            {
                                isWithinMinimumValueRange = openTradeEffectiveDataTime > inclusiveEndTime.GetValueOrDefault();
                            }

                            isSold = newTradeBaseObject.CurrentOpenTradeQuantityObject.SoldStatus == OpenTradeSoldStatus.Sold;

                            // When EndDate is null the lifted comparison is false for every close,
                            // so a sold trade with an open-ended range is rejected.
                            Boolean closeNotWithinMaximumValueRange = newTradeBaseObject.OpenTradeQuantityObjects
                                .SelectMany(j => j.CloseTradeQuantityObjects)
                                .Any(j => j.CloseTradeBaseObject.TransactionDateTime > enumFilterItem.GetDataRange().EndDate);

                            // Rejects trades opened after the end date, or sold ones with no close
                            // after it; e.g. end Jan 31, opened Jan 10, fully closed Jan 20,
                            // returns true.
                            if (isWithinMinimumValueRange ||
                                (isSold && closeNotWithinMaximumValueRange == false))
                            {
                                return true;
                            }

                            continue;
                        case TradeFilterModeType.InitialOpen:
                            // Only the opening transaction date is tested against the range.
                            if (enumFilterItem.GetDataRange().IsDateAllowed(newTradeBaseObject.TransactionDateTime))
                            {
                                continue;
                            }

                            return true;
                        case TradeFilterModeType.All:
                            openTradeEffectiveDataTime = newTradeBaseObject.TransactionDateTime;
                            inclusiveEndTime = enumFilterItem.GetDataRange().EndDate;


                            // Same test as the CurrentlyOpen case for trades opened after the end
                            // date.
                            isWithinMinimumValueRange = inclusiveEndTime.HasValue
                                ? openTradeEffectiveDataTime > inclusiveEndTime.GetValueOrDefault() : false;

                            isSold = newTradeBaseObject.CurrentOpenTradeQuantityObject.SoldStatus == OpenTradeSoldStatus.Sold;


                            // Unlike CurrentlyOpen, closes are compared with StartDate, so a sold
                            // trade passes only if some close falls after the range start.
                            closeNotWithinMaximumValueRange = newTradeBaseObject.OpenTradeQuantityObjects
                                .SelectMany(j => j.CloseTradeQuantityObjects)
                                .Any(j => j.CloseTradeBaseObject.TransactionDateTime > enumFilterItem.GetDataRange().StartDate);

                            // Passes when opened by the end date and either still unsold or closed
                            // at least once after the start; e.g. start Jan 1, closed Jan 5,
                            // continues.
                            if (isWithinMinimumValueRange == false &&
                                (isSold == false || closeNotWithinMaximumValueRange))
                            {
                                continue;
                            }

                            return true;
                    }

                    // Reached for a mode value with no case above, which leaves the trade
                    // unfiltered by this criterion.
                    continue;

                case TradeFilterCriteria.FilterKind.Instrument:
                    // Instrument, position and ticker criteria reject on any mismatch with the
                    // trade's value.
                    if (enumFilterItem.InstrumentType == newTradeBaseObject.InstrumentType)
                    {
                        continue;
                    }

                    return true;
                case TradeFilterCriteria.FilterKind.Position:
                    if (newTradeBaseObject.PositionType == enumFilterItem.PositionType)
                    {
                        continue;
                    }

                    return true;
                case TradeFilterCriteria.FilterKind.Ticker:
                    if (newTradeBaseObject.TickerBaseObject.TickerKey == enumFilterItem.GetTicker())
                    {
                        continue;
                    }

                    return true;
                case TradeFilterCriteria.FilterKind.TradeGroup:
                    // Passes if any one of the trade's groups carries the criterion's group id.
                    if (newTradeBaseObject.TradeGroupObjects.Any(
                        j => j.TypeSafeTradeGroupObjectID == enumFilterItem.GetTradeGroupId()))
                    {
                        continue;
                    }

                    return true;
                case TradeFilterCriteria.FilterKind.TradeGroupUnion:
                    // Flattens the unions of all the trade's groups; one matching union id is
                    // enough to pass.
                    if (
                        (newTradeBaseObject.TradeGroupObjects.SelectMany(
                            tradeGroupObject => tradeGroupObject.TradeGroupUnionObjects))
                            .Any(
                                tradeGroupUnionObject =>
                                    tradeGroupUnionObject.TypeSafeTradeGroupUnionObjectID ==
                                    enumFilterItem.GetTradeGroupUnionId()))
                    {
                        continue;
                    }

                    return true;

                case TradeFilterCriteria.FilterKind.WatchList:
                    TickerBaseObject tickerBaseObject = newTradeBaseObject.TickerBaseObject;

                    IReadOnlyCollection<Tuple<String, TypeSafeObjectID<MarketObject>>> directedSymbolTickerIDPairCollection;

                    // On a cache miss the watch list is looked up in the unit of work; if that
                    // fails too, nothing is cached and the criterion is skipped below.
                    if (this.m_ThisWatchListGuidMarketSymbolTickerPairDictionary.TryGetValue(
                            enumFilterItem.GetWatchListId(), out directedSymbolTickerIDPairCollection) == false &&
                        UserDataHolder.TryGetObjectInUnitOfWork(
                            this.m_UnitOfWork, enumFilterItem.GetWatchListId(), out WatchListObject watchListObject))
                    {
                        // Prefetches each symbol's MarketObject before the Select below reads
                        // j.MarketObject for every symbol.
                        this.m_UnitOfWork.PrefetchCollection(
                            watchListObject.SymbolObjects,
                            symbolObject => symbolObject.MarketObject);

                        this.m_ThisWatchListGuidMarketSymbolTickerPairDictionary
                            .AddRange(enumFilterItem.GetWatchListId(), watchListObject.SymbolObjects
                                .Select(j => Tuple.Create(j.TickerSymbol, j.MarketObject.TypeSafeMarketObjectID)));
                        // Re-reads the cache so the collection comes from the newly stored entry
                        // rather than the query.
                        this.m_ThisWatchListGuidMarketSymbolTickerPairDictionary.TryGetValue(
                            enumFilterItem.GetWatchListId(), out directedSymbolTickerIDPairCollection);
                    }

                    // Skips the criterion when no pairs were obtained for this watch list id.
                    if (directedSymbolTickerIDPairCollection == null)
                    {
                        continue;
                    }

                    // Tuple compares its elements with Equals, so the trade passes only if both
                    // its symbol and its market id match one pair.
                    Tuple<String, TypeSafeObjectID<MarketObject>> targetItem = Tuple.Create(
                        tickerBaseObject.Symbol, tickerBaseObject.MarketObject.TypeSafeMarketObjectID);

                    if (directedSymbolTickerIDPairCollection.Contains(targetItem))
                    {
                        continue;
                    }

                    return true;
                case TradeFilterCriteria.FilterKind.StopLoss:
                    // Rejects when the criterion asks for a stop loss and the trade has none.
                    if (enumFilterItem.IsStopLoss() &&
                        newTradeBaseObject.CurrentOpenTradeQuantityObject.InitialStopLossType == InitialStopLossOrTargetType.None)
                    {
                        return true;
                    }

                    // Rejects when the criterion asks for none and the trade has one; matching
                    // cases continue.
                    if ((enumFilterItem.IsStopLoss() ||
                         newTradeBaseObject.CurrentOpenTradeQuantityObject.InitialStopLossType == InitialStopLossOrTargetType.None) == false)
                    {
                        return true;
                    }

                    continue;
                case TradeFilterCriteria.FilterKind.Target:
                    // Same logic as the stop-loss case, with the IsStopLoss flag tested against
                    // the trade's TargetType.
                    if (enumFilterItem.IsStopLoss() && newTradeBaseObject.CurrentOpenTradeQuantityObject.TargetType == InitialStopLossOrTargetType.None)
                    {
                        return true;
                    }

                    if ((enumFilterItem.IsStopLoss() || newTradeBaseObject.CurrentOpenTradeQuantityObject.TargetType == InitialStopLossOrTargetType.None) == false)
                    {
                        return true;
                    }

                    continue;
                case TradeFilterCriteria.FilterKind.TradeStatus:
                    // Trade status criteria never reject a trade here.
                    continue;
                default:
                    // Any kind without a case stops filtering with an exception instead of
                    // silently passing the trade.
                    throw new InvalidEnumException(
                        enumFilterItem.GetKind(), @"No Handling for this value");
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true when the selected criterion has an enabled date range that excludes the close's
    /// TransactionDateTime; no selection gives false.
    /// </summary>
    public Boolean IsWithinDateRange(CloseTradeBaseObject newTradeBaseObject)
    {
        if (this.m_CommandHandler.GetSelectedItem() != null)
        {
            if (this.m_CommandHandler.GetSelectedItem().GetDataRange().IsEnabled(false) &&
                this.m_CommandHandler.GetSelectedItem().GetDataRange().IsDateAllowed(
                    newTradeBaseObject.TransactionDateTime) == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same test as the close overload, applied to the quantity's EffectiveDateTime.
    /// </summary>
    public Boolean IsWithinDateRange(OpenTradeQuantityObject newTradeBaseObject)
    {
        if (this.m_CommandHandler.GetSelectedItem() != null)
        {
            if (this.m_CommandHandler.GetSelectedItem().GetDataRange().IsEnabled(false) &&
                this.m_CommandHandler.GetSelectedItem().GetDataRange().IsDateAllowed(
                    newTradeBaseObject.EffectiveDateTime) == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false when there is no ticker criterion; otherwise only the first one in the group
    /// is compared.
    /// </summary>
    public Boolean IsDifferentTicker(CloseTradeBaseObject newTradeBaseObject)
    {
        IReadOnlyCollection<TradeFilterCriteria> enumFilterItems;

        if (this.m_CommandHandler
            .GetGroupedItems()
            .TryGetValue(TradeFilterCriteria.FilterKind.Ticker, out enumFilterItems) &&
            enumFilterItems.Any())
        {
            TradeFilterCriteria enumFilterItem = enumFilterItems.First();

            // Parses as (a == b) == false, so this is true when the ticker keys differ.
            return newTradeBaseObject.TickerBaseObject.TickerKey == enumFilterItem.GetTicker() == false;
        }

        return false;
    }

    #endregion

    #region Private Fields

    /// <summary>
    /// The unit of work used to look up and prefetch watch lists.
    /// </summary>
    private readonly UnitOfWork m_UnitOfWork;
    /// <summary>
    /// Supplies the criteria, the grouped criteria, the selected criterion and the filter mode;
    /// queried on every call, not copied.
    /// </summary>
    private readonly IFilterSource m_CommandHandler;
    /// <summary>
    /// Per-watch-list cache of (symbol, market id) pairs, filled on first use in MatchesOpenTrade
    /// and reused afterwards.
    /// </summary>
    private readonly PropertyDependencyTree<TypeSafeObjectID<WatchListObject>, Tuple<String, TypeSafeObjectID<MarketObject>>> m_ThisWatchListGuidMarketSymbolTickerPairDictionary;

    #endregion
}
