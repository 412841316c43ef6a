/*
 * Computes average, loss-only, profit-only and annualized profit/loss figures over the trades in
 * the list, and registers lazy property-change links from their source values to the properties
 * that expose them. Each averaged figure is a pair: one from PercentProfitLoss and one from
 * PercentProfitLossWithIncome. Each Link method passes SubscribeLazy a selector for the source
 * value, a callback, and a getter for the dependent property. Several links select the same
 * per-trade source, so one change in a trade can reach more than one dependent property and
 * callback.
 */
using System;

namespace PortfolioManager.BusinessModel
{
    /// <summary>
    /// Represents a list of trades.
    /// </summary>
    public partial class TradesList : FilterableBusinessModelList<TradeBase>
    {
        /// <summary>
        /// Links the average profit to the total profit and the number of profitable trades.
        /// </summary>
        private void LinkAverageProfit()
        {
            // A TotalProfit change runs NotifyAverageProfitChanged, and a ProfitableTradesCount
            // change on the next line runs its own callback, yet both links name AverageProfit as
            // the dependent property, so either source reaches the same figure.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, trades => trades.TotalProfit, NotifyAverageProfitChanged, () => AverageProfit);
            GetPropertyChangedLinks().SubscribeLazy<TradesList, int, Money>(this, trades => trades.ProfitableTradesCount, OnProfitableTradesCountChanged, () => AverageProfit);
        }

        private void NotifyAverageProfitChanged()
        {
            ExchangeCost.Reset();
        }

        private void OnProfitableTradesCountChanged()
        {
            ExchangeCost.Reset();
        }

        /// <summary>
        /// Computes the average profit of all trades that generated income between buy and sale.
        /// </summary>
        private Money ComputeAverageProfitWithIncome()
        {
            Money total = TotalProfitWithIncome;

            // The divisor is ProfitableWithIncomeTradesCount used directly, without the
            // AverageCalculator.SafeDivide the other averages use, so the result at a count of
            // zero depends on Money's division operator.
            return total / ProfitableWithIncomeTradesCount;
        }

        private void LinkAverageProfitWithIncome()
        {
            // This link and the count link below both target AverageProfitWithIncome.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, trades => trades.TotalProfitWithIncome, OnTotalProfitWithIncomeChanged, () => AverageProfitWithIncome);
            GetPropertyChangedLinks().SubscribeLazy<TradesList, int, Money>(this, trades => trades.ProfitableWithIncomeTradesCount, OnProfitableWithIncomeTradesCountChanged, () => AverageProfitWithIncome);
        }

        private void OnTotalProfitWithIncomeChanged()
        {
            WithholdingTax.Reset();
        }

        private void OnProfitableWithIncomeTradesCountChanged()
        {
            WithholdingTax.Reset();
        }

        /// <summary>
        /// Computes the average percent profit/loss between buy and sale.
        /// </summary>
        private decimal? ComputeAveragePercentProfitLoss()
        {
            // The total starts at 0, but the addition is lifted over decimal?, so one trade with a
            // null PercentProfitLoss makes the total null for the rest of the loop; for values
            // 0.1, null, 0.2 the total ends as null, not 0.3.
            decimal? total = 0;
            foreach (TradeBase item in BusinessModels)
            {
                total = total + item.PercentProfitLoss;
            }
            // The divisor is Count, the number of all trades, including any whose value was null.
            return AverageCalculator.SafeDivide(total, Count);
        }

        private void LinkAveragePercentProfitLoss()
        {
            // The source is each trade's PercentProfitLoss taken through
            // EnumerableExtensions.Reduce; the loss and profit links below select the same source
            // with different callbacks and dependent properties.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, decimal?, decimal?>(this, trades => EnumerableExtensions.Reduce(trades.BusinessModels).PercentProfitLoss, OnAveragePercentProfitLossChanged, () => AveragePercentProfitLoss);
        }

        private void OnAveragePercentProfitLossChanged()
        {
            ReturnOnCost.Reset();
        }

