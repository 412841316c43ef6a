/// <summary>
/// Returns a string produced by invoking a named function on the resource stream.
/// </summary>
public sealed class ProtectedStringReader
{
    public static string ReadProtectedString()
    {
        return (string)ResourceProvider.GetFactory().InvokeFunction(ResourceProvider.GetResourceStream(), "da6IkeOA(X", null);
    }
}
