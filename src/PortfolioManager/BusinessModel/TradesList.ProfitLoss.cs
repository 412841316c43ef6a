/*
 * Computes the list's profit and loss aggregates (totals, profit-only and loss-only sums, net
 * income and averages) and keeps their cached values in step with the trades. Each Compute method
 * walks BusinessModels, converts every trade's figure into BaseCurrency at that trade's
 * SelectedSellDateTime, and adds it to a zero Money in BaseCurrency. Each Link method registers a
 * lazy property-changed subscription on an expression path, and its Notify callback calls Reset on
 * a cached holder. Average figures divide a total by a count, and they subscribe to both inputs.
 */
using System.Linq.Expressions;
using DevExpress.Xpo;
using PortfolioManager.BusinessModel.DataAccess.DeleteHandlers;
using PortfolioManager.BusinessModel.DataAccess.SaveHandlers;
using PortfolioManager.BusinessModel.DataAccess.Validation;
using PortfolioManager.BusinessModel.Exceptions;
using PortfolioManager.BusinessModel.Persistent;
using PortfolioManager.Util.Extensions;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Util.Types;
using SimpleInjector;

namespace PortfolioManager.BusinessModel
{
    public partial class TradesList : FilterableBusinessModelList<TradeBase>
    {
        /// <summary>
        /// The last argument names the aggregate property the subscription stands for, and the
        /// callback resets its cached value.
        /// </summary>
        private void LinkTotalProfitLoss()
        {
            // Linking through Reduce lets a change on any single trade's ProfitLoss clear the
            // lazy total, which is recomputed on next read instead of eagerly.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLoss,
                NotifyTotalProfitLossChanged, () => TotalProfitLoss);
        }

        private void NotifyTotalProfitLossChanged()
        {
            TotalProfitLossNotifier.Reset();
        }

        /// <summary>
        /// Starting from a zero amount in BaseCurrency means an empty list yields zero in
        /// BaseCurrency, and every += adds money that has already been converted to that currency.
        /// </summary>
        private Money ComputeTotalProfitLoss2()
        {
            Money profitLoss = new Money(BaseCurrency, 0m);

            foreach (TradeBase entry in BusinessModels)
            {
                // The rate date is the trade's SelectedSellDateTime, so two trades with the same
                // foreign amount can add different base amounts when they were sold on different
                // dates.
                profitLoss += BusinessModelState.CurrencyConverter.Convert(entry.ProfitLossWithIncome, BaseCurrency,
                    entry.SelectedSellDateTime);
            }

            return profitLoss;
        }

