/*
 * Computes list-wide trade statistics: the average days held by winning and losing trades,
 * measured with and without income, and the net liquidation value in the base currency. The Link
 * methods register lazy subscriptions on per-trade properties, and their callbacks call Reset on
 * the backing fields of the matching statistics. The Compute methods walk BusinessModels and build
 * each value from scratch. The four averages share one pattern: sum DaysHeld and count the trades
 * whose P/L passes a sign test, then divide the sum by the count.
 */
using System;
using System.Linq.Expressions;
using DevExpress.Xpf.Grid;
using PortfolioManager.IBApi;
using PortfolioManager.Model;
using PortfolioManager.Model.Database;
using PortfolioManager.Model.Trading;
using PortfolioManager.Util;
using DevExpress.Xpf.Charts;
using PortfolioManager.Model.Utils;

namespace PortfolioManager.BusinessModel
{
    public partial class TradesList : FilterableBusinessModelList<TradeBase>
    {
        /// <summary>
        /// Either subscription fires when any trade in BusinessModels changes DaysHeld or
        /// ProfitLoss, since both inputs can move a trade into or out of the average.
        /// </summary>
        private void LinkProfitableAverageDaysHeld()
        {
            // The expression uses Reduce to name one element of BusinessModels, so the path points
            // at each item's DaysHeld rather than at a property of the list.
            GetPropertyChangedLinks().SubscribeLazy(this, x => EnumerableExtensions.Reduce(x.BusinessModels).DaysHeld,
                RefreshProfitableAverageDaysHeld, () => ProfitableAverageDaysHeld);

            // A change in P/L sign moves a trade between the profitable and losing groups, so the
            // average must be reset even when no DaysHeld value changed.
            GetPropertyChangedLinks().SubscribeLazy(this, x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLoss,
                () => profitableAverageDaysHeld.Reset(), () => ProfitableAverageDaysHeld);
        }

        private void RefreshProfitableAverageDaysHeld()
        {
            profitableAverageDaysHeld.Reset();
        }

        private void RefreshProfitableAverageDaysHeldAgain()
        {
            profitableAverageDaysHeld.Reset();
        }

        /// <summary>
        /// Only trades with ProfitLossWithIncome above zero count. For P/L of +50 over 10 days, -20
        /// over 4 days and +30 over 6 days, the result is (10 + 6) / 2 = 8.
        /// </summary>
        private decimal? ComputeProfitableWithIncomeAverageDaysHeld()
        {
            var daysHeld = 0;
            var totalTradesCount = 0;
            foreach (TradeBase trade in BusinessModels)
            {
                var pl = trade.ProfitLossWithIncome.Value;
                // Trades at exactly zero P/L fail this test and also fail the losing test, so they
                // appear in neither average.
                if (pl > 0)
                {
                    daysHeld += trade.DaysHeld;
                    totalTradesCount += 1;
                }
            }
            // The count is zero when no trade qualifies, and that case is left to SafeDivide.
            return AverageCalculator.SafeDivide(Convert.ToDecimal(daysHeld), Convert.ToDecimal(totalTradesCount));
        }



        /// <summary>
        /// This subscribes to ProfitLossWithIncome rather than ProfitLoss because the matching
        /// computation filters on the with-income figure.
        /// </summary>
        private void LinkProfitableWithIncomeAverageDaysHeld()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, x => EnumerableExtensions.Reduce(x.BusinessModels).DaysHeld,
                RefreshProfitableWithIncomeAverageDaysHeld, () => ProfitableWithIncomeAverageDaysHeld);

