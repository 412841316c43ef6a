/*
 * Defines a double-precision formula parameter with default, minimum and maximum values and an
 * owned list of saved double values. Unlike the decimal parameter, these values carry no DbType
 * attribute, so their column type comes from XPO's default mapping for double.
 * CreateParameterObjectCopy builds a new parameter in the same UnitOfWork and fills it through the
 * static Map. The base-typed MapFrom reaches the same Map after its cast. Map copies the shared
 * base fields through ParameterBaseObject.Map, then DefaultValue, MinValue and MaxValue.
 */
using PortfolioManager.Core;
using PortfolioManager.Core.Extensions;
using PortfolioManager.Core.Logging;
using System.Collections.Generic;
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed partial class DoubleParameterObject : ParameterBaseObject
    {
        public DoubleParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// The field doubleParameterObject holds this cached ID; it is created from this object on
        /// first read only.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<DoubleParameterObject> TypeSafeDoubleParameterObjectID
        {
            get
            {
                if (this.doubleParameterObject is null)
                {
                    this.doubleParameterObject = (TypeSafeObjectID<DoubleParameterObject>) this;
                }

                return this.doubleParameterObject;
            }
        }

        /// <summary>
        /// XPO pairs the two ends of an association by name, so
        /// DoubleParameterObject-DoubleSavedValueObjects must match the attribute on the owner
        /// reference in DoubleSavedValueObject.
        /// </summary>
        [Association("DoubleParameterObject-DoubleSavedValueObjects"), Aggregated]
        public IList<DoubleSavedValueObject> DoubleSavedValueObjects => this.GetList<DoubleSavedValueObject>(nameof(this.DoubleSavedValueObjects));

        /// <inheritdoc />
        public override object DefaultValueAsObject => this.DefaultValue;

        public double DefaultValue
        {
            get => this.defaultValue;
            set => this.SetPropertyValue(nameof(this.DefaultValue), ref this.defaultValue, value);
        }

        /// <summary>
        /// Any double is accepted here, including NaN and infinities; this class makes no bound
        /// check between MinValue and MaxValue.
        /// </summary>
        public double MaxValue
        {
            get => this.maxValue;
            set => this.SetPropertyValue(nameof(this.MaxValue), ref this.maxValue, value);
        }
        public double MinValue
        {
            get => this.minValue;
            set => this.SetPropertyValue(nameof(this.MinValue), ref this.minValue, value);
        }

        /// <inheritdoc />
        public override ParameterBaseObject CreateParameterObjectCopy()
        {
            return this.CreateDoubleParameterObjectCopy();
        }

        public DoubleParameterObject CreateDoubleParameterObjectCopy()
        {
            // The copy joins the same UnitOfWork as the original; besides the base fields, Map
            // copies only the three double values.
            DoubleParameterObject doubleParameterObject = new DoubleParameterObject(this.UnitOfWork);
            Map(doubleParameterObject, this);
            return doubleParameterObject;
        }

        /// <inheritdoc />
        public override void MapFrom(ParameterBaseObject parameterBaseObject)
        {
            // Any other ParameterBaseObject subtype makes this cast throw InvalidCastException.
            this.MapFrom((DoubleParameterObject) parameterBaseObject);
        }

        public void MapFrom(DoubleParameterObject doubleParameterObject)
        {
            Map(this, doubleParameterObject);
        }

        public static void Map(DoubleParameterObject destinationDoubleParameterObject, DoubleParameterObject sourceDoubleParameterObject)
        {
            ParameterBaseObject.Map(destinationDoubleParameterObject, sourceDoubleParameterObject);
            // Doubles are copied bit for bit, so the destination's values equal the source's
            // exactly.
            destinationDoubleParameterObject.DefaultValue = sourceDoubleParameterObject.DefaultValue;
            destinationDoubleParameterObject.MinValue = sourceDoubleParameterObject.MinValue;
            destinationDoubleParameterObject.MaxValue = sourceDoubleParameterObject.MaxValue;
        }

        #region Fields

        private TypeSafeObjectID<DoubleParameterObject> doubleParameterObject;
        private double defaultValue;
        private double maxValue;
        private double minValue;

        #endregion
    }
}
