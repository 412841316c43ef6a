/*
 * Works out the percentage and ranking figures for a list of trades: an annualized return, the
 * total percent profit or loss with and without income against the initial margin plus costs, the
 * share of profitable and losing trades, and top and bottom ten lists. Each figure pairs a method
 * that computes the value with a Link method. The Link method calls
 * GetPropertyChangedLinks().SubscribeLazy with three things: the source property to watch, a
 * callback that invalidates a cached value, and the target figure. A change to a source reaches
 * its callback only after the matching Link method has run.
 */
using System;

namespace PortfolioManager.BusinessModel
{
    public partial class TradesList : FilterableBusinessModelList<TradeBase>
    {
        private decimal? AnnualizedPercentProfitLoss2()
        {
            // Reading .Value on an empty nullable date throws InvalidOperationException, so both
            // range ends must be set before this runs. A sell end earlier than the buy start gives
            // a negative span.
            TimeSpan period = SellDateTimeRange.EndDate.Value - BuyDateTimeRange.StartDate.Value;
            // TotalDays keeps fractional days. A span of zero days makes the decimal division
            // below throw DivideByZeroException.
            double tradesDays = period.TotalDays;
            decimal? ret;
            // The result stays null when the with-income total percent figure is null; otherwise
            // the with-income total is annualized.
            if (TotalPercentProfitLossWithIncome != null)
                ret =
                    AverageCalculator.Pow((decimal.One + TotalPercentProfitLossWithIncome.Value),
                        new decimal(365) / Convert.ToDecimal(tradesDays)) - decimal.One;
            else
                ret = null;
            // Example, taking Pow as raising to a power: a 0.10 total over 730 days gives the
            // exponent 365/730 = 0.5, so 1.10^0.5 - 1 ≈ 0.0488 a year. Over 182.5 days the
            // exponent is 2, giving 0.21.
            return ret;
        }

