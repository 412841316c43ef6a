/*
 * Holds one saved setting whose value is free text. It inherits the owner link and the property
 * name from SavedSettingValueBaseObject and adds a string Value column.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    public sealed class StringSavedSettingValueObject : SavedSettingValueBaseObject
    {
        public StringSavedSettingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<StringSavedSettingValueObject> _ID;
        [NonPersistent]
        public TypeSafeObjectID<StringSavedSettingValueObject> TypeSafeStringSavedSettingValueObjectID { get { if (_ID == null) { _ID = this; } return _ID; } }
        /// <summary>
        /// The column is limited to 256 characters, which is four fewer than the file-path setting
        /// allows.
        /// </summary>
        [Size(256)]
        public string Value { get { return _Value; } set { SetPropertyValue(nameof(Value), ref _Value, value); } }
        private string _Value;
    }
}