        /// <summary>
        /// Computes the average percent profit/loss between buy and sale, including income.
        /// </summary>
        private decimal? ComputeAveragePercentProfitLossWithIncome()
        {
            // The same null rule applies here: one null PercentProfitLossWithIncome makes the
            // whole total, and so the value passed to SafeDivide, null.
            decimal? total = 0;
            foreach (TradeBase item in BusinessModels)
            {
                total = total + item.PercentProfitLossWithIncome;
            }
            return AverageCalculator.SafeDivide(total, Count);
        }

        private void LinkAveragePercentProfitLossWithIncome()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, decimal?, decimal?>(this, trades => EnumerableExtensions.Reduce(trades.BusinessModels).PercentProfitLossWithIncome, OnAveragePercentProfitLossWithIncomeChanged, () => AveragePercentProfitLossWithIncome);
        }

        private void OnAveragePercentProfitLossWithIncomeChanged()
        {
            ReturnOnValue.Reset();
        }

        /// <summary>
        /// Computes the average percent loss of all losing trades.
        /// </summary>
        private decimal? ComputeAveragePercentLoss()
        {
            TradeBase trade = null;
            decimal? total = 0;
            int counter = 0;
            foreach (TradeBase item in BusinessModels)
            {
                // A lifted comparison with null is false, so trades with a null value are left out
                // of both total and counter; a trade at exactly 0 counts as neither a loss here
                // nor a profit below. For -0.2, 0.1, -0.4 and null, total is -0.6 and counter is
                // 2.
                if (item.PercentProfitLoss < 0)
                {
                    trade = item;
                    total = total + trade.PercentProfitLoss;
                    counter = counter + 1;
                }
            }
            // counter can be 0 when no trade lost, and that case is left to SafeDivide.
            return AverageCalculator.SafeDivide(total, counter);
        }

