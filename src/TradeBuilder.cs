/*
 * Builds a list of trade views (open positions and closed portions) from a set of open trade
 * records, filtered by a trade filter and reusing views already held in the business model cache.
 * CollectTrades first prefetches the related collections, then walks each non-pending open trade.
 * ProcessOpenTrade and ProcessCloseTrade call each other recursively, so that open trades reached
 * through a shared close trade are also visited. A set of visited open trade IDs and a map of
 * close trade IDs to results are shared across that recursion, so each trade is handled at most
 * once. Sold quantities are rescaled through later quantity adjustments before the unsold
 * remainder becomes a trade view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class TradeBuilder
{
    /// <summary>
    /// Convenience wrapper that runs CollectTrades into a fresh result list and returns it.
    /// </summary>
    public static ResultList<TradeBase> CreateTrades(IBusinessModelState a, IFilterSource o, IEnumerable<OpenTradeBaseObject> t)
    {
        var n = new ResultList<TradeBase>();

        CollectTrades(a, o, t, n);

        return n;
    }

    /// <summary>
    /// The open trade sequence is enumerated more than once, by the prefetch calls and again by the
    /// filter below, so a lazily evaluated source is evaluated each time.
    /// </summary>
    public static void CollectTrades(IBusinessModelState a, IFilterSource o, IEnumerable<OpenTradeBaseObject> t,
        ICollection<TradeBase> n)
    {
        // Prefetching comes first, so the navigation properties read during the recursive walk are
        // already loaded.
        PreloadTrades(a, o, t);

        var u = new TradeFilter(a.Session.GetSession().CreateUnitOfWork(), o);
        // Records, per close trade ID, the value ProcessCloseTrade first decided for it, so later
        // visits return that value without reprocessing.
        var tradeContainsExpenseJudgments = new Dictionary<TypeSafeObjectID<CloseTradeBaseObject>, bool>();
        // Shared with the recursion; an open trade whose ID is already present is skipped, which
        // also stops cycles between open and close trades.
        var reportedPositions = new HashSet<TypeSafeObjectID<OpenTradeBaseObject>>();
        // Open trades that are pending or income-pending are excluded here, but one reached
        // through a close trade is checked separately in ProcessCloseTrade.
        var filteredOpenTrades = t.Where(v => !v.IsPending && !v.IsIncomePending);

        foreach (var v in filteredOpenTrades)
        {
            ProcessOpenTrade(a, u, v, reportedPositions, tradeContainsExpenseJudgments, n);
        }
    }

    static void PreloadTrades(IBusinessModelState a, IFilterSource o, IEnumerable<OpenTradeBaseObject> t)
    {
        var uow = a.Session.GetSession().CreateUnitOfWork();
        var openTradeBaseObjects = t;

        // Covers every navigation path the walk reads: expenses, income assignments, quantity
        // rows, their close rows, and the close trades with their own expenses and close rows.
        var loadedArrays = new System.Linq.Expressions.Expression<Func<OpenTradeBaseObject, object>>[]
        {
            v => v.TradeExpenseObjects,
            v => v.AssignedIncomeQuantityObjects,
            v => v.OpenTradeQuantityObjects,
            v => v.OpenTradeQuantityObjects.Reduce().CloseTradeQuantityObjects,
            v => v.OpenTradeQuantityObjects.Reduce().CloseTradeQuantityObjects.Reduce().CloseTradeBaseObject,
            v => v.OpenTradeQuantityObjects.Reduce().CloseTradeQuantityObjects.Reduce().CloseTradeBaseObject.TradeExpenseObjects,
            v => v.OpenTradeQuantityObjects.Reduce().CloseTradeQuantityObjects.Reduce().CloseTradeBaseObject.CloseTradeQuantityObjects
        };
        uow.PrefetchCollection(openTradeBaseObjects, loadedArrays);

        // Each filter item can add a further prefetch of the data its kind needs; kinds not listed
        // in the switch add nothing, and a repeated kind prefetches again.
        var lazyLoadedArrayTypes = o.GetItems();

        foreach (var e in lazyLoadedArrayTypes)
        {
            var a2 = e.GetKind();

            switch (a2)
            {
                case TradeFilterCriteria.FilterKind.TradeGroup:
                    var uow2 = a.Session.GetSession().CreateUnitOfWork();
                    var openTradeBaseObjects2 = t;

                    var loadedArrays2 = new System.Linq.Expressions.Expression<Func<OpenTradeBaseObject, object>>[]
                    {
                        v => v.TradeGroupObjects,
                    };
                    uow2.PrefetchCollection(openTradeBaseObjects2, loadedArrays2);
                    break;
                case TradeFilterCriteria.FilterKind.TradeGroupUnion:
                    var uow3 = a.Session.GetSession().CreateUnitOfWork();
                    var openTradeBaseObjects3 = t;

                    var loadedArrays3 = new System.Linq.Expressions.Expression<Func<OpenTradeBaseObject, object>>[]
                    {
                        v => v.TradeGroupObjects,
                        v => v.TradeGroupObjects.Reduce().TradeGroupUnionObjects,
                    };
                    uow3.PrefetchCollection(openTradeBaseObjects3, loadedArrays3);
                    break;
                case TradeFilterCriteria.FilterKind.WatchList:
                    var uow4 = a.Session.GetSession().CreateUnitOfWork();
                    var openTradeBaseObjects4 = t;

                    var loadedArrays4 = new System.Linq.Expressions.Expression<Func<OpenTradeBaseObject, object>>[]
                    {
                        v => v.TickerBaseObject.MarketObject,
                    };
                    uow4.PrefetchCollection(openTradeBaseObjects4, loadedArrays4);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns true when the close trade counts toward the open trade's sold quantity. The first
    /// call for a close trade stores its result in the shared map, and later calls return the
    /// stored value.
    /// </summary>
    static bool ProcessCloseTrade(IBusinessModelState pbs, TradeFilter filter, CloseTradeBaseObject closeTrade, HashSet<TypeSafeObjectID<OpenTradeBaseObject>> reportedPositions, Dictionary<TypeSafeObjectID<CloseTradeBaseObject>, bool> tradeContainsExpenseJudgments, ICollection<TradeBase> lTrades)
    {
        bool containsExpenseJudments;
        if (!tradeContainsExpenseJudgments.TryGetValue(closeTrade.TypeSafeCloseTradeBaseObjectID, out containsExpenseJudments))
        {
            // In InitialOpen mode every close trade counts; otherwise only one inside the filter's
            // date range counts.
            if (filter.GetFilterMode() == TradeFilterModeType.InitialOpen || filter.IsWithinDateRange(closeTrade))
            {
                tradeContainsExpenseJudgments.Add(closeTrade.TypeSafeCloseTradeBaseObjectID, true);
                return true;
            }

            // The false entry is stored before any recursion, so a nested visit to this close
            // trade returns false at once instead of looping.
            tradeContainsExpenseJudgments.Add(closeTrade.TypeSafeCloseTradeBaseObjectID, false);

            // If the walk goes on, each close row whose open trade is neither pending nor matched
            // by the filter gets its open trade processed and a closed-trade view built for that
            // row.
            if (filter.GetFilterMode() == TradeFilterModeType.CurrentlyOpen || filter.IsDifferentTicker(closeTrade)) return false;
            var optionTradeObjects = closeTrade.CloseTradeQuantityObjects.Where(v => !v.OpenTradeQuantityObject.OpenTradeBaseObject.IsPending
                && !v.OpenTradeQuantityObject.OpenTradeBaseObject.IsIncomePending
                && !filter.MatchesOpenTrade(v.OpenTradeQuantityObject.OpenTradeBaseObject));

            foreach (var k in optionTradeObjects)
            {
                ProcessOpenTrade(pbs, filter, k.OpenTradeQuantityObject.OpenTradeBaseObject, reportedPositions, tradeContainsExpenseJudgments, lTrades);
                CreateTrade(pbs, closeTrade, k, lTrades);
            }
            // Both returns here give false, since TryGetValue leaves the out value at its default
            // when the key is missing.
            return containsExpenseJudments;
        }
        return containsExpenseJudments;
    }

    /// <summary>
    /// Visits an open trade once, walks its quantity rows and their close rows, totals the reported
    /// sold quantity, and then builds the view for the unsold remainder.
    /// </summary>
    private static void ProcessOpenTrade(IBusinessModelState pbs, TradeFilter filter, OpenTradeBaseObject openTrade, HashSet<TypeSafeObjectID<OpenTradeBaseObject>> reportedPositions, Dictionary<TypeSafeObjectID<CloseTradeBaseObject>, bool> tradeContainsExpenseJudgments, ICollection<TradeBase> lTrades)
    {

        // Marks the trade as visited before any recursion, so re-entry through a close trade stops
        // here.
        if (!reportedPositions.Add(openTrade.TypeSafeOpenTradeBaseObjectID)) return;
        // An open trade for which the filter's MatchesOpenTrade returns true produces no views.
        if (filter.MatchesOpenTrade(openTrade)) return;

        // InitialOpen uses only the original quantity row. Other modes take the rows in Order,
        // drop the first one, and keep those outside the date range; the original row is then put
        // at index 0.
        var openTradeQuantityObjects = filter.GetFilterMode() == TradeFilterModeType.InitialOpen ? openTrade.OriginalOpenTradeQuantityObject.ToSingleEnumerable().ToBufferedList() : openTrade.OpenTradeQuantityObjects.OrderBy(v => v.Order).Skip(1).Where(v => !filter.IsWithinDateRange(v)).ToBufferedList();

        if (filter.GetFilterMode() != TradeFilterModeType.InitialOpen)
        {
            openTradeQuantityObjects.Insert(0, openTrade.OriginalOpenTradeQuantityObject);
        }

        decimal quantitySold = 0;
        for (var count = 0; count < openTradeQuantityObjects.Count; count++)
        {
            // Pending close trades are left out. ToList fixes the rows before the recursive calls
            // below append to the result collection.
            var closeTradeQuantityObjects = openTradeQuantityObjects[count].CloseTradeQuantityObjects.Where(v => !v.CloseTradeBaseObject.IsPending).ToList();
            foreach (var closeTradeBaseObject in closeTradeQuantityObjects)
            {
                var reportedForPositions = ProcessCloseTrade(pbs, filter, closeTradeBaseObject.CloseTradeBaseObject, reportedPositions, tradeContainsExpenseJudgments, lTrades);
                if (reportedForPositions)
                {
                    // The sold quantity is carried through every adjustment row after this index,
                    // so a sale made before a percentage adjustment is scaled the same way
                    // the holding was.
                    quantitySold += CalculateUnsoldQuantities(openTradeQuantityObjects, count, closeTradeBaseObject.Quantity);
                }
            }
        }

        // InitialOpen builds no open-position view; only the closed views made during the
        // recursion are kept.
        if (filter.GetFilterMode() == TradeFilterModeType.InitialOpen) return;

        // The last row in the list is the one the unsold view is built from, and it carries the
        // rows' adjustments.
        var unsoldOpenTradeQuantityObject = openTradeQuantityObjects.Last();
        CreateTrade(pbs, openTrade, unsoldOpenTradeQuantityObject, quantitySold, lTrades);
    }

    /// <summary>
    /// Scales a sold quantity through every adjustment row after the given index; other row types
    /// are skipped. When index is the last row, the quantity is returned unchanged. Example with
    /// two adjustments: 100 through 0.5 None gives 50, then through 0.333 Down gives 16.65, which
    /// floors to 16.
    /// </summary>
    static decimal CalculateUnsoldQuantities(IReadOnlyList<OpenTradeQuantityObject> openTradeQuantityObjects, int index, decimal quantity)
    {
        OpenTradeQuantityAdjustmentObject unadjustedOpenTransactionQuantityObject = null;
        // Adjustments run in list order after index, each applying its percentage and then
        // its rounding. Example: 100 sold, then a 0.5 adjustment rounded Up, gives 50; with 0.333
        // and Down, 33.3 floors to 33.
        for (var i = index + 1; i < openTradeQuantityObjects.Count; ++i)
        {
            unadjustedOpenTransactionQuantityObject = openTradeQuantityObjects[i] as OpenTradeQuantityAdjustmentObject;
            if (unadjustedOpenTransactionQuantityObject == null) continue;

            quantity = AdjustLastUnsoldQuantity(unadjustedOpenTransactionQuantityObject, quantity);

            switch (unadjustedOpenTransactionQuantityObject.QuantityRoundingType)
            {
                case RoundingType.Down:
                    quantity = Math.Floor(quantity);
                    continue;
                case RoundingType.Up:
                    quantity = Math.Ceiling(quantity);
                    break;
                case RoundingType.None:
                    break;
                default:
                    // Rounding types other than Down, Up and None throw, so a new enum value must
                    // get a case here.
                    throw new InvalidEnumException(unadjustedOpenTransactionQuantityObject.QuantityRoundingType, "Not implemented.");
            }
        }

        return quantity;
    }

    /// <summary>
    /// Applies one adjustment row's quantity change: None keeps the quantity as it is and
    /// Percentage multiplies by the stored factor. Any other type throws.
    /// </summary>
    static decimal AdjustLastUnsoldQuantity(OpenTradeQuantityAdjustmentObject openTradeQuantityAdjustmentObject, decimal quantity)
    {
        switch (openTradeQuantityAdjustmentObject.QuantityAdjustmentType)
        {
            case QuantityAdjustmentType.None:
                return quantity;
            case QuantityAdjustmentType.Percentage:
                return quantity * openTradeQuantityAdjustmentObject.QuantityAdjustmentPercentage;
            default:
                throw new InvalidEnumException(openTradeQuantityAdjustmentObject.QuantityAdjustmentType, "Not implemented.");
        }
    }

    /// <summary>
    /// Gives the open row's remaining share of the tax-deferred income. Each non-pending trust
    /// distribution adds its assigned quantity over its total quantity times its tax-deferred
    /// income, and the sum is multiplied by one minus the fraction already sold. Example: Quantity
    /// 60, sold previously 40, sold 20 gives 1 - 60/100 = 0.4; with a sum of 50 the result is 20.
    /// </summary>
    static decimal CalculateTrustDistributionAmount(OpenTradeBaseObject t, OpenTradeQuantityObject fq)
    {
        var d = t.AssignedIncomeQuantityObjects;
        var e = d.Where(a => !a.IncomeBaseObject.IsPending && a.IncomeBaseObject is TrustDistributionObject);
        var f = e.Select(a => new
        {
            Quantity = a.Quantity,
            TradeBaseObject = (TrustDistributionObject)a.IncomeBaseObject
        });
        var g = f.Sum(a => a.Quantity / a.TradeBaseObject.Quantity * a.TradeBaseObject.TaxDeferredIncome);

        var adjustedQuantity = fq.QuantitySoldPreviously + fq.QuantitySold;

        var originalQuantity = fq.Quantity + fq.QuantitySoldPreviously;
        var percentX = ((adjustedQuantity / originalQuantity) - 1) * -1;

        return percentX * g;
    }

    /// <summary>
    /// Gives a closed row's share of tax-deferred income. Only non-pending trust distributions paid
    /// on or before the close date are counted. The share is the close quantity over the row's
    /// original quantity. Example: 25 of 100 with a sum of 40 gives 10.
    /// </summary>
    static decimal CalculateTrustDistributionAmount(CloseTradeQuantityObject u)
    {
        var temp = u.OpenTradeQuantityObject.OpenTradeBaseObject.AssignedIncomeQuantityObjects
            .Where(v => !v.IncomeBaseObject.IsPending && v.IncomeBaseObject.IncomePaymentDate <= u.CloseTradeBaseObject.TransactionDateTime.Date && v.IncomeBaseObject is TrustDistributionObject);
        var fa = temp
            .Select(v => new
            {
                Quantity = v.Quantity,
                TradeBaseObject = (TrustDistributionObject)v.IncomeBaseObject
            });
        var g = fa.Sum(v => v.Quantity / v.TradeBaseObject.Quantity * v.TradeBaseObject.TaxDeferredIncome);

        var fq = u.OpenTradeQuantityObject;

        return DecimalMath.Divide(u.Quantity, fq.QuantitySoldPreviously + fq.Quantity, 0) * g;
    }


    /// <summary>
    /// Turns a tax-deferred amount into a cost multiplier: (fn(t, price, quantity) - amount) /
    /// (price * quantity). Example: fn returns 1000, amount 20, price times quantity 1000,
    /// multiplier 0.98. The margin variant below has the same body.
    /// </summary>
    static decimal CalculateIncomeMultiplier<T>(T t, decimal c, decimal fr, decimal fm, Func<T, decimal, decimal, decimal> fn) where T : OpenTradeBaseObject => DecimalMath.Divide(fn(t, fr, fm) - c, fr * fm, 1);

    static decimal CalculateMarginIncomeMultiplier<T>(T t, decimal c, decimal fr, decimal fm, Func<T, decimal, decimal, decimal> fn) where T : OpenTradeBaseObject => DecimalMath.Divide(fn(t, fr, fm) - c, fr * fm, 1);

    /// <summary>
    /// Builds or reuses the open-position view. cc is the sold quantity reported by
    /// ProcessOpenTrade, and it is added back to the row's unsold quantity including pending.
    /// </summary>
    static void CreateTrade(IBusinessModelState pbs, OpenTradeBaseObject openTrade, OpenTradeQuantityObject fq, decimal cc, ICollection<TradeBase> lTrades)
    {
        if (pbs.BusinessModelCache.GetOpenTradeBases().TryGetValue(openTrade.TypeSafeOpenTradeBaseObjectID, out var p))
        {
            lTrades.Add(p);
            return;
        }

        // Example: 30 unsold plus 20 reported sold gives 50; with Quantity 60 and 40 sold
        // previously, the adjustment ratio is 50/100 = 0.5. A result of zero or less adds nothing
        // to the list or the cache.
        var quantityUnsold = fq.QuantityUnsoldWithPendingIncluded + cc;

        if (quantityUnsold > 0)
        {
            var adjustmentRatio = quantityUnsold / (fq.Quantity + fq.QuantitySoldPreviously);

            // share trade
            if (openTrade is OpenShareTradeObject)
            {
                var t = (OpenShareTradeObject)openTrade;

                // The tax-deferred multiplier is computed only when the user setting is on, and
                // otherwise stays 1; futures and forex views take no multiplier.
                var incomeMult = AppSettingsStore.Instance.UserPortfolioManagementSettings.TaxDeferredComponentReducesCostBase ? CalculateIncomeMultiplier(t, CalculateTrustDistributionAmount(openTrade, fq), fq.Price, quantityUnsold, (v, y, ai) => MarginCalculator.ComputeNotional(v, y, ai)) : 1;
                p = new ShareTrade(pbs, t, quantityUnsold, incomeMult, adjustmentRatio);
            }
            else if (openTrade is OpenShareMarginTradeObject)
            {
                var t = (OpenShareMarginTradeObject)openTrade;

                var incomeMult = AppSettingsStore.Instance.UserPortfolioManagementSettings.TaxDeferredComponentReducesCostBase ? CalculateMarginIncomeMultiplier(t, CalculateTrustDistributionAmount(openTrade, fq), fq.Price, quantityUnsold, (v, y, ai) => MarginCalculator.ComputeNotional(v, y, ai)) : 1;
                p = new Views.ShareMarginTrade(pbs, t, quantityUnsold, incomeMult, adjustmentRatio);
            }
            // futures trade
            else if (openTrade is OpenFuturesTradeObject)
            {
                var t = (OpenFuturesTradeObject)openTrade;
                p = new Views.FuturesMarginTrade(pbs, t, quantityUnsold, adjustmentRatio);
            }
            else if (openTrade is OpenForexTradeObject)
            {
                var t = (OpenForexTradeObject)openTrade;
                p = new Views.ForexMarginTrade(pbs, t, quantityUnsold, adjustmentRatio);
            }
            else
            {
                // Open trade types other than the four handled above throw, so a new subtype needs
                // its own branch.
                throw new Exception(string.Format("[{0}] Trade Type [{1}] is not supported."
                    , "ModelServices.getTrades", openTrade.GetType()));
            }

            // Price and conversion-rate refreshes run only for a newly built view, not for a
            // cached one.
            if (pbs.Options.ShouldUpdateTradePrices())
            {
                QuoteSeriesLoader.UpdateTradePrice(pbs.PortfolioManagerState.GetNotifier(), p, pbs.Options.GetQuotesType());
            }

            if (pbs.Options.AlwaysUpdateConversionRates())
            {
                p.TickerCurrencyConversionRate.UpdateConversionRate(DateTime.Now);
            }
            lTrades.Add(p);

            pbs.BusinessModelCache.AddCloseTradeQuantity(openTrade.TypeSafeOpenTradeBaseObjectID, p);
        }
    }

    /// <summary>
    /// Builds or reuses the view for one close row, keyed in the cache by the close row's ID.
    /// </summary>
    static void CreateTrade(IBusinessModelState pbs, CloseTradeBaseObject closeTrade, CloseTradeQuantityObject r, ICollection<TradeBase> lTrades)
    {
        if (pbs.BusinessModelCache.GetCloseTradeQuantities().TryGetValue(r.TypeSafeCloseTradeQuantityObjectID, out var @do))
        {
            lTrades.Add(@do);
            return;
        }

        var openTradeQuantityObject = r.OpenTradeQuantityObject;
        // adjustmentRatio is this close row's share of the open row's original quantity;
        // quantityRatio is its share of the close trade's non-pending quantity. Example: 25 closed
        // from an original 100 and a close trade of 50 gives 0.25 and 0.5.
        var adjustmentRatio = DecimalMath.Divide(r.Quantity, openTradeQuantityObject.QuantitySoldPreviously + openTradeQuantityObject.Quantity, 0);
        var quantityRatio = DecimalMath.Divide(r.Quantity, closeTrade.QuantityWithPendingExcluded, 1);

        // share trade
        if (closeTrade is CloseShareTradeObject)
        {
            // The open trade is cast to the type that matches the close trade, so a mismatched
            // pair throws InvalidCastException.
            var f = (OpenShareTradeObject)openTradeQuantityObject.OpenTradeBaseObject;
            var g = (CloseShareTradeObject)closeTrade;
            var incomeMult = AppSettingsStore.Instance.UserPortfolioManagementSettings.TaxDeferredComponentReducesCostBase ? CalculateIncomeMultiplier(f, CalculateTrustDistributionAmount(r), r.OpenTradeQuantityObject.Price, r.Quantity, (h, ai, aj) => MarginCalculator.ComputeNotional(h, ai, aj)) : 1;
            @do = new ShareTrade(pbs, f, incomeMult, adjustmentRatio, r, g, quantityRatio);
        }
        else if (closeTrade is CloseShareMarginTradeObject)
        {
            var f = (OpenShareMarginTradeObject)openTradeQuantityObject.OpenTradeBaseObject;
            var g = (CloseShareMarginTradeObject)closeTrade;

            var incomeMult = AppSettingsStore.Instance.UserPortfolioManagementSettings.TaxDeferredComponentReducesCostBase ? CalculateMarginIncomeMultiplier(f, CalculateTrustDistributionAmount(r), r.OpenTradeQuantityObject.Price, r.Quantity, (h, ai, aj) => MarginCalculator.ComputeNotional(h, ai, aj)) : 1;
            @do = new Views.ShareMarginTrade(pbs, f, incomeMult, adjustmentRatio, r, g, quantityRatio);
        }
        // futures trade
        else if (closeTrade is CloseFuturesTradeObject)
        {
            var f = (OpenFuturesTradeObject)openTradeQuantityObject.OpenTradeBaseObject;
            var tradeDender = (CloseFuturesTradeObject)closeTrade;
            @do = new Views.FuturesMarginTrade(pbs, f, adjustmentRatio, r, tradeDender, quantityRatio);
        }
        else if (closeTrade is CloseForexTradeObject)
        {
            var f = (OpenForexTradeObject)openTradeQuantityObject.OpenTradeBaseObject;
            var tradeDender = (CloseForexTradeObject)closeTrade;
            @do = new Views.ForexMarginTrade(pbs, f, adjustmentRatio, r, tradeDender, quantityRatio);
        }
        else
        {
            // Close trade types other than the four handled above throw, the same as in the
            // open-trade overload.
            throw new Exception(string.Format("[{0}] Trade Type [{1}] is not supported."
                , "ModelServices.getTrades", closeTrade.GetType()));
        }

        lTrades.Add(@do);
        // Caching the view lets a later pass that reaches this row again take the early return
        // above.
        pbs.BusinessModelCache.AddCloseTradeQuantity(r.TypeSafeCloseTradeQuantityObjectID, @do);
    }
}
