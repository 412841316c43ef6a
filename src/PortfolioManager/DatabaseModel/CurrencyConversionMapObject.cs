/*
 * Persists one conversion route from a source currency to a target currency. The route points to a
 * formula and a currency pair ticker that can supply the conversion, and it owns the saved values
 * recorded for it. The class only holds these links and computes no conversion itself. Both
 * currency references are indexed, so lookups by either currency can use the index.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.DatabaseModel
{
    public class CurrencyConversionMapObject : ModelObjectBase
    {
        public CurrencyConversionMapObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Created from this object on the first read and cached for later reads; it is not stored.
        /// </summary>
        private TypeSafeObjectID<CurrencyConversionMapObject> _TypeSafeCurrencyConversionMapObjectID;
        [NonPersistent]
        public TypeSafeObjectID<CurrencyConversionMapObject> TypeSafeCurrencyConversionMapObjectID
        {
            get
            {
                if (_TypeSafeCurrencyConversionMapObjectID == null)
                {
                    _TypeSafeCurrencyConversionMapObjectID = this;
                }

                return _TypeSafeCurrencyConversionMapObjectID;
            }
        }

        /// <summary>
        /// Aggregated, so deleting the map also deletes its saved values.
        /// </summary>
        [Association("CurrencyConversionMapObject-SavedValueBaseObjects"), Aggregated]
        public System.Collections.Generic.IList<SavedValueBaseObject> SavedValueBaseObjects =>
            GetList<SavedValueBaseObject>(nameof(SavedValueBaseObjects));

        /// <summary>
        /// Source and target use separate associations, so a CurrencyObject keeps one collection
        /// for maps starting from it and another for maps ending at it.
        /// </summary>
        [Association("SourceCurrencyObject-SourceCurrencyConversionMapObjects"), Indexed]
        public CurrencyObject SourceCurrencyObject
        {
            get => _sourceCurrencyObject;
            set => SetPropertyValue(nameof(SourceCurrencyObject), ref _sourceCurrencyObject, value);
        }
        private CurrencyObject _sourceCurrencyObject;

        [Association("TargetCurrencyObject-TargetCurrencyConversionMapObjects"), Indexed]
        public CurrencyObject TargetCurrencyObject
        {
            get => _targetCurrencyObject;
            set => SetPropertyValue(nameof(TargetCurrencyObject), ref _targetCurrencyObject, value);
        }
        private CurrencyObject _targetCurrencyObject;

        /// <summary>
        /// The property name differs from its backing field, and nameof keeps change notifications
        /// under the property name.
        /// </summary>
        [Association("FormulaObject-CurrencyConversionMapObjects")]
        public FormulaObject CurrencyConversionFormulaObject
        {
            get => _formulaObject;
            set => SetPropertyValue(nameof(CurrencyConversionFormulaObject), ref _formulaObject, value);
        }
        private FormulaObject _formulaObject;

        [Association("CurrencyPairTickerObject-CurrencyConversionMapObjects")]
        public CurrencyPairTickerObject CurrencyPairTickerObject
        {
            get => _currencyPairTickerObject;
            set => SetPropertyValue(nameof(CurrencyPairTickerObject), ref _currencyPairTickerObject, value);
        }
        private CurrencyPairTickerObject _currencyPairTickerObject;
    }
}
