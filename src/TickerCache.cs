/*
 * Keeps a lazily built, session-backed collection of ticker objects and offers static queries that
 * look tickers up by symbol and market. The collection is created on the first GetTickers call and
 * loads only tickers whose MarkedForDeletionRecord is null, and with the market constructor only
 * that market's. It registers a factory per ticker subtype so new tickers can be made through it,
 * and it is tied to the ReloadTickers message. Deletion is soft: MarkTickersForDeletion stamps a
 * ticker's own Oid into MarkedForDeletionRecord, which drops it from every query here, and
 * RegisterTickerFactories later processes the stamped rows. The static lookups wrap deferred
 * XPQuery filters and return the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using Views;

public sealed class TickerCache : DataSourceBase
{
    /// <summary>
    /// Holds the factory for the collection rather than the collection itself, so no query runs
    /// until GetTickers reads Value; Refresh checks IsValueCreated so that it never forces this
    /// load.
    /// </summary>
    private readonly DeferredValue<IObjectCollection<TickerBaseObject>> TickerBaseObjectCollection;

    /// <summary>
    /// Cache over all markets: its collection filters only on MarkedForDeletionRecord being null,
    /// and tickers made through its factories get no market set.
    /// </summary>
    public TickerCache(IDataSession p, bool readOnlyMode)
        : base(p, readOnlyMode)
    {
        this.TickerBaseObjectCollection = CreateTickerBaseObjectCollection(p);

        // Both constructors subscribe the cache to ReloadTickers; the collection is registered for
        // the same message through WatchCollection once it is built.
        SubscribeReload(Views.MessageType.ReloadTickers);
    }

    /// <summary>
    /// Cache for one market: the query and every factory pass the market through GetObjectInSession
    /// with the unit of work in use, so loaded and newly made tickers share that market.
    /// </summary>
    public TickerCache(IDataSession p, bool readOnlyMode, MarketObject Market)
        : base(p, readOnlyMode)
    {
        this.TickerBaseObjectCollection = CreateTickerBaseObjectCollection(p, Market);

        SubscribeReload(Views.MessageType.ReloadTickers);
    }

    private DeferredValue<IObjectCollection<TickerBaseObject>> CreateTickerBaseObjectCollection(IDataSession dataSession, MarketObject market)
    {
        return new DeferredValue<IObjectCollection<TickerBaseObject>>(() =>
        {
            IObjectCollection<TickerBaseObject> result = dataSession.GetCollection<TickerBaseObject>(unitOfWork =>
            {
                XPQuery<TickerBaseObject> vQuery = new XPQuery<TickerBaseObject>(unitOfWork);
                // The market is resolved through GetObjectInSession with the query's own unit of
                // work before comparison, and tickers marked for deletion are dropped, as in the
                // all-markets filter.
                return vQuery.TransformExpression(d => d.MarketObject == GetObjectInSession(unitOfWork, market) && d.MarkedForDeletionRecord == null);
            });

            // One factory per concrete subtype; each builds the ticker in the unit of work it is
            // handed and then sets the cache's market on it.
            result.RegisterCollection(typeof(StockTickerObject), new ObjectFactory<TickerBaseObject>((u, parms) =>
            {
                var mStockTickerObject = CreateStockTicker(u);
                mStockTickerObject.MarketObject = GetObjectInSession(u, market);
                return mStockTickerObject;
            }));
            result.RegisterCollection(typeof(CurrencyPairTickerObject), new ObjectFactory<TickerBaseObject>((u, parms) =>
            {
                var mCurrencyPairTickerObject = CreateCurrencyPairTicker(u);
                mCurrencyPairTickerObject.MarketObject = GetObjectInSession(u, market);
                return mCurrencyPairTickerObject;
            }));
            result.RegisterCollection(typeof(FuturesTickerObject), new ObjectFactory<TickerBaseObject>((u, parms) =>
            {
                var mFuturesTickerObject = CreateFuturesTicker(u);
                mFuturesTickerObject.MarketObject = GetObjectInSession(u, market);
                return mFuturesTickerObject;
            }));

            // Attached before the collection is returned, so it is in place before any caller can
            // add to it.
            result.AddCreatedHandler(OnTickerCreated);

            // Ties the built collection to ReloadTickers, the same message passed to
            // SubscribeReload in the constructors.
            WatchCollection(result, new[] { Views.MessageType.ReloadTickers });

            return result;
        });
    }

    private DeferredValue<IObjectCollection<TickerBaseObject>> CreateTickerBaseObjectCollection(IDataSession dataSession)
    {
        // Default filter: every ticker not marked for deletion, in any market.
        System.Linq.Expressions.Expression<System.Func<TickerBaseObject, bool>> criteria = d => d.MarkedForDeletionRecord == null;
        return CreateTickerBaseObjectCollection(dataSession, criteria);
    }

    /// <summary>
    /// Accepts any criteria, and its factories set no market, so code creating tickers through such
    /// a collection sets the market itself, as EnsureTickers and CreateTicker do.
    /// </summary>
    private DeferredValue<IObjectCollection<TickerBaseObject>> CreateTickerBaseObjectCollection(IDataSession dataSession, System.Linq.Expressions.Expression<System.Func<TickerBaseObject, bool>> criteria)
    {
        return new DeferredValue<IObjectCollection<TickerBaseObject>>(() =>
        {
            IObjectCollection<TickerBaseObject> result = dataSession.GetCollection<TickerBaseObject>(unitOfWork =>
            {
                XPQuery<TickerBaseObject> vQuery = new XPQuery<TickerBaseObject>(unitOfWork);
                return vQuery.TransformExpression(criteria);
            });

            result.RegisterCollection(typeof(CurrencyPairTickerObject), new ObjectFactory<TickerBaseObject>((u, parms) => CreateCurrencyPairTicker(u)));
            result.RegisterCollection(typeof(StockTickerObject), new ObjectFactory<TickerBaseObject>((u, parms) => CreateStockTicker(u)));
            result.RegisterCollection(typeof(FuturesTickerObject), new ObjectFactory<TickerBaseObject>((u, parms) => CreateFuturesTicker(u)));

            result.AddCreatedHandler(OnTickerCreated);

            WatchCollection(result, new[] { Views.MessageType.ReloadTickers });

            return result;
        });
    }

    /// <summary>
    /// Runs for every ticker the collection deletes (its created list carries deletions), the marked
    /// tickers that RegisterTickerFactories deletes among them.
    /// </summary>
    private static void OnTickerCreated(object sender, ValueEventArgs<TickerBaseObject> e)
    {
        TickerFileCleaner.DeleteTickerFiles(e.GetValue());
    }

    /// <summary>
    /// Reading Value builds the collection on first use; every instance method below that calls
    /// this shares that one collection.
    /// </summary>
    public IObjectCollection<TickerBaseObject> GetTickers()
    {
        return this.TickerBaseObjectCollection.Value;
    }

    public void EnsureTickers(MarketObject market, TickerType tickerType, string[] symbols)
    {
        EnsureTickers(GetTickers(), market, tickerType, symbols);
    }

    private void EnsureTickers(IObjectCollection<TickerBaseObject> tickerCollection, MarketObject market, TickerType tickerType, string[] symbols)
    {
        // Holds (market id, symbol) keys already loaded, and input symbols are added as they are
        // handled, so a symbol repeated in the array yields one ticker. Strings compare
        // case-sensitively here, so "abc" and "ABC" count as different symbols.
        var loadedPair = new HashSet<Tuple<MarketObjectId, string>>();
        // Prefetches the collection's objects in a fresh unit of work before the loop reads each
        // ticker's MarketObject and Symbol.
        tickerCollection.GetSession().CreateUnitOfWork().PreFetch<TickerBaseObject>(tickerCollection.DatabaseModelObjectCollection, ResourceStrings.Lookup(-467433307));

        foreach (var tbo in tickerCollection.DatabaseModelObjectCollection)
        {
            var tuple = Tuple.Create((MarketObjectId)tbo.MarketObject, tbo.Symbol);
            loadedPair.Add(tuple);
        }

        MarketObjectId marketIdentifier = (MarketObjectId)market;
        // Example: the loaded keys hold (M, "ABC") and symbols are ["ABC", "XYZ", "XYZ"] for
        // market M. "ABC" is skipped, one ticker is made for "XYZ", and the second "XYZ" is
        // skipped because its key was just added.
        foreach (var symbol in symbols)
        {
            var tuple2 = Tuple.Create(marketIdentifier, symbol);
            if (!loadedPair.Contains(tuple2))
            {
                loadedPair.Add(tuple2);

                TickerBaseObject unloadedTicker;
                // Only Stock and Futures are created here; CurrencyPair and unknown values throw,
                // and this method does not undo tickers already made earlier in the loop.
                switch (tickerType)
                {
                    case TickerType.Stock:
                        unloadedTicker = tickerCollection.GetByKeys<StockTickerObject>(Array.Empty<object>());
                        break;
                    case TickerType.Futures:
                        unloadedTicker = tickerCollection.GetByKeys<FuturesTickerObject>(Array.Empty<object>());
                        break;
                    case TickerType.CurrencyPair:
                        throw new NotSupportedException(ResourceStrings.Lookup(-467433400));
                    default:
                        throw new InvalidEnumException(tickerType, ResourceStrings.Lookup(-467433359));
                }
                // The market is converted with GetLocalObject and the symbol passed through
                // Truncate with a limit of 32, while the set above keeps the untruncated symbol.
                unloadedTicker.MarketObject = GetLocalObject<MarketObject>(market);
                unloadedTicker.Symbol = StringExtensions.Truncate(symbol, 32);
            }
        }
    }

    public IObjectSet<TickerBaseObject> CreateTickerResults()
    {
        // Builds a query through the data session over the cached collection, creating that
        // collection first if needed.
        return GetDataSession().CreateQuery<TickerBaseObject>(GetTickers());
    }

    /// <summary>
    /// This method and GetTickerSelection both hand the cached collection and newObject to the data
    /// session; they differ only in the session method they call.
    /// </summary>
    public IReadOnlyModelCollection<TickerBaseObject, T> GetTickerMapping<T>(T newObject) where T : TickerBaseObject
    {
        return GetDataSession().GetChildCollection<TickerBaseObject, T>(GetTickers(), newObject);
    }

    public IModelSource<TickerBaseObject, T> GetTickerSelection<T>(T newObject) where T : TickerBaseObject
    {
        return GetDataSession().GetChildSource<TickerBaseObject, T>(GetTickers(), newObject);
    }

    public static ModelChangeLogger<T> CreateUserTickerCriteria<T>(UserObject user, IObjectEvents<T> query) where T : TickerBaseObject
    {
        // The logger is always read-only and described by a fixed resource string.
        bool isReadOnly = true;
        string description = ResourceStrings.Lookup(-467433451);
        return new ModelChangeLogger<T>(user, isReadOnly, description, query);
    }

    public static void MarkTickersForDeletion(IEnumerable<TickerBaseObject> listBeingDeleted, bool markForDeletion)
    {
        // With markForDeletion true each ticker's MarkedForDeletionRecord is set to its own Oid,
        // and with false it is cleared; nothing is committed here, and an empty sequence changes
        // nothing.
        foreach (var tbo in listBeingDeleted)
        {
            if (markForDeletion)
            {
                tbo.MarkedForDeletionRecord = tbo.Oid;
                continue;
            }
            tbo.MarkedForDeletionRecord = null;
        }
    }

    /// <summary>
    /// Loads every ticker already marked for deletion and passes it through Add, which deletes it, so
    /// OnTickerCreated runs for each one and its files are removed.
    /// </summary>
    public static void RegisterTickerFactories()
    {
        var committer = new XpoSessionCommitter(false);
        IObjectCollection<TickerBaseObject> deletedTickers = committer.GetCollection<TickerBaseObject>(unitOfWork =>
        {
            XPQuery<TickerBaseObject> vQuery = new XPQuery<TickerBaseObject>(unitOfWork);
            // Selects exactly the rows that every other query in this class excludes.
            return vQuery.TransformExpression(d => d.MarkedForDeletionRecord != null);
        });
        // The handler is attached before Add so it already runs for the first ticker passed in.
        deletedTickers.AddCreatedHandler(OnTickerCreated);
        // The collection's own loaded objects are passed to Add to delete each and raise the handler;
        // the Refresh after it reloads from the database.
        deletedTickers.Add(deletedTickers.DatabaseModelObjectCollection);
        committer.Refresh();
    }

    public static IEnumerable<T> QueryTickersBySymbolAndMarketName<T>(UnitOfWork unitOfWork, bool inTransaction, string marketName, string symbol) where T : TickerBaseObject
    {
        // Symbol is truncated to 32 and upper-cased, and market name truncated to 64. The market
        // name is upper-cased on both sides, but the stored Symbol is compared as is, so only
        // symbols stored in upper case match. Example: "abc" in "east" finds a row with Symbol
        // "ABC" in market "East".
        return new XPQuery<T>(unitOfWork, inTransaction).Where(d => d.Symbol == StringExtensions.Truncate(symbol, 32).ToUpperInvariant() && d.MarketObject.Name.ToUpper() == StringExtensions.Truncate(marketName, 64).ToUpperInvariant() && d.MarkedForDeletionRecord == null);
    }

    public static IEnumerable<T> QueryTickersByMarketOid<T>(UnitOfWork unitOfWork, bool inTransaction, TypeSafeObjectID<MarketObject> MarketID, string symbol) where T : TickerBaseObject
    {
        // Same symbol rule, but the market is matched by Oid, so no name normalization applies.
        return new XPQuery<T>(unitOfWork, inTransaction).Where(d => d.Symbol == StringExtensions.Truncate(symbol, 32).ToUpperInvariant() && d.MarketObject.Oid == MarketID.Oid && d.MarkedForDeletionRecord == null);
    }

    public static IEnumerable<T> QueryTickersByMarketIdentifier<T>(UnitOfWork unitOfWork, bool inTransaction, MarketIdentifier MarketID, string symbol) where T : TickerBaseObject
    {
        // Matches the market by name, as the name-based query does, and also by MarketType, so two
        // markets that share a name but not a type stay apart.
        return new XPQuery<T>(unitOfWork, inTransaction).Where(d => d.Symbol == StringExtensions.Truncate(symbol, 32).ToUpperInvariant() && d.MarketObject.Name.ToUpper() == StringExtensions.Truncate(MarketID.MarketName, 64).ToUpperInvariant() && d.MarketObject.MarketType == MarketID.MarketType && d.MarkedForDeletionRecord == null);
    }

    public static IEnumerable<TickerBaseObject> QueryTickersByType(UnitOfWork unitOfWork, bool inTransaction, TypeSafeObjectID<MarketObject> MarketID, TickerType tickerType, string symbol)
    {
        // Unlike CreateTicker, this supports CurrencyPair for lookups; each branch returns a
        // deferred query typed to its subtype.
        switch (tickerType)
        {
            case TickerType.Stock:
                return QueryTickersByMarketOid<StockTickerObject>(unitOfWork, inTransaction, MarketID, symbol);
            case TickerType.Futures:
                return QueryTickersByMarketOid<FuturesTickerObject>(unitOfWork, inTransaction, MarketID, symbol);
            case TickerType.CurrencyPair:
                return QueryTickersByMarketOid
                    <CurrencyPairTickerObject>(unitOfWork, inTransaction, MarketID, symbol);
            default:
                throw new InvalidEnumException(tickerType, ResourceStrings.Lookup(-467433412));
        }
    }

    public static IEnumerable<TickerBaseObject> QueryTickers(UnitOfWork unitOfWork, bool inTransaction, TickerIdentifier tickerIdentifier)
    {
        // Dispatches on the identifier's TickerType and passes on its market identifier and
        // symbol.
        switch (tickerIdentifier.TickerType)
        {
            case TickerType.Stock:
                return QueryTickersByMarketIdentifier
                    <StockTickerObject>(unitOfWork, inTransaction, tickerIdentifier.MarketIdentifier, tickerIdentifier.TickerSymbol);
            case TickerType.Futures:
                return QueryTickersByMarketIdentifier
                    <FuturesTickerObject>(unitOfWork, inTransaction, tickerIdentifier.MarketIdentifier, tickerIdentifier.TickerSymbol);
            case TickerType.CurrencyPair:
                return QueryTickersByMarketIdentifier
                    <CurrencyPairTickerObject>(unitOfWork, inTransaction, tickerIdentifier.MarketIdentifier, tickerIdentifier.TickerSymbol);
            default:
                throw new InvalidEnumException(tickerIdentifier.TickerType, ResourceStrings.Lookup(-467433412));
        }
    }

    public static bool TryGetTicker(UnitOfWork unitOfWork, bool inTransaction, TypeSafeObjectID<MarketObject> MarketID, TickerType tickerType, string symbol, out TickerBaseObject tickerObject)
    {
        // The query runs at FirstOrDefault; if several rows match, the first returned is used, and
        // no match gives null and false.
        var queryForExistingRecords = QueryTickersByType(unitOfWork, inTransaction, MarketID, tickerType, symbol);
        tickerObject = queryForExistingRecords.FirstOrDefault();
        return tickerObject != null;
    }

    public static bool TryGetTickerInMarket(bool inTransaction, MarketObject market, TickerType tickerType, string symbol, out TickerBaseObject tickerObject)
    {
        // Uses the market's own UnitOfWork, so any ticker found belongs to the same unit of work
        // as the market.
        return TryGetTicker(market.UnitOfWork, inTransaction, market.TypeSafeMarketObjectID, tickerType, symbol, out tickerObject);
    }

    public static bool TryGetTickerByIdentifier(bool inTransaction, IReadOnlyDictionary<MarketIdentifier, MarketObject> dictOfMarkets, TickerIdentifier tickerIdentifier, out TickerBaseObject tickerBaseObject)
    {
        MarketObject MarketObject;
        // A market missing from the dictionary returns false without querying.
        if (dictOfMarkets.TryGetValue(tickerIdentifier.MarketIdentifier, out MarketObject))
        {
            return TryGetTicker(MarketObject.UnitOfWork, inTransaction, MarketObject.TypeSafeMarketObjectID, tickerIdentifier.TickerType, tickerIdentifier.TickerSymbol, out tickerBaseObject);
        }
        tickerBaseObject = null;
        return false;
    }

    public static bool TryGetTickerBySymbol<T>(UnitOfWork unitOfWork, bool inTransaction, TypeSafeObjectID<MarketObject> MarketID, string symbol, out T tickerObject) where T : TickerBaseObject
    {
        var queryForExistingRecords = QueryTickersByMarketOid<T>(unitOfWork, inTransaction, MarketID, symbol);
        tickerObject = queryForExistingRecords.FirstOrDefault();
        return tickerObject != null;
    }

    public static bool TryGetTickerBySymbolInMarket<T>(bool inTransaction, MarketObject market, string symbol, out T tickerObject) where T : TickerBaseObject
    {
        return TryGetTickerBySymbol(market.UnitOfWork, inTransaction, market.TypeSafeMarketObjectID, symbol, out tickerObject);
    }

    public static bool TryGetTickerByIdentifierResult(UnitOfWork unitOfWork, bool inTransaction, TickerIdentifier tickerIdentifier, out TickerBaseObject tickerObject)
    {
        // Same first-match rule as TryGetTicker, but the filter comes from the identifier's market
        // name, type and symbol.
        var queryForExistingRecords = QueryTickers(unitOfWork, inTransaction, tickerIdentifier);
        tickerObject = queryForExistingRecords.FirstOrDefault();
        return tickerObject != null;
    }

    public static bool TryGetTickerByName<T>(UnitOfWork unitOfWork, bool inTransaction, string marketName, string symbol, out T tickerObject) where T : TickerBaseObject
    {
        var queryForExistingRecords = QueryTickersBySymbolAndMarketName<T>(unitOfWork, inTransaction, marketName, symbol);
        tickerObject = queryForExistingRecords.FirstOrDefault();
        return tickerObject != null;
    }

    public static bool TryGetTickerKey(UnitOfWork unitOfWork, bool inTransaction, string marketName, string symbol, out TickerKey tickerKey)
    {
        TickerBaseObject tickerBaseObject;
        bool result;
        // Using TickerBaseObject as T searches every subtype; a found ticker is then cast to
        // TickerKey.
        if (TryGetTickerByName<TickerBaseObject>(unitOfWork, inTransaction, marketName, symbol, out tickerBaseObject))
        {
            tickerKey = (TickerKey)tickerBaseObject;
            result = true;
        }
        else
        {
            tickerKey = null;
            result = false;
        }
        return result;
    }

    /// <summary>
    /// A stock ticker counts only if it has a non-pending share or share-margin trade whose current
    /// quantity has SoldStatus None.
    /// </summary>
    public static IEnumerable<StockTickerObject> QueryStockTickersWithOpenTrades(UnitOfWork unitOfWork, bool inTransaction)
    {
        var sourceTickerBases = new XPQuery<StockTickerObject>(unitOfWork, inTransaction);
        // Any makes a ticker appear once however many trades qualify; SoldStatus is compared by
        // its integer value against OpenTradeSoldStatus.None.
        var queryableLoadedStockTickers = from sto in sourceTickerBases
                                          where sto.MarkedForDeletionRecord == null && sto.OpenTradeBaseObjects
                                              .Any(tbo => tbo.IsPending == false && (int)tbo.CurrentOpenTradeQuantityObject.SoldStatus == (int)OpenTradeSoldStatus.None && (tbo is OpenShareTradeObject || tbo is OpenShareMarginTradeObject))
                                          select sto;
        return queryableLoadedStockTickers;
    }

    public static IEnumerable<TickerBaseObject> QueryWatchListTickers(bool inTransaction, WatchListObject watchList)
    {
        var unitOfWork = watchList.UnitOfWork;
        var sourceTickerSymbolPairs = new XPQuery<SymbolObject>(unitOfWork, inTransaction);
        var sourceTickerBases = new XPQuery<TickerBaseObject>(unitOfWork, inTransaction);
        // Inner join of tickers to the watch list's SymbolObject rows on symbol and market
        // together. A ticker whose symbol appears only in another market does not match, and
        // tickers marked for deletion are left out.
        var queryableTickerBaseForSymbolObjects = from tbo in sourceTickerBases
                                                  join so in sourceTickerSymbolPairs on new
                                                  {
                                                      tbo.Symbol,
                                                      tbo.MarketObject
                                                  } equals new
                                                  {
                                                      Symbol = so.TickerSymbol,
                                                      so.MarketObject
                                                  }
                                                  where tbo.MarkedForDeletionRecord == null && so.WatchListObject == watchList
                                                  select tbo;

        return queryableTickerBaseForSymbolObjects;
    }

    /// <summary>
    /// A found market leads to CreateTicker, which makes a new ticker rather than looking one up;
    /// true only means the market was in the dictionary, and CurrencyPair throws from CreateTicker.
    /// </summary>
    public bool TryGetTickerFromMarkets(IReadOnlyDictionary<MarketIdentifier, MarketObject> UniqueMarkets, TickerIdentifier tickerIdentifier, out TickerBaseObject tickerBaseObject)
    {
        MarketObject marketObject;
        if (UniqueMarkets.TryGetValue(tickerIdentifier.MarketIdentifier, out marketObject))
        {
            tickerBaseObject = CreateTicker(marketObject, tickerIdentifier.TickerType, tickerIdentifier.TickerSymbol);
            return true;
        }
        tickerBaseObject = null;
        return false;
    }

    public TickerBaseObject CreateTicker(MarketObject marketObject, TickerType tickerType, string symbol)
    {
        TickerBaseObject tickerBaseObject;
        // Only Futures and Stock are built; CurrencyPair throws NotSupportedException and any
        // other value throws InvalidEnumException.
        switch (tickerType)
        {
            case TickerType.CurrencyPair:
                throw new NotSupportedException(ResourceStrings.Lookup(-467433400));
            case TickerType.Futures:
                tickerBaseObject = GetTickers().GetByKeys<FuturesTickerObject>(Array.Empty<object>());
                break;
            case TickerType.Stock:
                tickerBaseObject = GetTickers().GetByKeys<StockTickerObject>(Array.Empty<object>());
                break;
            default:
                throw new InvalidEnumException(tickerType, ResourceStrings.Lookup(-467433020));
        }
        // The symbol is stored as given, without the truncation EnsureTickers applies.
        tickerBaseObject.MarketObject = GetLocalObject<MarketObject>(marketObject);
        tickerBaseObject.Symbol = symbol;
        return tickerBaseObject;
    }

    public override void Refresh()
    {
        // Refreshes only a collection already built, so a refresh never triggers the first load;
        // listeners get the refreshed event either way.
        if (TickerBaseObjectCollection.IsValueCreated())
        {
            GetTickers().Refresh();
        }
        RaiseRefreshed(this, EventArgs.Empty);
    }


    /// <summary>
    /// Used by the collection factories; this and the two methods below each create a fresh object
    /// in the given unit of work.
    /// </summary>
    public static StockTickerObject CreateStockTicker(UnitOfWork unitOfWork)
    {
        return new StockTickerObject(unitOfWork);
    }

    public static CurrencyPairTickerObject CreateCurrencyPairTicker(UnitOfWork unitOfWork)
    {
        return new CurrencyPairTickerObject(unitOfWork);
    }

    public static FuturesTickerObject CreateFuturesTicker(UnitOfWork unitOfWork)
    {
        return new FuturesTickerObject(unitOfWork);
    }
}