        /// <summary>
        /// Marks the annualized figure for recalculation when the sell date range, the buy date
        /// range or the with-income total changes. Subscriptions are lazy, so the figure is recomputed on next
        /// read rather than at once.
        /// </summary>
        private void LinkAnnualizedPercentProfitLoss2()
        {
            // The subscription on the with-income total below reuses NotifyBuyDateRangeChanged.
            // All three sources therefore invalidate WeightedAverageCost.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => _.SellDateTimeRange, NotifySellDateRangeChanged,
                    () => AnnualizedPercentProfitLossWithIncome);

            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => _.TotalPercentProfitLossWithIncome, NotifyBuyDateRangeChanged,
                    () => AnnualizedPercentProfitLossWithIncome);

            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => _.BuyDateTimeRange, NotifyBuyDateRangeChanged,
                    () => AnnualizedPercentProfitLossWithIncome);
        }

        private void NotifySellDateRangeChanged()
        {
            WeightedAverageCost.Invalidate();
        }

        private void NotifyBuyDateRangeChanged()
        {
            WeightedAverageCost.Invalidate();
        }

        private decimal? ComputeTotalPercentProfitLoss()
        {
            // The figure measures profit or loss against the initial margin plus costs. It reads
            // the current Value of both inputs at the moment it is computed.
            return AverageCalculator.GetPercentProfitLossFromAssets(TotalProfitLoss.Value, TotalInitialMarginWithCosts.Value);
        }

        private void LinkTotalPercentProfitLoss()
        {
            // A change to either the margin or the profit/loss invalidates WeightedAverageValue
            // through its own callback.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => _.TotalInitialMarginWithCosts, NotifyTotalInitialMarginChanged2,
                    () => TotalPercentProfitLoss);

            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => _.TotalProfitLoss, NotifyTotalProfitLossChanged2,
                    () => TotalPercentProfitLoss);
        }

        private void NotifyTotalInitialMarginChanged2()
        {
            WeightedAverageValue.Invalidate();
        }

        private void NotifyTotalProfitLossChanged2()
        {
            WeightedAverageValue.Invalidate();
        }

        private decimal? ComputePercentProfitLossWithIncome()
        {
            // This is the same calculation as the plain total, with income included in the
            // numerator over the same margin-with-costs base.
            return AverageCalculator.GetPercentProfitLossFromAssets(TotalProfitLossWithIncome.Value, TotalInitialMarginWithCosts.Value);
        }

        private void LinkPercentProfitLossWithIncome()
        {
            // A change to either source invalidates MaxDrawdown.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => _.TotalInitialMarginWithCosts, NotifyInitialMarginWithCostsChanged,
                    () => TotalPercentProfitLossWithIncome);

            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => _.TotalProfitLossWithIncome, NotifyTotalProfitLossWithIncomeChanged2,
                    () => TotalPercentProfitLossWithIncome);
        }

        private void NotifyInitialMarginWithCostsChanged()
        {
            MaxDrawdown.Invalidate();
        }

        private void NotifyTotalProfitLossWithIncomeChanged2()
        {
            MaxDrawdown.Invalidate();
        }

        private decimal? ComputePercentProfitable()
        {
            // The result is a fraction, not a percent: 3 profitable trades out of 12 give 3/12 =
            // 0.25. How a Count of zero is handled is left to SafeDivide.
            return AverageCalculator.SafeDivide(Convert.ToDecimal(ProfitableTradesCount), Convert.ToDecimal(Count));
        }

        private void LinkPercentProfitable()
        {
            // A change to the profitable count invalidates PeakValue.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => _.ProfitableTradesCount, NotifyProfitableTradesChanged,
                    () => PercentProfitable);
        }

        private void NotifyProfitableTradesChanged()
        {
            PeakValue.Invalidate();
        }

        private decimal? ComputePercentProfitableWithIncome()
        {
            return AverageCalculator.SafeDivide(Convert.ToDecimal(ProfitableWithIncomeTradesCount), Convert.ToDecimal(Count));
        }

        private void LinkPercentProfitableWithIncome()
        {
            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => _.ProfitableWithIncomeTradesCount, () =>
                {
                    TroughValue.Invalidate();
                }, () => PercentProfitableWithIncome);
        }

        private void NotifyProfitableWithIncomeTradesChanged()
        {
            TroughValue.Invalidate();
        }

        private decimal? ComputePercentLosing()
        {
            // With 12 trades of which 4 are losing, the ratio is 4/12 ≈ 0.333.
            return AverageCalculator.SafeDivide(Convert.ToDecimal(LosingTradesCount), Convert.ToDecimal(Count));
        }

        private void LinkPercentLosing()
        {
            // A change to the losing count invalidates BreakEvenPrice.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => _.LosingTradesCount, NotifyLosingTradesChanged,
                    () => PercentLosing);
        }

        private void NotifyLosingTradesChanged()
        {
            BreakEvenPrice.Invalidate();
        }

        private decimal? ComputePercentLosingWithIncome()
        {
            return AverageCalculator.SafeDivide(Convert.ToDecimal(LosingWithIncomeTradesCount), Convert.ToDecimal(Count));
        }

        private void LinkPercentLosingWithIncome()
        {
            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => _.LosingWithIncomeTradesCount, () =>
                {
                    TargetPrice.Invalidate();
                }, () => PercentLosingWithIncome);
        }

        private void NotifyLosingWithIncomeTradesChanged()
        {
            TargetPrice.Invalidate();
        }

        private ResultList<Tuple<TickerBase, TradeBase>> GetTenBestByPercentProfitLoss()
        {
            // The result holds ticker and trade pairs for at most the ten trades with the highest
            // PercentProfitLoss, as chosen by TakeHighestTrades.
            return TakeHighestTrades(10, _ => _.PercentProfitLoss);
        }

        private void LinkTenBestByPercentProfitLoss()
        {
            // Reduce names the property on every trade in the list, so a change to any one
            // trade marks the ranking stale.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => EnumerableExtensions.Reduce(_.BusinessModels).PercentProfitLoss,
                    NotifyTenBestByPercentChanged, () => TenBestPerformingByPercentProfitLoss);
        }

        private void NotifyTenBestByPercentChanged()
        {
            // A change to any trade's percent figure invalidates OpenTickerTrades.
            OpenTickerTrades.Invalidate();
        }

        private ResultList<Tuple<TickerBase, TradeBase>> GetTenWorstByPercentProfitLoss()
        {
            return TakeLowestTrades(10, _ => _.PercentProfitLoss);
        }

        private void LinkTenWorstByPercentProfitLoss()
        {
            // This watches the same per-trade path as the best-ten link. A single trade's percent
            // change therefore reaches both rankings.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => EnumerableExtensions.Reduce(_.BusinessModels).PercentProfitLoss,
                    NotifyTenWorstByPercentChanged, () => TenWorstPerformingByPercentProfitLoss);
        }

        private void NotifyTenWorstByPercentChanged()
        {
            // A change to any trade's percent figure invalidates ClosedTickerTrades.
            ClosedTickerTrades.Invalidate();
        }

        private ResultList<Tuple<TickerBase, TradeBase>> GetTenBestByProfitLoss()
        {
            // The cast to decimal? gives the absolute ProfitLoss the same selector type as the
            // nullable percent figure.
            return TakeHighestTrades(10, _ => (decimal?)_.ProfitLoss);
        }

        private void LinkTenBestByProfitLoss()
        {
            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => EnumerableExtensions.Reduce(_.BusinessModels).ProfitLoss, () =>
                {
                    tenBestByProfitLoss.Invalidate();
                }, () => TenBestPerformingByProfitLoss);
        }

        private void NotifyTenBestByProfitChanged()
        {
            tenBestByProfitLoss.Invalidate();
        }

        private ResultList<Tuple<TickerBase, TradeBase>> GetTenWorstByProfitLoss()
        {
            return TakeLowestTrades(10, _ => (decimal?)_.ProfitLoss);
        }

        private void LinkTenWorstByProfitLoss()
        {
            GetPropertyChangedLinks()
                .SubscribeLazy(this, _ => EnumerableExtensions.Reduce(_.BusinessModels).ProfitLoss, () =>
                {
                    // A change to any trade's ProfitLoss invalidates PartialTickerTrades, the same
                    // step NotifyTenWorstByProfitChanged takes.
                    PartialTickerTrades.Invalidate();
                }, () => TenWorstPerformingByProfitLoss);
        }

        private void NotifyTenWorstByProfitChanged()
        {
            PartialTickerTrades.Invalidate();
        }
    }
}
