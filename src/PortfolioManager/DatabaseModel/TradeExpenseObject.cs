/*
 * Stores one expense of a trade as an XPO object that is owned by a user and linked through
 * associations to an opening trade, a closing trade, or both, with TradeExpenseOwnerType choosing
 * which of the two TradeObject returns. Optional account, currency and date overrides each sit
 * beside an Is...Different flag, and this class stores the flag and the value without tying one to
 * the other. Two aggregated conversion-rate objects, each with availability flags, hold the rates
 * toward the trade currency and the account currency. Every setter goes through XPO change
 * tracking, so edits are recorded in the owning UnitOfWork until it is committed.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.DatabaseModel.Util;
using PortfolioManager.DatabaseModel.Validator;
using System;
using System.Collections.Generic;
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel {
    /// <summary>
    /// Represents an expense of a trade.
    /// </summary>
    public class TradeExpenseObject : ModelObjectBase {
        /// <summary>
        /// Passing the unit of work to the base class attaches the new object to that session,
        /// which tracks and saves its changes.
        /// </summary>
        public TradeExpenseObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<TradeExpenseObject> _TypeSafeTradeExpenseObjectID;
        /// <summary>
        /// This value is not stored as a column; on first read ??= builds the typed id from this
        /// object through an implicit conversion, and later reads return that same cached instance.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<TradeExpenseObject> TypeSafeTradeExpenseObjectID => _TypeSafeTradeExpenseObjectID ??= this;

        /// <summary>
        /// The User who owns this object.
        /// </summary>
        [Association("UserObject-TradeExpenseObjects")]
        public UserObject UserObject {
            get { return _UserObject; }
            // SetPropertyValue assigns the field and raises XPO's change notification only when
            // the value actually differs; the string passed must match the property name for
            // tracking to work.
            set { SetPropertyValue("UserObject", ref _UserObject, value); }
        }
        private UserObject _UserObject;

        /// <summary>
        /// XPO pairs this reference with the collection on OpenTradeBaseObject that carries the
        /// same association name, so both ends must keep the name unchanged.
        /// </summary>
        [Association("OpenTradeBaseObject-TradeExpenseObjects")]
        public OpenTradeBaseObject OpenTradeBaseObject {
            get { return _OpenTradeBaseObject; }
            set { SetPropertyValue("OpenTradeBaseObject", ref _OpenTradeBaseObject, value); }
        }
        private OpenTradeBaseObject _OpenTradeBaseObject;

        [Association("CloseTradeBaseObject-TradeExpenseObjects")]
        public CloseTradeBaseObject CloseTradeBaseObject {
            get { return _CloseTradeBaseObject; }
            set { SetPropertyValue("CloseTradeBaseObject", ref _CloseTradeBaseObject, value); }
        }
        private CloseTradeBaseObject _CloseTradeBaseObject;

        public TradeExpenseOwnerType TradeExpenseOwnerType {
            get { return _TradeExpenseOwnerType; }
            set { SetPropertyValue(nameof(TradeExpenseOwnerType), ref _TradeExpenseOwnerType, value); }
        }
        private TradeExpenseOwnerType _TradeExpenseOwnerType;

        /// <summary>
        /// Any owner type other than OpenTrade falls to the closing trade: with OpenTrade this
        /// returns OpenTradeBaseObject, with every other value it returns CloseTradeBaseObject,
        /// even when that is null. The cast gives both branches the common type ITradeObject.
        /// </summary>
        public ITradeObject TradeObject => ((TradeExpenseOwnerType == TradeExpenseOwnerType.OpenTrade) ? (ITradeObject)OpenTradeBaseObject : CloseTradeBaseObject);

        /// <summary>
        /// The database column holds at most 64 characters.
        /// </summary>
        [Size(64)]
        public string Name {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }
        private string _Name;

        public TradeExpenseType TradeExpenseType {
            get { return _TradeExpenseType; }
            set { SetPropertyValue(nameof(TradeExpenseType), ref _TradeExpenseType, value); }
        }
        private TradeExpenseType _TradeExpenseType;

        public bool IsTransactionDateTimeDifferent {
            get { return _IsTransactionDateTimeDifferent; }
            set { SetPropertyValue(nameof(IsTransactionDateTimeDifferent), ref _IsTransactionDateTimeDifferent, value); }
        }
        private bool _IsTransactionDateTimeDifferent;

        public DateTime TransactionDateTime {
            get { return _TransactionDateTime; }
            set { SetPropertyValue("TransactionDateTime", ref _TransactionDateTime, value); }
        }
        private DateTime _TransactionDateTime;

        public bool IsAccountDifferent {
            get => _IsAccountDifferent;
            set => SetPropertyValue(nameof(IsAccountDifferent), ref _IsAccountDifferent, value);
        }
        private bool _IsAccountDifferent;

        [Association("AccountObject-TradeExpenseObjects")]
        public AccountObject AccountObject {
            get { return _AccountObject; }
            set { SetPropertyValue("AccountObject", ref _AccountObject, value); }
        }
        private AccountObject _AccountObject;

        public bool IsCurrencyDifferent {
            get { return _IsCurrencyDifferent; }
            set { SetPropertyValue(nameof(IsCurrencyDifferent), ref _IsCurrencyDifferent, value); }
        }
        private bool _IsCurrencyDifferent;

        [Association("CurrencyObject-TradeExpenseObjects")]
        public CurrencyObject CurrencyObject {
            get { return _CurrencyObject; }
            set { SetPropertyValue("CurrencyObject", ref _CurrencyObject, value); }
        }
        private CurrencyObject _CurrencyObject;

        /// <summary>
        /// The column allows 18 digits, 6 of them after the decimal point, so a value such as
        /// 123456789012.123456 is the widest that fits.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal Amount {
            get { return _Amount; }
            set { SetPropertyValue("Amount", ref _Amount, value); }
        }
        private decimal _Amount;

        #region Currency Conversion Rates
        public bool IsToTradeCurrencyCurrencyConversionRateAvailable {
            get { return _IsToTradeCurrencyCurrencyConversionRateAvailable; }
            set { SetPropertyValue(nameof(IsToTradeCurrencyCurrencyConversionRateAvailable), ref _IsToTradeCurrencyCurrencyConversionRateAvailable, value); }
        }
        private bool _IsToTradeCurrencyCurrencyConversionRateAvailable;

        /// <summary>
        /// Aggregated makes XPO treat the rate object as part of this expense, so it is saved and
        /// deleted together with it.
        /// </summary>
        [Aggregated]
        public CurrencyConversionRateObject ToTradeCurrencyCurrencyConversionRateObject {
            get { return _ToTradeCurrencyCurrencyConversionRateObject; }
            set {
                // Assigning the same instance again skips both the association update and the
                // change event.
                if(!EqualityComparer<CurrencyConversionRateObject>.Default.Equals(_ToTradeCurrencyCurrencyConversionRateObject, value)) {
                    // The old value is captured first because SetAssociation overwrites the field
                    // through ref, and OnChanged needs both the old and the new value.
                    var oldValue = _ToTradeCurrencyCurrencyConversionRateObject;
                    // The name of the back-reference property on CurrencyConversionRateObject is
                    // passed so that the helper can link the rate object back to this expense.
                    AssociationHelper.SetAssociation(this, ref _ToTradeCurrencyCurrencyConversionRateObject, nameof(CurrencyConversionRateObject.ToTradeCurrencyTradeExpenseObject), value);
                    OnChanged(nameof(ToTradeCurrencyCurrencyConversionRateObject), oldValue, value);
                }
            }
        }

        private CurrencyConversionRateObject _ToTradeCurrencyCurrencyConversionRateObject;

        public bool IsToAccountCurrencyCurrencyConversionRateAvailable {
            get { return _IsToAccountCurrencyCurrencyConversionRateAvailable; }
            set { SetPropertyValue(nameof(IsToAccountCurrencyCurrencyConversionRateAvailable), ref _IsToAccountCurrencyCurrencyConversionRateAvailable, value); }
        }
        private bool _IsToAccountCurrencyCurrencyConversionRateAvailable;

        public bool IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate {
            get { return _IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate; }
            set { SetPropertyValue(nameof(IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate), ref _IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate, value); }
        }
        private bool _IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate;

        [Aggregated]
        public CurrencyConversionRateObject ToAccountCurrencyCurrencyConversionRateObject {
            get { return _ToAccountCurrencyCurrencyConversionRateObject; }
            set {
                // This follows the same pattern as the trade-currency setter, but it uses the
                // ToAccountCurrencyTradeExpenseObject back-reference.
                if(!EqualityComparer<CurrencyConversionRateObject>.Default.Equals(_ToAccountCurrencyCurrencyConversionRateObject, value)) {
                    var oldValue = _ToAccountCurrencyCurrencyConversionRateObject;
                    AssociationHelper.SetAssociation(this, ref _ToAccountCurrencyCurrencyConversionRateObject, nameof(CurrencyConversionRateObject.ToAccountCurrencyTradeExpenseObject), value);
                    OnChanged(nameof(ToAccountCurrencyCurrencyConversionRateObject), oldValue, value);
                }
            }
        }
        private CurrencyConversionRateObject _ToAccountCurrencyCurrencyConversionRateObject;
        #endregion Currency Conversion Rates

        /// <summary>
        /// A database index on this flag supports queries that filter expenses by pending state.
        /// </summary>
        [Indexed]
        public bool IsPending {
            get { return _IsPending; }
            set { SetPropertyValue(nameof(IsPending), ref _IsPending, value); }
        }
        private bool _IsPending;

        /// <summary>
        /// This flag is indexed for the same reason, so queries can select the expenses that affect
        /// account balances.
        /// </summary>
        [Indexed]
        public bool UpdateAccountBalance {
            get { return _UpdateAccountBalance; }
            set { SetPropertyValue(nameof(UpdateAccountBalance), ref _UpdateAccountBalance, value); }
        }
        private bool _UpdateAccountBalance;
    }
}
