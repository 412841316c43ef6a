using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    public sealed class MarketTradingHoursPeriodObjectValidator : ValidatorBase
    {
        /// <summary>
        /// Checks the period's rules before the new-period window commits it.
        /// </summary>
        public MarketTradingHoursPeriodObjectValidator( MarketTradingHoursPeriodObject marketTradingHoursPeriodObject )
        {
            ValidateObject<MarketTradingHoursPeriodObject, MarketTradingHoursPeriodRules>( "Market Trading Hours Period", marketTradingHoursPeriodObject, new[] { TransactionAction.Save } );
        }
    }
}
