using System;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Parameters of one formula, loaded on first use. A new parameter of any kind is made for the
/// formula as the creating unit of work sees it.
/// </summary>
public sealed class FormulaParameterController : DataSourceBase
{
    private readonly DeferredValue<IObjectCollection<ParameterBaseObject>> parameters;

    public FormulaParameterController(IDataSession dataSession, bool isAdmin, FormulaObject formulaObject) : base(dataSession, isAdmin)
    {
        parameters = new DeferredValue<IObjectCollection<ParameterBaseObject>>(() =>
        {
            // The formula is resolved into the query's own unit of work, so the filter compares
            // objects from the same session.
            var collection = dataSession.GetCollection<ParameterBaseObject>(unitOfWork => new XPQuery<ParameterBaseObject>(unitOfWork).TransformExpression(p => p.FormulaObject == GetObjectInSession(unitOfWork, formulaObject)));
            Register<BoolParameterObject>(collection, formulaObject, unitOfWork => new BoolParameterObject(unitOfWork));
            Register<DateTimeParameterObject>(collection, formulaObject, unitOfWork => new DateTimeParameterObject(unitOfWork));
            Register<StringParameterObject>(collection, formulaObject, unitOfWork => new StringParameterObject(unitOfWork));
            Register<IntegerParameterObject>(collection, formulaObject, unitOfWork => new IntegerParameterObject(unitOfWork));
            Register<DoubleParameterObject>(collection, formulaObject, unitOfWork => new DoubleParameterObject(unitOfWork));
            Register<DecimalParameterObject>(collection, formulaObject, unitOfWork => new DecimalParameterObject(unitOfWork));
            Register<AccountParameterObject>(collection, formulaObject, unitOfWork => new AccountParameterObject(unitOfWork));
            Register<WatchListParameterObject>(collection, formulaObject, unitOfWork => new WatchListParameterObject(unitOfWork));
            Register<TradeGroupParameterObject>(collection, formulaObject, unitOfWork => new TradeGroupParameterObject(unitOfWork));
            Register<TradeGroupsParameterObject>(collection, formulaObject, unitOfWork => new TradeGroupsParameterObject(unitOfWork));
            Register<TradeGroupUnionParameterObject>(collection, formulaObject, unitOfWork => new TradeGroupUnionParameterObject(unitOfWork));
            Register<TradeGroupUnionsParameterObject>(collection, formulaObject, unitOfWork => new TradeGroupUnionsParameterObject(unitOfWork));
            Register<CurrencyParameterObject>(collection, formulaObject, unitOfWork => new CurrencyParameterObject(unitOfWork));
            Register<TickerParameterObject>(collection, formulaObject, unitOfWork => new TickerParameterObject(unitOfWork));
            Register<MarketParameterObject>(collection, formulaObject, unitOfWork => new MarketParameterObject(unitOfWork));
            return collection;
        });
    }

    private static void Register<T>(IObjectCollection<ParameterBaseObject> collection, FormulaObject formulaObject, Func<UnitOfWork, T> create) where T : ParameterBaseObject
    {
        collection.RegisterCollection(typeof(T), new ObjectListFactory<ParameterBaseObject>((unitOfWork, list, arguments) =>
        {
            var parameter = create(unitOfWork);
            parameter.FormulaObject = GetObjectInSession(unitOfWork, formulaObject);
            return parameter;
        }));
    }

    public IObjectCollection<ParameterBaseObject> GetParameters() => parameters.Value;

    /// <summary>
    /// The set a "new parameter" window adds to.
    /// </summary>
    public IObjectSet<ParameterBaseObject> GetParametersDataSource()
    {
        return GetDataSession().CreateQuery<ParameterBaseObject>(GetParameters());
    }

    /// <summary>
    /// The one parameter an "edit parameter" window changes, in a session of its own.
    /// </summary>
    public IModelSource<ParameterBaseObject, T> GetParameterTransform<T>(T parameter) where T : ParameterBaseObject
    {
        return GetDataSession().GetChildSource<ParameterBaseObject, T>(GetParameters(), parameter);
    }

    public override void Refresh()
    {
        // Refreshing only an already-loaded collection avoids forcing a load; listeners are told
        // either way.
        if (parameters.IsValueCreated())
        {
            GetParameters().Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
