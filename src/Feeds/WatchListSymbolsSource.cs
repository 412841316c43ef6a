using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The symbols of one watch list being edited, sorted by symbol, and adding a batch of symbols of
/// one market without repeating those the list already has.
/// </summary>
public sealed class WatchListSymbolsSource : DataSourceBase
{
    private readonly WatchListObject _watchList;
    private readonly DeferredValue<IObjectCollection<SymbolObject>> _symbols;

    public WatchListSymbolsSource(IDataSession session, bool noTracking, WatchListObject watchList) : base(session, noTracking)
    {
        _watchList = watchList;
        long watchListOid = watchList.Oid;
        _symbols = new DeferredValue<IObjectCollection<SymbolObject>>(() =>
        {
            var collection = session.GetCollection<SymbolObject>(uow => new XPQuery<SymbolObject>(uow).TransformExpression(s => s.WatchListObject.Oid == watchListOid));
            collection.RegisterCollection(typeof(SymbolObject), new ObjectFactory<SymbolObject>((uow, args) => new SymbolObject(uow)));
            collection.Sort(nameof(SymbolObject.TickerSymbol), ListSortDirection.Ascending);
            WatchCollection(collection, new[] { Views.MessageType.ReloadWatchListSymbols });
            return collection;
        });
    }

    public IObjectCollection<SymbolObject> GetSymbols() => _symbols.Value;

    /// <summary>
    /// Adds each symbol (blank ones and repeats ignored, case ignored) that the list does not hold
    /// yet for that market.
    /// </summary>
    public void AddMissingSymbols(MarketObject market, IEnumerable<string> tickerSymbols)
    {
        var present = new HashSet<string>(
            GetSymbols().DatabaseModelObjectCollection
                .Where(s => s.MarketObject != null && s.MarketObject.Oid == market.Oid)
                .Select(s => s.TickerSymbol),
            StringComparer.OrdinalIgnoreCase);

        MarketObject localMarket = GetObjectInSession(_watchList.Session, market);
        foreach (string tickerSymbol in tickerSymbols)
        {
            string symbol = tickerSymbol?.Trim();
            if (string.IsNullOrEmpty(symbol) || !present.Add(symbol))
            {
                continue;
            }
            var symbolObject = new SymbolObject(_watchList.UnitOfWork)
            {
                WatchListObject = _watchList,
                MarketObject = localMarket,
                TickerSymbol = symbol,
            };
            GetSymbols().Add(symbolObject);
        }
    }
}
