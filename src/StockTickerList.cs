/*
 * Wraps a set of stock ticker business models as a filterable list. AddDividendFilter narrows the
 * visible items to tickers that have a latest historical dividend. The static helpers read the
 * session's ticker collection and map database objects to business models through the business
 * model cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

public sealed class StockTickerList : FilterableBusinessModelList<StockTicker>
{
    public StockTickerList(IBusinessModelState businessModelState, IEnumerable<StockTicker> items) : base(businessModelState)
    {
        AddBusinessModelRange(items);
        SetFilterCollectionOnly();
    }

    private static ReadOnlyCustomBindingList<StockTickerObject> GetDatabaseModelObjectCollection(IBusinessModelState businessModelState)
    {
        var collection = businessModelState.Session.GetStockTickers().GetTickers().DatabaseModelObjectCollection;
        return collection;
    }

    private static IEnumerable<StockTicker> GetBusinessModelObject(IBusinessModelState businessModelState, IEnumerable<StockTickerObject> collection)
    {
        // Select is deferred, so the cache is asked for each ticker only when the result is
        // enumerated, and again on every later enumeration.
        return collection.Select(e => businessModelState.BusinessModelCache.GetStockTicker(businessModelState, e));
    }

    private void SetFilterCollectionOnly()
    {
    }

    public void AddDividendFilter()
    {
        // A ticker passes only when LatestHistoricalDividendOrDefault is non-null.
        Func<StockTicker, bool> filterBody = ( stockTicker => stockTicker.LatestHistoricalDividendOrDefault != null );
        AddFilter(filterBody);
    }
}
