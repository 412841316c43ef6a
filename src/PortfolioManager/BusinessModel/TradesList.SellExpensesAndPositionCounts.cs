/*
 * Part of TradesList that totals the sell-side trade expenses, the original risk and the stop-loss
 * and target position counts over every trade in the list, and wires those totals to
 * property-change notifications. Each Calculate or Count method walks BusinessModels once, and Sum
 * methods add an existing buy total to an existing sell total. Sell and risk amounts are converted
 * into BaseCurrency at each trade's SelectedSellDateTime before they are added. Each Link method
 * registers, through GetPropertyChangedLinks().SubscribeLazy, a source to watch, a Reset action on
 * a cached value and the dependent property.
 */
namespace PortfolioManager.BusinessModel {
    public partial class TradesList : FilterableBusinessModelList<TradeBase> {
        private void LinkTotalSellTradeExpenseAmount() {
            // The watched path runs through EnumerableExtensions.Reduce over BusinessModels down
            // to each trade's sell TotalTradeExpenseAmountInTradeCurrency. The Reset action and
            // the TotalSellTradeExpenseAmount property are passed with it, so the reset value is
            // not rebuilt on every item change.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => EnumerableExtensions.Reduce(o.BusinessModels).SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, () => AdjustedCost.Reset(), () => TotalSellTradeExpenseAmount);
        }
        private Money CalculateSellBrokerageTradeExpense() {
            // The running total starts as zero in BaseCurrency, so an empty list yields zero in
            // the list's currency rather than null.
            Money totalSellBrokerageTradeExpenseAmount = new Money(BaseCurrency, new System.Nullable<System.Decimal>(decimal.Zero));
            foreach (var temp in BusinessModels) {
                // Each trade's brokerage amount is in that trade's own currency, so it is
                // converted to BaseCurrency at the sell date before it is added. For example, 10
                // and 5 after conversion give 15.
                totalSellBrokerageTradeExpenseAmount = totalSellBrokerageTradeExpenseAmount + BusinessModelState.CurrencyConverter.Convert(temp.SelectedSellTradeExpenses.TotalBrokerageTradeExpenseAmountInTradeCurrency, BaseCurrency, temp.SelectedSellDateTime);
            }
            return totalSellBrokerageTradeExpenseAmount;
        }
        private void LinkTotalSellBrokerageTradeExpenseAmount() {
            // Watches the sell brokerage amount on every trade through Reduce, and pairs the
            // AdjustedValue reset with the TotalSellBrokerageTradeExpenseAmount property.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => EnumerableExtensions.Reduce(o.BusinessModels).SelectedSellTradeExpenses.TotalBrokerageTradeExpenseAmountInTradeCurrency, () => AdjustedValue.Reset(), () => TotalSellBrokerageTradeExpenseAmount);
        }
        private Money CalculateSellMarginTradeExpense() {
            Money totalSellMarginTradeExpenseAmount = new Money(BaseCurrency, new System.Nullable<System.Decimal>(decimal.Zero));
            foreach (var temp in BusinessModels) {
                // The same convert-then-add step as the brokerage total, applied to the margin
                // portion of each trade's selected sell expenses.
                totalSellMarginTradeExpenseAmount = totalSellMarginTradeExpenseAmount + BusinessModelState.CurrencyConverter.Convert(temp.SelectedSellTradeExpenses.TotalMarginTradeExpenseAmountInTradeCurrency, BaseCurrency, temp.SelectedSellDateTime);
            }
            return totalSellMarginTradeExpenseAmount;
        }
        private void LinkTotalSellMarginTradeExpenseAmount() {
            // Watches the sell margin amount on every trade, and pairs the CarryForwardCost reset
            // with TotalSellMarginTradeExpenseAmount.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => EnumerableExtensions.Reduce(o.BusinessModels).SelectedSellTradeExpenses.TotalMarginTradeExpenseAmountInTradeCurrency, () => CarryForwardCost.Reset(), () => TotalSellMarginTradeExpenseAmount);
        }
        private Money CalculateSellOtherTradeExpense() {
            Money totalSellOtherTradeExpenseAmount = new Money(BaseCurrency, new System.Nullable<System.Decimal>(decimal.Zero));
            foreach (var temp in BusinessModels) {
                // Converting at SelectedSellDateTime means a trade's contribution depends on the
                // converter's rate for that date, not the current rate.
                totalSellOtherTradeExpenseAmount = totalSellOtherTradeExpenseAmount + BusinessModelState.CurrencyConverter.Convert(temp.SelectedSellTradeExpenses.TotalOtherTradeExpenseAmountInTradeCurrency, BaseCurrency, temp.SelectedSellDateTime);
            }
            return totalSellOtherTradeExpenseAmount;
        }
        private void LinkTotalSellOtherTradeExpenseAmount() {
            // Here the reset target is the totalSellOtherTradeExpenseAmount field, paired with
            // TotalSellOtherTradeExpenseAmount.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => EnumerableExtensions.Reduce(o.BusinessModels).SelectedSellTradeExpenses.TotalOtherTradeExpenseAmountInTradeCurrency, () => totalSellOtherTradeExpenseAmount.Reset(), () => TotalSellOtherTradeExpenseAmount);
        }
        private Money SumBrokerageTradeExpenseAmount() {
            // Adds the buy-side and sell-side brokerage properties, so reading this reads both of
            // those totals.
            Money totalBrokerageTradeExpenseAmount = TotalBuyBrokerageTradeExpenseAmount + TotalSellBrokerageTradeExpenseAmount;
            return totalBrokerageTradeExpenseAmount;
        }
        private void LinkTotalBrokerageTradeExpenseAmount() {
            // Two subscriptions are made because the sum depends on two sources. A change to
            // either the buy or the sell brokerage total has to reset the cached value.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => o.TotalBuyBrokerageTradeExpenseAmount, () => ImpliedCost.Reset(), () => TotalBrokerageTradeExpenseAmount);
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => o.TotalSellBrokerageTradeExpenseAmount, () => ImpliedCost.Reset(), () => TotalBrokerageTradeExpenseAmount);
        }
        private Money SumMarginTradeExpenseAmount() {
            // Buy plus sell margin, using Money's + operator on the two property values.
            Money totalMarginTradeExpenseAmount = TotalBuyMarginTradeExpenseAmount + TotalSellMarginTradeExpenseAmount;
            return totalMarginTradeExpenseAmount;
        }
        private void LinkTotalMarginTradeExpenseAmount() {
            // One subscription per operand of the margin sum, both resetting ImpliedValue.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => o.TotalBuyMarginTradeExpenseAmount, () => ImpliedValue.Reset(), () => TotalMarginTradeExpenseAmount);
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => o.TotalSellMarginTradeExpenseAmount, () => ImpliedValue.Reset(), () => TotalMarginTradeExpenseAmount);
        }
        private Money SumOtherTradeExpenseAmount() {
            // Buy plus sell for the remaining expense category.
            Money totalOtherTradeExpenseAmount = TotalBuyOtherTradeExpenseAmount + TotalSellOtherTradeExpenseAmount;
            return totalOtherTradeExpenseAmount;
        }
        private void LinkTotalOtherTradeExpenseAmount() {
            // Either the buy or the sell other-expense total changing triggers the SettledAmount
            // reset.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => o.TotalBuyOtherTradeExpenseAmount, () => SettledAmount.Reset(), () => TotalOtherTradeExpenseAmount);
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => o.TotalSellOtherTradeExpenseAmount, () => SettledAmount.Reset(), () => TotalOtherTradeExpenseAmount);
        }
        private Money SumTradeExpenseAmount() {
            // The grand total of expenses is built from the buy and sell grand totals, not from
            // the per-category sums.
            Money totalTradeExpenseAmount = TotalBuyTradeExpenseAmount + TotalSellTradeExpenseAmount;
            return totalTradeExpenseAmount;
        }
        private void LinkTotalTradeExpenseAmount() {
            // Both operands of the grand total are watched, each resetting UnsettledAmount.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => o.TotalBuyTradeExpenseAmount, () => UnsettledAmount.Reset(), () => TotalTradeExpenseAmount);
            GetPropertyChangedLinks().SubscribeLazy<TradesList, Money, Money>(this, (TradesList o) => o.TotalSellTradeExpenseAmount, () => UnsettledAmount.Reset(), () => TotalTradeExpenseAmount);
        }
        private System.Int32 CountPositionsWithStopLoss() {
            int totalNoOfPositionsWithStopLoss = 0;
            foreach (var temp in BusinessModels) {
                // Any stop-loss type other than None counts as having a stop loss. This test is
                // the exact complement of the one in CountPositionsWithoutStopLoss, so the two
                // counts always add up to the number of trades. For example, three trades with one
                // None give 2 and 1.
                if (temp.InitialStopLossType != PortfolioManager.DatabaseModel.InitialStopLossOrTargetType.None) {
                    totalNoOfPositionsWithStopLoss++;
                }
            }
            return totalNoOfPositionsWithStopLoss;
        }
        private void LinkNumberOfPositionsWithStopLoss() {
            // Watches InitialStopLossType on every trade, so adding, removing or retyping a
            // trade's stop loss affects the count.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, PortfolioManager.DatabaseModel.InitialStopLossOrTargetType, int>(this, (TradesList o) => EnumerableExtensions.Reduce(o.BusinessModels).InitialStopLossType, () => OpenPositionCount.Reset(), () => NumberOfPositionsWithStopLoss);
        }
        private System.Int32 CountPositionsWithoutStopLoss() {
            int totalNoOfPositionsWithoutStopLoss = 0;
            foreach (var temp in BusinessModels) {
                // Only the None type lands here.
                if (temp.InitialStopLossType == PortfolioManager.DatabaseModel.InitialStopLossOrTargetType.None) {
                    totalNoOfPositionsWithoutStopLoss++;
                }
            }
            return totalNoOfPositionsWithoutStopLoss;
        }
        private void LinkNumberOfPositionsWithoutStopLoss() {
            // Watches the same InitialStopLossType path as the with-stop-loss count, but pairs it
            // with ClosedPositionCount and NumberOfPositionsWithoutStopLoss.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, PortfolioManager.DatabaseModel.InitialStopLossOrTargetType, int>(this, (TradesList o) => EnumerableExtensions.Reduce(o.BusinessModels).InitialStopLossType, () => ClosedPositionCount.Reset(), () => NumberOfPositionsWithoutStopLoss);
        }
        private System.Int32 CountPositionsWithTarget() {
            int totalNoOfPositionsWithTarget = 0;
            foreach (var temp in BusinessModels) {
                // The target counts follow the same pattern as the stop-loss counts, applied to
                // TargetType. The with and without counts again partition the trade list.
                if (temp.TargetType != PortfolioManager.DatabaseModel.InitialStopLossOrTargetType.None) {
                    totalNoOfPositionsWithTarget++;
                }
            }
            return totalNoOfPositionsWithTarget;
        }
        private void LinkNumberOfPositionsWithTarget() {
            // Watches TargetType on every trade, resetting PartialPositionCount for
            // NumberOfPositionsWithTarget.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, PortfolioManager.DatabaseModel.InitialStopLossOrTargetType, int>(this, (TradesList o) => EnumerableExtensions.Reduce(o.BusinessModels).TargetType, () => PartialPositionCount.Reset(), () => NumberOfPositionsWithTarget);
        }
        private System.Int32 CountPositionsWithoutTarget() {
            int totalNoOfPositionsWithoutTarget = 0;
            foreach (var temp in BusinessModels) {
                // Counts trades whose TargetType is None, the complement of
                // CountPositionsWithTarget.
                if (temp.TargetType == PortfolioManager.DatabaseModel.InitialStopLossOrTargetType.None) {
                    totalNoOfPositionsWithoutTarget++;
                }
            }
            return totalNoOfPositionsWithoutTarget;
        }
        private void LinkNumberOfPositionsWithoutTarget() {
            // Watches the same TargetType path as the with-target count, but resets
            // ActivePositionCount for NumberOfPositionsWithoutTarget.
            GetPropertyChangedLinks().SubscribeLazy<TradesList, PortfolioManager.DatabaseModel.InitialStopLossOrTargetType, int>(this, (TradesList o) => EnumerableExtensions.Reduce(o.BusinessModels).TargetType, () => ActivePositionCount.Reset(), () => NumberOfPositionsWithoutTarget);
        }
        private Money CalculateTotalOriginalRisk() {
            // Starts from zero in BaseCurrency, so a list with no trades reports zero risk.
            Money totalRisk = new Money(BaseCurrency, new System.Nullable<System.Decimal>(decimal.Zero));
            foreach (var temp in BusinessModels) {
                // Each trade's OriginalRisk is converted to BaseCurrency at that trade's
                // SelectedSellDateTime, the same date used for the sell expenses, and then added
                // to the running total.
                totalRisk = totalRisk + BusinessModelState.CurrencyConverter.Convert(temp.OriginalRisk, BaseCurrency, temp.SelectedSellDateTime);
            }
            return totalRisk;
        }
    }
}