            GetPropertyChangedLinks().SubscribeLazy(this, x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLossWithIncome,
                () => profitableWithIncomeAverageDaysHeld.Reset(), () => ProfitableWithIncomeAverageDaysHeld);
        }

        private void RefreshProfitableWithIncomeAverageDaysHeld()
        {
            profitableWithIncomeAverageDaysHeld.Reset();
        }

        private void RefreshProfitableWithIncomeAverageDaysHeldAgain()
        {
            profitableWithIncomeAverageDaysHeld.Reset();
        }

        /// <summary>
        /// The inputs are the same as the profitable average, but the test keeps only trades whose
        /// ProfitLoss is below zero. For P/L of -5 over 3 days and -8 over 9 days, the result is 12
        /// / 2 = 6.
        /// </summary>
        private decimal? ComputeLosingAverageDaysHeld()
        {
            var daysHeld = 0;
            var totalTradesCount = 0;
            foreach (TradeBase trade in BusinessModels)
            {
                var pl = trade.ProfitLoss.Value;
                if (pl < 0)
                {
                    daysHeld += trade.DaysHeld;
                    totalTradesCount += 1;
                }
            }
            return AverageCalculator.SafeDivide(Convert.ToDecimal(daysHeld), Convert.ToDecimal(totalTradesCount));
        }

        private void LinkLosingAverageDaysHeld()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, x => EnumerableExtensions.Reduce(x.BusinessModels).DaysHeld,
                () => TotalDividends.Reset(), () => LosingAverageDaysHeld);

            GetPropertyChangedLinks().SubscribeLazy(this, x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLoss,
                () => TotalDividends.Reset(), () => LosingAverageDaysHeld);
        }

        private void RefreshLosingAverageDaysHeld()
        {
            TotalDividends.Reset();
        }

        private void RefreshLosingAverageDaysHeldAgain()
        {
            TotalDividends.Reset();
        }

        /// <summary>
        /// Trades are filtered on ProfitLossWithIncome below zero, so income can lift a trade out
        /// of this group even when its plain ProfitLoss is negative.
        /// </summary>
        private decimal? ComputeLosingWithIncomeAverageDaysHeld()
        {
            var daysHeld = 0;
            var totalTradesCount = 0;
            foreach (TradeBase trade in BusinessModels)
            {
                var pl = trade.ProfitLossWithIncome.Value;
                if (pl < 0)
                {
                    daysHeld += trade.DaysHeld;
                    totalTradesCount += 1;
                }
            }
            return AverageCalculator.SafeDivide(Convert.ToDecimal(daysHeld), Convert.ToDecimal(totalTradesCount));
        }




        /// <summary>
        /// Both handlers reset the same backing field, whether they are written inline or as a
        /// method reference.
        /// </summary>
        private void LinkLosingWithIncomeAverageDaysHeld()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, x => EnumerableExtensions.Reduce(x.BusinessModels).DaysHeld,
                () => losingWithIncomeAverageDaysHeld.Reset(), () => LosingWithIncomeAverageDaysHeld);

            GetPropertyChangedLinks().SubscribeLazy(this, x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLossWithIncome,
                RefreshLosingWithIncomeAverageDaysHeldAgain, () => LosingWithIncomeAverageDaysHeld);
        }

        private void RefreshLosingWithIncomeAverageDaysHeld()
        {
            losingWithIncomeAverageDaysHeld.Reset();
        }

        private void RefreshLosingWithIncomeAverageDaysHeldAgain()
        {
            losingWithIncomeAverageDaysHeld.Reset();
        }


        private void LinkNetLiquidationValue()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, x => EnumerableExtensions.Reduce(x.BusinessModels).InitialMargin,
                RefreshNetLiquidationValue, () => NetLiquidationValue);

            GetPropertyChangedLinks().SubscribeLazy(this, x => EnumerableExtensions.Reduce(x.BusinessModels).ProfitLoss,
                RefreshNetLiquidationValueAgain, () => NetLiquidationValue);
        }

        private void RefreshNetLiquidationValue()
        {
            MarketValue.Reset();
        }

        private void RefreshNetLiquidationValueAgain()
        {
            MarketValue.Reset();
        }

        /// <summary>
        /// The accumulator starts at zero in BaseCurrency, so an empty list yields zero in that
        /// currency.
        /// </summary>
        private Money ComputeNetLiquidationValue()
        {
            var tradesPerCurrency = new Money(BaseCurrency, 0);
            foreach (TradeBase t in BusinessModels)
            {
                // Margin is converted at the rate for the buy date, because it was committed when
                // the trade opened.
                var initMarging = BusinessModelState.CurrencyConverter.Convert(t.InitialMargin, BaseCurrency, t.BuyDateTime);
                // P/L is converted at SelectedSellDateTime, so each trade's two parts may use
                // different exchange rates.
                var pl = BusinessModelState.CurrencyConverter.Convert(t.ProfitLoss, BaseCurrency, t.SelectedSellDateTime);
              

                // For a margin of 1000 and a P/L of -150, both already in the base currency, the
                // trade adds 850.
                tradesPerCurrency += initMarging + pl;
            }
            return tradesPerCurrency;
        }

        private Money ComputeNetLiquidationValueWithStopLoss()
        {
            var tradesPerCurrency = new Money(BaseCurrency, 0);
            foreach (TradeBase t in BusinessModels)
            {
                var initMarging = BusinessModelState.CurrencyConverter.Convert(t.InitialMargin, BaseCurrency, t.BuyDateTime);
                // When a trade has an initial stop loss or target, ProfitLossAtStopLoss replaces
                // the actual P/L. Trades with type None keep their real ProfitLoss.
                var pl = t.InitialStopLossType == PortfolioManager.DatabaseModel.InitialStopLossOrTargetType.None
                    ? BusinessModelState.CurrencyConverter.Convert(t.ProfitLoss, BaseCurrency, t.SelectedSellDateTime)
                    : BusinessModelState.CurrencyConverter.Convert(t.ProfitLossAtStopLoss, BaseCurrency, t.SelectedSellDateTime);

                tradesPerCurrency += initMarging + pl;
            }
            return tradesPerCurrency;
        }
    }
}
