/*
 * Holds an enum test value as a type name plus an integer, so the stored columns are plain string
 * and int. The typed enum value is rebuilt on demand. Copying follows the same path as the other
 * testing values: the base-typed MapFrom casts, then the static Map copies the base fields,
 * TypeName and Value.
 */
#region Using Directives

using DevExpress.Xpo;
using System;

using PortfolioManager.Core;

#endregion

namespace PortfolioManager.DatabaseModel.Formula
{
	public sealed class EnumTestingValueObject : TestingValueBaseObject
	{
        public EnumTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        #region Fields
        TypeSafeObjectID<EnumTestingValueObject> typeSafeEnumTestingValueObjectID;

        string typeName;
        int value;
        #endregion

        #region Properties
        [NonPersistent]
		public TypeSafeObjectID<EnumTestingValueObject> TypeSafeEnumTestingValueObjectID
		{
			get
			{
				if (typeSafeEnumTestingValueObjectID == null) typeSafeEnumTestingValueObjectID = this;
				return typeSafeEnumTestingValueObjectID;
			}
		}
  
        public override object ValueAsObject
        {
            get
            {
                // Type.GetType resolves TypeName, which must be assembly-qualified unless the type
                // is in the calling assembly or mscorlib. If it returns null, Enum.ToObject
                // throws. An int with no matching member still converts: 7 becomes a value of the
                // enum type with underlying value 7.
                return Enum.ToObject(Type.GetType(TypeName), Value);
            }
        }

        /// <summary>
        /// Size(512) caps the stored column, which must hold the full name that Type.GetType needs.
        /// </summary>
        [Size(512)]
        public string TypeName
        {
            get
            {
                return typeName;
            }

            set
            {
                SetPropertyValue(nameof(TypeName), ref this.typeName, value);
            }
        }

        public int Value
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
            MapFrom((EnumTestingValueObject)testingValueBaseObject);
        }

        public void MapFrom(EnumTestingValueObject enumTestingValueObject)
        {
            Map(this, enumTestingValueObject);
        }

        public static void Map(EnumTestingValueObject destinationEnumTestingValueObject, EnumTestingValueObject sourceEnumTestingValueObject)
        {
            TestingValueBaseObject.MapBaseFields(destinationEnumTestingValueObject, sourceEnumTestingValueObject);

            destinationEnumTestingValueObject.TypeName            = sourceEnumTestingValueObject.TypeName;
            destinationEnumTestingValueObject.Value               = sourceEnumTestingValueObject.Value;
        }
        #endregion
	}
}
