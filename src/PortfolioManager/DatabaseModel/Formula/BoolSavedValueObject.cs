/*
 * One saved boolean value, linked to the BoolParameterObject that owns it and exposed untyped
 * through ValueAsObject.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class BoolSavedValueObject : SavedValueBaseObject
    {
        public BoolSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<BoolSavedValueObject> _TypeSafeBoolSavedValueObjectID;

        [NonPersistent]
        public TypeSafeObjectID<BoolSavedValueObject> TypeSafeBoolSavedValueObjectID
        {
            get
            {
                if ((object)_TypeSafeBoolSavedValueObjectID == null)
                {
                    _TypeSafeBoolSavedValueObjectID = this;
                }

                return _TypeSafeBoolSavedValueObjectID;
            }
        }

        private BoolParameterObject _BoolParameterObject;

        /// <summary>
        /// The association name matches BoolParameterObject.BoolSavedValueObjects, so setting this
        /// reference makes the value part of that parameter's collection.
        /// </summary>
        [Association("BoolParameterObject-BoolSavedValueObjects")]
        public BoolParameterObject BoolParameterObject
        {
            get { return _BoolParameterObject; }
            set { SetPropertyValue(@"BoolParameterObject", ref _BoolParameterObject, value); }
        }

        /// <summary>
        /// The bool is boxed, so callers always get a non-null object holding true or false.
        /// </summary>
        public override object ValueAsObject => Value;

        private bool _Value;

        public bool Value
        {
            get { return _Value; }
            set { SetPropertyValue(@"Value", ref _Value, value); }
        }
    }
}
