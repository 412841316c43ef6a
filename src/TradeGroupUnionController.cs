/*
 * Exposes one user's trade group union objects through a data session, and builds everything
 * lazily. Underneath is a backing collection limited to that user, with two filtered views over it
 * for Open and Closed status. Each deferred value is created on first access, and reading either
 * view forces the backing collection to load. Refresh refreshes the backing collection only if it
 * already exists, then raises Refreshed. The static helpers query by user and name directly
 * against a given unit of work, ordered by creation time.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Views;

public sealed class TradeGroupUnionController : DataSourceBase
{
    private readonly DeferredValue<FilteredBindingList<TradeGroupUnionObject>> _activeTradeGroupUnionList;
    private readonly DeferredValue<FilteredBindingList<TradeGroupUnionObject>> _inactiveTradeGroupUnionList;
    private readonly DeferredValue<IObjectCollection<TradeGroupUnionObject>> _backingDataSource;
    /// <summary>
    /// Only the loaders are created here, so no query runs until a value is first read.
    /// </summary>
    public TradeGroupUnionController(IDataSession parent, bool readOnly, UserObject userObject) : base(parent, readOnly)
    {
        _backingDataSource = CreateBackingDataSourceLazyLoader(parent, userObject);

        _activeTradeGroupUnionList = CreateActiveDataSourceLazyLoader();
        _inactiveTradeGroupUnionList = CreateInactiveDataSourceLazyLoader();

        SubscribeReload(Views.MessageType.ReloadTradeGroupUnions);
    }

    private static ObjectFactory<TradeGroupUnionObject> NewItemProvider(UserObject userObject)
    {
        // Each new object gets the user resolved through GetObjectInSession for the creating
        // session s, not the instance passed to the controller.
        return new ObjectFactory<TradeGroupUnionObject>((s, a) => new TradeGroupUnionObject(s) { UserObject = DataSourceBase.GetObjectInSession(s, userObject) });
    }

    private DeferredValue<IObjectCollection<TradeGroupUnionObject>> CreateBackingDataSourceLazyLoader(IDataSession parent, UserObject userObject)
    {
        return new DeferredValue<IObjectCollection<TradeGroupUnionObject>>(delegate
        {
            // The criteria are built per unit of work, so the user is resolved in that unit of
            // work before the expression becomes an XPO criteria operator.
            CriteriaOperator getCriteria(UnitOfWork u)
            {
                var xpQuery = new XPQuery<TradeGroupUnionObject>(u);
                return xpQuery.TransformExpression(t1 => t1.UserObject == DataSourceBase.GetObjectInSession(u, userObject));
            }

            var dataSource = parent.GetCollection<TradeGroupUnionObject>(getCriteria);
            // The newly created objects go to the user that created them
            dataSource.RegisterCollection(typeof(TradeGroupUnionObject), NewItemProvider(userObject));
            // Reload messages for trade group unions reach the collection itself; the constructor
            // also subscribes the controller to the same message.
            WatchCollection(dataSource, new[] { Views.MessageType.ReloadTradeGroupUnions });

            return dataSource;
        });
    }

    private DeferredValue<FilteredBindingList<TradeGroupUnionObject>> CreateActiveDataSourceLazyLoader()
    {
        return new DeferredValue<FilteredBindingList<TradeGroupUnionObject>>(() =>
        {
            // Keeps only Open items; items whose status is neither Open nor Closed appear in
            // neither view.
            var source = new FilteredBindingList<TradeGroupUnionObject>(t => t.Status == TradeGroupUnionStatusType.Open, GetTradeGroupUnions().DatabaseModelObjectCollection);
            return source;
        });
    }

    private DeferredValue<FilteredBindingList<TradeGroupUnionObject>> CreateInactiveDataSourceLazyLoader()
    {
        return new DeferredValue<FilteredBindingList<TradeGroupUnionObject>>(() =>
        {
            var source = new FilteredBindingList<TradeGroupUnionObject>(t => t.Status == TradeGroupUnionStatusType.Closed, GetTradeGroupUnions().DatabaseModelObjectCollection);
            return source;
        });
    }

    public IObjectCollection<TradeGroupUnionObject> GetTradeGroupUnions()
    {
        return _backingDataSource.Value;
    }

    public ReadOnlyCustomBindingList<TradeGroupUnionObject> ActiveTradeGroupUnionObjects
    {
        get
        {
            return _activeTradeGroupUnionList.Value.GetFilteredView();
        }
    }

    public ReadOnlyCustomBindingList<TradeGroupUnionObject> InactiveTradeGroupUnionObjects
    {
        get
        {
            return _inactiveTradeGroupUnionList.Value.GetFilteredView();
        }
    }

    /// <summary>
    /// Each call builds a new query object and forces the backing collection to load.
    /// </summary>
    public IObjectSet<TradeGroupUnionObject> GetTradeGroupUnionObjectsBinding()
    {
        return GetDataSession().CreateQuery<TradeGroupUnionObject>(GetTradeGroupUnions());
    }

    public IReadOnlyModelCollection<TradeGroupUnionObject, TradeGroupUnionObject> CreateTradeGroupUnionLookup(TradeGroupUnionObject tradeGroupUnionObject)
    {
        return GetDataSession().GetChildCollection<TradeGroupUnionObject, TradeGroupUnionObject>(GetTradeGroupUnions(), tradeGroupUnionObject);
    }

    public IModelSource<TradeGroupUnionObject, TradeGroupUnionObject> CreateTradeGroupUnionSearch(TradeGroupUnionObject tradeGroupUnionObject)
    {
        return GetDataSession().GetChildSource<TradeGroupUnionObject, TradeGroupUnionObject>(GetTradeGroupUnions(), tradeGroupUnionObject);
    }

    public static ModelChangeLogger<TradeGroupUnionObject> CreateTradeGroupUnionList(UserObject userObject, IObjectEvents<TradeGroupUnionObject> objectEvents)
    {
        return new ModelChangeLogger<TradeGroupUnionObject>(userObject, false, ResourceStrings.Lookup(-467433133), objectEvents);
    }

    public static IEnumerable<TradeGroupUnionObject> QueryTradeGroupUnions(UnitOfWork unitOfWork, bool readOnly, TypeSafeObjectID<UserObject> userId, string tradeGroupName)
    {
        XPQuery<TradeGroupUnionObject> xpQuery = new XPQuery<TradeGroupUnionObject>(unitOfWork, readOnly);

        // The query runs on the caller's unit of work rather than the controller's session, and it
        // returns the oldest match first.
        return xpQuery.Where(t => t.UserObject.Oid == userId.Oid && t.Name == tradeGroupName).OrderBy(u => u.CreatedAt);
    }

    public static bool TryGetFirstTradeGroupUnion(UnitOfWork unitOfWork, bool readOnly, TypeSafeObjectID<UserObject> userId, string tradeGroupName, out TradeGroupUnionObject o)
    {
        var enumerator = QueryTradeGroupUnions(unitOfWork, readOnly, userId, tradeGroupName);
        // Takes the oldest match; when nothing matches, o is null and the method returns false.
        o = enumerator.FirstOrDefault();
        return o != null;
    }

    public override void Refresh()
    {
        // This avoids loading the backing collection just to refresh it. Refreshed is raised
        // either way, so listeners are notified even when nothing was loaded.
        if (_backingDataSource.IsValueCreated())
        {
            GetTradeGroupUnions().Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
