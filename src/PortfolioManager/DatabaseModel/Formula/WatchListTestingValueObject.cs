/*
 * Persists the watch-list value used when testing a formula and ties it to a WatchListObject
 * through its own association. Copying runs through the static Map, which copies the base fields
 * with TestingValueBaseObject.MapBaseFields first and then Value.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula {


    public sealed class WatchListTestingValueObject : TestingValueBaseObject {
        public WatchListTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        TypeSafeObjectID<WatchListTestingValueObject> _TypeSafeWatchListTestingValueObjectID;
        [NonPersistent]
        public TypeSafeObjectID<WatchListTestingValueObject> TypeSafeWatchListTestingValueObjectID {
            get {
                // Created from this object on first read and cached for later reads.
                if (_TypeSafeWatchListTestingValueObjectID == null) _TypeSafeWatchListTestingValueObjectID = this;
                return _TypeSafeWatchListTestingValueObjectID;
            }
        }

        /// <summary>
        /// Gives null when Value is not set.
        /// </summary>
        public override object ValueAsObject { get { return Value?.TypeSafeWatchListObjectID; } }

        WatchListObject _Value;
        /// <summary>
        /// The association name differs from the saved-value one, so the two kinds of value link to
        /// WatchListObject through separate associations.
        /// </summary>
        [Association("Value-WatchListTestingValueObjects"), ExplicitLoading]
        public WatchListObject Value {
            get { return _Value; }
            set { SetPropertyValue("Value", ref _Value, value); }
        }

        /// <summary>
        /// Throws InvalidCastException for any other testing value type.
        /// </summary>
        public override void MapFrom(TestingValueBaseObject testingValueBaseObject) { MapFrom((WatchListTestingValueObject)testingValueBaseObject); }
        public void MapFrom(WatchListTestingValueObject watchListTestingValueObject) { Map(this, watchListTestingValueObject); }
        public static void Map(WatchListTestingValueObject destinationWatchListTestingValueObject, WatchListTestingValueObject sourceWatchListTestingValueObject) {
            TestingValueBaseObject.MapBaseFields(destinationWatchListTestingValueObject, sourceWatchListTestingValueObject);
            // Copies the reference, so both objects point at the same WatchListObject.
            destinationWatchListTestingValueObject.Value = sourceWatchListTestingValueObject.Value;
        }
    }
}
