/*
 * Builds business-model objects from database records on demand and keeps one instance per record
 * ID, so every caller asking for the same record gets the same model object. Each entity kind has
 * a Get method that looks in its dictionary and, on a miss, builds the model from the given
 * database object and stores it. Most kinds also have a TryGet method that first fetches the
 * database object by ID from the UserDataHolder and then hands it to that Get method. Tickers,
 * incomes and historical dividends each share one dictionary across several subtypes, so their
 * typed getters cast the cached entry back. Trades are never built here: callers register them
 * through the two AddCloseTradeQuantity overloads, and open trades are also indexed by ticker key.
 */
using PortfolioManager.BusinessModel;
using System.Collections.Generic;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Core;
using TradingNoteObject = PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject;

/// <summary>
/// Model class storing all modelled objects that are loaded from the database
/// </summary>
public sealed class EntityCache
{
    /// <summary>
    /// Source of the database objects for every TryGet method; the Get methods never read it and
    /// work only from the object they are handed.
    /// </summary>
    private readonly UserDataHolder Database;
    /// <summary>
    /// Each dictionary below maps a database ID to the single model built for it; entries are added
    /// on first request, and nothing in this class removes or replaces them.
    /// </summary>
    private Dictionary<TypeSafeObjectID<AccountObject>, Account> accounts;
    private Dictionary<TypeSafeObjectID<TradeGroupObject>, TradeGroup> tradeGroups;
    private Dictionary<TypeSafeObjectID<TradeGroupUnionObject>, TradeGroupUnion> tradeGroupUnions;
    private Dictionary<TypeSafeObjectID<WatchListObject>, WatchListViewModel> watchLists;
    private Dictionary<TypeSafeObjectID<MarketObject>, Market> markets;
    private Dictionary<TypeSafeObjectID<MarketTradingHoursTemplateObject>, MarketTradingHoursViewModel> marketTradingHoursTemplates;
    private Dictionary<TypeSafeObjectID<MarketTradingHoursPeriodObject>, MarketTradingHoursPeriodModel> marketTradingHoursPeriods;
    /// <summary>
    /// Shared by stock, currency-pair and futures tickers and keyed by TickerKey rather than an
    /// object ID, so each key holds one ticker of whichever subtype was cached first.
    /// </summary>
    private Dictionary<TickerKey, TickerBase> tickerBases;
    /// <summary>
    /// Holds both plain and Australian historical dividend models under one set of IDs; see
    /// GetHistoricalDividend for how Australian records keep their subtype.
    /// </summary>
    private Dictionary<TypeSafeObjectID<HistoricalDividendObject>, HistoricalDividend> historicalDividends;        
    /// <summary>
    /// Keyed by currency code, not by database ID, so two currency records with the same code share
    /// one Currency.
    /// </summary>
    private Dictionary<string, Currency> currencies;
    private Dictionary<TypeSafeObjectID<CurrencyConversionRateObject>, CurrencyConversionRateViewModel> currencyConversionRates;        
    private Dictionary<TypeSafeObjectID<OutputFieldFormulaObject>, OutputFieldFormula> outputFieldFormulas;
    private Dictionary<TypeSafeObjectID<TradeExpenseObject>, TradeExpense> tradeExpenses;
    private Dictionary<TypeSafeObjectID<CustomGridColumnObject>, CustomGridColumn> customGridColumns;
    private Dictionary<TypeSafeObjectID<AssignedIncomeQuantityObject>, AssignedIncomeQuantityViewModel> assignedIncomeQuantities;
    /// <summary>
    /// Shared by Australian dividends, dividends and trust distributions; the typed getters cast
    /// the stored IncomeModel back to their subtype.
    /// </summary>
    private Dictionary<TypeSafeObjectID<IncomeBaseObject>, IncomeModel> incomes;
    private Dictionary<TypeSafeObjectID<PayoutObject>, IncomePayout> payouts;
    private Dictionary<TypeSafeObjectID<OpenTradeQuantityAdjustmentObject>, QuantityAdjustmentViewModel> adjustments;
    private Dictionary<TypeSafeObjectID<CurrencyConversionMapObject>, CurrencyConversionMap> currencyConversionMaps;
    private Dictionary<TypeSafeObjectID<TradingNoteObject>, TradingNoteModel> tradingNotes;        
    /// <summary>
    /// Close and open trades are filled only through the AddCloseTradeQuantity overloads; no getter
    /// here builds a trade.
    /// </summary>
    private Dictionary<TypeSafeObjectID<CloseTradeQuantityObject>, TradeBase> closeTradeBases;		
    private Dictionary<TypeSafeObjectID<OpenTradeBaseObject>, TradeBase> openTradeBases;
    /// <summary>
    /// Groups registered open trades by their ticker's key; exposed through GetTickerTradeBases as
    /// a read-only map from key to a collection of trades.
    /// </summary>
    private PropertyDependencyTree<TickerKey, TradeBase> tradesByTickerKey;

    /// <summary>
    /// Keeps the data holder for the TryGet methods and starts with every container empty, so the
    /// first request for any record builds its model.
    /// </summary>
    public EntityCache(UserDataHolder database)
    {
        Database = database;			
        InitGenericContainers();
    }

