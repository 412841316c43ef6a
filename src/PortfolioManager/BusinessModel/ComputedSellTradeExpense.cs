/*
 * Computes one sell-side trade expense from a formula and exposes its currency, its amount and its
 * conversions into the trade's and the account's currencies. Each derived value sits in a
 * DeferredValue cache whose factory reads the trade or other caches: Currency feeds the two
 * conversion rates and Amount, and Amount together with a rate feeds the two converted amounts.
 * The Subscribe methods register property-change links that reset a cache when something it
 * depends on changes. The Amount links also copy the trade's sell date, price and conversion data
 * into the variable dictionary that the formula is evaluated with.
 */
namespace PortfolioManager.BusinessModel
{
    using DatabaseModel;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using System.Windows.Threading;

    public partial class ComputedSellTradeExpense : BusinessModelMember, ITradeExpense, IBusinessModelMember, IDispatcherBinding
    {
        /// <summary>
        /// Trade whose sell side supplies the date, price, conversion rate and credit account used
        /// here.
        /// </summary>
        private readonly TradeBase _tradeBase;

        /// <summary>
        /// Selects the sell price on the trade; the expression is used to subscribe to price
        /// changes, and its compiled form reads the new value.
        /// </summary>
        private readonly Expression<Func<TradeBase, Money>> _sellPriceExpression;
        private readonly Func<TradeBase, Money> _sellPriceFunc;
        /// <summary>
        /// Evaluates the expense formula against _variables when the amount cache is computed.
        /// </summary>
        private FormulaQuery _formulaExecutor;
        /// <summary>
        /// Named formula inputs, filled in by the handlers in SubscribeAmountLinks just before they
        /// reset the amount cache.
        /// </summary>
        private Dictionary<string, object> _variables;
        private readonly TradeExpenseFormulaObject _tradeExpenseFormulaObject;

        #region Cached Fields

        private DeferredValue<Currency> _currencyCache;
        private DeferredValue<Money> _amountCache;
        private DeferredValue<ICurrencyConversion> _toTradeCurrencyConversionRateCache;
        private DeferredValue<ICurrencyConversion> _toAccountCurrencyConversionRateCache;
        private DeferredValue<Money> _amountInAccountCurrencyCache;
        private DeferredValue<Money> _amountInTradeCurrencyCache;

        #endregion

        public ComputedSellTradeExpense(IBusinessModelState businessModelState,
                                        TradeBase tradeBase,
                                        TradeExpenseFormulaObject tradeExpenseFormulaObject,
                                        Expression<Func<TradeBase, Money>> sellPriceExpression) :
            base(businessModelState)
        {
            _tradeBase = tradeBase;
            _tradeExpenseFormulaObject = tradeExpenseFormulaObject;
            _sellPriceExpression = sellPriceExpression;
            // Compiled once here so the price-change handler does not recompile the expression on
            // every change.
            _sellPriceFunc = sellPriceExpression.Compile();
            InitializeInnerComputedFields();
        }

