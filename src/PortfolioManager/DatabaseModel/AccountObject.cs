/*
 * Defines the persisted trading account. XPO stores its name, initial balance, status,
 * description, owner and currency, and the account exposes one-to-many lists of transactions,
 * opened and closed trades, expenses, payouts, and saved and testing values. New accounts get
 * their defaults in AfterConstruction, while accounts loaded from the store keep their saved
 * values. Validation runs AccountValidator limited to one rule set. Whether the account is the
 * current user's default is computed from a criteria expression rather than stored, so code that
 * changes it must raise the change notification itself.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using FluentValidation;
using PortfolioManager.Core.ComponentModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.DatabaseModel
{
    public class AccountObject : ModelObjectSelfValidate
    {
        public AccountObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Cached typed identifier, created on the first read of TypeSafeAccountObjectID and reused
        /// after that.
        /// </summary>
        private TypeSafeObjectID<AccountObject> _typeSafeAccountObjectID;

        /// <summary>
        /// XPO calls this only for objects created in code, not for objects loaded from the store,
        /// so these defaults never overwrite saved values.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            this.Name = string.Empty;
            this.Status = AccountStatusType.Open;
            this.InitialBalance = 0;
        }

        [NonPersistent]
        public TypeSafeObjectID<AccountObject> TypeSafeAccountObjectID
        {
            get
            {
                // On the first read the object converts itself into the typed ID, and every later
                // read returns that same cached instance.
                if (this._typeSafeAccountObjectID == null)
                {
                    this._typeSafeAccountObjectID = this;
                }
                return this._typeSafeAccountObjectID;
            }
        }

        /// <summary>
        ///  Overriden to provide custom validation rules for object. 
        /// </summary>
        public override FluentValidation.Results.ValidationResult SelfValidate()
        {
            // Only rules inside the "SelfValidation" rule set run; rules in other sets or outside
            // any set are skipped.
            return new AccountValidator().Validate(this, options => options.IncludeRuleSets("SelfValidation"));
        }

        /// <summary>
        /// Users who picked this account as their default; UserObject must declare the same
        /// association name for XPO to pair the two sides.
        /// </summary>
        [Association("DefaultAccountObject-DefaultAccountUserObjects")]
        public IList<UserObject> DefaultAccountUserObjects
        {
            get { return GetList<UserObject>("DefaultAccountUserObjects"); }
        }

        /// <summary>
        /// Aggregated children belong to the account, and XPO deletes them along with it;
        /// DefaultAccountUserObjects and UserObject are not aggregated and are kept.
        /// </summary>
        [AggregatedAttribute] 
        [Association("Value-AccountTestingValueObjects")]
        public IList<AccountTestingValueObject> AccountTestingValueObjects
        {
            get { return GetList<AccountTestingValueObject>("AccountTestingValueObjects"); }
        }

        [AggregatedAttribute]
        [Association("Value-AccountSavedValueObjects")]
        public IList<AccountSavedValueObject> AccountSavedValueObjects
        {
            get { return GetList<AccountSavedValueObject>("AccountSavedValueObjects"); }
        }

        [Aggregated]
        [Association("AccountObject-AccountTransactionObjects")]
        public IList<AccountTransactionObject> AccountTransactionObjects
        {
            get { return GetList<AccountTransactionObject>("AccountTransactionObjects"); }
        }

        [Aggregated]
        [Association("AccountObject-OpenTradeBaseObjects")]
        public IList<OpenTradeBaseObject> OpenTradeBaseObjects
        {
            get { return GetList<OpenTradeBaseObject>("OpenTradeBaseObjects"); }
        }

        [Aggregated]
        [Association("AccountObject-CloseTradeBaseObjects")]
        public IList<CloseTradeBaseObject> CloseTradeBaseObjects
        {
            get { return GetList<CloseTradeBaseObject>("CloseTradeBaseObjects"); }
        }

        [Aggregated]
        [Association("AccountObject-TradeExpenseObjects")]
        public IList<TradeExpenseObject> TradeExpenseObjects
        {
            get { return GetList<TradeExpenseObject>("TradeExpenseObjects"); }
        }

        [Association("AccountObject-PayoutObjects")]
        [Aggregated]
        public IList<PayoutObject> PayoutObjects
        {
            get { return GetList<PayoutObject>("PayoutObjects"); }
        }

        [Association("UserObject-AccountObjects")]
        public UserObject UserObject
        {
            get { return this._userObject; }
            // SetPropertyValue stores the value and raises the change under the given name, which
            // must match the property name for XPO to track it.
            set { base.SetPropertyValue("UserObject", ref this._userObject, value); }
        }
        private UserObject _userObject;
        
        [Association("CurrencyObject-AccountObjects")]
        public CurrencyObject CurrencyObject
        {
            get { return this._currencyObject; }
            set { base.SetPropertyValue("CurrencyObject", ref this._currencyObject, value); }
        }
        private CurrencyObject _currencyObject;

        /// <summary>
        /// True when a user whose Oid equals CurrentUserObjectId() is in DefaultAccountUserObjects;
        /// the value is evaluated through EvaluateAlias and never stored.
        /// </summary>
        [PersistentAlias("DefaultAccountUserObjects[Oid = CurrentUserObjectId()].Single() is not null")]
        public Boolean IsDefaultForCurrentUser 
        { 
            get { return Convert.ToBoolean(EvaluateAlias("IsDefaultForCurrentUser")); } 
        }
        
        /// <summary>
        /// The alias has no setter, so nothing reports a change to it; code that edits
        /// DefaultAccountUserObjects must call this so bound views read the value again.
        /// </summary>
        public void OnIsDefaultForCurrentUserChanged()
        {
            OnChanged("IsDefaultForCurrentUser");
        }

        /// <summary>
        /// Name of account. 
        /// </summary>
        [Size(64)]
        [Indexed("UserObject;GCRecord", Unique = true)]
        public string Name
        {
            // The 64-character column has a unique index over Name, UserObject and GCRecord, so
            // two users may use the same name, but one user cannot have two live accounts with the
            // same name; deleted rows get a GCRecord value and do not clash.
            get { return this._accountName; }
            set { base.SetPropertyValue("Name", ref this._accountName, value); }
        }
        private string _accountName;

        [DbType("decimal(18, 6)")]
        public decimal InitialBalance
        {
            // Stored as decimal(18, 6): up to 12 digits before the point and 6 after, so a seventh
            // decimal place cannot be kept.
            get { return this._initialBalance; }
            set { base.SetPropertyValue("InitialBalance", ref this._initialBalance, value); }
        }
        private decimal _initialBalance;

        public AccountStatusType Status
        {
            get { return this._status; }
            set { base.SetPropertyValue("Status", ref this._status, value); }
        }
        private AccountStatusType _status;

        [Size(2048)]
        public string Description
        {
            // Up to 2048 characters; AfterConstruction gives it no default, so unlike Name it
            // starts as null.
            get { return this._description; }
            set { base.SetPropertyValue("Description", ref this._description, value); }
        }
        private string _description;
    }
}
