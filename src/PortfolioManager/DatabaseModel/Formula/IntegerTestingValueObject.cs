using DevExpress.Xpo;

using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    /// <summary>
    /// Represents a class used to store a testing value for an integer parameter. Equivalent to an instantiated parameter with a value.
    /// </summary>
    public sealed class IntegerTestingValueObject : TestingValueBaseObject
    {
        public IntegerTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        #region Private Members

        /// <summary>
        /// Cached on first access of the typesafe ID property and never stored in the database.
        /// </summary>
        private TypeSafeObjectID<IntegerTestingValueObject> _typeSafeIntegerTestingValueObjectID;
        private int _value;

        #endregion

        #region Public Properties

        #region Model

        /// <summary>
        /// Gets the typesafe ID to reference the containing table in the database.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<IntegerTestingValueObject> TypeSafeIntegerTestingValueObjectID => _typeSafeIntegerTestingValueObjectID ?? (_typeSafeIntegerTestingValueObjectID = this);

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

        #region Public Members

        /// <summary>
        /// Copies another integer testing value onto this <see cref="IntegerTestingValueObject"/>.
        /// </summary>
        /// <param name="testingValueBaseObject"></param>
        public override void MapFrom(TestingValueBaseObject testingValueBaseObject) => MapFrom((IntegerTestingValueObject)testingValueBaseObject);

        /// <summary>
        /// Copies another integer testing value onto this <see cref="IntegerTestingValueObject"/>.
        /// </summary>
        /// <param name="integerTestingValueObject"></param>
        public void MapFrom(IntegerTestingValueObject integerTestingValueObject) => Map(this, integerTestingValueObject);

        /// <summary>
        /// Copies and existing <see cref="IntegerTestingValueObject"/> for another object.
        /// </summary>
        /// <param name="destinationIntegerTestingValueObject"></param>
        /// <param name="sourceIntegerTestingValueObject"></param>
        public static void Map(IntegerTestingValueObject destinationIntegerTestingValueObject, IntegerTestingValueObject sourceIntegerTestingValueObject)
        {
            // Base fields are copied first, then the value, so a destination of another type fails
            // at the cast in MapFrom before anything is written.
            TestingValueBaseObject.MapBaseFields(destinationIntegerTestingValueObject, sourceIntegerTestingValueObject);
            // Integers are copied by value, so later edits to the source do not reach the
            // destination.
            destinationIntegerTestingValueObject.Value = sourceIntegerTestingValueObject.Value;
        }

        #endregion
    }
}
