/*
 * Persists one money movement on an account: an amount, a type, a category, a description and a
 * date, linked to its owning AccountObject and optionally to a currency conversion rate. New
 * transactions start dated now with a zero amount. The rate reference is set through
 * AssociationHelper instead of SetPropertyValue, and its change event carries both the old and the
 * new rate.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.Core.ComponentModel;
using PortfolioManager.Core;
using PortfolioManager.Core.ComponentModel.SimpleComponent;

namespace PortfolioManager.DatabaseModel
{
    public class AccountTransactionObject : ModelObjectBase
    {
        public AccountTransactionObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // DateTime.Now is local machine time, so the default date depends on the clock and
            // time zone of the machine that creates the record.
            this.TransactionDate = DateTime.Now;
            this.Amount = 0;
        }

        /// <summary>
        /// Cached typed identifier, built on the first read of TypeSafeAccountTransactionObjectID.
        /// </summary>
        private TypeSafeObjectID<AccountTransactionObject> _typeSafeAccountTransactionObjectID;

        [NonPersistent]
        public TypeSafeObjectID<AccountTransactionObject> TypeSafeAccountTransactionObjectID
        {
            get
            {
                // The object converts itself into the typed ID once, and later reads return the
                // cached instance.
                if (this._typeSafeAccountTransactionObjectID == null)
                {
                    this._typeSafeAccountTransactionObjectID = this;
                }
                return this._typeSafeAccountTransactionObjectID;
            }
        }

        /// <summary>
        /// ExplicitLoading asks XPO to load the referenced rate together with the transaction
        /// instead of on first access.
        /// </summary>
        [ExplicitLoading] 
        public CurrencyConversionRateObject CurrencyConversionRateObject
        {
            get { return _currencyConversionRateObject; }
            set
            {
                // Assigning the rate that is already set does nothing: no association update and
                // no change event.
                if (!EqualityComparer<CurrencyConversionRateObject>.Default.Equals(_currencyConversionRateObject, value))
                {
                    // The old rate is captured before SetAssociation replaces the field, so
                    // OnChanged can report both the previous and the new value.
                    var oldValue = _currencyConversionRateObject;
                    AssociationHelper.SetAssociation(this, ref _currencyConversionRateObject, nameof(AccountTransactionObject), value);
                    OnChanged(nameof(CurrencyConversionRateObject), oldValue, value);
                }
            }
        }
        private CurrencyConversionRateObject _currencyConversionRateObject;

        /// <summary>
        /// Owning account; on the account side this list is aggregated, so deleting the account
        /// also deletes its transactions.
        /// </summary>
        [Association("AccountObject-AccountTransactionObjects")]
        public AccountObject AccountObject
        {
            get { return this._accountObject; }
            set { base.SetPropertyValue("AccountObject", ref this._accountObject, value); }
        }

        private AccountObject _accountObject; 
        
        /// <summary>
        /// Stored as decimal(18, 6), which allows six fractional digits, the same precision as
        /// AccountObject.InitialBalance.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal Amount
        {
            get { return this._value; }
            // The change is raised under the name "Amount"; listeners on
            // "Amount" are notified by this setter.
            set { base.SetPropertyValue("Amount", ref this._value, value); }
        }
        /// <summary>
        /// The backing field for Amount, despite its name.
        /// </summary>
        private decimal _value;

        [Size(64)]
        public string Category
        {
            get { return this._category; }
            set { base.SetPropertyValue("Category", ref this._category, value); }
        }
        private string _category;
        
        [Size(2048)]
        public string Description
        {
            get { return this._description; }
            set { base.SetPropertyValue("Description", ref this._description, value); }
        }
        private string _description;

        public AccountTransactionType AccountTransactionType
        {
            get { return this._accountTransactionType; }
            set { base.SetPropertyValue("AccountTransactionType", ref this._accountTransactionType, value); }
        }
        private AccountTransactionType _accountTransactionType;
        
        public DateTime TransactionDate
        {
            get { return this._transactionDate; }
            set { base.SetPropertyValue("TransactionDate", ref this._transactionDate, value); }
        }
        private DateTime _transactionDate;
        
    }
}
