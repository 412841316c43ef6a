using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Views;

/// <summary>
/// Supplies one user's trade groups, loaded only on first use, with open and closed views
/// filtered from the same backing collection.
/// </summary>
public sealed class UserTradeGroupsModel : DataSourceBase
{
    private readonly DeferredValue<FilteredBindingList<TradeGroupObject>> _activeTradeGroupList;
    private readonly DeferredValue<FilteredBindingList<TradeGroupObject>> _inactiveTradeGroupList;
    private readonly DeferredValue<IObjectCollection<TradeGroupObject>> _backingDataSource;

    public UserTradeGroupsModel(IDataSession parent, bool readOnly, UserObject userObject) : base(parent, readOnly)
    {
        // The backing source must exist before the two views, because their loaders read it.
        _backingDataSource = CreateBackingDataSourceLazyLoader(parent, userObject);

        _activeTradeGroupList = new DeferredValue<FilteredBindingList<TradeGroupObject>>(() => new FilteredBindingList<TradeGroupObject>(t => t.Status == TradeGroupStatusType.Open, GetTradeGroupObjects().DatabaseModelObjectCollection));
        _inactiveTradeGroupList = new DeferredValue<FilteredBindingList<TradeGroupObject>>(() => new FilteredBindingList<TradeGroupObject>(t => t.Status == TradeGroupStatusType.Closed, GetTradeGroupObjects().DatabaseModelObjectCollection));

        SubscribeReload(Views.MessageType.ReloadTradeGroups);
    }

    private DeferredValue<IObjectCollection<TradeGroupObject>> CreateBackingDataSourceLazyLoader(IDataSession parent, UserObject userObject)
    {
        return new DeferredValue<IObjectCollection<TradeGroupObject>>(delegate
        {
            // The user comparison uses the copy of the user in the unit of work that runs it.
            CriteriaOperator getCriteria(UnitOfWork u)
            {
                var xpQuery = new XPQuery<TradeGroupObject>(u);
                return xpQuery.TransformExpression(t => t.UserObject == DataSourceBase.GetObjectInSession(u, userObject));
            }

            var dataSource = parent.GetCollection<TradeGroupObject>(getCriteria);
            // A new trade group belongs to the user as seen from the session that creates it.
            dataSource.RegisterCollection(typeof(TradeGroupObject), new ObjectFactory<TradeGroupObject>((s, a) => new TradeGroupObject(s) { UserObject = DataSourceBase.GetObjectInSession(s, userObject) }));
            WatchCollection(dataSource, new[] { Views.MessageType.ReloadTradeGroups });

            return dataSource;
        });
    }

    public IObjectCollection<TradeGroupObject> GetTradeGroupObjects()
    {
        return _backingDataSource.Value;
    }

    /// <summary>
    /// A query on the user's trade groups in which a new group is made (the trade group manager's "new").
    /// </summary>
    public IObjectSet<TradeGroupObject> GetTradeGroupQuery()
    {
        return GetDataSession().CreateQuery(GetTradeGroupObjects());
    }

    /// <summary>
    /// The given trade group, seen through a child source of the user's groups (the manager's "edit").
    /// </summary>
    public IModelSource<TradeGroupObject, TradeGroupObject> BuildTradeGroupMapping(TradeGroupObject tradeGroup)
    {
        return GetDataSession().GetChildSource(GetTradeGroupObjects(), tradeGroup);
    }

    public ReadOnlyCustomBindingList<TradeGroupObject> ActiveTradeGroupObjects => _activeTradeGroupList.Value.GetFilteredView();

    public ReadOnlyCustomBindingList<TradeGroupObject> InactiveTradeGroupObjects => _inactiveTradeGroupList.Value.GetFilteredView();

    public static ModelChangeLogger<TradeGroupObject> CreateTradeGroupCollection(UserObject userObject, IObjectEvents<TradeGroupObject> objectEvents)
    {
        return new ModelChangeLogger<TradeGroupObject>(userObject, false, ResourceStrings.Lookup(-467433133), objectEvents);
    }

    /// <summary>
    /// The user's trade groups of exactly this name, oldest first; the query runs when enumerated.
    /// </summary>
    public static IEnumerable<TradeGroupObject> QueryTradeGroupsByName(UnitOfWork unitOfWork, bool includeGettingDeleted, UserObject userObject, string tradeGroupName)
    {
        XPQuery<TradeGroupObject> xpQuery = new XPQuery<TradeGroupObject>(unitOfWork, includeGettingDeleted);

        return xpQuery.Where(t => t.UserObject == userObject && t.Name == tradeGroupName).OrderBy(t => t.CreatedAt);
    }

    public override void Refresh()
    {
        // A refresh never forces the first load.
        if (_backingDataSource.IsValueCreated())
        {
            GetTradeGroupObjects().Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
