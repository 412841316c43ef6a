/*
 * Holds a double test value as an XPO persistent object and copies it between instances. The
 * base-typed MapFrom casts to this type and the typed MapFrom delegates to the static Map. Map
 * copies the shared base fields first and the value second.
 */
#region Using Directives

using DevExpress.Xpo;

using PortfolioManager.Core;

#endregion

namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed class DoubleTestingValueObject : TestingValueBaseObject
	{
		public DoubleTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		#region Fields
		TypeSafeObjectID<DoubleTestingValueObject> typeSafeDoubleTestingValueObjectID;

        double value;
		#endregion

		#region Properties
		[NonPersistent]
		public TypeSafeObjectID<DoubleTestingValueObject> TypeSafeDoubleTestingValueObjectID
		{
			get
			{
				// Built lazily by converting this object to a TypeSafeObjectID and cached in the
				// field. NonPersistent means XPO never stores it.
				if (typeSafeDoubleTestingValueObjectID == null) typeSafeDoubleTestingValueObjectID = this;
				return typeSafeDoubleTestingValueObjectID;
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

        #region Methods
        public override void MapFrom(TestingValueBaseObject testingValueBaseObject)
        {
            // Throws InvalidCastException when handed a TestingValueBaseObject of another concrete
            // type.
            MapFrom((DoubleTestingValueObject)testingValueBaseObject);
        }

        public void MapFrom(DoubleTestingValueObject doubleTestingValueObject)
        {
            Map(this, doubleTestingValueObject);
        }

        public static void Map(DoubleTestingValueObject destinationDoubleTestingValueObject, DoubleTestingValueObject sourceDoubleTestingValueObject)
        {
            // Base fields are copied first, then Value. SetPropertyValue raises a change
            // notification for each assignment that alters a field.
            TestingValueBaseObject.MapBaseFields(destinationDoubleTestingValueObject, sourceDoubleTestingValueObject);

            destinationDoubleTestingValueObject.Value = sourceDoubleTestingValueObject.Value;
        }
        #endregion
    }
}
