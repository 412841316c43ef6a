/*
 * Gives access to market records: shared lazily built lists for data binding, plus static helpers
 * that look markets up, mark them for deletion and delete them. The constructor sets up four
 * deferred values, and nothing is read from the session until one of them is used. A master
 * collection holds every market not marked for deletion, sorted by name, and the three filtered
 * lists all read from it. The static lookups open their own queries on a caller's unit of work and
 * match names by case, ignoring markets that are marked for deletion.
 */
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using Views;


public sealed class MarketCatalog : DataSourceBase
{
	/// <summary>
	/// Master collection that the three filtered lists below are built on, so they all share its
	/// loaded objects.
	/// </summary>
	private readonly DeferredValue<IObjectCollection<MarketObject>> _MarketObjectCollectionBackingField;
	private readonly DeferredValue<FilteredBindingList<MarketObject>> _MarketObjectsBackingField;
	private readonly DeferredValue<FilteredBindingList<MarketObject>> _OrdinaryMarketObjectsBackingField;
	private readonly DeferredValue<FilteredBindingList<MarketObject>> _FxMarketObjectsBackingField;
	/// <summary>
	/// Each Load method only wraps a builder, so the constructor runs no queries; the master field
	/// is assigned first because the other three capture it.
	/// </summary>
	public MarketCatalog(IDataSession session, bool noTracking, UserObject user) : base(session, noTracking)
	{
		_MarketObjectCollectionBackingField = LoadMarketObjectCollectionBackingField(session);
		_MarketObjectsBackingField = LoadMarketObjectsBackingField(_MarketObjectCollectionBackingField, user);
		_OrdinaryMarketObjectsBackingField = LoadOrdinaryMarketObjectsBackingField(_MarketObjectCollectionBackingField, MarketType.Ordinary);
		_FxMarketObjectsBackingField = LoadOrdinaryMarketObjectsBackingField(_MarketObjectCollectionBackingField, MarketType.FX);

		// Reload messages for markets are routed through the base class so the lists can be
		// rebuilt.
		SubscribeReload(Views.MessageType.ReloadMarkets);
	}
	private DeferredValue<IObjectCollection<MarketObject>> LoadMarketObjectCollectionBackingField(IDataSession session)
	{
		return new DeferredValue<IObjectCollection<MarketObject>>(() =>
		{
			// Rows with a deletion marker are left out, so a marked market drops out of every list
			// once the collection reloads.
			var coll = session.GetCollection<MarketObject>(uow => new XPQuery<MarketObject>(uow).TransformExpression(p => p.MarkedForDeletionRecord == null));
			coll.RegisterCollection(typeof(MarketObject), new ObjectFactory<MarketObject>((uow, args) => new MarketObject(uow)));
			coll.Sort(nameof(MarketObject.Name), ListSortDirection.Ascending);
			// The collection is watched only after it has been built, which ties its updates to
			// the same reload message.
			WatchCollection(coll, new[] { Views.MessageType.ReloadMarkets });
			return coll;
		});
	}
	private DeferredValue<FilteredBindingList<MarketObject>> LoadMarketObjectsBackingField(DeferredValue<IObjectCollection<MarketObject>> marketObjectCollection, UserObject user)
	{
		return new DeferredValue<FilteredBindingList<MarketObject>>(() =>
		{
			// Uses the user's configured currency, or the first currency found if none is
			// configured.
			var currency = FindConfiguredOrFirstObject<CurrencyObject>(marketObjectCollection.Value.GetSession().CreateUnitOfWork(), user.CurrencyObject);
			// Keeps every ordinary market and only those other markets in the user's currency; for
			// example, an FX market priced in EUR shows up only for a user whose currency resolves
			// to EUR.
			return new FilteredBindingList<MarketObject>((o) => o.MarketType == MarketType.Ordinary || o.CurrencyObject == currency, marketObjectCollection.Value.DatabaseModelObjectCollection);
		});
	}
	private DeferredValue<FilteredBindingList<MarketObject>> LoadOrdinaryMarketObjectsBackingField(DeferredValue<IObjectCollection<MarketObject>> marketObjectCollection, MarketType marketType)
	{
		return new DeferredValue<FilteredBindingList<MarketObject>>(() =>
		{
			// Shared by the ordinary and FX lists; only the market type passed in differs between
			// them.
			return new FilteredBindingList<MarketObject>((o) => o.MarketType == marketType, marketObjectCollection.Value.DatabaseModelObjectCollection);
		});
	}
	/// <summary>
	/// Markets
	/// </summary>
	public IObjectCollection<MarketObject> GetAllMarkets() { return _MarketObjectCollectionBackingField.Value; }
	public ReadOnlyCustomBindingList<MarketObject> GetUserMarkets() { return _MarketObjectsBackingField.Value.GetFilteredView(); }
	public ReadOnlyCustomBindingList<MarketObject> OrdinaryMarketObjects { get { return _OrdinaryMarketObjectsBackingField.Value.GetFilteredView(); } }
	public ReadOnlyCustomBindingList<MarketObject> FxMarketObjects { get { return _FxMarketObjectsBackingField.Value.GetFilteredView(); } }
	/// <summary>
	/// These three calls go through GetAllMarkets, so the master collection is built the first time
	/// any of them runs.
	/// </summary>
	public IObjectSet<MarketObject> CreateMarketQuery() { return GetDataSession().CreateQuery<MarketObject>(GetAllMarkets()); }
	public IReadOnlyModelCollection<MarketObject, MarketObject> ProjectMarket(MarketObject model) { return GetDataSession().GetChildCollection<MarketObject, MarketObject>(GetAllMarkets(), model); }
	public IModelSource<MarketObject, MarketObject> ProjectMarketList(MarketObject model) { return GetDataSession().GetChildSource<MarketObject, MarketObject>(GetAllMarkets(), model); }
	public static ModelChangeLogger<MarketObject> CreateMarketDataSet(UserObject user, IObjectEvents<MarketObject> events)
	{
		// The true flag and the name of the uniqueness message are passed to the logger, whose
		// validation checks that market names are unique.
		var validationConfig = new ModelChangeLogger<MarketObject>(user, true, nameof(GlobalSettingsResources.NameMustBeUniqueMessage), events);
		return validationConfig;
	}
	public static void SetMarkedForDeletion(MarketObject item, bool markedForDeletion)
	{
		// The marker holds the market's own Oid when it is set and null when it is cleared; the
		// item's tickers are then given the same flag.
		item.MarkedForDeletionRecord = markedForDeletion ? item.Oid : (long?)null;
		TickerCache.MarkTickersForDeletion(item.TickerBaseObjects, markedForDeletion);
	}
	public static void DeleteMarkedMarkets()
	{
		// A fresh unit of work deletes every marked market in a single commit; if an exception
		// happens before the commit, disposing the unit of work discards the deletions.
		using (var unitOfWork = new UnitOfWork())
		{
			var query = new XPQuery<MarketObject>(unitOfWork);
			var listQuery = query.Where(p => p.MarkedForDeletionRecord != null).ToList();
			unitOfWork.Delete(listQuery);
			unitOfWork.CommitChanges();
		}
	}
	public static bool TryGetMarketByIdentifier(UnitOfWork unitOfWork, bool noTracking, MarketIdentifier marketIdentifier, out MarketObject first)
	{
		return TryGetMarketByTypeAndName(unitOfWork, noTracking, marketIdentifier.MarketType, marketIdentifier.MarketName, out first);
	}
	public static bool TryGetMarketByTypeAndName(UnitOfWork unitOfWork, bool noTracking, MarketType marketType, string marketName, out MarketObject first)
	{
		var query = QueryMarketsByTypeAndName(unitOfWork, noTracking, marketType, marketName);
		// The query is sorted by CreatedAt, so when several markets share a name the oldest one is
		// returned.
		first = query.FirstOrDefault();
		return first != null;
	}
	public static bool TryGetMarketByName(UnitOfWork unitOfWork, bool noTracking, string marketName, out MarketObject first)
	{
		var query = QueryMarketsByName(unitOfWork, noTracking, marketName);
		first = query.FirstOrDefault();
		return first != null;
	}
	public static IEnumerable<MarketObject> QueryMarketsByTypeAndName(UnitOfWork unitOfWork, bool noTracking, MarketType marketType, string marketName)
	{
		// The input is cut to 64 characters and both sides are upper-cased, so "nasdaq" matches a
		// stored "NASDAQ".
		var query = new XPQuery<MarketObject>(unitOfWork, noTracking).Where(p => p.MarketType == marketType && p.Name.ToUpper() == StringExtensions.Truncate(marketName, 64).ToUpperInvariant() && p.MarkedForDeletionRecord == null).OrderBy(p => p.CreatedAt);
		return query;
	}
	public static IEnumerable<MarketObject> QueryMarketsByName(UnitOfWork unitOfWork, bool noTracking, string marketName)
	{
		var query = new XPQuery<MarketObject>(unitOfWork, noTracking).Where(p => p.Name.ToUpper() == StringExtensions.Truncate(marketName, 64).ToUpperInvariant() && p.MarkedForDeletionRecord == null).OrderBy(p => p.CreatedAt);
		return query;
	}
	public static IEnumerable<MarketObject> QueryMarketsByNames(UnitOfWork unitOfWork, bool noTracking, IReadOnlyCollection<string> marketNames)
	{
		// Each name is normalised in the same way as the single-name lookup: cut to 64 characters,
		// then upper-cased.
		var names = marketNames.Select((m) => StringExtensions.Truncate(m, 64).ToUpperInvariant());
		var query = new XPQuery<MarketObject>(unitOfWork, noTracking).Where(p => names.Contains(p.Name.ToUpper()) && p.MarkedForDeletionRecord == null).OrderBy(p => p.CreatedAt);
		return query;
	}
	public static bool HasMarketNamed(UnitOfWork unitOfWork, bool noTracking, string marketName)
	{
		// Only whether a match exists matters here, so the market that was found is thrown away.
		return TryGetMarketByName(unitOfWork, noTracking, marketName, out var _);
	}
	public override void Refresh()
	{
		// If the collection has not been built yet, the refresh is skipped so that it does not
		// trigger a load, but subscribers are still told about the refresh.
		if (_MarketObjectCollectionBackingField.IsValueCreated())
		{
			GetAllMarkets().Refresh();
		}
		RaiseRefreshed(this, EventArgs.Empty);
	}
}