        private void LinkAveragePercentLoss()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, decimal?, decimal?>(this, trades => EnumerableExtensions.Reduce(trades.BusinessModels).PercentProfitLoss, OnAveragePercentLossChanged, () => AveragePercentLoss);
        }

        private void OnAveragePercentLossChanged()
        {
            DividendYield.Reset();
        }

        /// <summary>
        /// Computes the average percent loss of all losing trades, including income.
        /// </summary>
        private decimal? ComputeAveragePercentLossWithIncome()
        {
            TradeBase trade = null;
            decimal? total = 0;
            int counter = 0;
            foreach (TradeBase item in BusinessModels)
            {
                // Same filtering as the plain loss average, but on PercentProfitLossWithIncome, so
                // a trade can be a loss here and not there.
                if (item.PercentProfitLossWithIncome < 0)
                {
                    trade = item;
                    total = total + trade.PercentProfitLossWithIncome;
                    counter = counter + 1;
                }
            }
            return AverageCalculator.SafeDivide(total, counter);
        }

        private void LinkAveragePercentLossWithIncome()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, decimal?, decimal?>(this, trades => EnumerableExtensions.Reduce(trades.BusinessModels).PercentProfitLossWithIncome, OnAveragePercentLossWithIncomeChanged, () => AveragePercentLossWithIncome);
        }

        private void OnAveragePercentLossWithIncomeChanged()
        {
            CashYield.Reset();
        }

        /// <summary>
        /// Computes the average percent profit of all profitable trades.
        /// </summary>
        private decimal? ComputeAveragePercentProfit()
        {
            TradeBase trade = null;
            decimal? total = 0;
            int counter = 0;
            foreach (TradeBase item in BusinessModels)
            {
                // Only values strictly above zero count; for 0.1, 0, 0.3 and -0.2, total is 0.4
                // and counter is 2.
                if (item.PercentProfitLoss > 0)
                {
                    trade = item;
                    total = total + trade.PercentProfitLoss;
                    counter = counter + 1;
                }
            }
            return AverageCalculator.SafeDivide(total, counter);
        }

        private void LinkAveragePercentProfit()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, decimal?, decimal?>(this, trades => EnumerableExtensions.Reduce(trades.BusinessModels).PercentProfitLoss, OnAveragePercentProfitChanged, () => AveragePercentProfit);
        }

        private void OnAveragePercentProfitChanged()
        {
            TotalReturnRate.Reset();
        }

        /// <summary>
        /// Computes the average percent profit of all profitable trades, including income.
        /// </summary>
        private decimal? ComputeAveragePercentProfitWithIncome()
        {
            TradeBase trade = null;
            decimal? total = 0;
            int counter = 0;
            foreach (TradeBase item in BusinessModels)
            {
                if (item.PercentProfitLossWithIncome > 0)
                {
                    trade = item;
                    total = total + trade.PercentProfitLossWithIncome;
                    counter = counter + 1;
                }
            }
            return AverageCalculator.SafeDivide(total, counter);
        }

        private void LinkAveragePercentProfitWithIncome()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, decimal?, decimal?>(this, trades => EnumerableExtensions.Reduce(trades.BusinessModels).PercentProfitLossWithIncome, OnAveragePercentProfitWithIncomeChanged, () => AveragePercentProfitWithIncome);
        }

        private void OnAveragePercentProfitWithIncomeChanged()
        {
            RealizedReturnRate.Reset();
        }

        /// <summary>
        /// Computes the annualized percent profit/loss between buy and sale.
        /// </summary>
        private decimal? ComputeAnnualizedPercentProfitLoss()
        {
            // The span runs from the start of the buy range to the end of the sell range, and both
            // must be set before any arithmetic runs; otherwise the result is null.
            if (BuyDateTimeRange.StartDate.HasValue && SellDateTimeRange.EndDate.HasValue)
            {
                return MathHelpers.InvokeOrFallback<decimal>(() =>
                {
                    // The span is negative when the sell range ends before the buy range starts.
                    TimeSpan timeSpan = SellDateTimeRange.EndDate.Value - BuyDateTimeRange.StartDate.Value;

                    double totalDays = timeSpan.TotalDays;

                    if (TotalPercentProfitLoss != null)
                    {
                        // The exponent scales the total return to a 365-day year: with
                        // TotalPercentProfitLoss 0.10 over 730 days, the exponent is 365 / 730 =
                        // 0.5, and the result is SafePow(1.10, 0.5) - 1. When both dates are
                        // equal, totalDays is 0 and decimal division by zero throws
                        // DivideByZeroException inside the delegate given to InvokeOrFallback.
                        return AverageCalculator.SafePow(1 + TotalPercentProfitLoss.Value, (decimal)365 / Convert.ToDecimal(totalDays)) - 1;
                    }
                    else
                    {
                        return null;
                    }
                }, null);
            }
            else
            {
                return null;
            }
        }

        private void LinkAnnualizedPercentProfitLoss()
        {
            // The dependency is on both the sell range and the buy range.
            GetPropertyChangedLinks().SubscribeLazy(this, trades => trades.SellDateTimeRange, OnAnnualizedPercentProfitLossChanged, () => AnnualizedPercentProfitLoss);
            // Both range links use the same callback, so a change to either date range is handled
            // alike.
            GetPropertyChangedLinks().SubscribeLazy(this, trades => trades.BuyDateTimeRange, OnAnnualizedPercentProfitLossChanged, () => AnnualizedPercentProfitLoss);
            // A third link ties TotalPercentProfitLoss to AnnualizedPercentProfitLoss, because the
            // value depends on the total return as well as on the two dates.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, decimal?, decimal?>(this, trades => trades.TotalPercentProfitLoss, OnTotalPercentProfitLossChanged, () => AnnualizedPercentProfitLoss);
        }

        private void OnAnnualizedPercentProfitLossChanged()
        {
            UnrealizedReturnRate.Reset();
        }

        private void OnTotalPercentProfitLossChanged()
        {
            UnrealizedReturnRate.Reset();
        }

        private decimal? ComputeAnnualizedPercentProfitLossLazy()
        {
            // This method uses the same date guard as ComputeAnnualizedPercentProfitLoss, so the
            // delegate given to InvokeOrFallback runs only when both dates exist; otherwise it
            // returns null.
            if (BuyDateTimeRange.StartDate.HasValue && SellDateTimeRange.EndDate.HasValue)
            {
                return MathHelpers.InvokeOrFallback<decimal>(new Func<decimal?>(AnnualizedPercentProfitLoss2), null);
            }
            return null;
        }
    }
}
