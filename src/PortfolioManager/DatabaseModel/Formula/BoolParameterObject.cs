/*
 * Formula parameter with a persisted boolean default that owns its saved boolean values as an
 * aggregated collection. Copies are created in the same unit of work and filled through the static
 * Map, and MapFrom copies into this object through that same method.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class BoolParameterObject : ParameterBaseObject
    {
        public BoolParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<BoolParameterObject> _TypeSafeBoolParameterObjectID;

        [NonPersistent]
        public TypeSafeObjectID<BoolParameterObject> TypeSafeBoolParameterObjectID
        {
            get
            {
                if ((object)_TypeSafeBoolParameterObjectID == null)
                {
                    _TypeSafeBoolParameterObjectID = this;
                }

                return _TypeSafeBoolParameterObjectID;
            }
        }

        /// <summary>
        /// Aggregated ties the saved values' lifetime to this parameter; the name pairs with
        /// BoolSavedValueObject.BoolParameterObject.
        /// </summary>
        [Association("BoolParameterObject-BoolSavedValueObjects"), Aggregated]
        public IList<BoolSavedValueObject> BoolSavedValueObjects => GetList<BoolSavedValueObject>("BoolSavedValueObjects");

        public override object DefaultValueAsObject => DefaultValue;

        private bool _DefaultValue;

        /// <summary>
        /// Unlike the account and currency parameters, the default here is a stored field, and it
        /// is false on a new object until it is set.
        /// </summary>
        public bool DefaultValue
        {
            get { return _DefaultValue; }
            set { SetPropertyValue(@"DefaultValue", ref _DefaultValue, value); }
        }

        public override ParameterBaseObject CreateParameterObjectCopy()
        {
            BoolParameterObject parameterObject = CreateBoolParameterObjectCopy();
            return parameterObject;
        }

        public BoolParameterObject CreateBoolParameterObjectCopy()
        {
            // The copy shares this object's unit of work, so it is saved or rolled back with it.
            BoolParameterObject boolParameterObject = new BoolParameterObject(UnitOfWork);
            Map(boolParameterObject, this);
            return boolParameterObject;
        }

        public override void MapFrom(ParameterBaseObject parameterBaseObject)
        {
            // The cast throws InvalidCastException for any other parameter type.
            MapFrom((BoolParameterObject) parameterBaseObject);
        }

        public void MapFrom(BoolParameterObject boolParameterObject)
        {
            Map(this, boolParameterObject);
        }

        public static void Map(BoolParameterObject destinationBoolParameterObject, BoolParameterObject sourceBoolParameterObject)
        {
            Map(destinationBoolParameterObject, sourceBoolParameterObject);
            // The default is carried over to the destination, but the saved value collection is
            // not.
            destinationBoolParameterObject.DefaultValue = sourceBoolParameterObject.DefaultValue;
        }
    }
}
