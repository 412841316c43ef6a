/*
 * Works out the value, profit and risk of a margin trade from its market exposure rather than from
 * its full price, with subclasses turning a price into exposure through ComputeMarketExposure.
 * Both constructors finish with Initialize, which builds the per-contract margin and three
 * OnceAction wrappers. The property dependency tree chains change notices so that a new sell price
 * reaches sell amount, profit, percentages and risk ratios. Expense totals sit on nested objects,
 * so their change subscriptions are made lazily, on the first read of the getter that uses them.
 */
using System.Linq.Expressions;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

namespace PortfolioManager.BusinessModel {
    public abstract class MarginTradeBase : TradeBase {

        protected MarginTradeBase(IBusinessModelState businessModelState, OpenMarginTradeBaseObject openMarginTradeBaseObject, decimal quantity, decimal openTradePriceAdjustmentRatio, decimal openTradeExpensesAdjustmentRatio)
            : base(businessModelState, openMarginTradeBaseObject, quantity, openTradePriceAdjustmentRatio, openTradeExpensesAdjustmentRatio) {
            // Initialize runs in both constructors, after the base call, so the margin and link
            // fields exist on either construction path.
            Initialize();
        }

        protected MarginTradeBase(IBusinessModelState businessModelState, OpenMarginTradeBaseObject openMarginTradeBaseObject, decimal openTradePriceAdjustmentRatio, decimal openTradeExpensesAdjustmentRatio, CloseTradeQuantityObject closeTradeQuantityObject, CloseMarginTradeBaseObject closeMarginTradeBaseObject, decimal closeTradeExpensesAdjustmentRatio)
            : base(businessModelState, openMarginTradeBaseObject, openTradePriceAdjustmentRatio, openTradeExpensesAdjustmentRatio, closeTradeQuantityObject, closeMarginTradeBaseObject, closeTradeExpensesAdjustmentRatio) {
            Initialize();
        }

        private void Initialize() {
            // LeverageOrMarginPerContract is stored here as a money amount in the buy conversion
            // base currency, and Leverage below reads the same number as a plain multiplier;
            // IsFixedMargin decides which reading applies.
            marginPerContract = new Money(BuyCurrencyConversionRate.BaseCurrency, OpenMarginTradeBaseObject.LeverageOrMarginPerContract);
            // The links only wrap the subscriptions; RunOnce in the getters makes each
            // subscription when that property is first read, not during construction.
            sellNetAmountLink = new OnceAction(LinkSellNetAmount);
            profitLossAtStopLossLink = new OnceAction(LinkProfitLossAtStopLoss);
            profitLossAtTargetLink = new OnceAction(LinkProfitLossAtTarget);
        }

        /// <summary>
        /// Each entry says the first property must be re-announced when the second changes, e.g. a
        /// new SelectedSellPrice flows to FinalMarketExposure, SellNetAmount, ProfitLoss, then
        /// ProfitLossWithIncome, PercentProfitLoss and RiskToRewardRatio.
        /// </summary>
        protected override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree) {
            base.InitializePropertyDependencyTree(propertyDependencyTree);
            PropertyChangeDependsOn<Money, Money>(propertyDependencyTree, () => FinalMarketExposure, () => SelectedSellPrice);
            PropertyChangeDependsOn<Money, Money>(propertyDependencyTree, () => ProfitLoss, () => SellNetAmount);
            PropertyChangeDependsOn<Money, Money>(propertyDependencyTree, () => ProfitLossWithIncome, () => ProfitLoss);
            PropertyChangeDependsOn<Money, Money>(propertyDependencyTree, () => SellNetAmount, () => FinalMarketExposure);
            PropertyChangeDependsOn<Money, Money>(propertyDependencyTree, () => ValueAtRisk, () => FinalMarketExposure);
            PropertyChangeDependsOn<decimal?, Money>(propertyDependencyTree, () => PercentProfitLoss, () => ProfitLoss);
            PropertyChangeDependsOn<decimal?, Money>(propertyDependencyTree, () => PercentProfitLossWithIncome, () => ProfitLossWithIncome);
            PropertyChangeDependsOn<decimal?, Money>(propertyDependencyTree, () => RiskToRewardRatio, () => ProfitLoss);
            PropertyChangeDependsOn<decimal?, Money>(propertyDependencyTree, () => RiskToRewardRatio, () => ValueAtRisk);
        }

