/*
 * Keeps the trade list's risk figures (total and average original risk, total and average value at
 * risk, average risk-to-reward ratio and expectancy ratio) and wires each one to property-change
 * links. Each Compute method derives its figure from the trades in BusinessModels or from other
 * derived totals. Each Link method subscribes a selector, a reset callback and a getter for the
 * derived property. The average and expectancy figures read other derived properties, so they
 * depend on those totals being current.
 */
using System;
using System.Linq;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Model;
using PortfolioManager.Model.Data;
using PortfolioManager.Model.Utility;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;

namespace PortfolioManager.BusinessModel {
    public partial class TradesList : FilterableBusinessModelList<TradeBase> {
        private void LinkTotalOriginalRisk() {
            PropertyChangedLinks links = GetPropertyChangedLinks();
            links.SubscribeLazy<TradesList, Money, Money>(this,
                model => EnumerableExtensions.Reduce(model.BusinessModels).OriginalRisk,
                () => ReserveTotal.Reset(),
                () => TotalOriginalRisk);
        }

        private void NotifyOriginalRiskChanged() {
            ReserveTotal.Reset();
        }

        /// <summary>
        /// Starts from zero in BaseCurrency, so an empty list yields a zero total rather than null.
        /// </summary>
        private Money ComputeTotalValueAtRisk() {
            Money cumulativeValueAtRisk = new Money(BaseCurrency, decimal.Zero);
            foreach (TradeBase tradeBase in BusinessModels) {
                // Each trade's value is converted at that trade's own SelectedSellDateTime, so
                // trades in different currencies are summed at their own sell-time rates.
                cumulativeValueAtRisk += BusinessModelState.CurrencyConverter.Convert(tradeBase.ValueAtRisk, BaseCurrency, tradeBase.SelectedSellDateTime);
            }
            return cumulativeValueAtRisk;
        }

        private void LinkTotalValueAtRisk() {
            PropertyChangedLinks links = GetPropertyChangedLinks();
            links.SubscribeLazy<TradesList, Money, Money>(this,
                model => EnumerableExtensions.Reduce(model.BusinessModels).ValueAtRisk,
                new Action(NotifyValueAtRiskChanged),
                () => TotalValueAtRisk);
        }

        private void NotifyValueAtRiskChanged() {
            PendingTotal.Reset();
        }

        private Money ComputeAverageOriginalRisk() {
            return TotalOriginalRisk / Count;
        }

        private void LinkAverageOriginalRisk() {
            PropertyChangedLinks links = GetPropertyChangedLinks();
            // The average depends on both the total and Count, so one subscription is made for
            // each input.
            links.SubscribeLazy<TradesList, Money, Money>(this, m => m.TotalOriginalRisk, () => averageOriginalRisk.Reset(), () => AverageOriginalRisk);
            PropertyChangedLinks countLinks = GetPropertyChangedLinks();
            countLinks.SubscribeLazy<TradesList, int, Money>(this, m => m.Count, () => averageOriginalRisk.Reset(), () => AverageOriginalRisk);
        }

        private Money ComputeAverageValueAtRisk() {
            return TotalValueAtRisk / Count;
        }

        private void LinkAverageValueAtRisk() {
            PropertyChangedLinks links = GetPropertyChangedLinks();
            links.SubscribeLazy<TradesList, Money, Money>(this, m => m.TotalValueAtRisk, () => PayableTotal.Reset(), () => AverageValueAtRisk);
            PropertyChangedLinks countLinks = GetPropertyChangedLinks();
            countLinks.SubscribeLazy<TradesList, int, Money>(this, m => m.Count, () => PayableTotal.Reset(), () => AverageValueAtRisk);
        }

        private decimal? ComputeAverageRiskToRewardRatio() {
            // Nullable addition propagates null: if any trade's ratio is null, totalRatio becomes
            // null and stays null, for example ratios 2, null and 3 sum to null.
            decimal? totalRatio = new decimal(0);
            foreach (TradeBase businessModel in BusinessModels) {
                totalRatio += businessModel.RiskToRewardRatio;
            }
            return AverageCalculator.Divide(totalRatio, (decimal?)Count);
        }

        private void LinkAverageRiskToRewardRatio() {
            PropertyChangedLinks links = GetPropertyChangedLinks();
            links.SubscribeLazy<TradesList, decimal?, decimal?>(this,
                m => EnumerableExtensions.Reduce(m.BusinessModels).RiskToRewardRatio,
                () => NetCashFlow.Reset(), () => AverageRiskToRewardRatio);
            PropertyChangedLinks countLinks = GetPropertyChangedLinks();
            countLinks.SubscribeLazy<TradesList, int, decimal?>(this, m => m.Count, () => NetCashFlow.Reset(), () => AverageRiskToRewardRatio);
        }

        /// <summary>
        /// Computes AverageRiskToRewardRatio times PercentProfitable, minus the losing fraction.
        /// With ratio 2 and PercentProfitable 0.6 this gives 2 × 0.6 − (1 − 0.6) = 0.8; a null
        /// input makes the result null.
        /// </summary>
        private decimal? ComputeExpectancyRatio() {
            decimal? totalRatio = AverageRiskToRewardRatio;
            decimal? percentProfitable = PercentProfitable;
            decimal? totalProductTimesPercentProfitable = (totalRatio * percentProfitable);
            // The one-minus form treats PercentProfitable as a fraction between 0 and 1, not a
            // 0–100 percentage.
            decimal? percentLosers = decimal.One - PercentProfitable;
            decimal? expectancyRatio = totalProductTimesPercentProfitable - percentLosers;
            return expectancyRatio;
        }

        private void LinkExpectancyRatio() {
            PropertyChangedLinks links = GetPropertyChangedLinks();
            // Expectancy depends on two derived inputs, so one subscription is made for each of
            // them.
            links.SubscribeLazy<TradesList, decimal?, decimal?>(this, m => m.AverageRiskToRewardRatio, () => expectancyRatio.Reset(), () => ExpectancyRatio);
            PropertyChangedLinks profitableLinks = GetPropertyChangedLinks();
            profitableLinks.SubscribeLazy<TradesList, decimal?, decimal?>(this, m => m.PercentProfitable, () => expectancyRatio.Reset(), () => ExpectancyRatio);
        }
    }
}
