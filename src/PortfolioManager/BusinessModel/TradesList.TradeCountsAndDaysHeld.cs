/*
 * Counts trades by the sign of ProfitLoss or ProfitLossWithIncome, and averages DaysHeld over all
 * trades or over the break-even or profitable subsets. Each Compute or Count method walks
 * BusinessModels once and reads each trade's values directly. Each Link method hands
 * GetPropertyChangedLinks().SubscribeLazy three things: a selector naming one trade member, a
 * callback that resets the matching backing field, and the property that exposes the result.
 * Statistics that depend on two trade members, such as the break-even averages, register two
 * links, so a change to either one resets the same field.
 */
using System;
using PortfolioManager.Enums;
using PortfolioManager.Model;
using PortfolioManager.Model.Accounts;
using PortfolioManager.Model.Events;
using PortfolioManager.Model.Flags;
using PortfolioManager.Model.Trading;
using PortfolioManager.Model.Transactions;
using PortfolioManager.Model.Utils;
using PortfolioManager.Util;
using PortfolioManager.Util.EventHandlers;
using PortfolioManager.Util.Extensions;
using PortfolioManager.Util.PropertyChangedLinker;

namespace PortfolioManager.BusinessModel
{
    public partial class TradesList : FilterableBusinessModelList<TradeBase>
    {
        private void LinkBreakEvenWithIncomeTradesCount()
        {
            // The selector picks ProfitLossWithIncome from the reduced trade type. The callback
            // only resets breakEvenWithIncomeTradesCount, which is the same step
            // NotifyBreakEvenWithIncomeTradesCountChanged takes.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, int>(this,
                         x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLossWithIncome,
                         () => breakEvenWithIncomeTradesCount.Reset(),
                         () => BreakEvenWithIncomeTradesCount);
        }

        private void NotifyBreakEvenWithIncomeTradesCountChanged()
        {
            breakEvenWithIncomeTradesCount.Reset();
        }

        private int CountProfitableTrades()
        {
            var count = 0;
            foreach (var trade in BusinessModels)
            {
                // A null value makes the lifted comparison below false, so trades with no
                // ProfitLoss value are skipped, and a trade at exactly zero is skipped too.
                // Example: values 5, 0, -2 and null give a count of 1.
                decimal? profitLoss = trade.ProfitLoss.Value;

                var isProfitable = profitLoss > 0;
                if (!isProfitable)
                {
                    continue;
                }

                count++;
            }

            return count;
        }

