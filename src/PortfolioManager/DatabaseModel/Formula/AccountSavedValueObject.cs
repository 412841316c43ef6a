/*
 * One saved account value for an account parameter. It links to its owning AccountParameterObject
 * on one association and to the chosen AccountObject on another, and it exposes that account
 * untyped through ValueAsObject.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class AccountSavedValueObject : SavedValueBaseObject
    {
        public AccountSavedValueObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<AccountSavedValueObject> _TypeSafeAccountSavedValueObjectID;

        [NonPersistent]
        public TypeSafeObjectID<AccountSavedValueObject> TypeSafeAccountSavedValueObjectID
        {
            get
            {
                if ((object)_TypeSafeAccountSavedValueObjectID == null)
                {
                    _TypeSafeAccountSavedValueObjectID = this;
                }

                return _TypeSafeAccountSavedValueObjectID;
            }
        }

        private AccountParameterObject _AccountParameterObject;

        /// <summary>
        /// Shares its association name with AccountParameterObject.AccountSavedValueObjects, so
        /// setting it places this value in that parameter's aggregated collection.
        /// </summary>
        [Association("AccountParameterObject-AccountSavedValueObjects"), ExplicitLoading]
        public AccountParameterObject AccountParameterObject
        {
            get { return _AccountParameterObject; }
            set { SetPropertyValue(@"AccountParameterObject", ref _AccountParameterObject, value); }
        }

        /// <summary>
        /// Returns the AccountObject itself, whereas AccountTestingValueObject returns the
        /// account's typed ID.
        /// </summary>
        public override object ValueAsObject => Value;

        private AccountObject _Value;

        [Association("Value-AccountSavedValueObjects")]
        public AccountObject Value
        {
            get { return _Value; }
            set { SetPropertyValue(@"Value", ref _Value, value); }
        }
    }
}
