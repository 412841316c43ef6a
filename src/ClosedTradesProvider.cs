/*
 * Supplies one user's closed trades to views in three forms: a lazily built collection of all
 * their closings, plus two lazily loaded lists split by the IsPending flag. The collection
 * registers one creation factory per close-trade subtype. Each factory copies the ticker, the
 * account and a new conversion rate from the open trade being closed. Every create, change or
 * delete of a closing reallocates quantities on the open trades it draws from. Static helpers
 * apply user-entered sell quantities, move closings to another ticker, purge closings that have no
 * quantity rows, and query by account and date range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.BusinessModel.UserSellQuantity;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using Views;

public sealed class ClosedTradesProvider : DataSourceBase
{
    /// <summary>
    /// Built on the first call to GetClosedTrades; until then no query runs and Refresh skips it.
    /// </summary>
    private readonly DeferredValue<IObjectCollection<CloseTradeBaseObject>> _closedTrades;
    /// <summary>
    /// Holds the closings with IsPending true, loaded on first read; it is set in CreateTradeLists
    /// during construction, so it is not null once the constructor finishes.
    /// </summary>
    private DeferredValue<UnitOfWorkObjectList<CloseTradeBaseObject>> _pendingTrades;
    /// <summary>
    /// The settled counterpart of _pendingTrades, holding closings with IsPending false; together
    /// the two lists cover every closing of the user.
    /// </summary>
    private DeferredValue<UnitOfWorkObjectList<CloseTradeBaseObject>> _settledTrades;

    public ClosedTradesProvider(IDataSession dataSession, bool dummyDataContext, UserObject user) : base(dataSession, dummyDataContext)
    {
        // Only the deferred wrappers are made here; the user is captured so the later queries and
        // factories filter by it.
        _closedTrades = CreateClosedTradeCollection(dataSession, user);
        CreateTradeLists(dataSession, user);
        // Registers for the same message type that the collection passes to WatchCollection once
        // it is built.
        SubscribeReload(Views.MessageType.ReloadClosedTrades);
    }

    private DeferredValue<IObjectCollection<CloseTradeBaseObject>> CreateClosedTradeCollection(IDataSession dataSession, UserObject user)
    {
        Func<IObjectCollection<CloseTradeBaseObject>> factoryMethod = () =>
        {
            // The user is fetched into whichever unit of work evaluates the criteria, so the
            // comparison uses that session's copy of the user object.
            Func<UnitOfWork, CriteriaOperator> createCriteria = unitOfWork =>
                new XPQuery<CloseTradeBaseObject>(unitOfWork).TransformExpression(closeTrade => closeTrade.UserObject == GetObjectInSession(unitOfWork, user));

            var closedTrades = dataSession.GetCollection<CloseTradeBaseObject>(createCriteria);
            // One factory per concrete subtype; the CreateShareClose-style helpers further down
            // request these subtypes by passing the open trade as the only key.
            closedTrades.RegisterCollection(typeof(CloseShareTradeObject), CreateShareCloseFactory(user));
            closedTrades.RegisterCollection(typeof(CloseShareMarginTradeObject), CreateShareMarginCloseFactory(user));
            closedTrades.RegisterCollection(typeof(CloseFuturesTradeObject), CreateFuturesCloseFactory(user));
            closedTrades.RegisterCollection(typeof(CloseForexTradeObject), CreateForexCloseFactory(user));
            // All three events share one handler, so creating, editing or deleting a closing each
            // rebalances the open trades behind it.
            closedTrades.AddChangedHandler(OnClosedTradeChanged);
            closedTrades.AddDeletedHandler(OnClosedTradeChanged);
            closedTrades.AddCreatedHandler(OnClosedTradeChanged);
            WatchCollection(closedTrades, new[] { Views.MessageType.ReloadClosedTrades });
            return closedTrades;
        };
        return new DeferredValue<IObjectCollection<CloseTradeBaseObject>>(factoryMethod);
    }

    private void CreateTradeLists(IDataSession dataSession, UserObject user)
    {
        _pendingTrades = CreateTradeList(dataSession, user, true);
        _settledTrades = CreateTradeList(dataSession, user, false);
    }

    private static DeferredValue<UnitOfWorkObjectList<CloseTradeBaseObject>> CreateTradeList(IDataSession dataSession, UserObject user, bool isPending)
    {
        Func<UnitOfWorkObjectList<CloseTradeBaseObject>> factoryMethod = () =>
        {
            // Each list gets its own unit of work, apart from the collection's, created only when
            // the list is first read.
            var unitOfWork = dataSession.CreateUnitOfWork();
            Func<UnitOfWork, XPQuery<CloseTradeBaseObject>, IQueryable<CloseTradeBaseObject>> filter = (UnitOfWork queryUnitOfWork, XPQuery<CloseTradeBaseObject> query) =>
                query.Where(closeTrade => closeTrade.UserObject == GetObjectInSession(queryUnitOfWork, user) && closeTrade.IsPending == isPending);

            var tradeList = new UnitOfWorkObjectList<CloseTradeBaseObject>(unitOfWork, filter);
            // Runs inside the deferred factory, so the query still happens only on first access,
            // but that first read returns loaded data.
            tradeList.ForceReload();
            return tradeList;
        };
        return new DeferredValue<UnitOfWorkObjectList<CloseTradeBaseObject>>(factoryMethod);
    }

    private static ObjectFactory<CloseTradeBaseObject> CreateShareCloseFactory(UserObject user)
    {
        return new ObjectFactory<CloseTradeBaseObject>((unitOfWork, arguments) =>
        {
            // Checks the arguments against the expected open-trade type before the cast below, and
            // throws ArgumentException if they do not match.
            if (!ArgumentValidator.Validate(false, arguments, new[] { typeof(OpenShareTradeObject) }))
                throw new ArgumentException(ResourceStrings.Lookup(-467428262));

            var closeTrade = new CloseShareTradeObject(unitOfWork);
            // The open trade is fetched into this unit of work before its references are copied
            // onto the new closing.
            var openTrade = GetObjectInSession(unitOfWork, (OpenShareTradeObject)arguments[0]);
            InitializeCloseTrade(unitOfWork, user, closeTrade, openTrade);
            return closeTrade;
        });
    }

    private static ObjectFactory<CloseTradeBaseObject> CreateShareMarginCloseFactory(UserObject user)
    {
        return new ObjectFactory<CloseTradeBaseObject>((unitOfWork, arguments) =>
        {
            // Same steps as the share factory, for margin share trades.
            if (!ArgumentValidator.Validate(false, arguments, new[] { typeof(OpenShareMarginTradeObject) }))
                throw new ArgumentException(ResourceStrings.Lookup(-467428314));

            var closeTrade = new CloseShareMarginTradeObject(unitOfWork);
            var openTrade = GetObjectInSession(unitOfWork, (OpenShareMarginTradeObject)arguments[0]);
            InitializeCloseTrade(unitOfWork, user, closeTrade, openTrade);
            return closeTrade;
        });
    }

    private static ObjectFactory<CloseTradeBaseObject> CreateFuturesCloseFactory(UserObject user)
    {
        return new ObjectFactory<CloseTradeBaseObject>((unitOfWork, arguments) =>
        {
            // Same steps as the share factory, for futures trades.
            if (!ArgumentValidator.Validate(false, arguments, new[] { typeof(OpenFuturesTradeObject) }))
                throw new ArgumentException(ResourceStrings.Lookup(-467427964));

            var closeTrade = new CloseFuturesTradeObject(unitOfWork);
            var openTrade = GetObjectInSession(unitOfWork, (OpenFuturesTradeObject)arguments[0]);
            InitializeCloseTrade(unitOfWork, user, closeTrade, openTrade);
            return closeTrade;
        });
    }

    private static ObjectFactory<CloseTradeBaseObject> CreateForexCloseFactory(UserObject user)
    {
        return new ObjectFactory<CloseTradeBaseObject>((unitOfWork, arguments) =>
        {
            // Same steps as the share factory, for forex trades.
            if (!ArgumentValidator.Validate(false, arguments, new[] { typeof(OpenForexTradeObject) }))
                throw new ArgumentException(ResourceStrings.Lookup(-467428139));

            var closeTrade = new CloseForexTradeObject(unitOfWork);
            var openTrade = GetObjectInSession(unitOfWork, (OpenForexTradeObject)arguments[0]);
            InitializeCloseTrade(unitOfWork, user, closeTrade, openTrade);
            return closeTrade;
        });
    }

    /// <summary>
    /// The source currency, rate and target currency are copied into a new
    /// CurrencyConversionRateObject rather than reusing the open trade's object. As a result, the
    /// closing owns its rate object, and changing that object leaves the open trade's rate
    /// unchanged.
    /// </summary>
    private static void InitializeCloseTrade(UnitOfWork unitOfWork, UserObject user, CloseTradeBaseObject closeTrade, OpenTradeBaseObject openTrade)
    {
        closeTrade.UserObject = GetObjectInSession(unitOfWork, user);
        closeTrade.UpdateAccountBalance = true;
        closeTrade.TickerBaseObject = openTrade.TickerBaseObject;
        closeTrade.AccountObject = openTrade.AccountObject;
        closeTrade.CurrencyConversionRateObject = new CurrencyConversionRateObject(unitOfWork);
        closeTrade.CurrencyConversionRateObject.SourceCurrencyObject = openTrade.CurrencyConversionRateObject.SourceCurrencyObject;
        closeTrade.CurrencyConversionRateObject.ConversionRate = openTrade.CurrencyConversionRateObject.ConversionRate;
        closeTrade.CurrencyConversionRateObject.TargetCurrencyObject = openTrade.CurrencyConversionRateObject.TargetCurrencyObject;
    }

    public IObjectCollection<CloseTradeBaseObject> GetClosedTrades()
    {
        return _closedTrades.Value;
    }

    public ReadOnlyCustomBindingList<CloseTradeBaseObject> GetClosedTradeCollection()
    {
        // The collection is filtered only by user, so this list holds pending and settled closings
        // alike.
        return GetClosedTrades().DatabaseModelObjectCollection;
    }

    public ReadOnlyCustomBindingList<CloseTradeBaseObject> GetPendingTradeCollection()
    {
        // Reading Value here triggers the first load of the pending list if it has not happened
        // yet.
        return _pendingTrades.Value.GetReadOnlyBindingList();
    }

    public ReadOnlyCustomBindingList<CloseTradeBaseObject> GetSettledTradeCollection()
    {
        return _settledTrades.Value.GetReadOnlyBindingList();
    }

    /// <summary>
    /// For each quantity row of the closing, the owning open trade is reallocated. For example, a
    /// closing with two rows drawn from the same open trade reallocates that trade twice, because
    /// the Select does not remove duplicates.
    /// </summary>
    private void OnClosedTradeChanged(object sender, ValueEventArgs<CloseTradeBaseObject> e)
    {
        var closeTrade = e.GetValue();
        foreach (var openTrade in closeTrade.CloseTradeQuantityObjects.Select(quantity => quantity.OpenTradeQuantityObject.OpenTradeBaseObject))
        {
            // The same order is kept here and in ApplySellQuantities: quantities first, then
            // ranges.
            OpenTradeQuantityAllocator.AllocateQuantities(openTrade.OpenTradeQuantityObjects, false);
            OpenTradeQuantityAllocator.AllocateQuantityRanges(openTrade.OpenTradeQuantityObjects);
        }
        // Runs once per closing, after all of its open trades have been reallocated.
        OpenTradeQuantityAllocator.NormalizeConversionRate(closeTrade);
    }

    private static void ApplySellQuantities(UnitOfWork unitOfWork, CloseTradeBaseObject closedTrade, UserSellQuantitiesList userSellQuantityList)
    {
        // Edit entries resize or remove an existing row, new entries add a row only for a positive
        // amount, and any other subtype throws.
        foreach (UserSellQuantityBase sellQuantity in userSellQuantityList.BusinessModels)
        {
            if (sellQuantity is EditUserSellQuantity editSellQuantity)
            {
                var closeTradeQuantity = editSellQuantity.CloseTradeQuantityObject;
                // The open trade's quantity list is taken before the row may be deleted, and it is
                // then reallocated whether the row was deleted or resized.
                IList<OpenTradeQuantityObject> openTradeQuantities = closeTradeQuantity.OpenTradeQuantityObject.OpenTradeBaseObject.OpenTradeQuantityObjects;
                // For example, editing a row to 0 deletes it, while editing it to 25 sets its
                // Quantity to 25.
                if (editSellQuantity.QuantityToSell == decimal.Zero)
                    closeTradeQuantity.Delete();
                else
                    closeTradeQuantity.Quantity = editSellQuantity.QuantityToSell;

                OpenTradeQuantityAllocator.AllocateQuantities(openTradeQuantities, false);
                OpenTradeQuantityAllocator.AllocateQuantityRanges(openTradeQuantities);
            }
            else if (sellQuantity is NewUserSellQuantity)
            {
                // A new entry left at zero adds nothing, so untouched entries create no empty
                // rows.
                if (sellQuantity.QuantityToSell > decimal.Zero)
                {
                    var newCloseTradeQuantity = new CloseTradeQuantityObject(unitOfWork)
                    {
                        Quantity = sellQuantity.QuantityToSell,
                        CloseTradeBaseObject = closedTrade
                    };
                    // The row is linked from both sides: it points to the closing, and it is added
                    // to the open-trade quantity's collection.
                    sellQuantity.OpenTradeQuantityObject.CloseTradeQuantityObjects.Add(newCloseTradeQuantity);
                }
            }
            else
            {
                throw new Exception(string.Format(ResourceStrings.Lookup(-467423980), ResourceStrings.Lookup(-467427994), sellQuantity.GetType()));
            }
        }
    }

    public static void UpdateTickerForClosedTrades(TypeSafeObjectID<UserObject> userId, TickerKey tickerKey, TickerKey newTickerKey, DateTime fromDate, bool allUsers)
    {
        // Uses a standalone unit of work, so these changes are committed separately from any
        // session held by a provider instance.
        using (var unitOfWork = new UnitOfWork())
        {
            // The target ticker must exist; otherwise a BusinessException is thrown before any
            // closing is touched.
            if (!UserDataHolder.TryGetObjectInUnitOfWork<TickerBaseObject>(unitOfWork, newTickerKey, out var newTicker))
                throw new BusinessException(ResourceStrings.Lookup(-467428087));

            // When allUsers is true, userId is ignored. Only closings whose ticker Oid matches
            // tickerKey and whose transaction time is at or after fromDate are selected.
            var closedTrades = new XPQuery<CloseTradeBaseObject>(unitOfWork)
                .Where(closeTrade => (closeTrade.UserObject.Oid == userId.Oid || allUsers)
                                     && closeTrade.TickerBaseObject.Oid == tickerKey.Oid
                                     && closeTrade.TransactionDateTime >= fromDate);
            foreach (var closeTrade in closedTrades)
                closeTrade.TickerBaseObject = newTicker;

            // A single commit covers all the retargeted closings.
            unitOfWork.CommitChanges();
        }
    }

    public static void SaveSellQuantities(CloseTradeBaseObject closedTrade, UserSellQuantitiesList userSellQuantityList)
    {
        // Changes are made in the closing's own unit of work; nothing here commits, so saving is
        // left to the caller.
        ApplySellQuantities(closedTrade.UnitOfWork, closedTrade, userSellQuantityList);
    }

    public static void SaveSellQuantities(CloseTradeBaseObject closedTrade)
    {
    }

    /// <summary>
    /// Does the same work as the two-argument SaveSellQuantities.
    /// </summary>
    public static void SyncSellQuantities(CloseTradeBaseObject closedTrade, UserSellQuantitiesList userSellQuantityList)
    {
        ApplySellQuantities(closedTrade.UnitOfWork, closedTrade, userSellQuantityList);
    }

    public static CloseShareTradeObject CreateShareClose(IObjectCollection<CloseTradeBaseObject> dataService, OpenShareTradeObject openShareTradeObject)
    {
        // Passes the open trade as the single key for the CloseShareTradeObject subtype, which is
        // the argument the share factory above validates and casts.
        return dataService.GetByKeys<CloseShareTradeObject>(new object[] { openShareTradeObject });
    }

    public static CloseShareMarginTradeObject CreateShareMarginClose(IObjectCollection<CloseTradeBaseObject> dataService, OpenShareMarginTradeObject openShareMarginObject)
    {
        return dataService.GetByKeys<CloseShareMarginTradeObject>(new object[] { openShareMarginObject });
    }

    public static CloseFuturesTradeObject CreateFuturesClose(IObjectCollection<CloseTradeBaseObject> dataService, OpenFuturesTradeObject openFuturesTradeObjectObject)
    {
        return dataService.GetByKeys<CloseFuturesTradeObject>(new object[] { openFuturesTradeObjectObject });
    }

    public static CloseForexTradeObject CreateForexClose(IObjectCollection<CloseTradeBaseObject> dataService, OpenForexTradeObject openForexTradeObjectObject)
    {
        return dataService.GetByKeys<CloseForexTradeObject>(new object[] { openForexTradeObjectObject });
    }

    public IObjectSet<CloseTradeBaseObject> GetClosedTradeCache()
    {
        // Builds the closed-trade collection first if it does not exist yet.
        return GetDataSession().CreateQuery<CloseTradeBaseObject>(GetClosedTrades());
    }

    public IReadOnlyModelCollection<CloseTradeBaseObject, T> GetClosedTradeResult<T>(T dataContext) where T : CloseTradeBaseObject
    {
        // Also builds the closed-trade collection on first use; the child collection is scoped to
        // dataContext.
        return GetDataSession().GetChildCollection<CloseTradeBaseObject, T>(GetClosedTrades(), dataContext);
    }

    public IModelSource<CloseTradeBaseObject, T> GetClosedTradeAsyncResult<T>(T dataContext) where T : CloseTradeBaseObject
    {
        return GetDataSession().GetChildSource<CloseTradeBaseObject, T>(GetClosedTrades(), dataContext);
    }

    public static ModelChangeLogger<T> CreateCloseTrade<T>(UserObject user, IObjectEvents<T> objectEvents) where T : CloseTradeBaseObject
    {
        // Builds a logger for a closing alone; the false flag and the looked-up text are passed to
        // the logger unchanged.
        return new ModelChangeLogger<T>(user, false, ResourceStrings.Lookup(-467428033), objectEvents);
    }

    public static ModelChangeLogger<T> CreateCloseTrade<T>(UserObject user, IObjectEvents<T> objectEvents, T sourceObject, IObjectCollection<TradeExpenseObject> tradeExpenseObjects, IObjectCollection<TradingNoteObject> tradingNoteObjects) where T : CloseTradeBaseObject
    {
        // Extends the basic logger with trade expenses and trading notes as associations of
        // sourceObject.
        var changeLogger = CreateCloseTrade(user, objectEvents);
        changeLogger.AddAssociation<TradeExpenseObject>(sourceObject, ResourceStrings.Lookup(-467430707), ResourceStrings.Lookup(-467430703), tradeExpenseObjects);
        changeLogger.AddAssociation<TradingNoteObject>(sourceObject, ResourceStrings.Lookup(-467430683), ResourceStrings.Lookup(-467430776), tradingNoteObjects);
        return changeLogger;
    }

    public static void DeleteEmptyCloseTrades()
    {
        using (var unitOfWork = new DevExpress.Xpo.UnitOfWork())
        {
            // No user filter is applied, so closings without quantity rows are removed for every
            // user in one commit.
            var queryables = unitOfWork.Query<CloseTradeBaseObject>().Where(closedTradeBaseObject => closedTradeBaseObject.CloseTradeQuantityObjects.Count == 0);
            unitOfWork.Delete(queryables.ToList());
            unitOfWork.CommitChanges();
        }
    }

    public override void Refresh()
    {
        // Only values already created are refreshed, so a refresh never forces a first load.
        if (_closedTrades.IsValueCreated())
            GetClosedTrades().Refresh();

        if (_pendingTrades.IsValueCreated())
            _pendingTrades.Value.Refresh();

        if (_settledTrades.IsValueCreated())
            _settledTrades.Value.Refresh();

        // Raised even when none of the three values has been built yet.
        RaiseRefreshed(this, EventArgs.Empty);
    }

    /// <summary>
    /// The closings paid into the account within the date range, as the account history lists them;
    /// a pending closing is not booked yet.
    /// </summary>
    public static IEnumerable<CloseTradeBaseObject> GetCloseTradeObjectsFromAccountByDate(bool inTransaction, AccountObject account, IDateRange dateRange)
    {
        // The account and pending filters go into the database query, while the date range is
        // tested in memory after AsEnumerable; the result is lazy and repeats that check on each
        // enumeration.
        return new XPQuery<CloseTradeBaseObject>(account.Session, inTransaction)
            .Where(t => t.AccountObject == account && t.IsPending == false)
            .AsEnumerable()
            .Where(t => dateRange.IsDateAllowed(t.TransactionDateTime));
    }
}
