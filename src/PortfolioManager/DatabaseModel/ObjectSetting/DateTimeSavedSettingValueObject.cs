/*
 * Stores one DateTime setting value as a persistent object derived from
 * SavedSettingValueBaseObject, exposing a lazily built type-safe ID alongside the value.
 */
namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;

    using DevExpress.Xpo;

    using System;

    public sealed class DateTimeSavedSettingValueObject : SavedSettingValueBaseObject
    {
public DateTimeSavedSettingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
{
}

#region Public Properties

        /// <summary>
        /// Created on first read by explicit conversion of this object, then cached so later reads
        /// return the same instance.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<DateTimeSavedSettingValueObject> TypeSafeDateTimeSavedSettingValueObjectID
        {
            get
            {
                if (this.typeSafeDateTimeSavedSettingValueObjectID == null)
                {
                    this.typeSafeDateTimeSavedSettingValueObjectID
                        = (TypeSafeObjectID<DateTimeSavedSettingValueObject>)this;
                }

                return this.typeSafeDateTimeSavedSettingValueObjectID;
            }
        }

        /// <summary>
        /// Stored exactly as given; no time-zone or Kind conversion happens in this class.
        /// </summary>
        public DateTime Value
        {
            get => this.value;
            set => SetPropertyValue(nameof(Value), ref this.value, value);
        }

        #endregion

        #region Fields

        private TypeSafeObjectID<DateTimeSavedSettingValueObject> typeSafeDateTimeSavedSettingValueObjectID;

        private DateTime value;

        #endregion
    }
}
