using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Business model member for a market trading hours template with its time zone and periods
/// </summary>
public sealed class MarketTradingHoursViewModel : BusinessModelMember
{
    private readonly MarketTradingHoursTemplateObject _marketTradingHoursTemplateObject;
    private System.TimeZoneInfo _timeZoneInfo;
    private DeferredValue<TradingHoursPeriodLoader> _marketTradingHoursPeriodsList;

    public MarketTradingHoursViewModel(IBusinessModelState businessModelState, MarketTradingHoursTemplateObject marketTradingHoursTemplateObject)
        : base(businessModelState)
    {
        this._marketTradingHoursTemplateObject = marketTradingHoursTemplateObject;
        InitializeMembers();
    }

    private void InitializeMembers()
    {
        // Throws TimeZoneNotFoundException when the stored ID does not exist on this machine,
        // which stops the constructor.
        this._timeZoneInfo = System.TimeZoneInfo.FindSystemTimeZoneById(MarketTradingHoursTemplateObject.TimeZoneID);
        // The periods list is built on first access, not in the constructor.
        this._marketTradingHoursPeriodsList = new DeferredValue<TradingHoursPeriodLoader>(new Func<TradingHoursPeriodLoader>(CreateMarketTradingHoursPeriodsList));
    }

    /// <summary>
    /// Gets the market trading hours template object
    /// </summary>
    public MarketTradingHoursTemplateObject MarketTradingHoursTemplateObject => this._marketTradingHoursTemplateObject;

    /// <summary>
    /// Gets the name of the template
    /// </summary>
    public string Name => MarketTradingHoursTemplateObject.Name;

    /// <summary>
    /// Gets the description of the template
    /// </summary>
    public string Description => MarketTradingHoursTemplateObject.Description;

    /// <summary>
    /// Gets the time zone of the trading hours
    /// </summary>
    public System.TimeZoneInfo TimeZoneInfo => this._timeZoneInfo;

    /// <summary>
    /// Gets the list of trading hours periods, created on first use
    /// </summary>
    public TradingHoursPeriodLoader MarketTradingHoursPeriodsList => this._marketTradingHoursPeriodsList.Value;

    public override bool Equals(object obj)
    {
        // The exact runtime type must match, so a subclass or a different type is never equal.
        if (obj != null && GetType() == obj.GetType())
        {
            var other = (MarketTradingHoursViewModel)obj;
            // Equality compares the template IDs, but GetHashCode uses Oid. The two must identify
            // the same row for hashing to stay consistent.
            return MarketTradingHoursTemplateObject.TypeSafeMarketTradingHoursTemplateObjectID == other.MarketTradingHoursTemplateObject.TypeSafeMarketTradingHoursTemplateObjectID;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return MarketTradingHoursTemplateObject.Oid.GetHashCode();
    }

    protected override void OnTransitionFromThread(Dispatcher dispatcher, ConditionalWeakTable<IDispatcherBinding, object> bindings)
    {
        base.OnTransitionFromThread(dispatcher, bindings);

        // Only a list that was already created is rebound. A later lazy creation happens after the
        // move.
        if (this._marketTradingHoursPeriodsList.IsValueCreated())
        {
            MarketTradingHoursPeriodsList.BindDispatcher(dispatcher, bindings);
        }
    }

    private TradingHoursPeriodLoader CreateMarketTradingHoursPeriodsList()
    {
        return new TradingHoursPeriodLoader(BusinessModelState, MarketTradingHoursTemplateObject.MarketTradingHoursPeriodObjects);
    }
}
