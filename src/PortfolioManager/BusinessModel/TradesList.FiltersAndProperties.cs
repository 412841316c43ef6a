/*
 * Extends the trade list with percentage and per-key breakdowns of grouped sub-lists, ordered top
 * and bottom selections of trades, predicate filters, and read-only summary properties. Each
 * dictionary helper takes groups of trades already split into sub-lists by some key and reads the
 * matching total from each sub-list. Relative helpers divide each sub-list total by the same total
 * on this list. Filter methods only register a predicate through AddFilter, and lookups they
 * depend on run when the filter is added. The properties read a backing member's Value on each
 * access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
    public partial class TradesList : FilterableBusinessModelList<TradeBase>
    {
        /// <summary>
        /// Builds a share-of-total map: each sub-list's sell net amount is passed with this list's
        /// own sell net amount to DecimalMath.GetPercentageOfTotal, so the result is nullable and
        /// its handling of a zero total is left to that helper. Keys come from a dictionary, so Add
        /// cannot see a duplicate.
        /// </summary>
        private Dictionary<T, decimal?> RelativeSellNetAmounts<T>(
            IReadOnlyDictionary<T, TradesList> valueDictionary)
        {
            var percentages = new Dictionary<T, decimal?>();
            // Read once before the loop so every entry is measured against the same denominator.
            var totalAmount = TotalSellNetAmount.Value;
            foreach (var keyValuePair in valueDictionary) {
                var percentageOfTotal =
                    DecimalMath.GetPercentageOfTotal(keyValuePair.Value.TotalSellNetAmount.Value, totalAmount);
                percentages.Add(keyValuePair.Key, percentageOfTotal);
            }

            return percentages;
        }

        /// <summary>
        /// Same pattern as RelativeSellNetAmounts, but the numerator and denominator are the
        /// initial margin with costs.
        /// </summary>
        private Dictionary<T, decimal?> RelativeInitialMarginWithCosts<T>(
            IReadOnlyDictionary<T, TradesList> valueDictionary)
        {
            var percentages = new Dictionary<T, decimal?>();
            var totalAmount = TotalInitialMarginWithCosts.Value;
            foreach (var keyValuePair in valueDictionary) {
                var percentageOfTotal =
                    DecimalMath.GetPercentageOfTotal(keyValuePair.Value.TotalInitialMarginWithCosts.Value, totalAmount);
                percentages.Add(keyValuePair.Key, percentageOfTotal);
            }

            return percentages;
        }

        /// <summary>
        /// Copies each sub-list's total sell net amount under the same key; static because it reads
        /// only the passed sub-lists, never this list.
        /// </summary>
        private static Dictionary<T, Money> SellNetAmountsByKey<T>(
            IReadOnlyDictionary<T, TradesList> valueDictionary)
        {
            var result = new Dictionary<T, Money>();
            foreach (var keyValuePair in valueDictionary) {
                result.Add(keyValuePair.Key, keyValuePair.Value.TotalSellNetAmount);
            }

            return result;
        }

        /// <summary>
        /// Same key-to-total copy as SellNetAmountsByKey, using initial margin with costs.
        /// </summary>
        private static Dictionary<T, Money> InitialMarginWithCostsByKey<T>(
            IReadOnlyDictionary<T, TradesList> valueDictionary)
        {
            var result = new Dictionary<T, Money>();
            foreach (var keyValuePair in valueDictionary) {
                result.Add(keyValuePair.Key, keyValuePair.Value.TotalInitialMarginWithCosts);
            }

            return result;
        }

        /// <summary>
        /// Orders ascending by the selector, pairs each trade with its ticker, and buffers the
        /// first limit items. Null selector values sort before all numbers, so trades without a
        /// value come first. A limit above the count returns every trade, and zero or a negative
        /// limit returns none. OrderBy is stable, so ties keep list order.
        /// </summary>
        private ResultList<Tuple<TickerBase, TradeBase>> TakeLowestTrades(int limit,
            Func<TradeBase, decimal?> orderByFunc)
        {
            var orderedTrades = BusinessModels.OrderBy(orderByFunc);
            var mappedTrades = orderedTrades.Select(trade => new Tuple<TickerBase, TradeBase>(
                trade.Ticker, trade));
            // The query is deferred until this call buffers it, so the ordering runs here and not
            // when the result is read later.
            return EnumerableExtensions.ToBufferedList(mappedTrades.Take(limit));
        }

        /// <summary>
        /// Mirror of TakeLowestTrades with a descending order, so null selector values end up last
        /// and only fill the result when fewer valued trades than limit exist.
        /// </summary>
        private ResultList<Tuple<TickerBase, TradeBase>> TakeHighestTrades(int limit,
            Func<TradeBase, decimal?> orderByFunc)
        {
            var orderedTrades = BusinessModels.OrderByDescending(orderByFunc);
            var mappedTrades = orderedTrades.Select(trade => new Tuple<TickerBase, TradeBase>(
                trade.Ticker, trade));
            return EnumerableExtensions.ToBufferedList(mappedTrades.Take(limit));
        }

        #region Filters

        public void AddWhereBuyDateLessThenEqualToFilter(DateTime buyDate)
        {
            AddFilter(trade => trade.BuyDateTime <= buyDate);
        }

        public void AddWhereBuyDateLessThenFilter(DateTime buyDate)
        {
            AddFilter(trade => trade.BuyDateTime < buyDate);
        }

        public void AddWhereBuyDateGreaterThenFilter(DateTime buyDate)
        {
            AddFilter(trade => trade.BuyDateTime > buyDate);
        }

        public void AddWhereBuyDateGreaterThenEqualToFilter(DateTime buyDate)
        {
            AddFilter(trade => trade.BuyDateTime >= buyDate);
        }

        /// <summary>
        /// SellDate is nullable, and a lifted comparison with null is false, so unsold trades never
        /// pass this or the next three sell-date filters.
        /// </summary>
        public void AddWhereSellDateLessThenEqualToFilter(DateTime sellDate)
        {
            AddFilter(trade => trade.SellDate <= sellDate);
        }

        public void AddWhereSellDateLessThenFilter(DateTime sellDate)
        {
            AddFilter(trade => trade.SellDate < sellDate);
        }

        public void AddWhereSellDateGreaterThenFilter(DateTime sellDate)
        {
            AddFilter(trade => trade.SellDate > sellDate);
        }

        public void AddWhereSellDateGreaterThenEqualToFilter(DateTime sellDate)
        {
            AddFilter(trade => trade.SellDate >= sellDate);
        }

        /// <summary>
        /// IsSold is checked first so the short-circuit keeps SellDate.Value from being read on
        /// trades the flag marks as unsold.
        /// </summary>
        public void AddWhereSellDateLessThenEqualToFilterIfSold(DateTime sellDate)
        {
            AddFilter(trade => trade.IsSold && trade.SellDate.Value <= sellDate);
        }

        public void AddWhereSellDateLessThenFilterIfSold(DateTime sellDate)
        {
            AddFilter(trade => trade.IsSold && trade.SellDate.Value < sellDate);
        }

        public void AddWhereSellDateGreaterThenFilterIfSold(DateTime sellDate)
        {
            AddFilter(trade => trade.IsSold && trade.SellDate.Value > sellDate);
        }

        public void AddWhereSellDateGreaterThenEqualToFilterIfSold(DateTime sellDate)
        {
            AddFilter(trade => trade.IsSold && trade.SellDate.Value >= sellDate);
        }

        public void AddWhereOpenTradeIDFilter(TypeSafeObjectID<OpenTradeBaseObject> openTradeBaseObjectID)
        {
            // Only the Oid is compared, not the whole typed ID.
            AddFilter(trade => trade.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID.Oid == openTradeBaseObjectID.Oid);
        }

        public void AddWhereTradeGroupIDFilter(TypeSafeObjectID<TradeGroupObject> tradeGroupObjectID)
        {
            AddFilter(trade => trade.TradeGroups.ContainsTradeGroup(tradeGroupObjectID));
        }

        /// <summary>
        /// The union is resolved from the cache when the filter is added, not when it runs, and an
        /// unknown ID throws BusinessException straight away. The lambda captures the union's
        /// TradeGroups, so a trade passes when it shares at least one group with the union.
        /// </summary>
        public void AddWhereTradeGroupUnionIDFilter(TypeSafeObjectID<TradeGroupUnionObject> tradeGroupUnionObjectID)
        {
            if (!BusinessModelState.BusinessModelCache.TryGetTradeGroupUnion(BusinessModelState, tradeGroupUnionObjectID,
                out var tgu))
                throw new BusinessException(ResourceStrings.Lookup(-467425832));

            AddFilter(trade => trade.TradeGroups.IntersectsWith(tgu.TradeGroups));
        }

        public void AddWhereTickerInWatchListFilter(TypeSafeObjectID<WatchListObject> watchListObjectID)
        {
            // Like the trade-group-union filter, the watch list is looked up once here and an
            // unknown ID throws before any filter is registered.
            if (!BusinessModelState.BusinessModelCache.TryGetWatchList(BusinessModelState, watchListObjectID,
                    out var watchListObject))
                throw new BusinessException(ResourceStrings.Lookup(-467425917));

            AddFilter(trade =>
                watchListObject.Tickers.BusinessModels.Contains(trade.Ticker));
        }

        /// <summary>
        /// Keeps trades bought strictly before end that are either still open or sold on or after
        /// start. Because &amp;&amp; binds tighter than ||, an unsold trade needs only the buy-date
        /// test. Example with start at day 10 and end at day 20: a trade bought on day 5 and sold
        /// on day 10 passes, and one bought on day 20 fails.
        /// </summary>
        public void AddWhereActiveBetweenInclusiveFilter(DateTime start, DateTime end)
        {
            AddFilter(
                trade =>
                    trade.BuyDateTime < end && (trade.SellDate.HasValue && trade.SellDate.Value >= start ||
                    !trade.SellDate.HasValue));
        }

        /// <summary>
        /// Differs from the inclusive filter only at the start boundary: with start at day 10, a
        /// trade sold exactly on day 10 is dropped here but kept there. The end bound is strict in
        /// both.
        /// </summary>
        public void AddWhereActiveBetweenExclusiveFilter(DateTime start, DateTime end)
        {
            AddFilter(
                trade =>
                    trade.BuyDateTime < end && (trade.SellDate.HasValue && trade.SellDate.Value > start ||
                    !trade.SellDate.HasValue));
        }

        public void AddWhereInstrumentTypeFilter(InstrumentType instrumentType)
        {
            AddFilter(trade => trade.InstrumentType == instrumentType);
        }

        public void AddWherePositionTypeFilter(PositionType positionType)
        {
            AddFilter(trade => trade.PositionType == positionType);
        }

        /// <summary>
        /// Passing false keeps only trades whose IsSold flag is false, so this one method covers
        /// both open and closed selections.
        /// </summary>
        public void AddWhereIsSoldFilter(bool isSold)
        {
            AddFilter(trade => trade.IsSold == isSold);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the stored baseCurrency field directly; the other properties read a backing
        /// member's Value on each access.
        /// </summary>
        public Currency BaseCurrency => baseCurrency;

        /// <summary>
        /// Counts the entries currently in BusinessModels.
        /// </summary>
        public int Count => BusinessModels.Count;

        public IDateRange BuyDateTimeRange => TradeSummary.Value;

        public IDateRange SellDateTimeRange => sellDateTimeRange.Value;

        public int BreakEvenTradesCount => breakEvenTradesCount.Value;

        public int BreakEvenWithIncomeTradesCount => breakEvenWithIncomeTradesCount.Value;

        public int ProfitableTradesCount => profitableTradesCount.Value;

        public int ProfitableWithIncomeTradesCount => profitableWithIncomeTradesCount.Value;

        public int LosingTradesCount => losingTradesCount.Value;

        public int LosingWithIncomeTradesCount => losingWithIncomeTradesCount.Value;

        public decimal? AverageDaysHeld => averageDaysHeld.Value;

        public decimal? BreakEvenAverageDaysHeld => breakEvenAverageDaysHeld.Value;

        public decimal? BreakEvenWithIncomeAverageDaysHeld => breakEvenWithIncomeAverageDaysHeld.Value;

        public decimal? ProfitableAverageDaysHeld => profitableAverageDaysHeld.Value;

        public decimal? ProfitableWithIncomeAverageDaysHeld => profitableWithIncomeAverageDaysHeld.Value;

        public decimal? LosingAverageDaysHeld => TotalDividends.Value;

        public decimal? LosingWithIncomeAverageDaysHeld => losingWithIncomeAverageDaysHeld.Value;

        /// <summary>
        /// Returns the value of MarketValue.
        /// </summary>
        public Money NetLiquidationValue => MarketValue.Value;

        public Money NetLiquidationValueAtStopLoss => stopLossNetLiquidationValue.Value;

        public Money NetLiquidationValueAtTarget => targetNetLiquidationValue.Value;

        public Money TotalBuyNetAmount => totalBuyNetAmount.Value;

        public Money TotalSellNetAmount => totalSellNetAmount.Value;

        public Money TotalInitialMarketExposure => totalInitialMarketExposure.Value;

        public Money AverageInitialMarketExposure => averageInitialMarketExposure.Value;

        public Money SmallestInitialMarketExposure => smallestInitialMarketExposure.Value;

        public Money LargestInitialMarketExposure => largestInitialMarketExposure.Value;

        public Money TotalFinalMarketExposure => totalFinalMarketExposure.Value;

        public Money AverageFinalMarketExposure => averageFinalMarketExposure.Value;

        public Money SmallestFinalMarketExposure => TaxTotal.Value;

        public Money LargestFinalMarketExposure => AccruedInterest.Value;

        public Money TotalInitialMargin => FxGain.Value;

        public Money TotalInitialMarginWithCosts => FxLoss.Value;

        public Money AverageInitialMarginWithCosts => averageInitialMarginWithCosts.Value;

        public Money SmallestInitialMarginWithCosts => RealizedLoss.Value;

        public Money LargestInitialMarginWithCosts => UnrealizedProfit.Value;

        /// <summary>
        /// The profit/loss totals and AverageProfitLoss below are read from their notifier members'
        /// Value.
        /// </summary>
        public Money TotalProfitLoss => TotalProfitLossNotifier.Value;

        public Money TotalProfitLossWithIncome => OpenPositionValue.Value;

        public Money TotalProfit => ClosedPositionValue.Value;

        public Money TotalProfitWithIncome => totalProfitWithIncome.Value;

        public Money TotalLoss => AverageBuyPrice.Value;

        public Money TotalLossWithIncome => AverageSellPrice.Value;

        public Money TotalNetIncomeAmount => OpeningCost.Value;

        public Money AverageProfitLoss => AverageProfitLossNotifier.Value;

        #endregion
    }
}
