using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The user session's custom grids, sorted by name and reloaded on ReloadCustomGridViews, with
/// the editing sets the custom grids manager opens (a new grid, or one grid with its columns) and
/// the change loggers of the grid windows.
/// </summary>
public sealed class CustomGridListController : DataSourceBase
{
    private readonly DeferredValue<IObjectCollection<CustomGridObject>> _gridViews;
    private readonly UserObject _user;

    public CustomGridListController(IDataSession session, bool noTracking, UserObject user) : base(session, noTracking)
    {
        _user = user;
        _gridViews = new DeferredValue<IObjectCollection<CustomGridObject>>(() =>
        {
            var collection = session.GetCollection<CustomGridObject>();
            collection.RegisterCollection(typeof(CustomGridObject), new ObjectFactory<CustomGridObject>((uow, args) => new CustomGridObject(uow)));
            collection.Sort(nameof(CustomGridObject.Name), ListSortDirection.Ascending);
            WatchCollection(collection, new[] { Views.MessageType.ReloadCustomGridViews });
            return collection;
        });

        SubscribeReload(Views.MessageType.ReloadCustomGridViews);
    }

    public UserObject GetUser() => _user;

    public IObjectCollection<CustomGridObject> GetGridViews() => _gridViews.Value;

    /// <summary>
    /// A working set over the grids, in which the manager's "new grid" window adds its grid.
    /// </summary>
    public IObjectSet<CustomGridObject> GetGridViewsDataSource() => GetDataSession().CreateQuery<CustomGridObject>(GetGridViews());

    /// <summary>
    /// A working set holding one grid, for its edit window.
    /// </summary>
    public IModelSource<CustomGridObject, CustomGridObject> GetGridObjectSource(CustomGridObject grid)
        => GetDataSession().GetChildSource<CustomGridObject, CustomGridObject>(GetGridViews(), grid);

    /// <summary>
    /// Reloads the grids that were loaded already (after an import) and tells the listeners.
    /// </summary>
    public void OnRefresh()
    {
        Refresh();
    }

    public override void Refresh()
    {
        if (_gridViews.IsValueCreated())
        {
            GetGridViews().Refresh();
        }
        base.Refresh();
    }

    public static ModelChangeLogger<CustomGridObject> CreateCustomGridCollection(UserObject user, IObjectEvents<CustomGridObject> events)
    {
        return new ModelChangeLogger<CustomGridObject>(user, true, "CustomGrids", events);
    }

    /// <summary>
    /// Also logs the changes of the grid's columns.
    /// </summary>
    public static ModelChangeLogger<CustomGridObject> CreateCustomGridCollection(UserObject user, IObjectEvents<CustomGridObject> events, CustomGridObject grid, IObjectCollection<CustomGridColumnObject> columns)
    {
        var logger = CreateCustomGridCollection(user, events);
        logger.AddAssociation<CustomGridColumnObject>(grid, nameof(CustomGridObject.CustomGridColumnObjects), nameof(CustomGridColumnObject.CustomGridObject), columns);
        return logger;
    }

    /// <summary>
    /// Grids of that name, oldest first; the validator checks a grid's name against them.
    /// </summary>
    public static IEnumerable<CustomGridObject> QueryCustomGridByName(UnitOfWork unitOfWork, bool inTransaction, string name)
    {
        return new XPQuery<CustomGridObject>(unitOfWork, inTransaction)
            .Where(grid => grid.Name == name)
            .OrderBy(grid => grid.CreatedAt);
    }
}
