/*
 * Represents a currency pair as a ticker. The base class receives the pair's database object and a
 * copy of its pair info. The base and term currencies come from the business model cache through
 * deferred values built from the object's BaseCurrencyObject and TermCurrencyObject. Incoming
 * read-only pair info is applied through CurrencyPairInfoData.CopyState.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
    #region CurrencyPairTicker
    public sealed class CurrencyPairTicker : TickerBase, IEditableCurrencyPairInfo, IStockInfo, ITickerSummary, ICurrencyPairInfo
    {
        #region Fields
        private DeferredValue<Currency> baseCurrency;
        private DeferredValue<Currency> termCurrency;
        #endregion

        #region Constructor
        public CurrencyPairTicker(IBusinessModelState businessModelState, CurrencyPairTickerObject currencyPairTickerObject)
            : base(businessModelState, currencyPairTickerObject, currencyPairTickerObject.CreateCurrencyPairInfoDataCopy())
        {
            this.InitializeFields();
        }

        /// <summary>
        /// Must run after the base constructor, because the factories read BusinessModelState and
        /// CurrencyPairTickerObject. The cache lookups are handed to deferred values instead of
        /// running here.
        /// </summary>
        private void InitializeFields()
        {
            this.baseCurrency = new DeferredValue<Currency>(this.GetBaseCurrency);
            this.termCurrency = new DeferredValue<Currency>(this.GetTermCurrency);
        }

        private IEditableCurrencyPairInfo GetEditableCurrencyPairInfo()
        {
            // Assumes TickerInfoData holds an IEditableCurrencyPairInfo; any other object makes
            // this cast throw InvalidCastException.
            return (IEditableCurrencyPairInfo)this.TickerInfoData;
        }
        #endregion

        #region Properties
        public CurrencyPairTickerObject CurrencyPairTickerObject
        {
            get { return (CurrencyPairTickerObject)this.TickerBaseObject; }
        }

        public Currency BaseCurrency
        {
            get { return this.baseCurrency.Value; }
        }

        public Currency TermCurrency
        {
            get { return this.termCurrency.Value; }
        }
        #endregion

        #region Overrides of TickerBase
        public override void Update(ITickerSummary readOnlyTickerInfoData)
        {
            // The summary must also implement ICurrencyPairInfo; a summary from another kind of
            // ticker makes the cast throw InvalidCastException.
            this.Update((ICurrencyPairInfo)readOnlyTickerInfoData);
        }
        #endregion

        #region Implementation of ICurrencyPairInfo
        public void Update(ICurrencyPairInfo readOnlyCurrencyPairInfoData)
        {
            // The copying itself lives in CurrencyPairInfoData.CopyState, which receives this
            // ticker first and the read-only data second.
            CurrencyPairInfoData.CopyState(this, readOnlyCurrencyPairInfoData);
        }
        #endregion

        #region Implementation of IEditableCurrencyPairInfo
        public IEditableCurrencyPairInfo CreateCurrencyPairInfoDataCopy()
        {
            // Delegates to the held pair info, so the result is a copy of that data, not of this
            // ticker.
            return this.GetEditableCurrencyPairInfo().CreateCurrencyPairInfoDataCopy();
        }
        #endregion

        #region Methods
        private Currency GetBaseCurrency()
        {
            return BusinessModelState.BusinessModelCache.GetCurrency(this.CurrencyPairTickerObject.BaseCurrencyObject);
        }

        private Currency GetTermCurrency()
        {
            return BusinessModelState.BusinessModelCache.GetCurrency(this.CurrencyPairTickerObject.TermCurrencyObject);
        }
        #endregion
    }
    #endregion
}
