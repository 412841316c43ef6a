/*
 * Abstract base for a single saved setting value. It links the value to its owning
 * ObjectSettingObject and records which property the value belongs to. Each concrete subclass adds
 * a Value column of one type: file path, float, integer, select item or string.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    public abstract class SavedSettingValueBaseObject : ModelObjectBase
    {
        protected SavedSettingValueBaseObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The typed ID is created from this object on first read and cached in _ID. Subclasses
        /// keep their own separate cached IDs typed to themselves.
        /// </summary>
        private TypeSafeObjectID<SavedSettingValueBaseObject> _ID;
        [NonPersistent]
        public TypeSafeObjectID<SavedSettingValueBaseObject> TypeSafeSavedSettingValueBaseObjectID { get { if (_ID == null) { _ID = this; } return _ID; } }
        /// <summary>
        /// This is the many-side of the association. Setting it to an ObjectSettingObject also
        /// places this value in that owner's SavedSettingValueBaseObjects list.
        /// </summary>
        [Association("ObjectSettingObject-SavedSettingValueBaseObjects")]
        public ObjectSettingObject ObjectSettingObject { get { return _ObjectSettingObject; } set { SetPropertyValue(nameof(ObjectSettingObject), ref _ObjectSettingObject, value); } }
        /// <summary>
        /// Holds the name of the setting property that this row's value belongs to.
        /// </summary>
        public string SettingPropertyName { get { return _SettingPropertyName; } set { SetPropertyValue(nameof(SettingPropertyName), ref _SettingPropertyName, value); } }
        private ObjectSettingObject _ObjectSettingObject;
        private string _SettingPropertyName;
    }
}
