using DevExpress.Xpo;

using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    /// <summary>
    /// Represents a class used to store a saved value for an integer parameter. Equivalent to an instantiated parameter with a value.
    /// </summary>
    public sealed class IntegerSavedValueObject : SavedValueBaseObject
    {
        public IntegerSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        #region Private Members

        /// <summary>
        /// The typesafe ID is built lazily from this object on first read and then cached here; it
        /// is not persisted.
        /// </summary>
        private TypeSafeObjectID<IntegerSavedValueObject> _typeSafeIntegerSavedValueObjectID;
        private IntegerParameterObject _integerParameterObject;
        private int _value;

        #endregion

        #region Public Properties

        #region Model

        /// <summary>
        /// Gets the typesafe ID to reference the containing table in the database.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<IntegerSavedValueObject> TypeSafeIntegerSavedValueObjectID => _typeSafeIntegerSavedValueObjectID ?? (_typeSafeIntegerSavedValueObjectID = this);

        /// <summary>
        /// Gets or sets the parameter the value belongs to.
        /// </summary>
        [Association("IntegerParameterObject-IntegerSavedValueObjects")]
        public IntegerParameterObject IntegerParameterObject
        {
            // The association name must match the one on the integer parameter's collection,
            // otherwise XPO cannot pair the two ends.
            get => _integerParameterObject;
            // SetPropertyValue raises change notification, so XPO also updates the parameter's
            // collection side of the association.
            set => SetPropertyValue(nameof(IntegerParameterObject), ref _integerParameterObject, value);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public override object ValueAsObject => Value;

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public int Value { get => _value; set => SetPropertyValue(nameof(Value), ref _value, value); }

        #endregion

        #endregion
    }
}
