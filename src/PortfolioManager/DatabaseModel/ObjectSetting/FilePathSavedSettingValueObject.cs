/*
 * Holds one saved setting whose value is a file path. It takes the owner link and the property
 * name from SavedSettingValueBaseObject and adds a single text Value column.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    public sealed class FilePathSavedSettingValueObject : SavedSettingValueBaseObject
    {
        public FilePathSavedSettingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The typed ID is built from this object the first time it is read and then cached here,
        /// so later reads return the same instance.
        /// </summary>
        private TypeSafeObjectID<FilePathSavedSettingValueObject> _ID;
        [NonPersistent]
        public TypeSafeObjectID<FilePathSavedSettingValueObject> TypeSafeFilePathSavedSettingValueObjectID { get { if (_ID == null) { _ID = this; } return _ID; } }
        /// <summary>
        /// The database column is limited to 260 characters.
        /// </summary>
        [Size(260)]
        public string Value { get { return _Value; } set { SetPropertyValue(nameof(Value), ref _Value, value); } }
        private string _Value;
    }
}
