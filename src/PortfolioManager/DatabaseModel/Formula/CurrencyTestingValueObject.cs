/*
 * Holds a currency chosen as a testing value, as a persisted reference to a CurrencyObject in the
 * Value-CurrencyTestingValueObjects association. Code reading through the general testing-value
 * contract gets the currency's type-safe ID rather than the object itself, and null when no
 * currency is set. Copying runs from the base-typed MapFrom through the typed overload into the
 * static Map, which copies the base fields first and then the currency reference.
 */
using PortfolioManager.Core;
using PortfolioManager.Core.Extensions;
using PortfolioManager.Core.Logging;
using PortfolioManager.DatabaseModel.Account;
using PortfolioManager.DatabaseModel.MarketData;
using PortfolioManager.DatabaseModel.Trade;
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class CurrencyTestingValueObject : TestingValueBaseObject, ITestingValue
    {
        public CurrencyTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Built on first read through the explicit conversion from this object and cached, so
        /// later reads return the same instance; it is not stored in the database.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<CurrencyTestingValueObject> TypeSafeCurrencyTestingValueObjectID
        {
            get
            {
                if (this.currencyTestingValueObjectID is null)
                {
                    this.currencyTestingValueObjectID = (TypeSafeObjectID<CurrencyTestingValueObject>) this;
                }

                return this.currencyTestingValueObjectID;
            }
        }

        /// <inheritdoc />
        public override object ValueAsObject => this.Value?.TypeSafeCurrencyObjectID;

        [Association("Value-CurrencyTestingValueObjects"), ExplicitLoading]
        public CurrencyObject Value
        {
            get
            {
                return this.currencyObject;
            }
            set
            {
                this.SetPropertyValue(nameof(this.Value), ref this.currencyObject, value);
            }
        }

        public override void MapFrom(TestingValueBaseObject testingValueBaseObject)
        {
            // Passing any other testing-value subtype makes this cast throw InvalidCastException.
            this.MapFrom((CurrencyTestingValueObject) testingValueBaseObject);
        }

        public void MapFrom(CurrencyTestingValueObject currencyTestingValueObject)
        {
            Map(this, currencyTestingValueObject);
        }

        public static void Map(CurrencyTestingValueObject destinationCurrencyTestingValueObject, CurrencyTestingValueObject sourceCurrencyTestingValueObject)
        {
            TestingValueBaseObject.MapBaseFields(destinationCurrencyTestingValueObject, sourceCurrencyTestingValueObject);
            // Assigns the same CurrencyObject reference, so source and destination end up pointing
            // at one currency rather than at a copy of it.
            destinationCurrencyTestingValueObject.Value = sourceCurrencyTestingValueObject.Value;
        }

        #region Fields

        private TypeSafeObjectID<CurrencyTestingValueObject> currencyTestingValueObjectID;
        private CurrencyObject currencyObject;

        #endregion
    }
}
