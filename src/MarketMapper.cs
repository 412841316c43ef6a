/*
 * Resolves market identifiers to stored market records and turns the outcome into a lookup.
 * BuildMarketMappings queries the catalog once per identifier and records hits and misses alike;
 * ToMarketDictionary then keeps only the resolved pairs.
 */
using System.Collections.Generic;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.ImportTransaction.Core.TradeModel;

public static class MarketMapper
{
    public static IReadOnlyDictionary<MarketIdentifier, MarketObject> ToMarketDictionary(IList<MarketIdentifierToMarketObjectMap> openMarketIdentifierToMarketObjectMapList)
    {
        var marketIdentifierMarketObjectDictionary = new Dictionary<MarketIdentifier, MarketObject>();
        foreach (MarketIdentifierToMarketObjectMap marketIdentifierToMarketObjectMap in openMarketIdentifierToMarketObjectMapList)
        {
            // Unresolved identifiers are dropped, so a miss on the returned dictionary means no
            // market was found.
            if (marketIdentifierToMarketObjectMap.MarketObject == null)
                continue;

            // Indexer assignment means a repeated identifier does not throw; the last map in list
            // order wins.
            marketIdentifierMarketObjectDictionary[marketIdentifierToMarketObjectMap.MarketIdentifier] = marketIdentifierToMarketObjectMap.MarketObject;
        }

        return marketIdentifierMarketObjectDictionary;
    }

    public static IList<MarketIdentifierToMarketObjectMap> BuildMarketMappings(UserDataHolder userDataHolder, IEnumerable<MarketIdentifier> marketIdentifierList)
    {
        var returnList = new ResultList<MarketIdentifierToMarketObjectMap>();
        foreach (MarketIdentifier marketIdentifier in marketIdentifierList)
        {
            var mapListObject = new MarketIdentifierToMarketObjectMap(marketIdentifier);
            // A fresh unit of work is created from the session for each identifier. A miss still
            // adds the map, with MarketObject not assigned.
            if (MarketCatalog.TryGetMarketByIdentifier(userDataHolder.GetSession().CreateUnitOfWork(), false, marketIdentifier, out MarketObject marketObject))
            {
                mapListObject.MarketObject = marketObject;
            }
            returnList.Add(mapListObject);
        }
        return returnList;
    }
}
