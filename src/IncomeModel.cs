/*
 * Wraps one income record from the database model as a business-model object. The constructor
 * stores the record and sets up lazy loaders for the ticker, market, assigned quantities, payouts
 * and open trades. It then builds the four money amounts straight away in the ticker's currency.
 * Equality follows the record's identifier, and a thread transition rebinds only the lazy parts
 * already built.
 */
using System;
using System.Windows.Threading;

using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Base class for all incomes.
/// </summary>
public abstract class IncomeModel : BusinessModelMember
{
    private readonly IncomeBaseObject _IncomeBaseObject;

    /// <summary>
    /// Each loader runs on the first read of its property; until then nothing is fetched from the
    /// cache or built, which OnTransitionFromThread relies on by checking IsValueCreated.
    /// </summary>
    private DeferredValue<StockTicker> _StockTicker;
    private DeferredValue<Market> _Market;
    private DeferredValue<AssignedQuantityPosition> _AssignedIncomeQuantities;
    private DeferredValue<IncomeBaseSummary> _Payouts;
    private DeferredValue<TradesList> _OpenTrades;

    private DeferredValue<decimal?> _AverageYieldOnCost;

    /// <summary>
    /// aIncomeObject must not be null, because InitCachedProperties reads it through
    /// IncomeBaseObject as soon as the constructor calls it.
    /// </summary>
    protected IncomeModel(IBusinessModelState businessModelState, IncomeBaseObject aIncomeObject) : base(businessModelState)
    {
        _IncomeBaseObject = aIncomeObject;
        InitCachedProperties();
    }

    private void InitCachedProperties()
    {
        _StockTicker = new DeferredValue<StockTicker>(()=> BusinessModelState.BusinessModelCache.GetStockTicker(BusinessModelState, IncomeBaseObject.StockTickerObject));
        _Market = new DeferredValue<Market>(()=> BusinessModelState.BusinessModelCache.GetMarket(BusinessModelState, IncomeBaseObject.StockTickerObject.MarketObject));
        _AssignedIncomeQuantities = new DeferredValue<AssignedQuantityPosition>(() => new AssignedQuantityPosition( BusinessModelState, IncomeBaseObject.AssignedIncomeQuantityObjects, IncomeBaseObject.StockTickerObject.CurrencyObject ));
        _Payouts = new DeferredValue<IncomeBaseSummary>(() => new IncomeBaseSummary(BusinessModelState, IncomeBaseObject, IncomeBaseObject.StockTickerObject.CurrencyObject));
        _OpenTrades = new DeferredValue<TradesList>(()=> new TradesList(BusinessModelState, IncomeBaseObject.StockTickerObject.CurrencyObject, IncomeBaseObject.OpenShareTradeObjects));

        // Reading StockTicker here forces _StockTicker to load during construction, so that loader
        // must be created above this line. The four amounts are set only here, so they keep the
        // record's values from construction time.
        RatePerUnit = new Money(StockTicker.Currency, IncomeBaseObject.RatePerUnit);
        NetIncomeAmount = new Money(StockTicker.Currency, IncomeBaseObject.NetIncomeAmount);
        TotalIncomeAmount = new Money(StockTicker.Currency, IncomeBaseObject.TotalIncomeAmount);
        GrossIncomeAmount = new Money(StockTicker.Currency, IncomeBaseObject.GrossIncomeAmount);
        // Yield on cost is the rate per unit divided by the weighted average cost basis price of
        // the assigned quantities. For example, a rate of 0.50 over a cost basis of 20.00 gives
        // 0.025. It is worked out only when first read.
        _AverageYieldOnCost = new DeferredValue<decimal?>(()=> DecimalMath.Divide((decimal?)RatePerUnit, (decimal?)AssignedIncomeQuantities.WeightedAverageCostBasisPrice));
    }
    
    public IncomeBaseObject IncomeBaseObject => _IncomeBaseObject;

    public StockTicker StockTicker => _StockTicker.Value;
    public Market Market => _Market.Value;
    public AssignedQuantityPosition AssignedIncomeQuantities => _AssignedIncomeQuantities.Value;
    public IncomeBaseSummary Payouts => _Payouts.Value;
    public TradesList Trades => _OpenTrades.Value;

    public bool IsPayedOut => IncomeBaseObject.IsPayedOut;
    public bool IsReinvested => IncomeBaseObject.IsReinvested;

    public DateTime ExIncomeDate => IncomeBaseObject.ExIncomeDate;
    public DateTime IncomePaymentDate => IncomeBaseObject.IncomePaymentDate;
    
    public decimal Quantity => IncomeBaseObject.Quantity;
    public Money RatePerUnit { get; private set; }
    public Money NetIncomeAmount { get; private set; }
    public Money TotalIncomeAmount { get; private set; }
    public Money GrossIncomeAmount { get; private set; }
    public decimal? AverageYieldOnCost => _AverageYieldOnCost.Value;

    public override bool Equals(object obj)
    {
        // Two objects of different runtime types never compare equal, even with the same
        // identifier, because the types are checked before the cast.
        if ( obj != null && this.GetType() == obj.GetType() )
        {
            var other = (IncomeModel)obj;
            return this.IncomeBaseObject.TypeSafeIncomeBaseObjectID == other.IncomeBaseObject.TypeSafeIncomeBaseObjectID;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return IncomeBaseObject.Oid.GetHashCode();
    }

    protected override void OnTransitionFromThread(Dispatcher aFromThreadDispatcher, System.Runtime.CompilerServices.ConditionalWeakTable<IDispatcherBinding, object> aTransferStateTable)
    {
        base.OnTransitionFromThread(aFromThreadDispatcher, aTransferStateTable);
        // Only loaders that have already run are rebound, so a transition never causes a load just
        // to bind the result.
        if (_Market.IsValueCreated())
            Market.BindDispatcher(aFromThreadDispatcher, aTransferStateTable);
        if (_StockTicker.IsValueCreated())
            StockTicker.BindDispatcher(aFromThreadDispatcher, aTransferStateTable);
        if (_OpenTrades.IsValueCreated())
            Trades.BindDispatcher(aFromThreadDispatcher, aTransferStateTable);
        if (_Payouts.IsValueCreated())
            Payouts.BindDispatcher(aFromThreadDispatcher, aTransferStateTable);
    }
}
