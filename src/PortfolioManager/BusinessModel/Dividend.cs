/*
 * Models a dividend as income and adds its tax credit, tax deducted and foreign tax deducted as
 * Money amounts in the currency of the income's StockTicker.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

namespace PortfolioManager.BusinessModel
{
    public class Dividend : IncomeModel
    {
        private Money taxCredit;
        private Money taxDeducted;
        private Money foreignTaxDeducted;

        public Dividend(IBusinessModelState businessModelState, DividendObject dividendObject)
            : base(businessModelState, dividendObject)
        {
            this.InitializeFields();
        }

        private void InitializeFields()
        {
            // These Money values are built once, during construction, from the DividendObject, so
            // later edits to that object's tax fields don't reach them. StockTicker must be
            // non-null by this point, because its Currency is read here.
            this.TaxCredit = new Money(StockTicker.Currency, DividendObject.TaxCredit);
            this.TaxDeducted = new Money(StockTicker.Currency, DividendObject.TaxDeducted);
            this.ForeignTaxDeducted = new Money(StockTicker.Currency, DividendObject.ForeignTaxDeducted);
        }
        
        public DividendObject DividendObject
        {
            get { return (DividendObject)this.IncomeBaseObject; }
        }

        public Money TaxCredit
        {
            get { return this.taxCredit; }
            private set { this.taxCredit = value; }
        }
        
        public Money TaxDeducted
        {
            get { return this.taxDeducted; }
            private set { this.taxDeducted = value; }
        }
        
        public Money ForeignTaxDeducted
        {
            get { return this.foreignTaxDeducted; }
            private set { this.foreignTaxDeducted = value; }
        }
    }
}
