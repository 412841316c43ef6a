/// <summary>
/// Named stand-in for the anonymous type CustomGridsPresenter passes to SetProperty for its
/// selected grid: it wraps the value under the property's name, and its type is the property-name
/// cache key.
/// </summary>
internal sealed class GridObjectHolder<T>
{
    public GridObjectHolder(T value) { this.SelectedCustomGridObject = value; }

    public T SelectedCustomGridObject { get; }
}
