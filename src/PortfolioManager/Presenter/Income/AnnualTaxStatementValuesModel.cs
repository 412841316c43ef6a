/*
 * Holds fifteen decimal amounts from an annual tax statement as a bindable object for the income
 * presenter layer. Each property reads its private backing field and writes through SetProperty,
 * inherited from SimpleBindableObject, passing the field by reference, the new value and a lambda
 * that names the property itself. No property depends on another, so they can be set in any order.
 * Nothing is checked or computed here: any decimal, including a negative one, is stored as given.
 */
using PortfolioManager.Util.Binding;

namespace PortfolioManager.Presenter.Income
{
    /// <summary>
    /// Every amount starts at 0m, the decimal default, until its setter is called, so an unset
    /// amount reads as zero rather than as missing.
    /// </summary>
    public class AnnualTaxStatementValuesModel : SimpleBindableObject
    {
        /// <summary>
        /// Backing fields, one per property; each is written only through its matching setter
        /// below, so every change goes through SetProperty.
        /// </summary>
        private decimal frankedAmount;
        private decimal unfrankedAmount;
        private decimal interestPaymentAmount;
        private decimal taxDeferredIncome;
        private decimal amitCostBaseIncrease;
        private decimal amitCostBaseDecrease;
        private decimal foreignSourceIncome;
        private decimal discountedCapitalGains;
        private decimal nonDiscountedCapitalGains;
        private decimal cgtConcession;
        private decimal nonAssessable;
        private decimal residentWithholdingTax;
        private decimal nonResidentWithholdingTax;
        private decimal frankingCreditAmount;
        private decimal otherNetFSI;

        public decimal FrankedAmount
        {
            get { return frankedAmount; }
            // The lambda must name the same property whose field is passed; if a property is
            // copied or renamed, SetProperty would otherwise be told the wrong property.
            set { SetProperty(ref frankedAmount, value, () => FrankedAmount); }
        }

        public decimal UnfrankedAmount
        {
            get { return unfrankedAmount; }
            set { SetProperty(ref unfrankedAmount, value, () => UnfrankedAmount); }
        }

        public decimal InterestPaymentAmount
        {
            get { return interestPaymentAmount; }
            set { SetProperty(ref interestPaymentAmount, value, () => InterestPaymentAmount); }
        }

        public decimal TaxDeferredIncome
        {
            get { return taxDeferredIncome; }
            set { SetProperty(ref taxDeferredIncome, value, () => TaxDeferredIncome); }
        }

        public decimal AmitCostBaseIncrease
        {
            get { return amitCostBaseIncrease; }
            // The increase and decrease are kept as separate amounts; no net value is derived from
            // them in this model.
            set { SetProperty(ref amitCostBaseIncrease, value, () => AmitCostBaseIncrease); }
        }

        public decimal AmitCostBaseDecrease
        {
            get { return amitCostBaseDecrease; }
            set { SetProperty(ref amitCostBaseDecrease, value, () => AmitCostBaseDecrease); }
        }

        public decimal ForeignSourceIncome
        {
            get { return foreignSourceIncome; }
            set { SetProperty(ref foreignSourceIncome, value, () => ForeignSourceIncome); }
        }

        public decimal DiscountedCapitalGains
        {
            get { return discountedCapitalGains; }
            set { SetProperty(ref discountedCapitalGains, value, () => DiscountedCapitalGains); }
        }

        public decimal NonDiscountedCapitalGains
        {
            get { return nonDiscountedCapitalGains; }
            set { SetProperty(ref nonDiscountedCapitalGains, value, () => NonDiscountedCapitalGains); }
        }

        public decimal CgtConcession
        {
            get { return cgtConcession; }
            set { SetProperty(ref cgtConcession, value, () => CgtConcession); }
        }

        public decimal NonAssessable
        {
            get { return nonAssessable; }
            set { SetProperty(ref nonAssessable, value, () => NonAssessable); }
        }

        public decimal ResidentWithholdingTax
        {
            get { return residentWithholdingTax; }
            set { SetProperty(ref residentWithholdingTax, value, () => ResidentWithholdingTax); }
        }

        public decimal NonResidentWithholdingTax
        {
            get { return nonResidentWithholdingTax; }
            set { SetProperty(ref nonResidentWithholdingTax, value, () => NonResidentWithholdingTax); }
        }

        public decimal FrankingCreditAmount
        {
            get { return frankingCreditAmount; }
            // FrankingCreditAmount is stored independently of FrankedAmount; nothing here computes
            // one from the other.
            set { SetProperty(ref frankingCreditAmount, value, () => FrankingCreditAmount); }
        }

        public decimal OtherNetFSI
        {
            get { return otherNetFSI; }
            // A new amount would follow this pattern: its own backing field and a setter passing
            // that field with a lambda naming its own property.
            set { SetProperty(ref otherNetFSI, value, () => OtherNetFSI); }
        }
    }
}
