/*
 * Holds per-user business-model state built from a UserSession: a user data holder, an entity
 * cache over it, quote-type options, a currency converter, an empty trade filter and a default
 * date range. Each of the four constructors builds these in the same order. They differ only in
 * whether an IDataSession is supplied and whether the options come from a configuration callback.
 * Later fields are built by reading earlier ones through their properties, so the assignment order
 * is required. Nothing is reassigned after construction.
 */
using PortfolioManager.BusinessModel;
using System;

public sealed class BusinessModelStateImpl : IBusinessModelState
{
    private readonly UserSession _portfolioManager;
    private readonly UserDataHolder _session;
    private readonly EntityCache _businessModelCache;
    private readonly IQuoteTypeProvider _options;
    private readonly ICurrencyConverter _currencyConverter;
    private readonly PortfolioFilter _tradeFilterList;
    private readonly DateRange _dataRange;

    public BusinessModelStateImpl(UserSession portfolio)
    {
        // Assigned first because the next line reads the user id through PortfolioManagerState,
        // which returns this field.
        _portfolioManager = portfolio;
        _session = new UserDataHolder(PortfolioManagerState.GetUserId(), false, false);
        // The cache reads Session, so _session must be set before this line.
        _businessModelCache = new EntityCache(Session);
        _options = new DefaultTradeOptions();
        var cc = new NonConvertingBusinessModelState(PortfolioManagerState, Session);
        // The converter wraps a non-converting state over the same user session and data holder.
        // It takes its quote type from Options, so _options must already be assigned.
        _currencyConverter = new QuoteSeriesCurrencyConverter(cc, Options.GetQuotesType());
        _tradeFilterList = new PortfolioFilter(Array.Empty<TradeFilterCriteria>());
        _dataRange = new DateRange();
    }

    public BusinessModelStateImpl(UserSession portfolio, IDataSession session)
    {
        _portfolioManager = portfolio;
        // Same sequence as the first constructor, except that the given IDataSession is passed
        // where that one passes false.
        _session = new UserDataHolder(PortfolioManagerState.GetUserId(), session, false);
        _businessModelCache = new EntityCache(Session);
        _options = new DefaultTradeOptions();
        var cc = new NonConvertingBusinessModelState(PortfolioManagerState, Session);
        _currencyConverter = new QuoteSeriesCurrencyConverter(cc, Options.GetQuotesType());
        _tradeFilterList = new PortfolioFilter(Array.Empty<TradeFilterCriteria>());
        _dataRange = new DateRange();
    }

    public BusinessModelStateImpl(UserSession portfolio, IDataSession session, Action<DefaultTradeOptions> configureOptions)
    {
        _portfolioManager = portfolio;
        _session = new UserDataHolder(PortfolioManagerState.GetUserId(), session, false);
        _businessModelCache = new EntityCache(Session);
        // Options come from the callback, so any quote-type choice made there reaches the
        // converter built two lines below.
        _options = GetOptions(configureOptions);
        var cc = new NonConvertingBusinessModelState(PortfolioManagerState, Session);
        _currencyConverter = new QuoteSeriesCurrencyConverter(cc, Options.GetQuotesType());
        _tradeFilterList = new PortfolioFilter(Array.Empty<TradeFilterCriteria>());
        _dataRange = new DateRange();
    }

    public BusinessModelStateImpl(UserSession portfolio, Action<DefaultTradeOptions> configureOptions)
    {
        _portfolioManager = portfolio;
        _session = new UserDataHolder(PortfolioManagerState.GetUserId(), false, false);
        _businessModelCache = new EntityCache(Session);
        _options = GetOptions(configureOptions);
        var cc = new NonConvertingBusinessModelState(PortfolioManagerState, Session);
        _currencyConverter = new QuoteSeriesCurrencyConverter(cc, Options.GetQuotesType());
        _tradeFilterList = new PortfolioFilter(Array.Empty<TradeFilterCriteria>());
        _dataRange = new DateRange();
    }

    public UserSession PortfolioManagerState
    {
        get
        {
            return _portfolioManager;
        }
    }

    public UserDataHolder Session
    {
        get
        {
            return _session;
        }
    }

    public EntityCache BusinessModelCache
    {
        get
        {
            return _businessModelCache;
        }
    }

    public IQuoteTypeProvider Options
    {
        get
        {
            return _options;
        }
    }

    public ICurrencyConverter CurrencyConverter
    {
        get
        {
            return _currencyConverter;
        }
    }

    public PortfolioFilter TradeFilterList
    {
        get
        {
            return _tradeFilterList;
        }
    }

    public DateRange DataRange
    {
        get
        {
            return _dataRange;
        }
    }

    /// <summary>
    /// Creates a fresh DefaultTradeOptions, runs the callback on it once and returns that same
    /// instance.
    /// </summary>
    private static DefaultTradeOptions GetOptions(Action<DefaultTradeOptions> configureOptions)
    {
        var programOptions = new DefaultTradeOptions();
        configureOptions(programOptions);
        return programOptions;
    }
}
