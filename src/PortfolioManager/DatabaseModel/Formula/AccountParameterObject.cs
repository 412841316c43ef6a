/*
 * Formula parameter whose values are accounts. It owns its saved account values as an aggregated
 * collection and reads its default from a shared instance. Copying runs from
 * CreateParameterObjectCopy through CreateAccountParameterObjectCopy into the static Map. MapFrom
 * copies another parameter into this one through that same Map, which transfers only the base
 * parameter fields.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel.Formula
{
    public sealed class AccountParameterObject : ParameterBaseObject
    {
        public AccountParameterObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<AccountParameterObject> _TypeSafeAccountParameterObjectID;

        [NonPersistent]
        public TypeSafeObjectID<AccountParameterObject> TypeSafeAccountParameterObjectID
        {
            get
            {
                // Comparing through object avoids any overloaded == on the ID type; the ID is
                // built from this object once and cached.
                if ((object)_TypeSafeAccountParameterObjectID == null)
                {
                    _TypeSafeAccountParameterObjectID = this;
                }

                return _TypeSafeAccountParameterObjectID;
            }
        }

        /// <summary>
        /// Aggregated makes the saved values part of this parameter in XPO, so they are deleted
        /// along with it. The association name must match the one on
        /// AccountSavedValueObject.AccountParameterObject for both sides to form one relation.
        /// </summary>
        [Association("AccountParameterObject-AccountSavedValueObjects"), Aggregated]
        public IList<AccountSavedValueObject> AccountSavedValueObjects => GetList<AccountSavedValueObject>("AccountSavedValueObjects");

        public override object DefaultValueAsObject => DefaultValue;
        
        /// <summary>
        /// Not stored: every read casts whatever SingletonHolder.GetInstance returns. The copy and
        /// map methods below do not carry this value.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<AccountObject> DefaultValue => (TypeSafeObjectID<AccountObject>) SingletonHolder.GetInstance();

        public override ParameterBaseObject CreateParameterObjectCopy()
        {
            AccountParameterObject parameterObject = CreateAccountParameterObjectCopy();
            return parameterObject;
        }

        public AccountParameterObject CreateAccountParameterObjectCopy()
        {
            // The copy is created in the same unit of work as this object, so it is committed or
            // discarded together with it.
            AccountParameterObject accountParameterObject = new AccountParameterObject(UnitOfWork);
            Map(accountParameterObject, this);
            return accountParameterObject;
        }

        public override void MapFrom(ParameterBaseObject parameterBaseObject)
        {
            // A parameter of another concrete type makes this cast throw InvalidCastException
            // before anything is copied.
            MapFrom((AccountParameterObject) parameterBaseObject);
        }

        public void MapFrom(AccountParameterObject accountParameterObject)
        {
            Map(this, accountParameterObject);
        }

        public static void Map(AccountParameterObject destinationAccountParameterObject, AccountParameterObject sourceAccountParameterObject)
        {
            // Only base parameter fields are copied; the saved value collection stays with the
            // source.
            ParameterBaseObject.Map(destinationAccountParameterObject, sourceAccountParameterObject);
        }
    }
}
