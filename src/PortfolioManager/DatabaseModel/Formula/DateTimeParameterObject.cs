/*
 * Defines a date-and-time formula parameter with a default value and an owned list of saved
 * values. The list is one side of an aggregated association, so the saved values belong to this
 * parameter. Copying and mapping share one path: CreateParameterObjectCopy and the base-typed
 * MapFrom both end in the static Map. Map first lets ParameterBaseObject.Map copy the shared
 * fields and then assigns DefaultValue.
 */
using System;
using System.Collections.Generic;
using PortfolioManager.Core;
using PortfolioManager.Core.Extensions;
using PortfolioManager.Core.Logging;
using PortfolioManager.DatabaseModel.Series;
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed partial class DateTimeParameterObject : ParameterBaseObject
    {
        public DateTimeParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Created once from this object through the explicit conversion and cached in a
        /// non-persistent field.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<DateTimeParameterObject> TypeSafeDateTimeParameterObjectID
        {
            get
            {
                if (this.dateTimeParameterObjectID is null)
                {
                    this.dateTimeParameterObjectID = (TypeSafeObjectID<DateTimeParameterObject>) this;
                }

                return this.dateTimeParameterObjectID;
            }
        }

        /// <summary>
        /// Aggregated ties the saved values' lifetime to this parameter; the other end is
        /// DateTimeSavedValueObject.DateTimeParameterObject.
        /// </summary>
        [Association("DateTimeParameterObject-DateTimeSavedValueObjects"),Aggregated]
        public IList<DateTimeSavedValueObject> DateTimeSavedValueObjects => this.GetList<DateTimeSavedValueObject>(nameof(this.DateTimeSavedValueObjects));

        /// <inheritdoc />
        public override object DefaultValueAsObject => this.DefaultValue;

        public DateTime DefaultValue
        {
            get => this.defaultValue;
            set => this.SetPropertyValue(nameof(this.DefaultValue), ref this.defaultValue, value);
        }

        /// <inheritdoc />
        public override ParameterBaseObject CreateParameterObjectCopy()
        {
            return this.CreateDateTimeParameterObjectCopy();
        }

        public DateTimeParameterObject CreateDateTimeParameterObjectCopy()
        {
            // The copy is created in the same UnitOfWork as the original, so both are committed or
            // discarded together. Besides the base fields, this Map assigns only DefaultValue.
            var dateTimeParameterObject = new DateTimeParameterObject(this.UnitOfWork);
            Map(dateTimeParameterObject, this);
            return dateTimeParameterObject;
        }

        /// <inheritdoc />
        public override void MapFrom(ParameterBaseObject parameterBaseObject)
        {
            // A parameter of any other subtype makes this cast throw InvalidCastException.
            this.MapFrom((DateTimeParameterObject) parameterBaseObject);
        }

        public void MapFrom(DateTimeParameterObject dateTimeParameterObject)
        {
            Map(this, dateTimeParameterObject);
        }

        public static void Map(DateTimeParameterObject destinationDateTimeParameterObject, DateTimeParameterObject sourceDateTimeParameterObject)
        {
            ParameterBaseObject.Map(destinationDateTimeParameterObject, sourceDateTimeParameterObject);
            destinationDateTimeParameterObject.DefaultValue = sourceDateTimeParameterObject.DefaultValue;
        }

        #region Fields

        private TypeSafeObjectID<DateTimeParameterObject> dateTimeParameterObjectID;
        private DateTime defaultValue;

        #endregion
    }
}
