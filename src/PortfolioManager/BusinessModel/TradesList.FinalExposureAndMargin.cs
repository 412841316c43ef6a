/*
 * Aggregates per-trade Money figures across BusinessModels into single values in BaseCurrency:
 * totals, averages and smallest or largest values of final market exposure, initial margin and
 * margin with costs, plus total profit/loss. Each Compute method converts every item with
 * BusinessModelState.CurrencyConverter at one of that item's dates, then sums it or keeps the
 * extreme value. Each Bind method registers, through GetPropertyChangedLinks().SubscribeLazy, a
 * property path on the items, a callback that resets a cached value, and the getter of the
 * aggregate property. The averages depend on the totals and on Count, so they are subscribed to
 * both.
 */
using System;
using System.Linq;

namespace PortfolioManager.BusinessModel
{
    public partial class TradesList
    {
        /// <summary>
        /// Watches InitialMarketExposure reached through BusinessModels.Reduce(), and clears the
        /// cached largestInitialMarketExposure when it changes so LargestInitialMarketExposure is
        /// worked out again on its next read.
        /// </summary>
        private void BindLargestInitialMarketExposure()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, t => t.BusinessModels.Reduce().InitialMarketExposure, () => largestInitialMarketExposure.Reset(), () => LargestInitialMarketExposure);
        }

        private void NotifyLargestInitialMarketExposureChanged()
        {
            largestInitialMarketExposure.Reset();
        }

        /// <summary>
        /// Sums the items' final exposure after converting each one to BaseCurrency at its
        /// SelectedSellDateTime. The sum starts at zero in BaseCurrency, so an empty list yields
        /// zero. Example: items worth 100 and 50 after conversion give 150.
        /// </summary>
        private Money ComputeTotalFinalMarketExposure()
        {
            var sum = new Money(BaseCurrency, 0);
            foreach (var item in BusinessModels)
                sum += BusinessModelState.CurrencyConverter.Convert(item.FinalMarketExposure, BaseCurrency, item.SelectedSellDateTime);
            return sum;
        }

        /// <summary>
        /// Any change to an item's FinalMarketExposure runs NotifyTotalFinalMarketExposureChanged,
        /// which clears the cached total.
        /// </summary>
        private void BindTotalFinalMarketExposure()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, t => t.BusinessModels.Reduce().FinalMarketExposure, NotifyTotalFinalMarketExposureChanged, () => TotalFinalMarketExposure);
        }

        private void NotifyTotalFinalMarketExposureChanged()
        {
            totalFinalMarketExposure.Reset();
        }

        /// <summary>
        /// Reads the TotalFinalMarketExposure property rather than looping again, so it reuses the
        /// cached total. Example: a total of 300 over a Count of 3 gives 100.
        /// </summary>
        private Money ComputeAverageFinalMarketExposure()
        {
            return TotalFinalMarketExposure / Count;
        }

        private void BindAverageFinalMarketExposure()
        {
            // The average depends on the total, so a change there must clear the cached average.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, t => t.TotalFinalMarketExposure, () => averageFinalMarketExposure.Reset(), () => AverageFinalMarketExposure);
            // A change in Count alone also changes the average, so it gets its own subscription of
            // type int.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, int, Money>(this, t => t.Count, NotifyAverageFinalMarketExposureOnCountChanged, () => AverageFinalMarketExposure);
        }

        private void NotifyAverageFinalMarketExposureChanged()
        {
            averageFinalMarketExposure.Reset();
        }

        private void NotifyAverageFinalMarketExposureOnCountChanged()
        {
            averageFinalMarketExposure.Reset();
        }

        /// <summary>
        /// Finds the lowest final exposure in BaseCurrency, converting each item at its
        /// BuyDateTime. With no items the loop never runs and new Money(BaseCurrency) is returned
        /// unchanged.
        /// </summary>
        private Money ComputeSmallestFinalMarketExposure()
        {
            // The flag makes the first converted item the starting minimum, so no sentinel value
            // is needed. Example: 5, -3, 8 makes 5 the start, then -3 replaces it and 8 does not.
            var first = true;
            var min = new Money(BaseCurrency);
            Money exp;
            foreach (var item in BusinessModels)
            {
                // Values are compared after the cast to decimal, and this only makes sense once
                // both sides share BaseCurrency, which the conversion ensures.
                exp = BusinessModelState.CurrencyConverter.Convert(item.FinalMarketExposure, BaseCurrency, item.BuyDateTime);
                if (first)
                {
                    min = exp;
                    first = false;
                }
                else if ((decimal)exp < (decimal)min)
                    min = exp;
            }
            return min;
        }

        private void BindSmallestFinalMarketExposure()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, t => t.BusinessModels.Reduce().FinalMarketExposure, () => TaxTotal.Reset(), () => SmallestFinalMarketExposure);
        }

        private void NotifySmallestFinalMarketExposureChanged()
        {
            TaxTotal.Reset();
        }

        /// <summary>
        /// Mirrors the minimum search with a greater-than test. Example: 5, -3, 8 ends at 8; an
        /// empty list returns new Money(BaseCurrency).
        /// </summary>
        private Money ComputeLargestFinalMarketExposure()
        {
            var first = true;
            var max = new Money(BaseCurrency);
            Money exp;
            foreach (var item in BusinessModels)
            {
                exp = BusinessModelState.CurrencyConverter.Convert(item.FinalMarketExposure, BaseCurrency, item.BuyDateTime);
                if (first)
                {
                    max = exp;
                    first = false;
                }
                else if ((decimal)exp > (decimal)max)
                    max = exp;
            }
            return max;
        }

        private void BindLargestFinalMarketExposure()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, t => t.BusinessModels.Reduce().FinalMarketExposure, NotifyLargestFinalMarketExposureChanged, () => LargestFinalMarketExposure);
        }

        private void NotifyLargestFinalMarketExposureChanged()
        {
            AccruedInterest.Reset();
        }

        /// <summary>
        /// Sums each item's InitialMargin after converting it to BaseCurrency at its BuyDateTime,
        /// starting from zero so an empty list totals zero.
        /// </summary>
        private Money ComputeTotalInitialMargin()
        {
            var sum = new Money(BaseCurrency, 0);
            foreach (var item in BusinessModels)
                sum += BusinessModelState.CurrencyConverter.Convert(item.InitialMargin, BaseCurrency, item.BuyDateTime);
            return sum;
        }

        private void BindTotalInitialMargin()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, t => t.BusinessModels.Reduce().InitialMargin, () => FxGain.Reset(), () => TotalInitialMargin);
        }

        private void NotifyTotalInitialMarginChanged()
        {
            FxGain.Reset();
        }

        /// <summary>
        /// Same summing pattern as the initial margin total, applied to InitialMarginWithCosts,
        /// with each item converted at its BuyDateTime.
        /// </summary>
        private Money ComputeTotalInitialMarginWithCosts()
        {
            var sum = new Money(BaseCurrency, 0);
            foreach (var item in BusinessModels)
                sum += BusinessModelState.CurrencyConverter.Convert(item.InitialMarginWithCosts, BaseCurrency, item.BuyDateTime);
            return sum;
        }

        private void BindTotalInitialMarginWithCosts()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, t => t.BusinessModels.Reduce().InitialMarginWithCosts, () => FxLoss.Reset(), () => TotalInitialMarginWithCosts);
        }

        private void NotifyTotalInitialMarginWithCostsChanged()
        {
            FxLoss.Reset();
        }

        /// <summary>
        /// Divides the cached TotalInitialMarginWithCosts by Count. Example: 400 over 4 trades
        /// gives 100.
        /// </summary>
        private Money ComputeAverageInitialMarginWithCosts()
        {
            return TotalInitialMarginWithCosts / Count;
        }

        private void BindAverageInitialMarginWithCosts()
        {
            // Registers two triggers for the average, the total and Count, because either one
            // changes the result.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, t => t.TotalInitialMarginWithCosts, NotifyAverageInitialMarginWithCostsChanged, () => AverageInitialMarginWithCosts);
            GetPropertyChangedLinks().SubscribeLazy<TradesList, int, Money>(this, t => t.Count, NotifyAverageInitialMarginWithCostsOnCountChanged, () => AverageInitialMarginWithCosts);
        }

        private void NotifyAverageInitialMarginWithCostsChanged()
        {
            averageInitialMarginWithCosts.Reset();
        }

        private void NotifyAverageInitialMarginWithCostsOnCountChanged()
        {
            averageInitialMarginWithCosts.Reset();
        }

        /// <summary>
        /// Lowest margin with costs in BaseCurrency, seeded from the first item through the flag.
        /// With no items it returns new Money(BaseCurrency).
        /// </summary>
        private Money ComputeSmallestInitialMarginWithCosts()
        {
            var first = true;
            var min = new Money(BaseCurrency);
            Money exp;
            foreach (var item in BusinessModels)
            {
                exp = BusinessModelState.CurrencyConverter.Convert(item.InitialMarginWithCosts, BaseCurrency, item.BuyDateTime);
                if (first)
                {
                    min = exp;
                    first = false;
                }
                else if ((decimal)exp < (decimal)min)
                    min = exp;
            }
            return min;
        }

        private void BindSmallestInitialMarginWithCosts()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, t => t.BusinessModels.Reduce().InitialMarginWithCosts, NotifySmallestInitialMarginWithCostsChanged, () => SmallestInitialMarginWithCosts);
        }

        private void NotifySmallestInitialMarginWithCostsChanged()
        {
            RealizedLoss.Reset();
        }

        /// <summary>
        /// Highest margin with costs in BaseCurrency, using the same first-item seeding and decimal
        /// comparison as the other extreme searches.
        /// </summary>
        private Money ComputeLargestInitialMarginWithCosts()
        {
            var first = true;
            var max = new Money(BaseCurrency);
            Money exp;
            foreach (var item in BusinessModels)
            {
                exp = BusinessModelState.CurrencyConverter.Convert(item.InitialMarginWithCosts, BaseCurrency, item.BuyDateTime);
                if (first)
                {
                    max = exp;
                    first = false;
                }
                else if ((decimal)exp > (decimal)max)
                    max = exp;
            }
            return max;
        }

        private void BindLargestInitialMarginWithCosts()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, t => t.BusinessModels.Reduce().InitialMarginWithCosts, NotifyLargestInitialMarginWithCostsChanged, () => LargestInitialMarginWithCosts);
        }

        private void NotifyLargestInitialMarginWithCostsChanged()
        {
            UnrealizedProfit.Reset();
        }

        /// <summary>
        /// Sums each item's ProfitLoss converted to BaseCurrency at its SelectedSellDateTime. The
        /// sum starts at zero, so an empty list gives zero, and losses lower the sum. Example: +120
        /// and -20 give 100.
        /// </summary>
        private Money ComputeTotalProfitLoss()
        {
            var sum = new Money(BaseCurrency, 0);
            foreach (var item in BusinessModels)
                sum += BusinessModelState.CurrencyConverter.Convert(item.ProfitLoss, BaseCurrency, item.SelectedSellDateTime);
            return sum;
        }
    }
}