    /// <summary>
    /// These members hand out the live containers, not snapshots, so a caller holding one sees
    /// models added later; adding through a Get call while a caller enumerates one of these views
    /// makes that enumeration throw InvalidOperationException, as with any Dictionary.
    /// </summary>
    public IReadOnlyDictionary<TypeSafeObjectID<AccountObject>, Account> GetAccounts() => accounts;
    public IReadOnlyDictionary<TypeSafeObjectID<TradeGroupObject>, TradeGroup> TradeGroups => tradeGroups;
    public IReadOnlyDictionary<TypeSafeObjectID<TradeGroupUnionObject>, TradeGroupUnion> GetTradeGroupUnions() => tradeGroupUnions;
    public IReadOnlyDictionary<TypeSafeObjectID<WatchListObject>, WatchListViewModel> GetWatchLists() => watchLists;
    public IReadOnlyDictionary<TypeSafeObjectID<MarketObject>, Market> GetMarkets() => markets;
    public IReadOnlyDictionary<TypeSafeObjectID<MarketTradingHoursTemplateObject>, MarketTradingHoursViewModel> GetMarketTradingHoursTemplates() => marketTradingHoursTemplates;
    public IReadOnlyDictionary<TypeSafeObjectID<MarketTradingHoursPeriodObject>, MarketTradingHoursPeriodModel> GetMarketTradingHoursPeriods() => marketTradingHoursPeriods;
    public IReadOnlyDictionary<TickerKey, TickerBase> GetTickerBases() => tickerBases;
    public IReadOnlyDictionary<TypeSafeObjectID<HistoricalDividendObject>, HistoricalDividend> HistoricalDividends => historicalDividends;
    public IReadOnlyDictionary<string, Currency> GetCurrencies() => currencies;
    public IReadOnlyDictionary<TypeSafeObjectID<CurrencyConversionRateObject>, CurrencyConversionRateViewModel> GetCurrencyConversionRates() => currencyConversionRates;
    public IReadOnlyDictionary<TypeSafeObjectID<OutputFieldFormulaObject>, OutputFieldFormula> OutputFieldFormulas => outputFieldFormulas;
    public IReadOnlyDictionary<TypeSafeObjectID<TradeExpenseObject>, TradeExpense> TradeExpenses => tradeExpenses;
    public IReadOnlyDictionary<TypeSafeObjectID<CustomGridColumnObject>, CustomGridColumn> GetCustomGridColumns() => customGridColumns;
    public IReadOnlyDictionary<TypeSafeObjectID<AssignedIncomeQuantityObject>, AssignedIncomeQuantityViewModel> GetAssignedIncomeQuantities() => assignedIncomeQuantities;
    public IReadOnlyDictionary<TypeSafeObjectID<IncomeBaseObject>, IncomeModel> GetIncomeBases() => incomes;
    public IReadOnlyDictionary<TypeSafeObjectID<PayoutObject>, IncomePayout> GetPayouts() => payouts;
    public IReadOnlyDictionary<TypeSafeObjectID<OpenTradeQuantityAdjustmentObject>, QuantityAdjustmentViewModel> Adjustments => adjustments;
    public IReadOnlyDictionary<TypeSafeObjectID<CurrencyConversionMapObject>, CurrencyConversionMap> GetCurrencyConversionMaps() => currencyConversionMaps;
    public IReadOnlyDictionary<TypeSafeObjectID<TradingNoteObject>, TradingNoteModel> TradingNotes => tradingNotes;
	
	public IReadOnlyDictionary<TypeSafeObjectID<CloseTradeQuantityObject>, TradeBase> GetCloseTradeQuantities() => closeTradeBases;
    public IReadOnlyDictionary<TypeSafeObjectID<OpenTradeBaseObject>, TradeBase> GetOpenTradeBases() => openTradeBases;
    /// <summary>
    /// Only open trades registered through AddCloseTradeQuantity appear here, each listed under the
    /// key of its ticker.
    /// </summary>
    public IReadOnlyDictionary<TickerKey, IReadOnlyCollection<TradeBase>> GetTickerTradeBases() => tradesByTickerKey;


    /// <summary>
    /// Called only from the constructor, so every field is non-null before any getter or Add method
    /// runs.
    /// </summary>
    private void InitGenericContainers()
    {
        accounts = new Dictionary<TypeSafeObjectID<AccountObject>, Account>();
        tradeGroups = new Dictionary<TypeSafeObjectID<TradeGroupObject>, TradeGroup>();
        tradeGroupUnions = new Dictionary<TypeSafeObjectID<TradeGroupUnionObject>, TradeGroupUnion>();
        watchLists = new Dictionary<TypeSafeObjectID<WatchListObject>, WatchListViewModel>();
        markets = new Dictionary<TypeSafeObjectID<MarketObject>, Market>();
        marketTradingHoursTemplates = new Dictionary<TypeSafeObjectID<MarketTradingHoursTemplateObject>, MarketTradingHoursViewModel>();
        marketTradingHoursPeriods = new Dictionary<TypeSafeObjectID<MarketTradingHoursPeriodObject>, MarketTradingHoursPeriodModel>();
        tickerBases = new Dictionary<TickerKey, TickerBase>();
        historicalDividends = new Dictionary<TypeSafeObjectID<HistoricalDividendObject>, HistoricalDividend>();
        currencies = new Dictionary<string, Currency>();
        currencyConversionRates = new Dictionary<TypeSafeObjectID<CurrencyConversionRateObject>, CurrencyConversionRateViewModel>();			
		outputFieldFormulas = new Dictionary<TypeSafeObjectID<OutputFieldFormulaObject>, OutputFieldFormula>();
        tradeExpenses = new Dictionary<TypeSafeObjectID<TradeExpenseObject>, TradeExpense>();            
		assignedIncomeQuantities = new Dictionary<TypeSafeObjectID<AssignedIncomeQuantityObject>, AssignedIncomeQuantityViewModel>();
        incomes = new Dictionary<TypeSafeObjectID<IncomeBaseObject>, IncomeModel>();
        payouts = new Dictionary<TypeSafeObjectID<PayoutObject>, IncomePayout>();
        adjustments = new Dictionary<TypeSafeObjectID<OpenTradeQuantityAdjustmentObject>, QuantityAdjustmentViewModel>();
        customGridColumns = new Dictionary<TypeSafeObjectID<CustomGridColumnObject>, CustomGridColumn>();
        currencyConversionMaps = new Dictionary<TypeSafeObjectID<CurrencyConversionMapObject>, CurrencyConversionMap>();
        tradingNotes = new Dictionary<TypeSafeObjectID<TradingNoteObject>, TradingNoteModel>();			
        closeTradeBases = new Dictionary<TypeSafeObjectID<CloseTradeQuantityObject>, TradeBase>();
        openTradeBases = new Dictionary<TypeSafeObjectID<OpenTradeBaseObject>, TradeBase>();
        tradesByTickerKey = new PropertyDependencyTree<TickerKey, TradeBase>();
    }

    /// <summary>
    /// Checks the database first, not the cache: an ID whose record the UserDataHolder cannot find
    /// returns false with a null model even if a model for it was cached earlier. On a hit the
    /// record goes through GetCurrencyConversionMap, so the returned map is the cached instance
    /// when one exists. The other TryGet methods below follow this same pattern.
    /// </summary>
    public bool TryGetCurrencyConversionMap(
        IBusinessModelState businessModelState,
        TypeSafeObjectID<CurrencyConversionMapObject> currencyConversionMapId,
        out CurrencyConversionMap currencyConversionMap)
    {
        if (Database.TryGetObject(currencyConversionMapId, out var currencyConversionMapObject))
        {
            currencyConversionMap = GetCurrencyConversionMap(businessModelState, currencyConversionMapObject);
            return true;
        }

        currencyConversionMap = null;
        return false;
    }

