/*
 * Wraps a stored trust distribution record as a business object whose amounts carry the stock's
 * currency. The base income model receives the record first. The constructor then copies each
 * stored amount into a Money value in StockTicker.Currency. The properties are set only there, so
 * they hold the values the record had at construction, and later changes to the record's decimals
 * are not seen.
 */
using PortfolioManager.Common;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
    public class TrustDistribution : IncomeModel
    {
        public TrustDistribution(IBusinessModelState businessModelState, TrustDistributionObject trustDistributionObject) : base(businessModelState, trustDistributionObject)
        {
            // Runs after the base constructor has finished, so the amounts below can be read
            // through TrustDistributionObject, which casts the object held by the base.
            InitialiseMembers();
        }

        private void InitialiseMembers()
        {
            // All fifteen amounts use the one currency from StockTicker. A stored amount of zero
            // still becomes a zero Money rather than being left unset.
            FrankedAmount = new Money(StockTicker.Currency, TrustDistributionObject.FrankedAmount);
            UnfrankedAmount = new Money(StockTicker.Currency, TrustDistributionObject.UnfrankedAmount);
            InterestPaymentAmount = new Money(StockTicker.Currency, TrustDistributionObject.InterestPaymentAmount);
            TaxDeferredIncome = new Money(StockTicker.Currency, TrustDistributionObject.TaxDeferredIncome);
            AmitCostBaseIncrease = new Money(StockTicker.Currency, TrustDistributionObject.AmitCostBaseIncrease);
            AmitCostBaseDecrease = new Money(StockTicker.Currency, TrustDistributionObject.AmitCostBaseDecrease);
            ForeignSourceIncome = new Money(StockTicker.Currency, TrustDistributionObject.ForeignSourceIncome);
            DiscountedCapitalGains = new Money(StockTicker.Currency, TrustDistributionObject.DiscountedCapitalGains);
            NonDiscountedCapitalGains = new Money(StockTicker.Currency, TrustDistributionObject.NonDiscountedCapitalGains);
            CgtConcession = new Money(StockTicker.Currency, TrustDistributionObject.CgtConcession);
            NonAssessable = new Money(StockTicker.Currency, TrustDistributionObject.NonAssessable);
            ResidentWithholdingTax = new Money(StockTicker.Currency, TrustDistributionObject.ResidentWithholdingTax);
            NonResidentWithholdingTax = new Money(StockTicker.Currency, TrustDistributionObject.NonResidentWithholdingTax);
            FrankingCreditAmount = new Money(StockTicker.Currency, TrustDistributionObject.FrankingCreditAmount);
            OtherNetFSI = new Money(StockTicker.Currency, TrustDistributionObject.OtherNetFSI);
        }

        /// <summary>
        /// The cast relies on the base holding the TrustDistributionObject passed to this
        /// constructor. Any other type there would throw InvalidCastException.
        /// </summary>
        public TrustDistributionObject TrustDistributionObject => (TrustDistributionObject)IncomeBaseObject;
        /// <summary>
        /// Private setters are called only from InitialiseMembers, so each amount stays fixed after
        /// construction.
        /// </summary>
        public Money FrankedAmount { get; private set; }
        public Money UnfrankedAmount { get; private set; }
        public Money InterestPaymentAmount { get; private set; }
        public Money TaxDeferredIncome { get; private set; }
        public Money AmitCostBaseIncrease { get; private set; }
        public Money AmitCostBaseDecrease { get; private set; }
        public Money ForeignSourceIncome { get; private set; }
        public Money DiscountedCapitalGains { get; private set; }
        public Money NonDiscountedCapitalGains { get; private set; }
        public Money CgtConcession { get; private set; }
        public Money NonAssessable { get; private set; }
        public Money ResidentWithholdingTax { get; private set; }
        public Money NonResidentWithholdingTax { get; private set; }
        public Money FrankingCreditAmount { get; private set; }
        public Money OtherNetFSI { get; private set; }
    }
}
