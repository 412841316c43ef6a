/// <summary>
/// The new-template window, as its view model sees it.
/// </summary>
public interface ICsvDataTemplateView : IImportColumnObserver
{
}

/// <summary>
/// The edit-template window, as its controller sees it.
/// </summary>
public interface IEditTemplateView : IImportColumnObserver
{
}

/// <summary>
/// Named stand-in for the anonymous type the template editor passes to SetProperty for its
/// selected column: the value under the property's name; its type is the property-name cache key.
/// </summary>
internal sealed class ColumnChangeTracker<T>
{
    public ColumnChangeTracker(T value) { this.SelectedCsvDataColumnObject = value; }

    public T SelectedCsvDataColumnObject { get; }
}

/// <summary>
/// The edit-column window: the column's preprocessing code is its formula text.
/// </summary>
public interface IColumnEditor : IFormulaDocument
{
}
