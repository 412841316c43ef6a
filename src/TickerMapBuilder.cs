/*
 * Resolves ticker identifiers to ticker objects through the ticker cache and turns the resulting
 * pairs into a lookup dictionary keyed by identifier.
 */
using System.Collections.Generic;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.ImportTransaction.Core.TradeModel;

public static class TickerMapBuilder
{
    public static IReadOnlyDictionary<TickerIdentifier, TickerBaseObject> ToTickerDictionary(
        IList<TickerIdentifierToTickerBaseObjectMap> list)
    {
        var map = new Dictionary<TickerIdentifier, TickerBaseObject>();
        foreach (var item in list)
        {
            // Indexer assignment means a repeated identifier keeps the last item's object instead
            // of throwing.
            map[item.TickerIdentifier] = item.TickerBaseObject;
        }

        return map;
    }

    public static IList<TickerIdentifierToTickerBaseObjectMap> BuildMappings(UserDataHolder appData,
        IReadOnlyDictionary<MarketIdentifier, MarketObject> marketCache,
        IEnumerable<TickerIdentifier> tickerIdEnumerable)
    {
        IList<TickerIdentifierToTickerBaseObjectMap> resultList =
            new ResultList<TickerIdentifierToTickerBaseObjectMap>();
        
        foreach (var tickerIdentifier in tickerIdEnumerable)
        {
            // One map is added per input identifier, whether or not the lookup succeeds.
            var map = new TickerIdentifierToTickerBaseObjectMap(tickerIdentifier);

            if (TickerCache.TryGetTickerByIdentifier(
                false,
                marketCache,
                tickerIdentifier, out TickerBaseObject tickerBaseObject) == false)
            {
                // A failed lookup is not an error: the map is still added, with TickerBaseObject
                // left as its constructor set it.
                resultList.Add(map);
                continue;
            }

            map.TickerBaseObject = tickerBaseObject;
            resultList.Add(map);
        }

        return resultList;
    }
}
