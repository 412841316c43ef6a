/*
 * Wraps a stored trade expense record as a business-model object: the amount is scaled once when
 * the object is built, while the account, currency, conversion rates and converted amounts are
 * built lazily on first read. Initialize wires every deferred value to the record and the shared
 * business-model cache. The two converted amounts read the conversion-rate properties, so reading
 * an amount also creates the rates it needs. Subscriptions on each rate's ConversionRate reset the
 * cached converted amount, so the next read recomputes it. On a thread transition only the account
 * and rates already created are rebound to the new dispatcher.
 */
using System;
using System.Dynamic;
using PortfolioManager.Common;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace PortfolioManager.BusinessModel
{
    public class TradeExpense : BusinessModelMember, ITradeExpense
    {
        #region Private Members

        /// <summary>
        /// Multiplier applied to the stored amount in Initialize, e.g. a stored 100 with a ratio of
        /// 0.25 gives an Amount of 25.
        /// </summary>
        private readonly decimal _scaleDownRatio;

        private readonly TradeExpenseObject _tradeExpenseObject;
        private DeferredValue<Account> _account;
        private DeferredValue<Currency> _currency;

        /// <summary>
        /// Built eagerly and never reset, so the ratio is applied exactly once per instance.
        /// </summary>
        private Money _amount;
        private DeferredValue<Money> _amountInAccountCurrency;
        private DeferredValue<Money> _amountInTradeCurrency;

        /// <summary>
        /// Both rates are created on first read, either directly or through a converted-amount read
        /// that uses them.
        /// </summary>
        private DeferredValue<ICurrencyConversion> _toTradeCurrencyCurrencyConversionRate;
        private DeferredValue<ICurrencyConversion> _toAccountCurrencyCurrencyConversionRate;

        #endregion

        /// <summary>
        /// Uses a ratio of 1, so Amount equals the stored amount.
        /// </summary>
        public TradeExpense(IBusinessModelState businessModelState, TradeExpenseObject tradeExpenseObject) : base(businessModelState)
        {
            _tradeExpenseObject = tradeExpenseObject;
            _scaleDownRatio = 1;

            Initialize();
        }

        /// <summary>
        /// The ratio scales Amount directly, and the converted amounts follow because each one
        /// multiplies Amount.
        /// </summary>
        public TradeExpense(IBusinessModelState businessModelState, TradeExpenseObject tradeExpenseObject, decimal scaleDownRatio) : base(businessModelState)
        {
            _tradeExpenseObject = tradeExpenseObject;
            _scaleDownRatio = scaleDownRatio;

            Initialize();
        }

        /// <summary>
        /// Only Amount is computed here; the other closures do not touch the cache until their
        /// value is first read.
        /// </summary>
        private void Initialize()
        {
            _account = new DeferredValue<Account>(() => BusinessModelState.BusinessModelCache.GetAccount(BusinessModelState, TradeExpenseObject.AccountObject));
            _currency = new DeferredValue<Currency>(() => BusinessModelState.BusinessModelCache.GetCurrency(TradeExpenseObject.CurrencyObject));
            _toTradeCurrencyCurrencyConversionRate = new DeferredValue<ICurrencyConversion>(GetToTradeCurrencyCurrencyConversionRate);
            _toAccountCurrencyCurrencyConversionRate = new DeferredValue<ICurrencyConversion>(GetToAccountCurrencyCurrencyConversionRate);

            _amount = new Money(TradeExpenseObject.CurrencyObject, TradeExpenseObject.Amount * _scaleDownRatio);
            // When no conversion is needed, the trade-currency amount is Amount itself. Otherwise
            // it is Amount times the rate, in the rate's quote currency, e.g. 50 at 1.2 gives 60.
            // SubscribeAmountInTradeCurrency is handed to the deferred value so that changes to
            // the rate can reset it.
            _amountInTradeCurrency = new DeferredValue<Money>(() => !ToTradeCurrencyCurrencyConversionRate.IsConversionNeeded ? Amount : new Money(ToTradeCurrencyCurrencyConversionRate.QuoteCurrency, Amount * ToTradeCurrencyCurrencyConversionRate.ConversionRate), null, SubscribeAmountInTradeCurrency);

            // Computed by UpdateAmountInAccountCurrency and reset through the subscription set up
            // in SubscribeAmountInAccountCurrency.
            _amountInAccountCurrency = new DeferredValue<Money>(UpdateAmountInAccountCurrency, null, SubscribeAmountInAccountCurrency);
        }

        #region Public Properties

        public TradeExpenseObject TradeExpenseObject => _tradeExpenseObject;

        #region MonitoredProperty

        public string Name => TradeExpenseObject.Name;

        #endregion MonitoredProperty

        public TradeExpenseType TradeExpenseType => TradeExpenseObject.TradeExpenseType;
        public bool IsTransactionDateTimeDifferent => TradeExpenseObject.IsTransactionDateTimeDifferent;

        #region MonitoredProperty

        public DateTime TransactionDateTime => TradeExpenseObject.TransactionDateTime;

        #endregion MonitoredProperty

        public bool IsAccountDifferent => TradeExpenseObject.IsAccountDifferent;

        public Account Account => _account.Value;
        public bool IsCurrencyDifferent => TradeExpenseObject.IsCurrencyDifferent;

        public Currency Currency => _currency.Value;

        #region MonitoredProperty

        public Money Amount => _amount;

        #endregion MonitoredProperty

        public Money AmountInAccountCurrency => _amountInAccountCurrency.Value;
        public Money AmountInTradeCurrency => _amountInTradeCurrency.Value;

        public ICurrencyConversion ToTradeCurrencyCurrencyConversionRate => _toTradeCurrencyCurrencyConversionRate.Value;

        public ICurrencyConversion ToAccountCurrencyCurrencyConversionRate => _toAccountCurrencyCurrencyConversionRate.Value;
        #endregion

        #region Protected Methods

        /// <summary>
        /// Checks IsValueCreated before each rebind, so moving threads never forces the account or
        /// a rate to be created just to rebind it.
        /// </summary>
        protected override void OnTransitionFromThread(Dispatcher newThreadDispatcher, ConditionalWeakTable<IDispatcherBinding, object> objectsVisited)
        {
            base.OnTransitionFromThread(newThreadDispatcher, objectsVisited);

            if (_account.IsValueCreated())
            {
                Account.BindDispatcher(newThreadDispatcher, objectsVisited);
            }

            if (_toTradeCurrencyCurrencyConversionRate.IsValueCreated())
            {
                ToTradeCurrencyCurrencyConversionRate.BindDispatcher(newThreadDispatcher, objectsVisited);
            }

            if (_toAccountCurrencyCurrencyConversionRate.IsValueCreated())
            {
                ToAccountCurrencyCurrencyConversionRate.BindDispatcher(newThreadDispatcher, objectsVisited);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Equal only for the same runtime type and the same type-safe record ID, so an instance of
        /// a derived type never equals a plain TradeExpense.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && GetType() == obj.GetType())
            {
                TradeExpense model = (TradeExpense)obj;
                return TradeExpenseObject.TypeSafeTradeExpenseObjectID == model.TradeExpenseObject.TypeSafeTradeExpenseObjectID;
            }

            return false;
        }

        /// <summary>
        /// Mixes the record's Oid hash with a seed of 0 through HashCodeHelper.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.CombineHash(0, TradeExpenseObject.Oid.GetHashCode());
        }
        #endregion

        /// <summary>
        /// If a conversion is needed but the record has no rate available, builds a custom rate
        /// from the stored rate value. The rate goes from this expense's Currency to the record's
        /// target currency and is refreshed as of the current time. In every other case the cache
        /// supplies the rate for the record's rate object.
        /// </summary>
        private ICurrencyConversion GetToTradeCurrencyCurrencyConversionRate()
        {
            if (TradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.IsConversionNeeded && !TradeExpenseObject.IsToTradeCurrencyCurrencyConversionRateAvailable)
            {
                Currency targetCurrency = BusinessModelState.BusinessModelCache.GetCurrency(TradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.TargetCurrencyObject);
                decimal conversionRate = TradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.ConversionRate;
                CustomCurrencyConversionRate customTradeCurrencyCurrencyConversionRate =
                    new CustomCurrencyConversionRate(BusinessModelState, Currency, conversionRate, targetCurrency);
                customTradeCurrencyCurrencyConversionRate.UpdateConversionRate(DateTime.Now);

                return customTradeCurrencyCurrencyConversionRate;
            }

            return BusinessModelState.BusinessModelCache.GetCurrencyConversionRate(BusinessModelState, TradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject);
        }

        /// <summary>
        /// Always comes from the cache; unlike the trade-currency rate, there is no custom
        /// fallback.
        /// </summary>
        private ICurrencyConversion GetToAccountCurrencyCurrencyConversionRate()
        {
            return BusinessModelState.BusinessModelCache.GetCurrencyConversionRate(BusinessModelState, TradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject);
        }

        /// <summary>
        /// AmountInTradeCurrency is reset when the trade-currency rate's ConversionRate changes.
        /// </summary>
        private void SubscribeAmountInTradeCurrency()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradeExpense, decimal, Money>(
                this,
                x => x.ToTradeCurrencyCurrencyConversionRate.ConversionRate,
                AccountPriceChanged,
                () => AmountInTradeCurrency);
        }

        /// <summary>
        /// Drops only the cached trade-currency amount; the next read of AmountInTradeCurrency
        /// recomputes it from the current rate.
        /// </summary>
        private void AccountPriceChanged()
        {
            _amountInTradeCurrency.Reset();
        }

        #region AmountInAccountCurrency

        /// <summary>
        /// On the via-trade-currency path the amount is converted in two steps, e.g. 50 × 1.2 × 0.9
        /// = 54. Otherwise the account rate is applied directly, e.g. 50 × 0.9 = 45. Either way,
        /// the result is in the account rate's quote currency.
        /// </summary>
        private Money UpdateAmountInAccountCurrency()
        {
            if (TradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate)
            {
                decimal amountInAccountCurrency = Amount * ToTradeCurrencyCurrencyConversionRate.ConversionRate * ToAccountCurrencyCurrencyConversionRate.ConversionRate;
                return new Money(ToAccountCurrencyCurrencyConversionRate.QuoteCurrency, amountInAccountCurrency);
            }

            return new Money(ToAccountCurrencyCurrencyConversionRate.QuoteCurrency, Amount * ToAccountCurrencyCurrencyConversionRate.ConversionRate);
        }

        /// <summary>
        /// Watches the account rate's ConversionRate, with the record's via-trade-currency flag
        /// passed alongside as a condition; the handler clears the cached account-currency amount.
        /// </summary>
        private void SubscribeAmountInAccountCurrency()
        {
            GetPropertyChangedLinks().SubscribeLazy<TradeExpense, decimal, Money>(
                this,
                x => x.ToAccountCurrencyCurrencyConversionRate.ConversionRate,
                () => TradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate,
                TradeCurrencyOrTradeCurrencyToAccountCurrencyCurrencyConversionRatePriceChanged,
                () => AmountInAccountCurrency);
        }

        /// <summary>
        /// Drops only the cache, so the next read reruns UpdateAmountInAccountCurrency with the
        /// rates current at that time.
        /// </summary>
        private void TradeCurrencyOrTradeCurrencyToAccountCurrencyCurrencyConversionRatePriceChanged()
        {
            _amountInAccountCurrency.Reset();
        }
        #endregion
    }
}
