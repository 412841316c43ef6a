/*
 * Wraps one stored trading hours period and exposes its start and end days and times. It also
 * exposes a template view model that is fetched from the entity cache only on first use. Equality
 * rests on the period's type-safe ID and exact runtime type. When the model moves off a dispatcher
 * thread, the template is rebound only if it already exists, so the move does not force a lookup.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;

public sealed class MarketTradingHoursPeriodModel : BusinessModelMember
{
    private readonly MarketTradingHoursPeriodObject m_marketTradingHoursPeriodObject;
    /// <summary>
    /// Not readonly because Initialize assigns it, and a readonly field can only be set in the
    /// constructor itself.
    /// </summary>
    private DeferredValue<MarketTradingHoursViewModel> m_marketTradingHoursTemplate;

    public MarketTradingHoursPeriodModel(IBusinessModelState businessModelState, MarketTradingHoursPeriodObject marketTradingHoursPeriodObject)
        : base(businessModelState)
    {
        m_marketTradingHoursPeriodObject = marketTradingHoursPeriodObject;
        Initialize();
    }

    private void Initialize()
    {
        m_marketTradingHoursTemplate = new DeferredValue<MarketTradingHoursViewModel>(new Func<MarketTradingHoursViewModel>(CreateMarketTradingHoursTemplate));
    }

    public MarketTradingHoursPeriodObject MarketTradingHoursPeriodObject
    {
        get { return m_marketTradingHoursPeriodObject; }
    }

    public MarketTradingHoursViewModel MarketTradingHoursTemplate
    {
        // The first read triggers CreateMarketTradingHoursTemplate through the deferred value.
        get { return m_marketTradingHoursTemplate.Value; }
    }

    public DayOfWeek StartDayOfWeek
    {
        get { return MarketTradingHoursPeriodObject.StartDayOfWeek; }
    }

    public TimeSpan StartTime
    {
        get { return MarketTradingHoursPeriodObject.StartTime; }
    }

    public DayOfWeek EndDayOfWeek
    {
        get { return MarketTradingHoursPeriodObject.EndDayOfWeek; }
    }

    public TimeSpan EndTime
    {
        get { return MarketTradingHoursPeriodObject.EndTime; }
    }

    public override bool Equals(object obj)
    {
        // Comparing GetType rather than using a type test keeps objects of a different runtime
        // type unequal even if their IDs match.
        if (obj != null && GetType() == obj.GetType())
        {
            MarketTradingHoursPeriodModel other = (MarketTradingHoursPeriodModel)obj;
            return MarketTradingHoursPeriodObject.TypeSafeMarketTradingHoursPeriodObjectID == other.MarketTradingHoursPeriodObject.TypeSafeMarketTradingHoursPeriodObjectID;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return MarketTradingHoursPeriodObject.Oid.GetHashCode();
    }

    protected override void OnTransitionFromThread(Dispatcher oldDispatcher, ConditionalWeakTable<IDispatcherBinding, object> eventListenerCollection)
    {
        base.OnTransitionFromThread(oldDispatcher, eventListenerCollection);
        // Checking IsValueCreated avoids building the template just to rebind it.
        if (m_marketTradingHoursTemplate.IsValueCreated())
        {
            MarketTradingHoursTemplate.BindDispatcher(oldDispatcher, eventListenerCollection);
        }
    }

    private MarketTradingHoursViewModel CreateMarketTradingHoursTemplate()
    {
        EntityCache cache = BusinessModelState.BusinessModelCache;
        // Fetched through the state's shared entity cache, passing the state and the period's
        // template object.
        return cache.GetMarketTradingHoursTemplate(BusinessModelState, MarketTradingHoursPeriodObject.MarketTradingHoursTemplateObject);
    }
}