        #region Properties

        public OpenMarginTradeBaseObject OpenMarginTradeBaseObject { get => (OpenMarginTradeBaseObject)OpenTradeBaseObject; }

        public bool IsFixedMargin { get => OpenMarginTradeBaseObject.IsFixedMargin; }
        public decimal Leverage { get => OpenMarginTradeBaseObject.LeverageOrMarginPerContract; }
        public Money MarginPerContract { get => marginPerContract; }

        public override Money InitialMarketExposure { get => ComputeMarketExposure(CostBasisPrice); }
        public override Money FinalMarketExposure { get => ComputeMarketExposure(SelectedSellPrice); }

        /// <summary>
        /// Fixed margin: 500 per contract times 3 contracts gives 1500; otherwise exposure 10000
        /// times leverage 0.05 gives 500, so the leverage acts as a fraction of exposure.
        /// </summary>
        public override Money InitialMargin { get => IsFixedMargin ? MarginPerContract * Quantity : InitialMarketExposure * Leverage; }

        public override Money InitialMarginWithCosts { get => InitialMargin + BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency; }

        /// <summary>
        /// Buy expenses raise the buy amount while sell expenses lower the sell amount: exposure
        /// 1000 with 10 of costs gives 1010 bought, exposure 1100 with 10 of costs gives 1090 sold.
        /// </summary>
        public override Money BuyNetAmount { get => InitialMarketExposure + BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency; }
        /// <summary>
        /// The sell expense total is outside the dependency tree, so the first read subscribes to
        /// it before computing.
        /// </summary>
        public override Money SellNetAmount { get { sellNetAmountLink.RunOnce(); return FinalMarketExposure - SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency; } }

        /// <summary>
        /// A short position gains when it is bought back for less, so the exposures are reversed,
        /// while the expenses of both sides still count against it: opened at 1000, bought back at
        /// 900, with 10 of expenses each way, gives 1000 - 10 - 900 - 10 = 80. The short side does
        /// not read SellNetAmount, so the sell expense subscription is made here as well.
        /// </summary>
        public override Money ProfitLoss { get { sellNetAmountLink.RunOnce(); return PositionType == PositionType.Long ? SellNetAmount - BuyNetAmount : InitialMarketExposure - BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency - FinalMarketExposure - SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency; } }
        public override Money ProfitLossWithIncome { get => ProfitLoss + TotalNetIncomeAmount; }

        public override Money ProfitLossAtStopLoss {
            get {
                if (InitialStopLossType != InitialStopLossOrTargetType.None) {
                    profitLossAtStopLossLink.RunOnce();
                    // Long case at stop: exposure at stop 900 minus 10 of sell costs is 890, less
                    // BuyNetAmount 1010 gives -120; the short branch mirrors ProfitLoss using the
                    // stop price.
                    Money mailTo = ComputeMarketExposure(CurrentStopLossPrice) - ComputedSellAtStopLossTradeExpenses.TotalTradeExpenseAmountInTradeCurrency;
                    return PositionType == PositionType.Long ? mailTo - BuyNetAmount : InitialMarketExposure - BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency - ComputeMarketExposure(CurrentStopLossPrice) - ComputedSellAtStopLossTradeExpenses.TotalTradeExpenseAmountInTradeCurrency;
                } else {
                    // Without a stop loss, no price is computed and a new Money in the buy
                    // conversion base currency is returned, with no amount given.
                    return new Money(BuyCurrencyConversionRate.BaseCurrency);
                }
            }
        }

