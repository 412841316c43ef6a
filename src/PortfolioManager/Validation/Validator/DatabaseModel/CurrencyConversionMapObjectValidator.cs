using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    public sealed class CurrencyConversionMapObjectValidator : ValidatorBase
    {
        /// <summary>
        /// Only the rule-based validation applies; one pair of currencies may have several maps.
        /// </summary>
        public CurrencyConversionMapObjectValidator( CurrencyConversionMapObject currencyConversionMapObject )
        {
            ValidateObject<CurrencyConversionMapObject, CurrencyConversionMapValidator>( "Currency Conversion Map", currencyConversionMapObject, new[] { TransactionAction.Save } );
        }
    }
}