    /// <summary>
    /// Returns the cached map for the record's ID, or builds, stores and returns a new one. The
    /// businessModelState is used only when building, so a later call with a different state still
    /// returns the map built with the first. The lookup before Add keeps Dictionary.Add from
    /// meeting an existing key, which would throw ArgumentException.
    /// </summary>
    public CurrencyConversionMap GetCurrencyConversionMap(IBusinessModelState businessModelState, CurrencyConversionMapObject currencyConversionMapObject)
    {
        if (!currencyConversionMaps.TryGetValue(currencyConversionMapObject.TypeSafeCurrencyConversionMapObjectID, out var currencyConversionMap))
        {
            currencyConversionMap = new CurrencyConversionMap(businessModelState, currencyConversionMapObject);
            // Stored under the ID read from the new model's own record while the lookup above used
            // the input record's ID; the two must agree for later lookups to hit.
            currencyConversionMaps.Add(currencyConversionMap.CurrencyConversionMapObject.TypeSafeCurrencyConversionMapObjectID, currencyConversionMap);
        }

        return currencyConversionMap;
    }

    /// <summary>
    /// Resolves a trade-group ID through the database and returns the shared TradeGroup, or false
    /// and null when the record is absent.
    /// </summary>
    public bool TryGetTradeGroup(IBusinessModelState businessModelState, TypeSafeObjectID<TradeGroupObject> tradeGroupId, out TradeGroup tradeGroup)
    {
        if (Database.TryGetObject(tradeGroupId, out var tradeGroupObject))
        {
            tradeGroup = GetTradeGroup(businessModelState, tradeGroupObject);
            return true;
        }

        tradeGroup = null;
        return false;
    }

    /// <summary>
    /// Same cache-or-create step for trade groups: two calls with the same record return
    /// reference-equal groups, and the state passed on the first call is the one the group keeps.
    /// </summary>
    public TradeGroup GetTradeGroup(IBusinessModelState businessModelState, TradeGroupObject tradeGroupObject)
    {
        if (!tradeGroups.TryGetValue(tradeGroupObject.TypeSafeTradeGroupObjectID, out var tradeGroup))
        {
            tradeGroup = new TradeGroup(businessModelState, tradeGroupObject);
            tradeGroups.Add(tradeGroup.TradeGroupObject.TypeSafeTradeGroupObjectID, tradeGroup);
        }

        return tradeGroup;
    }

    /// <summary>
    /// Fetches the union record by ID and defers to GetTradeGroupUnion; false and a null union when
    /// the database has no such record.
    /// </summary>
    public bool TryGetTradeGroupUnion(IBusinessModelState businessModelState, TypeSafeObjectID<TradeGroupUnionObject> tradeGroupUnionId, out TradeGroupUnion tradeGroupUnion)
    {
        if (Database.TryGetObject(tradeGroupUnionId, out var tradeGroupUnionObject))
        {
            tradeGroupUnion = GetTradeGroupUnion(businessModelState, tradeGroupUnionObject);
            return true;
        }

        tradeGroupUnion = null;
        return false;
    }

    /// <summary>
    /// Unions live in their own dictionary with their own ID type, so a union never collides with a
    /// trade group even if their underlying IDs coincide.
    /// </summary>
    public TradeGroupUnion GetTradeGroupUnion(IBusinessModelState businessModelState, TradeGroupUnionObject tradeGroupUnionObject)
    {
        if (!tradeGroupUnions.TryGetValue(tradeGroupUnionObject.TypeSafeTradeGroupUnionObjectID, out var tradeGroupUnion))
        {
            tradeGroupUnion = new TradeGroupUnion(businessModelState, tradeGroupUnionObject);
            tradeGroupUnions.Add(tradeGroupUnion.TradeGroupUnionObject.TypeSafeTradeGroupUnionObjectID, tradeGroupUnion);
        }

        return tradeGroupUnion;
    }

    /// <summary>
    /// Fetches the watch-list record by ID; on success the returned view model is the cached one.
    /// </summary>
    public bool TryGetWatchList(IBusinessModelState businessModelState, TypeSafeObjectID<WatchListObject> watchListId, out WatchListViewModel watchList)
    {
        if (Database.TryGetObject(watchListId, out var watchListObject))
        {
            watchList = GetWatchList(businessModelState, watchListObject);
            return true;
        }

        watchList = null;
        return false;
    }

    /// <summary>
    /// Builds at most one WatchListViewModel per watch-list ID; later calls reuse it regardless of
    /// the state argument.
    /// </summary>
    public WatchListViewModel GetWatchList(IBusinessModelState businessModelState, WatchListObject watchListObject)
    {
        if (!watchLists.TryGetValue(watchListObject.TypeSafeWatchListObjectID, out var watchList))
        {
            watchList = new WatchListViewModel(businessModelState, watchListObject);
            watchLists.Add(watchList.WatchListObject.TypeSafeWatchListObjectID, watchList);
        }

        return watchList;
    }

    /// <summary>
    /// Market counterpart of the TryGet pattern: database lookup by ID, then the shared Market from
    /// GetMarket.
    /// </summary>
    public bool TryGetMarket(IBusinessModelState businessModelState, TypeSafeObjectID<MarketObject> marketId, out Market market)
    {
        if (Database.TryGetObject(marketId, out var marketObject))
        {
            market = GetMarket(businessModelState, marketObject);
            return true;
        }

        market = null;
        return false;
    }

    /// <summary>
    /// One Market per market ID, built with the state of the first call that missed the cache.
    /// </summary>
    public Market GetMarket(IBusinessModelState businessModelState, MarketObject marketObject)
    {
        if (!markets.TryGetValue(marketObject.TypeSafeMarketObjectID, out var market))
        {
            market = new Market(businessModelState, marketObject);
            markets.Add(market.MarketObject.TypeSafeMarketObjectID, market);
        }

        return market;
    }

