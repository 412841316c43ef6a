/*
 * Stores one enumeration setting value as persistent text, derived from
 * SavedSettingValueBaseObject, with a lazily built type-safe ID.
 */
namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    using PortfolioManager.Core;
    using PortfolioManager.DatabaseModel;

    using DevExpress.Xpo;


    public sealed class EnumSavedSettingValueObject : SavedSettingValueBaseObject
    {
        public EnumSavedSettingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Created on first read by explicit conversion of this object, then cached so later reads
        /// return the same instance.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<EnumSavedSettingValueObject> TypeSafeEnumSavedSettingValueObjectID
        {
            get
            {
                if (this.typeSafeEnumSavedSettingValueObjectID == null)
                {
                    this.typeSafeEnumSavedSettingValueObjectID
                        = (TypeSafeObjectID<EnumSavedSettingValueObject>)this;
                }

                return this.typeSafeEnumSavedSettingValueObjectID;
            }
        }

        /// <summary>
        /// The enumeration member is kept as a string rather than a number, and this class does not
        /// check the text against any enum type.
        /// </summary>
        public string Value
        {
            get => value;
            set => SetPropertyValue(nameof(Value), ref this.value, value);
        }

        private TypeSafeObjectID<EnumSavedSettingValueObject> typeSafeEnumSavedSettingValueObjectID;
        private string value;
    }
}