        /// <summary>
        /// This follows the same pattern as LinkTotalProfitLoss but watches ProfitLossWithIncome,
        /// so a change to any trade's income figure fires the callback.
        /// </summary>
        private void LinkTotalProfitLossWithIncome()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLossWithIncome,
                NotifyTotalProfitLossWithIncomeChanged, () => TotalProfitLossWithIncome);
        }

        private void NotifyTotalProfitLossWithIncomeChanged()
        {
            OpenPositionValue.Reset();
        }

        /// <summary>
        /// Only trades whose ProfitLoss is strictly positive are summed. For example, trades at 50,
        /// -20 and 0 give 50 before conversion, because the zero trade and the losing trade are
        /// skipped.
        /// </summary>
        private Money ComputeTotalProfit()
        {
            Money profit = new Money(BaseCurrency, 0m);

            foreach (TradeBase entry in BusinessModels)
            {
                // The sign is tested on the trade's own currency value before conversion, and that
                // test alone decides whether the trade counts.
                if (entry.ProfitLoss.Value > 0)
                {
                    profit += BusinessModelState.CurrencyConverter.Convert(entry.ProfitLoss,
                        BaseCurrency, entry.SelectedSellDateTime);
                }
            }

            return profit;
        }

        private void LinkTotalProfit()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLoss,
                NotifyTotalProfitChanged, () => TotalProfit);
        }

        private void NotifyTotalProfitChanged()
        {
            ClosedPositionValue.Reset();
        }

        /// <summary>
        /// This matches ComputeTotalProfit but filters and sums ProfitLossWithIncome, so a trade
        /// with a price loss can still count here if its income makes the combined figure positive.
        /// </summary>
        private Money ComputeTotalProfitWithIncome()
        {
            Money profit = new Money(BaseCurrency, 0m);

            foreach (TradeBase entry in BusinessModels)
            {
                if (entry.ProfitLossWithIncome.Value > 0)
                {
                    profit += BusinessModelState.CurrencyConverter.Convert(entry.ProfitLossWithIncome,
                        BaseCurrency, entry.SelectedSellDateTime);
                }
            }

            return profit;
        }

        private void LinkTotalProfitWithIncome()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLossWithIncome,
                NotifyTotalProfitWithIncomeChanged, () => TotalProfitWithIncome);
        }

        private void NotifyTotalProfitWithIncomeChanged()
        {
            totalProfitWithIncome.Reset();
        }

        /// <summary>
        /// Only strictly negative ProfitLoss values are summed, so the total keeps its negative
        /// sign. For example, trades at -20, -5 and 30 give -25 before conversion.
        /// </summary>
        private Money ComputeTotalLoss()
        {
            Money loss = new Money(BaseCurrency, 0m);

            foreach (TradeBase entry in BusinessModels)
            {
                if (entry.ProfitLoss.Value < 0)
                {
                    loss += BusinessModelState.CurrencyConverter.Convert(entry.ProfitLoss,
                        BaseCurrency,
                        entry.SelectedSellDateTime);
                }
            }

            return loss;
        }

        private void LinkTotalLoss()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLoss,
                NotifyTotalLossChanged, () => TotalLoss);
        }

        private void NotifyTotalLossChanged()
        {
            AverageBuyPrice.Reset();
        }

        /// <summary>
        /// This works like ComputeTotalLoss but filters on ProfitLossWithIncome, so income can move
        /// a trade out of the loss set.
        /// </summary>
        private Money ComputeTotalLossWithIncome()
        {
            Money loss = new Money(BaseCurrency, 0m);

            foreach (TradeBase entry in BusinessModels)
            {
                if (entry.ProfitLossWithIncome.Value < 0)
                {
                    loss += BusinessModelState.CurrencyConverter.Convert(entry.ProfitLossWithIncome,
                        BaseCurrency, entry.SelectedSellDateTime);
                }
            }

            return loss;
        }

        private void LinkTotalLossWithIncome()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLossWithIncome,
                NotifyTotalLossWithIncomeChanged, () => TotalLossWithIncome);
        }

        private void NotifyTotalLossWithIncomeChanged()
        {
            AverageSellPrice.Reset();
        }

        /// <summary>
        /// Every trade's TotalNetIncomeAmount is added with no sign filter, each converted at its
        /// own sell date.
        /// </summary>
        private Money ComputeTotalNetIncomeAmount()
        {
            Money tna = new Money(BaseCurrency, 0m);

            foreach (TradeBase entry in BusinessModels)
            {
                tna += BusinessModelState.CurrencyConverter.Convert(entry.TotalNetIncomeAmount,
                    BaseCurrency,
                    entry.SelectedSellDateTime);
            }

            return tna;
        }

        private void LinkTotalNetIncomeAmount()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this,
                x => EnumerableExtensions.Reduce(x.BusinessModels).TotalNetIncomeAmount,
                NotifyTotalNetIncomeAmountChanged, () => TotalNetIncomeAmount);
        }

        private void NotifyTotalNetIncomeAmountChanged()
        {
            OpeningCost.Reset();
        }

        /// <summary>
        /// The divisor is the number of trades in the list. For example, a total of 90 over 3
        /// trades gives 30.
        /// </summary>
        private Money ComputeAverageProfitLoss()
        {
            return TotalProfitLoss / Count;
        }

        private void LinkAverageProfitLoss()
        {
            // The average reads TotalProfitLoss, so a change to that total must invalidate the
            // cached average.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this,
                x => x.TotalProfitLoss,
                NotifyAverageProfitLossChanged, () => AverageProfitLoss);
            // This second subscription is needed because adding or removing a trade with a zero
            // result changes Count without changing the total, and the average would otherwise
            // stay stale.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, int, Money>(this,
                x => x.Count,
                NotifyAverageProfitLossChanged, () => AverageProfitLoss);
        }

        private void NotifyAverageProfitLossChanged()
        {
            AverageProfitLossNotifier.Reset();
        }

        /// <summary>
        /// This works like ComputeAverageProfitLoss but divides the income-inclusive total by the
        /// same Count of all trades.
        /// </summary>
        private Money ComputeAverageProfitLossWithIncome()
        {
            return TotalProfitLossWithIncome / Count;
        }

        private void LinkAverageProfitLossWithIncome()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this,
                x => x.TotalProfitLossWithIncome,
                NotifyAverageProfitLossWithIncomeChanged, () => AverageProfitLossWithIncome);
            GetPropertyChangedLinks().SubscribeLazy<TradesList, int, Money>(this,
                x => x.Count,
                NotifyAverageProfitLossWithIncomeChanged, () => AverageProfitLossWithIncome);
        }

        private void NotifyAverageProfitLossWithIncomeChanged()
        {
            AverageProfitLossWithIncomeNotifier.Reset();
        }

        /// <summary>
        /// Only losing trades are in the divisor. For example, a TotalLoss of -25 across 2 losing
        /// trades gives -12.5, not the total divided by every trade.
        /// </summary>
        private Money ComputeAverageLoss()
        {
            return TotalLoss / LosingTradesCount;
        }

        private void LinkAverageLoss()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this,
                x => x.TotalLoss,
                NotifyAverageLossChanged, () => AverageLoss);
            // The count subscription uses its own callback, NotifyLosingTradesCountChanged2, but
            // that callback resets the same AverageLossNotifier as the total's callback.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, int, Money>(this,
                x => x.LosingTradesCount,
                NotifyLosingTradesCountChanged2, () => AverageLoss);
        }

        private void NotifyAverageLossChanged()
        {
            AverageLossNotifier.Reset();
        }

        private void NotifyLosingTradesCountChanged2()
        {
            AverageLossNotifier.Reset();
        }

        /// <summary>
        /// The divisor is LosingWithIncomeTradesCount, the count that pairs with the
        /// income-inclusive loss total.
        /// </summary>
        private Money ComputeAverageLossWithIncome()
        {
            return TotalLossWithIncome / LosingWithIncomeTradesCount;
        }

        private void LinkAverageLossWithIncome()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this,
                x => x.TotalLossWithIncome,
                NotifyAverageLossWithIncomeChanged, () => AverageLossWithIncome);
            // As in LinkAverageLoss, a change to the count alone must also invalidate the average,
            // so the count gets its own subscription.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, int, Money>(this,
                x => x.LosingWithIncomeTradesCount,
                NotifyLosingWithIncomeTradesCountChanged2, () => AverageLossWithIncome);
        }

        private void NotifyAverageLossWithIncomeChanged()
        {
            AverageLossWithIncomeNotifier.Reset();
        }

        private void NotifyLosingWithIncomeTradesCountChanged2()
        {
            AverageLossWithIncomeNotifier.Reset();
        }

        /// <summary>
        /// The divisor is ProfitableTradesCount. For example, a TotalProfit of 80 over 4 profitable
        /// trades gives 20.
        /// </summary>
        private Money ComputeAverageProfit()
        {
            return TotalProfit / ProfitableTradesCount;
        }
    }
}
