/*
 * One saved currency value. It links to its owning CurrencyParameterObject and to the chosen
 * CurrencyObject through two associations, and it exposes that currency untyped through
 * ValueAsObject.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class CurrencySavedValueObject : SavedValueBaseObject
    {
        public CurrencySavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<CurrencySavedValueObject> _TypeSafeCurrencySavedValueObjectID;

        [NonPersistent]
        public TypeSafeObjectID<CurrencySavedValueObject> TypeSafeCurrencySavedValueObjectID
        {
            get
            {
                if ((object)_TypeSafeCurrencySavedValueObjectID == null)
                {
                    _TypeSafeCurrencySavedValueObjectID = this;
                }

                return _TypeSafeCurrencySavedValueObjectID;
            }
        }

        private CurrencyParameterObject _CurrencyParameterObject;

        /// <summary>
        /// Shares its association name with CurrencyParameterObject.CurrencySavedValueObjects, so
        /// setting it places this value in that parameter's owned collection.
        /// </summary>
        [Association("CurrencyParameterObject-CurrencySavedValueObjects"), ExplicitLoading]
        public CurrencyParameterObject CurrencyParameterObject
        {
            get { return _CurrencyParameterObject; }
            set { SetPropertyValue(@"CurrencyParameterObject", ref _CurrencyParameterObject, value); }
        }

        /// <summary>
        /// Returns the CurrencyObject itself rather than a typed ID, so a value that was never set
        /// comes back as null.
        /// </summary>
        public override object ValueAsObject => Value;

        private CurrencyObject _Value;

        [Association("Value-CurrencySavedValueObjects")]
        public CurrencyObject Value
        {
            get { return _Value; }
            set { SetPropertyValue(@"Value", ref _Value, value); }
        }
    }
}