    /// <summary>
    /// Resolves a trading-hours template ID through the database and returns its cached view model.
    /// </summary>
    public bool TryGetMarketTradingHoursTemplate(IBusinessModelState businessModelState, TypeSafeObjectID<MarketTradingHoursTemplateObject> marketTradingHoursTemplateId, out MarketTradingHoursViewModel marketTradingHoursTemplate)
    {
        if (Database.TryGetObject(marketTradingHoursTemplateId, out var marketTradingHoursTemplateObject))
        {
            marketTradingHoursTemplate = GetMarketTradingHoursTemplate(businessModelState, marketTradingHoursTemplateObject);
            return true;
        }

        marketTradingHoursTemplate = null;
        return false;
    }

    /// <summary>
    /// Templates are cached by their own ID type, separate from the periods below.
    /// </summary>
    public MarketTradingHoursViewModel GetMarketTradingHoursTemplate(IBusinessModelState businessModelState, MarketTradingHoursTemplateObject marketTradingHoursTemplateObject)
    {
        if (!marketTradingHoursTemplates.TryGetValue(marketTradingHoursTemplateObject.TypeSafeMarketTradingHoursTemplateObjectID, out var marketTradingHoursTemplate))
        {
            marketTradingHoursTemplate = new MarketTradingHoursViewModel(businessModelState, marketTradingHoursTemplateObject);
            marketTradingHoursTemplates.Add(marketTradingHoursTemplate.MarketTradingHoursTemplateObject.TypeSafeMarketTradingHoursTemplateObjectID, marketTradingHoursTemplate);
        }

        return marketTradingHoursTemplate;
    }

    /// <summary>
    /// Resolves a trading-hours period ID through the database and returns its cached model.
    /// </summary>
    public bool TryGetMarketTradingHoursPeriod(IBusinessModelState businessModelState, TypeSafeObjectID<MarketTradingHoursPeriodObject> marketTradingHourPeriodId, out MarketTradingHoursPeriodModel marketTradingHourPeriod)
    {
        if (Database.TryGetObject(marketTradingHourPeriodId, out var marketTradingHourPeriodObject))
        {
            marketTradingHourPeriod = GetMarketTradingHoursPeriod(businessModelState, marketTradingHourPeriodObject);
            return true;
        }

        marketTradingHourPeriod = null;
        return false;
    }

    /// <summary>
    /// One MarketTradingHoursPeriodModel per period ID; repeated calls return the same instance.
    /// </summary>
    public MarketTradingHoursPeriodModel GetMarketTradingHoursPeriod(IBusinessModelState businessModelState, MarketTradingHoursPeriodObject marketTradingHourPeriodObject)
    {
        if (!marketTradingHoursPeriods.TryGetValue(marketTradingHourPeriodObject.TypeSafeMarketTradingHoursPeriodObjectID, out var marketTradingHoursPeriod))
        {
            marketTradingHoursPeriod = new MarketTradingHoursPeriodModel(businessModelState, marketTradingHourPeriodObject);
            marketTradingHoursPeriods.Add(marketTradingHoursPeriod.MarketTradingHoursPeriodObject.TypeSafeMarketTradingHoursPeriodObjectID, marketTradingHoursPeriod);
        }

        return marketTradingHoursPeriod;
    }

    /// <summary>
    /// Looks the record up by TickerKey, so the database returns whichever ticker subtype that key
    /// names, and GetTickerBase then picks the model class from the record's runtime type.
    /// </summary>
    public bool TryGetTickerBase(IBusinessModelState businessModelState, TickerKey tickerKey, out TickerBase tickerBase)
    {
        if (Database.TryGetObject(tickerKey, out var tickerBaseObject))
        {
            tickerBase = GetTickerBase(businessModelState, tickerBaseObject);
            return true;
        }

        tickerBase = null;
        return false;
    }

    /// <summary>
    /// On a cache miss the record's runtime type selects the model, tested as stock, then currency
    /// pair, then futures; the first matching pattern wins. Any other TickerBaseObject subtype
    /// throws a System.Exception naming its type. A cache hit returns the stored ticker without
    /// comparing its type with the record.
    /// </summary>
    public TickerBase GetTickerBase(IBusinessModelState businessModelState, TickerBaseObject tickerBaseObject)
    {
        if (!tickerBases.TryGetValue(tickerBaseObject.TickerKey, out var tickerBase))
        {
            if (tickerBaseObject is StockTickerObject stockTickerObject)
            {
                tickerBase = GetNewStockTicker(businessModelState, stockTickerObject);					
            }
            else if (tickerBaseObject is CurrencyPairTickerObject currencyPairTickerObject)
            {
                tickerBase = GetNewCurrencyPairTicker(businessModelState, currencyPairTickerObject);					
            }
            else if (tickerBaseObject is FuturesTickerObject futuresTickerObject)
            {
                tickerBase = GetNewFuturesTicker(businessModelState, futuresTickerObject);					
            }
            else
            {
                // Thrown before the Add below, so an unsupported record leaves tickerBases
                // unchanged.
                throw new System.Exception($"{nameof(tickerBaseObject)} is not of expected type, {tickerBaseObject.GetType()}");
            }

            tickerBases.Add(tickerBase.TickerBaseObject.TickerKey, tickerBase);
        }

        return tickerBase;
    }

    /// <summary>
    /// Typed lookup for stock tickers; the database is queried by the stock-ticker ID, while the
    /// cache below is keyed by the record's TickerKey.
    /// </summary>
    public bool TryGetStockTicker(IBusinessModelState businessModelState, TypeSafeObjectID<StockTickerObject> stockTickerId, out StockTicker stockTicker)
    {
        if (Database.TryGetObject(stockTickerId, out var stockTickerObject))
        {
            stockTicker = GetStockTicker(businessModelState, stockTickerObject);
            return true;
        }

        stockTicker = null;
        return false;
    }

    /// <summary>
    /// Shares tickerBases with the other ticker getters; the cast throws InvalidCastException if
    /// this key was first cached as another subtype, for example a key first built through
    /// GetCurrencyPairTicker and later requested here.
    /// </summary>
    public StockTicker GetStockTicker(IBusinessModelState businessModelState, StockTickerObject stockTickerObject)
    {
        if (!tickerBases.TryGetValue(stockTickerObject.TickerKey, out var tickerBase))
        {
            tickerBase = GetNewStockTicker(businessModelState, stockTickerObject);
            tickerBases.Add(tickerBase.TickerBaseObject.TickerKey, tickerBase);
        }

        return (StockTicker)tickerBase;
    }

