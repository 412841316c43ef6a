using DevExpress.Xpo;

using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    /// <summary>
    /// Represents a class used to store a saved value for a market parameter. Equivalent to an instantiated parameter with a value.
    /// </summary>
    public sealed class MarketSavedValueObject : SavedValueBaseObject
    {
        public MarketSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        #region Private Members

        /// <summary>
        /// Cached on first read of the typesafe ID property; not persisted.
        /// </summary>
        private TypeSafeObjectID<MarketSavedValueObject> _typeSafeMarketSavedValueObjectID;
        private MarketParameterObject _marketParameterObject;
        private MarketObject _value;

        #endregion

        #region Public Properties

        #region Model

        /// <summary>
        /// Gets the typesafe ID to reference the containing table in the database.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<MarketSavedValueObject> TypeSafeMarketSavedValueObjectID => _typeSafeMarketSavedValueObjectID ?? (_typeSafeMarketSavedValueObjectID = this);

        /// <summary>
        /// Gets or sets the parameter the value belongs to.
        /// </summary>
        [ExplicitLoading]
        [Association("MarketParameterObject-MarketSavedValueObjects")]
        public MarketParameterObject MarketParameterObject
        {
            // Marked for explicit loading, so XPO loads the parameter together with the saved
            // value instead of on first access.
            get => _marketParameterObject;
            // The association name pairs this reference with the parameter's aggregated
            // collection, so deleting the parameter also deletes its saved values.
            set => SetPropertyValue(nameof(MarketParameterObject), ref _marketParameterObject, value);
        }

        /// <summary>
        /// Gets the saved market value (MarketObject).
        /// </summary>
        public override object ValueAsObject => Value;

        /// <summary>
        /// Gets or sets the saved market value (MarketObject).
        /// </summary>
        [Association("Value-MarketSavedValueObjects")]
        public MarketObject Value { get => _value; set => SetPropertyValue(nameof(Value), ref _value, value); }

        #endregion

        #endregion
    }
}
