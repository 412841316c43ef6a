/*
 * Checks that every market identifier found in the import has been matched to a market object. One
 * error is added for each unmatched identifier.
 */
using PortfolioManager.ImportTransaction.Core.TradeModel;
using PortfolioManager.UI.Window.ImportTransaction;

namespace PortfolioManager.Validation.Validator.UI.Window.ImportTransaction;

public sealed class Page6ModelValidator : ValidatorBase
{
    public Page6ModelValidator(Page6Model item)
    {
        MarketIdentifierToMarketObjectMap marketIdentifierToMarketObjectMap = default(MarketIdentifierToMarketObjectMap);
        foreach (MarketIdentifierToMarketObjectMap marketIdentifierToMarketObjectMap2 in item.MarketIdentifierToMarketObjectMaps)
        {
            marketIdentifierToMarketObjectMap = marketIdentifierToMarketObjectMap2;
            if (marketIdentifierToMarketObjectMap.MarketObject == null)
            {
                // The message is built by joining two looked-up strings around the market name.
                // Each unmatched market produces its own error under the shared label.
                AddError(ResourceStrings.Lookup(-467642806), ResourceStrings.Lookup(-467642809) + marketIdentifierToMarketObjectMap.MarketIdentifier.MarketName + ResourceStrings.Lookup(-467467412));
            }
        }
    }
}
