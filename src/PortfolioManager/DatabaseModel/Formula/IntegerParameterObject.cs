/*
 * Defines an integer formula parameter with a default value and minimum and maximum bounds, and
 * owns its saved integer values through an aggregated association. The base-class hooks
 * CreateParameterObjectCopy and MapFrom(ParameterBaseObject) are overridden to route through typed
 * versions, and both end in the static Map. There, ParameterBaseObject.Map copies the shared
 * fields first and the three integers are copied after.
 */
#region Using Directives

using DevExpress.Xpo;

using System.Collections;
using System.Collections.Generic;

using PortfolioManager.Core;

#endregion

namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed partial class IntegerParameterObject : ParameterBaseObject
	{
        public IntegerParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        #region Fields
        TypeSafeObjectID<IntegerParameterObject> typeSafeIntegerParameterObjectID;

        int defaultValue;
		int maxValue;
		int minValue;
		#endregion

		#region Properties
		[NonPersistent]
		public TypeSafeObjectID<IntegerParameterObject> TypeSafeIntegerParameterObjectID
		{
			get
			{
				// Converted from this object on first read and cached. NonPersistent keeps it out
				// of the table.
				if (typeSafeIntegerParameterObjectID == null) typeSafeIntegerParameterObjectID = this;
				return typeSafeIntegerParameterObjectID;
			}
		}

		/// <summary>
		/// Aggregated means the saved values are deleted with the parameter. Map does not copy
		/// them.
		/// </summary>
		[Aggregated, Association("IntegerParameterObject-IntegerSavedValueObjects")]
		public IList<IntegerSavedValueObject> IntegerSavedValueObjects { get { return GetList<IntegerSavedValueObject>(nameof(IntegerSavedValueObjects)); } }

        public override object DefaultValueAsObject
        {
            get
            {
                // Boxes DefaultValue so callers holding a ParameterBaseObject can read it without
                // knowing the concrete type.
                return DefaultValue;
            }
        }

        public int DefaultValue
        {
            get
            {
                return defaultValue;
            }

            set
            {
                SetPropertyValue(nameof(DefaultValue), ref defaultValue, value);
            }
        }

        /// <summary>
        /// The bounds and the default are stored independently, and nothing in this class keeps
        /// MinValue &lt;= DefaultValue &lt;= MaxValue.
        /// </summary>
        public int MaxValue
        {
            get
            {
                return maxValue;
            }

            set
            {
                SetPropertyValue(nameof(MaxValue), ref maxValue, value);
            }
        }

        public int MinValue
        {
            get
            {
                return minValue;
            }

            set
            {
                SetPropertyValue(nameof(MinValue), ref minValue, value);
            }
        }
        #endregion

        #region Methods
        public override ParameterBaseObject CreateParameterObjectCopy()
        {
            // Returns the typed copy through the base return type, so a caller holding a
            // ParameterBaseObject gets a new IntegerParameterObject in the same UnitOfWork.
            return CreateIntegerParameterObjectCopy();
        }

        public IntegerParameterObject CreateIntegerParameterObjectCopy()
        {
            IntegerParameterObject integerParameterObject = new IntegerParameterObject(UnitOfWork);

            IntegerParameterObject.Map(integerParameterObject, this);

            return integerParameterObject;
        }

        public override void MapFrom(ParameterBaseObject parameterBaseObject)
        {
            // Throws InvalidCastException if the argument is a different parameter subclass.
            MapFrom((IntegerParameterObject)parameterBaseObject);
        }

        public void MapFrom(IntegerParameterObject integerParameterObject)
        {
            IntegerParameterObject.Map(this, integerParameterObject);
        }

        public static void Map(IntegerParameterObject destinationIntegerParameterObject,
                               IntegerParameterObject sourceIntegerParameterObject)
        {
            // Base fields are copied first, then the integers. A source with DefaultValue 5,
            // MinValue 1 and MaxValue 10 leaves the destination with those three values, whatever
            // it held before.
            ParameterBaseObject.Map(destinationIntegerParameterObject, sourceIntegerParameterObject);

            destinationIntegerParameterObject.DefaultValue = sourceIntegerParameterObject.DefaultValue;
            destinationIntegerParameterObject.MinValue     = sourceIntegerParameterObject.MinValue;
            destinationIntegerParameterObject.MaxValue     = sourceIntegerParameterObject.MaxValue;
        }
        #endregion
    }
}
