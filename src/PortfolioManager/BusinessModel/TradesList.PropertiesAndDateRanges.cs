/*
 * Exposes a set of read-only figures over a list of trades, and builds the buy and sell date
 * ranges and break-even counts behind some of them. Each public property only returns the Value of
 * a member held elsewhere in the class. The Build and Count methods walk BusinessModels once per
 * call and return a fresh result. The Register methods link a property on every trade to a cached
 * member, so a change resets the cache and raises the dependent property. The Refresh methods
 * reset those caches directly, and the value is recomputed on its next read.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Portfolio;
using PortfolioManager.DatabaseModel.StockExchange;
using PortfolioManager.Presentation.Pages.Asset;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using System;
using System.Collections.Generic;

namespace PortfolioManager.BusinessModel {
    public partial class TradesList : FilterableBusinessModelList<TradeBase> {
        /// <summary>
        /// Nothing is computed in these getters. Each one reads Value on another member of the
        /// class, so what it returns and when it changes depend entirely on how that member is
        /// built and reset. Returned Money values can be null whenever the backing member yields
        /// null.
        /// </summary>
        public Money AverageProfitLossWithIncome {
            get {
                return AverageProfitLossWithIncomeNotifier.Value;
            }
        }

        public Money AverageLoss {
            get {
                return AverageLossNotifier.Value;
            }
        }

        public Money AverageLossWithIncome {
            get {
                return AverageLossWithIncomeNotifier.Value;
            }
        }

        public Money AverageProfit {
            get {
                return ExchangeCost.Value;
            }
        }

        public Money AverageProfitWithIncome {
            get {
                return WithholdingTax.Value;
            }
        }

        /// <summary>
        /// The percentage and ratio properties return decimal?, so a caller must handle null, for
        /// example when there is nothing to average over, rather than assume a number.
        /// </summary>
        public System.Nullable<decimal> AveragePercentProfitLoss {
            get {
                return ReturnOnCost.Value;
            }
        }

        public System.Nullable<decimal> AveragePercentProfitLossWithIncome {
            get {
                return ReturnOnValue.Value;
            }
        }

        public System.Nullable<decimal> AveragePercentLoss {
            get {
                return DividendYield.Value;
            }
        }

        public System.Nullable<decimal> AveragePercentLossWithIncome {
            get {
                return CashYield.Value;
            }
        }

        public System.Nullable<decimal> AveragePercentProfit {
            get {
                return TotalReturnRate.Value;
            }
        }

        public System.Nullable<decimal> AveragePercentProfitWithIncome {
            get {
                return RealizedReturnRate.Value;
            }
        }

        public System.Nullable<decimal> AnnualizedPercentProfitLoss {
            get {
                return UnrealizedReturnRate.Value;
            }
        }

        public System.Nullable<decimal> AnnualizedPercentProfitLossWithIncome {
            get {
                return WeightedAverageCost.Value;
            }
        }

        public System.Nullable<decimal> TotalPercentProfitLoss {
            get {
                return WeightedAverageValue.Value;
            }
        }

        public System.Nullable<decimal> TotalPercentProfitLossWithIncome {
            get {
                return MaxDrawdown.Value;
            }
        }

        public System.Nullable<decimal> PercentProfitable {
            get {
                return PeakValue.Value;
            }
        }

        public System.Nullable<decimal> PercentProfitableWithIncome {
            get {
                return TroughValue.Value;
            }
        }

        public System.Nullable<decimal> PercentLosing {
            get {
                return BreakEvenPrice.Value;
            }
        }

        public System.Nullable<decimal> PercentLosingWithIncome {
            get {
                return TargetPrice.Value;
            }
        }

        /// <summary>
        /// The four ranked lists pair each trade with its TickerBase as a Tuple. They are
        /// read-only, so callers cannot reorder or add to them through these properties.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<System.Tuple<TickerBase, TradeBase>> TenBestPerformingByPercentProfitLoss {
            get {
                return OpenTickerTrades.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyList<System.Tuple<TickerBase, TradeBase>> TenWorstPerformingByPercentProfitLoss {
            get {
                return ClosedTickerTrades.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyList<System.Tuple<TickerBase, TradeBase>> TenBestPerformingByProfitLoss {
            get {
                return tenBestByProfitLoss.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyList<System.Tuple<TickerBase, TradeBase>> TenWorstPerformingByProfitLoss {
            get {
                return PartialTickerTrades.Value;
            }
        }

        /// <summary>
        /// The grouping properties map each key to a whole TradesList of its own. That gives every
        /// group the same set of figures as this list, and a caller can read GroupedByCurrency and
        /// then any property of one currency's list.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<PortfolioManager.DatabaseModel.InstrumentType, TradesList> GroupedByInstrumentType {
            get {
                return TradesByInstrumentType.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<Currency, TradesList> GroupedByCurrency {
            get {
                return TradesByCurrency.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<Market, TradesList> GroupedByMarket {
            get {
                return TradesByMarket.Value;
            }
        }

        /// <summary>
        /// The allocation dictionaries are keyed the same way as the groupings above (instrument
        /// type, currency, market). The values are decimal? for percentages and Money for amounts,
        /// so entries may be null.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<PortfolioManager.DatabaseModel.InstrumentType, System.Nullable<decimal>> AssetInitialMarginWithCostsAllocationPercentByInstrumentType {
            get {
                return ReturnRateByInstrumentType.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<Currency, System.Nullable<decimal>> AssetInitialMarginWithCostsAllocationPercentByCurrency {
            get {
                return ReturnRateByCurrency.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<Market, System.Nullable<decimal>> AssetInitialMarginWithCostsAllocationPercentByMarket {
            get {
                return ReturnRateByMarket.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<PortfolioManager.DatabaseModel.InstrumentType, System.Nullable<decimal>> AssetMarketExposureAllocationPercentByInstrumentType {
            get {
                return CostByInstrumentType.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<Currency, System.Nullable<decimal>> AssetMarketExposureAllocationPercentByCurrency {
            get {
                return CostByCurrency.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<Market, System.Nullable<decimal>> AssetMarketExposureAllocationPercentByMarket {
            get {
                return CostByMarket.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<PortfolioManager.DatabaseModel.InstrumentType, Money> AssetInitialMarginWithCostsAllocationAmountByInstrumentType {
            get {
                return GainByInstrumentType.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<Currency, Money> AssetInitialMarginWithCostsAllocationAmountByCurrency {
            get {
                return GainByCurrency.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<Market, Money> AssetInitialMarginWithCostsAllocationAmountByMarket {
            get {
                return GainByMarket.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<PortfolioManager.DatabaseModel.InstrumentType, Money> AssetMarketExposureAllocationAmountByInstrumentType {
            get {
                return marketExposureByInstrumentType.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<Currency, Money> AssetMarketExposureAllocationAmountByCurrency {
            get {
                return LossByCurrency.Value;
            }
        }

        public System.Collections.Generic.IReadOnlyDictionary<Market, Money> AssetMarketExposureAllocationAmountByMarket {
            get {
                return LossByMarket.Value;
            }
        }

        public Money AverageBuyTradeExpenseAmount {
            get {
                return ProfitShare.Value;
            }
        }

        public Money TotalBuyTradeExpenseAmount {
            get {
                return LossShare.Value;
            }
        }

        public Money TotalBuyBrokerageTradeExpenseAmount {
            get {
                return ReserveAmount.Value;
            }
        }

        public Money TotalBuyMarginTradeExpenseAmount {
            get {
                return PendingAmount.Value;
            }
        }

        public Money TotalBuyOtherTradeExpenseAmount {
            get {
                return ReceivableAmount.Value;
            }
        }

        public Money AverageSellTradeExpenseAmount {
            get {
                return PayableAmount.Value;
            }
        }

        public Money TotalSellTradeExpenseAmount {
            get {
                return AdjustedCost.Value;
            }
        }

        public Money TotalSellBrokerageTradeExpenseAmount {
            get {
                return AdjustedValue.Value;
            }
        }

        public Money TotalSellMarginTradeExpenseAmount {
            get {
                return CarryForwardCost.Value;
            }
        }

        public Money TotalSellOtherTradeExpenseAmount {
            get {
                return totalSellOtherTradeExpenseAmount.Value;
            }
        }

        public Money TotalBrokerageTradeExpenseAmount {
            get {
                return ImpliedCost.Value;
            }
        }

        public Money TotalMarginTradeExpenseAmount {
            get {
                return ImpliedValue.Value;
            }
        }

        public Money TotalOtherTradeExpenseAmount {
            get {
                return SettledAmount.Value;
            }
        }

        public Money TotalTradeExpenseAmount {
            get {
                return UnsettledAmount.Value;
            }
        }

        /// <summary>
        /// The position counts return int, not a nullable type, so an empty list must surface as 0
        /// here rather than null.
        /// </summary>
        public int NumberOfPositionsWithStopLoss {
            get {
                return OpenPositionCount.Value;
            }
        }

        public int NumberOfPositionsWithoutStopLoss {
            get {
                return this.ClosedPositionCount.Value;
            }
        }

        public int NumberOfPositionsWithTarget {
            get {
                return PartialPositionCount.Value;
            }
        }

        public int NumberOfPositionsWithoutTarget {
            get {
                return this.ActivePositionCount.Value;
            }
        }

        public Money TotalOriginalRisk {
            get {
                return ReserveTotal.Value;
            }
        }

        public Money TotalValueAtRisk {
            get {
                return PendingTotal.Value;
            }
        }

        public Money AverageOriginalRisk {
            get {
                return averageOriginalRisk.Value;
            }
        }

        public Money AverageValueAtRisk {
            get {
                return PayableTotal.Value;
            }
        }

        /// <summary>
        /// The ratio properties are decimal? like the percentage figures, so null stands for a
        /// ratio that could not be produced.
        /// </summary>
        public System.Nullable<decimal> AverageRiskToRewardRatio {
            get {
                return NetCashFlow.Value;
            }
        }

        public System.Nullable<decimal> ExpectancyRatio {
            get {
                return expectancyRatio.Value;
            }
        }

        /// <summary>
        /// Starts from a new DateRange and passes each trade's BuyDateTime to ExtendRange as a
        /// one-element array, one trade at a time. With no trades, the range is returned exactly as
        /// constructed, with no dates added. The list is enumerated afresh on every call, so the
        /// result reflects the trades present at that moment.
        /// </summary>
        private IDateRange BuildBuyDateRange() {
            DateRange range = new DateRange();
            foreach (TradeBase trade in BusinessModels) {
                range.ExtendRange(false, new DateTime[] { trade.BuyDateTime });
            }
            return range;
        }

        /// <summary>
        /// Same walk as BuildBuyDateRange but over SelectedSellDateTime. It therefore depends on
        /// whichever sell date each trade currently has selected, and a change to that selection
        /// only shows up when this method is called again.
        /// </summary>
        private IDateRange BuildSellDateRange() {
            DateRange range = new DateRange();
            foreach (TradeBase trade in BusinessModels) {
                range.ExtendRange(false, new DateTime[] { trade.SelectedSellDateTime });
            }
            return range;
        }

        /// <summary>
        /// The type arguments give the owner, the type of the watched trade property and the type
        /// of the value raised. They have to agree with SelectedSellDateTime being a DateTime and
        /// SellDateTimeRange being an IDateRange.
        /// </summary>
        private void RegisterSellDateRangeLink() {
            // The lambda names the property path to watch on the trades, through Reduce. When
            // SelectedSellDateTime changes on any of them, the cached range is reset and
            // SellDateTimeRange is raised. The range is rebuilt only on the next read, not at the
            // moment of the change.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, DateTime, IDateRange>(
                this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).SelectedSellDateTime,
                () => sellDateTimeRange.Reset(),
                () => SellDateTimeRange);
        }

        /// <summary>
        /// Only clears the cached range and raises no notification. The range is rebuilt on its
        /// next read, but bound views are not told about the change through this call, unlike the
        /// subscribed link.
        /// </summary>
        private void RefreshSellDateRange() {
            this.sellDateTimeRange.Reset();
        }

        /// <summary>
        /// Counts trades whose ProfitLoss value equals exactly zero. The comparison is on decimal?,
        /// so a null result compares unequal to 0m and is not counted, and a tiny nonzero amount
        /// also misses. For example, profit/loss values 5, 0, null, -2 and 0 give a count of 2.
        /// </summary>
        private int CountBreakEvenTrades() {
            int count = 0;
            foreach (TradeBase trade in BusinessModels) {
                System.Nullable<decimal> profitLoss = trade.ProfitLoss.Value;
                if (profitLoss == 0m) {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Watches the ProfitLoss Money member on every trade in BusinessModels. When it changes on
        /// any trade, breakEvenTradesCount is reset and BreakEvenTradesCount is raised. The count
        /// is recomputed only when that property is next read.
        /// </summary>
        private void RegisterBreakEvenCountLink() {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, int>(
                this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLoss,
                () => breakEvenTradesCount.Reset(),
                () => BreakEvenTradesCount);
        }

        /// <summary>
        /// Resets the cached break-even count without raising BreakEvenTradesCount, so the new
        /// count appears only on the next read.
        /// </summary>
        private void RefreshBreakEvenCount() {
            this.breakEvenTradesCount.Reset();
        }

        /// <summary>
        /// Applies the same exact-zero rule as CountBreakEvenTrades, but to ProfitLossWithIncome. A
        /// trade with zero plain profit/loss but some income therefore counts in one tally and not
        /// the other. As before, null values are never counted.
        /// </summary>
        private int CountBreakEvenTradesWithIncome() {
            int count = 0;
            foreach (TradeBase trade in BusinessModels) {
                System.Nullable<decimal> profitLoss = trade.ProfitLossWithIncome.Value;
                if (profitLoss == 0m) {
                    count++;
                }
            }
            return count;
        }
    }
}
