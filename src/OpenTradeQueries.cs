/*
 * Builds lazily evaluated collections of a user's open trades, either across share, share margin,
 * futures and forex trades or only those tied to one income. Each constructor first sets up the
 * user and then fills the same four deferred fields, so the getters work the same whichever
 * constructor ran. Each deferred value wraps a method of a small helper object that already holds
 * the provider, the user and, in the income case, the income, so no query runs until a getter
 * reads the value. The query helpers wrap the combined collection through the data session, and a
 * static method reads an account's booked trades straight from XPO.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using Views;

public sealed partial class OpenTradeQueries : DataSourceBase {
	/// <summary>
	/// The user as returned by GetLocalObject; every builder below is handed this object, not the
	/// one the caller passed in.
	/// </summary>
	private UserObject user;
	private PropertyChangedLinker.PropertyChangedLinks propertyChangedLinks;
	/// <summary>
	/// The combined collection that GetAllOpenTrades and the query helpers read.
	/// </summary>
	private DeferredValue<IObjectCollection<OpenTradeBaseObject>> ProcessedOpenTrades;
	private DeferredValue<UnitOfWorkObjectList<OpenTradeBaseObject>> PendingTrades;
	private DeferredValue<UnitOfWorkObjectList<OpenTradeBaseObject>> ForexTrades;
	private DeferredValue<UnitOfWorkObjectList<OpenTradeBaseObject>> ShareMarginTrades;

	public OpenTradeQueries(IDataSession unitOfWorkFactory, bool breakEarly, UserObject currentUser)
	: base(unitOfWorkFactory, breakEarly) {
		// Must run first, because the builders that follow read the user field it sets.
		InitializeUser(currentUser);
		BuildOpenTrades(unitOfWorkFactory, user);
		BuildTradeSubCollections(unitOfWorkFactory, user);
		SubscribeReload(Views.MessageType.ReloadOpenTrades);
	}

	/// <summary>
	/// Income variant: the combined collection maps only share trades, and every filter also
	/// carries the income.
	/// </summary>
	public OpenTradeQueries(IDataSession unitOfWorkFactory, bool breakEarly, UserObject currentUser, IncomeBaseObject income)
	: base(unitOfWorkFactory, breakEarly) {
		InitializeUser(currentUser);
		BuildIncomeOpenTrades(unitOfWorkFactory, user, income);
		BuildIncomeTradeSubCollections(unitOfWorkFactory, user, income);
		SubscribeReload(Views.MessageType.ReloadOpenTrades);
	}

	private void InitializeUser(UserObject currentUser) {
		user = GetLocalObject<UserObject>(currentUser);
		propertyChangedLinks = new PropertyChangedLinker.PropertyChangedLinks(CachedDelegates.Instance.ThrowNotSupported);
	}

	private void BuildOpenTrades(IDataSession unitOfWorkFactory, UserObject userObject) {
		var filterContext = new OpenTradeFilterContext();
		filterContext.User = userObject;
		// The filter is a delegate over the context's method, so the criteria are built against
		// each UnitOfWork when the collection loads rather than here.
		Func<UnitOfWork, CriteriaOperator> criteriaOperatorDeligate = filterContext.BuildUserFilter;

		// Each pair maps a concrete trade type to the factory that creates new trades of it; the
		// four pairs go to CreateTradeCollection as its params array.
		var getOpenTradesFunctions = Tuple.Create(typeof(OpenShareTradeObject), CreateShareTradeSource(filterContext.User));
		var getOpenTradeMarginTradesFunction = Tuple.Create(typeof(OpenShareMarginTradeObject), CreateShareMarginTradeSource(filterContext.User));
		var getOpenFuturesTradesFunction = Tuple.Create(typeof(OpenFuturesTradeObject), CreateFuturesTradeSource(filterContext.User));
		var getOpenForexTradesFunction = Tuple.Create(typeof(OpenForexTradeObject), CreateForexTradeSource(filterContext.User));
		ProcessedOpenTrades = CreateTradeCollection(unitOfWorkFactory, criteriaOperatorDeligate, getOpenTradesFunctions,
			getOpenTradeMarginTradesFunction, getOpenFuturesTradesFunction, getOpenForexTradesFunction);
	}

	private void BuildIncomeOpenTrades(IDataSession unitOfWorkFactory, UserObject userObject, IncomeBaseObject incomeObject) {
		var filterBuilder = new IncomeFilterBuilder();
		filterBuilder.User = userObject;
		filterBuilder.Income = incomeObject;
		Func<UnitOfWork, CriteriaOperator> criteriaOperatorDeligate = filterBuilder.BuildIncomeFilter;
		// One mapping here, so the income collection creates and lists only share trades.
		var getOpenTradesFunctions = Tuple.Create(typeof(OpenShareTradeObject), CreateIncomeShareTradeSource(filterBuilder.User, filterBuilder.Income));
		ProcessedOpenTrades = CreateTradeCollection(unitOfWorkFactory, criteriaOperatorDeligate, getOpenTradesFunctions);
	}

	private DeferredValue<IObjectCollection<OpenTradeBaseObject>> CreateTradeCollection(IDataSession unitOfWorkFactory,
		Func<UnitOfWork, CriteriaOperator> criteriaOperatorDeligate,
		params Tuple<Type, ObjectFactory<OpenTradeBaseObject>>[] loadOpenTradesDeligates) {
		// Gathers the provider, filter, type mappings and owning instance that BuildCollection
		// needs when the deferred value is first read.
		var reloadContext = new ReloadContext();
		reloadContext.Provider = unitOfWorkFactory;
		reloadContext.Filter = criteriaOperatorDeligate;
		reloadContext.TypeMappings = loadOpenTradesDeligates;
		reloadContext.Parent = this;
		return new DeferredValue<IObjectCollection<OpenTradeBaseObject>>(reloadContext.BuildCollection);
	}

	/// <summary>
	/// The holder keeps the user so the returned ObjectFactory delegate can use it each time a
	/// trade is created.
	/// </summary>
	private static ObjectFactory<OpenTradeBaseObject> CreateShareTradeSource(UserObject userObject) {
		var holder = new ShareTradeHolder();
		holder.User = userObject;
		return new ObjectFactory<OpenTradeBaseObject>(holder.CreateShareTrade);
	}

	private static ObjectFactory<OpenTradeBaseObject> CreateShareMarginTradeSource(UserObject userObject) {
		var factory = new ShareMarginTradeFactory();
		factory.User = userObject;
		return new ObjectFactory<OpenTradeBaseObject>(factory.CreateOpenShareMarginTrade);
	}

	private static ObjectFactory<OpenTradeBaseObject> CreateFuturesTradeSource(UserObject userObject) {
		var factory = new ForexTradeFactory();
		factory.User = userObject;
		return new ObjectFactory<OpenTradeBaseObject>(factory.CreateOpenFuturesTrade);
	}

	private static ObjectFactory<OpenTradeBaseObject> CreateForexTradeSource(UserObject userObject) {
		var factory = new ForexTradeFactoryContext();
		factory.User = userObject;
		return new ObjectFactory<OpenTradeBaseObject>(factory.CreateOpenForexTrade);
	}

	/// <summary>
	/// Same pattern as the other sources, but the factory also keeps the income alongside the user.
	/// </summary>
	private static ObjectFactory<OpenTradeBaseObject> CreateIncomeShareTradeSource(UserObject userObject, IncomeBaseObject incomeObject) {
		var factory = new IncomeReinvestmentFactory();
		factory.IncomeBase = incomeObject;
		factory.Owner = userObject;
		return new ObjectFactory<OpenTradeBaseObject>(factory.CreateIncomeReinvestment);
	}

	private static void InitializeOpenTrade(UnitOfWork unitOfWork, UserObject userObject, OpenTradeBaseObject newObject) {
		newObject.UserObject = GetObjectInSession<UserObject>(unitOfWork, userObject);
		newObject.PositionType = PositionType.Long;
		newObject.UpdateAccountBalance = true;

		var quanity = new OpenTradeQuantityObject(unitOfWork);
		newObject.OpenTradeQuantityObjects.Add(quanity);
		newObject.CurrencyConversionRateObject = new CurrencyConversionRateObject(unitOfWork);
		newObject.CurrencyConversionRateObject.ConversionRate = 1.0M;
	}

	/// <summary>
	/// CreateSideTrades is called twice with the same provider and user; only the flag differs,
	/// true for ForexTrades and false for ShareMarginTrades.
	/// </summary>
	private void BuildTradeSubCollections(IDataSession unitOfWorkFactory, UserObject userObject) {
		PendingTrades = CreateShareTrades(unitOfWorkFactory, userObject);
		ForexTrades = CreateSideTrades(unitOfWorkFactory, userObject, true);
		ShareMarginTrades = CreateSideTrades(unitOfWorkFactory, userObject, false);
	}

	private static DeferredValue<UnitOfWorkObjectList<OpenTradeBaseObject>> CreateShareTrades(IDataSession unitOfWorkFactory, UserObject userObject) {
		var queryBuilder = new OpenTradeQueryBuilder();
		queryBuilder.Provider = unitOfWorkFactory;
		queryBuilder.User = userObject;
		return new DeferredValue<UnitOfWorkObjectList<OpenTradeBaseObject>>(queryBuilder.GetOpenTrades);
	}

	/// <summary>
	/// The flag is stored as the loader's IsPending, so both calls share one loader type and differ
	/// only in that setting.
	/// </summary>
	private static DeferredValue<UnitOfWorkObjectList<OpenTradeBaseObject>> CreateSideTrades(IDataSession unitOfWorkFactory, UserObject userObject, bool openShareTrades) {
		var loader = new OpenTradeLoader();
		loader.Provider = unitOfWorkFactory;
		loader.User = userObject;
		loader.IsPending = openShareTrades;
		return new DeferredValue<UnitOfWorkObjectList<OpenTradeBaseObject>>(loader.GetOpenTrades);
	}

	/// <summary>
	/// Mirrors BuildTradeSubCollections, with the income added to every filter so the three lists
	/// fit the income constructor.
	/// </summary>
	private void BuildIncomeTradeSubCollections(IDataSession unitOfWorkFactory, UserObject userObject, IncomeBaseObject incomeObject) {
		PendingTrades = CreateIncomeShareTrades(unitOfWorkFactory, userObject, incomeObject);
		ForexTrades = CreateIncomeSideTrades(unitOfWorkFactory, userObject, incomeObject, true);
		ShareMarginTrades = CreateIncomeSideTrades(unitOfWorkFactory, userObject, incomeObject, false);
	}

	private static DeferredValue<UnitOfWorkObjectList<OpenTradeBaseObject>> CreateIncomeShareTrades(IDataSession unitOfWorkFactory, UserObject userObject, IncomeBaseObject incomeObject) {
		var incomeFilter = new IncomeOpenTradeFilter();
		incomeFilter.User = userObject;
		incomeFilter.IncomeBase = incomeObject;
		incomeFilter.Provider = unitOfWorkFactory;
		return new DeferredValue<UnitOfWorkObjectList<OpenTradeBaseObject>>(incomeFilter.GetIncomeOpenTrades);
	}

	/// <summary>
	/// As in CreateSideTrades, the flag becomes IncomePending on the context; the provider, user
	/// and income are set alongside it.
	/// </summary>
	private static DeferredValue<UnitOfWorkObjectList<OpenTradeBaseObject>> CreateIncomeSideTrades(IDataSession unitOfWorkFactory, UserObject userObject, IncomeBaseObject incomeObject, bool openShareTrades) {
		var filterContext = new IncomeFilterContext();
		filterContext.User = userObject;
		filterContext.Income = incomeObject;
		filterContext.IncomePending = openShareTrades;
		filterContext.Provider = unitOfWorkFactory;
		return new DeferredValue<UnitOfWorkObjectList<OpenTradeBaseObject>>(filterContext.BuildOpenTradeQuery);
	}

	/// <summary>
	/// Reads the Value of the deferred collection that whichever constructor ran set up.
	/// </summary>
	public IObjectCollection<OpenTradeBaseObject> GetAllOpenTrades() {
		return ProcessedOpenTrades.Value;
	}

	/// <summary>
	/// Each list getter reads its deferred list and hands it out as a read-only binding list.
	/// </summary>
	public ReadOnlyCustomBindingList<OpenTradeBaseObject> GetShareTrades() {
		return PendingTrades.Value.GetReadOnlyBindingList();
	}

	public ReadOnlyCustomBindingList<OpenTradeBaseObject> GetBuyTrades() {
		return ForexTrades.Value.GetReadOnlyBindingList();
	}
	public ReadOnlyCustomBindingList<OpenTradeBaseObject> GetSellTrades() {
		return ShareMarginTrades.Value.GetReadOnlyBindingList();
	}

	private void OnTradeDeleting(object sender, ValueEventArgs<OpenTradeBaseObject> args) {
		OpenTradeQuantityAllocator.AllocateQuantities(args.GetValue().OpenTradeQuantityObjects, false);
		OpenTradeQuantityAllocator.AllocateQuantityRanges(args.GetValue().OpenTradeQuantityObjects);
		OpenTradeQuantityAllocator.NormalizeConversionRate(args.GetValue());
	}

	private void OnTradeRemoved(object sender, ValueEventArgs<OpenTradeBaseObject> args) {
		DeleteCloseQuantities(args.GetValue());
	}

	/// <summary>
	/// Removes the close-trade quantities linked to the given open trade, then any closing trade
	/// left with none.
	/// </summary>
	private static void DeleteCloseQuantities(OpenTradeBaseObject Entity) {
		// Flattens each quantity's CloseTradeQuantityObjects into one list, starting from an empty
		// ResultList; a trade with no quantities yields an empty list, and both deletes below then
		// receive empty lists.
		var allCloseTradesLinked = Entity.OpenTradeQuantityObjects.Select(ask => ask.CloseTradeQuantityObjects).Aggregate(new ResultList<CloseTradeQuantityObject>(), (@for, b) => {
			@for.AddRange(b);
			return @for;
		});

		// Collects the closing trades; only those whose quantity list is empty after the delete
		// are removed below. A closing trade that still holds quantities for other positions stays.
		var allCloseEntries = allCloseTradesLinked.Select(CachedDelegates.Instance.GetCloseBase).ToList();

		// Runs before the next delete, so the counts checked there reflect the quantities removed
		// here.
		Entity.UnitOfWork.Delete(allCloseTradesLinked.ToList());
		Entity.UnitOfWork.Delete(allCloseEntries.Where(not => not.CloseTradeQuantityObjects.Count == 0).ToList());
	}

	/// <summary>
	/// Each query helper reads GetAllOpenTrades, so calling it first builds the combined collection
	/// if it is not built yet.
	/// </summary>
	public IObjectSet<OpenTradeBaseObject> CreateOpenTradeQuery() {
		return GetDataSession().CreateQuery<OpenTradeBaseObject>(GetAllOpenTrades());
	}

	public IModelSource<OpenTradeBaseObject, T> GetTradeQuery<T>(T obj) where T : OpenTradeBaseObject {
		return GetDataSession().GetChildSource<OpenTradeBaseObject, T>(GetAllOpenTrades(), obj);
	}

	public IReadOnlyModelCollection<OpenTradeBaseObject, T> GetTradeCollectionQuery<T>(T obj) where T : OpenTradeBaseObject {
		return GetDataSession().GetChildCollection<OpenTradeBaseObject, T>(GetAllOpenTrades(), obj);
	}

	/// <summary>
	/// The opened trades paid from the account within the date range, as the account history lists
	/// them; a pending trade is not booked yet.
	/// </summary>
	public static IEnumerable<OpenTradeBaseObject> GetOpenTradeObjectsFromAccountByDate(bool inTransaction, AccountObject account, IDateRange dateRange) {
		// The first Where is part of the XPO database query; AsEnumerable moves the date check
		// into memory, so IsDateAllowed is called on each loaded trade, and inTransaction is
		// passed to XPQuery with the account's session.
		return new XPQuery<OpenTradeBaseObject>(account.Session, inTransaction)
			.Where(t => t.AccountObject == account && t.IsPending == false)
			.AsEnumerable()
			.Where(t => dateRange.IsDateAllowed(t.TransactionDateTime));
	}
}
