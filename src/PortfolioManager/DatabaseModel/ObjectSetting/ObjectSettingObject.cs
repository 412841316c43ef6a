/*
 * Groups all saved setting values that belong to one object. Each object is identified by a unique
 * ObjectID string.
 */
using DevExpress.Xpo;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel.ObjectSetting
{
    public class ObjectSettingObject : ModelObjectBase
    {
        public ObjectSettingObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// This is the one-to-many end that pairs with
        /// SavedSettingValueBaseObject.ObjectSettingObject through the same association name.
        /// Aggregated means the child values are deleted together with this object.
        /// </summary>
        [Association("ObjectSettingObject-SavedSettingValueBaseObjects"), Aggregated, ExplicitLoading]
        public IList<SavedSettingValueBaseObject> SavedSettingValueBaseObjects { get { return GetList<SavedSettingValueBaseObject>(nameof(SavedSettingValueBaseObjects)); } }
        /// <summary>
        /// The unique index prevents two rows from sharing the same ObjectID.
        /// </summary>
        [Indexed(Unique = true)]
        public string ObjectID { get { return _ObjectID; } set { SetPropertyValue(nameof(ObjectID), ref _ObjectID, value); } }
        private string _ObjectID;
    }
}
