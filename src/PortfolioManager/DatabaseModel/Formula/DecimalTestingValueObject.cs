/*
 * Holds a decimal testing value stored as decimal(18, 6) and supports copying one instance onto
 * another. The base-typed MapFrom casts to this type and calls the typed overload, which forwards
 * to the static Map. Map runs TestingValueBaseObject.MapBaseFields first and then copies Value.
 */
using PortfolioManager.Core;
using PortfolioManager.Core.Extensions;
using PortfolioManager.Core.Logging;
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class DecimalTestingValueObject : TestingValueBaseObject
    {
        public DecimalTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The field decimalTestingValueObject caches this ID after the first read; the property is
        /// not persisted.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<DecimalTestingValueObject> TypeSafeDecimalTestingValueObjectID
        {
            get
            {
                if (this.decimalTestingValueObject is null)
                {
                    this.decimalTestingValueObject = (TypeSafeObjectID<DecimalTestingValueObject>) this;
                }

                return this.decimalTestingValueObject;
            }
        }

        /// <inheritdoc />
        public override object ValueAsObject => this.Value;

        /// <summary>
        /// Allows up to 12 digits before the point and 6 after; a value like 0.1234567 keeps six
        /// fraction digits in the column.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal Value
        {
            get => this.value;
            set => this.SetPropertyValue(nameof(this.Value), ref this.value, value);
        }

        public override void MapFrom(TestingValueBaseObject testingValueBaseObject)
        {
            // Throws InvalidCastException if the argument is a different testing-value subtype.
            this.MapFrom((DecimalTestingValueObject) testingValueBaseObject);
        }

        public void MapFrom(DecimalTestingValueObject decimalTestingValueObject)
        {
            Map(this, decimalTestingValueObject);
        }

        public static void Map(DecimalTestingValueObject destinationDecimalTestingValueObject, DecimalTestingValueObject sourceDecimalTestingValueObject)
        {
            TestingValueBaseObject.MapBaseFields(destinationDecimalTestingValueObject, sourceDecimalTestingValueObject);
            destinationDecimalTestingValueObject.Value = sourceDecimalTestingValueObject.Value;
        }

        #region Fields

        private TypeSafeObjectID<DecimalTestingValueObject> decimalTestingValueObject;
        private decimal value;

        #endregion
    }
}
