using System.ComponentModel;
using System.Linq;
using PortfolioManager.DatabaseModel.ImportTransaction;

/// <summary>
/// The columns of one CSV data template in the template editor's session: the editable list (new
/// columns made through it belong to the template, columns not yet saved included), a working set
/// for the new-column window and a one-column source for the edit-column window.
/// </summary>
public sealed class CsvDataColumnController : DataSourceBase
{
    private readonly CsvDataTemplateObject _template;
    private readonly DeferredValue<IObjectCollection<CsvDataColumnObject>> _columns;

    public CsvDataColumnController(IDataSession session, bool noTracking, CsvDataTemplateObject template) : base(session, noTracking)
    {
        _template = GetLocalObject(template);
        _columns = new DeferredValue<IObjectCollection<CsvDataColumnObject>>(() =>
        {
            var collection = session.GetCollection<CsvDataColumnObject>((uow, query) => query.Where(column => column.CsvDataTemplateObject == _template));
            collection.RegisterCollection(typeof(CsvDataColumnObject),
                new ObjectFactory<CsvDataColumnObject>((uow, args) => new CsvDataColumnObject(uow) { CsvDataTemplateObject = _template }));
            collection.Sort(nameof(CsvDataColumnObject.ColumnIndex), ListSortDirection.Ascending);
            return collection;
        });
    }

    public CsvDataTemplateObject GetTemplate() => _template;

    /// <summary>
    /// The template's columns; removing one here deletes it when the editor saves.
    /// </summary>
    public IObjectCollection<CsvDataColumnObject> GetEditableColumns() => _columns.Value;

    /// <summary>
    /// A working set over the columns, in which the new-column window adds its column.
    /// </summary>
    public IObjectSet<CsvDataColumnObject> CreateObjectSet() => GetDataSession().CreateQuery(GetEditableColumns());

    /// <summary>
    /// A working set holding one column, for its edit window.
    /// </summary>
    public IModelSource<CsvDataColumnObject, CsvDataColumnObject> CreateModelSource(CsvDataColumnObject column)
        => GetDataSession().GetChildSource<CsvDataColumnObject, CsvDataColumnObject>(GetEditableColumns(), column);
}
