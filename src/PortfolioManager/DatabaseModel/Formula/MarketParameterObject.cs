using System.Collections.Generic;

using DevExpress.Xpo;

using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    /// <summary>
    /// Represents an instantiated parameter definition that accepts a <see cref="MarketObject"/> as a value.
    /// </summary>
    public sealed class MarketParameterObject : ParameterBaseObject
    {
        public MarketParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        #region Private Members

        /// <summary>
        /// Cached lazily by the typesafe ID property; not a persisted column.
        /// </summary>
        private TypeSafeObjectID<MarketParameterObject> _typeSafeMarketParameterObjectID;

        #endregion
        #region Public Properties

        #region Model

        /// <summary>
        /// Gets the typesafe ID to reference the containing table in the database.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<MarketParameterObject> TypeSafeMarketParameterObjectID => _typeSafeMarketParameterObjectID ?? (_typeSafeMarketParameterObjectID = this);

        /// <summary>
        /// Gets the saved values related to this parameter.
        /// </summary>
        [Aggregated]
        [Association("MarketParameterObject-MarketSavedValueObjects")]
        public IList<MarketSavedValueObject> MarketSavedValueObjects => GetList<MarketSavedValueObject>("MarketSavedValueObjects");

        /// <summary>
        /// Gets the the default value, which is null.
        /// </summary>
        public override object DefaultValueAsObject => DefaultValue;

        /// <summary>
        /// Gets the the default value, which is null.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<MarketObject> DefaultValue => null;

        #endregion

        #endregion

        #region Public Members

        /// <summary>
        /// Create a copy of this parameter.
        /// </summary>
        /// <returns></returns>
        public override ParameterBaseObject CreateParameterObjectCopy() => CreateMarketParameterObjectCopy();

        /// <summary>
        /// Creates a copy of this parameter.
        /// </summary>
        /// <returns></returns>
        public MarketParameterObject CreateMarketParameterObjectCopy()
        {
            // The copy is created in the same unit of work as this parameter, so it is committed
            // or discarded together with it.
            MarketParameterObject newMarketParameterObject = new MarketParameterObject(UnitOfWork);

            // Only the base fields (name and description) are copied; the aggregated saved values
            // stay with the original parameter.
            newMarketParameterObject.MapFrom(this);

            // The copy has no formula assigned, so the unique index on name, formula and GCRecord
            // is not hit until a formula is set.
            return newMarketParameterObject;
        }

        /// <summary>
        /// Copies another instantiated market parameter definition onto this existing one.
        /// </summary>
        /// <param name="parameterBaseObject"></param>
        public override void MapFrom(ParameterBaseObject parameterBaseObject) => MapFrom((MarketParameterObject)parameterBaseObject);

        /// <summary>
        /// Copies another instantiated market parameter definition onto this existing one.
        /// </summary>
        /// <param name="marketParameterObject"></param>
        public void MapFrom(MarketParameterObject marketParameterObject) => Map(this, marketParameterObject);

        /// <summary>
        /// Copies values from an existing market parameter definition onto this original one.
        /// </summary>
        /// <param name="destinationMarketParameterObject"></param>
        /// <param name="sourceMarketParameterObject"></param>
        public static void Map(MarketParameterObject destinationMarketParameterObject, MarketParameterObject sourceMarketParameterObject) => ParameterBaseObject.Map(destinationMarketParameterObject, sourceMarketParameterObject);

        #endregion
    }
}
