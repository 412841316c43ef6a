/*
 * Wraps a stored Australian dividend record as an income model. The tax rate and percent franked
 * are read straight from the record on each access. The four amounts are turned into Money values
 * once, in the constructor, and each is tagged with the stock ticker's currency.
 */
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
    public class AustralianDividend : IncomeModel
    {
        public AustralianDividend(IBusinessModelState businessModelState, AustralianDividendObject australianDividendObject)
            : base(businessModelState, australianDividendObject)
        {
            // This runs after the base constructor has taken the record, because the amounts are
            // read back through the AustralianDividendObject cast and tagged with StockTicker's
            // currency.
            _setup();
        }

        private void _setup()
        {
            LicCapitalGain = new Money(StockTicker.Currency, AustralianDividendObject.LicCapitalGain);
            FrankingCreditAmount = new Money(StockTicker.Currency, AustralianDividendObject.FrankingCreditAmount);
            UnfrankedAmount = new Money(StockTicker.Currency, AustralianDividendObject.UnfrankedAmount);
            FrankedAmount = new Money(StockTicker.Currency, AustralianDividendObject.FrankedAmount);
        }

        public AustralianDividendObject AustralianDividendObject
        {
            // The constructor handed an AustralianDividendObject to the base, so this cast
            // recovers that type from the base's record.
            get { return (AustralianDividendObject)IncomeBaseObject; }
        }

        public decimal CompanyTaxPercentRate
        {
            get { return AustralianDividendObject.CompanyTaxPercentRate; }
        }

        public decimal PercentFranked
        {
            get { return AustralianDividendObject.PercentFranked; }
        }

        public Money LicCapitalGain
        {
            get;
            private set;
        }

        public Money FrankingCreditAmount
        {
            get;
            private set;
        }

        public Money UnfrankedAmount
        {
            get;
            private set;
        }

        public Money FrankedAmount
        {
            get;
            private set;
        }
    }
}
