/*
 * Stores one saved double value as an XPO persistent object in a UnitOfWork. It is linked to its
 * DoubleParameterObject through a two-way association, and ValueAsObject exposes the value boxed
 * so code that handles saved values of any type can read it.
 */
#region Using Directives

using DevExpress.Xpo;

using PortfolioManager.Core;

#endregion

namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed class DoubleSavedValueObject : SavedValueBaseObject
	{
		public DoubleSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		#region Fields
		TypeSafeObjectID<DoubleSavedValueObject> typeSafeDoubleSavedValueObjectID;

        DoubleParameterObject doubleParameterObject;
        double value;
		#endregion

		#region Properties
		[NonPersistent]
		public TypeSafeObjectID<DoubleSavedValueObject> TypeSafeDoubleSavedValueObjectID
		{
			get
			{
				// Built on the first read by converting this object to a TypeSafeObjectID, then
				// cached in the field. NonPersistent keeps it out of the database.
				if (typeSafeDoubleSavedValueObjectID == null) typeSafeDoubleSavedValueObjectID = this;
				return typeSafeDoubleSavedValueObjectID;
			}
		}

        /// <summary>
        /// XPO pairs this reference with the parameter's collection by this association name, so
        /// the name must match on both sides.
        /// </summary>
        [Association("DoubleParameterObject-DoubleSavedValueObjects")]
        public DoubleParameterObject DoubleParameterObject
        {
            get
            {
                return doubleParameterObject;
            }

            set
            {
                SetPropertyValue(nameof(DoubleParameterObject), ref doubleParameterObject, value);
            }
        }

        public override object ValueAsObject
        {
            get
            {
                return Value;
            }
        }

        public double Value
        {
            get
            {
                return value;
            }

            set
            {
                SetPropertyValue(nameof(Value), ref this.value, value);
            }
        }
        #endregion
    }
}
