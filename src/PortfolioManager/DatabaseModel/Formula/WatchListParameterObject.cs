/*
 * Models a formula parameter whose value is a watch list, stored through XPO in a UnitOfWork, and
 * owns the watch-list values saved for it. Copying and MapFrom both go through one static Map,
 * which passes everything to ParameterBaseObject.Map, so the saved values collection does not go
 * to a copy.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.Core;


namespace PortfolioManager.DatabaseModel.Formula {


    public sealed class WatchListParameterObject : ParameterBaseObject {
        public WatchListParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        TypeSafeObjectID<WatchListParameterObject> _TypeSafeWatchListParameterObjectID;
        [NonPersistent]
        public TypeSafeObjectID<WatchListParameterObject> TypeSafeWatchListParameterObjectID {
            get {
                // On first read this is built from this object by conversion and then cached, so
                // later reads return the same instance.
                if (_TypeSafeWatchListParameterObjectID == null)
                    _TypeSafeWatchListParameterObjectID = this;
                return _TypeSafeWatchListParameterObjectID;
            }
        }

        /// <summary>
        /// Aggregated makes XPO delete the saved values along with this parameter, and the name
        /// pairs with the association on WatchListSavedValueObject.
        /// </summary>
        [Association("WatchListParameterObject-WatchListSavedValueObjects"), Aggregated]
        public IList<WatchListSavedValueObject> WatchListSavedValueObjects {
            get { return GetList<WatchListSavedValueObject>("WatchListSavedValueObjects"); }
        }

        public override object DefaultValueAsObject { get { return DefaultValue; } }
        [NonPersistent]
        public TypeSafeObjectID<WatchListObject> DefaultValue {
            get {
                 // The value comes from SingletonHolder, not from a field of this object, and the
                 // cast throws InvalidCastException if that instance is another type.
                 return (TypeSafeObjectID<WatchListObject>)SingletonHolder.GetInstance();
            }
        }

        public override ParameterBaseObject CreateParameterObjectCopy() {
            return CreateWatchListParameterObjectCopy();
        }
        public WatchListParameterObject CreateWatchListParameterObjectCopy() {
            var newWatchListParameterObjectObject = new WatchListParameterObject(UnitOfWork);
            Map(newWatchListParameterObjectObject, this);
            return newWatchListParameterObjectObject;
        }

        /// <summary>
        /// Throws InvalidCastException if it is handed another kind of parameter.
        /// </summary>
        public override void MapFrom(ParameterBaseObject parameterBaseObject) { MapFrom((WatchListParameterObject)parameterBaseObject); }
        public void MapFrom(WatchListParameterObject watchListParameterObject) { Map(this, watchListParameterObject); }
        public static void Map(WatchListParameterObject destinationWatchListParameterObject, WatchListParameterObject sourceWatchListParameterObject) {
            ParameterBaseObject.Map(destinationWatchListParameterObject, sourceWatchListParameterObject);
        }
    }
}
