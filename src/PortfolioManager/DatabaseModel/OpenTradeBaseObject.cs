/*
 * Defines the shared persisted state of an opening trade as an XPO entity that every concrete
 * trade type inherits. It holds links to a user, ticker, account, brokerage formula and currency
 * conversion rate, plus owned collections of quantities, expenses, notes and income quantities.
 * Scalar setters go through SetPropertyValue, so each change raises a property-change
 * notification. Several read-only values are persistent aliases that XPO evaluates from the
 * quantity collection or the linked income object. New instances get defaults in
 * AfterConstruction, which XPO runs only when an object is created, not when it is loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using DevExpress.Xpo;

using PortfolioManager.Common;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.Util;
using PortfolioManager.Util.Xpo;

namespace PortfolioManager.DatabaseModel {
    /// <summary>
    /// Abstract, so only subclasses are instantiated, and each must report its InstrumentType. The
    /// aggregated associations below make the quantity, expense, note and income-quantity children
    /// part of this object, so deleting a trade deletes them with it.
    /// </summary>
    public abstract class OpenTradeBaseObject : ModelObjectBase, ITradeObject, INotifyPropertyChanged {
        protected OpenTradeBaseObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        [NonPersistent()]
        public abstract InstrumentType InstrumentType { get; }
        /// <summary>
        /// Built lazily from this object through an implicit conversion on first read, then cached
        /// for the object's lifetime; it is not persisted.
        /// </summary>
        private TypeSafeObjectID<OpenTradeBaseObject> _TypeSafeOpenTradeBaseObjectID;
        [NonPersistent()]
        public TypeSafeObjectID<OpenTradeBaseObject> TypeSafeOpenTradeBaseObjectID => this._TypeSafeOpenTradeBaseObjectID ?? (this._TypeSafeOpenTradeBaseObjectID = this);

        /// <summary>
        /// Fixed to Buy for every instance and never read from storage, because an opening trade is
        /// treated as a purchase regardless of PositionType.
        /// </summary>
        public TradeTransactionType TradeTransactionType { get => TradeTransactionType.Buy; }

        private PositionType _PositionType;
        [Indexed()]
        public PositionType PositionType {
            get => this._PositionType;
            set => SetPropertyValue<PositionType>(nameof(PositionType), ref this._PositionType, value);
        }
        private UserObject _UserObject;
        [Association("UserObject-OpenTradeBaseObjects")]
        public UserObject UserObject {
            get => this._UserObject;
            set => SetPropertyValue(nameof(UserObject), ref this._UserObject, value);
        }
        private TickerBaseObject _TickerBaseObject;
        [Association("TickerBaseObject-OpenTradeBaseObjects")]
        [ExplicitLoading()]
        public TickerBaseObject TickerBaseObject {
            get => this._TickerBaseObject;
            set => SetPropertyValue(nameof(TickerBaseObject), ref this._TickerBaseObject, value);
        }
        [Association("OpenTradeBaseObject-AssignedIncomeQuantityObjects"),Aggregated]
        public IList<AssignedIncomeQuantityObject> AssignedIncomeQuantityObjects => GetList<AssignedIncomeQuantityObject>(nameof(AssignedIncomeQuantityObjects));
        [Association("OpenTradeBaseObject-TradingNoteObjects"),Aggregated]
        public IList<TradingNoteObject> TradingNoteObjects => GetList<TradingNoteObject>(nameof(TradingNoteObjects));
        [Association("OpenTradeBaseObject-OpenTradeQuantityObjects"), Aggregated]
        public IList<OpenTradeQuantityObject> OpenTradeQuantityObjects => GetList<OpenTradeQuantityObject>(nameof(OpenTradeQuantityObjects));
        /// <summary>
        /// Both aliases filter the quantity list to the entry whose Order equals the list's minimum
        /// (original) or maximum (current), and Single() expects exactly one match. For example,
        /// with Orders 1, 2 and 3 the original is Order 1 and the current is Order 3; with a single
        /// entry, both return that same object.
        /// </summary>
        [PersistentAlias("OpenTradeQuantityObjects[Order=^.OpenTradeQuantityObjects.Min(Order)].Single()")]
        public OpenTradeQuantityObject OriginalOpenTradeQuantityObject => (OpenTradeQuantityObject)EvaluateAlias(nameof(OriginalOpenTradeQuantityObject));
        [PersistentAlias("OpenTradeQuantityObjects[Order=^.OpenTradeQuantityObjects.Max(Order)].Single()")]
        public OpenTradeQuantityObject CurrentOpenTradeQuantityObject => (OpenTradeQuantityObject)EvaluateAlias(nameof(CurrentOpenTradeQuantityObject));
        private bool _UpdateAccountBalance;
        [Indexed()]
        public bool UpdateAccountBalance {
            get => this._UpdateAccountBalance;
            set => SetPropertyValue(nameof(UpdateAccountBalance), ref this._UpdateAccountBalance, value);
        }
        private AccountObject _AccountObject;
        [Association("AccountObject-OpenTradeBaseObjects")]
        [ExplicitLoading()]
        public AccountObject AccountObject {
            get => this._AccountObject;
            set => SetPropertyValue(nameof(AccountObject), ref this._AccountObject, value);
        }
        private BrokerageFormulaObject _BrokerageFormulaObject;
        [Association("BrokerageFormulaObject-OpenTradeBaseObjects")]
        public BrokerageFormulaObject BrokerageFormulaObject {
            get => this._BrokerageFormulaObject;
            set => SetPropertyValue(nameof(BrokerageFormulaObject), ref this._BrokerageFormulaObject, value);
        }
        private CurrencyConversionRateObject _CurrencyConversionRateObject;
        [Aggregated()]
        [ExplicitLoading()]
        public CurrencyConversionRateObject CurrencyConversionRateObject {
            get => this._CurrencyConversionRateObject;
            // The equality check skips both the association update and the change notification
            // when the same reference is assigned again. Otherwise the old value is captured first
            // so that OnChanged can report old and new values after the helper has updated the
            // field, using the name "OpenTradeBaseObject".
            set {
                if (!EqualityComparer<CurrencyConversionRateObject>.Default.Equals(this._CurrencyConversionRateObject, value)) {
                    CurrencyConversionRateObject oldValue = this._CurrencyConversionRateObject;
                    AssociationHelper.SetAssociation<CurrencyConversionRateObject, OpenTradeBaseObject>(this, ref this._CurrencyConversionRateObject, nameof(OpenTradeBaseObject), value);
                    OnChanged(nameof(CurrencyConversionRateObject), oldValue, value);
                }
            }
        }
        [Association("OpenTradeBaseObject-TradeExpenseObjects"),Aggregated()]
        [ExplicitLoading()]
        public IList<TradeExpenseObject> TradeExpenseObjects => GetList<TradeExpenseObject>(nameof(TradeExpenseObjects));
        [Association("TradeGroupObjects-OpenTradeBaseObjects")]
        public XPObservableCollection<TradeGroupObject> TradeGroupObjects => GetCollection<TradeGroupObject>(nameof(TradeGroupObjects));
        /// <summary>
        /// True when this object, viewed as an OpenShareTradeObject, has a linked IncomeBaseObject.
        /// When that link is null the result is false.
        /// </summary>
        [PersistentAlias("not(<OpenShareTradeObject>IncomeBaseObject is null)")]
        public bool IsIncomeReinvestment => (bool)EvaluateAlias(nameof(IsIncomeReinvestment));
        /// <summary>
        /// Reads the linked income's IsPending only when IsIncomeReinvestment is true, so trades
        /// with no linked income always yield false instead of dereferencing a missing object.
        /// </summary>
        [PersistentAlias("Iif(IsIncomeReinvestment, <OpenShareTradeObject>IncomeBaseObject.IsPending, false)")]
        public bool IsIncomePending => (bool)EvaluateAlias(nameof(IsIncomePending));
        private bool _IsPending;
        [Indexed()]
        public bool IsPending {
            get => this._IsPending;
            set => SetPropertyValue(nameof(IsPending), ref this._IsPending, value);
        }
        private DateTime _TransactionDateTime;
        [Indexed()]
        public DateTime TransactionDateTime {
            get => this._TransactionDateTime;
            set => SetPropertyValue(nameof(TransactionDateTime), ref this._TransactionDateTime, value);
        }
        /// <summary>
        /// The base call must run first. The trade then starts as not pending, with its transaction
        /// time set to the local clock at creation rather than UTC.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            this.IsPending = false;
            this.TransactionDateTime = DateTime.Now;
        }
    }
}
