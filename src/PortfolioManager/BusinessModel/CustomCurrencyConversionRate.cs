/*
 * Holds a conversion rate from a source currency to a target currency. It can be built from
 * explicit values, from another ICurrencyConversion or from a CurrencyConversionRateObject. Both
 * currencies sit in deferred values. The rate can be refreshed from
 * BusinessModelState.CurrencyConverter, and that write goes through SetProperty so bound listeners
 * hear of it. Through ICurrencyConversion, the source currency appears as BaseCurrency and the
 * target as QuoteCurrency.
 */
using System;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.BusinessModel
{
    #region CustomCurrencyConversionRate
    public class CustomCurrencyConversionRate : BusinessModelMember, ICurrencyConversion, IBusinessModelMember, IDispatcherBinding
    {
        #region Fields
        private readonly DeferredValue<Currency> sourceCurrency;
        private decimal conversionRate;
        private readonly DeferredValue<Currency> targetCurrency;
        #endregion

        #region Constructor
        public CustomCurrencyConversionRate(IBusinessModelState businessModelState, Currency sourceCurrency, decimal conversionRate, Currency targetCurrency)
            : base(businessModelState)
        {
            // Goes through the private setter, so the SetProperty path runs even during
            // construction; the database constructor writes the field directly instead.
            this.ConversionRate = conversionRate;
            this.sourceCurrency = new DeferredValue<Currency>(() => sourceCurrency);
            this.targetCurrency = new DeferredValue<Currency>(() => targetCurrency);
        }

        public CustomCurrencyConversionRate(IBusinessModelState businessModelState, ICurrencyConversion currencyConversionRate)
            : base(businessModelState)
        {
            this.ConversionRate = currencyConversionRate.ConversionRate;
            // The lambdas keep a reference to the other conversion and read its BaseCurrency and
            // QuoteCurrency when the deferred values run them, not at construction.
            this.sourceCurrency = new DeferredValue<Currency>(() => currencyConversionRate.BaseCurrency);
            this.targetCurrency = new DeferredValue<Currency>(() => currencyConversionRate.QuoteCurrency);
        }
        #endregion

        #region Constructor
        public CustomCurrencyConversionRate(IBusinessModelState businessModelState, CurrencyConversionRateObject currencyObject)
            : base(businessModelState)
        {
            this.conversionRate = currencyObject.ConversionRate;
            this.sourceCurrency = new DeferredValue<Currency>(() => businessModelState.BusinessModelCache.GetCurrency(currencyObject.SourceCurrencyObject));
            this.targetCurrency = new DeferredValue<Currency>(() => businessModelState.BusinessModelCache.GetCurrency(currencyObject.TargetCurrencyObject));
        }
        #endregion

        #region Implementation of ICurrencyConversion
        public Currency SourceCurrency
        {
            get { return this.sourceCurrency.Value; }
        }

        public decimal ConversionRate
        {
            get { return this.conversionRate; }
            private set { this.SetProperty(ref this.conversionRate, value, BindableObject.GetPropertyName(() => this.ConversionRate)); }
        }

        public Currency TargetCurrency
        {
            get { return this.targetCurrency.Value; }
        }

        Currency ICurrencyConversion.BaseCurrency
        {
            get { return this.SourceCurrency; }
        }

        Currency ICurrencyConversion.QuoteCurrency
        {
            get { return this.TargetCurrency; }
        }

        public bool IsConversionNeeded
        {
            // Uses Currency's != operator, which compares codes, so two distinct instances with
            // the same code need no conversion.
            get { return this.TargetCurrency != this.SourceCurrency; }
        }
        #endregion

        #region Conversion Rate Update
        public bool CanUpdateConversionRate
        {
            get { return true; }
        }

        /// <summary>
        /// Converting one unit of the source currency at dateTime yields the rate itself. If the
        /// converter returns 1.25 for one source unit, ConversionRate becomes 1.25 through
        /// SetProperty.
        /// </summary>
        public void UpdateConversionRate(DateTime dateTime)
        {
            this.ConversionRate = this.BusinessModelState.CurrencyConverter.Convert(decimal.One, this.SourceCurrency, this.TargetCurrency, dateTime);
        }
        #endregion
    }
    #endregion
}