    /// <summary>
    /// Typed lookup for currency-pair tickers, resolved by ID in the database and by TickerKey in
    /// the cache.
    /// </summary>
    public bool TryGetCurrencyPairTicker(IBusinessModelState businessModelState, TypeSafeObjectID<CurrencyPairTickerObject> currencyPairTickerId, out CurrencyPairTicker currencyPairTicker)
    {
        if (Database.TryGetObject(currencyPairTickerId, out var currencyPairTickerObject))
        {
            currencyPairTicker = GetCurrencyPairTicker(businessModelState, currencyPairTickerObject);
            return true;
        }

        currencyPairTicker = null;
        return false;
    }

    /// <summary>
    /// Same shared-cache rule as GetStockTicker: the cast fails if the key already holds a ticker
    /// of a different subtype.
    /// </summary>
    public CurrencyPairTicker GetCurrencyPairTicker(IBusinessModelState businessModelState, CurrencyPairTickerObject currencyPairTickerObject)
    {
        if (!tickerBases.TryGetValue(currencyPairTickerObject.TickerKey, out var tickerBase))
        {
            tickerBase = GetNewCurrencyPairTicker(businessModelState, currencyPairTickerObject);
            tickerBases.Add(tickerBase.TickerBaseObject.TickerKey, tickerBase);
        }

        return (CurrencyPairTicker)tickerBase;
    }

    /// <summary>
    /// Typed lookup for futures tickers, resolved by ID in the database and by TickerKey in the
    /// cache.
    /// </summary>
    public bool TryGetFuturesTicker(IBusinessModelState businessModelState, TypeSafeObjectID<FuturesTickerObject> futuresTickerId, out FuturesTicker futuresTicker)
    {
        if (Database.TryGetObject(futuresTickerId, out var futuresTickerObject))
        {
            futuresTicker = GetFuturesTicker(businessModelState, futuresTickerObject);
            return true;
        }

        futuresTicker = null;
        return false;
    }

    /// <summary>
    /// Same shared-cache rule as the other typed ticker getters; a key cached as a stock or
    /// currency-pair ticker makes the cast throw.
    /// </summary>
    public FuturesTicker GetFuturesTicker(IBusinessModelState businessModelState, FuturesTickerObject futuresTickerObject)
    {
        if (!tickerBases.TryGetValue(futuresTickerObject.TickerKey, out var tickerBase))
        {
            tickerBase = GetNewFuturesTicker(businessModelState, futuresTickerObject);
            tickerBases.Add(tickerBase.TickerBaseObject.TickerKey, tickerBase);
        }

        return (FuturesTicker)tickerBase;
    }

    /// <summary>
    /// Used by both GetTickerBase and GetStockTicker, so both paths construct stock tickers the
    /// same way; the other two factories play the same part for their subtypes.
    /// </summary>
    private static StockTicker GetNewStockTicker(IBusinessModelState businessModelState, StockTickerObject stockTickerObject)
    {
        return new StockTicker(businessModelState, stockTickerObject);
    }

    private static CurrencyPairTicker GetNewCurrencyPairTicker(IBusinessModelState businessModelState, CurrencyPairTickerObject currencyPairTickerObject)
    {
        return new CurrencyPairTicker(businessModelState, currencyPairTickerObject);
    }

    private static FuturesTicker GetNewFuturesTicker(IBusinessModelState businessModelState, FuturesTickerObject futuresTickerObject)
    {
        return new FuturesTicker(businessModelState, futuresTickerObject);
    }

    /// <summary>
    /// Resolves a conversion-rate ID through the database and returns the cached rate view model,
    /// or false and null when absent.
    /// </summary>
    public bool TryGetCurrencyConversionRate(IBusinessModelState businessModelState, TypeSafeObjectID<CurrencyConversionRateObject> currencyConversionRateId, out CurrencyConversionRateViewModel currencyConversionRate)
    {
        if (Database.TryGetObject(currencyConversionRateId, out var currencyConversionRateObject))
        {
            currencyConversionRate = GetCurrencyConversionRate(businessModelState, currencyConversionRateObject);
            return true;
        }

        currencyConversionRate = null;
        return false;
    }

    /// <summary>
    /// Resolves a dividend ID through the database; an Australian record found this way still
    /// yields a HistoricalAustralianDividend, because GetHistoricalDividend routes it by runtime
    /// type.
    /// </summary>
    public bool TryGetHistoricalDividend(IBusinessModelState businessModelState, TypeSafeObjectID<HistoricalDividendObject> historicalDividendId, out HistoricalDividend historicalDividend)
    {
        if (Database.TryGetObject(historicalDividendId, out var historicalDividendObject))
        {
            historicalDividend = GetHistoricalDividend(businessModelState, historicalDividendObject);
            return true;
        }

        historicalDividend = null;
        return false;
    }

    /// <summary>
    /// Fetches the record under an Australian-typed ID and builds or reuses the Australian model,
    /// which shares the historicalDividends cache with plain dividends.
    /// </summary>
    public bool TryGetHistoricalAustralianDividend(IBusinessModelState businessModelState, TypeSafeObjectID<HistoricalAustralianDividendObject> historicalDividendId, out HistoricalAustralianDividend historicalDividend)
    {
        if (Database.TryGetObject(historicalDividendId, out HistoricalAustralianDividendObject historicalDividendObject))
        {
            historicalDividend = GetHistoricalAustralianDividend(businessModelState, historicalDividendObject);
            return true;
        }

        historicalDividend = null;
        return false;
    }

    public HistoricalDividend GetHistoricalDividend(
        IBusinessModelState businessModelState,
        HistoricalDividendObject historicalDividendObject)
    {
        // Australian records go to their own getter first so the cache holds a
        // HistoricalAustralianDividend for them; if a plain HistoricalDividend were cached under
        // that ID instead, a later GetHistoricalAustralianDividend call would fail its cast.
        HistoricalAustralianDividendObject australian = historicalDividendObject as HistoricalAustralianDividendObject;
		if (australian != null)
            return GetHistoricalAustralianDividend(businessModelState, australian);
		// Reached only for non-Australian records; a hit returns whatever model is cached for the
		// ID.
		if (!historicalDividends.TryGetValue(historicalDividendObject.TypeSafeHistoricalDividendObjectID, out var historicalDividend))
        {
			historicalDividend = new HistoricalDividend(businessModelState, historicalDividendObject);
            historicalDividends.Add(historicalDividend.HistoricalDividendObject.TypeSafeHistoricalDividendObjectID, historicalDividend);
        }

        return historicalDividend;
    }

