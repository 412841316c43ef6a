/*
 * Boolean test input for a formula parameter. It stores one value, exposes it boxed through
 * ValueAsObject, and copies from another boolean test value by mapping the base fields and then
 * the value.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class BoolTestingValueObject : TestingValueBaseObject
    {
        public BoolTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<BoolTestingValueObject> _TypeSafeBoolTestingValueObjectID;

        [NonPersistent]
        public TypeSafeObjectID<BoolTestingValueObject> TypeSafeBoolTestingValueObjectID
        {
            get
            {
                if ((object)_TypeSafeBoolTestingValueObjectID == null)
                {
                    _TypeSafeBoolTestingValueObjectID = this;
                }

                return _TypeSafeBoolTestingValueObjectID;
            }
        }

        /// <summary>
        /// Boxing means the result is never null, even when Value was never set (it is then false).
        /// </summary>
        public override object ValueAsObject => Value;

        private bool _Value;

        public bool Value
        {
            get { return _Value; }
            set { SetPropertyValue(@"Value", ref _Value, value); }
        }

        public override void MapFrom(TestingValueBaseObject testingValueBaseObject)
        {
            // Passing a test value of another type throws InvalidCastException here.
            MapFrom((BoolTestingValueObject) testingValueBaseObject);
        }

        public void MapFrom(BoolTestingValueObject boolTestingValueObject)
        {
            Map(this, boolTestingValueObject);
        }

        public static void Map(BoolTestingValueObject destinationBoolTestingValueObject, BoolTestingValueObject sourceBoolTestingValueObject)
        {
            TestingValueBaseObject.MapBaseFields(destinationBoolTestingValueObject, sourceBoolTestingValueObject);
            // The base fields are mapped first, and then the boolean is copied.
            destinationBoolTestingValueObject.Value = sourceBoolTestingValueObject.Value;
        }
    }
}
