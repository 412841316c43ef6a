/*
 * Defines a decimal formula parameter with a default, a minimum and a maximum, plus an owned list
 * of saved decimal values. The three values are persisted as decimal(18, 6) columns. A copy is
 * made by creating a new parameter in the same UnitOfWork and running the static Map, which the
 * base-typed MapFrom also reaches after its cast. Map lets ParameterBaseObject.Map copy the shared
 * fields, then sets DefaultValue, MinValue and MaxValue.
 */
using PortfolioManager.Core;
using PortfolioManager.Core.Extensions;
using PortfolioManager.Core.Logging;
using System.Collections.Generic;
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed partial class DecimalParameterObject : ParameterBaseObject
    {
        public DecimalParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Cached after the first read, so the explicit conversion from this object runs only once
        /// per instance.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<DecimalParameterObject> TypeSafeDecimalParameterObjectID
        {
            get
            {
                if (this.decimalParameterObjectID is null)
                {
                    this.decimalParameterObjectID = (TypeSafeObjectID<DecimalParameterObject>) this;
                }

                return this.decimalParameterObjectID;
            }
        }

        /// <summary>
        /// Aggregated association: the saved values are owned by this parameter, with
        /// DecimalSavedValueObject.DecimalParameterObject as the other end.
        /// </summary>
        [Association("DecimalParameterObject-DecimalSavedValueObjects"), Aggregated]
        public IList<DecimalSavedValueObject> DecimalSavedValueObjects => this.GetList<DecimalSavedValueObject>(nameof(this.DecimalSavedValueObjects));

        /// <inheritdoc />
        public override object DefaultValueAsObject => this.DefaultValue;

        /// <summary>
        /// decimal(18, 6) allows 18 digits with 6 after the point, so stored values stay below
        /// 10^12 in magnitude. For example, 123.4567891 keeps only six fraction digits in the
        /// column.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal DefaultValue
        {
            get => this.defaultValue;
            set => this.SetPropertyValue(nameof(this.DefaultValue), ref this.defaultValue, value);
        }

        /// <summary>
        /// The setters store whatever they are given, and nothing in this class compares MinValue,
        /// MaxValue and DefaultValue.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal MaxValue
        {
            get => this.maxValue;
            set => this.SetPropertyValue(nameof(this.MaxValue), ref this.maxValue, value);
        }
        [DbType("decimal(18, 6)")]
        public decimal MinValue
        {
            get => this.minValue;
            set => this.SetPropertyValue(nameof(this.MinValue), ref this.minValue, value);
        }

        /// <inheritdoc />
        public override ParameterBaseObject CreateParameterObjectCopy()
        {
            return this.CreateDecimalParameterObjectCopy();
        }

        public DecimalParameterObject CreateDecimalParameterObjectCopy()
        {
            // Besides the base fields, Map assigns the three decimal values onto the new object;
            // it does not touch the saved-value list.
            DecimalParameterObject decimalParameterObject = new DecimalParameterObject(this.UnitOfWork);
            Map(decimalParameterObject, this);
            return decimalParameterObject;
        }

        /// <inheritdoc />
        public override void MapFrom(ParameterBaseObject parameterBaseObject)
        {
            // Any other ParameterBaseObject subtype makes this cast throw InvalidCastException.
            this.MapFrom((DecimalParameterObject) parameterBaseObject);
        }

        public void MapFrom(DecimalParameterObject decimalParameterObject)
        {
            Map(this, decimalParameterObject);
        }

        public static void Map(DecimalParameterObject destinationDecimalParameterObject, DecimalParameterObject sourceDecimalParameterObject)
        {
            ParameterBaseObject.Map(destinationDecimalParameterObject, sourceDecimalParameterObject);
            destinationDecimalParameterObject.DefaultValue = sourceDecimalParameterObject.DefaultValue;
            destinationDecimalParameterObject.MinValue = sourceDecimalParameterObject.MinValue;
            destinationDecimalParameterObject.MaxValue = sourceDecimalParameterObject.MaxValue;
        }

        #region Fields

        private TypeSafeObjectID<DecimalParameterObject> decimalParameterObjectID;
        private decimal defaultValue;
        private decimal maxValue;
        private decimal minValue;

        #endregion
    }
}
