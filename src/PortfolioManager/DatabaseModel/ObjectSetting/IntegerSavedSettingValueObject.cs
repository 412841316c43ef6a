/*
 * Holds one saved setting whose value is a 32-bit integer. It inherits the owning
 * ObjectSettingObject reference and the setting property name, and adds only the Value column.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    public sealed class IntegerSavedSettingValueObject : SavedSettingValueBaseObject
    {
        public IntegerSavedSettingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The typed ID is created lazily from this object on first access and reused afterwards.
        /// It is not persisted.
        /// </summary>
        private TypeSafeObjectID<IntegerSavedSettingValueObject> _ID;
        [NonPersistent]
        public TypeSafeObjectID<IntegerSavedSettingValueObject> TypeSafeIntegerSavedSettingValueObjectID { get { if (_ID == null) { _ID = this; } return _ID; } }
        public int Value { get { return _Value; } set { SetPropertyValue(nameof(Value), ref _Value, value); } }
        private int _Value;
    }
}
