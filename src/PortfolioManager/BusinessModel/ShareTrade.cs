/*
 * Computes the money figures of a share trade: net buy and sell amounts, profit or loss, risk and
 * the risk-to-reward ratio. Each figure is the relevant price multiplied by Quantity, with
 * expenses netted in, and the long and short positions use mirrored formulas. A property
 * dependency tree passes a change of the selected sell price on to every figure derived from it.
 * Watches on the sell, stop-loss and target expense totals are registered lazily, once each, on
 * the first read of the properties that use them.
 */
using System.Linq.Expressions;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;

namespace PortfolioManager.BusinessModel
{
    /// <summary>
    /// BusinessModel for the ShareTradeObject.
    /// </summary>
    public sealed class ShareTrade : TradeBase
    {
        /// <summary>
        /// Each OnceAction wraps one subscription so that repeated reads of a property register its
        /// expense watch only the first time.
        /// </summary>
        private OnceAction _subscribeSellNetAmount;
        private OnceAction _subscribeProfitLossAtStopLoss;
        private OnceAction _subscribeProfitLossAtTarget;

        public ShareTrade(IBusinessModelState businessModelState, OpenShareTradeObject openShareTradeObject, decimal quantity, decimal openTradePriceAdjustmentRatio, decimal openTradeExpensesAdjustmentRatio) : base(businessModelState, openShareTradeObject, quantity, openTradePriceAdjustmentRatio, openTradeExpensesAdjustmentRatio)
        {
            InitializeShareTrade();
        }

        public ShareTrade(IBusinessModelState businessModelState, OpenShareTradeObject openShareTradeObject, decimal openTradePriceAdjustmentRatio, decimal openTradeExpensesAdjustmentRatio, CloseTradeQuantityObject closeTradeQuantityObject, CloseShareTradeObject closeShareTradeObject, decimal closeTradeExpensesAdjustmentRatio) : base(businessModelState, openShareTradeObject, openTradePriceAdjustmentRatio, openTradeExpensesAdjustmentRatio, closeTradeQuantityObject, closeShareTradeObject, closeTradeExpensesAdjustmentRatio)
        {
            InitializeShareTrade();
        }

        private void InitializeShareTrade()
        {
            _subscribeSellNetAmount = new OnceAction(SubscribeSellNetAmount);
            _subscribeProfitLossAtStopLoss = new OnceAction(SubscribeProfitLossAtStopLoss);
            _subscribeProfitLossAtTarget = new OnceAction(SubscribeProfitLossAtTarget);
        }

        /// <summary>
        /// Calling the base first keeps the dependencies that TradeBase registers; the entries
        /// below form the chain SelectedSellPrice → FinalMarketExposure → SellNetAmount and
        /// ValueAtRisk → ProfitLoss → ProfitLossWithIncome, PercentProfitLoss and
        /// RiskToRewardRatio.
        /// </summary>
        protected override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
        {
            base.InitializePropertyDependencyTree(propertyDependencyTree);

            PropertyChangeDependsOn(propertyDependencyTree, () => FinalMarketExposure, () => SelectedSellPrice);

            PropertyChangeDependsOn(propertyDependencyTree, () => ProfitLoss, () => SellNetAmount);

            PropertyChangeDependsOn(propertyDependencyTree, () => ProfitLossWithIncome, () => ProfitLoss);

            PropertyChangeDependsOn(propertyDependencyTree, () => ValueAtRisk, () => FinalMarketExposure);

            PropertyChangeDependsOn(propertyDependencyTree, () => SellNetAmount, () => FinalMarketExposure);

            PropertyChangeDependsOn(propertyDependencyTree, () => PercentProfitLoss, () => ProfitLoss);
            PropertyChangeDependsOn(propertyDependencyTree, () => PercentProfitLossWithIncome, () => ProfitLossWithIncome);

            PropertyChangeDependsOn(propertyDependencyTree, () => RiskToRewardRatio, () => ProfitLoss);
            PropertyChangeDependsOn(propertyDependencyTree, () => RiskToRewardRatio, () => ValueAtRisk);
        }

        public OpenShareTradeObject OpenShareTradeObject => (OpenShareTradeObject) OpenTradeBaseObject;

        public OpenShareTradeTransactionType OpenShareTradeTransactionType => OpenShareTradeObject.OpenShareTradeTransactionType;

        public StockTicker StockTicker => (StockTicker) Ticker;

        /// <summary>
        /// Example: 100 shares at a cost basis of 10 with 10 of buy expenses give 1,000 + 10 =
        /// 1,010.
        /// </summary>
        public override Money BuyNetAmount => InitialMarketExposure + BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency;

        public override Money SellNetAmount
        {
            get
            {
                _subscribeSellNetAmount.RunOnce();

                return FinalMarketExposure - SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency;
            }
        }

        /// <summary>
        /// For a short position the buy side is the opening amount, so profit is opening proceeds
        /// less their expenses minus closing cost plus its expenses. Example: long, buy net 1,010,
        /// sell net 1,090 gives 80; short, opened at 1,000, bought back at 900, with 10 of
        /// expenses each way, gives 80. The short side does not read SellNetAmount, so the sell
        /// expense subscription is made here as well.
        /// </summary>
        public override Money ProfitLoss
        {
            get
            {
                _subscribeSellNetAmount.RunOnce();

                return PositionType == PositionType.Long ? SellNetAmount - BuyNetAmount : InitialMarketExposure - BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency - FinalMarketExposure - SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency;
            }
        }

        public override Money ProfitLossWithIncome => ProfitLoss + TotalNetIncomeAmount;