        private void LinkProfitableTradesCount()
        {
            // This link passes the Notify method itself rather than a lambda, as the break-even
            // and losing links do; both forms reset the same backing field.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, int>(this,
                         x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLoss,
                         NotifyProfitableTradesCountChanged,
                         () => ProfitableTradesCount);
        }

        private void NotifyProfitableTradesCountChanged()
        {
            profitableTradesCount.Reset();
        }

        private int CountProfitableWithIncomeTrades()
        {
            var count = 0;
            foreach (var trade in BusinessModels)
            {
                // Same rule as CountProfitableTrades, but on ProfitLossWithIncome, so the two
                // counts can differ. Example: a trade with ProfitLoss -1 and ProfitLossWithIncome
                // 2 counts here but not there.
                decimal? profitLossWithIncome = trade.ProfitLossWithIncome.Value;

                var isProfitable = profitLossWithIncome > 0;
                if (!isProfitable)
                {
                    continue;
                }

                count++;
            }

            return count;
        }

        private void LinkProfitableWithIncomeTradesCount()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, int>(this,
                         x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLossWithIncome,
                         NotifyProfitableWithIncomeTradesCountChanged,
                         () => ProfitableWithIncomeTradesCount);
        }

        private void NotifyProfitableWithIncomeTradesCountChanged()
        {
            profitableWithIncomeTradesCount.Reset();
        }

        private int CountLosingTrades()
        {
            var count = 0;
            foreach (var trade in BusinessModels)
            {
                // A null value fails the < 0 test, so trades without a value count as neither
                // losing nor profitable. Example: values 5, 0, -2 and null give a losing count of
                // 1.
                decimal? profitLoss = trade.ProfitLoss.Value;

                var isLosing = profitLoss < 0;
                if (!isLosing)
                {
                    continue;
                }

                count++;
            }

            return count;
        }

        private void LinkLosingTradesCount()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, int>(this,
                         x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLoss,
                         () => losingTradesCount.Reset(),
                         () => LosingTradesCount);
        }

        private void NotifyLosingTradesCountChanged()
        {
            losingTradesCount.Reset();
        }

        private int CountLosingWithIncomeTrades()
        {
            var count = 0;
            foreach (var trade in BusinessModels)
            {
                // Membership is decided by ProfitLossWithIncome, so a trade losing on ProfitLoss
                // can still be left out here.
                decimal? profitLossWithIncome = trade.ProfitLossWithIncome.Value;

                var isLosing = profitLossWithIncome < 0;
                if (!isLosing)
                {
                    continue;
                }

                count++;
            }

            return count;
        }

        private void LinkLosingWithIncomeTradesCount()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, int>(this,
                         x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLossWithIncome,
                         () => losingWithIncomeTradesCount.Reset(),
                         () => LosingWithIncomeTradesCount);
        }

        private void NotifyLosingWithIncomeTradesCountChanged()
        {
            losingWithIncomeTradesCount.Reset();
        }

        private decimal? ComputeAverageDaysHeld()
        {
            // The divisor is Count, every trade in the list, not only those with a nonzero result.
            // Example: DaysHeld of 3, 5 and 10 sum to 18, giving 18 / 3 = 6. An empty list passes
            // zero for both arguments to SafeDivide.
            var daysHeldSum = 0;
            foreach (var trade in BusinessModels)
            {
                daysHeldSum += trade.DaysHeld;
            }

            return DecimalMath.SafeDivide(Convert.ToDecimal(daysHeldSum), Convert.ToDecimal(Count));
        }

        private void LinkAverageDaysHeld()
        {
            // The watched member type is int because DaysHeld is int, while the published result
            // is decimal?.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, int, decimal?>(this,
                         x => EnumerableExtensions.Reduce(x.BusinessModels).DaysHeld,
                         NotifyAverageDaysHeldChanged,
                         () => AverageDaysHeld);
        }

        private void NotifyAverageDaysHeldChanged()
        {
            averageDaysHeld.Reset();
        }

        /// <summary>
        /// Only trades whose ProfitLoss is exactly zero take part. If none match, both arguments to
        /// SafeDivide are zero.
        /// </summary>
        private decimal? ComputeBreakEvenAverageDaysHeld()
        {
            var daysHeldSum = 0;
            var count = 0;
            foreach (var trade in BusinessModels)
            {
                // A null ProfitLoss compares unequal to zero, so it is left out of both the sum
                // and the count. Example: trades at 0 with 4 days, at 0 with 8 days and at 3 with
                // 20 days give 12 / 2 = 6.
                var hasNoProfitLoss = trade.ProfitLoss.Value == 0;
                if (hasNoProfitLoss)
                {
                    daysHeldSum += trade.DaysHeld;
                    count++;
                }
            }

            return DecimalMath.SafeDivide(Convert.ToDecimal(daysHeldSum), Convert.ToDecimal(count));
        }

        private void LinkBreakEvenAverageDaysHeld()
        {
            // Two links are needed. The average changes when a qualifying trade's DaysHeld
            // changes, and also when a ProfitLoss change moves a trade into or out of the
            // break-even set.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, int, decimal?>(this,
                         x => EnumerableExtensions.Reduce(x.BusinessModels).DaysHeld,
                         () => breakEvenAverageDaysHeld.Reset(),
                         () => BreakEvenAverageDaysHeld);
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, decimal?>(this,
                         x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLoss,
                         NotifyBreakEvenAverageDaysHeldLinked,
                         () => BreakEvenAverageDaysHeld);
        }

        private void NotifyBreakEvenAverageDaysHeldChanged()
        {
            breakEvenAverageDaysHeld.Reset();
        }

        /// <summary>
        /// Passed as the callback for the ProfitLoss link above; it resets the same field as the
        /// DaysHeld link does.
        /// </summary>
        private void NotifyBreakEvenAverageDaysHeldLinked()
        {
            breakEvenAverageDaysHeld.Reset();
        }

        private decimal? ComputeBreakEvenWithIncomeAverageDaysHeld()
        {
            var daysHeldSum = 0;
            var count = 0;
            foreach (var trade in BusinessModels)
            {
                // Break-even membership here uses ProfitLossWithIncome, so a trade can fall in
                // this set while its ProfitLoss is nonzero, and the reverse.
                var hasNoProfitLoss = trade.ProfitLossWithIncome.Value == 0;
                if (hasNoProfitLoss)
                {
                    daysHeldSum += trade.DaysHeld;
                    count++;
                }
            }

            return DecimalMath.SafeDivide(Convert.ToDecimal(daysHeldSum), Convert.ToDecimal(count));
        }

        private void LinkBreakEvenWithIncomeAverageDaysHeld()
        {
            // Mirrors LinkBreakEvenAverageDaysHeld: both DaysHeld and ProfitLossWithIncome feed
            // the result, and either link resets breakEvenWithIncomeAverageDaysHeld.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, int, decimal?>(this,
                         x => EnumerableExtensions.Reduce(x.BusinessModels).DaysHeld,
                         NotifyBreakEvenWithIncomeAverageDaysHeldChanged,
                         () => BreakEvenWithIncomeAverageDaysHeld);
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, decimal?>(this,
                         x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLossWithIncome,
                         () => breakEvenWithIncomeAverageDaysHeld.Reset(),
                         () => BreakEvenWithIncomeAverageDaysHeld);
        }

        private void NotifyBreakEvenWithIncomeAverageDaysHeldChanged()
        {
            breakEvenWithIncomeAverageDaysHeld.Reset();
        }

        private void NotifyBreakEvenWithIncomeAverageDaysHeldLinked()
        {
            breakEvenWithIncomeAverageDaysHeld.Reset();
        }

        private decimal? ComputeProfitableAverageDaysHeld()
        {
            var daysHeldSum = 0;
            var count = 0;
            foreach (var trade in BusinessModels)
            {
                // Only strictly positive ProfitLoss qualifies, so break-even and null trades are
                // excluded. Example: ProfitLoss 10 over 2 days, 7 over 6 days and -3 over 30 days
                // give 8 / 2 = 4.
                var isProfitable = trade.ProfitLoss.Value > 0;
                if (isProfitable)
                {
                    daysHeldSum += trade.DaysHeld;
                    count++;
                }
            }

            // With no profitable trades, both arguments to SafeDivide are zero.
            return DecimalMath.SafeDivide(Convert.ToDecimal(daysHeldSum), Convert.ToDecimal(count));
        }
    }
}
