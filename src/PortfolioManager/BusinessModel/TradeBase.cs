/*
 * Models one trade as a view over database objects: either a still-open position, built by the
 * opening constructor, or the slice of an open quantity closed by one sale, built by the closing
 * constructor. Construction wraps most lookups in DeferredValue, so accounts, tickers, currency
 * rates, expenses and income are loaded from the business model cache only when first read. The
 * sell side has several sources: recorded sale values, ticker values and user-entered alternative
 * values. The Selected* properties switch between these sources by type enums. Property-change
 * links and the dependency tree re-raise the selected property when its source or type changes.
 * Cached totals reset when their inputs change, and subclasses supply the profit, margin and risk
 * figures.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace PortfolioManager.BusinessModel
{
	/// <summary>
	///     A trade is a group of sales each holding a specific number of units of a ticker, such that the total
	///     number of units in the trade does not exceed the original number of units of the ticker held in the first
	///     sale.
	///     For example, imagine one bought 100 shares of Stock A and subsequently sold 50 shares of Stock A. This trade
	///     is
	///     unsold. If one sold an additional 50 shares of Stock A, it would become sold.
	///     Another example: Imagine one bought 100 shares of Stock A and subsequently sold 150 units of Stock A.
	///     The trade excecution manager would split the trade into two trades; one trade would be comprised of 100
	///     shares
	///     of Stock A. The sell transaction for this trade would also be for 100 shares. A new trade would be
	///     created comprised of the remaining 50 shares of Stock A and would also have a sell transaction for 50 shares.
	/// </summary>
	public abstract class TradeBase : BusinessModelMember
	{
		/// <summary>
		/// Set only by the constructors and exposed as IsSold; InitializeTradeBase reads it to
		/// choose between the sold and unsold setup.
		/// </summary>
		private readonly bool _hasBeenSold;

		/// <summary>
		/// Opening constructor: no close objects are given, so CloseTradeBaseObject and
		/// CloseTradeQuantityObject stay null and the quantity comes from the caller.
		/// </summary>
		protected TradeBase(
			IBusinessModelState businessModelState,
			OpenTradeBaseObject openTradeBaseObject,
			decimal quantity,
			decimal openTradePriceAdjustmentRatio,
			decimal openTradeExpensesAdjustmentRatio) :
			base(businessModelState)
		{
			// Must be assigned before InitializeTradeBase, whose IsSold check picks the unsold
			// branch from this value.
			_hasBeenSold = false;
			OpenTradeBaseObject = openTradeBaseObject;


			// OpenTradeBaseObject must already be set here, because InitializeTradeBase reads it
			// eagerly for the buy price as well as inside its deferred lambdas. An open trade has
			// no sale expenses to scale, so the close expense ratio is one.
			InitializeTradeBase(quantity, openTradePriceAdjustmentRatio, openTradeExpensesAdjustmentRatio, decimal.One);

			// Runs after initialisation so the selected-source types that the link conditions test
			// already hold their starting values.
			LinkSelectedSellProperties();
		}

		/// <summary>
		/// Closing constructor: the trade is the part of an open quantity closed by one sale, and
		/// its quantity is the closed quantity.
		/// </summary>
		public TradeBase(
			IBusinessModelState businessModelState,
			OpenTradeBaseObject openTradeBaseObject,
			decimal openTradePriceAdjustmentRatio,
			decimal openTradeExpensesAdjustmentRatio,
			CloseTradeQuantityObject closeTradeQuantityObject,
			CloseTradeBaseObject closeTradeBaseObject,
			decimal closeTradeExpensesAdjustmentRatio) :
			base(businessModelState)
		{
			// The close objects are assigned before InitializeTradeBase because its sold branch
			// reads them immediately for the buy price, sale time and sale price.
			_hasBeenSold = true;
			OpenTradeBaseObject = openTradeBaseObject;
			CloseTradeBaseObject = closeTradeBaseObject;
			CloseTradeQuantityObject = closeTradeQuantityObject;


			InitializeTradeBase(closeTradeQuantityObject.Quantity, openTradePriceAdjustmentRatio, openTradeExpensesAdjustmentRatio, closeTradeExpensesAdjustmentRatio);

			LinkSelectedSellProperties();
		}

		/// <summary>
		/// Builds all per-trade state. Most values are deferred, but the buy price, cost basis and
		/// sell price are built at once as Money. Building them forces the buy currency rate to
		/// load here, and for a sold trade the sell currency rate as well.
		/// </summary>
		private void InitializeTradeBase(decimal quantity, decimal openTradePriceAdjustmentRatio, decimal openTradeExpensesAdjustmentRatio, decimal closeTradeExpensesAdjustmentRatio)
		{
			Quantity = quantity;

			// The debit account is the account on the opening transaction.
			_debitAccount = new DeferredValue<Account>(() => BusinessModelState.BusinessModelCache.GetAccount(BusinessModelState, OpenTradeBaseObject.AccountObject));
			_tradeGroups = new DeferredValue<TradeGroupCollection>(() => new TradeGroupCollection(BusinessModelState, OpenTradeBaseObject.TradeGroupObjects));
			_openTradeTradingNotes = new DeferredValue<TradingNoteList>(() => new TradingNoteList(BusinessModelState, OpenTradeBaseObject));
			_buyCurrencyConversionRate = new DeferredValue<ICurrencyConversion>(() => BusinessModelState.BusinessModelCache.GetCurrencyConversionRate(BusinessModelState, OpenTradeBaseObject.CurrencyConversionRateObject));

			// Buy expenses are in the buy rate's base and quote currencies, scaled by the
			// open-trade expense ratio. The ratio lets a trade carry only its share of the opening
			// expenses.
			_buyTradeExpenses = new DeferredValue<TradeExpenseList>(() => new TradeExpenseList(BusinessModelState, BuyCurrencyConversionRate.BaseCurrency, BuyCurrencyConversionRate.QuoteCurrency, OpenTradeBaseObject.TradeExpenseObjects, openTradeExpensesAdjustmentRatio));

			// Sold trades read the closed open quantity and the close objects; open trades read
			// the current open quantity of the opening transaction.
			if (IsSold) {
				// Adjustments are processed against the exact open quantity this sale closed.
				_adjustments = new DeferredValue<OpenTradeAdjustmentProcessor>(() => new OpenTradeAdjustmentProcessor(BusinessModelState, CloseTradeQuantityObject.OpenTradeQuantityObject));
				// For a sold trade the ticker comes from the closing transaction rather than the
				// opening one.
				_ticker = new DeferredValue<TickerBase>(() => BusinessModelState.BusinessModelCache.GetTickerBase(BusinessModelState, CloseTradeBaseObject.TickerBaseObject));
				_creditAccount = new DeferredValue<Account>(() => BusinessModelState.BusinessModelCache.GetAccount(BusinessModelState, CloseTradeBaseObject.AccountObject));
				_closeTradeTradingNotes = new DeferredValue<TradingNoteList>(() => new TradingNoteList(BusinessModelState, CloseTradeBaseObject));

				// The buy price of a sold trade is the price of the open quantity this sale closed
				// against, and the cost basis below scales that price by the
				// adjustment ratio. Example: price 10 with ratio 0.5 gives a cost basis of 5.
				_buyPrice = new Money(BuyCurrencyConversionRate.BaseCurrency, CloseTradeQuantityObject.OpenTradeQuantityObject.Price);
				_costBasisPrice = new Money(BuyCurrencyConversionRate.BaseCurrency, (CloseTradeQuantityObject.OpenTradeQuantityObject.Price * openTradePriceAdjustmentRatio));
				// Every sell-side selector starts on Real, so a sold trade's figures come from the
				// recorded sale until a user picks another source.
				_sellTradeExpensesType = SellTradeExpensesType.Real;
				_selectedSellCurrencyConversionRateType = SellCurrencyConversionRateType.Real;
				_sellDateTimeType = SellDateTimeType.Real;
				_selectedSellPriceType = SellPriceType.Real;

				// Set through the private setter; the sale's own transaction time is the real sell
				// time.
				SellDateTime = CloseTradeBaseObject.TransactionDateTime;
				_sellCurrencyConversionRate = new DeferredValue<ICurrencyConversion>(() => BusinessModelState.BusinessModelCache.GetCurrencyConversionRate(BusinessModelState, CloseTradeBaseObject.CurrencyConversionRateObject));
				// Reading SellCurrencyConversionRate here loads the sale's rate immediately to get
				// the currency.
				_sellPrice = new Money(SellCurrencyConversionRate.BaseCurrency, CloseTradeBaseObject.Price);
				// Sale expenses are scaled by the close-trade ratio, in the same way the buy
				// expenses use the open-trade ratio.
				_sellTradeExpenses = new DeferredValue<TradeExpenseList>(() => new TradeExpenseList(BusinessModelState, SellCurrencyConversionRate.BaseCurrency, SellCurrencyConversionRate.QuoteCurrency, CloseTradeBaseObject.TradeExpenseObjects, closeTradeExpensesAdjustmentRatio));

				// Uses the overload for a closed quantity. PrefetchAssignedIncomeObjects is passed
				// as the prefetch step for the income reads.
				_totalNetIncomeAmount = new DeferredValue<Money>(() => GetUnSoldAssignedIncomeNetPayment(BuyCurrencyConversionRate.BaseCurrency, CloseTradeQuantityObject), PrefetchAssignedIncomeObjects, null);

				_targetType = CloseTradeQuantityObject.OpenTradeQuantityObject.TargetType;
				_target = CloseTradeQuantityObject.OpenTradeQuantityObject.Target;
				// Target and stop-loss settings always come from the open quantity, even for a
				// sold trade.
				_targetPrice = new DeferredValue<Money>(() => GetTargetPrice(BuyCurrencyConversionRate.BaseCurrency, CloseTradeQuantityObject.OpenTradeQuantityObject));

				_initialStopLossType = CloseTradeQuantityObject.OpenTradeQuantityObject.InitialStopLossType;
				_initialStopLoss = CloseTradeQuantityObject.OpenTradeQuantityObject.InitialStopLoss;
				_initialStopLossPrice = new DeferredValue<Money>(() => GetInitialStopLossPrice(BuyCurrencyConversionRate.BaseCurrency, CloseTradeQuantityObject.OpenTradeQuantityObject));
				// The trailing stop receives the deferred initial stop itself, so falling back to
				// it reuses the same cached value.
				_currentStopLossPrice = new DeferredValue<Money>(() => GetTrailingStopLoss(BuyCurrencyConversionRate.BaseCurrency, CloseTradeQuantityObject.OpenTradeQuantityObject, _initialStopLossPrice));
			}
			else {
				// An open trade works against the opening transaction's current open quantity.
				_adjustments = new DeferredValue<OpenTradeAdjustmentProcessor>(() => new OpenTradeAdjustmentProcessor(BusinessModelState, OpenTradeBaseObject.CurrentOpenTradeQuantityObject));
				_ticker = new DeferredValue<TickerBase>(() => BusinessModelState.BusinessModelCache.GetTickerBase(BusinessModelState, OpenTradeBaseObject.TickerBaseObject));
				// Both accounts share one DeferredValue instance, so the account is looked up once
				// and both properties return the same object.
				_creditAccount = _debitAccount;
				// An open trade has no closing transaction, so its closing notes are an empty
				// list.
				_closeTradeTradingNotes = new DeferredValue<TradingNoteList>(() => new TradingNoteList(BusinessModelState, Enumerable.Empty<PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject>()));

				_buyPrice = new Money(BuyCurrencyConversionRate.BaseCurrency, OpenTradeBaseObject.CurrentOpenTradeQuantityObject.Price);
				_costBasisPrice = new Money(BuyCurrencyConversionRate.BaseCurrency, (OpenTradeBaseObject.CurrentOpenTradeQuantityObject.Price * openTradePriceAdjustmentRatio));
				// An open trade has no recorded sale. Its sell expenses are computed from the
				// brokerage formula, and its rate, time and price start on the ticker source.
				_sellTradeExpensesType = SellTradeExpensesType.Computed;
				_selectedSellCurrencyConversionRateType = SellCurrencyConversionRateType.Ticker;
				_sellDateTimeType = SellDateTimeType.Ticker;
				_selectedSellPriceType = SellPriceType.Ticker;

				// Taking the later time keeps the sell time from preceding the buy. For example, a
				// buy dated one day ahead of now gives a sell time equal to the buy time, and
				// DaysHeld is 0.
				SellDateTime = MathHelpers.Max(BuyDateTime, DateTime.Now);
				// Without a sale, the sell rate is the buy rate.
				_sellCurrencyConversionRate = new DeferredValue<ICurrencyConversion>(() => BuyCurrencyConversionRate);
				// The sell price starts as the buy price. The ticker and alternative prices below
				// are seeded from it.
				_sellPrice = BuyPrice;
				// An empty expense list in the buy currencies stands for sale expenses that do not
				// exist yet.
				_sellTradeExpenses = new DeferredValue<TradeExpenseList>(() => new TradeExpenseList(BusinessModelState, BuyCurrencyConversionRate.BaseCurrency, BuyCurrencyConversionRate.QuoteCurrency));

				// Uses the overload for an open quantity, which scales income by the share still
				// held.
				_totalNetIncomeAmount = new DeferredValue<Money>(() => GetUnSoldAssignedIncomeNetPayment(BuyCurrencyConversionRate.BaseCurrency, OpenTradeBaseObject.CurrentOpenTradeQuantityObject), PrefetchAssignedIncomeObjects, null);

				_targetType = OpenTradeBaseObject.CurrentOpenTradeQuantityObject.TargetType;
				_target = OpenTradeBaseObject.CurrentOpenTradeQuantityObject.Target;
				_targetPrice = new DeferredValue<Money>(() => GetTargetPrice(BuyCurrencyConversionRate.BaseCurrency, OpenTradeBaseObject.CurrentOpenTradeQuantityObject));

				_initialStopLossType = OpenTradeBaseObject.CurrentOpenTradeQuantityObject.InitialStopLossType;
				_initialStopLoss = OpenTradeBaseObject.CurrentOpenTradeQuantityObject.InitialStopLoss;
				_initialStopLossPrice = new DeferredValue<Money>(() => GetInitialStopLossPrice(BuyCurrencyConversionRate.BaseCurrency, OpenTradeBaseObject.CurrentOpenTradeQuantityObject));
				_currentStopLossPrice = new DeferredValue<Money>(() => GetTrailingStopLoss(BuyCurrencyConversionRate.BaseCurrency, OpenTradeBaseObject.CurrentOpenTradeQuantityObject, _initialStopLossPrice));
			}

			// The alternative values start as copies of the sell values, so switching to Alternate
			// shows the same figures until they are edited.
			_alternativeSellDateTime = SellDateTime;
			_alternativeSellPrice = SellPrice;
			// The alternative rate is a separate editable rate built from the sell rate. The
			// ticker rate below is built the same way as a distinct object.
			_alternativeSellCurrencyConversionRate = new DeferredValue<CustomCurrencyConversionRate>(() => new CustomCurrencyConversionRate(BusinessModelState, SellCurrencyConversionRate));

			_tickerPriceDateTime = SellDateTime;
			_tickerPrice = SellPrice;
			_tickerCurrencyConversionRate = new DeferredValue<CustomCurrencyConversionRate>(() => new CustomCurrencyConversionRate(BusinessModelState, SellCurrencyConversionRate));

			// The three computed expense sets use one brokerage formula with different price
			// selectors: the selected sell price, the current stop loss and the target.
			_computedSellTradeExpenses = new DeferredValue<ComputedTradeExpenses>(() => new ComputedTradeExpenses(BusinessModelState, this, OpenTradeBaseObject.BrokerageFormulaObject, l => l.SelectedSellPrice));
			_computedSellAtStopLossTradeExpenses = new DeferredValue<ComputedTradeExpenses>(() => new ComputedTradeExpenses(BusinessModelState, this, OpenTradeBaseObject.BrokerageFormulaObject, l => l.CurrentStopLossPrice));
			_computedSellAtTargetTradeExpenses = new DeferredValue<ComputedTradeExpenses>(() => new ComputedTradeExpenses(BusinessModelState, this, OpenTradeBaseObject.BrokerageFormulaObject, l => l.TargetPrice));

			// Sums buy expenses and the selected sell expenses in trade currency. Only the
			// sell-side total is subscribed, so a change there resets the cache and raises
			// TotalExpenses.
			_totalExpenses = new DeferredValue<Money>(
				() => BuyTradeExpenses.TotalTradeExpenseAmountInTradeCurrency + SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency,
				null,
				() => GetPropertyChangedLinks().SubscribeLazy(this, l => l.SelectedSellTradeExpenses.TotalTradeExpenseAmountInTradeCurrency, () => _totalExpenses.Reset(), () => TotalExpenses));

			// Yield is cached after the incomes are prefetched, and it is reset whenever
			// CostBasisPrice changes because every yield divides by it.
			_yieldOnCostByYear = new DeferredValue<IReadOnlyDictionary<int, decimal>>(
				GetYieldOnCostByYear,
				PrefetchAssignedIncomeObjects,
				() => GetPropertyChangedLinks().SubscribeLazy(this, a => a.CostBasisPrice, () => _yieldOnCostByYear.Reset(), () => YieldOnCostByYear));
		}

		/// <summary>
		/// Subclasses compute these from the prices, quantity and expenses set up here.
		/// </summary>
		public abstract Money BuyNetAmount { get; }
		public abstract Money SellNetAmount { get; }
		public abstract Money InitialMargin { get; }
		public abstract Money InitialMarginWithCosts { get; }
		public abstract Money InitialMarketExposure { get; }
		public abstract Money FinalMarketExposure { get; }
		public abstract Money ProfitLoss { get; }
		public abstract Money ProfitLossWithIncome { get; }
		public abstract Money ProfitLossAtStopLoss { get; }
		public abstract Money ProfitLossAtTarget { get; }
		public abstract decimal? PercentProfitLoss { get; }
		public abstract decimal? PercentProfitLossWithIncome { get; }
		public abstract Money OriginalRisk { get; }
		public abstract Money ValueAtRisk { get; }
		public abstract decimal? RiskToRewardRatio { get; }

		/// <summary>
		/// Each link raises the selected property only while its source is the one selected. For
		/// example, editing AlternativeSellPrice raises SelectedSellPrice only when the price type
		/// is Alternate.
		/// </summary>
		private void LinkSelectedSellProperties()
		{
			GetPropertyChangedLinks().SubscribeLazy(this, s => s.AlternativeSellPrice, IsSelectedSellPriceType, () => SelectedSellPrice);
			GetPropertyChangedLinks().SubscribeLazy(this, s => s.TickerPrice, IsTickerPriceSelectedSellPriceType, () => SelectedSellPrice);
			GetPropertyChangedLinks().SubscribeLazy(this, s => s.AlternativeSellDateTime, IsSelectedSellDateTimeAlternativeSellDateTimeType, () => SelectedSellDateTime);
			GetPropertyChangedLinks().SubscribeLazy(this, s => s.TickerPriceDateTime, IsSelectedSellDateTimeTickerPriceDateTimeType, () => SelectedSellDateTime);
		}

		/// <summary>
		/// Changing any selector type re-raises its selected value, and a new selected sell time
		/// re-raises DaysHeld.
		/// </summary>
		protected override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
		{
			base.InitializePropertyDependencyTree(propertyDependencyTree);

			PropertyChangeDependsOn(propertyDependencyTree, () => SelectedSellCurrencyConversionRate, () => SelectedSellCurrencyConversionRateType);
			PropertyChangeDependsOn(propertyDependencyTree, () => SelectedSellDateTime, () => SelectedSellDateTimeType);
			PropertyChangeDependsOn(propertyDependencyTree, () => SelectedSellPrice, () => SelectedSellPriceType);
			PropertyChangeDependsOn(propertyDependencyTree, () => SelectedSellTradeExpenses, () => SelectedSellTradeExpensesType);

			PropertyChangeDependsOn(propertyDependencyTree, () => DaysHeld, () => SelectedSellDateTime);
		}

		/// <summary>
		/// Loads each assigned income quantity object's IncomeBaseObject in one batch through a new
		/// XPO unit of work, ahead of the income and yield calculations that read them.
		/// </summary>
		private void PrefetchAssignedIncomeObjects()
		{
			DevExpress.Xpo.UnitOfWork unitOfWork = BusinessModelState.Session.GetSession().CreateUnitOfWork();
			PrefetchExtensions.PrefetchCollection(unitOfWork, OpenTradeBaseObject.AssignedIncomeQuantityObjects, new Expression<Func<AssignedIncomeQuantityObject, object>>[] { a => a.IncomeBaseObject });
		}

		/// <summary>
		/// Adds up RatePerUnit divided by cost basis per ticker and ex-income year, then averages
		/// those sums across tickers within each year. Example: cost basis 10 and ticker A pays 0.5
		/// twice in one year, giving 0.1; ticker B pays 0.3, giving 0.03; the year's average is
		/// 0.065.
		/// </summary>
		private IReadOnlyDictionary<int, decimal> GetYieldOnCostByYear()
		{
			Dictionary<Tuple<PortfolioManager.Core.TickerKey, int>, decimal> yieldByTickerAndYear = new Dictionary<Tuple<PortfolioManager.Core.TickerKey, int>, decimal>();

			foreach (IncomeBaseObject income in OpenTradeBaseObject.AssignedIncomeQuantityObjects.Select(a => a.IncomeBaseObject)) {
				Tuple<PortfolioManager.Core.TickerKey, int> key = Tuple.Create(income.StockTickerObject.TickerKey, income.ExIncomeDate.Year);
				// Incomes for which this division returns null add nothing to any year.
				decimal? yield = DecimalMath.Divide(income.RatePerUnit, (decimal?)CostBasisPrice);

				if (yield.HasValue) {
					if (yieldByTickerAndYear.TryGetValue(key, out decimal existingYield)) {
						yieldByTickerAndYear[key] = existingYield + yield.Value;
					}
					else {
						yieldByTickerAndYear[key] = yield.Value;
					}
				}
			}

			// Used as a multi-map: Add appends the value under its year, and enumeration yields
			// each year with all its values.
			PropertyDependencyTree<int, decimal> yieldsByYear = new PropertyDependencyTree<int, decimal>();
			foreach (KeyValuePair<Tuple<PortfolioManager.Core.TickerKey, int>, decimal> entry in yieldByTickerAndYear) {
				yieldsByYear.Add(entry.Key.Item2, entry.Value);
			}

			// A sorted dictionary returns the years in ascending order.
			SortedDictionary<int, decimal> averageYieldByYear = new SortedDictionary<int, decimal>();
			foreach (KeyValuePair<int, IReadOnlyCollection<decimal>> entry in yieldsByYear) {
				averageYieldByYear.Add(entry.Key, entry.Value.Sum() / entry.Value.Count);
			}

			return averageYieldByYear;
		}

		/// <summary>
		/// Income share for a closed quantity. It takes non-pending incomes with an ex-date on or
		/// before the sale date, scales each net amount by its assigned share, then by the closed
		/// fraction of the whole open quantity. Example: 100 of income, 60 still open, 40 sold
		/// before, this sale closes 20, giving 100 × 20 / 100 = 20.
		/// </summary>
		private static Money GetUnSoldAssignedIncomeNetPayment(Currency sourceCurrency, CloseTradeQuantityObject closeTradeQuantityObject)
		{
			OpenTradeQuantityObject openTradeQuantityObject = closeTradeQuantityObject.OpenTradeQuantityObject;

			decimal unSoldNetAssignedIncomePaymentAmount = openTradeQuantityObject.OpenTradeBaseObject.AssignedIncomeQuantityObjects.Where(a => !a.IncomeBaseObject.IsPending && (a.IncomeBaseObject.ExIncomeDate <= closeTradeQuantityObject.CloseTradeBaseObject.TransactionDateTime.Date)).Sum(a => {
				// If an income's Quantity is zero, this decimal division throws
				// DivideByZeroException.
				decimal ratioIgnoringCurrency = (a.Quantity / a.IncomeBaseObject.Quantity); // Remove currency from Ratio
				return a.IncomeBaseObject.NetIncomeAmount * ratioIgnoringCurrency;
			});

			// Previously sold units are added back, so the ratio is taken against the original
			// open quantity.
			decimal quantityIncludingSold = openTradeQuantityObject.Quantity + openTradeQuantityObject.QuantitySoldPreviously;
			decimal soldQuantityRatio = closeTradeQuantityObject.Quantity / quantityIncludingSold; // Remove currency from Ratio

			decimal unsoldAssignedIncomeNetPaymentAmount = unSoldNetAssignedIncomePaymentAmount * soldQuantityRatio;

			return new Money(sourceCurrency, unsoldAssignedIncomeNetPaymentAmount);
		}

		/// <summary>
		/// Income share for an open quantity. It counts every non-pending income regardless of
		/// date, scaled by the fraction still held. Example: 100 of income, 60 open and 40 sold
		/// before, giving 100 × 60 / 100 = 60.
		/// </summary>
		private static Money GetUnSoldAssignedIncomeNetPayment(Currency sourceCurrency, OpenTradeQuantityObject openTradeQuantityObject)
		{
			decimal netAssignedIncomePaymentAmount = openTradeQuantityObject.OpenTradeBaseObject.AssignedIncomeQuantityObjects.Where(a => !a.IncomeBaseObject.IsPending).Sum(a => {
				decimal ratioIgnoringCurrency = (a.Quantity / a.IncomeBaseObject.Quantity); // Remove currency from Ratio
				return a.IncomeBaseObject.NetIncomeAmount * ratioIgnoringCurrency;
			});

			decimal quantityIncludingSold = openTradeQuantityObject.Quantity + openTradeQuantityObject.QuantitySoldPreviously;
			// Throws DivideByZeroException when both the open and the previously sold quantities
			// are zero.
			decimal unsoldQuantityRatio = openTradeQuantityObject.Quantity / quantityIncludingSold;

			decimal unsoldAssignedIncomeNetPaymentAmount = netAssignedIncomePaymentAmount * unsoldQuantityRatio;

			return new Money(sourceCurrency, unsoldAssignedIncomeNetPaymentAmount);
		}

		/// <summary>
		/// With None, returns a Money carrying only the currency. With Fixed, Target is the price
		/// itself. With Percentage, Target is a fraction of the open price, above it for longs and
		/// below it for shorts: price 20 and target 0.1 give 22 long and 18 short.
		/// </summary>
		private static Money GetTargetPrice(Currency sourceCurrency, OpenTradeQuantityObject openTradeQuantityObject)
		{
			InitialStopLossOrTargetType stopLossOrTargetType = openTradeQuantityObject.TargetType;
			switch (stopLossOrTargetType) {

				case InitialStopLossOrTargetType.None:
					return new Money(sourceCurrency);

				case InitialStopLossOrTargetType.Fixed:
					return new Money(sourceCurrency, openTradeQuantityObject.Target);

				case InitialStopLossOrTargetType.Percentage:
					if (openTradeQuantityObject.OpenTradeBaseObject.PositionType == PositionType.Long) {
						return new Money(sourceCurrency, openTradeQuantityObject.Price * (decimal.One + openTradeQuantityObject.Target));
					}

					return new Money(sourceCurrency, openTradeQuantityObject.Price * (decimal.One - openTradeQuantityObject.Target));

				default:
					throw new InvalidEnumException(openTradeQuantityObject.TargetType, nameof(openTradeQuantityObject.TargetType));
			}
		}

		/// <summary>
		/// The mirror image of the target. With a percentage stop, price 20 and 0.05 give 19 long
		/// and 21 short. Any enum value not handled throws InvalidEnumException.
		/// </summary>
		private static Money GetInitialStopLossPrice(Currency sourceCurrency, OpenTradeQuantityObject openTradeQuantityObject)
		{
			InitialStopLossOrTargetType initialStopLossOrTargetType = openTradeQuantityObject.InitialStopLossType;
			switch (initialStopLossOrTargetType) {

				case InitialStopLossOrTargetType.None:
					return new Money(sourceCurrency);

				case InitialStopLossOrTargetType.Fixed:
					return new Money(sourceCurrency, openTradeQuantityObject.InitialStopLoss);

				case InitialStopLossOrTargetType.Percentage:
					if (openTradeQuantityObject.OpenTradeBaseObject.PositionType == PositionType.Long) {
						return new Money(sourceCurrency, openTradeQuantityObject.Price * (decimal.One - openTradeQuantityObject.InitialStopLoss));
					}

					return new Money(sourceCurrency, openTradeQuantityObject.Price * (decimal.One + openTradeQuantityObject.InitialStopLoss));

				default:
					throw new InvalidEnumException(openTradeQuantityObject.InitialStopLossType, nameof(openTradeQuantityObject.InitialStopLossType));
			}
		}

		/// <summary>
		/// With no initial stop there is no trailing stop. Otherwise a recorded current stop takes
		/// precedence, and the initial stop is the fallback.
		/// </summary>
		private static Money GetTrailingStopLoss(Currency sourceCurrency, OpenTradeQuantityObject openTradeQuantityObject, DeferredValue<Money> initialStopLossPrice)
		{
			if (openTradeQuantityObject.InitialStopLossType == InitialStopLossOrTargetType.None) {
				return new Money(sourceCurrency);
			}

			if (openTradeQuantityObject.CurrentStopLossPrice.HasValue) {
				return new Money(sourceCurrency, openTradeQuantityObject.CurrentStopLossPrice);
			}

			return initialStopLossPrice.Value;
		}

		/// <summary>
		/// The only source object for an open trade; the two close objects below are null unless
		/// the trade is sold.
		/// </summary>
		public OpenTradeBaseObject OpenTradeBaseObject { get; }

		public CloseTradeBaseObject CloseTradeBaseObject { get; }

		public CloseTradeQuantityObject CloseTradeQuantityObject { get; }

		private DeferredValue<OpenTradeAdjustmentProcessor> _adjustments;
		private DeferredValue<Account> _debitAccount;
		private DeferredValue<Account> _creditAccount;
		private DeferredValue<TradeGroupCollection> _tradeGroups;
		private DeferredValue<TradingNoteList> _openTradeTradingNotes;
		private DeferredValue<TradingNoteList> _closeTradeTradingNotes;
		private DeferredValue<TickerBase> _ticker;
		private Money _tickerPrice;
		private DeferredValue<CustomCurrencyConversionRate> _tickerCurrencyConversionRate;
		private DateTime _tickerPriceDateTime;
		private DateTime _sellDateTime;
		private Money _buyPrice;
		private Money _costBasisPrice;
		private Money _sellPrice;
		private DeferredValue<TradeExpenseList> _buyTradeExpenses;
		private DeferredValue<TradeExpenseList> _sellTradeExpenses;
		private DeferredValue<ComputedTradeExpenses> _computedSellTradeExpenses;
		private DeferredValue<ComputedTradeExpenses> _computedSellAtStopLossTradeExpenses;
		private DeferredValue<ComputedTradeExpenses> _computedSellAtTargetTradeExpenses;
		private DeferredValue<CustomCurrencyConversionRate> _alternativeSellCurrencyConversionRate;
		private DateTime _alternativeSellDateTime;
		private Money _alternativeSellPrice;
		private SellTradeExpensesType _sellTradeExpensesType;
		private SellDateTimeType _sellDateTimeType;
		private SellPriceType _selectedSellPriceType;
		private SellCurrencyConversionRateType _selectedSellCurrencyConversionRateType;
		private DeferredValue<Money> _totalExpenses;
		private DeferredValue<Money> _totalNetIncomeAmount;
		private DeferredValue<IReadOnlyDictionary<int, decimal>> _yieldOnCostByYear;
		/// <summary>
		/// Read during construction, because the buy price needs its base currency.
		/// </summary>
		public DeferredValue<ICurrencyConversion> _buyCurrencyConversionRate;
		private DeferredValue<ICurrencyConversion> _sellCurrencyConversionRate;
		public InitialStopLossOrTargetType _initialStopLossType;
		private decimal _initialStopLoss;
		private DeferredValue<Money> _initialStopLossPrice;
		private DeferredValue<Money> _currentStopLossPrice;
		public InitialStopLossOrTargetType _targetType;
		private decimal _target;
		private DeferredValue<Money> _targetPrice;

		public OpenTradeAdjustmentProcessor Adjustments => _adjustments.Value;

		/// <summary>
		/// More than one quantity record on the opening transaction means its quantity has been
		/// adjusted.
		/// </summary>
		public bool HasBeenAdjusted => (OpenTradeBaseObject.OpenTradeQuantityObjects.Count > 1);

		public Account DebitAccount => _debitAccount.Value;

		public Account CreditAccount => _creditAccount.Value;

		public TradeGroupCollection TradeGroups => _tradeGroups.Value;

		public TradingNoteList OpenTradeTradingNotes => _openTradeTradingNotes.Value;

		public TradingNoteList CloseTradeTradingNotes => _closeTradeTradingNotes.Value;

		public TickerBase Ticker => _ticker.Value;

		/// <summary>
		/// Set once in InitializeTradeBase: the caller's quantity for an open trade, or the closed
		/// quantity for a sold one.
		/// </summary>
		public decimal Quantity { get; private set; }

		public CustomCurrencyConversionRate TickerCurrencyConversionRate => _tickerCurrencyConversionRate.Value;

		public DateTime TickerPriceDateTime {
			get => _tickerPriceDateTime;
			set => SetProperty(ref _tickerPriceDateTime, value, () => GetPropertyName(() => TickerPriceDateTime), new { TickerPriceDateTime });
		}

		/// <summary>
		/// The getter converts the stored Money to a nullable decimal. The setter tags the value
		/// with the currency of the currently selected sell rate at the moment of the set.
		/// </summary>
		public decimal? TickerPrice {
			get => (decimal?)_tickerPrice;
			set {
				Money tickerPrice = new Money(SelectedSellCurrencyConversionRate.BaseCurrency, value);
				SetProperty(ref _tickerPrice, tickerPrice, () => GetPropertyName(() => TickerPrice), new { TickerPrice });
			}
		}

		public ICurrencyConversion BuyCurrencyConversionRate => _buyCurrencyConversionRate.Value;

		public DateTime BuyDateTime => OpenTradeBaseObject.TransactionDateTime;

		public Money BuyPrice => _buyPrice;

		public Money CostBasisPrice => _costBasisPrice;

		public TradeExpenseList BuyTradeExpenses => _buyTradeExpenses.Value;

		public ICurrencyConversion SellCurrencyConversionRate => _sellCurrencyConversionRate.Value;

		/// <summary>
		/// Fixed at construction: the sale time, or the later of buy time and now.
		/// </summary>
		public DateTime SellDateTime {
			get => _sellDateTime;
			private set => _sellDateTime = value;
		}

		public Money SellPrice => _sellPrice;

		public TradeExpenseList SellTradeExpenses => _sellTradeExpenses.Value;

		public ComputedTradeExpenses ComputedSellTradeExpenses => _computedSellTradeExpenses.Value;

		public ComputedTradeExpenses ComputedSellAtStopLossTradeExpenses => _computedSellAtStopLossTradeExpenses.Value;

		public ComputedTradeExpenses ComputedSellAtTargetTradeExpenses => _computedSellAtTargetTradeExpenses.Value;

		public CustomCurrencyConversionRate AlternativeSellCurrencyConversionRate => _alternativeSellCurrencyConversionRate.Value;

		public DateTime AlternativeSellDateTime {
			get => _alternativeSellDateTime;
			set => SetProperty(ref _alternativeSellDateTime, value, () => GetPropertyName(() => AlternativeSellDateTime), new { AlternativeSellDateTime });
		}

		/// <summary>
		/// Works like TickerPrice. A change raises SelectedSellPrice through the link only while
		/// the price type is Alternate.
		/// </summary>
		public decimal? AlternativeSellPrice {
			get => (decimal?)_alternativeSellPrice;
			set {
				Money alternativeSellPrice = new Money(SelectedSellCurrencyConversionRate.BaseCurrency, value);
				SetProperty(ref _alternativeSellPrice, alternativeSellPrice, () => GetPropertyName(() => AlternativeSellPrice), new { AlternativeSellPrice });
			}
		}

		/// <summary>
		/// Picks the rate matching the selected type: the sell rate, the ticker rate or the
		/// alternative rate. Any other enum value throws InvalidEnumException.
		/// </summary>
		public ICurrencyConversion SelectedSellCurrencyConversionRate {
			get {
				switch (SelectedSellCurrencyConversionRateType) {
					case SellCurrencyConversionRateType.Real:
						return SellCurrencyConversionRate;

					case SellCurrencyConversionRateType.Ticker:
						return TickerCurrencyConversionRate;

					case SellCurrencyConversionRateType.Alternate:
						return AlternativeSellCurrencyConversionRate;

					default:
						throw new InvalidEnumException(SelectedSellCurrencyConversionRateType, nameof(SelectedSellCurrencyConversionRateType));
				}
			}
		}

		public DateTime SelectedSellDateTime {
			get {
				switch (SelectedSellDateTimeType) {
					case SellDateTimeType.Real:
						return SellDateTime;

					case SellDateTimeType.Ticker:
						return TickerPriceDateTime;

					case SellDateTimeType.Alternate:
						return AlternativeSellDateTime;

					default:
						throw new InvalidEnumException(SelectedSellDateTimeType, nameof(SelectedSellCurrencyConversionRateType));
				}
			}
		}

		/// <summary>
		/// Returns the stored Money for the ticker and alternative prices directly, with their
		/// currencies, rather than the decimals the public properties expose.
		/// </summary>
		public Money SelectedSellPrice {
			get {
				switch (SelectedSellPriceType) {
					case SellPriceType.Real:
						return SellPrice;

					case SellPriceType.Ticker:
						return _tickerPrice;

					case SellPriceType.Alternate:
						return _alternativeSellPrice;

					default:
						throw new InvalidEnumException(SelectedSellPriceType, nameof(SelectedSellPriceType));
				}
			}
		}

		/// <summary>
		/// Only the Real and Computed sources exist here; any other value throws.
		/// </summary>
		public AssociatedTradeExpensesBaseList SelectedSellTradeExpenses {
			get {
				switch (SelectedSellTradeExpensesType) {
					case SellTradeExpensesType.Real:
						return SellTradeExpenses;

					case SellTradeExpensesType.Computed:
						return ComputedSellTradeExpenses;

					default:
						throw new InvalidEnumException(SelectedSellTradeExpensesType, nameof(SelectedSellTradeExpensesType));
				}
			}
		}

		/// <summary>
		/// This setter and the three below go through SetProperty. The dependency tree then also
		/// raises the matching Selected* property.
		/// </summary>
		public SellTradeExpensesType SelectedSellTradeExpensesType {
			get => _sellTradeExpensesType;
			set => SetProperty(ref _sellTradeExpensesType, value, () => GetPropertyName(() => SelectedSellTradeExpensesType), new { SelectedSellTradeExpensesType });
		}

		public SellDateTimeType SelectedSellDateTimeType {
			get => _sellDateTimeType;
			set => SetProperty(ref _sellDateTimeType, value, () => GetPropertyName(() => SelectedSellDateTimeType), new { SelectedSellDateTimeType });
		}

		public SellPriceType SelectedSellPriceType {
			get => _selectedSellPriceType;
			set => SetProperty(ref _selectedSellPriceType, value, () => GetPropertyName(() => SelectedSellPriceType), new { SelectedSellPriceType });
		}

		public SellCurrencyConversionRateType SelectedSellCurrencyConversionRateType {
			get => _selectedSellCurrencyConversionRateType;
			set => SetProperty(ref _selectedSellCurrencyConversionRateType, value, () => GetPropertyName(() => SelectedSellCurrencyConversionRateType), new { SelectedSellCurrencyConversionRateType });
		}

		public InstrumentType InstrumentType => OpenTradeBaseObject.InstrumentType;

		public PositionType PositionType => OpenTradeBaseObject.PositionType;

		public bool IsSold => _hasBeenSold;

		/// <summary>
		/// The sale date of a sold trade; null while the trade is open, so date filters on it leave
		/// open trades out.
		/// </summary>
		public DateTime? SellDate => IsSold ? SellDateTime : (DateTime?)null;

		/// <summary>
		/// Deferred sum of buy and selected sell expenses; see its reset subscription in
		/// InitializeTradeBase.
		/// </summary>
		public Money TotalExpenses => _totalExpenses.Value;

		public Money TotalNetIncomeAmount => _totalNetIncomeAmount.Value;

		/// <summary>
		/// Keys are ex-income years in ascending order, and values are the average yield on cost
		/// across tickers for that year.
		/// </summary>
		public IReadOnlyDictionary<int, decimal> YieldOnCostByYear => _yieldOnCostByYear.Value;

		/// <summary>
		/// Whole days only, truncated: 36 hours gives 1. The result is negative when the selected
		/// sell time is earlier than the buy time.
		/// </summary>
		public int DaysHeld => SelectedSellDateTime.Subtract(BuyDateTime).Days;

		public InitialStopLossOrTargetType InitialStopLossType => _initialStopLossType;

		public decimal InitialStopLoss => _initialStopLoss;

		public Money InitialStopLossPrice => _initialStopLossPrice.Value;

		public Money CurrentStopLossPrice => _currentStopLossPrice.Value;

		public InitialStopLossOrTargetType TargetType => _targetType;

		public decimal Target => _target;

		public Money TargetPrice => _targetPrice.Value;

		/// <summary>
		/// Trades are equal only if they have the same runtime type and opening transaction ID. Two
		/// open trades on that transaction are then equal. Two sold trades must also share the
		/// close quantity and close transaction IDs. An open and a sold trade are never equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj != null && GetType() == obj.GetType()) {
				TradeBase trade = (TradeBase)obj;

				if (OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID == trade.OpenTradeBaseObject.TypeSafeOpenTradeBaseObjectID) {
					if (IsSold && trade.IsSold) {
						return CloseTradeQuantityObject.TypeSafeCloseTradeQuantityObjectID == trade.CloseTradeQuantityObject.TypeSafeCloseTradeQuantityObjectID && CloseTradeBaseObject.TypeSafeCloseTradeBaseObjectID == trade.CloseTradeBaseObject.TypeSafeCloseTradeBaseObjectID;
					}
					else if (!IsSold && !trade.IsSold) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hashes the open, close-quantity and close-transaction Oids for a sold trade, and only
		/// the open Oid for an open one.
		/// </summary>
		public override int GetHashCode() => (IsSold) ? HashCodeHelper.CombineHash(OpenTradeBaseObject.Oid.GetHashCode(), CloseTradeQuantityObject.Oid.GetHashCode(), CloseTradeBaseObject.Oid.GetHashCode()) : OpenTradeBaseObject.Oid.GetHashCode();

		/// <summary>
		/// Rebinds each listed child to the new dispatcher only if its value has already been
		/// created. This keeps a thread transition from forcing lazy loads.
		/// </summary>
		protected override void OnTransitionFromThread(Dispatcher newThreadDispatcher, ConditionalWeakTable<IDispatcherBinding, object> objectsVisited)
		{
			base.OnTransitionFromThread(newThreadDispatcher, objectsVisited);

			if (_debitAccount.IsValueCreated()) {
				DebitAccount.BindDispatcher(newThreadDispatcher, objectsVisited);
			}

			if (_creditAccount.IsValueCreated()) {
				CreditAccount.BindDispatcher(newThreadDispatcher, objectsVisited);
			}

			if (_tradeGroups.IsValueCreated()) {
				TradeGroups.BindDispatcher(newThreadDispatcher, objectsVisited);
			}

			if (_ticker.IsValueCreated()) {
				Ticker.BindDispatcher(newThreadDispatcher, objectsVisited);
			}

			if (_buyCurrencyConversionRate.IsValueCreated()) {
				BuyCurrencyConversionRate.BindDispatcher(newThreadDispatcher, objectsVisited);
			}

			if (_alternativeSellCurrencyConversionRate.IsValueCreated()) {
				AlternativeSellCurrencyConversionRate.BindDispatcher(newThreadDispatcher, objectsVisited);
			}

			if (_tickerCurrencyConversionRate.IsValueCreated()) {
				TickerCurrencyConversionRate.BindDispatcher(newThreadDispatcher, objectsVisited);
			}

			if (_sellCurrencyConversionRate.IsValueCreated()) {
				SellCurrencyConversionRate.BindDispatcher(newThreadDispatcher, objectsVisited);
			}

			if (_buyTradeExpenses.IsValueCreated()) {
				BuyTradeExpenses.BindDispatcher(newThreadDispatcher, objectsVisited);
			}

			if (_sellTradeExpenses.IsValueCreated()) {
				SellTradeExpenses.BindDispatcher(newThreadDispatcher, objectsVisited);
			}

			if (_computedSellTradeExpenses.IsValueCreated()) {
				ComputedSellTradeExpenses.BindDispatcher(newThreadDispatcher, objectsVisited);
			}
		}

		/// <summary>
		/// These four predicates are the conditions used in LinkSelectedSellProperties to decide
		/// whether a source change should raise the selected property.
		/// </summary>
		private bool IsSelectedSellPriceType() => SelectedSellPriceType == SellPriceType.Alternate;

		private bool IsTickerPriceSelectedSellPriceType() => SelectedSellPriceType == SellPriceType.Ticker;

		private bool IsSelectedSellDateTimeAlternativeSellDateTimeType() => SelectedSellDateTimeType == SellDateTimeType.Alternate;
		private bool IsSelectedSellDateTimeTickerPriceDateTimeType() => SelectedSellDateTimeType == SellDateTimeType.Ticker;
	}
}
