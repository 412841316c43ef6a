/*
 * Records one adjustment step in an open trade's quantity history, extending the base quantity
 * record with the details of the change. It stores when the adjustment takes effect, a fractional
 * quantity and how quantities are rounded, an adjustment type and percentage, and a cost-basis
 * adjustment given as a type with either a per-unit amount or a percentage, plus free-text notes.
 * Every setter raises change notification through SetPropertyValue. New instances default to
 * rounding down.
 */
using System;

using DevExpress.Xpo;

using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel {
    public class OpenTradeQuantityAdjustmentObject : OpenTradeQuantityObject {
        public OpenTradeQuantityAdjustmentObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Created lazily from this object on first read and cached; it is not stored in the
        /// database.
        /// </summary>
        private TypeSafeObjectID<OpenTradeQuantityAdjustmentObject> _TypeSafeOpenTradeQuantityAdjustmentObjectID;
        [NonPersistent()]
        public TypeSafeObjectID<OpenTradeQuantityAdjustmentObject> TypeSafeOpenTradeQuantityAdjustmentObjectID => this._TypeSafeOpenTradeQuantityAdjustmentObjectID ?? (this._TypeSafeOpenTradeQuantityAdjustmentObjectID = this);
        private DateTime _AdjustmentEffectiveDateTime;
        public DateTime AdjustmentEffectiveDateTime {
            get => this._AdjustmentEffectiveDateTime;
            set => SetPropertyValue<DateTime>(nameof(AdjustmentEffectiveDateTime), ref this._AdjustmentEffectiveDateTime, value);
        }
        private decimal _FractionalQuantity;
        /// <summary>
        /// Precision 18 with scale 18 leaves no integer digits, so the stored value must lie
        /// strictly between -1 and 1. For example, 0.375 fits, but 1.25 does not.
        /// </summary>
        [DbType("decimal(18, 18)")]
        public decimal FractionalQuantity {
            get => this._FractionalQuantity;
            set => SetPropertyValue(nameof(FractionalQuantity), ref this._FractionalQuantity, value);
        }
        private RoundingType _QuantityRoundingType;
        public RoundingType QuantityRoundingType {
            get => this._QuantityRoundingType;
            set => SetPropertyValue<RoundingType>(nameof(QuantityRoundingType), ref this._QuantityRoundingType, value);
        }
        /// <summary>
        /// The base constructor logic runs first. Rounding then defaults to Down for new objects
        /// only, because XPO does not call this method for loaded records.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            this.QuantityRoundingType = RoundingType.Down;
        }
        private QuantityAdjustmentType _QuantityAdjustmentType;
        public QuantityAdjustmentType QuantityAdjustmentType {
            get => this._QuantityAdjustmentType;
            set => SetPropertyValue<QuantityAdjustmentType>(nameof(QuantityAdjustmentType), ref this._QuantityAdjustmentType, value);
        }
        private decimal _QuantityAdjustmentPercentage;
        /// <summary>
        /// Scale 12 of precision 18 leaves six integer digits, so values up to 999999.999999999999
        /// fit.
        /// </summary>
        [DbType("decimal(18, 12)")]
        public decimal QuantityAdjustmentPercentage {
            get => this._QuantityAdjustmentPercentage;
            set => SetPropertyValue(nameof(QuantityAdjustmentPercentage), ref this._QuantityAdjustmentPercentage, value);
        }
        private CostBasisAdjustmentType _CostBasisAdjustmentType;
        public CostBasisAdjustmentType CostBasisAdjustmentType {
            get => this._CostBasisAdjustmentType;
            set => SetPropertyValue<CostBasisAdjustmentType>(nameof(CostBasisAdjustmentType), ref this._CostBasisAdjustmentType, value);
        }
        private decimal _CostBasisAdjustmentAmountPerUnit;
        /// <summary>
        /// Twelve integer digits and six decimal places, so a per-unit amount such as 0.1234567
        /// cannot be stored with its seventh decimal.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal CostBasisAdjustmentAmountPerUnit {
            get => this._CostBasisAdjustmentAmountPerUnit;
            set => SetPropertyValue(nameof(CostBasisAdjustmentAmountPerUnit), ref this._CostBasisAdjustmentAmountPerUnit, value);
        }
        private decimal _CostBasisAdjustmentPercentage;
        /// <summary>
        /// Scale 12 of precision 18 leaves six integer digits for the cost-basis percentage.
        /// </summary>
        [DbType("decimal(18, 12)")]
        public decimal CostBasisAdjustmentPercentage {
            get => this._CostBasisAdjustmentPercentage;
            set => SetPropertyValue(nameof(CostBasisAdjustmentPercentage), ref this._CostBasisAdjustmentPercentage, value);
        }
        private string _Description;
        /// <summary>
        /// The column is capped at 2048 characters.
        /// </summary>
        [Size(2048)]
        public string Description {
            get => this._Description;
            set => SetPropertyValue(nameof(Description), ref this._Description, value);
        }
    }
}
