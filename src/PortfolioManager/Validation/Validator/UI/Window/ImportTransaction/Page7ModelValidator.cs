/*
 * Checks that ticker identifiers found in the import are matched to ticker objects. When
 * CreateMissingTickers is set, only currency pairs must be matched; otherwise every identifier
 * must be matched.
 */
using PortfolioManager.Core;
using PortfolioManager.ImportTransaction.Core.TradeModel;
using PortfolioManager.UI.Window.ImportTransaction;

namespace PortfolioManager.Validation.Validator.UI.Window.ImportTransaction;

public sealed class Page7ModelValidator : ValidatorBase
{
    public Page7ModelValidator(Page7Model item)
    {
        TickerIdentifierToTickerBaseObjectMap tickerIdentifierToTickerBaseObjectMap = default(TickerIdentifierToTickerBaseObjectMap);
        foreach (TickerIdentifierToTickerBaseObjectMap tickerIdentifierToTickerBaseObjectMap2 in item.TickerIdentifierToTickerBaseObjectMaps)
        {
            tickerIdentifierToTickerBaseObjectMap = tickerIdentifierToTickerBaseObjectMap2;
            // With CreateMissingTickers set, tickers other than currency pairs are skipped, so
            // leaving them unmatched is allowed. Currency pairs still need an existing match.
            if (item.CreateMissingTickers && tickerIdentifierToTickerBaseObjectMap.TickerIdentifier.TickerType != TickerType.CurrencyPair)
            {
                continue;
            }
            if (tickerIdentifierToTickerBaseObjectMap.TickerBaseObject == null)
            {
                // The ticker symbol is joined between two looked-up strings, giving one error for
                // each unmatched identifier.
                AddError(ResourceStrings.Lookup(-467642778), ResourceStrings.Lookup(-467642765) + tickerIdentifierToTickerBaseObjectMap.TickerIdentifier.TickerSymbol + ResourceStrings.Lookup(-467467412));
            }
        }
    }
}
