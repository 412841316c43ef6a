using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel
{
    /// <summary>
    /// Stellt eine Waehrung dar wie z.B. Euro oder US-Dollar.
    /// </summary>
    public class CurrencyObject : ModelObjectBase
    {
        public CurrencyObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Holds the type-safe ID, built on first read. It is not stored in the database.
        /// </summary>
        private TypeSafeObjectID<CurrencyObject> typeSafeID;
        private string name;
        private string code;
        private string cultureName;
        private int displayPrecision;

        /// <summary>
        /// Liefert das fuer ein NonPersistent <see cref="TypeSafeObjectID"/> zu diesem Currency-Objekt zurueck.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<CurrencyObject> TypeSafeCurrencyObjectID
        {
            get
            {
                // The ID is built once by converting this object explicitly, then cached. Every
                // later read returns that same instance.
                if (typeSafeID == null)
                {
                    typeSafeID = (TypeSafeObjectID<CurrencyObject>)this;
                }
                return typeSafeID;
            }
        }
        // Attributes --------------------------------------------------------------------------------------------------
        /// <summary>
        /// Verweist auf die Waehrungen, in die umgerechnet werden kann
        /// </summary>
        [Association("SourceCurrencyObject-SourceCurrencyConversionMapObjects"), Aggregated]
        public IList<CurrencyConversionMapObject> SourceCurrencyConversionMapObjects
        {
            // GetList finds the collection through the association name. The name must match the
            // attribute on the other side exactly, or the list stays unpaired.
            get { return GetList<CurrencyConversionMapObject>(); }
        }

        /// <summary>
        /// Liefert die Objekte zurueck, die auf diese Waehrung verweisen.
        /// </summary>
        [Association("TargetCurrencyObject-TargetCurrencyConversionMapObjects"), Aggregated]
        public IList<CurrencyConversionMapObject> TargetCurrencyConversionMapObjects
        {
            get { return GetList<CurrencyConversionMapObject>(); }
        }

        /// <summary>
        /// Liefert die mit dieser Waehrung verknuepften Benutzerobjekte.
        /// </summary>
        [Association("CurrencyObject-UserObjects"), Aggregated]
        public IList<UserObject> UserObjects
        {
            get { return GetList<UserObject>(); }
        }

        /// <summary>
        /// Liefert die Kontoobjekte zurueck, die mit dem <see cref="CurrencyObject"/> dieser Waehrung verknuepft sind.
        /// </summary>
        [Association("CurrencyObject-AccountObjects"), Aggregated]
        public IList<AccountObject> AccountObjects
        {
            get { return GetList<AccountObject>(); }
        }

        /// <summary>
        /// Liefert die Depotobjekte zurueck, die mit dem <see cref="CurrencyObject"/> dieser Waehrung verknuepft sind.
        /// </summary>
        [Association("CurrencyObject-TradeGroupObjects"), Aggregated]
        public IList<TradeGroupObject> TradeGroupObjects
        {
            get { return GetList<TradeGroupObject>(); }
        }

        /// <summary>
        /// Liefert die Depotobjekte zurueck, die mit dem <see cref="CurrencyObject"/> dieser Waehrung verknuepft sind.
        /// </summary>
        [Association("CurrencyObject-TradeGroupUnionObjects"), Aggregated]
        public IList<TradeGroupUnionObject> TradeGroupUnionObjects
        {
            get { return GetList<TradeGroupUnionObject>(); }
        }

        /// <summary>
        /// Liefert die Handelskosten zurueck, die mit dem <see cref="CurrencyObject"/> dieser Waehrung verknuepft sind.
        /// </summary>
        [Association("CurrencyObject-TradeExpenseObjects"), Aggregated]
        public IList<TradeExpenseObject> TradeExpenseObjects
        {
            get { return GetList<TradeExpenseObject>(); }
        }

        /// <summary>
        /// Liefert die Handelskosten Formel zurueck, die mit dem <see cref="CurrencyObject"/> dieser Waehrung verknuepft sind.
        /// </summary>
        [Association("CurrencyObject-TradeExpenseFormulaObjects"), Aggregated]
        public IList<TradeExpenseFormulaObject> TradeExpenseFormulaObjects
        {
            get { return GetList<TradeExpenseFormulaObject>(); }
        }

        /// <summary>
        /// Liefert die Währungsumrechnungsobjekte zurueck, die auf diese Waehrung als Quelle verweisen.
        /// </summary>
        [Association("SourceCurrencyObject-SourceCurrencyConversionRateObjects"), Aggregated]
        public IList<CurrencyConversionRateObject> SourceCurrencyConversionRateObjects
        {
            get { return GetList<CurrencyConversionRateObject>(); }
        }

        /// <summary>
        /// Liefert die Währungsumrechnungsobjekte zurueck, die auf diese Waehrung als Ziel verweisen.
        /// </summary>
        [Association("TargetCurrencyObject-TargetCurrencyConversionRateObjects"), Aggregated]
        public IList<CurrencyConversionRateObject> TargetCurrencyConversionRateObjects
        {
            get { return GetList<CurrencyConversionRateObject>(); }
        }

        /// <summary>
        /// Liefert die mit dieser Waehrung verknuepften Markt-Objekte.
        /// </summary>
        [Association("CurrencyObject-MarketObjects"), Aggregated]
        public IList<MarketObject> MarketObjects
        {
            get { return GetList<MarketObject>(); }
        }

        /// <summary>
        /// Liefert die mit dieser Waehrung verknuepften Stock-Ticker-Objekte.
        /// </summary>
        [Association("TheDifferentCurrencyObject-StockTickerObjects"), Aggregated]
        public IList<StockTickerObject> StockTickerObjects
        {
            get { return GetList<StockTickerObject>(); }
        }

        /// <summary>
        /// Liefert die mit dieser Waehrung verknuepften Futures-Ticker-Objekte.
        /// </summary>
        [Association("TheDifferentCurrencyObject-FuturesTickerObjects"), Aggregated]
        public IList<FuturesTickerObject> FuturesTickerObjects
        {
            get { return GetList<FuturesTickerObject>(); }
        }

        /// <summary>
        /// Liefert all die CurrencyPair-Ticker zurueck, bei denen diese Waehrung als Basis verwendet wird.
        /// </summary>
        [Association("BaseCurrencyObject-CurrencyPairTickerObjectsBase"), Aggregated]
        public IList<CurrencyPairTickerObject> CurrencyPairTickerObjectsBase
        {
            get { return GetList<CurrencyPairTickerObject>(); }
        }

        /// <summary>
        /// Liefert all die CurrencyPair-Ticker zurueck, bei denen diese Waehrung als Terms verwendet wird.
        /// </summary>
        [Association("TermCurrencyObject-CurrencyPairTickerObjectsTerm"), Aggregated]
        public IList<CurrencyPairTickerObject> CurrencyPairTickerObjectsTerm
        {
            get { return GetList<CurrencyPairTickerObject>(); }
        }

        /// <summary>
        /// Liefert die zur Wertuebergabe genutzten Waehrungstestobjekte zurueck.
        /// </summary>
        [Association("Value-CurrencyTestingValueObjects"), Aggregated]
        public IList<CurrencyTestingValueObject> CurrencyTestingValueObjects
        {
            get { return GetList<CurrencyTestingValueObject>(); }
        }

        /// <summary>
        /// Liefert die zur Wertuebergabe genutzten Waehrungsspeichertestobjekte zurueck.
        /// </summary>
        [Association("Value-CurrencySavedValueObjects"), Aggregated]
        public IList<CurrencySavedValueObject> CurrencySavedValueObjects
        {
            get { return GetList<CurrencySavedValueObject>(); }
        }

        /// <inheritdoc/>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Name and Code start empty rather than null. Both have unique indexes, so two new
            // currencies saved with empty values would clash.
            Name = string.Empty;
            Code = string.Empty;
            CultureName = string.Empty;
            // By default two decimal places are shown, for example 12.35.
            DisplayPrecision = 2;
        }

        /// <summary>
        /// Liefert oder setzt den Namen der Waehrung.
        /// </summary>
        [Indexed(Unique = true), Size(64)]
        public string Name
        {
            get { return name; }
            set { SetPropertyValue(nameof(Name), ref name, value); }
        }

        /// <summary>
        /// Liefert oder setzt den Code der Waehrung.
        /// </summary>
        [Indexed(Unique = true), Size(12)]
        public string Code
        {
            get { return code; }
            set { SetPropertyValue(nameof(Code), ref code, value); }
        }

        /// <summary>
        /// Liefert oder setzt den Kulturnamen der Waehrung. Dieser bestimmt, wie die Waehrung,
        /// falls die Waehrung der aktuellen Kultur entspricht, formatiert wird.
        /// </summary>
        [Size(12)]
        public string CultureName
        {
            get { return cultureName; }
            set { SetPropertyValue(nameof(CultureName), ref cultureName, value); }
        }

        /// <summary>
        /// Liefert oder setzt die Anzahl der anzuzeigenden Nachkommastellen fuer diese Waehrung.
        /// </summary>
        public int DisplayPrecision
        {
            get { return displayPrecision; }
            set { SetPropertyValue(nameof(DisplayPrecision), ref displayPrecision, value); }
        }
    }
}