        private void InitializeInnerComputedFields()
        {
            // The executor must exist before the amount cache is built, because that cache's
            // factory evaluates it.
            _formulaExecutor = new FormulaQuery(BusinessModelState, TradeExpenseFormulaObject.FormulaObject);
            _formulaExecutor.UpdateForTradeExpense(TradeExpenseFormulaObject);

            _variables = new Dictionary<string, object>();

            _currencyCache = new DeferredValue<Currency>(
                () =>
                {
                    // Without a currency of its own, the expense is in the trade currency, taken
                    // as the base side of the trade's sell rate.
                    if (!IsCurrencyDifferent)
                    {
                        return _tradeBase.SelectedSellCurrencyConversionRate.BaseCurrency;
                    }

                    return BusinessModelState.BusinessModelCache.GetCurrency(TradeExpenseFormulaObject.CurrencyObject);
                },
                null,
                SubscribeCurrencyLinks);

            _toAccountCurrencyConversionRateCache = new DeferredValue<ICurrencyConversion>(
                () =>
                {
                    // With the same currency, the trade's own sell rate already converts from the
                    // trade currency to the account currency.
                    if (!IsCurrencyDifferent)
                    {
                        return _tradeBase.SelectedSellCurrencyConversionRate;
                    }

                    // The quote side of the trade's sell rate is treated as the account currency
                    // here, and its base side as the trade currency below.
                    var accountCurrency = _tradeBase.SelectedSellCurrencyConversionRate.QuoteCurrency;
                    // Starts at a rate of 1 from the expense currency; with the
                    // AlwaysUpdateConversionRates option it is refreshed for the sell date,
                    // otherwise no update is requested here.
                    var conversionRate = new CustomCurrencyConversionRate(BusinessModelState, Currency, 1, accountCurrency);
                    if (BusinessModelState.Options.AlwaysUpdateConversionRates())
                    {
                        conversionRate.UpdateConversionRate(TransactionDateTime);
                    }

                    return conversionRate;
                },
                null,
                SubscribeToAccountCurrencyConversionRateLinks);

            _toTradeCurrencyConversionRateCache = new DeferredValue<ICurrencyConversion>(
                () =>
                {
                    if (!IsCurrencyDifferent)
                    {
                        // when identitical in nature the conversion rate can only be 1
                        return new CustomCurrencyConversionRate(BusinessModelState, Currency, 1, Currency);
                    }

                    var tradeCurrency = _tradeBase.SelectedSellCurrencyConversionRate.BaseCurrency;
                    var conversionRate = new CustomCurrencyConversionRate(BusinessModelState, Currency, 1, tradeCurrency);

                    if (BusinessModelState.Options.AlwaysUpdateConversionRates())
                    {
                        conversionRate.UpdateConversionRate(TransactionDateTime);
                    }

                    return conversionRate;
                },
                null,
                SubscribeToTradeCurrencyConversionRateLinks);

            _amountCache = new DeferredValue<Money>(
                () =>
                {
                    // The result becomes a valued Money only when evaluation succeeded, produced
                    // an intended result and reported no execution errors.
                    Result<FormulaValue> result = _formulaExecutor.Evaluate(_variables);
                    if ((result.ResultType == FormulaObjectResultType.Success) 
                        && result.Value.JustAnIntendedResult() 
                        && !result.Value.IsExecutionErrors())
                    {
                        // Double results go through DecimalConverter to a nullable decimal, and
                        // decimal results are used as they are.
                        decimal? tempDecimal = result.Value.IsDoubleResult()
                                                   ? DecimalConverter.ToNullableDecimal(result.Value.DoubleResult())
                                                   : result.Value.DecimalResult();
                        return new Money(Currency, tempDecimal);
                    }

                    // Any failed, errored or unintended result falls back to a Money built from
                    // Currency alone instead of throwing.
                    return new Money(Currency);
                },
                () => { TradeRowExporter.WriteTrade(_tradeBase, true, SequenceExtensions.ToSingleEnumerable(_variables)); },
                SubscribeAmountLinks);

            _amountInAccountCurrencyCache = new DeferredValue<Money>(
                () =>
                {
                    // With no conversion needed the amount is returned unchanged; otherwise, for
                    // example, a rate of 1.25 and an amount of 10 give 12.5 in the rate's quote
                    // currency.
                    if (!ToAccountCurrencyCurrencyConversionRate.IsConversionNeeded)
                    {
                        return Amount;
                    }

                    return new Money(ToAccountCurrencyCurrencyConversionRate.QuoteCurrency, ToAccountCurrencyCurrencyConversionRate.ConversionRate * Amount);
                },
                null,
                SubscribeAmountInAccountCurrencyLinks);

            _amountInTradeCurrencyCache = new DeferredValue<Money>(
                () =>
                {
                    // Tests IsCurrencyDifferent rather than the rate's IsConversionNeeded, because
                    // with the same currency the trade rate is the identity rate of 1.
                    if (IsCurrencyDifferent)
                    {
                        return new Money(ToTradeCurrencyCurrencyConversionRate.QuoteCurrency, ToTradeCurrencyCurrencyConversionRate.ConversionRate * Amount);
                    }

                    return Amount;
                },
                null,
                SubscribeAmountInTradeCurrencyLinks);

            // Ties this object's TransactionDateTime to the trade's SelectedSellDateTime, the
            // property it is read from.
            Util.PropertyChangedLinker.PropertyChangedLinks links = GetPropertyChangedLinks();
            links.SubscribeLazy(_tradeBase, x => x.SelectedSellDateTime, () => TransactionDateTime);
        }

