/// <summary>
/// Stands where the testing data sets presenter's setter passes an anonymous object holding the
/// selected data set: SetProperty caches the property's name by this type
/// (SelectedTestingDataSetObject).
/// </summary>
public sealed class TestingDataSetHolder<T>
{
    public TestingDataSetHolder(T selected)
    {
        Selected = selected;
    }

    /// <summary>
    /// The object that was selected before the change.
    /// </summary>
    public T Selected { get; }
}
