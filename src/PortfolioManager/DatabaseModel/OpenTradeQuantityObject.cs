/*
 * Models one priced quantity lot of an open trade as an XPO persistent object. It is linked to its
 * parent OpenTradeBaseObject and owns the CloseTradeQuantityObjects that record how much of the
 * lot has been closed. Stored fields hold the lot's quantity, price, limits, stop-loss and target
 * settings. The sold totals, unsold remainders, first and last sale times, sold status and
 * effective date are persistent aliases that XPO evaluates from the close records and the parent
 * trade. Defaults are set in AfterConstruction, which XPO runs only for newly created objects, so
 * values loaded from the database are not overwritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel
{
    public class OpenTradeQuantityObject : ModelObjectBase
    {
        public OpenTradeQuantityObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Built from this object on first read and then cached; it is NonPersistent, so it is
        /// never stored in the database.
        /// </summary>
        PortfolioManager.Core.TypeSafeObjectID<OpenTradeQuantityObject> _TypeSafeOpenTradeQuantityObjectID;
        [NonPersistent]
        public PortfolioManager.Core.TypeSafeObjectID<OpenTradeQuantityObject> TypeSafeOpenTradeQuantityObjectID
        {
            get {
                if(_TypeSafeOpenTradeQuantityObjectID == null)
                {
                    _TypeSafeOpenTradeQuantityObjectID = this;
                }
                return _TypeSafeOpenTradeQuantityObjectID;
            }
        }
        #region Associations
        OpenTradeBaseObject _OpenTradeBaseObject;
        /// <summary>
        /// XPO keeps this reference and the matching collection on OpenTradeBaseObject in step
        /// through the shared association name. The parent trade also supplies the
        /// TransactionDateTime used by EffectiveDateTime.
        /// </summary>
        [DevExpress.Xpo.AssociationAttribute("OpenTradeBaseObject-OpenTradeQuantityObjects")]
        public OpenTradeBaseObject OpenTradeBaseObject
        {
            get { return _OpenTradeBaseObject; }
            set
            {
                SetPropertyValue(nameof(OpenTradeBaseObject), ref _OpenTradeBaseObject, value);
            }
        }


        /// <summary>
        /// Adjustment records use their own AdjustmentEffectiveDateTime, and every other lot takes
        /// the parent trade's TransactionDateTime. If the alias yields null, Convert.ToDateTime
        /// returns DateTime.MinValue rather than throwing.
        /// </summary>
        [DevExpress.Xpo.PersistentAliasAttribute("Iif(IsInstanceOfType(This, 'PortfolioManager.DatabaseModel.OpenTradeQuantityAdjustmentObject'), <OpenTradeQuantityAdjustmentObject>AdjustmentEffectiveDateTime, OpenTradeBaseObject.TransactionDateTime)")]
        public DateTime EffectiveDateTime
        {
            get
            {
                return Convert.ToDateTime(EvaluateAlias("EffectiveDateTime"));
            }
        }
        int _Order;
        public int Order
        {
            get
            {
                return _Order;
            }
            set
            {
                SetPropertyValue("Order", ref _Order, value);
            }
        }

        decimal _Price;
        /// <summary>
        /// Prices keep ten decimal places, finer than the six used for quantities.
        /// </summary>
        [DevExpress.Xpo.DbType("decimal(18, 10)")]
        public decimal Price
        {
            get
            {
                return _Price;
            }
            set
            {
                SetPropertyValue("Price", ref _Price, value);
            }
        }

        /// <summary>
        /// Latest close TransactionDateTime across all close records, pending ones included; it is
        /// null while no close record exists.
        /// </summary>
        [DevExpress.Xpo.PersistentAliasAttribute("Iif(CloseTradeQuantityObjects.Exists, CloseTradeQuantityObjects.Max(CloseTradeBaseObject.TransactionDateTime), null)")]
        public System.Nullable<DateTime> LastSoldDateTime
        {
            get
            {
                return (System.Nullable<DateTime>)EvaluateAlias("LastSoldDateTime");
            }
        }
        /// <summary>
        /// Earliest close time, with the same pending inclusion and null case as LastSoldDateTime.
        /// </summary>
        [DevExpress.Xpo.PersistentAliasAttribute("Iif(CloseTradeQuantityObjects.Exists, CloseTradeQuantityObjects.Min(CloseTradeBaseObject.TransactionDateTime), null)")]
        public System.Nullable<DateTime> FirstSoldDateTime
        {
            get
            {
                return (System.Nullable<DateTime>)EvaluateAlias("FirstSoldDateTime");
            }
        }
      
        /// <summary>
        /// Yields 0 while the closes, counting pending ones, do not match Quantity exactly. It
        /// yields 1 when they match and none is pending, and 2 when they match only because pending
        /// closes are counted. Example: Quantity 10 with 6 confirmed and 4 pending gives 10 = 10
        /// but 6 ≠ 10, so 2; once the 4 are confirmed it becomes 1. Over-closing, such as 11
        /// against 10, also gives 0.
        /// </summary>
        [DevExpress.Xpo.PersistentAliasAttribute("Iif(Quantity = QuantitySoldWithPendingIncluded, Iif(QuantitySoldWithPendingIncluded = QuantitySold, 1, 2), 0)")]
        public OpenTradeSoldStatus SoldStatus
        {
            get
            {
                return (OpenTradeSoldStatus)EvaluateAlias("SoldStatus");
            }
        }
        decimal _MaxSoldQuantityAllowed;
        [DevExpress.Xpo.DbType("decimal(18, 6)")]
        public decimal MaxSoldQuantityAllowed
        {
            get
            {
                return _MaxSoldQuantityAllowed;
            }
            set
            {
                SetPropertyValue("MaxSoldQuantityAllowed", ref _MaxSoldQuantityAllowed, value);
            }
        }

        decimal _MinQuantityAllowed;
        [DevExpress.Xpo.DbType("decimal(18, 6)")]
        public decimal MinQuantityAllowed
        {
            get
            {
                return _MinQuantityAllowed;
            }
            set
            {
                SetPropertyValue("MinQuantityAllowed", ref _MinQuantityAllowed, value);
            }
        }

        decimal _QuantitySoldPreviously;
        [DevExpress.Xpo.DbType("decimal(18, 6)")]
        public decimal QuantitySoldPreviously
        {
            get
            {
                return _QuantitySoldPreviously;
            }
            set
            {
                SetPropertyValue("QuantitySoldPreviously", ref _QuantitySoldPreviously, value);
            }
        }
        /// <summary>
        /// Quantities are stored with six decimal places, and every sold and unsold alias below
        /// derives from this value.
        /// </summary>
        decimal _Quantity;
        [DevExpress.Xpo.DbType("decimal(18, 6)")]
        public decimal Quantity
        {
            get
            {
                return _Quantity;
            }
            set
            {
                SetPropertyValue("Quantity", ref _Quantity, value);
            }
        }

        /// <summary>
        /// Subtracts every close, pending ones included, while QuantityUnsoldWithPendingIncluded
        /// subtracts only confirmed closes. Example: Quantity 10 with 6 confirmed and 4 pending
        /// gives 0 here and 4 there.
        /// </summary>
        [DevExpress.Xpo.PersistentAliasAttribute("Quantity - QuantitySoldWithPendingIncluded")]
        public decimal QuantityUnsold
        {
            get
            {
                return Convert.ToDecimal(EvaluateAlias(nameof(QuantityUnsold)));
            }
        }
        [DevExpress.Xpo.PersistentAliasAttribute("Quantity - QuantitySold")]
        public decimal QuantityUnsoldWithPendingIncluded
        {
            get
            {
                return Convert.ToDecimal(EvaluateAlias(nameof(QuantityUnsoldWithPendingIncluded)));
            }
        }
        /// <summary>
        /// Sums only close records whose parent close trade is not pending; a null aggregate
        /// converts to 0 through Convert.ToDecimal.
        /// </summary>
        [DevExpress.Xpo.PersistentAliasAttribute("CloseTradeQuantityObjects[CloseTradeBaseObject.IsPending = false].Sum(Quantity)")]
        public decimal QuantitySold
        {
            get
            {
                return Convert.ToDecimal(EvaluateAlias(nameof(QuantitySold)));
            }
        }
        [DevExpress.Xpo.PersistentAliasAttribute("CloseTradeQuantityObjects.Sum(Quantity)")]
        public decimal QuantitySoldWithPendingIncluded
        {
            get
            {
                return Convert.ToDecimal(EvaluateAlias(nameof(QuantitySoldWithPendingIncluded)));
            }
        }
        /// <summary>
        /// Aggregated, so XPO deletes these close records together with this lot. Every sold,
        /// unsold, status and sale-date alias above is computed from this list.
        /// </summary>
        [DevExpress.Xpo.AssociationAttribute("OpenTradeQuantityObject-CloseTradeQuantityObjects")]
        [DevExpress.Xpo.AggregatedAttribute()]
        public IList<CloseTradeQuantityObject> CloseTradeQuantityObjects
        {
            get { return GetList<CloseTradeQuantityObject>("CloseTradeQuantityObjects"); }
        }
        #endregion


        /// <summary>
        /// Runs only for newly created objects, so these zero and None defaults never replace
        /// loaded values; CurrentStopLossPrice is left null.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.Order = 0;
            this.Price = 0.00M;
            MinQuantityAllowed = 0;
            MaxSoldQuantityAllowed = 0;
            QuantitySoldPreviously = 0;
            Quantity = 0;
            InitialStopLossType = InitialStopLossOrTargetType.None;
            InitialStopLoss = 0;
            TargetType = InitialStopLossOrTargetType.None;
            Target =0 ;
        }
        InitialStopLossOrTargetType _InitialStopLossType;
        public InitialStopLossOrTargetType InitialStopLossType
        {
            get
            {
                return _InitialStopLossType;
            }
            set
            {
                SetPropertyValue(nameof(InitialStopLossType), ref _InitialStopLossType, value);
            }
        }
        decimal _InitialStopLoss;
        [DevExpress.Xpo.DbType("decimal(18, 10)")]
        public decimal InitialStopLoss
        {
            get
            {
                return _InitialStopLoss;
            }
            set
            {
                SetPropertyValue(nameof(InitialStopLoss), ref _InitialStopLoss, value);
            }
        }
        /// <summary>
        /// Nullable, unlike InitialStopLoss, so an absent current stop is stored as null rather
        /// than 0.
        /// </summary>
        decimal? _CurrentStopLossPrice;
        [DevExpress.Xpo.DbType("decimal(18, 10)")]
        public decimal? CurrentStopLossPrice
        {
            get
            {
                return _CurrentStopLossPrice;
            }
            set
            {
                SetPropertyValue(nameof(CurrentStopLossPrice), ref _CurrentStopLossPrice, value);
            }
        }
        InitialStopLossOrTargetType _TargetType;
        public InitialStopLossOrTargetType TargetType
        {
            get
            {
                return _TargetType;
            }
            set
            {
                SetPropertyValue(nameof(TargetType), ref _TargetType, value);
            }
        }
        decimal _Target;
        [DevExpress.Xpo.DbType("decimal(18, 10)")]
        public decimal Target
        {
            get
            {
                return _Target;
            }
            set
            {
                SetPropertyValue(nameof(Target), ref _Target, value);
            }
        }
    }
}
