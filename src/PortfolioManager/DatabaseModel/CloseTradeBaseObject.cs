/*
 * Stores the persistent base for trades that close a position. Each close trade links to a user, a
 * ticker and an account, and holds a price, a transaction time and two flags. It owns its notes,
 * its expenses, an optional conversion rate and the quantity rows that tie it to opening trades.
 * Subclasses supply only the instrument type. XPO computes two values from the quantity rows
 * instead of storing them: the opening trade behind the lowest-Oid open quantity row, and a
 * quantity total over rows whose opening trade is settled.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.DatabaseModel.TradingNote;

namespace PortfolioManager.DatabaseModel
{
    public abstract class CloseTradeBaseObject : ModelObjectBase, ITradeObject
    {
        protected CloseTradeBaseObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Not stored, so each subclass fixes this in code and database criteria cannot filter on
        /// it.
        /// </summary>
        [NonPersistent]
        public abstract InstrumentType InstrumentType { get; }

        /// <summary>
        /// XPO runs this only for newly created objects, not ones loaded from the database. These
        /// defaults therefore never overwrite stored values: not pending, zero price, and the local
        /// clock time as the transaction time.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            IsPending = false;
            Price = 0m;
            TransactionDateTime = DateTime.Now;
        }

        /// <summary>
        /// Filled on the first read by converting this object, then reused for every later read.
        /// </summary>
        private TypeSafeObjectID<CloseTradeBaseObject> _TypeSafeCloseTradeBaseObjectID;
        [NonPersistent]
        public TypeSafeObjectID<CloseTradeBaseObject> TypeSafeCloseTradeBaseObjectID
        {
            get
            {
                if (_TypeSafeCloseTradeBaseObjectID == null)
                {
                    _TypeSafeCloseTradeBaseObjectID = this;
                }

                return _TypeSafeCloseTradeBaseObjectID;
            }
        }

        /// <summary>
        /// Fixed and not stored: every close trade reports itself as a sell, whatever its
        /// instrument type.
        /// </summary>
        public TradeTransactionType TradeTransactionType => TradeTransactionType.Sell;

        [Association("UserObject-CloseTradeBaseObjects")]
        public UserObject UserObject
        {
            get => _UserObject;
            set => SetPropertyValue(nameof(UserObject), ref _UserObject, value);
        }
        private UserObject _UserObject;

        [ExplicitLoading]
        [Association("TickerBaseObject-CloseTradeBaseObjects")]
        public TickerBaseObject TickerBaseObject
        {
            get => _TickerBaseObject;
            set => SetPropertyValue(nameof(TickerBaseObject), ref _TickerBaseObject, value);
        }
        private TickerBaseObject _TickerBaseObject;

        [ExplicitLoading]
        [Association("AccountObject-CloseTradeBaseObjects")]
        public AccountObject AccountObject
        {
            get => _AccountObject;
            set => SetPropertyValue(nameof(AccountObject), ref _AccountObject, value);
        }
        private AccountObject _AccountObject;

        /// <summary>
        /// Finds the quantity row whose open quantity row has the smallest Oid and returns that
        /// row's opening trade. For example, rows pointing to open quantity Oids 12 and 7 yield the
        /// trade behind Oid 7.
        /// </summary>
        [PersistentAlias("CloseTradeQuantityObjects[OpenTradeQuantityObject.Oid = ^.CloseTradeQuantityObjects.Min(OpenTradeQuantityObject.Oid)].Single(OpenTradeQuantityObject.OpenTradeBaseObject)")]
        public OpenTradeBaseObject FirstOpenTradeBaseObject => (OpenTradeBaseObject) EvaluateAlias(nameof(FirstOpenTradeBaseObject));

        [Aggregated, ExplicitLoading]
        public CurrencyConversionRateObject CurrencyConversionRateObject
        {
            get => _CurrencyConversionRateObject;
            // Returning early on an equal value skips a redundant association update and change
            // event. Otherwise AssociationHelper sets the field, using the name
            // CloseTradeBaseObject, and OnChanged reports the old and new values.
            set
            {
                if (EqualityComparer<CurrencyConversionRateObject>.Default.Equals(_CurrencyConversionRateObject, value))
                    return;
                var oldValue = _CurrencyConversionRateObject;
                AssociationHelper.SetAssociation(this, ref _CurrencyConversionRateObject, nameof(CloseTradeBaseObject), value);
                OnChanged(nameof(CurrencyConversionRateObject), oldValue, value);
            }
        }
        private CurrencyConversionRateObject _CurrencyConversionRateObject;

        /// <summary>
        /// Aggregated collections are deleted together with this trade.
        /// </summary>
        [Association("CloseTradeBaseObject-TradingNoteObjects"), Aggregated]
        public IList<TradingNote.TradingNoteObject> TradingNoteObjects => GetList<TradingNote.TradingNoteObject>(nameof(TradingNoteObjects));

        [Association("CloseTradeBaseObject-TradeExpenseObjects"), Aggregated, ExplicitLoading]
        public IList<TradeExpenseObject> TradeExpenseObjects => GetList<TradeExpenseObject>(nameof(TradeExpenseObjects));

        [Association("CloseTradeBaseObject-CloseTradeQuantityObjects"), Aggregated, ExplicitLoading]
        public IList<CloseTradeQuantityObject> CloseTradeQuantityObjects => GetList<CloseTradeQuantityObject>(nameof(CloseTradeQuantityObjects));

        /// <summary>
        /// Indexed like IsPending and TransactionDateTime, so queries that filter on these columns
        /// can use the index.
        /// </summary>
        [Indexed]
        public bool UpdateAccountBalance
        {
            get => _UpdateAccountBalance;
            set => SetPropertyValue(nameof(UpdateAccountBalance), ref _UpdateAccountBalance, value);
        }
        private bool _UpdateAccountBalance;

        [Indexed]
        public bool IsPending
        {
            get => _IsPending;
            set => SetPropertyValue(nameof(IsPending), ref _IsPending, value);
        }
        private bool _IsPending;

        /// <summary>
        /// The column holds up to 18 digits, 10 of them after the decimal point.
        /// </summary>
        [DbType("decimal(18, 10)")]
        public decimal Price
        {
            get => _Price;
            set => SetPropertyValue(nameof(Price), ref _Price, value);
        }
        private decimal _Price;

        /// <summary>
        /// Sums Quantity only over rows whose opening trade is neither pending nor income-pending.
        /// With a 5 from a settled trade and a 3 from a pending one, the result is 5.
        /// Convert.ToDecimal turns a null evaluation result into 0.
        /// </summary>
        [PersistentAlias("CloseTradeQuantityObjects[OpenTradeQuantityObject.OpenTradeBaseObject.IsPending = false AND OpenTradeQuantityObject.OpenTradeBaseObject.IsIncomePending = false].Sum(Quantity)")]
        public decimal QuantityWithPendingExcluded => Convert.ToDecimal(EvaluateAlias(nameof(QuantityWithPendingExcluded)));

        [Indexed]
        public DateTime TransactionDateTime
        {
            get => _TransactionDateTime;
            set => SetPropertyValue(nameof(TransactionDateTime), ref _TransactionDateTime, value);
        }
        private DateTime _TransactionDateTime;
    }
}
