/// <summary>
/// Wraps a value in a new Result&lt;T&gt; through its one-argument constructor.
/// </summary>
internal sealed class ValueResult
{
    public static Result<T> Wrap<T>(T reference)
    {
        Result<T> info = new Result<T>(reference);

        return info;
    }
}
