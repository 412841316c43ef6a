/*
 * Computes money maps, buy and sell expense totals and expense averages for the trades list, all
 * in its base currency, and registers observable property links that tie those values to the
 * inputs they come from. The map builders pass one of the grouped views to shared helpers keyed by
 * market, instrument type or currency, valuing groups by either initial margin with costs or sell
 * net amount. The expense totals fold each trade's converted expense into a zero base-currency
 * seed, and the averages divide those totals by Count. Each linker pairs a watched expression,
 * such as a total, a grouping or Count, with a reset delegate and a dependent property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using Fasterflect;

namespace PortfolioManager.BusinessModel
{
    public partial class TradesList : FilterableBusinessModelList<TradeBase>
    {
        /// <summary>
        /// Markets here are valued by initial margin with costs, while the other maps in this file
        /// use sell net amounts.
        /// </summary>
        private Dictionary<Market, Money> CreateMarketMoneyMap()
        {
            return InitialMarginWithCostsByKey<Market>(GroupedByMarket);
        }

        private Dictionary<InstrumentType, Money> CreateInstrumentTypeMoneyMap()
        {
            return SellNetAmountsByKey<InstrumentType>(GroupedByInstrumentType);
        }

        private Dictionary<Currency, Money> CreateCurrencyMoneyMap()
        {
            return SellNetAmountsByKey<Currency>(GroupedByCurrency);
        }

        /// <summary>
        /// Uses the same market grouping as the margin map but values it by sell net amount, so the
        /// two market maps can hold different figures for the same trades.
        /// </summary>
        private Dictionary<Market, Money> CreateMarketExposureMap()
        {
            return SellNetAmountsByKey<Market>(GroupedByMarket);
        }

        /// <summary>
        /// Average total trade buy expenses associated with each trade expressed in the trades list base currency.
        /// </summary>
        private Money GetAverageBuyTradeExpenseAmount()
        {
            // Divides the base-currency total by the number of trades; for example, a total of 30
            // over a Count of 3 gives 10 in the base currency.
            return TotalBuyTradeExpenseAmount / Count;
        }

        private Money ComputeTotalBuyTradeExpenseAmount()
        {
            // The fold is seeded with zero in the base currency, so an empty list yields zero and
            // every addition stays in one currency. Each trade's expense is converted at that
            // trade's own buy date: a 10 base-currency expense plus a 20 foreign expense gives 10
            // plus whatever 20 converts to on the second trade's buy date.
            return BusinessModels
                .Aggregate(
                    new Money(BaseCurrency, decimal.Zero),
                    (current, t) => current + BusinessModelState.CurrencyConverter.Convert(t.BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, BaseCurrency, t.BuyDateTime)
                );
        }

        /// <summary>
        /// Uses the same fold as the total buy expense, limited to the brokerage part of each
        /// trade's buy expenses.
        /// </summary>
        private Money ComputeTotalBuyBrokerageTradeExpenseAmount()
        {
            return BusinessModels
                .Aggregate(
                    new Money(BaseCurrency, decimal.Zero),
                    (current, t) => current + BusinessModelState.CurrencyConverter.Convert(t.BuyTradeExpenses.TotalBrokerageTradeExpenseAmountInTradeCurrency, BaseCurrency, t.BuyDateTime)
                );
        }

        /// <summary>
        /// Uses the same fold as the total buy expense, limited to the margin part of each trade's
        /// buy expenses.
        /// </summary>
        private Money ComputeTotalBuyMarginTradeExpenseAmount()
        {
            return BusinessModels
                .Aggregate(
                    new Money(BaseCurrency, decimal.Zero),
                    (current, t) => current + BusinessModelState.CurrencyConverter.Convert(t.BuyTradeExpenses.TotalMarginTradeExpenseAmountInTradeCurrency, BaseCurrency, t.BuyDateTime)
                );
        }

        /// <summary>
        /// Uses the same fold as the total buy expense, limited to the other-expense part of each
        /// trade's buy expenses.
        /// </summary>
        private Money ComputeTotalBuyOtherTradeExpenseAmount()
        {
            return BusinessModels
                .Aggregate(
                    new Money(BaseCurrency, decimal.Zero),
                    (current, t) => current + BusinessModelState.CurrencyConverter.Convert(t.BuyTradeExpenses.TotalOtherTradeExpenseAmountInTradeCurrency, BaseCurrency, t.BuyDateTime)
                );
        }

        /// <summary>
        /// Average total trade sell expenses associated each trade expressed in the trades list base currency.
        /// </summary>
        private Money GetAverageSellTradeExpenseAmount()
        {
            // Mirrors the buy average by dividing the sell expense total by Count.
            return TotalSellTradeExpenseAmount / Count;
        }

        private Money ComputeTotalSellTradeExpenseAmount()
        {
            // Sums each trade's selected sell expenses converted at the selected sell date rather
            // than the buy date, so this total follows whichever sell is currently selected on
            // each trade.
            return BusinessModels
                .Aggregate(
                    new Money(BaseCurrency, decimal.Zero),
                    (current, t) => current + BusinessModelState.CurrencyConverter.Convert(t.SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, BaseCurrency, t.SelectedSellDateTime)
                );
        }

        #region Observable Property Linkers

        private void LinkInitialMarginWithCostsByCurrency()
        {
            // Both subscriptions feed the same target property: this one watches the currency
            // grouping, and the next watches the total initial margin with costs, so a change in
            // either is linked to it.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.GroupedByCurrency,
                    () => GainByCurrency.Reset(), () => AssetInitialMarginWithCostsAllocationAmountByCurrency);
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.TotalInitialMarginWithCosts,
                    () => GainByCurrency.Reset(), () => AssetInitialMarginWithCostsAllocationAmountByCurrency);
        }

        private void LinkInitialMarginWithCostsByMarket()
        {
            // Has the same two-subscription shape as the currency linker, watching the market
            // grouping and the total initial margin with costs.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.GroupedByMarket,
                    () => GainByMarket.Reset(), () => AssetInitialMarginWithCostsAllocationAmountByMarket);
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.TotalInitialMarginWithCosts,
                    () => GainByMarket.Reset(), () => AssetInitialMarginWithCostsAllocationAmountByMarket);
        }

        private void LinkMarketExposureByInstrumentType()
        {
            // Watches the total sell net amount and the instrument type grouping that the
            // instrument type map is built from.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.TotalSellNetAmount,
                    () => marketExposureByInstrumentType.Reset(), () => AssetMarketExposureAllocationAmountByInstrumentType);
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.GroupedByInstrumentType,
                    () => marketExposureByInstrumentType.Reset(), () => AssetMarketExposureAllocationAmountByInstrumentType);
        }

        private void LinkMarketExposureByCurrency()
        {
            // Pairs the total sell net amount and the currency grouping with the currency exposure
            // allocation property.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.TotalSellNetAmount,
                    () => LossByCurrency.Reset(), () => AssetMarketExposureAllocationAmountByCurrency);
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.GroupedByCurrency,
                    () => LossByCurrency.Reset(), () => AssetMarketExposureAllocationAmountByCurrency);
        }

        private void LinkMarketExposureByMarket()
        {
            // Pairs the total sell net amount and the market grouping with the market exposure
            // allocation property.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.TotalSellNetAmount,
                    () => LossByMarket.Reset(), () => AssetMarketExposureAllocationAmountByMarket);
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.GroupedByMarket,
                    () => LossByMarket.Reset(), () => AssetMarketExposureAllocationAmountByMarket);
        }

        private void LinkAverageBuyTradeExpenseAmount()
        {
            // Watches both the total and Count, the two operands of the average division.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.TotalBuyTradeExpenseAmount,
                    () => ProfitShare.Reset(), () => AverageBuyTradeExpenseAmount);
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.Count,
                    () => ProfitShare.Reset(), () => AverageBuyTradeExpenseAmount);
        }
        private void LinkTotalBuyTradeExpenseAmount()
        {
            // The watched expression goes through the trade models to their buy expense total, the
            // same field the total buy fold sums, rather than through a list-level property.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => EnumerableExtensions.Reduce(t.BusinessModels).BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency,
                    () => LossShare.Reset(), () => TotalBuyTradeExpenseAmount
                );
        }
        private void LinkTotalBuyBrokerageTradeExpenseAmount()
        {
            // Watches the brokerage part of the trades' buy expenses, the field the brokerage fold
            // sums.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => EnumerableExtensions.Reduce(t.BusinessModels).BuyTradeExpenses.TotalBrokerageTradeExpenseAmountInTradeCurrency,
                    () => ReserveAmount.Reset(), () => TotalBuyBrokerageTradeExpenseAmount
                );
        }
        private void LinkTotalBuyMarginTradeExpenseAmount()
        {
            // Watches the margin part of the trades' buy expenses, the field the margin fold sums.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => EnumerableExtensions.Reduce(t.BusinessModels).BuyTradeExpenses.TotalMarginTradeExpenseAmountInTradeCurrency,
                    () => PendingAmount.Reset(), () => TotalBuyMarginTradeExpenseAmount
                );
        }
        private void LinkTotalBuyOtherTradeExpenseAmount()
        {
            // Watches the other-expense part of the trades' buy expenses, the field the
            // other-expense fold sums.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => EnumerableExtensions.Reduce(t.BusinessModels).BuyTradeExpenses.TotalOtherTradeExpenseAmountInTradeCurrency,
                    () => ReceivableAmount.Reset(), () => TotalBuyOtherTradeExpenseAmount
                );
        }

        private void LinkAverageSellTradeExpenseAmount()
        {
            // As with the buy average, watches both the sell total and Count that the division
            // uses.
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.TotalSellTradeExpenseAmount,
                    () => PayableAmount.Reset(), () => AverageSellTradeExpenseAmount);
            GetPropertyChangedLinks()
                .SubscribeLazy(this, t => t.Count,
                    () => PayableAmount.Reset(), () => AverageSellTradeExpenseAmount);
        }

        #endregion Observable Property Linkers
    }
}