        public override Money ProfitLossAtTarget {
            get {
                if (TargetType != InitialStopLossOrTargetType.None) {
                    profitLossAtTargetLink.RunOnce();
                    // Same as the stop loss case, but priced at TargetPrice with the expenses
                    // computed for a sale at target.
                    Money mailTo = ComputeMarketExposure(TargetPrice) - ComputedSellAtTargetTradeExpenses.TotalTradeExpenseAmountInTradeCurrency;
                    return PositionType == PositionType.Long ? mailTo - BuyNetAmount : InitialMarketExposure - BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency - ComputeMarketExposure(TargetPrice) - ComputedSellAtTargetTradeExpenses.TotalTradeExpenseAmountInTradeCurrency;
                } else {
                    return new Money(BuyCurrencyConversionRate.BaseCurrency);
                }
            }
        }
        /// <summary>
        /// The percentage is measured against capital put up, margin plus buy costs, not against
        /// exposure: profit 80 on 100 + 10 gives about 0.727.
        /// </summary>
        public override decimal? PercentProfitLoss { get => DecimalMath.Divide(ProfitLoss.Value, InitialMarginWithCosts.Value); }
        public override decimal? PercentProfitLossWithIncome { get => DecimalMath.Divide(ProfitLossWithIncome.Value, InitialMarginWithCosts.Value); }

        /// <summary>
        /// Risk at entry is the gap between cost basis exposure and initial stop exposure, with no
        /// expenses: long 1000 with stop at 900 gives 100, short 1000 with stop at 1100 gives 100;
        /// without a stop the whole exposure counts.
        /// </summary>
        public override Money OriginalRisk {
            get {
                if (InitialStopLossType != InitialStopLossOrTargetType.None) {
                    return PositionType == PositionType.Long ? InitialMarketExposure - ComputeMarketExposure(InitialStopLossPrice) : ComputeMarketExposure(InitialStopLossPrice) - InitialMarketExposure;
                } else {
                    return InitialMarketExposure;
                }
            }
        }
        public override Money ValueAtRisk {
            get {
                if (InitialStopLossType != InitialStopLossOrTargetType.None) {
                    // Uses the current stop and the selected sell price, so it follows a trailed
                    // stop as the trade moves.
                    Money mailTo = PositionType == PositionType.Long ? FinalMarketExposure - ComputeMarketExposure(CurrentStopLossPrice) : ComputeMarketExposure(CurrentStopLossPrice) - FinalMarketExposure;
                    // A stop moved past the current price leaves no loss to the stop, e.g. long
                    // exposure 1000 with stop exposure 1050 gives -50, reported as 0.
                    return mailTo.Value < 0 ? new Money(mailTo.Currency, decimal.Zero) : mailTo;
                } else {
                    return FinalMarketExposure;
                }
            }
        }
        /// <summary>
        /// Profit over remaining risk, e.g. 80 / 100 = 0.8; a zero ValueAtRisk from the clamp above
        /// makes the divisor zero.
        /// </summary>
        public override decimal? RiskToRewardRatio { get => DecimalMath.Divide(ProfitLoss.Value, ValueAtRisk.Value); }

        #endregion

        #region Methods

        /// <summary>
        /// Turns a price into the position's exposure amount; every exposure, profit and risk
        /// property above goes through it.
        /// </summary>
        protected abstract Money ComputeMarketExposure(Money price);

        private void LinkSellNetAmount() {
            // Makes a change in the selected sell expense total raise SellNetAmount, which the
            // dependency tree then carries on to ProfitLoss and its dependents.
            GetPropertyChangedLinks().SubscribeLazy<MarginTradeBase, Money, Money>(this, trade => trade.SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, () => SellNetAmount);
        }

        private void LinkProfitLossAtStopLoss() {
            // Ties the stop loss sale expense total to ProfitLossAtStopLoss, which has no entry in
            // the dependency tree.
            GetPropertyChangedLinks().SubscribeLazy<MarginTradeBase, Money, Money>(this, trade => trade.ComputedSellAtStopLossTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, () => ProfitLossAtStopLoss);
        }

        private void LinkProfitLossAtTarget() {
            GetPropertyChangedLinks().SubscribeLazy<MarginTradeBase, Money, Money>(this, trade => trade.ComputedSellAtTargetTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, () => ProfitLossAtTarget);
        }

        #endregion

        /// <summary>
        /// Set once in Initialize from the open trade object and returned by MarginPerContract.
        /// </summary>
        private Money marginPerContract;
        private OnceAction sellNetAmountLink;
        private OnceAction profitLossAtStopLossLink;
        private OnceAction profitLossAtTargetLink;

    }

}
