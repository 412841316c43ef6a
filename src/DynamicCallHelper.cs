/// <summary>
/// Passes file to a ResourceProvider call and returns the result as a string.
/// </summary>
internal sealed class DynamicCallHelper
{
    public static string InvokeByName(string file)
    {
        return(string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ieLfAe", new object[]{file});
    }
}
