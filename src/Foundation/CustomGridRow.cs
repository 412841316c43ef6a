/// <summary>
/// One row of a custom grid before it is shown: the business model it stands for and the value
/// computed for each visible column, in column order (a column's result may be an error).
/// </summary>
public sealed class CustomGridRow<T>
{
    private readonly T source;
    private readonly Result<object>[] data;

    public CustomGridRow(T source, Result<object>[] data)
    {
        this.source = source;
        this.data = data;
    }

    public T GetSource() => source;

    public Result<object>[] Data => data;
}
