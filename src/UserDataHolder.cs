using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class UserDataHolder
{
    IDataSession session;

    /// <summary>
    /// Builds its own XpoSessionCommitter. The flag is passed straight to it and has no other
    /// effect here.
    /// </summary>
    public UserDataHolder(TypeSafeObjectID<UserObject> leadUser, bool editMode, bool loadOnlyNeededForSmoothWorking = false)
    {
        XpoSessionCommitter sessionCommitter = new XpoSessionCommitter(loadOnlyNeededForSmoothWorking);
        Initialize(leadUser, sessionCommitter, editMode);
    }

    /// <summary>
    /// Uses a session supplied by the caller, so several holders or callers can share one session.
    /// </summary>
    public UserDataHolder(TypeSafeObjectID<UserObject> leadUser, IDataSession sessionCreator, bool editMode)
    {
        Initialize(leadUser, sessionCreator, editMode);
    }

    public IDataSession GetSession()
    {
        return session;
    }

    void SetSession(IDataSession sessionCreator)
    {
        session = sessionCreator;
    }

    /// <summary>
    /// Session is set first because every deferred factory below and LoadUserObject read it. All
    /// services share this same session instance and the same editMode.
    /// </summary>
    void Initialize(TypeSafeObjectID<UserObject> leadUser, IDataSession sessionCreator, bool editMode)
    {
        SetSession(sessionCreator);

        // The user is not loaded here. The lambda reads the user field only when it runs, so
        // services that take user.Value trigger the user load the first time one of them is built.
        user = new DeferredValue<UserObject>(() => LoadUserObject(leadUser));

        // Each factory is deferred until its Value is first read. Building the holder itself
        // touches no database and creates no service.
        currencyConversionMapCache = new DeferredValue<CurrencyConversionMapCache>(() => new CurrencyConversionMapCache(sessionCreator, editMode));
        dataFeedManager = new DeferredValue<DataFeedManager>(() => new DataFeedManager(sessionCreator, editMode, user.Value));
        testingDataSetProvider = new DeferredValue<TestingDataSetProvider>(() => new TestingDataSetProvider(sessionCreator, editMode, user.Value));
        formulaListViewModel = new DeferredValue<FormulaListViewModel>(() => new FormulaListViewModel(sessionCreator, editMode));
        alertManager = new DeferredValue<AlertManager>(() => new AlertManager(sessionCreator, editMode));
        alertResultsViewModel = new DeferredValue<AlertResultStore>(() => new AlertResultStore(sessionCreator, editMode, user.Value));
        accountManager = new DeferredValue<AccountManager>(() => new AccountManager(sessionCreator, editMode, user.Value));
        statusMessageStore = new DeferredValue<StatusMessageStore>(() => new StatusMessageStore(sessionCreator, editMode, user.Value));
        instrumentFormulaStore = new DeferredValue<InstrumentFormulaStore>(() => new InstrumentFormulaStore(sessionCreator, editMode));
        userTradeGroupsModel = new DeferredValue<UserTradeGroupsModel>(() => new UserTradeGroupsModel(sessionCreator, editMode, user.Value));
        tradeGroupUnionController = new DeferredValue<TradeGroupUnionController>(() => new TradeGroupUnionController(sessionCreator, editMode, user.Value));
        brokerageFormulaCache = new DeferredValue<BrokerageFormulaCache>(() => new BrokerageFormulaCache(sessionCreator, editMode));
        currencyCatalog = new DeferredValue<CurrencyCatalog>(() => new CurrencyCatalog(sessionCreator, editMode));
        marketCatalog = new DeferredValue<MarketCatalog>(() => new MarketCatalog(sessionCreator, editMode, user.Value));
        watchListDataSource = new DeferredValue<WatchListDataSource>(() => new WatchListDataSource(sessionCreator, editMode));
        tickerCache = new DeferredValue<TickerCache>(() => new TickerCache(sessionCreator, editMode));
        // Each ticker type gets two collections, one typed as the concrete ticker and one as
        // TickerBaseObject. Both use the same create function, but each is a separate instance
        // built by its own factory.
        stockTickers = new DeferredValue<TickerCollection<StockTickerObject, StockTickerObject>>(() => new TickerCollection<StockTickerObject, StockTickerObject>(sessionCreator, editMode, TickerCache.CreateStockTicker));
        stockTickerBases = new DeferredValue<TickerCollection<StockTickerObject, TickerBaseObject>>(() => new TickerCollection<StockTickerObject, TickerBaseObject>(sessionCreator, editMode, TickerCache.CreateStockTicker));
        currencyPairTickers = new DeferredValue<TickerCollection<CurrencyPairTickerObject, CurrencyPairTickerObject>>(() => new TickerCollection<CurrencyPairTickerObject, CurrencyPairTickerObject>(sessionCreator, editMode, TickerCache.CreateCurrencyPairTicker));
        currencyPairTickerBases = new DeferredValue<TickerCollection<CurrencyPairTickerObject, TickerBaseObject>>(() => new TickerCollection<CurrencyPairTickerObject, TickerBaseObject>(sessionCreator, editMode, TickerCache.CreateCurrencyPairTicker));
        futuresTickers = new DeferredValue<TickerCollection<FuturesTickerObject, FuturesTickerObject>>(() => new TickerCollection<FuturesTickerObject, FuturesTickerObject>(sessionCreator, editMode, TickerCache.CreateFuturesTicker));
        futuresTickerBases = new DeferredValue<TickerCollection<FuturesTickerObject, TickerBaseObject>>(() => new TickerCollection<FuturesTickerObject, TickerBaseObject>(sessionCreator, editMode, TickerCache.CreateFuturesTicker));
        openTradeQueries = new DeferredValue<OpenTradeQueries>(() => new OpenTradeQueries(sessionCreator, editMode, user.Value));
        closedTradesProvider = new DeferredValue<ClosedTradesProvider>(() => new ClosedTradesProvider(sessionCreator, editMode, user.Value));
        australianDividendMapper = new DeferredValue<AustralianDividendMapper>(() => new AustralianDividendMapper(sessionCreator, editMode, user.Value));
        dividendMapper = new DeferredValue<DividendMapper>(() => new DividendMapper(sessionCreator, editMode, user.Value));
        trustDistributionLoader = new DeferredValue<TrustDistributionLoader>(() => new TrustDistributionLoader(sessionCreator, editMode, user.Value));
        customGridListController = new DeferredValue<CustomGridListController>(() => new CustomGridListController(sessionCreator, editMode, user.Value));
        tradeExpenseRepository = new DeferredValue<TradeExpenseRepository>(() => new TradeExpenseRepository(sessionCreator, editMode, user.Value));
        csvDataTemplateCache = new DeferredValue<CsvDataTemplateCache>(() => new CsvDataTemplateCache(sessionCreator, editMode));
        marketTradingHoursTemplateSource = new DeferredValue<MarketTradingHoursTemplateSource>(() => new MarketTradingHoursTemplateSource(sessionCreator, editMode));
    }

    DeferredValue<CurrencyConversionMapCache> currencyConversionMapCache;
    DeferredValue<DataFeedManager> dataFeedManager;
    DeferredValue<TestingDataSetProvider> testingDataSetProvider;
    DeferredValue<FormulaListViewModel> formulaListViewModel;
    DeferredValue<AlertManager> alertManager;
    DeferredValue<AlertResultStore> alertResultsViewModel;
    DeferredValue<AccountManager> accountManager;
    DeferredValue<StatusMessageStore> statusMessageStore;
    DeferredValue<InstrumentFormulaStore> instrumentFormulaStore;
    DeferredValue<UserTradeGroupsModel> userTradeGroupsModel;
    DeferredValue<TradeGroupUnionController> tradeGroupUnionController;
    DeferredValue<BrokerageFormulaCache> brokerageFormulaCache;
    DeferredValue<CurrencyCatalog> currencyCatalog;
    DeferredValue<MarketCatalog> marketCatalog;
    DeferredValue<WatchListDataSource> watchListDataSource;
    DeferredValue<TickerCache> tickerCache;
    DeferredValue<TickerCollection<StockTickerObject, StockTickerObject>> stockTickers;
    DeferredValue<TickerCollection<StockTickerObject, TickerBaseObject>> stockTickerBases;
    DeferredValue<TickerCollection<CurrencyPairTickerObject, CurrencyPairTickerObject>> currencyPairTickers;
    DeferredValue<TickerCollection<CurrencyPairTickerObject, TickerBaseObject>> currencyPairTickerBases;
    DeferredValue<TickerCollection<FuturesTickerObject, FuturesTickerObject>> futuresTickers;
    DeferredValue<TickerCollection<FuturesTickerObject, TickerBaseObject>> futuresTickerBases;
    DeferredValue<OpenTradeQueries> openTradeQueries;
    DeferredValue<ClosedTradesProvider> closedTradesProvider;
    DeferredValue<AustralianDividendMapper> australianDividendMapper;
    DeferredValue<DividendMapper> dividendMapper;
    DeferredValue<TrustDistributionLoader> trustDistributionLoader;
    DeferredValue<CustomGridListController> customGridListController;
    DeferredValue<TradeExpenseRepository> tradeExpenseRepository;
    DeferredValue<CsvDataTemplateCache> csvDataTemplateCache;
    DeferredValue<MarketTradingHoursTemplateSource> marketTradingHoursTemplateSource;

    public CurrencyConversionMapCache GetCurrencyConversionMapsDao()
    {
        return currencyConversionMapCache.Value;
    }

    public DataFeedManager GetActiveDataFeedController()
    {
        return dataFeedManager.Value;
    }

    public TestingDataSetProvider GetTestingDataSetProvider()
    {
        return testingDataSetProvider.Value;
    }

    public FormulaListViewModel TransactionScopeContext()
    {
        return formulaListViewModel.Value;
    }

    public AlertManager GetAlertManager()
    {
        return alertManager.Value;
    }

    public AlertResultStore GetHoldings()
    {
        return alertResultsViewModel.Value;
    }

    public AccountManager GetDividends()
    {
        return accountManager.Value;
    }

    public StatusMessageStore GetPriceHistory()
    {
        return statusMessageStore.Value;
    }

    public InstrumentFormulaStore GetInstrumentFormulaStore()
    {
        return instrumentFormulaStore.Value;
    }

    public UserTradeGroupsModel GetTaxLots()
    {
        return userTradeGroupsModel.Value;
    }

    public TradeGroupUnionController GetTradeGroupUnionController()
    {
        return tradeGroupUnionController.Value;
    }

    public BrokerageFormulaCache GetBrokerageFormulaCache()
    {
        return brokerageFormulaCache.Value;
    }

    public CurrencyCatalog GetTags()
    {
        return currencyCatalog.Value;
    }

    public MarketCatalog GetMarketCatalog()
    {
        return marketCatalog.Value;
    }

    public WatchListDataSource GetCurrencies()
    {
        return watchListDataSource.Value;
    }

    public TickerCache GetTickerCache()
    {
        return tickerCache.Value;
    }

    public TickerCollection<StockTickerObject, StockTickerObject> GetStockTickers()
    {
        return stockTickers.Value;
    }

    public TickerCollection<StockTickerObject, TickerBaseObject> GetStockTickerController()
    {
        return stockTickerBases.Value;
    }

    public TickerCollection<CurrencyPairTickerObject, CurrencyPairTickerObject> GetCurrencyPairTickers()
    {
        return currencyPairTickers.Value;
    }

    public TickerCollection<CurrencyPairTickerObject, TickerBaseObject> GetCurrencyPairTickerBases()
    {
        return currencyPairTickerBases.Value;
    }

    public TickerCollection<FuturesTickerObject, FuturesTickerObject> GetFuturesTickers()
    {
        return futuresTickers.Value;
    }

    public TickerCollection<FuturesTickerObject, TickerBaseObject> GetFuturesTickerController()
    {
        return futuresTickerBases.Value;
    }

    public OpenTradeQueries GetEvents()
    {
        return openTradeQueries.Value;
    }

    public ClosedTradesProvider GetGroups()
    {
        return closedTradesProvider.Value;
    }

    public AustralianDividendMapper GetSplits()
    {
        return australianDividendMapper.Value;
    }

    public DividendMapper GetOptions()
    {
        return dividendMapper.Value;
    }

    public TrustDistributionLoader GetCashFlows()
    {
        return trustDistributionLoader.Value;
    }

    public CustomGridListController GetCustomGridController()
    {
        return customGridListController.Value;
    }

    public TradeExpenseRepository GetGoals()
    {
        return tradeExpenseRepository.Value;
    }

    public CsvDataTemplateCache GetCsvDataTemplateCache()
    {
        return csvDataTemplateCache.Value;
    }

    public MarketTradingHoursTemplateSource GetMarketTradingHoursTemplateSource()
    {
        return marketTradingHoursTemplateSource.Value;
    }

    /// <summary>
    /// Deferred so the user is read through the session only on first access to UserObject or to a
    /// service that needs it.
    /// </summary>
    DeferredValue<UserObject> user;

    public UserObject UserObject
    {
        // Can be null when the id has no stored record, and every service built with user.Value
        // then receives that null.
        get { return user.Value; }
    }

    /// <summary>
    /// Every call opens a new UnitOfWork from the shared session, so the returned user lives in its
    /// own unit. The result is null when no record has that key. Unlike TryGetObject, a record
    /// marked deleted is still returned.
    /// </summary>
    public UserObject LoadUserObject(TypeSafeObjectID<UserObject> userId)
    {
        UnitOfWork unitOfWork = GetSession().CreateUnitOfWork();
        UserObject loadedUser = unitOfWork.GetObjectByKey<UserObject>(userId.Oid);
        return loadedUser;
    }

    /// <summary>
    /// Returns false both when the key is not found and when the record is marked deleted. In the
    /// deleted case, result still holds the deleted object rather than null. Each call uses its own
    /// new UnitOfWork, so objects fetched by separate calls belong to different units.
    /// </summary>
    public bool TryGetObject<T>(TypeSafeObjectID<T> id, out T result) where T : ModelObjectBase
    {
        UnitOfWork unitOfWork = GetSession().CreateUnitOfWork();
        result = unitOfWork.GetObjectByKey<T>(id.Oid);
        if (result == null)
            return false;
        return !result.IsDeleted;
    }

    /// <summary>
    /// Uses the caller's UnitOfWork instead of opening one, so several lookups can share one unit
    /// and be committed together. Like TryGetObject, it returns false for a missing key or a
    /// deleted record, and result may be non-null when it returns false.
    /// </summary>
    public static bool TryGetObjectInUnitOfWork<T>(UnitOfWork unitOfWork, TypeSafeObjectID<T> id, out T result) where T : ModelObjectBase
    {
        result = unitOfWork.GetObjectByKey<T>(id.Oid);
        if (result == null)
            return false;
        return !result.IsDeleted;
    }
}
