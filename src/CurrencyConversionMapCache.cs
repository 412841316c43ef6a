using System;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;
using Views;

/// <summary>Provides cached access to CurrencyConversionMapObject objects</summary>
public sealed class CurrencyConversionMapCache : DataSourceBase
{
    /// <summary>
    /// Created lazily on first GetCurrencyMaps call; every query, editor and remover shares this
    /// one collection.
    /// </summary>
    private readonly DeferredValue<IObjectCollection<CurrencyConversionMapObject>> _cashedCurrencyConversionList;

    public CurrencyConversionMapCache(IDataSession dataSession, bool isCacheable)
      : base(dataSession, isCacheable)
    {
        // The collection is built in a deferred factory, so no data is loaded when the cache is
        // constructed.
        this._cashedCurrencyConversionList = CreateCachedItem(dataSession);
        SubscribeReload(Views.MessageType.ReloadCurrencyConversionMaps);
    }

    private DeferredValue<IObjectCollection<CurrencyConversionMapObject>> CreateCachedItem(IDataSession dataSession)
    {
        return new DeferredValue<IObjectCollection<CurrencyConversionMapObject>>(() =>
        {
            var resultItem = dataSession.GetCollection<CurrencyConversionMapObject>();
            var selector = new ObjectFactory<CurrencyConversionMapObject>(
                (uow, input) => new CurrencyConversionMapObject(uow));

            // Registering the factory lets the collection create new CurrencyConversionMapObject
            // instances in the unit of work it is given.
            resultItem.RegisterCollection(typeof(CurrencyConversionMapObject), selector);
            // The collection subscribes to the same reload notification registered in the
            // constructor, so a reload refreshes it.
            WatchCollection(resultItem, new[] { Views.MessageType.ReloadCurrencyConversionMaps });
            return resultItem;
        });
    }

    public IObjectCollection<CurrencyConversionMapObject> GetCurrencyMaps()
    {
        return this._cashedCurrencyConversionList.Value;
    }

    public IObjectSet<CurrencyConversionMapObject> CreateCurrencyMapQuery()
    {
        return GetDataSession().CreateQuery<CurrencyConversionMapObject>(GetCurrencyMaps());
    }

    public IReadOnlyModelCollection<CurrencyConversionMapObject, CurrencyConversionMapObject> CreateCurrencyMapEditor(CurrencyConversionMapObject currencyConversionMap)
    {
        return GetDataSession().GetChildCollection<CurrencyConversionMapObject, CurrencyConversionMapObject>(GetCurrencyMaps(), currencyConversionMap);
    }

    public IModelSource<CurrencyConversionMapObject, CurrencyConversionMapObject> CreateCurrencyMapRemover(CurrencyConversionMapObject currencyConversionMap)
    {
        return GetDataSession().GetChildSource<CurrencyConversionMapObject, CurrencyConversionMapObject>(GetCurrencyMaps(), currencyConversionMap);
    }

    public static ModelChangeLogger<CurrencyConversionMapObject> CreateCurrencyMapSession(UserObject user, IObjectEvents<CurrencyConversionMapObject> objectEvents)
    {
        return new ModelChangeLogger<CurrencyConversionMapObject>(user, true, ResourceStrings.Lookup(-467430520), objectEvents);
    }

    /// <summary>
    /// Both codes must match exactly; the query stays deferred and runs only when enumerated.
    /// </summary>
    public static IQueryable<CurrencyConversionMapObject> QueryCurrencyMapsByCodes(UnitOfWork unitOfWork, bool isCacheable, string sourceCurrencyCode, string targetCurrencyCode)
    {
        var querySource = new XPQuery<CurrencyConversionMapObject>(
            unitOfWork,
            isCacheable);

        return querySource
        .Where(x => x.SourceCurrencyObject.Code == sourceCurrencyCode && x.TargetCurrencyObject.Code == targetCurrencyCode);
    }

    /// <summary>
    /// Returns false with a null map when no row matches both codes; with several matches only the
    /// first is returned.
    /// </summary>
    public static bool TryFindCurrencyMap(UnitOfWork unitOfWork, bool isCacheable, string sourceCurrencyCode, string targetCurrencyCode, out CurrencyConversionMapObject currencyConversionMap)
    {
        var query = QueryCurrencyMapsByCodes(unitOfWork, isCacheable, sourceCurrencyCode, targetCurrencyCode);

        currencyConversionMap = query
            .FirstOrDefault();

        return currencyConversionMap != null;  
    }

    public override void Refresh()
    {
        // Refreshing only an already created collection avoids loading data just to refresh it;
        // listeners are still notified either way.
        if (_cashedCurrencyConversionList.IsValueCreated())
        {
            _cashedCurrencyConversionList.Value.Refresh();
        }
        RaiseRefreshed(this, EventArgs.Empty);
    }
}
