using DevExpress.Xpo;

using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    /// <summary>
    /// Represents a class used to store a testing value for a market parameter. Equivalent to an instantiated parameter with a value.
    /// </summary>
    public sealed class MarketTestingValueObject : TestingValueBaseObject
    {
        public MarketTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        #region Private Members

        /// <summary>
        /// Cached lazily by the typesafe ID property; not persisted.
        /// </summary>
        private TypeSafeObjectID<MarketTestingValueObject> _typeSafeMarketTestingValueObjectID;
        private MarketObject _value;

        #endregion
        #region Public Properties

        #region Model

        /// <summary>
        /// Gets the typesafe ID to reference the containing table in the database.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<MarketTestingValueObject> TypeSafeMarketTestingValueObjectID => _typeSafeMarketTestingValueObjectID ?? (_typeSafeMarketTestingValueObjectID = this);

        /// <summary>
        /// Gets the value.
        /// </summary>
        public override object ValueAsObject => Value?.TypeSafeMarketObjectID;

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [ExplicitLoading]
        [Association("Value-MarketTestingValueObjects")]
        public MarketObject Value { get => _value; set => SetPropertyValue(nameof(Value), ref _value, value); }

        #endregion

        #endregion

        #region Public Members

        /// <summary>
        /// Copies another market testing value onto this <see cref="MarketTestingValueObject"/>.
        /// </summary>
        /// <param name="testingValueBaseObject"></param>
        public override void MapFrom(TestingValueBaseObject testingValueBaseObject) => MapFrom((MarketTestingValueObject)testingValueBaseObject);

        /// <summary>
        /// Copies another market testing value onto this <see cref="MarketTestingValueObject"/>.
        /// </summary>
        /// <param name="marketTestingValueObject"></param>
        public void MapFrom(MarketTestingValueObject marketTestingValueObject) => Map(this, marketTestingValueObject);

        /// <summary>
        /// Copies and existing <see cref="MarketTestingValueObject"/> for another object.
        /// </summary>
        /// <param name="destinationMarketTestingValueObject"></param>
        /// <param name="sourceMarketTestingValueObject"></param>
        public static void Map(MarketTestingValueObject destinationMarketTestingValueObject, MarketTestingValueObject sourceMarketTestingValueObject)
        {
            // The base fields are copied before the market reference; the cast in MapFrom throws
            // for any other testing value type before either step runs.
            TestingValueBaseObject.MapBaseFields(destinationMarketTestingValueObject, sourceMarketTestingValueObject);
            // Only the market reference is copied, so both testing values point at the same market
            // object afterwards.
            destinationMarketTestingValueObject.Value = sourceMarketTestingValueObject.Value;
        }

        #endregion
    }
}
