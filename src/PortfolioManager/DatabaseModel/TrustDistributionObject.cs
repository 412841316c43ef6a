/*
 * Models a trust distribution as a DevExpress XPO persistent record: a set of stored decimal
 * amounts plus three read-only totals. Each stored amount is a private field behind a property
 * whose setter goes through XPO's SetPropertyValue, so the owning unit of work learns of the
 * change. The totals are recomputed on every read. TotalIncomeAmount is built from the inherited
 * Quantity and RatePerUnit, and NetIncomeAmount and GrossIncomeAmount both start from it. A typed
 * identifier is made lazily from the object itself and then cached.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel
{
    public class TrustDistributionObject : IncomeBaseObject
    {
        /// <summary>
        /// The unit of work is passed straight to the base class; this class adds no setup of its
        /// own, so every amount starts at zero.
        /// </summary>
        public TrustDistributionObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Cache for the typed identifier; it stays null until the property below is first read.
        /// </summary>
        private TypeSafeObjectID<TrustDistributionObject> _TypeSafeTrustDistributionObjectID;
        /// <summary>
        /// NonPersistent keeps XPO from mapping this property to a column, so the identifier exists
        /// only in memory for the life of the object.
        /// </summary>
        [NonPersistent]
        public TypeSafeObjectID<TrustDistributionObject> TypeSafeTrustDistributionObjectID
        {
            get
            {
                // Builds the identifier on first access by converting this object, then reuses the
                // same instance on later reads instead of converting again.
                if (_TypeSafeTrustDistributionObjectID == null)
                    _TypeSafeTrustDistributionObjectID = this;
                return _TypeSafeTrustDistributionObjectID;
            }
        }

        private decimal _FrankedAmount;
        /// <summary>
        /// Every amount column uses decimal(18, 6), which allows 18 digits in total with 6 after
        /// the point. A value such as 0.123456 is therefore kept exactly, while a seventh decimal
        /// place does not fit the column.
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal FrankedAmount
        {
            get
            {
                return _FrankedAmount;
            }
            set
            {
                // Routing the assignment through SetPropertyValue, rather than writing the field
                // directly, lets XPO raise change notification and track the object as modified.
                // Each setter below follows the same pattern.
                SetPropertyValue(nameof(FrankedAmount), ref _FrankedAmount, value);
            }
        }

        private decimal _UnfrankedAmount;
        [DbType("decimal(18, 6)")]
        public decimal UnfrankedAmount
        {
            get
            {
                return _UnfrankedAmount;
            }
            set
            {
                SetPropertyValue(nameof(UnfrankedAmount), ref _UnfrankedAmount, value);
            }
        }

        private decimal _InterestPaymentAmount;
        [DbType("decimal(18, 6)")]
        public decimal InterestPaymentAmount
        {
            get
            {
                return _InterestPaymentAmount;
            }
            set
            {
                SetPropertyValue(nameof(InterestPaymentAmount), ref _InterestPaymentAmount, value);
            }
        }

        private decimal _TaxDeferredIncome;
        [DbType("decimal(18, 6)")]
        public decimal TaxDeferredIncome
        {
            get
            {
                return _TaxDeferredIncome;
            }
            set
            {
                SetPropertyValue(nameof(TaxDeferredIncome), ref _TaxDeferredIncome, value);
            }
        }

        /// <summary>
        /// AmitCostBaseIncrease and AmitCostBaseDecrease are two separate stored amounts; nothing
        /// in this class nets one against the other.
        /// </summary>
        private decimal _AmitCostBaseIncrease;
        [DbType("decimal(18, 6)")]
        public decimal AmitCostBaseIncrease
        {
            get
            {
                return _AmitCostBaseIncrease;
            }
            set
            {
                SetPropertyValue(nameof(AmitCostBaseIncrease), ref _AmitCostBaseIncrease, value);
            }
        }

        private decimal _AmitCostBaseDecrease;
        [DbType("decimal(18, 6)")]
        public decimal AmitCostBaseDecrease
        {
            get
            {
                return _AmitCostBaseDecrease;
            }
            set
            {
                SetPropertyValue(nameof(AmitCostBaseDecrease), ref _AmitCostBaseDecrease, value);
            }

        }

        private decimal _ForeignSourceIncome;
        [DbType("decimal(18, 6)")]
        public decimal ForeignSourceIncome
        {
            get
            {
                return _ForeignSourceIncome;
            }
            set
            {
                SetPropertyValue(nameof(ForeignSourceIncome), ref _ForeignSourceIncome, value);
            }
        }

        private decimal _DiscountedCapitalGains;
        [DbType("decimal(18, 6)")]
        public decimal DiscountedCapitalGains
        {
            get
            {
                return _DiscountedCapitalGains;
            }
            set
            {
                SetPropertyValue(nameof(DiscountedCapitalGains), ref _DiscountedCapitalGains, value);
            }
        }

        private decimal _NonDiscountedCapitalGains;
        [DbType("decimal(18, 6)")]
        public decimal NonDiscountedCapitalGains
        {
            get
            {
                return _NonDiscountedCapitalGains;
            }
            set
            {
                SetPropertyValue(nameof(NonDiscountedCapitalGains), ref _NonDiscountedCapitalGains, value);
            }
        }

        private decimal _CgtConcession;
        [DbType("decimal(18, 6)")]
        public decimal CgtConcession
        {
            get
            {
                return _CgtConcession;
            }
            set
            {
                SetPropertyValue(nameof(CgtConcession), ref _CgtConcession, value);
            }
        }

        private decimal _NonAssessable;
        [DbType("decimal(18, 6)")]
        public decimal NonAssessable
        {
            get
            {
                return _NonAssessable;
            }
            set
            {
                SetPropertyValue(nameof(NonAssessable), ref _NonAssessable, value);
            }
        }

        /// <summary>
        /// ResidentWithholdingTax and NonResidentWithholdingTax are the only stored amounts that
        /// NetIncomeAmount subtracts.
        /// </summary>
        private decimal _ResidentWithholdingTax;
        [DbType("decimal(18, 6)")]
        public decimal ResidentWithholdingTax
        {
            get
            {
                return _ResidentWithholdingTax;
            }
            set
            {
                SetPropertyValue(nameof(ResidentWithholdingTax), ref _ResidentWithholdingTax, value);
            }
        }

        private decimal _NonResidentWithholdingTax;
        [DbType("decimal(18, 6)")]
        public decimal NonResidentWithholdingTax
        {
            get
            {
                return _NonResidentWithholdingTax;
            }
            set
            {
                SetPropertyValue(nameof(NonResidentWithholdingTax), ref _NonResidentWithholdingTax, value);
            }
        }

        /// <summary>
        /// FrankingCreditAmount is the only stored amount that GrossIncomeAmount adds; the other
        /// amounts are stored but feed none of the totals here.
        /// </summary>
        private decimal _FrankingCreditAmount;
        [DbType("decimal(18, 6)")]
        public decimal FrankingCreditAmount
        {
            get
            {
                return _FrankingCreditAmount;
            }
            set
            {
                SetPropertyValue(nameof(FrankingCreditAmount), ref _FrankingCreditAmount, value);
            }
        }

        private decimal _OtherNetFSI;
        [DbType("decimal(18, 6)")]
        public decimal OtherNetFSI
        {
            get
            {
                return _OtherNetFSI;
            }
            set
            {
                SetPropertyValue(nameof(OtherNetFSI), ref _OtherNetFSI, value);
            }
        }

        /// <summary>
        /// Subtracts both withholding amounts from the total. For example, with Quantity 1000 and
        /// RatePerUnit 0.05 the total is 50, and withholding of 5 and 2 gives a net of 43. The
        /// labels name exactly the members this expression reads.
        /// </summary>
        [FieldLabel("TotalIncomeAmount")]
        [FieldLabel("NonResidentWithholdingTax")]
        [FieldLabel("ResidentWithholdingTax")]
        public override decimal NetIncomeAmount => TotalIncomeAmount - ResidentWithholdingTax - NonResidentWithholdingTax;

        /// <summary>
        /// Has no backing field, so any change to Quantity or RatePerUnit shows up in this value
        /// and in both totals that depend on it on their next read.
        /// </summary>
        [FieldLabel("RatePerUnit")]
        [FieldLabel("Quantity")]
        public override decimal TotalIncomeAmount => Quantity * RatePerUnit;

        /// <summary>
        /// Adds the franking credit to the total. In the example above, a credit of 3 gives 50 + 3
        /// = 53. Withholding is not deducted here, so this value is never lower than
        /// NetIncomeAmount while both withholding amounts are non-negative.
        /// </summary>
        [FieldLabel("FrankingCreditAmount")]
        [FieldLabel("TotalIncomeAmount")]
        public override decimal GrossIncomeAmount => TotalIncomeAmount + FrankingCreditAmount;
    }
}
