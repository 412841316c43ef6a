/*
 * Stores one saved decimal value owned by a DecimalParameterObject, at the same decimal(18, 6)
 * precision as the parameter's bounds. The owner reference forms the many side of the association,
 * and ValueAsObject exposes the value boxed for callers that use the general saved-value type.
 */
using PortfolioManager.Core;
using PortfolioManager.Core.Extensions;
using PortfolioManager.Core.Logging;
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class DecimalSavedValueObject : SavedValueBaseObject
    {
        public DecimalSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The field named decimalSavedValueObject holds this ID; it is filled on first read and
        /// reused afterwards.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<DecimalSavedValueObject> TypeSafeDecimalSavedValueObjectID
        {
            get
            {
                if (this.decimalSavedValueObject is null)
                {
                    this.decimalSavedValueObject = (TypeSafeObjectID<DecimalSavedValueObject>) this;
                }

                return this.decimalSavedValueObject;
            }
        }

        /// <summary>
        /// Assigning the owner lets XPO add this value to that parameter's DecimalSavedValueObjects
        /// list.
        /// </summary>
        [Association("DecimalParameterObject-DecimalSavedValueObjects")]
        public DecimalParameterObject DecimalParameterObject
        {
            get => this.decimalParameterObject;
            set => this.SetPropertyValue(nameof(this.DecimalParameterObject), ref this.decimalParameterObject, value);
        }

        /// <inheritdoc />
        public override object ValueAsObject => this.Value;

        [DbType("decimal(18, 6)")]
        public decimal Value
        {
            get => this.value;
            set => this.SetPropertyValue(nameof(this.Value), ref this.value, value);
        }

        #region Fields

        private TypeSafeObjectID<DecimalSavedValueObject> decimalSavedValueObject;
        private DecimalParameterObject decimalParameterObject;
        private decimal value;

        #endregion
    }
}
