/*
 * Validates a market for saving and, when asked, reports a clash if a different market has exactly
 * the same name.
 */
using System.Linq;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    public sealed class MarketObjectValidator : ValidatorBase
    {
        public MarketObjectValidator( MarketObject marketObject, bool checkForUniqueness )
        {
            string objectName = string.IsNullOrWhiteSpace( marketObject.Name ) ? "New Market" : string.Format( "Market {0}", marketObject.Name );

            if ( !ValidateObject<MarketObject, MarketObjectRules>( objectName, marketObject, new[] { TransactionAction.Save } ) )
                return;

            // Query results are filtered again with string equality, so only a different market
            // whose Name matches exactly, case included, counts as a duplicate.
            if ( checkForUniqueness && MarketCatalog.QueryMarketsByName( marketObject.UnitOfWork, true, marketObject.Name ).Any( marketObject2 => marketObject2.Name == marketObject.Name && marketObject2 != marketObject ) )
                AddError( objectName, "Market name is not unique." );
        }
    }
}