    public HistoricalAustralianDividend GetHistoricalAustralianDividend(
        IBusinessModelState businessModelState,
        HistoricalAustralianDividendObject historicalDividendObject)
    {
        // Looks up the shared dictionary by the base-class ID property, so plain and Australian
        // dividends draw on the same keys.
        if (!historicalDividends.TryGetValue(historicalDividendObject.TypeSafeHistoricalDividendObjectID, out var historicalDividend))
        {
            historicalDividend = new HistoricalAustralianDividend(businessModelState, historicalDividendObject);
            historicalDividends.Add(historicalDividend.HistoricalDividendObject.TypeSafeHistoricalDividendObjectID, historicalDividend);
        }

        // Casts the stored HistoricalDividend back; throws InvalidCastException if the ID was
        // cached as a plain HistoricalDividend.
        return (HistoricalAustralianDividend)historicalDividend;
    }

    /// <summary>
    /// One CurrencyConversionRateViewModel per rate ID, built on first request with that call's
    /// state.
    /// </summary>
    public CurrencyConversionRateViewModel GetCurrencyConversionRate(IBusinessModelState businessModelState, CurrencyConversionRateObject currencyConversionRateObject)
    {
        if (!currencyConversionRates.TryGetValue(currencyConversionRateObject.TypeSafeCurrencyConversionRateObjectID, out var currencyConversionRate))
        {
            currencyConversionRate = new CurrencyConversionRateViewModel(businessModelState, currencyConversionRateObject);
            currencyConversionRates.Add(currencyConversionRate.CurrencyConversionRateObject.TypeSafeCurrencyConversionRateObjectID, currencyConversionRate);
        }

        return currencyConversionRate;
    }

    /// <summary>
    /// Resolves a formula ID through the database and returns its cached model, or false and null
    /// when absent.
    /// </summary>
    public bool TryGetOutputFieldFormula(IBusinessModelState businessModelState, TypeSafeObjectID<OutputFieldFormulaObject> outputFieldFormulaId, out OutputFieldFormula outputFieldFormula)
    {
        if (Database.TryGetObject(outputFieldFormulaId, out var outputFieldFormulaObject))
        {
            outputFieldFormula = GetOutputFieldFormula(businessModelState, outputFieldFormulaObject);
            return true;
        }

        outputFieldFormula = null;
        return false;
    }

    /// <summary>
    /// One OutputFieldFormula per formula ID; repeated calls return the same instance.
    /// </summary>
    public OutputFieldFormula GetOutputFieldFormula(IBusinessModelState businessModelState, OutputFieldFormulaObject outputFieldFormulaObject)
    {
        if (!outputFieldFormulas.TryGetValue(outputFieldFormulaObject.TypeSafeOutputFieldFormulaObjectID, out var outputFieldFormula))
        {
            outputFieldFormula = new OutputFieldFormula(businessModelState, outputFieldFormulaObject);
            outputFieldFormulas.Add(outputFieldFormula.OutputFieldFormulaObject.TypeSafeOutputFieldFormulaObjectID, outputFieldFormula);
        }

        return outputFieldFormula;
    }

    /// <summary>
    /// Resolves an expense ID through the database and returns its cached model, or false and null
    /// when absent.
    /// </summary>
    public bool TryGetTradeExpense(IBusinessModelState businessModelState, TypeSafeObjectID<TradeExpenseObject> tradeExpenseId, out TradeExpense tradeExpense)
    {
        if (Database.TryGetObject(tradeExpenseId, out var tradeExpenseObject))
        {
            tradeExpense = GetTradeExpense(businessModelState, tradeExpenseObject);
            return true;
        }

        tradeExpense = null;
        return false;
    }

    /// <summary>
    /// One TradeExpense per expense ID, built with the state of the first call that missed the
    /// cache.
    /// </summary>
    public TradeExpense GetTradeExpense(IBusinessModelState businessModelState, TradeExpenseObject tradeExpenseObject)
    {
        if (!tradeExpenses.TryGetValue(tradeExpenseObject.TypeSafeTradeExpenseObjectID, out var tradeExpense))
        {
            tradeExpense = new TradeExpense(businessModelState, tradeExpenseObject);
            tradeExpenses.Add(tradeExpense.TradeExpenseObject.TypeSafeTradeExpenseObjectID, tradeExpense);
        }

        return tradeExpense;
    }

    /// <summary>
    /// Takes no business-model state, because Currency is built from the record alone; the record
    /// is found by ID but cached by code.
    /// </summary>
    public bool TryGetCurrency(TypeSafeObjectID<CurrencyObject> currencyId, out Currency currency)
    {
        if (Database.TryGetObject(currencyId, out var currencyObject))
        {
            currency = GetCurrency(currencyObject);
            return true;
        }

        currency = null;
        return false;
    }

    /// <summary>
    /// With two different currency records carrying the same code, the first call builds and caches
    /// a Currency under that code and the second returns that same Currency without wrapping its
    /// own record.
    /// </summary>
    public Currency GetCurrency(CurrencyObject currencyObject)
    {
        if (!currencies.TryGetValue(currencyObject.Code, out var currency))
        {
            currency = new Currency(currencyObject);
            // Keyed by the new Currency's Code, which must equal the record's Code used in the
            // lookup above for later calls to hit.
            currencies.Add(currency.Code, currency);
        }

        return currency;
    }

    /// <summary>
    /// Resolves an account ID through the database and returns the shared Account, or false and
    /// null when absent.
    /// </summary>
    public bool TryGetAccount(IBusinessModelState businessModelState, TypeSafeObjectID<AccountObject> accountId, out Account account)
    {
        if (Database.TryGetObject(accountId, out var accountObject))
        {
            account = GetAccount(businessModelState, accountObject);
            return true;
        }

        account = null;
        return false;
    }

