/*
 * Defines the shared persistent base for an income entry on a stock ticker, owned by a user, with
 * ex-income and payment dates, a rate per unit and a quantity. Subclasses supply the net, total
 * and gross amounts. Payouts, reinvesting share trades and assigned quantities hang off the entry
 * as aggregated child collections. The payed-out and reinvested flags are computed from whether
 * those collections are non-empty, and callers raise their change notifications through the
 * matching On…Changed methods.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.Util.Xpo;

namespace PortfolioManager.DatabaseModel {
    public abstract class IncomeBaseObject : ModelObjectBase {
        protected IncomeBaseObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Created lazily by TypeSafeIncomeBaseObjectID and then reused.
        /// </summary>
        private TypeSafeObjectID<IncomeBaseObject> typeSafeIncomeBaseObjectId;
        private UserObject userObject;
        private StockTickerObject stockTickerObject;
        private bool isPending;
        /// <summary>
        /// Not persisted; it is set by the IsPending setter and is never cleared anywhere in this
        /// class.
        /// </summary>
        private bool hasIsPendingChanged;
        private DateTime exIncomeDate;
        private DateTime incomePaymentDate;
        private decimal ratePerUnit;
        private decimal quantity;

        [NonPersistent]
        public abstract decimal NetIncomeAmount { get; }

        [NonPersistent]
        public abstract decimal TotalIncomeAmount { get; }

        [NonPersistent]
        public abstract decimal GrossIncomeAmount { get; }

        /// <summary>
        /// XPO calls this only for newly created objects, not for ones loaded from the database, so
        /// existing rows keep their stored dates.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            // DateTime.Now is local time including the time of day, and both dates receive the
            // same moment.
            ExIncomeDate = DateTime.Now;
            IncomePaymentDate = DateTime.Now;
        }

        [NonPersistent]
        public TypeSafeObjectID<IncomeBaseObject> TypeSafeIncomeBaseObjectID {
            get {
                // ReferenceEquals tests for null without going through any equality operator the
                // ID type may define. After the first read, the same instance is returned on every
                // call.
                if (ReferenceEquals(typeSafeIncomeBaseObjectId, null)) {
                    typeSafeIncomeBaseObjectId = (TypeSafeObjectID<IncomeBaseObject>)this;
                }
                return typeSafeIncomeBaseObjectId;
            }
        }

        /// <summary>
        /// Aggregated: the children are deleted together with this entry.
        /// </summary>
        [Aggregated]
        [Association("IncomeBaseObject-AssignedIncomeQuantityObjects")]
        public IList<AssignedIncomeQuantityObject> AssignedIncomeQuantityObjects {
            get { return GetList<AssignedIncomeQuantityObject>(nameof(AssignedIncomeQuantityObjects)); }
        }

        [Aggregated]
        [Association("IncomeBaseObject-PayoutObjects")]
        public XPObservableCollection<PayoutObject> PayoutObjects {
            get { return GetCollection<PayoutObject>(nameof(PayoutObjects)); }
        }

        [Aggregated]
        [Association("IncomeBaseObject-OpenShareTradeObjects")]
        public XPObservableCollection<OpenShareTradeObject> OpenShareTradeObjects {
            get { return GetCollection<OpenShareTradeObject>(nameof(OpenShareTradeObjects)); }
        }

        [Association("UserObject-IncomeBaseObjects")]
        public UserObject UserObject {
            get { return userObject; }
            set { SetPropertyValue(nameof(UserObject), ref userObject, value); }
        }

        [Association("StockTickerObject-IncomeBaseObjects")]
        [ExplicitLoading]
        public StockTickerObject StockTickerObject {
            get { return stockTickerObject; }
            set { SetPropertyValue(nameof(StockTickerObject), ref stockTickerObject, value); }
        }

        /// <summary>
        /// IsPayedOut has no backing field, so within this class its change notification is raised
        /// only by this call.
        /// </summary>
        public void OnIsPayedOutChanged() {
            OnChanged(nameof(IsPayedOut));
        }

        /// <summary>
        /// True as soon as PayoutObjects holds at least one element: no payouts gives false, one or
        /// more gives true.
        /// </summary>
        [PersistentAlias("PayoutObjects.Exists")]
        public bool IsPayedOut {
            get { return (bool)EvaluateAlias(nameof(IsPayedOut)); }
        }

        public void OnIsReinvestedChanged() {
            OnChanged(nameof(IsReinvested));
        }

        [PersistentAlias("OpenShareTradeObjects.Exists")]
        public bool IsReinvested {
            get { return (bool)EvaluateAlias(nameof(IsReinvested)); }
        }

        [Indexed]
        public bool IsPending {
            get { return isPending; }
            set {
                // SetPropertyValue returns true only when the value actually differs. Assigning
                // the current value again therefore leaves HasIsPendingChanged untouched.
                if (SetPropertyValue(nameof(IsPending), ref isPending, value)) {
                    HasIsPendingChanged = true;
                }
            }
        }

        [NonPersistent]
        public bool HasIsPendingChanged {
            get { return hasIsPendingChanged; }
            set { SetPropertyValue(nameof(HasIsPendingChanged), ref hasIsPendingChanged, value); }
        }

        [Indexed]
        public DateTime ExIncomeDate {
            get { return exIncomeDate; }
            set { SetPropertyValue(nameof(ExIncomeDate), ref exIncomeDate, value); }
        }

        [Indexed]
        public DateTime IncomePaymentDate {
            get { return incomePaymentDate; }
            set { SetPropertyValue(nameof(IncomePaymentDate), ref incomePaymentDate, value); }
        }

        /// <summary>
        /// Precision 18 with scale 10 leaves 8 digits before the decimal point, so a rate such as
        /// 12345678.0123456789 still fits.
        /// </summary>
        [DbType("decimal(18, 10)")]
        public decimal RatePerUnit {
            get { return ratePerUnit; }
            set { SetPropertyValue(nameof(RatePerUnit), ref ratePerUnit, value); }
        }

        /// <summary>
        /// Precision 18 with scale 6 leaves 12 integer digits for the quantity.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal Quantity {
            get { return quantity; }
            set { SetPropertyValue(nameof(Quantity), ref quantity, value); }
        }
    }
}
