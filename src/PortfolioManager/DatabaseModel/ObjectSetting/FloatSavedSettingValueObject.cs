/*
 * Holds one saved setting whose value is a single-precision float. The owner link and the setting
 * name come from SavedSettingValueBaseObject, and this class adds only the Value column.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    public sealed class FloatSavedSettingValueObject : SavedSettingValueBaseObject
    {
        public FloatSavedSettingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The typed ID is converted from this object on first read and cached. Because it is
        /// marked NonPersistent, XPO does not store it.
        /// </summary>
        private TypeSafeObjectID<FloatSavedSettingValueObject> _ID;
        [NonPersistent]
        public TypeSafeObjectID<FloatSavedSettingValueObject> TypeSafeFloatSavedSettingValueObjectID { get { if (_ID == null) { _ID = this; } return _ID; } }
        public float Value { get { return _Value; } set { SetPropertyValue(nameof(Value), ref _Value, value); } }
        private float _Value;
    }
}
