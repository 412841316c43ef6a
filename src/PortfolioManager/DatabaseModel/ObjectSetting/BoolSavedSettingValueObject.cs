/*
 * Stores one boolean setting value as a persistent object derived from
 * SavedSettingValueBaseObject, with its value changed through SetPropertyValue and a lazily built
 * type-safe ID.
 */
namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;

    using DevExpress.Xpo;


    public sealed class BoolSavedSettingValueObject : SavedSettingValueBaseObject
    {
        public BoolSavedSettingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Created on first read by explicit conversion of this object, then cached so later reads
        /// return the same instance.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<BoolSavedSettingValueObject> TypeSafeBoolSavedSettingValueObjectID
        {
            get
            {
                if (this.typeSafeBoolSavedSettingValueObjectID == null)
                {
                    this.typeSafeBoolSavedSettingValueObjectID
                        = (TypeSafeObjectID<BoolSavedSettingValueObject>)this;
                }

                return this.typeSafeBoolSavedSettingValueObjectID;
            }
        }

        public bool Value
        {
            get => value;
            set => SetPropertyValue(nameof(Value), ref this.value, value);
        }

        private TypeSafeObjectID<BoolSavedSettingValueObject> typeSafeBoolSavedSettingValueObjectID;
        private bool value;
    }
}
