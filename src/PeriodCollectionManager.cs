using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The trading-hours periods of one template being edited, in week order (start day, then start
/// time); a period made through the collection belongs to that template. The template windows list,
/// add, edit and split the periods through it.
/// </summary>
public sealed class PeriodCollectionManager : DataSourceBase
{
    private readonly DeferredValue<IObjectCollection<MarketTradingHoursPeriodObject>> _periods;

    public PeriodCollectionManager(IDataSession session, bool noTracking, MarketTradingHoursTemplateObject template) : base(session, noTracking)
    {
        long templateOid = template.Oid;
        _periods = new DeferredValue<IObjectCollection<MarketTradingHoursPeriodObject>>(() =>
        {
            var collection = session.GetCollection<MarketTradingHoursPeriodObject>(uow => new XPQuery<MarketTradingHoursPeriodObject>(uow).TransformExpression(p => p.MarketTradingHoursTemplateObject.Oid == templateOid));
            collection.RegisterCollection(typeof(MarketTradingHoursPeriodObject), new ObjectFactory<MarketTradingHoursPeriodObject>((uow, args) => new MarketTradingHoursPeriodObject(uow)
            {
                MarketTradingHoursTemplateObject = GetObjectInSession(uow, template),
            }));
            collection.Sort(ComparePeriods);
            WatchCollection(collection, new[] { Views.MessageType.ReloadMarketTradingHoursTemplates });
            return collection;
        });
    }

    public IObjectCollection<MarketTradingHoursPeriodObject> GetPeriodCollection() => _periods.Value;

    /// <summary>
    /// A set over the periods for the new-period window to add one to.
    /// </summary>
    public IObjectSet<MarketTradingHoursPeriodObject> CreatePeriodSet() => GetDataSession().CreateQuery<MarketTradingHoursPeriodObject>(GetPeriodCollection());

    /// <summary>
    /// One period, for the window that edits it.
    /// </summary>
    public IModelSource<MarketTradingHoursPeriodObject, MarketTradingHoursPeriodObject> LoadPeriod(MarketTradingHoursPeriodObject period)
        => GetDataSession().GetChildSource<MarketTradingHoursPeriodObject, MarketTradingHoursPeriodObject>(GetPeriodCollection(), period);

    public override void Refresh()
    {
        if (_periods.IsValueCreated())
        {
            _periods.Value.Refresh();
        }

        RaiseRefreshed(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Monday first (the week the trading windows use), then by start time.
    /// </summary>
    private static int ComparePeriods(MarketTradingHoursPeriodObject first, MarketTradingHoursPeriodObject second)
    {
        int byDay = WeekIndex(first.StartDayOfWeek).CompareTo(WeekIndex(second.StartDayOfWeek));
        return byDay != 0 ? byDay : first.StartTime.CompareTo(second.StartTime);
    }

    private static int WeekIndex(System.DayOfWeek day) => ((int)day + 6) % 7;
}
