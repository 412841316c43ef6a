/*
 * Holds one saved setting whose value is the selected item of a choice, stored as a string. The
 * owner link and the setting name come from SavedSettingValueBaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    public sealed class SelectItemSavedSettingValueObject : SavedSettingValueBaseObject
    {
        public SelectItemSavedSettingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<SelectItemSavedSettingValueObject> _ID;
        [NonPersistent]
        public TypeSafeObjectID<SelectItemSavedSettingValueObject> TypeSafeSelectItemSavedSettingValueObjectID { get { if (_ID == null) { _ID = this; } return _ID; } }
        /// <summary>
        /// This property has no Size attribute, so its column takes XPO's default string length
        /// rather than a custom limit.
        /// </summary>
        public string Value { get { return _Value; } set { SetPropertyValue(nameof(Value), ref _Value, value); } }
        private string _Value;
    }
}
