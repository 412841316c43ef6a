/*
 * Holds a date-and-time testing value and lets one instance be copied onto another. The base-typed
 * MapFrom casts and forwards to the typed overload, which calls the static Map. Map copies the
 * shared fields through TestingValueBaseObject.MapBaseFields before it assigns Value, so the
 * destination ends up with both.
 */
using System;
using PortfolioManager.Core;
using PortfolioManager.Core.Extensions;
using PortfolioManager.Core.Logging;
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class DateTimeTestingValueObject : TestingValueBaseObject
    {
        public DateTimeTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Built lazily from this object and kept in a field, so every read after the first returns
        /// the cached ID.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<DateTimeTestingValueObject> TypeSafeDateTimeTestingValueObjectID
        {
            get
            {
                if (this.dateTimeTestingValueObjectID is null)
                {
                    this.dateTimeTestingValueObjectID = (TypeSafeObjectID<DateTimeTestingValueObject>) this;
                }

                return this.dateTimeTestingValueObjectID;
            }
        }

        /// <inheritdoc />
        public override object ValueAsObject => this.Value;

        public DateTime Value
        {
            get => this.value;
            set => this.SetPropertyValue(nameof(this.Value), ref this.value, value);
        }

        public override void MapFrom(TestingValueBaseObject testingValueBaseObject)
        {
            // Passing a testing value of any other subtype throws InvalidCastException at this
            // cast.
            this.MapFrom((DateTimeTestingValueObject) testingValueBaseObject);
        }

        public void MapFrom(DateTimeTestingValueObject dateTimeTestingValueObject)
        {
            Map(this, dateTimeTestingValueObject);
        }

        public static void Map(DateTimeTestingValueObject destinationDateTimeTestingValueObject, DateTimeTestingValueObject sourceDateTimeTestingValueObject)
        {
            TestingValueBaseObject.MapBaseFields(destinationDateTimeTestingValueObject, sourceDateTimeTestingValueObject);
            // DateTime is a value type, so the destination receives its own copy of the timestamp.
            destinationDateTimeTestingValueObject.Value = sourceDateTimeTestingValueObject.Value;
        }

        #region Fields

        private TypeSafeObjectID<DateTimeTestingValueObject> dateTimeTestingValueObjectID;
        private DateTime value;

        #endregion
    }
}
