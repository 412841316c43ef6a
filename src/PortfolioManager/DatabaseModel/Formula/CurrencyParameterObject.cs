/*
 * Formula parameter whose values are currencies. It owns its saved currency values as an
 * aggregated collection and reads its default from a shared instance. Its copy and map methods
 * pass through ParameterBaseObject.Map, which transfers only the base parameter fields.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class CurrencyParameterObject : ParameterBaseObject
    {
        public CurrencyParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<CurrencyParameterObject> _TypeSafeCurrencyParameterObjectID;

        [NonPersistent]
        public TypeSafeObjectID<CurrencyParameterObject> TypeSafeCurrencyParameterObjectID
        {
            get
            {
                if ((object)_TypeSafeCurrencyParameterObjectID == null)
                {
                    _TypeSafeCurrencyParameterObjectID = this;
                }

                return _TypeSafeCurrencyParameterObjectID;
            }
        }

        /// <summary>
        /// Aggregated deletes the saved currency values along with this parameter; the name pairs
        /// with CurrencySavedValueObject.CurrencyParameterObject.
        /// </summary>
        [Association("CurrencyParameterObject-CurrencySavedValueObjects"), Aggregated]
        public IList<CurrencySavedValueObject> CurrencySavedValueObjects => GetList<CurrencySavedValueObject>("CurrencySavedValueObjects");

        public override object DefaultValueAsObject => DefaultValue;
        
        /// <summary>
        /// Not stored: each read casts the current SingletonHolder instance, and the copy below
        /// does not carry it.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<CurrencyObject> DefaultValue => (TypeSafeObjectID<CurrencyObject>) SingletonHolder.GetInstance();

        public override ParameterBaseObject CreateParameterObjectCopy()
        {
            // The copy is built inline in the same unit of work and filled with the base parameter
            // fields only.
            CurrencyParameterObject parameterObject = new CurrencyParameterObject(UnitOfWork);
            ParameterBaseObject.Map(parameterObject, this);
            return parameterObject;
        }

        public DateTimeParameterObject CreateDateTimeParameterObjectCopy()
        {
            DateTimeParameterObject dateTimeParameterObject = new DateTimeParameterObject(UnitOfWork);
            ParameterBaseObject.Map(dateTimeParameterObject, this);
            return dateTimeParameterObject;
        }

        public override void MapFrom(ParameterBaseObject parameterBaseObject)
        {
            // The cast throws InvalidCastException for any other parameter type before the base
            // fields are mapped.
            ParameterBaseObject.Map(this, (CurrencyParameterObject) parameterBaseObject);
        }

        public void MapFrom(DateTimeParameterObject dateTimeParameterObject)
        {
            ParameterBaseObject.Map(this, dateTimeParameterObject);
        }

        public static void Map(DateTimeParameterObject destinationDateTimeParameterObject, DateTimeParameterObject sourceDateTimeParameterObject)
        {
            ParameterBaseObject.Map(destinationDateTimeParameterObject, sourceDateTimeParameterObject);
            destinationDateTimeParameterObject.DefaultValue = sourceDateTimeParameterObject.DefaultValue;
        }
    }
}