    /// <summary>
    /// One Account per account ID; repeated calls return the same instance.
    /// </summary>
    public Account GetAccount(IBusinessModelState businessModelState, AccountObject accountObject)
    {
        if (!accounts.TryGetValue(accountObject.TypeSafeAccountObjectID, out var account))
        {
            account = new Account(businessModelState, accountObject);
            accounts.Add(account.AccountObject.TypeSafeAccountObjectID, account);
        }

        return account;
    }

    /// <summary>
    /// Resolves an assignment ID through the database and returns its cached view model, or false
    /// and null when absent.
    /// </summary>
    public bool TryGetAssignedIncomeQuantity(IBusinessModelState businessModelState, TypeSafeObjectID<AssignedIncomeQuantityObject> id, out AssignedIncomeQuantityViewModel assignment)
    {
        if (Database.TryGetObject(id, out var incomeAssignmentObject))
        {
            assignment = GetAssignedIncomeQuantity(businessModelState, incomeAssignmentObject);
            return true;
        }

        assignment = null;
        return false;
    }

    /// <summary>
    /// One AssignedIncomeQuantityViewModel per assignment ID, built on first request.
    /// </summary>
    public AssignedIncomeQuantityViewModel GetAssignedIncomeQuantity(IBusinessModelState businessModelState, AssignedIncomeQuantityObject incomeAssignmentObject)
    {
        if (!assignedIncomeQuantities.TryGetValue(incomeAssignmentObject.TypeSafeAssignedIncomeQuantityObjectID, out var incomeAssignment))
        {
            incomeAssignment = new AssignedIncomeQuantityViewModel(businessModelState, incomeAssignmentObject);
            assignedIncomeQuantities.Add(incomeAssignment.AssignedIncomeQuantityObject.TypeSafeAssignedIncomeQuantityObjectID, incomeAssignment);
        }

        return incomeAssignment;
    }

    /// <summary>
    /// Chooses the income model from the record's runtime type, tested as Australian dividend,
    /// dividend, then trust distribution; the first match wins, so a record matching both of the
    /// first two patterns gets an AustralianDividend. Each branch calls the GetNewIncome overload
    /// picked by its pattern variable's static type. Other income types throw, and nothing is
    /// cached for them.
    /// </summary>
    public IncomeModel GetIncomeBase(IBusinessModelState businessModelState, IncomeBaseObject incomeObject)
    {
        if (!incomes.TryGetValue(incomeObject.TypeSafeIncomeBaseObjectID, out var income))
        {
            if (incomeObject is AustralianDividendObject australianSharesObject)
                income = GetNewIncome(businessModelState, australianSharesObject);
            else if (incomeObject is DividendObject sharesObject)
                income = GetNewIncome(businessModelState, sharesObject);
            else if (incomeObject is TrustDistributionObject trustDistributionObject)
                income = GetNewIncome(businessModelState, trustDistributionObject);
            else
                throw new System.Exception($"{nameof(incomeObject)} is not of expected type, {incomeObject.GetType()}");

            incomes.Add(income.IncomeBaseObject.TypeSafeIncomeBaseObjectID, income);
        }

        return income;
    }

    /// <summary>
    /// Typed lookup for Australian dividends; the record goes through GetAustralianDividend, so it
    /// shares the incomes cache with the other income kinds.
    /// </summary>
    public bool TryGetAustralianDividend(IBusinessModelState businessModelState, TypeSafeObjectID<AustralianDividendObject> id, out AustralianDividend income)
    {
        if (Database.TryGetObject(id, out var incomeObject))
        {
            income = GetAustralianDividend(businessModelState, incomeObject);
            return true;
        }

        income = null;
        return false;
    }

    /// <summary>
    /// Casts the shared incomes entry back; throws InvalidCastException if the ID was cached as
    /// another income subtype.
    /// </summary>
    public AustralianDividend GetAustralianDividend(IBusinessModelState businessModelState, AustralianDividendObject australianSharesObject)
    {
        if (!incomes.TryGetValue(australianSharesObject.TypeSafeIncomeBaseObjectID, out var income))
        {
            income = GetNewIncome(businessModelState, australianSharesObject);
            incomes.Add(income.IncomeBaseObject.TypeSafeIncomeBaseObjectID, income);
        }

        return (AustralianDividend)income;
    }

    /// <summary>
    /// Typed lookup for dividends, resolved by ID in the database and then through GetDividend.
    /// </summary>
    public bool TryGetDividend(IBusinessModelState businessModelState, TypeSafeObjectID<DividendObject> id, out Dividend income)
    {
        if (Database.TryGetObject(id, out var incomeObject))
        {
            income = GetDividend(businessModelState, incomeObject);
            return true;
        }

        income = null;
        return false;
    }

    /// <summary>
    /// Builds a plain Dividend on a miss even when the record's runtime type is
    /// AustralianDividendObject, because the GetNewIncome overload is chosen by the parameter's
    /// declared type DividendObject; GetIncomeBase instead dispatches on the runtime type.
    /// </summary>
    public Dividend GetDividend(IBusinessModelState businessModelState, DividendObject sharesObject)
    {
        if (!incomes.TryGetValue(sharesObject.TypeSafeIncomeBaseObjectID, out var income))
        {
            income = GetNewIncome(businessModelState, sharesObject);
            incomes.Add(income.IncomeBaseObject.TypeSafeIncomeBaseObjectID, income);
        }

        return (Dividend)income;
    }

    /// <summary>
    /// Typed lookup for trust distributions, resolved by ID in the database and then through
    /// GetTrustDistribution.
    /// </summary>
    public bool TryGetTrustDistribution(IBusinessModelState businessModelState, TypeSafeObjectID<TrustDistributionObject> id, out TrustDistribution income)
    {
        if (Database.TryGetObject(id, out var incomeObject))
        {
            income = GetTrustDistribution(businessModelState, incomeObject);
            return true;
        }

        income = null;
        return false;
    }

    /// <summary>
    /// Same shared-cache rule as the other income getters; the cast fails if the ID holds a
    /// dividend model.
    /// </summary>
    public TrustDistribution GetTrustDistribution(IBusinessModelState businessModelState, TrustDistributionObject trustDistributionObject)
    {
        if (!incomes.TryGetValue(trustDistributionObject.TypeSafeIncomeBaseObjectID, out var income))
        {
            income = GetNewIncome(businessModelState, trustDistributionObject);
            incomes.Add(income.IncomeBaseObject.TypeSafeIncomeBaseObjectID, income);
        }

        return (TrustDistribution)income;
    }