        /// <summary>
        /// For a long trade this is the proceeds at the current stop, less the stop-sale expenses,
        /// minus BuyNetAmount; for example, 100 shares, a stop at 9, expenses of 10 and a buy net
        /// of 1,010 give 900 − 10 − 1,010 = −120. Without a stop it returns a Money built from only
        /// the base currency of the buy conversion rate.
        /// </summary>
        public override Money ProfitLossAtStopLoss
        {
            get
            {
                if (InitialStopLossType != InitialStopLossOrTargetType.None)
                {
                    _subscribeProfitLossAtStopLoss.RunOnce();

                    var stopLossSellTradeExpenseTotal =
                        CalculatePriceForQuantity(CurrentStopLossPrice) - ComputedSellAtStopLossTradeExpenses.TotalTradeExpenseAmountInTradeCurrency;

                    return PositionType == PositionType.Long
                        ? stopLossSellTradeExpenseTotal - BuyNetAmount
                        : InitialMarketExposure - BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency - CalculatePriceForQuantity(CurrentStopLossPrice) - ComputedSellAtStopLossTradeExpenses.TotalTradeExpenseAmountInTradeCurrency;
                }

                return new Money(BuyCurrencyConversionRate.BaseCurrency);
            }
        }

        /// <summary>
        /// Mirrors ProfitLossAtStopLoss, but prices the exit at TargetPrice and uses the expenses
        /// computed for a sale at the target.
        /// </summary>
        public override Money ProfitLossAtTarget
        {
            get
            {
                if (TargetType != InitialStopLossOrTargetType.None)
                {
                    _subscribeProfitLossAtTarget.RunOnce();

                    var targetTradeExpenseTotal =
                        CalculatePriceForQuantity(TargetPrice) - ComputedSellAtTargetTradeExpenses.TotalTradeExpenseAmountInTradeCurrency;

                    return PositionType == PositionType.Long
                        ? targetTradeExpenseTotal - BuyNetAmount
                        : InitialMarketExposure - BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency - CalculatePriceForQuantity(TargetPrice) - ComputedSellAtTargetTradeExpenses.TotalTradeExpenseAmountInTradeCurrency;
                }

                return new Money(BuyCurrencyConversionRate.BaseCurrency);
            }
        }

        /// <summary>
        /// Both percentages are measured against BuyNetAmount, the opening cost including its
        /// expenses; the nullable result comes from DecimalMath.Divide.
        /// </summary>
        public override decimal? PercentProfitLoss => DecimalMath.Divide(ProfitLoss.Value, InitialMarginWithCosts.Value);

        public override decimal? PercentProfitLossWithIncome => DecimalMath.Divide(ProfitLossWithIncome.Value, InitialMarginWithCosts.Value);

        public override Money InitialMargin => InitialMarketExposure;

        public override Money InitialMarginWithCosts => BuyNetAmount;

        public override Money InitialMarketExposure => CalculatePriceForQuantity(CostBasisPrice);

        public override Money FinalMarketExposure => CalculatePriceForQuantity(SelectedSellPrice);

        /// <summary>
        /// Without an initial stop, the whole initial exposure counts as at risk. With one, the
        /// risk is the distance from the stop in the losing direction, and it is not clamped, so a
        /// stop placed on the profitable side gives a negative value.
        /// </summary>
        public override Money OriginalRisk
        {
            get
            {
                if (InitialStopLossType == InitialStopLossOrTargetType.None)
                    return InitialMarketExposure;

                if (PositionType == PositionType.Long)
                    return InitialMarketExposure - CalculatePriceForQuantity(InitialStopLossPrice);

                return CalculatePriceForQuantity(InitialStopLossPrice) - InitialMarketExposure;
            }
        }

        /// <summary>
        /// Measured from the current exposure to the current stop and clamped at zero. Example: a
        /// long trade of 100 shares with a final exposure of 1,000 and a stop at 9 gives 100; with
        /// the stop at 11 the result of −100 becomes 0.
        /// </summary>
        public override Money ValueAtRisk
        {
            get
            {
                if (InitialStopLossType != InitialStopLossOrTargetType.None)
                {
                    Money valueAtRiskResult;

                    if (PositionType == PositionType.Long)
                        valueAtRiskResult = FinalMarketExposure - CalculatePriceForQuantity(CurrentStopLossPrice);
                    else
                        valueAtRiskResult = CalculatePriceForQuantity(CurrentStopLossPrice) - FinalMarketExposure;

                    return valueAtRiskResult.Value < 0 ? new Money(valueAtRiskResult.Currency, 0m) : valueAtRiskResult;
                }

                return FinalMarketExposure;
            }
        }

        public override decimal? RiskToRewardRatio => DecimalMath.Divide(ProfitLoss.Value, ValueAtRisk.Value);

        /// <summary>
        /// Every exposure and exit amount in this class is derived through this helper, so all of
        /// them scale with Quantity.
        /// </summary>
        private Money CalculatePriceForQuantity(Money price)
        {
            return price * Quantity;
        }

        /// <summary>
        /// Links the selected sell-expense total to SellNetAmount, so a change in those expenses is
        /// reported as a change of SellNetAmount and then passes down the dependency tree.
        /// </summary>
        private void SubscribeSellNetAmount()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, shareTrade => shareTrade.SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, () => SellNetAmount);
        }

        private void SubscribeProfitLossAtStopLoss()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, shareTrade => shareTrade.ComputedSellAtStopLossTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, () => ProfitLossAtStopLoss);
        }

        private void SubscribeProfitLossAtTarget()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, shareTrade => shareTrade.ComputedSellAtTargetTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, () => ProfitLossAtTarget);
        }
    }
}
