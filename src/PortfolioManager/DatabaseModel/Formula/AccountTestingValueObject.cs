/*
 * Test input for an account parameter. It holds an AccountObject reference and exposes that
 * account's typed ID through ValueAsObject. MapFrom copies another test value by mapping the base
 * fields first and then the account reference.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class AccountTestingValueObject : TestingValueBaseObject
    {
        public AccountTestingValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<AccountTestingValueObject> _TypeSafeAccountTestingValueObjectID;

        [NonPersistent]
        public TypeSafeObjectID<AccountTestingValueObject> TypeSafeAccountTestingValueObjectID
        {
            get
            {
                if ((object)_TypeSafeAccountTestingValueObjectID == null)
                {
                    _TypeSafeAccountTestingValueObjectID = this;
                }

                return _TypeSafeAccountTestingValueObjectID;
            }
        }

        /// <summary>
        /// A null Value gives null.
        /// </summary>
        public override object ValueAsObject => Value?.TypeSafeAccountObjectID;

        private AccountObject _Value;

        [Association("Value-AccountTestingValueObjects"), ExplicitLoading]
        public AccountObject Value
        {
            get { return _Value; }
            set { SetPropertyValue(@"Value", ref _Value, value); }
        }

        public override void MapFrom(TestingValueBaseObject testingValueBaseObject)
        {
            // The cast throws InvalidCastException when given a test value of another type, so
            // mismatched kinds cannot be mixed.
            MapFrom((AccountTestingValueObject) testingValueBaseObject);
        }

        public void MapFrom(AccountTestingValueObject accountTestingValueObject)
        {
            Map(this, accountTestingValueObject);
        }

        public static void Map(AccountTestingValueObject destinationAccountTestingValueObject, AccountTestingValueObject sourceAccountTestingValueObject)
        {
            TestingValueBaseObject.MapBaseFields(destinationAccountTestingValueObject, sourceAccountTestingValueObject);
            // The reference is shared rather than cloned, so after mapping both test values point
            // to the same AccountObject.
            destinationAccountTestingValueObject.Value = sourceAccountTestingValueObject.Value;
        }
    }
}
