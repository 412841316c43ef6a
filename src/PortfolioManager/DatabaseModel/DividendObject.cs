/*
 * Stores one dividend income record in the XPO database. Three tax amounts are persisted as
 * decimals. The total, gross and net amounts are computed on each read from the rate per unit, the
 * quantity and those tax amounts, so they cannot drift from their inputs. A non-persistent typed
 * ID is built from the object on first access and then cached.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel
{
    public class DividendObject : IncomeBaseObject
    {
        public DividendObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        private TypeSafeObjectID<DividendObject> _TypeSafeDividendObjectID;

        [NonPersistent]
        public TypeSafeObjectID<DividendObject> TypeSafeDividendObjectID
        {
            get
            {
                // The cast to object turns this into a plain reference test, so any == operator
                // that TypeSafeObjectID defines is bypassed. The ID is created from this object
                // once and reused on later reads.
                if ((object) _TypeSafeDividendObjectID == null)
                {
                    _TypeSafeDividendObjectID = this;
                }

                return _TypeSafeDividendObjectID;
            }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// TaxCredit is stored but is not read by any of the computed amounts below.
        /// </summary>
        private decimal _TaxCredit;

        /// <summary>
        ///     Steuergutschrift
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal TaxCredit
        {
            get { return _TaxCredit; }
            // SetPropertyValue assigns the field and raises XPO's change notification so the unit
            // of work records the edit. The column keeps up to 18 digits, 6 of them after the
            // decimal point.
            set { SetPropertyValue(@"TaxCredit", ref _TaxCredit, value); }
        }

        private decimal _TaxDeducted;

        /// <summary>
        ///     Steuerabzug
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal TaxDeducted
        {
            get { return _TaxDeducted; }
            set { SetPropertyValue(@"TaxDeducted", ref _TaxDeducted, value); }
        }

        /// <summary>
        /// Both this value and TaxDeducted are subtracted from the total to give the net amount.
        /// For example, RatePerUnit 0.50 × Quantity 200 gives a total and gross of 100; with 15
        /// foreign and 20 domestic tax deducted, the net is 65.
        /// </summary>
        private decimal _ForeignTaxDeducted;

        /// <summary>
        ///     Ausländischer Steuerabzug
        /// </summary>
        [DbType("decimal(18, 6)")]
        public decimal ForeignTaxDeducted
        {
            get { return _ForeignTaxDeducted; }
            set { SetPropertyValue(@"ForeignTaxDeducted", ref _ForeignTaxDeducted, value); }
        }

        /// <inheritdoc />
        [FieldLabel(nameof(TotalIncomeAmount))]
        [FieldLabel(nameof(TaxDeducted))]
        [FieldLabel(nameof(ForeignTaxDeducted))]
        public override decimal NetIncomeAmount => TotalIncomeAmount - ForeignTaxDeducted - TaxDeducted;

        /// <inheritdoc />
        [FieldLabel(nameof(RatePerUnit))]
        [FieldLabel(nameof(Quantity))]
        public override decimal TotalIncomeAmount => RatePerUnit * Quantity;

        /// <inheritdoc />
        [FieldLabel(nameof(TotalIncomeAmount))]
        public override decimal GrossIncomeAmount => TotalIncomeAmount;
    }
}