        /// <summary>
        /// Currency depends only on the trade's sell conversion rate, so only a change of that rate
        /// resets it.
        /// </summary>
        private void SubscribeCurrencyLinks()
        {
            GetPropertyChangedLinks().SubscribeLazy(_tradeBase, x => x.SelectedSellCurrencyConversionRate, () => _currencyCache.Reset(), () => Currency);
        }

        /// <summary>
        /// Resets the account-currency rate when the expense currency, the trade's sell rate or the
        /// sell date changes; the date matters because an updated rate is fetched for it.
        /// </summary>
        private void SubscribeToAccountCurrencyConversionRateLinks()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, x => x.Currency, () => _toAccountCurrencyConversionRateCache.Reset(), () => ToAccountCurrencyCurrencyConversionRate);
            GetPropertyChangedLinks().SubscribeLazy(_tradeBase, x => x.SelectedSellCurrencyConversionRate, () => _toAccountCurrencyConversionRateCache.Reset(), () => ToAccountCurrencyCurrencyConversionRate);
            GetPropertyChangedLinks().SubscribeLazy(_tradeBase, x => x.SelectedSellDateTime, () => _toAccountCurrencyConversionRateCache.Reset(), () => ToAccountCurrencyCurrencyConversionRate);
        }

        /// <summary>
        /// Same three dependencies as the account-currency rate, for the rate into the trade
        /// currency.
        /// </summary>
        private void SubscribeToTradeCurrencyConversionRateLinks()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, x => x.Currency, () => _toTradeCurrencyConversionRateCache.Reset(), () => ToTradeCurrencyCurrencyConversionRate);
            GetPropertyChangedLinks().SubscribeLazy(_tradeBase, x => x.SelectedSellCurrencyConversionRate, () => _toTradeCurrencyConversionRateCache.Reset(), () => ToTradeCurrencyCurrencyConversionRate);
            GetPropertyChangedLinks().SubscribeLazy(_tradeBase, x => x.SelectedSellDateTime, () => _toTradeCurrencyConversionRateCache.Reset(), () => ToTradeCurrencyCurrencyConversionRate);
        }

        /// <summary>
        /// The second link follows the nested ConversionRate of the current rate object, so a
        /// change to the rate value also resets the converted amount.
        /// </summary>
        private void SubscribeAmountInAccountCurrencyLinks()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, x => x.Amount, () => _amountInAccountCurrencyCache.Reset(), () => AmountInAccountCurrency);
            GetPropertyChangedLinks().SubscribeLazy(this, x => x.ToAccountCurrencyCurrencyConversionRate.ConversionRate, () => _amountInAccountCurrencyCache.Reset(), () => AmountInAccountCurrency);
        }

        private void SubscribeAmountInTradeCurrencyLinks()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, x => x.Amount, () => _amountInTradeCurrencyCache.Reset(), () => AmountInTradeCurrency);
            GetPropertyChangedLinks().SubscribeLazy(this, x => x.ToTradeCurrencyCurrencyConversionRate.ConversionRate, () => _amountInTradeCurrencyCache.Reset(), () => AmountInTradeCurrency);
        }

        /// <summary>
        /// Each handler writes the changed trade value into _variables before resetting the amount,
        /// so the next evaluation sees it.
        /// </summary>
        private void SubscribeAmountLinks()
        {
            GetPropertyChangedLinks().SubscribeLazy(this, x => x.Currency, () => _amountCache.Reset(), () => Amount);
            GetPropertyChangedLinks().SubscribeLazy(_tradeBase, x => x.SelectedSellDateTime,
                      () =>
                          {
                              // The sell date is stored under a key obtained from
                              // ResourceStrings.Lookup.
                              _variables[ResourceStrings.Lookup(-467423990)] = _tradeBase.SelectedSellDateTime;
                              _amountCache.Reset();
                          }, () => Amount);
            GetPropertyChangedLinks().SubscribeLazy(_tradeBase, _sellPriceExpression,
                      () =>
                          {
                              // ValueOrDefault is stored, so the formula receives a plain value
                              // rather than a Money.
                              _variables["TransactionPrice"] = _sellPriceFunc(_tradeBase).ValueOrDefault;
                              _amountCache.Reset();
                          }, () => Amount);
            GetPropertyChangedLinks().SubscribeLazy(_tradeBase, x => x.SelectedSellCurrencyConversionRate, () =>
            {
                // The rate and both currency codes are written together because selecting another
                // rate can change all three.
                _variables["ConversionRate"] = _tradeBase.SelectedSellCurrencyConversionRate.ConversionRate;
                _variables["fromCurrency"] = _tradeBase.SelectedSellCurrencyConversionRate.BaseCurrency.Code;
                _variables["toCurrency"] = _tradeBase.SelectedSellCurrencyConversionRate.QuoteCurrency.Code;
                _amountCache.Reset();
            }, () => Amount);
        }

        public TradeExpenseFormulaObject TradeExpenseFormulaObject => _tradeExpenseFormulaObject;

        public string Name => TradeExpenseFormulaObject.Name;

        public TradeExpenseType TradeExpenseType => TradeExpenseFormulaObject.TradeExpenseType;

        /// <summary>
        /// Fixed to false, because the expense always uses the trade's sell date.
        /// </summary>
        public bool IsTransactionDateTimeDifferent => false;

        public DateTime TransactionDateTime => _tradeBase.SelectedSellDateTime;

        /// <summary>
        /// Fixed to false, because the expense is always booked to the trade's credit account.
        /// </summary>
        public bool IsAccountDifferent => false;

        public Account Account => _tradeBase.CreditAccount;

        /// <summary>
        /// Read from the formula object; it decides the branch in every currency and conversion
        /// factory above.
        /// </summary>
        public bool IsCurrencyDifferent => TradeExpenseFormulaObject.IsCurrencyDifferent;

        public Currency Currency => _currencyCache.Value;

        public Money Amount => _amountCache.Value;

        public ICurrencyConversion ToTradeCurrencyCurrencyConversionRate => _toTradeCurrencyConversionRateCache.Value;

        public ICurrencyConversion ToAccountCurrencyCurrencyConversionRate => _toAccountCurrencyConversionRateCache.Value;

        public Money AmountInAccountCurrency => _amountInAccountCurrencyCache.Value;

        public Money AmountInTradeCurrency => _amountInTradeCurrencyCache.Value;

        /// <summary>
        /// Moves the trade to the new dispatcher, and moves each conversion-rate object only if its
        /// cache already holds a value, so rebinding does not force the rate to be created.
        /// </summary>
        protected override void OnTransitionFromThread(Dispatcher newThreadDispatcher, ConditionalWeakTable<IDispatcherBinding, object> objectsVisited)
        {
            base.OnTransitionFromThread(newThreadDispatcher, objectsVisited);

            _tradeBase.BindDispatcher(newThreadDispatcher, objectsVisited);
            if (_toTradeCurrencyConversionRateCache.IsValueCreated())
            {
                ToTradeCurrencyCurrencyConversionRate.BindDispatcher(newThreadDispatcher, objectsVisited);
            }
            if (_toAccountCurrencyConversionRateCache.IsValueCreated())
            {
                ToAccountCurrencyCurrencyConversionRate.BindDispatcher(newThreadDispatcher, objectsVisited);
            }
        }

        /// <summary>
        /// Two instances are equal when they have the same runtime type and their formula objects
        /// share the same TypeSafeTradeExpenseFormulaObjectID.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj != null) && (GetType() == obj.GetType()))
            {
                var other = (ComputedSellTradeExpense)obj;

                return TradeExpenseFormulaObject.TypeSafeTradeExpenseFormulaObjectID == other.TradeExpenseFormulaObject.TypeSafeTradeExpenseFormulaObjectID;
            }

            return false;
        }

        /// <summary>
        /// Starts from 1 and folds in the hash of the formula object's Oid.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 1;
            result = HashCodeHelper.CombineHash(result, TradeExpenseFormulaObject.Oid.GetHashCode());
            return result;
        }
    }
}
