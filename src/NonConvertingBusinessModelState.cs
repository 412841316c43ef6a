/*
 * Supplies a business model state whose services are fixed at construction. The two session
 * objects are held as given, and a new EntityCache is built from the application session. Currency
 * conversion uses IdentityCurrencyConverter and options come from DefaultTradeOptions. The trade
 * filter has no criteria and the date range is a default DateRange. Every property returns its
 * matching field, so none of these change after construction.
 */
using System;
using Dapper;

public sealed class NonConvertingBusinessModelState : PortfolioManager.BusinessModel.IBusinessModelState
{
    private readonly UserSession _portfolioManagerState;
    private readonly UserDataHolder _applicationSession;
    private readonly EntityCache _businessModelCache;
    private readonly ICurrencyConverter _currencyConverter;
    private readonly IQuoteTypeProvider _dataExtraction;
    private readonly PortfolioFilter _tradeFilterList;
    private readonly DateRange _dataRange;

    public NonConvertingBusinessModelState(UserSession portfolioManagerState, UserDataHolder applicationSession)
    {
        _portfolioManagerState = portfolioManagerState;
        _applicationSession = applicationSession;
        _businessModelCache = new EntityCache(applicationSession);
        _dataExtraction = new DefaultTradeOptions();
        _currencyConverter = new IdentityCurrencyConverter();
        _tradeFilterList = new PortfolioFilter(Array.Empty<TradeFilterCriteria>());
        _dataRange = new DateRange();

    }

    public UserSession PortfolioManagerState => _portfolioManagerState;

    public UserDataHolder Session => _applicationSession;

    public EntityCache BusinessModelCache => _businessModelCache;

    public ICurrencyConverter CurrencyConverter => _currencyConverter;

    public IQuoteTypeProvider Options => _dataExtraction;

    public PortfolioFilter TradeFilterList => _tradeFilterList;

    public DateRange DataRange => _dataRange;
}
