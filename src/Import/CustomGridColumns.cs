using System.ComponentModel;
using System.Linq;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The columns of one custom grid in the grid editor's session, in their order: the editable list
/// (columns not yet saved included; a new column goes last), a working set for the new-column
/// window, a one-column source for the edit-column window, and moving a column up or down.
/// </summary>
public sealed class CustomGridColumns : DataSourceBase
{
    private readonly CustomGridObject _grid;
    private readonly DeferredValue<IObjectCollection<CustomGridColumnObject>> _columns;

    public CustomGridColumns(IDataSession session, bool noTracking, CustomGridObject grid) : base(session, noTracking)
    {
        _grid = GetLocalObject(grid);
        _columns = new DeferredValue<IObjectCollection<CustomGridColumnObject>>(() =>
        {
            var collection = session.GetCollection<CustomGridColumnObject>((uow, query) => query.Where(column => column.CustomGridObject == _grid));
            collection.RegisterCollection(typeof(CustomGridColumnObject), new ObjectFactory<CustomGridColumnObject>((uow, args) =>
                new CustomGridColumnObject(uow) { CustomGridObject = _grid, Order = NextOrder() }));
            collection.Sort(nameof(CustomGridColumnObject.Order), ListSortDirection.Ascending);
            return collection;
        });
    }

    public IObjectCollection<CustomGridColumnObject> GetColumns() => _columns.Value;

    /// <summary>
    /// The column list whose changes the grid's change logger records.
    /// </summary>
    public IObjectCollection<CustomGridColumnObject> GetGridCollection() => GetColumns();

    /// <summary>
    /// A working set over the columns, in which the new-column window adds its column.
    /// </summary>
    public IObjectSet<CustomGridColumnObject> CreateColumnView() => GetDataSession().CreateQuery(GetColumns());

    /// <summary>
    /// A working set holding one column, for its edit window.
    /// </summary>
    public IModelSource<CustomGridColumnObject, CustomGridColumnObject> CreateColumnCriteria(CustomGridColumnObject column)
        => GetDataSession().GetChildSource<CustomGridColumnObject, CustomGridColumnObject>(GetColumns(), column);

    /// <summary>
    /// Swaps the column's place with the one before it; the first column stays.
    /// </summary>
    public void MoveColumnUp(CustomGridColumnObject column)
    {
        Swap(column, OrderedColumns().LastOrDefault(other => other.Order < column.Order));
    }

    /// <summary>
    /// Swaps the column's place with the one after it; the last column stays.
    /// </summary>
    public void MoveColumnDown(CustomGridColumnObject column)
    {
        Swap(column, OrderedColumns().FirstOrDefault(other => other.Order > column.Order));
    }

    private void Swap(CustomGridColumnObject column, CustomGridColumnObject other)
    {
        if (other == null)
        {
            return;
        }

        int order = column.Order;
        column.Order = other.Order;
        other.Order = order;
        GetColumns().Sort(nameof(CustomGridColumnObject.Order), ListSortDirection.Ascending);
    }

    private CustomGridColumnObject[] OrderedColumns()
    {
        return GetColumns().DatabaseModelObjectCollection.OrderBy(column => column.Order).ToArray();
    }

    private int NextOrder()
    {
        return _grid.CustomGridColumnObjects.Select(column => column.Order).DefaultIfEmpty(0).Max() + 1;
    }
}

/// <summary>
/// Named stand-in for the anonymous type the grid editor passes to SetProperty for its selected
/// column: the value under the property's name; its type is the property-name cache key.
/// </summary>
internal sealed class SelectedColumnWrapper<T>
{
    public SelectedColumnWrapper(T value) { this.SelectedCustomGridColumnObject = value; }

    public T SelectedCustomGridColumnObject { get; }
}
