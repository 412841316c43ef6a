/*
 * Stores one saved date-and-time value for a DateTimeParameterObject and forms the many side of
 * the association whose owner keeps these values in an aggregated list. Value is persisted through
 * SetPropertyValue, and ValueAsObject hands it out boxed for code that works with the general
 * saved-value type.
 */
using PortfolioManager.Core;
using PortfolioManager.Core.Extensions;
using PortfolioManager.Core.Logging;
using DevExpress.Xpo;
using System;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class DateTimeSavedValueObject : SavedValueBaseObject
    {
        public DateTimeSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Computed from this object on first access and cached; it is not persisted.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<DateTimeSavedValueObject> TypeSafeDateTimeSavedValueObjectID
        {
            get
            {
                if (this.dateTimeSavedValueObjectID is null)
                {
                    this.dateTimeSavedValueObjectID = (TypeSafeObjectID<DateTimeSavedValueObject>) this;
                }

                return this.dateTimeSavedValueObjectID;
            }
        }

        /// <summary>
        /// Setting this links the value to its owning parameter, and XPO keeps the owner's
        /// DateTimeSavedValueObjects list in step with it.
        /// </summary>
        [Association("DateTimeParameterObject-DateTimeSavedValueObjects")]
        public DateTimeParameterObject DateTimeParameterObject
        {
            get => this.dateTimeParameterObject;
            set => this.SetPropertyValue(nameof(this.DateTimeParameterObject), ref this.dateTimeParameterObject, value);
        }

        public override object ValueAsObject => this.Value;

        public DateTime Value
        {
            get => this.value;
            set => this.SetPropertyValue(nameof(this.Value), ref this.value, value);
        }

        #region Fields

        private TypeSafeObjectID<DateTimeSavedValueObject> dateTimeSavedValueObjectID;
        private DateTimeParameterObject dateTimeParameterObject;
        private DateTime value;

        #endregion

    }
}
