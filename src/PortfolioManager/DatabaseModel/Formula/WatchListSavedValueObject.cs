/*
 * Persists one saved watch-list value for a watch-list parameter, and links that parameter to the
 * chosen WatchListObject through two XPO associations.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula {


    public sealed class WatchListSavedValueObject : SavedValueBaseObject {
        public WatchListSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        TypeSafeObjectID<WatchListSavedValueObject> _TypeSafeWatchListSavedValueObjectID;
        [NonPersistent]
        public TypeSafeObjectID<WatchListSavedValueObject> TypeSafeWatchListSavedValueObjectID {
            get {
                if (_TypeSafeWatchListSavedValueObjectID == null) _TypeSafeWatchListSavedValueObjectID = this;
                return _TypeSafeWatchListSavedValueObjectID;
            }
        }

        WatchListParameterObject _WatchListParameterObject;
        /// <summary>
        /// This is the other end of the parameter's aggregated WatchListSavedValueObjects list, and
        /// setting it through SetPropertyValue lets XPO track the change for commit.
        /// </summary>
        [Association("WatchListParameterObject-WatchListSavedValueObjects"), ExplicitLoading]
        public WatchListParameterObject WatchListParameterObject {
            get { return _WatchListParameterObject; }
            set { SetPropertyValue("WatchListParameterObject", ref _WatchListParameterObject, value); }
        }


        /// <summary>
        /// Hands out the WatchListObject itself, whereas the testing value object hands out that
        /// object's type-safe ID.
        /// </summary>
        public override object ValueAsObject { get { return Value; } }

        WatchListObject _Value;
        [Association("Value-WatchListSavedValueObjects")]
        public WatchListObject Value {
            get { return _Value; }
            set { SetPropertyValue("Value", ref _Value, value); }
        }
    }
}
