using DevExpress.Xpo;
using PortfolioManager.Core;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel
{
    /// <summary>
    /// Represents a ticker for a currency pair, consisting of a base currency and a term currency.
    /// </summary>
    public class CurrencyPairTickerObject : TickerBaseObject, IEditableCurrencyPairInfo, IStockInfo, ITickerSummary, ICurrencyPairInfo
    {
        public CurrencyPairTickerObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Holds the type-safe ID, built on first read. It is not stored in the database.
        /// </summary>
        private TypeSafeObjectID<CurrencyPairTickerObject> typeSafeID;
        private CurrencyObject baseCurrencyObject;
        private CurrencyObject termCurrencyObject;

        /// <summary>
        /// Liefert das fuer ein NonPersistent <see cref="TypeSafeObjectID"/> zu diesem Waehrungspaar-Ticker-Objekt zurueck.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<CurrencyPairTickerObject> TypeSafeCurrencyPairTickerObjectID
        {
            get
            {
                // The ID is built once by converting this object explicitly, then cached. Every
                // later read returns that same instance.
                if (typeSafeID == null)
                {
                    typeSafeID = (TypeSafeObjectID<CurrencyPairTickerObject>)this;
                }
                return typeSafeID;
            }
        }
        // Attributes --------------------------------------------------------------------------------------------------
        /// <summary>
        /// Liefert die mit diesem Ticker verknuepften Waehrungsumrechnungsobjekt-Objekte.
        /// </summary>
        [Association("CurrencyPairTickerObject-CurrencyConversionMapObjects"), Aggregated]
        public IList<CurrencyConversionMapObject> CurrencyConversionMapObjects
        {
            get { return GetList<CurrencyConversionMapObject>(); }
        }

        /// <summary>
        /// Liefert oder setzt die Basiswaehrung des CurrencyPair-Tickers.
        /// </summary>
        [Association("BaseCurrencyObject-CurrencyPairTickerObjectsBase")]
        public CurrencyObject BaseCurrencyObject
        {
            get { return baseCurrencyObject; }
            set { SetPropertyValue(nameof(BaseCurrencyObject), ref baseCurrencyObject, value); }
        }

        /// <summary>
        /// Liefert oder setzt die Terms-Waehrung des CurrencyPair-Tickers.
        /// </summary>
        [Association("TermCurrencyObject-CurrencyPairTickerObjectsTerm")]
        public CurrencyObject TermCurrencyObject
        {
            get { return termCurrencyObject; }
            set { SetPropertyValue(nameof(TermCurrencyObject), ref termCurrencyObject, value); }
        }

        /// <inheritdoc/>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // The symbol starts empty rather than null.
            Symbol = string.Empty;
        }

        /// <inheritdoc/>
        public override CurrencyObject CurrencyObject
        {
            // For a pair ticker the currency is the term currency, the one the price is quoted in.
            // For a pair with base A and term B, a price of 1.08 means 1.08 B per 1 A.
            get { return TermCurrencyObject; }
        }

        /// <inheritdoc/>
        public override void Update(ITickerSummary readOnlyTickerInfoData)
        {
            // The argument must implement ICurrencyPairInfo. Plain ticker data makes
            // this cast throw an InvalidCastException.
            Update((ICurrencyPairInfo)readOnlyTickerInfoData);
        }

        /// <summary>
        /// Updates the CurrencyPairTicker with the provided <see cref="ICurrencyPairInfo"/>.
        /// </summary>
        /// <param name="readOnlyCurrencyPairInfoData">The <see cref="ICurrencyPairInfo"/> used for the update.</param>
        public void Update(ICurrencyPairInfo readOnlyCurrencyPairInfoData)
        {
            // Copies the state from the given data into this ticker.
            CurrencyPairInfoData.CopyState(this, readOnlyCurrencyPairInfoData);
        }

        /// <inheritdoc/>
        public override IStockInfo CreateTickerInfoDataCopy()
        {
            return CreateCurrencyPairInfoDataCopy();
        }

        /// <summary>
        /// Liefert eine Kopie der im CurrencyPair-Ticker gehaltenen Info-Daten zurueck.
        /// </summary>
        public IEditableCurrencyPairInfo CreateCurrencyPairInfoDataCopy()
        {
            // Returns a new data object, not this ticker, so changes made by the caller do not
            // touch the stored ticker.
            CurrencyPairInfoData result = new CurrencyPairInfoData();
            // AutoMapper copies the IEditableCurrencyPairInfo members from this ticker into the new
            // object.
            MapperProvider.GetMapper().Map<IEditableCurrencyPairInfo, CurrencyPairInfoData>(this, result);
            return result;
        }
    }
}