    /// <summary>
    /// These three overloads are chosen at compile time by the argument's declared type, each
    /// wrapping the record in its matching model.
    /// </summary>
    private AustralianDividend GetNewIncome(IBusinessModelState businessModelState, AustralianDividendObject australianSharesObject)
    {
        return new AustralianDividend(businessModelState, australianSharesObject);
    }

    private Dividend GetNewIncome(IBusinessModelState businessModelState, DividendObject sharesObject)
    {
        return new Dividend(businessModelState, sharesObject);
    }

    private TrustDistribution GetNewIncome(IBusinessModelState businessModelState, TrustDistributionObject trustDistributionObject)
    {
        return new TrustDistribution(businessModelState, trustDistributionObject);
    }

    /// <summary>
    /// Resolves a payout ID through the database and returns its cached IncomePayout, or false and
    /// null when absent.
    /// </summary>
    public bool TryGetPayout(IBusinessModelState businessModelState, TypeSafeObjectID<PayoutObject> id, out IncomePayout investment)
    {
        if (Database.TryGetObject(id, out var investmentObject))
        {
            investment = GetPayout(businessModelState, investmentObject);
            return true;
        }

        investment = null;
        return false;
    }

    /// <summary>
    /// One IncomePayout per payout ID; repeated calls return the same instance.
    /// </summary>
    public IncomePayout GetPayout(IBusinessModelState businessModelState, PayoutObject investmentObject)
    {
        if (!payouts.TryGetValue(investmentObject.TypeSafePayoutObjectID, out var payout))
        {
            payout = new IncomePayout(businessModelState, investmentObject);
            payouts.Add(payout.PayoutObject.TypeSafePayoutObjectID, payout);
        }

        return payout;
    }

    /// <summary>
    /// Resolves an adjustment ID through the database and returns its cached view model, or false
    /// and null when absent.
    /// </summary>
    public bool TryGetOpenTradeQuantityAdjustment(IBusinessModelState businessModelState, TypeSafeObjectID<OpenTradeQuantityAdjustmentObject> id, out QuantityAdjustmentViewModel adjustment)
    {
        if (Database.TryGetObject(id, out var adjustmentObject))
        {
            adjustment = GetOpenTradeQuantityAdjustment(businessModelState, adjustmentObject);
            return true;
        }

        adjustment = null;
        return false;
    }

    /// <summary>
    /// One QuantityAdjustmentViewModel per adjustment ID, built with the state of the first call
    /// that missed the cache.
    /// </summary>
    public QuantityAdjustmentViewModel GetOpenTradeQuantityAdjustment(IBusinessModelState businessModelState, OpenTradeQuantityAdjustmentObject adjustmentObject)
    {
        if (!adjustments.TryGetValue(adjustmentObject.TypeSafeOpenTradeQuantityAdjustmentObjectID, out var adjustment))
        {
            adjustment = new QuantityAdjustmentViewModel(businessModelState, adjustmentObject);
            adjustments.Add(adjustment.OpenTradeQuantityAdjustmentObject.TypeSafeOpenTradeQuantityAdjustmentObjectID, adjustment);
        }

        return adjustment;
    }

    /// <summary>
    /// Has no TryGet counterpart, so callers must already hold the column record; one
    /// CustomGridColumn is kept per column ID.
    /// </summary>
    public CustomGridColumn GetCustomGridColumn(IBusinessModelState businessModelState, CustomGridColumnObject customGridColumnObject)
    {
        if (!customGridColumns.TryGetValue(customGridColumnObject.TypeSafeCustomGridColumnObjectID, out var customGridColumn))
        {
            customGridColumn = new CustomGridColumn(businessModelState, customGridColumnObject);
            customGridColumns.Add(customGridColumn.CustomGridColumnObject.TypeSafeCustomGridColumnObjectID, customGridColumn);
        }

        return customGridColumn;
    }

    /// <summary>
    /// Resolves a note ID through the database and returns its cached model, or false and null when
    /// absent.
    /// </summary>
    public bool TryGetTradingNote(IBusinessModelState businessModelState, TypeSafeObjectID<TradingNoteObject> tradingNoteId, out TradingNoteModel tradingNote)
    {
        if (Database.TryGetObject(tradingNoteId, out var tradingNoteObject))
        {
            tradingNote = GetTradingNote(businessModelState, tradingNoteObject);
            return true;
        }

        tradingNote = null;
        return false;
    }

    /// <summary>
    /// One TradingNoteModel per note ID; repeated calls return the same instance.
    /// </summary>
    public TradingNoteModel GetTradingNote(IBusinessModelState businessModelState, TradingNoteObject tradingNoteObject)
    {
        if (!tradingNotes.TryGetValue(tradingNoteObject.TypeSafeTradingNoteObjectID, out var tradingNote))
        {
            tradingNote = new TradingNoteModel(businessModelState, tradingNoteObject);
            tradingNotes.Add(tradingNote.TradingNoteObject.TypeSafeTradingNoteObjectID, tradingNote);
        }

        return tradingNote;
    }

    /// <summary>
    /// This overload, selected by the open-trade ID type, registers an open trade: it stores the
    /// trade under that ID and files it under its ticker's key. A repeated ID makes Dictionary.Add
    /// throw ArgumentException.
    /// </summary>
    public void AddCloseTradeQuantity(TypeSafeObjectID<OpenTradeBaseObject> openTradeId, TradeBase openTrade)
    {
        openTradeBases.Add(openTradeId, openTrade);
        // Runs after the ID insert, so a duplicate ID throws before the trade is indexed;
        // openTrade.Ticker must be non-null here, or this line throws NullReferenceException after
        // the trade is already stored by ID.
        tradesByTickerKey.Add(openTrade.Ticker.TickerKey, openTrade);            
    }

    /// <summary>
    /// Overload selected by the close-trade ID type; it stores the trade only by ID and never adds
    /// it to the ticker index, so GetTickerTradeBases does not list trades registered here.
    /// </summary>
    public void AddCloseTradeQuantity(TypeSafeObjectID<CloseTradeQuantityObject> closeTradeId, TradeBase closeTradeBase)
    {
        closeTradeBases.Add(closeTradeId, closeTradeBase);
    }
}
